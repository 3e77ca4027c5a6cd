// Stand-in for UnityEngine's audio and asset bundles: a source plays its clip for the clip's length
// (or until stopped when it loops); a bundle hands out its named assets.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }

        /// <summary>Stand-in only: the host makes a clip of a name and a length in seconds.</summary>
        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }
    }

    public class AudioSource : Behaviour
    {
        private float started = -1f;

        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public float reverbZoneMix = 1f;

        public bool isPlaying
        {
            get { return started >= 0f && clip != null && (loop || Time.time < started + clip.length); }
        }

        public void Play()
        {
            if (enabled && owner.live)
            {
                started = Time.time;
            }
        }

        public void Stop()
        {
            started = -1f;
        }

        /// <summary>Each frame: a source whose clip has played to its end (not looping) stops.</summary>
        internal static void Settle()
        {
            foreach (GameObject go in Host.objects)
            {
                foreach (AudioSource source in go.components.OfType<AudioSource>())
                {
                    if (source.started >= 0f && !source.isPlaying)
                    {
                        source.Stop();
                    }
                }
            }
        }
    }

    public class AudioListener : Behaviour
    {
    }

    public class AssetBundle : Object
    {
        private readonly List<Object> assets;

        /// <summary>Stand-in only: the host makes a bundle of named assets.</summary>
        public AssetBundle(params Object[] assets)
        {
            this.assets = assets.ToList();
        }

        public Object LoadAsset(string name)
        {
            return assets.FirstOrDefault(a => a.name == name);
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            assets.Clear();
            destroyed = true;
        }
    }
}
