/*
 * Runs one play session of a map. init places the selected ship and turns the map by a random
 * quarter turn. It randomises trees and rewards, hooks portals, locks, obstacles and items to the
 * ship, and shows as many key slots as keyNum. Escape (through keyMonitor), the success message
 * and the ADControl rest callback each open a panel on the main camera. Every way out disposes the
 * obstacles and loads the hdc_map scene. Closing the exit or rest panel resumes the ship.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;
using System;

/// <summary>
/// 面板地图
/// </summary>
public class panelMapHDC : MonoBehaviour {

	/// <summary>
	/// 面板退出预制件
	/// </summary>
	public GameObject panelExitInstantiate;
	/// <summary>
	/// 面板成功预制件
	/// </summary>
	public GameObject panelSuccessInstantiate;
	/// <summary>
	/// 奖励预制件
	/// </summary>
	public GameObject rewardInstantiate;
	/// <summary>
	/// 当前真实船
	/// </summary>
	public GameObject currentRealShip;

	/// <summary>
	/// 路径集
	/// </summary>
	private List<Vector2> path;

	/// <summary>
	/// 地图
	/// </summary>
	public GameObject map;
	/// <summary>
	/// 水的颜色
	/// </summary>
	public Color waterColor;

	/// <summary>
	/// 所有树
	/// </summary>
	private Transform[] trees;

    /// <summary>
    /// Parent of the tree sprites. GetComponentsInChildren in init also returns this object itself,
    /// so init skips entries by name.
    /// </summary>
    public GameObject treeFather;

	/// <summary>
	/// 所有奖励物品对象
	/// </summary>
	public Transform[] rewards;

    /// <summary>
    /// Parent of the rewardPos markers. init replaces most of them with reward instances parented
    /// back here.
    /// </summary>
    public GameObject rewardFather;

	/// <summary>
	/// 船对象
	/// </summary>
	public ShipHDC ship;
	/// <summary>
	/// 所有地缝
	/// </summary>
	public PortalHDC[] portals;
	/// <summary>
	/// 所有锁
	/// </summary>
	public LockHDC[] locks;

    /// <summary>
    /// 石头
    /// </summary>
    public PanelObstacleHDC[] obs;

	/// <summary>
	/// 所有钥匙
	/// </summary>
	public GameObject[] keys;

    /// <summary>
    /// 物品
    /// </summary>
    public MapItemBaseHDC items;

	/// <summary>
	/// 地图角度
	/// </summary>
    public static float mapRoa;

    /// <summary>
    /// 面板地图
    /// </summary>
    public static GameObject PanelMap;

	/// <summary>
	/// 入口
	/// </summary>
	public GameObject mapEnter1;
	public GameObject mapEnter2;

	/// <summary>
	/// 门1阻挡物入口
	/// </summary>
	public GameObject doorEnter;
	/// <summary>
	/// 门1阻挡物出口
	/// </summary>
	public GameObject doorOuter;

	/// <summary>
	/// 钥匙数量
	/// </summary>
	public int keyNum;

    /// <summary>
    /// 开始时间
    /// </summary>
    private float StartTime;

	/// <summary>
	/// Random quarter-turn choice set in init. Random.Range with int bounds excludes the upper
	/// bound, so r is 1 to 4.
	/// </summary>
	public int r = 1;

	void Start () {
		init ();
        // Rest panels are allowed from the start. The handler added here is removed later with a
        // new delegate, which works because delegates compare equal by target and method.
        ADControl.getInstance().IsCanShowRest = true;
        ADControl.getInstance().PanelRestShowCallBack += new ADControl.panelRestShow(onPanelRestShow);
	}
	
	/// <summary>
	/// 休息
	/// </summary>
	void onPanelRestShow ()
	{
		// Blocking further rest callbacks while this panel is open stops a second panel from
		// stacking. The quit answer re-enables them and resumes the ship.
		ADControl.getInstance ().IsCanShowRest = false;
		ADControl.getInstance ().IsShow = true;
		GameObject panelExit = (GameObject)Instantiate (panelExitInstantiate);
		panelExit.transform.parent = Camera.main.transform;
		panelExit.transform.localPosition = new Vector3(0, 0, 1.5f);
		panelExit.GetComponent<PanelExit> ().initDelegate ("xiuxi", delegate(string paras) {
			if (paras.Equals ("quit")) {
				Destroy (panelExit);
				ADControl.getInstance ().IsCanShowRest = true;
				ADControl.getInstance ().IsShow = false;
				ship.onResume ();
			}
		});
	}

	/// <summary>
	/// Answers with the result of ship.onPause(), so calling this also runs whatever onPause does.
	/// </summary>
	public bool canShowRest ()
	{
		if (ship.onPause ()) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// 恢复玩
	/// </summary>
	public void onResume ()
	{
		ship.onResume ();
	}

    /// <summary>
    /// 删除代理
    /// </summary>
    public void onDeleteDelegate()
    {
        ADControl.getInstance().PanelRestShowCallBack -= new ADControl.panelRestShow(onPanelRestShow);
    }

	/// <summary>
	/// 键盘事件
	/// </summary>
	/// <param name="kc">键盘码</param>
	void onKeyCode (KeyCode kc)
	{
		// Reached by SendMessage from keyMonitor once init registers this GameObject. keyMonitor
		// forwards only Escape, because the A key is turned into Escape before it is forwarded.
		if (kc == KeyCode.Escape || kc == KeyCode.A) {
			onButtonHome ();
		}
	}
	
	void Update ()
	{

	}
	
	/// <summary>
	/// 初始化
	/// </summary>
	void init()
	{
		StartTime = Time.time;
		UnityControl.Statistics ("ship_hdc", "ship" + ExchangeHDC.shipNum);
		UnityControl.Statistics ("open_hdc", "map" + ExchangeHDC.mapNum);
		UnityControl.SendShowTableScreen (HDC.TableScreenEnum.GAME.ToString ());
		map.transform.localScale = new Vector3 (1.5f, 1.5f, 1f);
		keyMonitor.getInstance ().CurrentReceiver = this.gameObject;
		ship = ExchangeHDC.ship.GetComponent<ShipHDC> ();
		currentRealShip = ExchangeHDC.ship;
		// The ship carried over in ExchangeHDC is reparented under this panel, so it moves and
		// rotates with the panel.
		currentRealShip.transform.parent = this.transform;
		ship.enabled = true;
		ship.init (waterColor);
        PanelMap = this.gameObject;
        // 树木
        trees = treeFather.transform.GetComponentsInChildren<Transform>(true);
		// The four values pick 0, 90, 180 or -90 degrees. For example, r = 4 rotates the map to
		// -90.
		r = UnityEngine.Random.Range (1, 5);
		mapRoa = 0;
		if (r == 1) {
			mapRoa = 0;
		} else if (r == 2) {
			mapRoa = 90;
		} else if (r == 3) {
			mapRoa = 180;
		} else if (r == 4) {
			mapRoa = -90;
		}
		map.transform.localEulerAngles = new Vector3 (0, 0, mapRoa);
		if (ExchangeHDC.mapNum == 1) {
			for (int i = 1; i <= trees.Length; i++) {
                // Container objects are skipped by name. Each tree is counter-rotated by -mapRoa,
                // so it stays upright whichever way the map turned.
                if (!trees[i - 1].gameObject.name.Equals("trees") && !trees[i - 1].gameObject.name.Equals("t"))
                {
                    trees[i - 1].transform.localEulerAngles = new Vector3(0, 0, -mapRoa);
                    // Range(1, 101) gives 1 to 100, so 51 of the 100 values make the tree sway,
                    // looping forever. hdc_tree2 swings from upright to 3 degrees one way. Other
                    // trees start 3 degrees the other way, so they swing through 6 degrees.
                    if (UnityEngine.Random.Range(1, 101) >= 50)
                    {
                        if (trees[i - 1].GetComponent<tk2dSprite>().CurrentSprite.name.Equals("hdc_tree2"))
                        {
                            trees[i - 1].transform.DOLocalRotate(new Vector3(0, 0, -mapRoa - 3), UnityEngine.Random.Range(2f, 4f), RotateMode.Fast).SetEase(Ease.InOutQuad).SetLoops(-1, LoopType.Yoyo);
                        }
                        else
                        {
                            trees[i - 1].transform.localEulerAngles = new Vector3(0, 0, -mapRoa + 3);
                            trees[i - 1].transform.DOLocalRotate(new Vector3(0, 0, -mapRoa - 3), UnityEngine.Random.Range(2f, 4f), RotateMode.Fast).SetEase(Ease.InOutQuad).SetLoops(-1, LoopType.Yoyo);
                        }
                    }
                    else
                    {
                        // Trees that do not sway get a fixed random tilt: 0 to 5 degrees one way
                        // for hdc_tree2, and up to 3 degrees either way for the others.
                        if (trees[i - 1].GetComponent<tk2dSprite>().CurrentSprite.name.Equals("hdc_tree2"))
                        {
                            trees[i - 1].transform.localEulerAngles = new Vector3(0, 0, UnityEngine.Random.Range(-mapRoa - 5, -mapRoa));
                        }
                        else
                        {
                            trees[i - 1].transform.localEulerAngles = new Vector3(0, 0, UnityEngine.Random.Range(-mapRoa - 3, -mapRoa + 3));
                        }
                    }
                    // Mirroring x at random makes trees look different without extra sprites.
                    if (UnityEngine.Random.Range(1, 101) >= 50)
                    {
                        trees[i - 1].transform.localScale = new Vector3(1f, 1f, 1f);
                    }
                    else
                    {
                        trees[i - 1].transform.localScale = new Vector3(-1f, 1f, 1f);
                    }
                }
			}
		}else if(ExchangeHDC.mapNum == 3 || ExchangeHDC.mapNum == 4 || ExchangeHDC.mapNum == 5 || ExchangeHDC.mapNum == 6){
			string treeName = "hdc_tree";
			for (int i = 1; i <= trees.Length; i++) {
                if (!trees[i - 1].gameObject.name.Equals("trees"))
                {
                    trees[i - 1].transform.localEulerAngles = new Vector3(0, 0, -mapRoa);
                    int s = UnityEngine.Random.Range(1, 3);
                    // The int Range(1, 3) picks 1 or 2. The sprite name joins the map number and
                    // this variant; for example, map 4 with s = 2 gives hdc_tree4_2.
                    trees[i - 1].GetComponent<tk2dSprite>().SetSprite(treeName + ExchangeHDC.mapNum + "_" + s);
                    if (UnityEngine.Random.Range(1, 101) >= 50)
                    {
                        trees[i - 1].transform.localEulerAngles = new Vector3(0, 0, -mapRoa + 3);
                        trees[i - 1].transform.DOLocalRotate(new Vector3(0, 0, -mapRoa - 3), UnityEngine.Random.Range(2f, 4f), RotateMode.Fast).SetEase(Ease.InOutQuad).SetLoops(-1, LoopType.Yoyo);
                    }
                    if (UnityEngine.Random.Range(1, 101) >= 50)
                    {
                        trees[i - 1].transform.localScale = new Vector3(1f, 1f, 1f);
                    }
                    else
                    {
                        trees[i - 1].transform.localScale = new Vector3(-1f, 1f, 1f);
                    }
                    // A trigger collider reports overlaps without physically blocking the ship.
                    BoxCollider2D bc2D = trees[i - 1].gameObject.AddComponent<BoxCollider2D>();
                    bc2D.isTrigger = true;
                }
			}
		}
		// 奖励物品对象
		rewards = rewardFather.transform.GetComponentsInChildren<Transform>(true);
		for (int i = 1; i <= rewards.Length; i++) {
            // Each rewardPos marker is destroyed. With chance 81 in 100 (values 20 to 100), a
            // reward is placed at the marker's x and y at depth -0.9 and given the ship's body
            // collider and the water colour.
            if (rewards[i - 1].gameObject.name.Equals("rewardPos"))
            {
				Vector3 pos = rewards [i - 1].transform.localPosition;
				Destroy(rewards[i - 1].gameObject);
				if(UnityEngine.Random.Range(1,101) >= 20){
					GameObject go = (GameObject)Instantiate (rewardInstantiate);
					go.transform.parent = rewardFather.transform;
					go.transform.localPosition = new Vector3(rewards [i - 1].transform.localPosition.x,rewards [i - 1].transform.localPosition.y,-0.9f);
					// The array slot then points at the new reward instead of the marker.
					rewards [i - 1] = go.transform;
					go.GetComponent<RewardHDC>().init(ship.getBodyGOCollider2D(),waterColor);
				}
			}
		}
		// 地缝
		for (int i = 1; i <= portals.Length; i++) {
			// Portals and items receive the ship's body collider; obstacles receive the ship
			// GameObject itself.
			portals [i - 1].init (ship.getBodyGOCollider2D (),waterColor);
		}
		for (int i = 1; i <= locks.Length; i++) {
			locks [i - 1].init ();
		}
        // 石头
        for (int i = 1; i <= obs.Length; i++)
        {
            obs[i - 1].init(currentRealShip);
        }
		items.init (ship.getBodyGOCollider2D ());
		ship.setKey (keyNum);
		// doorEnter starts hidden and is handed to the ship together with both entrance positions
		// in world space.
		doorEnter.SetActive (false);
		ship.setEnter (mapEnter1.transform.position, mapEnter2.transform.position, doorEnter);
		HDC.AudioManagerScript.getInstance ().playBGMap (false);
		HDC.AudioManagerScript.getInstance ().playBGGame (true,ExchangeHDC.mapNum);
        // onGetKey and onSuccess run when Messenger broadcasts these names.
        Messenger.AddListener("onGetKey", onGetKey);
        Messenger.AddListener("onSuccess", onSuccess);
        // 钥匙
        for (int i = 1; i <= keys.Length; i++)
        {
            // Only the first keyNum slots are shown. For example, keyNum 2 with three slots hides
            // the third.
            if (i <= keyNum)
            {
                keys[i - 1].SetActive(true);
            }
            else
            {
                keys[i - 1].SetActive(false);
            }
        }
	}
	
	/// <summary>
	/// 点击地图
	/// </summary>
	void onTouchMap ()
	{
		// The main camera turns the mouse position into a world point before the ship handles it.
		ship.onTouch (Camera.main.ScreenToWorldPoint (Input.mousePosition));
	}
	
	/// <summary>
	/// 正在进行中
	/// </summary>
	void onMoveUpdate ()
	{
		
	}
	
	/// <summary>
	/// 已结束
	/// </summary>
	void onMoveDone ()
	{
		
	}
	
	/// <summary>
	/// 开始滑动
	/// </summary>
	/// <param name="start">起点坐标</param>
	void onMoveStart (Vector2 start)
	{
		
	}



	/// <summary>
	/// 按钮回家
	/// </summary>
	void onButtonHome ()
	{
		HDC.AudioManagerScript.getInstance ().playButton ();
		// After success the key leaves the level at once. Otherwise the exit panel opens only if
		// ship.onPause() returns true.
		if (ship.IsSuccess ()) {
			ADControl.getInstance ().PanelRestShowCallBack -= new ADControl.panelRestShow(onPanelRestShow);
			Resources.UnloadUnusedAssets ();
            for (int i = 1; i <= obs.Length; i++)
            {
                obs[i - 1].dispose();
            }
			Application.LoadLevel ("hdc_map");
		} else {
			if(ship.onPause()){
				ADControl.getInstance ().IsCanShowRest = false;
				ADControl.getInstance ().IsShow = true;
				GameObject panelExit = (GameObject)Instantiate (panelExitInstantiate);
				panelExit.transform.parent = Camera.main.transform;
				panelExit.transform.localPosition = new Vector3(0, 0, 1.5f);
				// Both answers reset IsShow. close re-allows rest panels and resumes the ship.
				// quit unsubscribes, unloads unused assets, disposes the obstacles and loads
				// hdc_map.
				panelExit.GetComponent<PanelExit> ().initDelegate ("fanhui", delegate(string paras) {
					ADControl.getInstance ().IsShow = false;
					if (paras.Equals ("close")) {
						ADControl.getInstance ().IsCanShowRest = true;
						ship.onResume ();
					} else if (paras.Equals ("quit")) {
						ADControl.getInstance ().PanelRestShowCallBack -= new ADControl.panelRestShow(onPanelRestShow);
						Resources.UnloadUnusedAssets ();
                        for (int i = 1; i <= obs.Length; i++)
                        {
                            obs[i - 1].dispose();
                        }
						Application.LoadLevel ("hdc_map");
					}
				});
			}
		}
	}

	/// <summary>
	/// 按钮喇叭
	/// </summary>
	void onButtonLaba ()
	{
		HDC.AudioManagerScript.getInstance ().playBee ();
	}

	/// <summary>
	/// 得到钥匙
	/// </summary>
	void onGetKey ()
	{
		// Each message lights the first slot that is not yet white and pulses it to 1.2 scale and
		// back (two yoyo loops). Keys therefore fill in array order.
		for (int i = 1; i <= keys.Length; i++) {
			if(!keys[i - 1].GetComponent<tk2dSprite>().color.Equals(Color.white)){
				keys[i - 1].GetComponent<tk2dSprite>().color = Color.white;
				keys[i - 1].transform.DOScale(new Vector3(1.2f,1.2f,1f),0.2f).SetLoops(2,LoopType.Yoyo);
				break;
			}
		}
	}
    
	/// <summary>
	/// 成功
	/// </summary>
	void onSuccess()
	{
        // Play time in whole seconds since init, truncated. For example, 83.7 s is reported as 83.
        int seconds = (int)(Time.time - StartTime);
        UnityControl.StatisticsTime("time_hdc", "map" + ExchangeHDC.mapNum, seconds);
        for (int i = 1; i <= obs.Length; i++)
        {
            obs[i - 1].dispose();
        }
		HDC.AudioManagerScript.getInstance ().playSuccess ();
		GameObject panelSuccess = (GameObject)Instantiate (panelSuccessInstantiate);
		panelSuccess.transform.parent = Camera.main.transform;
		panelSuccess.transform.localPosition = new Vector3(0, 0,2f);
		// "next" leaves the level for the map choice, as the back key does after success.
		panelSuccess.GetComponent<PanelSuccess> ().init (GAMETYPE.HDC, delegate(string paras) {
			if (paras.Equals ("next")) onButtonHome ();
		});
	}
}
