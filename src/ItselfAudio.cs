/*
 * Plays the game's sounds from one object that survives scene loads. One-shot sounds each get a
 * newly added AudioSource, and a coroutine removes it once its clip has had time to finish, so
 * quick repeats overlap instead of cutting each other off. The fixed sources are reused.
 * m_AudioEffect is shared by playItem, playEffectLiao, playEffect, muteEffect and the haha cycle,
 * so each of these stops whatever another one was playing. The items, effects, hahas and liao
 * clips come from an asset bundle through setEffectCommon, which has to run before any of them can
 * be played.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;

public class ItselfAudio : MonoBehaviour
{

    public AudioSource m_AudioBG;
    public AudioSource m_AudioEffect;
    public AudioSource m_AudioLu;
    public AudioSource m_AudioLiao;
    public AudioClip acButtonNormal;
    // 点击按钮
    public AudioClip acBG;
    // 背景音乐
    public AudioClip acLu;
    //炉火
    public AudioClip acChan1;
    //切蔬菜
    public AudioClip acChan2;
    public AudioClip acNext;
    //切蔬菜描述
    public AudioClip acScore;
    //分
    public AudioClip acfoodPick;
    //拿食物
    public AudioClip acfoodPut;
    //投食物
    public AudioClip[] effects;
    //动画都在这里
    public AudioClip acNew;
    //新纪录
    public AudioClip[] items;
    public AudioClip[] hahas;
    public AudioClip acTop;
    private string bgType = "map";
    /// <summary>
    /// The liao clips stay null until setEffectCommon loads them.
    /// </summary>
    private AudioClip liao1;

    private AudioClip liao2;

    private AudioClip liao3;

    /// <summary>
    /// Holds 1 to 3 for the current haha round, and 0 after stopHaha.
    /// </summary>
    private int hahaNum;
    /// <summary>
    /// Tracks the food-put sources that are still alive, so that closeFoodPut can cut them all off
    /// at once.
    /// </summary>
    List<AudioSource> list = new List<AudioSource>();
    // Use this for initialization
    void Start ()
    {
    }

    void Awake ()
    {
        // Keeps this object alive across scene loads, so the component that AudioManagerScript
        // holds on to stays usable.
        DontDestroyOnLoad (gameObject);
    }

    // 开启或关闭耳朵
    public void setListener (bool b)
    {
        GetComponent<AudioListener> ().enabled = b;
    }

    //播放或暂停背景音乐
    public void receiveBG (bool b)
    {
        if (b) {
            // Asking for music while it is already playing does nothing, so repeated calls do not
            // restart the track.
            if (!m_AudioBG.isPlaying) {
                m_AudioBG.clip = acBG;
                m_AudioBG.Play ();

            } else {
            }

        } else {
            m_AudioBG.Stop ();
        }
    }

    // 点击按钮
    public void receiveButton ()
    {
        AudioSource au = gameObject.AddComponent<AudioSource> ();
        au.clip = acButtonNormal;
        au.Play ();
        StartCoroutine (waitToDestroy (au));
    }

    public void playChan ()
    {
        AudioSource au = gameObject.AddComponent<AudioSource> ();
        // The integer Random.Range leaves out its upper bound, so it returns 1 or 2, and each clip
        // plays about half the time.
        if (Random.Range (1, 3) == 1) {
            au.clip = acChan1;

        } else {
            au.clip = acChan2;

        }
        au.Play ();
        StartCoroutine (waitToDestroy (au));
    }


    public void playNext ()
    {
        AudioSource au = gameObject.AddComponent<AudioSource> ();
        au.clip = acNext;
        au.Play ();
        StartCoroutine (waitToDestroy (au));
    }

    public void playScore ()
    {
        AudioSource au = gameObject.AddComponent<AudioSource> ();
        au.clip = acScore;
        au.Play ();
        StartCoroutine (waitToDestroy (au));
    }

    public void playFoodPick ()
    {
        AudioSource au = gameObject.AddComponent<AudioSource> ();
        au.clip = acfoodPick;
        au.Play ();
        StartCoroutine (waitToDestroy (au));
    }

    public void playFoodPut ()
    {
        // No more than 12 food-put sounds play at once; a call made while 12 are alive is silently
        // dropped.
        if (list.Count >= 12) {

            return;
        }
        AudioSource au = gameObject.AddComponent<AudioSource> ();
        list.Add (au);
        au.clip = acfoodPut;
        au.Play ();
        StartCoroutine (waitToDestroyList (au));
    }

    public void closeFoodPut ()
    {
        if (list.Count > 0) {
            for (int i = 1; i <= list.Count; i++) {
                // A source that has already been destroyed compares equal to null in Unity, so it
                // is skipped here.
                if (list[i - 1] != null) {
                    Destroy (list[i - 1]);
                }
            }

        }
        // Clearing the list makes the Contains check in waitToDestroyList fail, so pending
        // coroutines do not destroy these sources a second time.
        list.Clear ();
    }

    public void playNewScore ()
    {
        AudioSource au = gameObject.AddComponent<AudioSource> ();
        au.clip = acNew;
        au.Play ();
        StartCoroutine (waitToDestroy (au));
    }

    public void playTop ()
    {
        AudioSource au = gameObject.AddComponent<AudioSource> ();
        au.clip = acTop;
        au.Play ();
        StartCoroutine (waitToDestroy (au));
    }

    public void playLu (bool isPlay)
    {
        if (isPlay) {
            m_AudioLu.Play ();

        } else {
            m_AudioLu.Stop ();
        }
    }

    public void playLiao (bool isHold)
    {
        if (isHold) {
            m_AudioLiao.Play ();

        } else {
            m_AudioLiao.Stop ();
        }
    }

    public void playItem (int i)
    {
        m_AudioEffect.Stop ();
        // The index is 1-based: i = 1 plays items[0]. Values below 1 or past the end of the array
        // throw.
        m_AudioEffect.clip = items [i - 1];
        m_AudioEffect.Play ();

    }

    public void playEffectLiao (int i)
    {
        m_AudioEffect.Stop ();
        // Any other value keeps the source's current clip, so Play replays it, or plays nothing if
        // muteEffect has cleared it.
        if (i == 1) {
            m_AudioEffect.clip = liao1;
        } else if (i == 2) {
            m_AudioEffect.clip = liao2;
        } else if (i == 3) {
            m_AudioEffect.clip = liao3;
        }
        m_AudioEffect.Play ();
    }

    // 播放有声音的动画
    public void playEffect (int i)
    {

        m_AudioEffect.Stop ();
        m_AudioEffect.clip = null;
        m_AudioEffect.clip = effects [i - 1];
        m_AudioEffect.Play ();
    }

    public void muteEffect ()
    {
        m_AudioEffect.Stop ();
        m_AudioEffect.clip = null;
    }

    public void setEffectCommon (AssetBundle bundle)
    {
        // The counts are fixed: clips "item1" to "item22", "1" to "6" and "haha1" to "haha3". The
        // arrays must be at least that long. A missing asset, or one that is not an AudioClip,
        // becomes null.
        for (int i = 1; i <= 22; i++) {
            items [i - 1] = bundle.LoadAsset ("item" + i) as AudioClip;
        }
        for (int i = 1; i <= 6; i++) {
            effects [i - 1] = bundle.LoadAsset (i+"") as AudioClip;
        }
        for (int i = 1; i <= 3; i++) {
            hahas [i - 1] = bundle.LoadAsset ("haha" + i) as AudioClip;
        }
        liao1 = bundle.LoadAsset ("liao1") as AudioClip;
        liao2 = bundle.LoadAsset ("liao2") as AudioClip;
        liao3 = bundle.LoadAsset ("liao3") as AudioClip;
    }

    // 舔嘴巴循环
    public void hahaLoop ()
    {
        if (!m_AudioEffect.isPlaying) {
            // Returns 1 to 3, which picks hahas[0] to hahas[2].
            hahaNum = Random.Range (1, 4);
            m_AudioEffect.clip = hahas [hahaNum - 1];
            m_AudioEffect.loop = false;
            if (Exchange.isEffect) {
                m_AudioEffect.Play ();
            }
            // The scale tween serves as a timer that lasts the clip's length, even when effects
            // are off and nothing was played, and then it hands back to playHaha.
            gameObject.transform.DOScaleZ (1, m_AudioEffect.clip.length).OnComplete (delegate() {
                playHaha ();
            });
        } else {
            // If the effect source is busy with another sound, this round is skipped and a new
            // 7-second wait begins.
            playHaha ();
        }
    }

    public void playHaha ()
    {
        // Killing without completing removes any pending tween on this transform without firing
        // its callbacks, so repeated calls do not stack parallel cycles.
        gameObject.transform.DOKill (false);
        // A 7-second tween used as a pause before the next hahaLoop.
        gameObject.transform.DOScaleZ (1, 7).OnStepComplete (delegate() {
            hahaLoop ();
        });
    }

    public void stopHaha ()
    {
        // Only the pending timer is removed; a haha clip that is already playing runs to its end.
        gameObject.transform.DOKill (false);
        hahaNum = 0;
    }

    IEnumerator waitToDestroy (AudioSource au)
    {
        // WaitForSeconds counts scaled time, so while Time.timeScale is 0 the source is not
        // removed.
        yield return new WaitForSeconds (au.clip.length);
        au.clip = null;
        Destroy (au);
    }

    IEnumerator waitToDestroyList (AudioSource au)
    {
        yield return new WaitForSeconds (au.clip.length);
        // If closeFoodPut has already removed this source, the coroutine does nothing.
        if (list.Contains (au)) {

            au.clip = null;
            list.Remove (au);
            Destroy (au);
        } 
    }


    IEnumerator waitToDestroy (AudioSource au, float delay)
    {
        yield return new WaitForSeconds (au.clip.length + delay);

        au.clip = null;
        Destroy (au);
    }
}
