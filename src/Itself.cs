/*
 * Turns Escape or A presses into one Escape notice for the GameObject registered as the current
 * receiver, unless the screen is locked. ItselfKeyMonitor polls input each frame and checks
 * LockScreen, which reports whether the locker's BoxCollider is enabled. It then passes the key to
 * keyMonitor, which forwards it by SendMessage to that object's onKeyCode.
 */
using UnityEngine;
using DG.Tweening;
using HDC;

/// <summary>
/// 键盘
/// </summary>
public class ItselfKeyMonitor : MonoBehaviour {


	void Start () {
		DontDestroyOnLoad (this);
	}
	

	void Update () {
		// Input is ignored while the locker collider is enabled, that is, after lockAll and before
		// unlockAll.
		if (!LockScreen.getInstance ().isLocking ()) {
			if (Input.GetKeyDown (KeyCode.Escape) || Input.GetKeyDown (KeyCode.A)) {
				keyMonitor.getInstance ().receiverKeyCode (KeyCode.Escape);
			}
		}
	}
}
/// <summary>
/// 键盘监视器
/// </summary>
public class keyMonitor{
	private static keyMonitor km = new keyMonitor();
	private keyMonitor(){

	}
	public static keyMonitor getInstance(){
		return km;
	}
	/// <summary>
	/// 接收键盘码
	/// </summary>
	/// <param name="kc">Kc.键盘码</param>
	public void receiverKeyCode (KeyCode kc)
	{
		// A receiver that was never set, or that has been destroyed, tests false here, so the key
		// is dropped.
		if(kc == KeyCode.Escape && this.currentReceiver){
			currentReceiver.SendMessage("onKeyCode",kc);
		}
	}
	
	private GameObject currentReceiver;
	/// <summary>
	/// 当前接收器
	/// </summary>
	/// <value>The current receiver.</value>
	public GameObject CurrentReceiver
	{
		get{ return currentReceiver;}
		set{ currentReceiver = value;}
	}
	
}

public class Itself : MonoBehaviour {

	// Use this for initialization
	void Start () {
		DontDestroyOnLoad (this);
	}
	

}


/// <summary>
/// 锁屏
/// </summary>
public class LockScreen{
	private static LockScreen ls = new LockScreen();
	private GameObject locker;
	private LockScreen(){
		// The tag lookup runs once, when the class is first used. If no object tagged locker
		// exists then, lockAll and unlockAll do nothing and isLocking returns false.
		locker = GameObject.FindGameObjectWithTag ("locker");
	}
	public static LockScreen getInstance(){
		return ls;
	}
	/// <summary>
	/// 锁屏
	/// </summary>
	public void lockAll(){
		if (locker != null) {
			locker.GetComponent<BoxCollider>().enabled = true;
		}
	}
	/// <summary>
	/// 解锁
	/// </summary>
	public void unlockAll(){
		if (locker != null) {
			locker.GetComponent<BoxCollider>().enabled = false;
		}
	}
	/// <summary>
	/// 是否在锁屏状态
	/// </summary>
	public bool isLocking(){
		if (locker != null && locker.GetComponent<BoxCollider>().enabled) {
			return true;
		}
		return false;
	}
}
