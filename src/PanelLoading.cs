/*
 * Loading panel that shows a native view over the rectangle between pLeft and pTop and then closes
 * itself after three seconds. Start anchors the background to the main camera, scales it
 * horizontally by UIadaptation.ScreenScale_Base16_9 when UIadaptation.IsScreenAbove16_9 is true,
 * and takes key input from keyMonitor. The timed close reports "loading" to ADControl, returns key
 * input and calls the callback once.
 */
using UnityEngine;

public class PanelLoading : MonoBehaviour
{
    public GameObject bg;
    public GameObject pLeft;
    public GameObject pTop;

    private GameObject caller;

    public delegate void panelClose(string para);
    public event panelClose CallBack;
	// Use this for initialization
	void Start ()
    {
        bg.GetComponent<tk2dCameraAnchor>().AnchorCamera = Camera.main;
        bg.GetComponent<tk2dCameraAnchor>().ForceUpdateTransform();

        if (UIadaptation.IsScreenAbove16_9)
        {
            bg.transform.localScale = new Vector3(UIadaptation.ScreenScale_Base16_9, 1, 1);
        }
		
        setCurrentGO();
    }
	
    void Update()
    {
    }

    private void setCurrentGO()
    {
        caller = keyMonitor.getInstance().CurrentReceiver;

        keyMonitor.getInstance().CurrentReceiver = gameObject;
    }

    private void onKeyCode(KeyCode kc)
    {
        // Escape is ignored, so the key cannot dismiss the panel early.
        if (kc == KeyCode.Escape)
        {
            
        }
    }

    #region 接口方法
    public void init()
    {
        Vector3 leftPoint = Camera.main.WorldToScreenPoint(pLeft.transform.position);
        Vector3 topPoint = Camera.main.WorldToScreenPoint(pTop.transform.position);

        int startX = (int)leftPoint.x;
        int startY = (int)leftPoint.y;

        int width = (int)(topPoint.x - leftPoint.x);
        int height = (int)(topPoint.y - leftPoint.y);

        SendShowNative(startX, startY, width, height);


        // Invoked by name, so renaming onButtonClose breaks this without any compile error.
        Invoke("onButtonClose", 3);
    }

    public void initDelegate(panelClose cb)
    {
        Vector3 leftPoint = Camera.main.WorldToScreenPoint(pLeft.transform.position);
        Vector3 topPoint = Camera.main.WorldToScreenPoint(pTop.transform.position);

        int startX = (int)leftPoint.x;
        int startY = (int)leftPoint.y;

        int width = (int)(topPoint.x - leftPoint.x);
        int height = (int)(topPoint.y - leftPoint.y);

        SendShowNative(startX, startY, width, height);

        CallBack = cb;
        Invoke("onButtonClose", 3);
    }

    private void onButtonClose()
    {
        // Type "loading" makes ADControl flag the native view as showing instead of closing it, so
        // the next interstitial request closes it.
        SendCloseNative("loading", "close");

        // Key input returns to the previous receiver, but the panel itself is not destroyed here.
        keyMonitor.getInstance().CurrentReceiver = caller;

        if (CallBack != null)
        {
            CallBack("close");
        }
        CallBack = null;
    }
    #endregion

    #region 界面方法
    private void SendShowNative(int startX, int startY, int width, int height)
    {
        ADControl.getInstance().ShowNative(startX, startY, width, height);
    }

    private void SendCloseNative(string type, string button)
    {
        ADControl.getInstance().CloseNative(type, button);
    }
    #endregion
}
