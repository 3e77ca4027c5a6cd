/*
 * Runs the title scene: it starts the menu music, pulses the start button, and on a tap plays a
 * short pop before loading hdc_map. Escape opens an exit panel whose callback restores rest-time
 * ads on "close" or quits on "quit".
 */
using UnityEngine;
using DG.Tweening;
using HDC;

public class PanelHomeHDC : MonoBehaviour
{
    public GameObject panelExitInstantiate;

    public GameObject buttonStart;
    void Start()
    {
        init();

    }
    void Update()
    {

    }

  
    private void onKeyCode(KeyCode kc)
    {
        if (kc == KeyCode.Escape)
        {
           onQuit();
        }
    }
    private void init()
    {
         
        HDC.AudioManagerScript.getInstance().playBGMap(true);
      
        UnityControl.SendShowTableScreen(TableScreenEnum.HOME.ToString());

        keyMonitor.getInstance().CurrentReceiver = gameObject;
        buttonStart.transform.DOScale(new Vector3(1.1f, 1.1f, 1), 1).SetLoops(-1, LoopType.Yoyo);
        ADControl.getInstance().IsCanShowRest = true;
    }
    private void onStart()
    {
        // The endless pulse is stopped so the pop starts from the current scale, e.g. 1.05 grows
        // to 1.155 and back within 0.2 seconds.
        buttonStart.transform.DOKill();
        float dd = buttonStart.transform.localScale.x;
        buttonStart.transform.DOScale(new Vector3(dd * 1.1f, dd * 1.1f, 1), 0.1f).SetLoops(2, LoopType.Yoyo).OnComplete(delegate ()
           {

               Application.LoadLevel("hdc_map");
           });
        HDC.AudioManagerScript.getInstance().playButton();
        // Disabling the collider blocks further taps while the scene loads.
        buttonStart.GetComponent<BoxCollider>().enabled = false;
    }
    private void onQuit()
    {
        HDC.AudioManagerScript.getInstance().playButton();
        ADControl.getInstance().IsCanShowRest = false;
        ADControl.getInstance().IsShow = true;
        GameObject panelExit = GameObject.Instantiate(panelExitInstantiate) as GameObject;
        panelExit.GetComponent<PanelExit>().initDelegate("tuichu", delegate(string paras)
        {
            // IsShow is cleared for either result, but rest-time ads come back only when the panel
            // closes.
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


}
