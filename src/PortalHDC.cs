/*
 * A linked pair of portals with an optional key. init stops both portal circles from colliding
 * with the ship, starts idle tweens and subscribes to "onGetShip" and "onArrow". It also enables
 * updateArrow, which places the arrow where the line from the ship to the entry portal meets a
 * collider. getShip sends the ship in through portalIn and out at posOut, and freeShip does the
 * reverse through portalOut to posIn. Both broadcast to hide other portals' arrows and to restore
 * them when the move ends. getKey throws the key up and then lets Update fly it to a target.
 */
using UnityEngine;
using DG.Tweening;

public class PortalHDC : MonoBehaviour {

	public GameObject arrow;//判断是否需要遮挡的箭头
	private GameObject currentShip;//当前的船，因为只可能有一个船
	private Vector3 start;//起点
	private Vector3 end;//终点
	private Vector3 direction;//方向
	private bool isArrow;//判断是否需要遮挡
	public GameObject wave;//风车的波浪
	public GameObject box;//风车的箱子
	public GameObject portalIn;//传入通道
	public GameObject portalOut;//传出通道
	public GameObject posIn;//传入地点
	public GameObject posOut;//传出地点
	public GameObject key;//钥匙
	private bool isTarget;//是否飞行钥匙
	private GameObject target;//飞行钥匙到这个地方
	private float currentDis;//飞行钥匙用，检测2点的距离

	void Start () {
	
	}
	
	void Update () {
		//飞行钥匙
		if (isTarget) {
			// The key moves 0.06 units per frame, so its speed depends on frame rate. It is
			// destroyed once within 0.1 units of the target.
			currentDis=Vector2.Distance(target.transform.position,key.transform.position);
			if(currentDis<=.1f){
				//消失
				Destroy(key);
				isTarget=false;
			}else{
				Vector2 dir=target.transform.position-key.transform.position;
				dir.Normalize ();
				dir*=0.06f;
				key.transform.position+=new Vector3(dir.x,dir.y,0);
			}
		}
	}

	void FixedUpdate () {
		//遮挡判断
		if (isArrow) {
			// Runs once per physics step while isArrow is set. currentShip must already be
			// assigned by init.
			updateArrow ();
		}
	}

	//检查是否遮挡
	void updateArrow(){
		if (arrow != null) {
			//起点船的位置
			start = currentShip.transform.position;
			//z轴改为10
			start.z = 10;
			//终点传入通道的位置
			end = portalIn.transform.position;
			//z轴统一改为10
			end.z = 10;
			// Both ends are set to z 10 so the 3D linecast tests the segment at a single depth.
			RaycastHit hit;
			//按端点检测
			if (Physics.Linecast (start, end, out hit)) {
				//需要遮挡
				arrow.SetActive (true);
				//把遮挡画在碰撞点
				arrow.transform.position = hit.point;
				//求出两点连线
				direction = end - start;
				//并设置旋转角度
				float angle = Vector2.Angle (direction, Vector2.up);
				// Vector2.Angle is unsigned (0 to 180), so it is negated when the portal lies to
				// the right. A portal straight to the right gives 90, then -90, which turns up
				// into right.
				if (end.x > start.x) {
					angle = -angle;
				} 
				arrow.transform.localEulerAngles = new Vector3 (0, 0, angle);
			} else {
				//不需要遮挡的隐藏遮挡
				arrow.SetActive (false);
			}
		}
	}

	//初始化
	public void init(Collider2D shipCollider,Color waterColor){
		//记录当前的船
		currentShip = shipCollider.gameObject.transform.parent.gameObject;
		//传入通道不能跟船发生冲突
		Physics2D.IgnoreCollision (portalIn.GetComponent<CircleCollider2D> (), shipCollider);
		//传出通道不能跟船发生冲突
		Physics2D.IgnoreCollision (portalOut.GetComponent<CircleCollider2D> (), shipCollider);
		//箱子1
		box.transform.DOLocalRotate (new Vector3 (0, 0, 5), 2.3f).SetEase (Ease.InOutQuad).SetLoops (-1, LoopType.Yoyo);
		//箱子2
		box.transform.DOLocalMoveY (0.08f, 0.8f).SetRelative ().SetEase (Ease.InOutQuad).SetLoops (-1, LoopType.Yoyo);
		//设定遮挡方向与地图平行
		box.transform.parent.transform.localEulerAngles = new Vector3 (0, 0, -panelMapHDC.mapRoa);
		//设置圈圈的2个的旋转方向
		portalIn.transform.DOLocalRotate (new Vector3 (0, 0, -360), 3, RotateMode.FastBeyond360).SetLoops (-1, LoopType.Restart);
		// The entry and exit rings spin in opposite directions, each taking 3 s per turn and
		// looping forever.
		portalOut.transform.DOLocalRotate (new Vector3 (0, 0, 360), 3, RotateMode.FastBeyond360).SetLoops (-1, LoopType.Restart);
		//设置水的颜色
		wave.GetComponent<tk2dSprite>().color=waterColor;
		// Turns on updateArrow checks from the next physics step.
		isArrow = true;
		Messenger.AddListener<bool, GameObject> ("onGetShip", onGetShip);
		Messenger.AddListener<bool> ("onArrow", onArrow);
	}

	//当船进入传输门的时候
	public void getShip(GameObject ship){
		HDC.AudioManagerScript.getInstance ().playPortal1 ();
		// A portal with an arrow broadcasts its own arrow, which onGetShip skips, so only the
		// other portals' arrows hide. An arrowless portal hides every arrow through onArrow.
		if (arrow != null) {
			//先都取消其他遮挡
			Messenger.Broadcast<bool, GameObject> ("onGetShip", false, arrow);
		} else {
			Messenger.Broadcast<bool> ("onArrow", false);
		}
		//停止检测
		isArrow = false;
		// The y scale is saved so the ship can be restored after shrinking to zero.
		float scale = ship.transform.localScale.y;
		// Parented to the spinning child "t" and moved to its centre, so the ship turns with it
		// while shrinking over 1.2 s.
		ship.transform.parent = portalIn.transform.Find ("t");
		ship.transform.DOLocalMove (new Vector3 (0, 0, ship.transform.localPosition.z), 1,false);
		portalIn.transform.Find ("t").transform.DOLocalRotate (new Vector3 (0, 0, -360), 1.2f, RotateMode.FastBeyond360).SetLoops (-1, LoopType.Restart);
		ship.transform.DOScale (Vector3.zero, 1.2f).OnComplete (delegate() {
			// After shrinking, the ship is returned to the map, its tweens are stopped, its
			// rotation and body tilt are reset, and it is placed at the exit portal.
			ship.transform.parent = panelMapHDC.PanelMap.transform;
			ship.transform.DOKill ();
			ship.transform.Find ("body").transform.localEulerAngles = new Vector3 (0, 0, -5);
			ship.transform.localEulerAngles = new Vector3 (0, 0, 0);
			ship.transform.position = portalOut.transform.position;
			//摄像机移动
			Vector3 camPos = ship.GetComponent<ShipHDC> ().getCameraEdge (new Vector2 (portalOut.transform.position.x, portalOut.transform.position.y));
			// SetSpeedBased makes 8 a speed in units per second rather than a duration.
			Camera.main.transform.DOMove (camPos, 8).SetSpeedBased ().OnComplete (delegate(){
				// x is mirrored when the exit portal is at or right of posOut. For example,
				// portalOut.x 3 and posOut.x 2 give -scale.
				float nextScale = scale;
				if(portalOut.transform.position.x>=posOut.transform.position.x)
					nextScale=-nextScale;
				HDC.AudioManagerScript.getInstance().playPortal2();
				ship.transform.DOScale (new Vector3 (nextScale, scale, 1), 0.5f).OnComplete (delegate(){
					// The ignores are reapplied for the body collider that ShipHDC returns.
					Physics2D.IgnoreCollision (portalIn.GetComponent<CircleCollider2D> (), ship.GetComponent<ShipHDC> ().getBodyGOCollider2D ());
					Physics2D.IgnoreCollision (portalOut.GetComponent<CircleCollider2D> (), ship.GetComponent<ShipHDC> ().getBodyGOCollider2D ());
					ship.GetComponent<ShipHDC> ().setWave(true);
					ship.transform.DOMove (new Vector3 (posOut.transform.position.x, posOut.transform.position.y, -0.5f), 0.5f).OnComplete (delegate() {
						ship.GetComponent<ShipHDC> ().setByPortal (false);
						if (arrow == null) {
							Messenger.Broadcast<bool> ("onArrow", true);
						}
						else Messenger.Broadcast<bool, GameObject> ("onGetShip", true, arrow);
					});
					// The camera tween runs in parallel with the 0.5 s move to posOut.
					Vector3 camPos1 = ship.GetComponent<ShipHDC> ().getCameraEdge (new Vector2 (posOut.transform.position.x, posOut.transform.position.y));
					Camera.main.transform.DOMove (camPos1, 0.5f);
				});
			});
		});
	}

	//当船被传输门传送走的时候
	public void freeShip(GameObject ship){
		// Unlike getShip, only an arrowless portal broadcasts a hide here, and portals with arrows
		// leave the others visible.
		if (arrow == null) {
			Messenger.Broadcast<bool> ("onArrow", false);
		}
		HDC.AudioManagerScript.getInstance().playPortal1 ();
		float scale = ship.transform.localScale.y;
		ship.transform.parent = portalOut.transform.Find ("t");//依附效果
		ship.transform.DOLocalMove (new Vector3 (0, 0, ship.transform.localPosition.z), 1,false);
		portalOut.transform.Find ("t").transform.DOLocalRotate (new Vector3 (0, 0, 360), 1.2f, RotateMode.FastBeyond360).SetLoops (-1, LoopType.Restart);
		ship.transform.DOScale (Vector3.zero, 1.2f).OnComplete (delegate() {
			ship.transform.parent = panelMapHDC.PanelMap.transform;
			ship.transform.DOKill ();
			ship.transform.Find ("body").transform.localEulerAngles = new Vector3 (0, 0, -5);
			ship.transform.localEulerAngles = new Vector3 (0, 0, 0);
			ship.transform.position = portalIn.transform.position;
			//摄像机移动
			Vector3 camPos = ship.GetComponent<ShipHDC> ().getCameraEdge (new Vector2 (portalIn.transform.position.x, portalIn.transform.position.y));
			Camera.main.transform.DOMove (camPos, 8).SetSpeedBased ().OnComplete (delegate(){
				//左右置换
				float nextScale = scale;
				if(portalIn.transform.position.x>=posIn.transform.position.x)
					nextScale=-nextScale;
				HDC.AudioManagerScript.getInstance().playPortal2();
				//复原
				ship.transform.DOScale (new Vector3 (nextScale, scale, 1), 0.5f).OnComplete (delegate(){
					Physics2D.IgnoreCollision (portalIn.GetComponent<CircleCollider2D> (), ship.GetComponent<ShipHDC> ().getBodyGOCollider2D ());
					Physics2D.IgnoreCollision (portalOut.GetComponent<CircleCollider2D> (), ship.GetComponent<ShipHDC> ().getBodyGOCollider2D ());
					ship.GetComponent<ShipHDC> ().setWave(true);
					ship.transform.DOMove (new Vector3 (posIn.transform.position.x, posIn.transform.position.y, -0.5f), 0.5f).OnComplete (delegate() {
						ship.GetComponent<ShipHDC> ().setByPortal (false);
						//没有钥匙的传送门不在检测
						if (wave.gameObject.name.Equals ("wave_nokey")) {
							isArrow = false;
						} else {
							isArrow = true;
						}
						if (arrow != null) {
							//恢复其他遮挡
							Messenger.Broadcast<bool, GameObject> ("onGetShip", true, arrow);
						} else {
							Messenger.Broadcast<bool> ("onArrow", true);
						}
					});
					Vector3 camPos1 = ship.GetComponent<ShipHDC> ().getCameraEdge (new Vector2 (posIn.transform.position.x, posIn.transform.position.y));
					Camera.main.transform.DOMove (camPos1, 0.5f);
				});
			});
		});
	}

	//获得钥匙
	public void getKey(GameObject ship,GameObject keyTarget){
		Messenger.Broadcast ("onGetKey");
		HDC.AudioManagerScript.getInstance ().playKey ();
		// Stops arrow checks. The renamed wave later tells freeShip not to restart them.
		isArrow = false;
		wave.gameObject.name = "wave_nokey";
		box.GetComponent<tk2dSprite> ().SetSprite ("hdc_box2");
		//抛出钥匙
		key.SetActive (true);
		// Detached from its parent so later world-space moves are not altered by parent
		// transforms.
		key.transform.parent = null;
		// Rises 0.5 over 0.5 s. It then tilts to -10 and rocks to +10 for 8 yoyo loops of 0.1 s,
		// ending back at -10, before flying.
		key.transform.DOLocalMoveY (0.5f, 0.5f).SetRelative ().OnComplete (delegate() {
			key.transform.localEulerAngles=new Vector3(0, 0, -10);
			key.transform.DOLocalRotate (new Vector3 (0, 0, 10), 0.1f).SetLoops (8, LoopType.Yoyo).OnComplete (delegate() {
				//飞行钥匙到目标
				target=keyTarget;
				isTarget=true;
			});
		});
	}

	//其他传送门的遮挡显示与隐藏
	public void onGetShip(bool isShow,GameObject currentArrow){
		// Only the renderer is toggled. updateArrow still controls whether the arrow GameObject is
		// active.
		if (arrow != null && !currentArrow.Equals (arrow)) {
			arrow.GetComponent<MeshRenderer> ().enabled = isShow;
		}
	}

	//遮挡显示与隐藏
	public void onArrow(bool isShow){
		// Affects this portal's own arrow. The broadcaster's arrow is included too.
		if (arrow != null) {
			arrow.GetComponent<MeshRenderer> ().enabled = isShow;
		}
	}
}
