// Stand-in for UnityEngine's Time, Input, Screen, Application, Debug, Resources, Handheld, LayerMask and
// WaitForSeconds, driven by Host.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static int frameCount;

        /// <summary>
        /// Fixed at one sixtieth of a second per frame, and time counts frames at that rate, unlike
        /// Unity, which measures real elapsed time.
        /// </summary>
        public static float deltaTime
        {
            get { return 1f / 60f; }
        }

        public static float time
        {
            get { return frameCount / 60f; }
        }
    }

    public static class Input
    {
        internal static bool held;
        internal static bool down;
        internal static bool up;
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

        public static Vector3 mousePosition;

        /// <summary>
        /// Only button 0 is ever reported; any other button gives false, unlike Unity.
        /// </summary>
        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && down;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && up;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keys.Contains(key);
        }
    }

    public static class Screen
    {
        internal static int w = 1152;
        internal static int h = 768;

        public static int width
        {
            get { return w; }
        }

        public static int height
        {
            get { return h; }
        }
    }

    public static class Application
    {
        public static string loadedLevelName = "";
        public static bool runInBackground = true;
        public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "game-host", "persistent");
        public static string streamingAssetsPath = Path.Combine(Path.GetTempPath(), "game-host", "StreamingAssets");

        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.LinuxPlayer; }
        }

        public static void LoadLevel(string name)
        {
            Host.LoadLevel(name);
        }

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            Host.QuitRequested = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        /// <summary>
        /// Writes to standard output just like Log, unlike Unity, which marks the message as an
        /// error.
        /// </summary>
        public static void LogError(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Resources
    {
        public static void UnloadUnusedAssets()
        {
        }
    }

    public static class Handheld
    {
        public static void Vibrate()
        {
            Debug.Log("Handheld.Vibrate");
        }
    }

    public static class LayerMask
    {
        private static readonly List<string> layers = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };

        /// <summary>
        /// An unknown name is appended and gets a new index, unlike Unity, which returns -1.
        /// </summary>
        public static int NameToLayer(string name)
        {
            if (!layers.Contains(name))
            {
                layers.Add(name);
            }
            return layers.IndexOf(name);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>Reached only on Android, where the phone's Java side answers; this machine has none.</summary>
    public class AndroidJavaObject
    {
        public AndroidJavaObject(string className)
        {
            throw new InvalidOperationException("No Java VM on this machine: " + className);
        }

        public T GetStatic<T>(string field)
        {
            throw new InvalidOperationException("No Java VM on this machine");
        }

        public void Call(string method, params object[] args)
        {
            throw new InvalidOperationException("No Java VM on this machine");
        }

        public T Call<T>(string method, params object[] args)
        {
            throw new InvalidOperationException("No Java VM on this machine");
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
