// Stand-in for 2D Toolkit's tk2dSpriteAnimationClip: named frames played at an fps, once or looped.

public class tk2dSpriteAnimationClip
{
    public enum WrapMode
    {
        Loop,
        Once,
    }

    public string name = "";
    public float fps = 30;
    // The sprite name of each frame, in order.
    public string[] frames = new string[0];
    // Indices of the frames that raise AnimationEventTriggered when they are reached.
    public int[] eventFrames = new int[0];
    public WrapMode wrapMode = WrapMode.Once;

    internal bool HasEvent(int frame)
    {
        return System.Array.IndexOf(eventFrames, frame) >= 0;
    }
}
