/*
 * Exit-style panel that shows a native view over the screen rectangle between two marker objects
 * and reports which button was pressed. Start takes over key input from keyMonitor's current
 * receiver, and handling a button hands it back. init or initDelegate picks the background art by
 * type (tuichu, fanhui or xiuxi), with xiuxi hiding Close and centring Quit, then sends the
 * rectangle to ADControl.ShowNative. Each button passes the type and button to
 * ADControl.CloseNative, which decides whether the native view closes.
 */
using UnityEngine;

public class PanelExit : MonoBehaviour
{
    public GameObject buttonQuit;
    public GameObject buttonClose;
    public GameObject pLeft;
    public GameObject pTop;
    public GameObject bg;

    private GameObject caller;

    public string type;

    public delegate void panelClose(string para);
    public event panelClose CallBack;
    public static bool isSDK = false;

	void Start ()
	{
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

    /// <summary>
    /// Escape acts as Close, except on xiuxi panels, where Close is hidden and Escape acts as Quit.
    /// </summary>
    private void onKeyCode(KeyCode kc)
    {
        if (kc == KeyCode.Escape)
        {
            if (!type.Equals("xiuxi"))
            {
                onButtonClose();
            }
            else
            {
                onButtonQuit();
            }
        }
    }

    #region 接口方法
    public void init(string t)
    {
        type = t;

        if (t.Equals("tuichu"))
        {
            bg.GetComponent<tk2dSprite>().SetSprite("exit_tuichu");
        }
        else if (t.Equals("fanhui"))
        {
            bg.GetComponent<tk2dSprite>().SetSprite("exit_fanhui");
        }
        else if (t.Equals("xiuxi"))
        {
            bg.GetComponent<tk2dSprite>().SetSprite("exit_xiuxi");
            buttonClose.SetActive(false);
            buttonQuit.transform.localPosition = new Vector3(0, buttonQuit.transform.localPosition.y, 0);
        }

        // Width and height are screen-space differences truncated to int, positive only when pTop
        // lies right of and above pLeft. Example: left (100,200) and top (500,450) give x 100, y
        // 200, width 400, height 250.
        Vector3 leftPoint = Camera.main.WorldToScreenPoint(pLeft.transform.position);
        Vector3 topPoint = Camera.main.WorldToScreenPoint(pTop.transform.position);

        int startX = (int)leftPoint.x;
        int startY = (int)leftPoint.y;

        int width = (int)(topPoint.x - leftPoint.x);
        int height = (int)(topPoint.y - leftPoint.y);

        SendShowNative(startX, startY, width, height);
    }

    public void initDelegate(string t, panelClose cb)
    {
        type = t;

        if (t.Equals("tuichu"))
        {
            bg.GetComponent<tk2dSprite>().SetSprite("exit_tuichu");
        }
        else if (t.Equals("fanhui"))
        {
            bg.GetComponent<tk2dSprite>().SetSprite("exit_fanhui");
        }
        else if (t.Equals("xiuxi"))
        {
            bg.GetComponent<tk2dSprite>().SetSprite("exit_xiuxi");
            buttonClose.SetActive(false);
            buttonQuit.transform.localPosition = new Vector3(0, buttonQuit.transform.localPosition.y, 0);
        }

        Vector3 leftPoint = Camera.main.WorldToScreenPoint(pLeft.transform.position);
        Vector3 topPoint = Camera.main.WorldToScreenPoint(pTop.transform.position);

        int startX = (int)leftPoint.x;
        int startY = (int)leftPoint.y;

        int width = (int)(topPoint.x - leftPoint.x);
        int height = (int)(topPoint.y - leftPoint.y);

        SendShowNative(startX, startY, width, height);

        // Stored only after the native view was requested; plain assignment replaces any handlers
        // added earlier with +=.
        CallBack = cb;
    }

    private void onButtonClose()
    {
        SendCloseNative(type, "close");

        if (Exchange.GT == GAMETYPE.HDC)
        {
            HDC.AudioManagerScript.getInstance().playOMAButton();
        }
        else if (Exchange.GT == GAMETYPE.TKC)
        {
            TKC.AudioManagerScript.getInstance().playOMAButton();
        }

        keyMonitor.getInstance().CurrentReceiver = caller;
        // Close destroys the panel before its callback runs, whereas Quit does not destroy it;
        // clearing CallBack afterwards makes each report one-shot.
        Destroy(gameObject);
        if (CallBack != null)
        {
            CallBack("close");
        }
        CallBack = null;
    }

    private void onButtonQuit()
    {
        SendCloseNative(type, "quit");

        if (Exchange.GT == GAMETYPE.HDC)
        {
            HDC.AudioManagerScript.getInstance().playOMAButton();
        }
        else if (Exchange.GT == GAMETYPE.TKC)
        {
            TKC.AudioManagerScript.getInstance().playOMAButton();
        }
       
        keyMonitor.getInstance().CurrentReceiver = caller;
        if (CallBack != null)
        {
            CallBack("quit");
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
