// The host's part: builds, as Unity's scenes would hold them, the objects and fields the scripts use.
using System;
using System.Reflection;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>The objects that live across levels: camera, locker, key monitor, audio, ad control, messenger helper.</summary>
    public static void Persistent()
    {
        GameObject cam = Obj("Main Camera", null, 0, 0, -10);
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        cam.AddComponent<tk2dCamera>();
        UnityEngine.Object.DontDestroyOnLoad(cam);

        GameObject locker = Obj("locker", cam.transform, 0, 0, 0.5f);
        locker.tag = "locker";
        BoxCollider lockBox = locker.AddComponent<BoxCollider>();
        lockBox.size = new Vector3(100, 100, 0.01f);
        lockBox.enabled = false;

        Obj("ItselfKeyMonitor").AddComponent<ItselfKeyMonitor>();
        AudioObject<ItselfAudio>("audio");
        AudioObject<HDC.ItselfAudio>("audio_hdc");
        AudioObject<TKC.ItselfAudio>("audio_tkc");
        Obj("ADControl").AddComponent<ADControlInterface>();
        Obj("MessengerHelper").AddComponent<MessengerHelper>();
    }

    /// <summary>Preload and AndroidUnityInteraction, which start the game of that type.</summary>
    public static void Launcher(GAMETYPE gt)
    {
        Obj("Preload").AddComponent<Preload>();
        Obj("AndroidUnityInteraction").AddComponent<AndroidUnityInteraction>().gt = gt;
    }

    public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.parent = parent;
        }
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    /// <summary>An ItselfAudio with its sources, a listener, and a clip (music 120 s, effects 0.5 s) in every clip field.</summary>
    private static void AudioObject<T>(string tag) where T : MonoBehaviour
    {
        GameObject go = Obj(tag);
        go.tag = tag;
        go.AddComponent<AudioListener>();
        T audio = go.AddComponent<T>();
        foreach (FieldInfo f in typeof(T).GetFields())
        {
            if (f.FieldType == typeof(AudioSource))
            {
                AudioSource source = go.AddComponent<AudioSource>();
                source.loop = f.Name == "m_AudioBG" || f.Name == "m_AudioPaint";
                source.clip = new AudioClip(f.Name, 1f);
                f.SetValue(audio, source);
            }
            else if (f.FieldType == typeof(AudioClip))
            {
                f.SetValue(audio, new AudioClip(f.Name, f.Name.Contains("BG") ? 120f : 0.5f));
            }
            else if (f.FieldType == typeof(AudioClip[]))
            {
                AudioClip[] clips = new AudioClip[f.Name == "items" ? 22 : 6];
                for (int i = 0; i < clips.Length; i++)
                {
                    clips[i] = new AudioClip(f.Name + (i + 1), f.Name.Contains("BG") ? 120f : 0.5f);
                }
                f.SetValue(audio, clips);
            }
        }
    }
}
