// Stand-in for 2D Toolkit's tk2dSpriteAnimator: plays clips on the tk2dSprite of its object.
using System.Collections.Generic;
using UnityEngine;

public class tk2dSpriteAnimator : MonoBehaviour
{
    // Set by the host: the clips this animator knows, and the clip PlayFromFrame(int) starts when none
    // has played yet.
    public List<tk2dSpriteAnimationClip> clips = new List<tk2dSpriteAnimationClip>();
    public string defaultClipName = "";

    public System.Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;
    public System.Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip, int> AnimationEventTriggered;

    private tk2dSpriteAnimationClip clip;
    private int frame;
    private float clipTime;
    private bool playing;
    // Counts the plays and stops, so a loop can tell that a handler has started or stopped one.
    private int playCount;

    public int CurrentFrame
    {
        get { return frame; }
    }

    public void Play(string name)
    {
        PlayFromFrame(name, 0);
    }

    public void PlayFromFrame(int start)
    {
        PlayClip(clip ?? FindClip(defaultClipName), start);
    }

    public void PlayFromFrame(string name, int start)
    {
        PlayClip(FindClip(name), start);
    }

    public void Stop()
    {
        playing = false;
        playCount++;
    }

    public void StopAndResetFrame()
    {
        Stop();
        if (clip != null)
        {
            frame = 0;
            clipTime = 0;
            ShowFrame();
        }
    }

    void Update()
    {
        if (!playing || clip.fps <= 0)
        {
            return;
        }
        int count = playCount;
        clipTime += Time.deltaTime * clip.fps;
        // A small margin keeps sums of 1/60 s from landing just short of a frame by rounding.
        while (playing && count == playCount && (int)(clipTime + 0.0001f) > frame)
        {
            int next = frame + 1;
            if (next >= clip.frames.Length)
            {
                if (clip.wrapMode == tk2dSpriteAnimationClip.WrapMode.Once)
                {
                    playing = false;
                    if (AnimationCompleted != null)
                    {
                        AnimationCompleted(this, clip);
                    }
                    return;
                }
                next = 0;
                clipTime -= clip.frames.Length;
            }
            EnterFrame(next);
        }
    }

    private tk2dSpriteAnimationClip FindClip(string name)
    {
        tk2dSpriteAnimationClip found = clips.Find(c => c != null && c.name == name);
        if (found == null)
        {
            Debug.LogError("tk2dSpriteAnimator: no clip named '" + name + "' on " + gameObject.name);
        }
        return found;
    }

    private void PlayClip(tk2dSpriteAnimationClip next, int start)
    {
        if (next == null || next.frames.Length == 0)
        {
            return;
        }
        clip = next;
        playing = true;
        playCount++;
        start = System.Math.Max(0, System.Math.Min(start, clip.frames.Length - 1));
        clipTime = start;
        EnterFrame(start);
    }

    private void EnterFrame(int index)
    {
        frame = index;
        ShowFrame();
        if (clip.HasEvent(index) && AnimationEventTriggered != null)
        {
            AnimationEventTriggered(this, clip, index);
        }
    }

    private void ShowFrame()
    {
        tk2dSprite sprite = GetComponent<tk2dSprite>();
        if (sprite != null)
        {
            sprite.SetSprite(clip.frames[frame]);
        }
    }
}
