// Stand-in for the video plug-in's MediaPlayerCtrl: Load then OnReady, Play then
// OnVideoFirstFrameReady, then OnEnd once the video's length has passed.
using UnityEngine;

public class MediaPlayerCtrl : MonoBehaviour
{
    // Set by the host: the length of the video in seconds.
    public float videoLength;

    public event System.Action OnReady;
    public event System.Action OnVideoFirstFrameReady;
    public event System.Action OnEnd;

    private enum State
    {
        Empty,
        Loading,
        Ready,
        Starting,
        Playing,
    }

    private State state = State.Empty;
    private float played;
    private float volume = 1;

    public void Load(string file)
    {
        state = State.Loading;
    }

    public void Play()
    {
        if (state == State.Ready)
        {
            state = State.Starting;
        }
    }

    public void SetVolume(float value)
    {
        volume = value;
    }

    public void UnLoad()
    {
        state = State.Empty;
    }

    void Update()
    {
        if (state == State.Loading)
        {
            state = State.Ready;
            if (OnReady != null)
            {
                OnReady();
            }
            return;
        }
        if (state == State.Playing)
        {
            played += Time.deltaTime;
        }
        if (state == State.Starting)
        {
            state = State.Playing;
            played = 0;
            if (OnVideoFirstFrameReady != null)
            {
                OnVideoFirstFrameReady();
            }
        }
        // A small margin keeps sums of 1/60 s from missing a whole second by rounding.
        if (state == State.Playing && played + 0.0001f >= videoLength)
        {
            state = State.Ready;
            if (OnEnd != null)
            {
                OnEnd();
            }
        }
    }
}
