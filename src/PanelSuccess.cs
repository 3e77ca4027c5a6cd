/*
 * Runs the success panel after a map is finished in either game mode. init saves unlocks for the
 * next map in PlayerPrefs, reports the finish, takes keyboard focus from keyMonitor while
 * remembering the old receiver, animates the stars and the role, and stores the callback. The two
 * button handlers either retry or move on, and each reports its choice through the callback and
 * then clears it. init must run first, because the handlers branch on the game type it stores.
 */
using UnityEngine;
using DG.Tweening;


public class PanelSuccess : MonoBehaviour {
	public GameObject anWolf,anStar;
	public GameObject s1,s2,s3,title;
	public GameObject role;
	public GAMETYPE gt;
	public delegate void panelClose(string para);
	public event panelClose CallBack;
	private GameObject caller;

	void Start () {

	}
	void Update () {

	}
	/// <summary>
	/// Escape and A both act as the second button.
	/// </summary>
	void onKeyCode(KeyCode kc) {
		if (kc==KeyCode.Escape || kc==KeyCode.A) onButton2 ();
	}
	public void init(GAMETYPE gt,panelClose cb) {
		this.gt = gt;
		if (gt == GAMETYPE.HDC) {
			// With mapNum 3, hdc_map4 is set to 1; with mapNum 6 the value is clamped, so the last
			// map marks itself.
			int nextMap = ExchangeHDC.mapNum+1;
			if (nextMap>=7) nextMap = 6;
			PlayerPrefs.SetInt("hdc_map"+nextMap,1);

			// The ship unlock also counts from mapNum, so finishing map 3 unlocks hdc_ship4.
			int nextShip = ExchangeHDC.mapNum+1;
			if (nextShip>=7) nextShip = 6;
			PlayerPrefs.SetInt("hdc_ship"+nextShip,1);
			UnityControl.Statistics("finish_hdc","map"+ExchangeHDC.mapNum);

			UnityControl.SendShowTableScreen(HDC.TableScreenEnum.SUCCESS.ToString());
		} else if (gt == GAMETYPE.TKC) {
			int nextMap = ExchangeTKC.mapNum+1;
			if (nextMap>=7) nextMap = 6;
			PlayerPrefs.SetInt("tkc_map"+nextMap,1);
			UnityControl.Statistics("finish_tkc","map"+ExchangeTKC.mapNum);
			UnityControl.SendShowTableScreen(TKC.TableScreenEnum.SUCCESS.ToString());
		}

		// The previous receiver is saved so the TKC retry path can hand keyboard input back to it.
		caller = keyMonitor.getInstance().CurrentReceiver;
		keyMonitor.getInstance().CurrentReceiver = this.gameObject;

		s1.transform.localScale = Vector3.zero;
		// Each star pops in with OutBack overshoot, started 0.2 s after the star before it.
		s1.transform.DOScale(Vector3.one,0.5f).SetEase(Ease.OutBack);
		s2.transform.localScale = Vector3.zero;
		s2.transform.DOScale(Vector3.one,0.5f).SetEase(Ease.OutBack).SetDelay(0.2f);
		s3.transform.localScale = Vector3.zero;
		s3.transform.DOScale(Vector3.one,0.5f).SetEase(Ease.OutBack).SetDelay(0.4f);

		role.transform.localPosition = new Vector3(0,-1.6f,-0.3f);
		role.transform.DOLocalMoveY(0.7f,0.8f).SetEase(Ease.OutBack);

		// Plain assignment drops any earlier subscribers, so only cb is called.
		CallBack = cb;
	}

	void onButton1() {
		if (gt == GAMETYPE.TKC) {
			Resources.UnloadUnusedAssets();
			TKC.AudioManagerScript.getInstance().playOMAButton();

			keyMonitor.getInstance().CurrentReceiver = caller;
			// Destroy is delayed until the end of the frame, so the callback below still runs on
			// this object.
			Destroy(this.gameObject);
			if (CallBack!=null) CallBack("retry");
			CallBack = null;
		} else if (gt == GAMETYPE.HDC) {
			GameObject.Find("panelMap").GetComponent<panelMapHDC>().onDeleteDelegate();

			Resources.UnloadUnusedAssets();
			HDC.AudioManagerScript.getInstance().playOMAButton();
			// The ship is detached and kept through the load so the same object carries into the
			// reloaded map scene, and its tweens and tilt are cleared first.
			ExchangeHDC.ship.transform.parent = null;
			DontDestroyOnLoad(ExchangeHDC.ship);
			ExchangeHDC.ship.transform.DOKill();
			ExchangeHDC.ship.transform.localEulerAngles = Vector3.zero;
			Application.LoadLevel("hdc_play"+ExchangeHDC.mapNum);
			if (CallBack!=null) CallBack("retry");
			CallBack = null;
		}
	}
	void onButton2() {
		if (gt == GAMETYPE.TKC) {
			TKC.AudioManagerScript.getInstance().playOMAButton();
			if (CallBack!=null) CallBack("next");
			CallBack = null;
		} else if (gt == GAMETYPE.HDC) {
			HDC.AudioManagerScript.getInstance().playOMAButton();
			// In HDC mode the map panel's delegates are removed before the callback reports
			// "next".
			GameObject.Find("panelMap").GetComponent<panelMapHDC>().onDeleteDelegate();
			if (CallBack!=null) CallBack("next");
			CallBack = null;
		}
	}
}
