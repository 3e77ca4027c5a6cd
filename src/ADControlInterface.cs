/*
 * Receives native messages and drives the timed rest prompt, icon downloads and mini-game scene
 * loading for ADControl. Awake binds the singleton to this object and keeps it across scene loads.
 * Start copies the SDK flag, sends this object's name through sendGoName and starts a repeating
 * 5-second tick that counts toward TouchTimeMax. When the count is reached and both readiness
 * checks pass, the tick waits for landscape and raises the rest-panel callback. Pausing stops the
 * tick, and resuming may raise the prompt at once unless IsTempClose was set, in which case the
 * flag is cleared instead.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ADControlInterface : MonoBehaviour
{
    /// <summary>
    /// Copied into ADControl.IsSDK in Start, not Awake, so the SDK gate is still off during
    /// Awake-time calls.
    /// </summary>
    public bool isSDK = false;
    /// <summary>
    /// Per-URL download flags: a true entry blocks a second request for the same URL until the
    /// coroutine sets it back to false, after success or failure.
    /// </summary>
    private Dictionary<string, bool> isDownloadingList = new Dictionary<string,bool>();
    void Awake()
    {
        //初始化接口物体对象
        ADControl.getInstance().init(gameObject);
        //保留该物体到切换场景的过程中
        DontDestroyOnLoad(this);
		Application.runInBackground = false;
    }

    void Start()
    {
        ADControl.getInstance().IsSDK = isSDK;
        ADControl.getInstance().sendGoName(gameObject.name);


        startTimer();
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
           
        }

        if (Input.GetMouseButtonUp(0))
        {
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
        }
        else if (Input.GetKeyDown(KeyCode.A))
        {
        }
    }

    void OnApplicationPause(bool paused)
    {
        if (paused)
        {
            stopTimer();
        }
        else
        {
            // The resume prompt needs both the externally set rest flag and the native exit-ready
            // query to be true; IsTempClose suppresses exactly one resume and is then cleared.
            if (ADControl.getInstance().IsCanShowRest && ADControl.getInstance().IsCanShowExit)
            {
                if (ADControl.getInstance().IsTempClose)
                {
                    ADControl.getInstance().IsTempClose = false;
                }
                else
                {
                    stopTimer();
                    StartCoroutine(wait());
                }
            }
            // Restarting cancels any earlier repeat but does not reset CurrentTouchTime, so the
            // count carries on from before the pause.
            startTimer();
        }
	}

    IEnumerator wait()
    {
        // Polls once per frame until the screen is wider than it is tall, so the rest panel is
        // raised only in landscape.
        while (Screen.width <= Screen.height)
        {
            yield return null;
        }

        if (ADControl.getInstance().PanelRestShowCallBack != null)
        {
            ADControl.getInstance().PanelRestShowCallBack();
        }
    }

	private void startTimer()
	{
		stopTimer();
		// A TouchTimeMax of 0 or less leaves the tick off; otherwise the first tick runs
		// immediately and then every 5 seconds.
		if (ADControl.getInstance().TouchTimeMax > 0)
		{
			InvokeRepeating("onShowExit", 0, 5f);
		}
	}

	private void stopTimer()
	{
		CancelInvoke("onShowExit");
	}

	private void onShowExit()
	{
	    // Example: with TouchTimeMax 900, the 180th tick brings the count to 900, resets it to 0
	    // and tries the rest panel; if the ads are not ready, that whole cycle is skipped.
	    ADControl.getInstance().CurrentTouchTime += 5;

        if (ADControl.getInstance().CurrentTouchTime >= ADControl.getInstance().TouchTimeMax)
	    {
            ADControl.getInstance().CurrentTouchTime = 0;

	        if (ADControl.getInstance().IsCanShowRest && ADControl.getInstance().IsCanShowExit)
	        {
                StartCoroutine(wait());
	        }
	    }
	}
    #region 处理iconAD
    public void getIconImage(string url)
    {
        // A URL is fetched only if it is absent or not currently downloading, so repeat requests
        // during a download are dropped and a failed URL can be tried again.
        if (isDownloadingList.ContainsKey(url))
        {
            if (!isDownloadingList[url])
            {
                isDownloadingList[url] = true;

                StartCoroutine(GetIconImage(url));
            }
        }
        else
        {
            isDownloadingList.Add(url, true);

            StartCoroutine(GetIconImage(url));
        }
    }
    IEnumerator GetIconImage(string url)
    {
		
        WWW www = new WWW(url);

        while (!www.isDone)
        {
            yield return www;
        }
        
        // On an error or a missing texture, only the flag is reset; no callback fires and nothing
        // is cached.
        if (www.error != null || www.texture == null)  
        {
            isDownloadingList[url] = false;
        }  
        else
        {   
            // Uses the whole texture with a centred pivot, and the sprite is cached under its URL
            // so later callback assignments deliver it without downloading.
            Sprite texture = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0.5f, 0.5f));
			
            ADControl.getInstance().IconSprites[url] = texture;

            isDownloadingList[url] = false;

			// The icon goes both to the home-button leftBottom slot and to the icon callback,
			// whichever of them are registered.
			if (ADControl.getInstance().HomeButtonCallBack != null)
            {
                ADControl.getInstance().HomeButtonCallBack("leftBottom", texture);
            }      
            if (ADControl.getInstance().IconShowCallBack != null)
            {
                ADControl.getInstance().IconShowCallBack(texture);
            }
        }  
    }
    #endregion
    private void relaxTimes(string sec)
    {
        stopTimer();

        // sec must be an integer string, or int.Parse throws after the timer was already stopped;
        // resetting the count makes the new interval start from zero.
        ADControl.getInstance().TouchTimeMax = int.Parse(sec);

        ADControl.getInstance().CurrentTouchTime = 0;

        startTimer();
    }

    public void startMiniGame(string str)
    {
        // Expects "name|type" with at least two parts. Type "buildin" loads name without .unity3d
        // from StreamingAssets. Any other type treats name as a path or URL whose last segment,
        // without .unity3d, is the scene. Example: "games/cat.unity3d|net" gives scene "cat".
        string[] args = str.Split('|');
        string reType = args[1];
        string reName = args[0];

        if (ADControl.getInstance().MiniGameCallBack != null)
        {
            ADControl.getInstance().MiniGameCallBack("loading");
        }

        if (reType.Equals("buildin"))
        {
            // The previous mini-game bundle is unloaded together with its loaded assets before the
            // next one is fetched.
            if (ADControl.getInstance().currentMiniGameAB!=null)
            {
                ADControl.getInstance().currentMiniGameAB.Unload(true);
            }


            StartCoroutine(loadMiniGameStreamingAssets(reName.Replace(".unity3d", string.Empty)));
        }
        else
        {
            if (ADControl.getInstance().currentMiniGameAB!=null)
            {
                ADControl.getInstance().currentMiniGameAB.Unload(true);
            }

            int si = reName.LastIndexOf('/');
            string sceneName = reName.Substring(si + 1);
            sceneName = sceneName.Replace(".unity3d", string.Empty);
            StartCoroutine(loadMiniGamePath(reName, sceneName));
        }
    }

    IEnumerator loadMiniGameStreamingAssets(string sceneName)
    {
        string PathURL = string.Empty;

        if (Application.platform == RuntimePlatform.Android)
        {
            PathURL = Application.streamingAssetsPath + "/" + sceneName + ".unity3d";
        }
        else
        {
            PathURL = "file://" + Application.streamingAssetsPath + "/" + sceneName + ".unity3d";	
        }

		
        WWW www = new WWW(PathURL);

        yield return www;

        if (www.error != null)
        {
            Debug.Log(www.error);

            if (ADControl.getInstance().MiniGameCallBack != null)
            {
                ADControl.getInstance().MiniGameCallBack("failed");
            }
        }
        else
        {
            // Stores the current scene name under homeName before switching scenes; the bundle
            // stays referenced in ADControl so the next startMiniGame can unload it.
            PlayerPrefs.SetString("homeName", Application.loadedLevelName);

            ADControl.getInstance().currentMiniGameAB = www.assetBundle;

            if (ADControl.getInstance().MiniGameCallBack != null)
            {
                ADControl.getInstance().MiniGameCallBack("success");
            }

            Application.LoadLevel(sceneName);
        }

		www.Dispose();
    }

    IEnumerator loadMiniGamePath(string path, string sceneName)
    {
        WWW www = new WWW(path);

        yield return www;

        if (www.error != null)
        {
            if (ADControl.getInstance().MiniGameCallBack != null)
            {
                ADControl.getInstance().MiniGameCallBack("failed");
            }
        }
        else
        {
            PlayerPrefs.SetString("homeName", Application.loadedLevelName);

            ADControl.getInstance().currentMiniGameAB = www.assetBundle;

            if (ADControl.getInstance().MiniGameCallBack != null)
            {
                ADControl.getInstance().MiniGameCallBack("success");
            }

            Application.LoadLevel(sceneName);
        }

		www.Dispose();
    }

    public void setEffect(string str)
    {
        // str must parse as an integer for the save, and the callback then receives the unparsed
        // string under the name "effect"; setBG below follows the same pattern with "bg".
        PlayerPrefs.SetInt("omaEffect", int.Parse(str));

        if (ADControl.getInstance().HomeButtonCallBack != null)
        {
            ADControl.getInstance().HomeButtonCallBack("effect", str);
        }
    }

    public void setBG(string str)
    {
        PlayerPrefs.SetInt("omaBG", int.Parse(str));

        if (ADControl.getInstance().HomeButtonCallBack != null)
        {
            ADControl.getInstance().HomeButtonCallBack("bg", str);
        }
    }
}
