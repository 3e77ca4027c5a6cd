// Stand-in for UnityEngine's PlayerPrefs (kept for the run), JsonUtility (public fields through
// System.Text.Json) and WWW (file:// read at once, http(s) fetched in the background).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        internal static readonly SortedDictionary<string, object> store = new SortedDictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0)
        {
            return store.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            store[key] = value;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return store.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            store[key] = value;
        }

        public static void DeleteAll()
        {
            store.Clear();
        }
    }

    public static class JsonUtility
    {
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            using (JsonDocument doc = JsonDocument.Parse(json))
            {
                foreach (JsonProperty p in doc.RootElement.EnumerateObject())
                {
                    FieldInfo f = objectToOverwrite.GetType().GetField(p.Name, BindingFlags.Instance | BindingFlags.Public);
                    if (f != null)
                    {
                        // Other values go through System.Text.Json, which by default fills
                        // properties and not fields, so a nested class with public fields keeps
                        // its defaults here, while Unity fills those fields.
                        f.SetValue(objectToOverwrite, p.Value.ValueKind == JsonValueKind.String && f.FieldType == typeof(string)
                            ? p.Value.GetString()
                            : JsonSerializer.Deserialize(p.Value.GetRawText(), f.FieldType));
                    }
                }
            }
        }
    }

    public class WWW : IDisposable
    {
        private static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        private readonly string url;
        private volatile bool done;
        private Texture2D tex;

        public byte[] bytes { get; private set; }
        public string error { get; private set; }

        public WWW(string url)
        {
            this.url = url;
            if (url.StartsWith("file://"))
            {
                string path = url.Substring("file://".Length);
                try
                {
                    bytes = File.ReadAllBytes(path);
                }
                catch (Exception)
                {
                    error = "Couldn't open file " + path;
                }
                done = true;
            }
            else if (url.StartsWith("http://") || url.StartsWith("https://"))
            {
                Task.Run(async () =>
                {
                    try
                    {
                        bytes = await http.GetByteArrayAsync(url);
                    }
                    catch (Exception e)
                    {
                        error = e.InnerException?.Message ?? e.Message;
                    }
                    done = true;
                });
            }
            else
            {
                error = "<url> malformed";
                done = true;
            }
        }

        public bool isDone
        {
            get { return done; }
        }

        /// <summary>A texture of the PNG's size, or null when the bytes are not a PNG.</summary>
        public Texture2D texture
        {
            get
            {
                if (tex == null && PngSize(out int w, out int h))
                {
                    // Only the PNG header's size is read and no pixels are decoded, while Unity
                    // also decodes JPG data and fills in the pixels.
                    tex = new Texture2D(w, h);
                }
                return tex;
            }
        }

        public AssetBundle assetBundle
        {
            // Any loaded bytes give a bundle named after the file here, while Unity parses the
            // data and gives null when it is not a bundle.
            get { return error == null && bytes != null ? new AssetBundle { name = Path.GetFileName(url) } : null; }
        }

        public void LoadImageIntoTexture(Texture2D target)
        {
            if (PngSize(out int w, out int h))
            {
                target.Resize(w, h);
            }
        }

        private bool PngSize(out int w, out int h)
        {
            w = h = 0;
            if (bytes == null || bytes.Length < 24 || bytes[0] != 0x89 || bytes[1] != (byte)'P' || bytes[2] != (byte)'N' || bytes[3] != (byte)'G')
            {
                return false;
            }
            w = bytes[16] << 24 | bytes[17] << 16 | bytes[18] << 8 | bytes[19];
            h = bytes[20] << 24 | bytes[21] << 16 | bytes[22] << 8 | bytes[23];
            return true;
        }

        public void Dispose()
        {
        }
    }
}
