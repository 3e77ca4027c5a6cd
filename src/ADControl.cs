/*
 * Bridges Unity game code to an Android activity that shows ads. Named native methods are called
 * by reflection on the current UnityPlayer activity, but only on Android with the SDK flag on;
 * otherwise calls do nothing and queries return fixed defaults. Game code registers callbacks
 * through the properties. Assigning the home-button or icon callback queries native state at once
 * and either fires the callback or asks the ADControlInterface component to download the icon,
 * which fires it later. init must run before either setter, and isShowingNative lets an
 * interstitial close a lingering native view first.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ADControl
{
    public delegate void panelRestShow();
    public event panelRestShow panelRestShowCallBack;
    /// <summary>
    /// Created eagerly; the private constructor makes getInstance the only way to reach this single
    /// instance.
    /// </summary>
    private static ADControl adc = new ADControl();
    private GameObject adControl;//调用侧脚本获取实例之后得到的物体对象
    private ADControlInterface adControlInterface;
    private bool isCanShow;//是否已准备好
    private bool isShow;//是否显示广告
    public bool isTempClose;//是否暂时关闭广告
    /// <summary>
    /// Seconds between rest prompts: ADControlInterface adds 5 to currentTouchTime every 5 seconds
    /// and compares the sum against this value, and a value of 0 or less keeps the timer from
    /// starting at all.
    /// </summary>
    public float touchTimeMax = 900;//触发时间控制
    public float currentTouchTime = 0;//当前时间

    public AssetBundle currentMiniGameAB;
    /// <summary>
    /// Downloaded icon sprites keyed by icon URL. ADControlInterface fills this after a successful
    /// download, and the callback setters look here before requesting a download.
    /// </summary>
    private Dictionary<string, Sprite> spriteList = new Dictionary<string, Sprite>();

    /// <summary>
    /// Gate for every native call. ADControlInterface copies its isSDK into this in Start, so any
    /// call made before then takes the non-native path.
    /// </summary>
    private bool SDK = false;

    public delegate void iconShow(Sprite sprite);
    public event iconShow iconShowCallBack;

    /// <summary>
    /// True while a native view is treated as still on screen; ShowTableScreenEnum closes it first
    /// when this is set.
    /// </summary>
    private bool isShowingNative = false;

	#region 脱离单例
	/// <summary>
	/// 设置是否暂时关闭广告
	/// </summary>
	public bool IsTempClose
	{
		set { isTempClose = value; }
		get { return isTempClose; }
	}
	/// <summary>
	/// 触发时间控制
	/// </summary>
    public float TouchTimeMax
    {
        set { touchTimeMax = value; }
        get { return touchTimeMax; }
    }
	/// <summary>
	/// 当前时间
	/// </summary>
    public float CurrentTouchTime
    {
        set { currentTouchTime = value; }
        get { return currentTouchTime; }
    }
    #endregion

    private ADControl()
    {
    }

    public static ADControl getInstance()
    {
        return adc;
    }
    /// <summary>
    /// 初始化接口物体对象
    /// </summary>
    /// <param name="go">Go.</param>
    public void init(GameObject go)
    {
        // Must run before IconShowCallBack or HomeButtonCallBack is assigned, since both may call
        // getIconImage on the component fetched here.
        adControl = go;
        adControlInterface = adControl.GetComponent<ADControlInterface>();
    }
    /// <summary>
    /// 发送接口物体对象名称到原生层
    /// </summary>
    /// <param name="name">Name.</param>
    public void sendGoName(string name)
    {
        // ADControlInterface calls this from Start with its own GameObject name, which is handed
        // to the native method getADControlName.
        safeCall("getADControlName", new object[] { name });
    }
    /// <summary>
    /// 判断广告是否加载完成
    /// </summary>
    /// <value><c>true</c> if this instance is can show rest; otherwise, <c>false</c>.</value>
    public bool IsCanShowRest
    {
        set { isCanShow = value; }
        get { return isCanShow; }
    }
    /// <summary>
    /// 判断广告是否在显示
    /// </summary>
    /// <value><c>true</c> if this instance is show; otherwise, <c>false</c>.</value>
    public bool IsShow
    {
        set { isShow = value; }
        get { return isShow; }
    }

    public panelRestShow PanelRestShowCallBack
    {
        set { panelRestShowCallBack = value; }
        get { return panelRestShowCallBack; }
    }
	/// <summary>
	/// 判断退出广告是否已加载完成
	/// </summary>
	/// <value><c>true</c> if this instance is can show exit; otherwise, <c>false</c>.</value>
    public bool IsCanShowExit
    {
        // Asked of native code on every read rather than cached; off-device or with the SDK flag
        // off it always reads true.
        get 
		{ 
			return SafeCall_Return_bool("isShowRelax", new object[]{}); 
		}
    }

    /// <summary>
    /// 显示游戏中心广告
    /// </summary>
    public void ShowGameCenter()
    {
        safeCall("showGameCenter", new object[] { });
    }

    /// <summary>
    /// 显示游戏推荐广告
    /// </summary>
    public void ShowGameRecommend()
    {
        safeCall("showGameRecommend", new object[] { });
    }
    /// <summary>
    /// 显示IconAD
    /// </summary>
    public void ShowIconAD()
    {
        safeCall("showIconAD", new object[] { });       
    }
    /// <summary>
    /// 显示家长中心
    /// </summary>
    public void ShowParentsCenter()
    {
        safeCall("showParentsCenter", new object[] { });
    }
    /// <summary>
    /// 获取iconAD用的图片纹理集合
    /// </summary>
    /// <value>The icon texture list.</value>
    public Dictionary<string, Sprite> IconSprites 
    {
        get { return spriteList; }
    }

    /// <summary>
    /// Assigning replaces every subscriber and then delivers the current icon at once: if the URL
    /// from getIconSrc is already cached, the sprite goes straight to the new callback; otherwise a
    /// download is requested and ADControlInterface invokes the callback when it finishes.
    /// </summary>
    public iconShow IconShowCallBack
    {
        set { 
            iconShowCallBack = value;
            
            string iconSrc = SafeCall_Return_string("getIconSrc", new object[] { });
            if (IconSprites.ContainsKey(iconSrc))
            {
                if (iconShowCallBack != null)
                {
                    iconShowCallBack(IconSprites[iconSrc]);
                }
            }
            else
            {
                adControlInterface.getIconImage(iconSrc);
            }
        }
        get 
        {
            return iconShowCallBack;
        }
    }

    public delegate void miniGame(string state);
    public event miniGame miniGameCallBack;

    public miniGame MiniGameCallBack
    {
        set
        {
            miniGameCallBack = value;
        }
        get
        {
            return miniGameCallBack;
        }
    }
    /// <summary>
    /// 统一管理四个位置按钮的方法，使用时注册关心的位置的方法即可
    /// </summary>
    /// <value>The home button call back.</value>
    public delegate void homeButton(string buttonName, params object[] obs);
    public event homeButton homeButtonCallBack;

    /// <summary>
    /// Assigning replaces every subscriber and immediately reports the four corner buttons from the
    /// native getHomeButton JSON. An empty string reports leftTop, rightTop and rightBottom as "0"
    /// and leftBottom as null. Otherwise each corner gets its parsed string, except leftBottom,
    /// which gets null for "0" and otherwise the cached icon sprite, or a later delivery from the
    /// download.
    /// </summary>
    public homeButton HomeButtonCallBack
    {
        set
        {
            homeButtonCallBack = value;

            string homeButtonStr = SafeCall_Return_string("getHomeButton", new object[] { });

            if (homeButtonStr.Equals(string.Empty))
            {
                if (homeButtonCallBack != null)
                {
                    homeButtonCallBack("leftTop", "0");
                    homeButtonCallBack("rightTop", "0");
                    homeButtonCallBack("rightBottom", "0");
                    homeButtonCallBack("leftBottom", null);
                }
            }
            else
            {
                HomeButtonClass hbc;

                try
                {
                    hbc = new HomeButtonClass();

                    // FromJsonOverwrite fills only the keys present and leaves the rest as
                    // string.Empty. Example: {"lefttop":"1"} leaves leftbottom empty, which is not
                    // "0", so the icon path runs.
                    JsonUtility.FromJsonOverwrite(homeButtonStr, hbc);

                    if (homeButtonCallBack != null)
                    {
                        homeButtonCallBack("leftTop", hbc.lefttop);
                        homeButtonCallBack("rightTop", hbc.righttop);
                        homeButtonCallBack("rightBottom", hbc.rightbottom);

                        if (hbc.leftbottom.Equals("0"))
                        {
                            homeButtonCallBack("leftBottom", null);
                        }
                        else
                        {
                            string iconSrc = SafeCall_Return_string("getIconSrc", new object[] { });

                            if (IconSprites.ContainsKey(iconSrc))
                            {
                                homeButtonCallBack("leftBottom", IconSprites[iconSrc]);
                            }
                            else
                            {
                                adControlInterface.getIconImage(iconSrc);
                            }
                        }
                    }

                    hbc = null;
                }
                catch (Exception)
                {
                    // Reached on an exception from parsing or from a callback alike; it sends the
                    // same default report as the empty-string case.
                    if (homeButtonCallBack != null)
                    {
                        homeButtonCallBack("leftTop", "0");
                        homeButtonCallBack("rightTop", "0");
                        homeButtonCallBack("rightBottom", "0");
                        homeButtonCallBack("leftBottom", null);
                    }
                }
            }
        }
        get
        {
            return homeButtonCallBack;
        }
    }

    /// <summary>
    /// Serializable so JsonUtility can map the lower-case JSON keys onto these fields, whose names
    /// must match the keys exactly.
    /// </summary>
    [Serializable]
    class HomeButtonClass
    {
        public string lefttop = string.Empty;
        public string righttop = string.Empty;
        public string leftbottom = string.Empty;
        public string rightbottom = string.Empty;
    }

    public bool IsSDK
    {
        get { return SDK; }
        set { SDK = value; }
    }

    #region 统一展示插屏和关闭插屏的方法

    /// <summary>
    /// Closes any native view still flagged as showing before asking native code to show the
    /// interstitial named by e.
    /// </summary>
    public void ShowTableScreenEnum(string e)
    {
        if (isShowingNative)
        {
            isShowingNative = false;
            safeCall("closeNative", new object[] { });
        }

        safeCall("showTableScreen", new object[] { e.ToString() });
    }

    public void ShowExitAD()
    {
        safeCall("showExitAD", new object[] { string.Empty });
    }
    #endregion

    //退出提示原生广告控制
    public void ShowNative(int startX, int startY, int width, int height)
    {
        safeCall("showNative", new object[] { startX, startY, width, height });
    }

    /// <summary>
    /// Decides by panel type and button whether the native view closes. For xiuxi, any button
    /// closes it. For fanhui and tuichu, only "close" does; "quit" keeps fanhui flagged as showing
    /// and changes nothing for tuichu. For loading, it is never closed, only flagged, so the next
    /// ShowTableScreenEnum closes it.
    /// </summary>
    public void CloseNative(string type, string button)
    {
        if (type.Equals("xiuxi"))
        {
            isShowingNative = false;
            safeCall("closeNative", new object[] { });
        }
        else if (type.Equals("fanhui"))
        {
            if (button.Equals("close"))
            {
                isShowingNative = false;
                safeCall("closeNative", new object[] { });
            }
            else if (button.Equals("quit"))
            {
                isShowingNative = true;
            }
        }
        else if (type.Equals("tuichu"))
        {
            if (button.Equals("close"))
            {
                isShowingNative = false;
                safeCall("closeNative", new object[] { });
            }
            else if (button.Equals("quit"))
            {

            }
        }
        else if (type.Equals("loading"))
        {
            isShowingNative = true;
        }
    }

    /// <summary>
    /// Closes unconditionally and leaves isShowingNative as it was.
    /// </summary>
    public void CloseNative()
    {
        safeCall("closeNative", new object[] { });
    }

    #region 调用原生层方法的封装，直接上传方法名和参数
    /// <summary>
    /// 调用原生层的方法，方法名和方法参数，原生层需要接收，参数类型公用的已知的有int ， String ， bool ， float
    /// </summary>
    /// <param name="method">Method.</param>
    /// <param name="args">Arguments.</param>
    public void safeCall(string method, params object[] args)
    {
        // Both conditions are needed: in the editor or with the SDK flag off, the call is dropped
        // without notice. The method name must exist on the current activity, and args are passed
        // through as the Java call's arguments.
        if (Application.platform == RuntimePlatform.Android && SDK)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");

            jo.Call(method, args);
        }
    }
    /// <summary>
    /// 调用原生层的方法，返回bool值
    /// </summary>
    /// <returns><c>true</c>, if call_ re turn_bool was safed, <c>false</c> otherwise.</returns>
    /// <param name="method">Method.</param>
    /// <param name="args">Arguments.</param>
    public bool SafeCall_Return_bool(string method, params object[] args)
    {

        if (Application.platform == RuntimePlatform.Android && SDK)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");

            return jo.Call<bool>(method, args);
        }

        // Off-device default, so readiness checks such as IsCanShowExit pass.
        return true;
    }

    public string SafeCall_Return_string(string method, params object[] args)
    {

        if (Application.platform == RuntimePlatform.Android && SDK)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");

            return jo.Call<string>(method, args);
        }

        // Off-device, getIconSrc receives a fixed icon address. Any other method receives JSON
        // with all four corners set to "1", which HomeButtonCallBack passes on as "1" for three
        // corners while sending leftBottom down the icon path.
        if (method.Equals("getIconSrc"))
        {
            return "http://apps.adhost.example/OMA/showIconAD/icon.png";
        }
        else
        {
            return "{\"lefttop\":\"1\",\"righttop\":\"1\",\"leftbottom\":\"1\",\"rightbottom\":\"1\"}";
        }
    }
    #endregion
}
