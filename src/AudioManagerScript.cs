/*
 * Gives game code one shared entry point for the sound system, created once when the class is
 * first used. It looks up the object tagged "audio" and forwards every call to the ItselfAudio
 * component on it. The tagged object must therefore exist by the time the class is first touched.
 * Most calls are filtered by Exchange.isEffect before they are forwarded.
 */
using UnityEngine;

/// <summary>
/// HDC声音管理类.
/// </summary>
public class AudioManagerScript
{

    /// <summary>
    /// Filled in by the class's static initialization through the private constructor, so there is
    /// one instance for the life of the process.
    /// </summary>
    private static AudioManagerScript am = new AudioManagerScript ();
    public int num;
    public ItselfAudio mainAudioScript;

    #region 构造方法
    /// <summary>
    /// If no object has the tag, or it lacks ItselfAudio, the exception is raised inside the type
    /// initializer, and every later use of the class then fails as well.
    /// </summary>
    private AudioManagerScript ()
    {
        // 声音管理类
        mainAudioScript = GameObject.FindGameObjectWithTag ("audio").GetComponent<ItselfAudio> ();
    }
    #endregion

    #region 获取单例的方法
    public static AudioManagerScript getInstance ()
    {
        return am;
    }
    #endregion

    #region 控制音乐
    //播放背景乐
    public void setBGmusic (bool b)
    {
        mainAudioScript.receiveBG (b);
    }
    //设置耳朵
    public void setListener (bool b)
    {
        mainAudioScript.setListener (b);
    }
    #endregion

    #region 控制音效
    //播放按钮声音
    public void playButton ()
    {
        // Every effect call below is dropped while Exchange.isEffect is false, except loading the
        // clips and stopping a sound; background music and the listener are not gated.
        if (Exchange.isEffect) {
            mainAudioScript.receiveButton ();
        }
    }

    public void playButton (string str)
    {
        if (Exchange.isEffect) {
            mainAudioScript.receiveButton ();
        }
    }

    //切蔬菜
    public void playChan ()
    {
        if (Exchange.isEffect) {
            mainAudioScript.playChan ();
        }
    }
    // 切蔬菜完成
    public void playNext ()
    {
        if (Exchange.isEffect) {
            mainAudioScript.playNext ();
        }
    }

    // 得分
    public void playScore ()
    {
        if (Exchange.isEffect) {
            mainAudioScript.playScore ();
        }
    }

    // 捡食物
    public void playFoodPick ()
    {
        if (Exchange.isEffect) {
            mainAudioScript.playFoodPick ();
        }
    }

    //关闭放食物

    public void closeFoodPut ()
    {
        if (Exchange.isEffect) {
            mainAudioScript.closeFoodPut ();
        }

    }

    // 投食物
    public void playFoodPut ()
    {
        if (Exchange.isEffect) {
            mainAudioScript.playFoodPut ();
        }
    }

    //新纪录 
    public void playNewScore ()
    {
        if (Exchange.isEffect) {
            mainAudioScript.playNewScore ();
        }
    }

    // 比赛冠军
    public void playTop ()
    {
        if (Exchange.isEffect) {
            mainAudioScript.playTop ();
        }
    }

    // 做菜抖动不断播放
    public void playLu (bool isPlay)
    {
        // A stop request always passes, so a looping fire sound that started before effects were
        // switched off can still be stopped.
        if (Exchange.isEffect || !isPlay) {
            mainAudioScript.playLu (isPlay);
        }
    }

    // 做菜某一个节点播放
    public void playItem (int i)
    {
        // The number is passed through as a 1-based index: 1 plays the first clip in the items
        // array.
        if (Exchange.isEffect) {
            mainAudioScript.playItem (i);
        }
    }

    public void playLiao (bool isHold)
    {
        if (Exchange.isEffect) {
            mainAudioScript.playLiao (isHold);
        }
    }

    public void playEffectLiao (int i)
    {
        if (Exchange.isEffect) {
            mainAudioScript.playEffectLiao (i);
        }
    }

    // 设置声音集合
    public void setEffectCommon (AssetBundle bundle)
    {
        mainAudioScript.setEffectCommon (bundle);
    }

    // 播放有声音的动画
    public void playEffect (int i)
    {
        if (Exchange.isEffect) {
            mainAudioScript.playEffect (i);
        }
    }

    public void muteEffect ()
    {
        mainAudioScript.muteEffect ();
    }

    // 舔嘴巴
    public void playHaha ()
    {
        // Starts ItselfAudio's self-repeating cycle, which runs until stopHaha; each round checks
        // Exchange.isEffect again before it makes a sound.
        if (Exchange.isEffect) {
            mainAudioScript.playHaha ();
        }
    }

    public void stopHaha ()
    {
        mainAudioScript.stopHaha ();
    }
    #endregion
}
