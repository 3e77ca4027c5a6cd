/*
 * Runs the home screen. On the first Start of a run it plays an intro video and sets up the screen
 * when the video ends; on later Starts it sets up the screen straight away. Setup starts the
 * music, pulses the start button and subscribes handlers to ADControl events that reveal corner
 * buttons, toggle sound and show rest or exit panels. Starting the game or a successful mini game
 * removes those handlers again. The button handlers and the screen both read and write ADControl's
 * IsShow and IsCanShowRest flags.
 */
using System;
using UnityEngine;
using DG.Tweening;
using TKC;

public class PanelHomeTKC : MonoBehaviour
{
    public GameObject panelExitInstantiate;

    public GameObject buttonStart;

    public GameObject bg;

    /// <summary>
    /// Static, so it keeps its value when the scene reloads. The intro video therefore plays only
    /// on the first Start after launch.
    /// </summary>
    public static bool isMovie = false;

    public GameObject videoControlInstantiate;

    public MediaPlayerCtrl videoControl;

    public GameObject buttonIcon;
    public GameObject buttonParent;
    public GameObject buttonOma;
    public GameObject buttonApps;

    void Start()
    {
        if (!isMovie)
        {
            PanelHomeTKC.isMovie = true;
            // Only the width is multiplied by ScreenScale_Base16_9; the height stays at 7.2.
            // OnVideoFirstFrameReady applies the same scale again once frames exist.
            GameObject obj = GameObject.Instantiate(this.videoControlInstantiate) as GameObject;
            if (UIadaptation.IsScreenAbove16_9)
            {
                obj.transform.localScale = new Vector3(UIadaptation.ScreenScale_Base16_9 * 12.8f, 7.2f, 1);
            }
            videoControl = obj.GetComponent<MediaPlayerCtrl>();
            // init runs from OnVideoEnd here, so the home screen is not set up until playback
            // finishes.
            this.videoControl.OnEnd += OnVideoEnd;
            this.videoControl.OnReady += OnVideoReady;
            this.videoControl.OnVideoFirstFrameReady += OnVideoFirstFrameReady;
            this.videoControl.Load("htt.mp4");
        }
        else
        {
            init();
        }
    }

    #region ADCallback

    /// <summary>
    /// Blocks further rest prompts and marks a panel as shown while it is open. Only a "quit" reply
    /// destroys the panel and restores both flags.
    /// </summary>
    private void onPanelRestShow()
    {

        ADControl.getInstance().IsCanShowRest = false;
        ADControl.getInstance().IsShow = true;
        GameObject clone = GameObject.Instantiate(this.panelExitInstantiate) as GameObject;
        clone.GetComponent<PanelExit>().initDelegate("xiuxi", (string paras) =>
        {
            if (paras.Equals("quit"))
            {
                GameObject.Destroy(clone);
                ADControl.getInstance().IsCanShowRest = true;
                ADControl.getInstance().IsShow = false;
                
            }
        });
    }

    private void onIconShow(Sprite sprite)
    {
        buttonIcon.SetActive(true);
        // The sprite is scaled so its texture fills 97 units each way. For example, a
        // 194-pixel-wide texture gives scaleX 0.5.
        float scaleX = 97f / sprite.texture.width;
        float scaleY = 97f / sprite.texture.height;
        buttonIcon.transform.Find("sprite").GetComponent<SpriteRenderer>().sprite = sprite;
        buttonIcon.transform.Find("sprite").transform.localScale = new Vector3(scaleX, scaleY, 1);
    }

    private void onMiniGame(string str)
    {
        if (str.Equals("success"))
        {
            // Clearing the key receiver stops this screen from getting key input while the other
            // game runs.
            keyMonitor.getInstance().CurrentReceiver = null;
            TKC.AudioManagerScript.getInstance().muteEffect();
            // After a successful mini game the handlers are dropped so this screen stops reacting
            // while the other game runs.
            ADControl.getInstance().MiniGameCallBack -= new ADControl.miniGame(onMiniGame);

            ADControl.getInstance().HomeButtonCallBack -= new ADControl.homeButton(onHomeButton);

            ADControl.getInstance().IconShowCallBack -= new ADControl.iconShow(onIconShow);

            ADControl.getInstance().PanelRestShowCallBack -= new ADControl.panelRestShow(onPanelRestShow);
        }
    }


    /// <summary>
    /// For the string buttons, obs[0] must be a string and "1" means show or enable. Corner buttons
    /// are only ever switched on here; init hides them.
    /// </summary>
    private void onHomeButton(string buttonName, System.Object[] obs)
    {
        if (buttonName.Equals("leftTop"))
        {
            if ((obs[0] as string).Equals("1"))
            {
                buttonParent.SetActive(true);
            }
        }

        if (buttonName.Equals("rightTop"))
        {
            if ((obs[0] as string).Equals("1"))
            {
                buttonOma.SetActive(true);
            }
        }

        if (buttonName.Equals("rightBottom"))
        {
            if ((obs[0] as string).Equals("1"))
            {
                buttonApps.SetActive(true);
            }
        }

        // Same as onIconShow but with a target of 99 units. Only this branch checks obs for null.
        if (buttonName.Equals("leftBottom") && obs != null)
        {
           Sprite icon = obs[0] as Sprite;
           buttonIcon.SetActive(true);
           float scaleX = 99f / icon.texture.width;
           float scaleY = 99f / icon.texture.height;
           buttonIcon.transform.Find("sprite").GetComponent<SpriteRenderer>().sprite = icon;
           buttonIcon.transform.Find("sprite").transform.localScale = new Vector3(scaleX, scaleY, 1);

        }

        if (buttonName.Equals("effect"))
        {
            if ((obs[0] as string).Equals("1"))
            {
                ExchangeTKC.isEffect = true;
            }
            else
            {
                // Turning effects off also silences any effect that is playing now, not just
                // future ones.
                ExchangeTKC.isEffect = false;
                TKC.AudioManagerScript.getInstance().muteEffect();
            }
        }

        if (buttonName.Equals("bg"))
        {
            if ((obs[0] as string).Equals("1"))
            {
                ExchangeTKC.isBGSound = true;
                TKC.AudioManagerScript.getInstance().playBGMap(true);
            }
            else
            {
                ExchangeTKC.isBGSound = false;
                TKC.AudioManagerScript.getInstance().playBGMap(false);
            }
        }
    }



    #endregion

    private void OnVideoFirstFrameReady()
    {
        if (UIadaptation.IsScreenAbove16_9)
        {
            this.videoControl.transform.localScale = new Vector3(UIadaptation.ScreenScale_Base16_9 * 12.8f, 7.2f, 1);
        }
    }

    private void OnVideoReady()
    {
        // The video is placed on the Default layer at order 0 before playback starts.
        videoControl.SetVolume(0.4f);
        videoControl.GetComponent<MeshRenderer>().sortingLayerName = "Default";
        videoControl.GetComponent<MeshRenderer>().sortingOrder = 0;
        this.videoControl.Play();
    }


    private void OnVideoEnd()
    {
        // The player is unloaded before its GameObject is destroyed. init then runs the same setup
        // as a repeat visit.
        this.videoControl.UnLoad();
        GameObject.Destroy(this.videoControl.gameObject);
        init();
    }


    private void onKeyCode(KeyCode kc)
    {
        // Escape is the only key handled; it opens the exit panel.
        if (kc == KeyCode.Escape)
        {
            onQuit();
        }
    }

    private void init()
    {
        ADControl.getInstance().ShowTableScreenEnum(TKC.TableScreenEnum.HOME.ToString());
        TKC.AudioManagerScript.getInstance().setListener(true);
        TKC.AudioManagerScript.getInstance().playBGMap(true);
        // Makes this GameObject the key receiver; onMiniGame clears it again.
        keyMonitor.getInstance().CurrentReceiver = this.gameObject;
        // An endless yoyo pulse between the current scale and 1.1. onStart kills it with DOKill.
        buttonStart.transform.DOScale(new Vector3(1.1f, 1.1f, 1), 1).SetLoops(-1, LoopType.Yoyo);

        if (UIadaptation.IsScreenAbove16_9)
        {
            bg.transform.localScale = new Vector3(UIadaptation.ScreenScale_Base16_9, 1, 1);
        }

        TKC.AudioManagerScript.getInstance().playEffect(1);

        ADControl.getInstance().IsCanShowRest = true;
        // Each call to init adds these handlers. onStart and onMiniGame remove them by passing new
        // delegates for the same methods, which are equal to the ones added.
        ADControl.getInstance().PanelRestShowCallBack += new ADControl.panelRestShow(onPanelRestShow);

        buttonIcon.SetActive(false);
        buttonParent.SetActive(false);
        buttonOma.SetActive(false);
        buttonApps.SetActive(false);

        ADControl.getInstance().MiniGameCallBack += new ADControl.miniGame(onMiniGame);
        ADControl.getInstance().HomeButtonCallBack += new ADControl.homeButton(onHomeButton);

    }

    private void onStart()
    {

        ADControl.getInstance().MiniGameCallBack -= new ADControl.miniGame(onMiniGame);

        ADControl.getInstance().IconShowCallBack -= new ADControl.iconShow(onIconShow);

        ADControl.getInstance().PanelRestShowCallBack -= new ADControl.panelRestShow(onPanelRestShow);

        ADControl.getInstance().HomeButtonCallBack -= new ADControl.homeButton(onHomeButton);

        TKC.AudioManagerScript.getInstance().playOMAButton();
        buttonStart.transform.DOKill();
        // Reads the live scale, which may be mid-pulse. At 1.05 the bounce goes to 1.155 and back
        // over two 0.1-second loops, and then the tkc_map scene loads.
        float scale = buttonStart.transform.localScale.x;
        buttonStart.transform.DOScale(new Vector3(scale * 1.1f, scale * 1.1f, 1), 0.1f).SetLoops(2, LoopType.Yoyo).OnComplete(delegate()
        {
            Application.LoadLevel("tkc_map");
        });
        
        ((BoxCollider)this.buttonStart.GetComponent("BoxCollider")).enabled = false;
    }

    /// <summary>
    /// IsShow is reset for any reply. IsCanShowRest comes back only on "close", and "quit" exits
    /// the application.
    /// </summary>
    private void onQuit()
    {
        TKC.AudioManagerScript.getInstance().playOMAButton();
        ADControl.getInstance().IsCanShowRest = false;
        ADControl.getInstance().IsShow = true;
        GameObject clone = GameObject.Instantiate(this.panelExitInstantiate) as GameObject;
        clone.GetComponent<PanelExit>().initDelegate("tuichu", delegate(string paras)
        {
            
            ADControl.getInstance().IsShow = false;
            if (paras.Equals("close"))
            {
                ADControl.getInstance().IsCanShowRest = true;
            }
            else if (paras.Equals("quit"))
            {
                Application.Quit();
            }
        });
    }


    /// <summary>
    /// This method and the three show methods after it play the button sound and then pass the
    /// request to ADControl.
    /// </summary>
    private void showGameCenter()
    {
        TKC.AudioManagerScript.getInstance().playOMAButton();
        ADControl.getInstance().ShowGameCenter();
    }

    private void showGameRecommend()
    {
        TKC.AudioManagerScript.getInstance().playOMAButton();
        ADControl.getInstance().ShowGameRecommend();
    }

    private void showIconAD()
    {
        TKC.AudioManagerScript.getInstance().playOMAButton();
        ADControl.getInstance().ShowIconAD();
    }

    private void showParentsCenter()
    {
        TKC.AudioManagerScript.getInstance().playOMAButton();
        ADControl.getInstance().ShowParentsCenter();
    }
}
