/*
 * Forwards named calls from the game to methods on the current Android activity. Every sender goes
 * through SafeCall, which calls nothing unless isSDK is true and the app runs on Android.
 * SafeCall_Return applies the same checks but returns the Java string, or the text "null" when a
 * check fails.
 */
using UnityEngine;

public class UnityControl
{
	/// <summary>
	/// False by default, so every SDK call is skipped until something sets it to true.
	/// </summary>
	public static bool isSDK = false;

	#region
	/// <summary>
	/// 进入时调用。
	/// </summary>
	/// <param name="sceneName">Scene name.</param>
	public static void SendShowTableScreen (string sceneName) 
	{
		Debug.Log(sceneName);
		if (Application.platform == RuntimePlatform.Android) 
		{
			SafeCall ("showTableScreen", sceneName);
		}
	}

	public static void SendShowExitAD() 
	{
		Debug.Log ("SendShowExitAD");
		if (Application.platform == RuntimePlatform.Android) 
		{
			SafeCall ("showExitAD",string.Empty);
		}
	}


	//显示多盟原生广告
	public static void SendShowNative(int a, int b, int c, int d)
	{
		SafeCall("showNative",a,b,c,d);
	}

	//关闭多盟广告
	public static void SendCloseNative()
	{
		SafeCall("closeNative");
	}

	/// <summary>
	/// 统计。
	/// </summary>
	/// <param name="class_1">Class_1.</param>
	/// <param name="class_2">Class_2.</param>
	public static void Statistics (string class_1, string class_2) 
	{
		// The message is always logged, but the call goes out only when isSDK is true.
		Debug.Log(class_1+" "+class_2);
		if(isSDK)
		SafeCall ("Statistics", class_1, class_2);
	}

	public static void SendShowAll() {
        // Exceptions from the Java call are caught here and only logged.
        try {
		SafeCall ("ShowAll", string.Empty);
            } catch (System.Exception ex) {
            Debug.Log("error.Message.ToString()>>>>>>>>"+ex.Message.ToString());
		}
	}

	public static void SendVedioMessgae(string gb_name,string func_name) {
        try {
		    SafeCall ("vedioMessgae",gb_name,func_name);
            } catch (System.Exception ex) {
            Debug.Log("error.Message.ToString()>>>>>>>>"+ex.Message.ToString());
		}
	}

    /// <summary>
    /// 时长统计
    /// </summary>
    /// <param name="class_1">Class_1.</param>
    /// <param name="class_2">Class_2.</param>
    /// <param name="class_3">Class_3.</param>
    public static void StatisticsTime (string class_1, string class_2, int class_3) 
	{
		Debug.Log(class_1+" "+class_2+" "+class_3);
		if(isSDK)
		SafeCall ("count", class_1, class_2, class_3);
	}
	#endregion

	#region

	public static string SafeCall_Return (string method, params object[] args)
	{
		if (isSDK)
		{
			if (Application.platform == RuntimePlatform.Android) 
			{
				// A new bridge object is built on every call; the activity must have a method with
				// this name and matching argument types, or the call fails.
				AndroidJavaClass playerClass = new AndroidJavaClass ("com.unity3d.player.UnityPlayer"); 
				AndroidJavaObject AndroidObject = playerClass.GetStatic <AndroidJavaObject>("currentActivity");
				return AndroidObject.Call <string>(method, args);
			}
			else
			{
				// Returns the four-letter text "null", not a null reference.
				return "null";
			}
		}
		else
		{
			return "null";
		}
	}

	public static void SafeCall (string method, params object[] args)
	{
		if (isSDK && Application.platform == RuntimePlatform.Android) 
		{
			{
				AndroidJavaClass playerClass = new AndroidJavaClass ("com.unity3d.player.UnityPlayer"); 
				AndroidJavaObject AndroidObject = playerClass.GetStatic <AndroidJavaObject>("currentActivity");
					AndroidObject.Call (method, args);
			}
		}
	}
	#endregion
}
