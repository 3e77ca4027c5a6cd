/*
 * A pooled litter sprite fades in with a random sprite, scale and rotation. While a target is set,
 * it is pulled toward that target and shrinks, then is deactivated with a floating "+n" effect
 * when it arrives. When isCheckVisible is on, visibility changes are reported to the grandparent
 * transform via SendMessage. Once showArrow has supplied a ship, Update keeps an arrow at the
 * point where the ship-to-litter line first hits a collider. recovery starts the pull and free
 * cancels it.
 */
using UnityEngine;
using DG.Tweening;

public class LjTKC : MonoBehaviour {
	public GameObject addNumInstantiate;
	public GameObject arrowInstantiate;
	// 垃圾本来合适的大小
	private float saveScale;
	/// <summary>
	/// Static, so it is shared by every instance; it is world units moved per frame, so pull speed
	/// depends on frame rate.
	/// </summary>
	public static float speed = 0.05f;
	// 垃圾要移动至的目标
	private GameObject target;
	// 是否正在移动至目标
	private bool isTarget;
	// 本来该放置的层——放下正常垃圾的时候设置
	private int sortorder;
	// 吸收器
	private Absorber abser;
	// 垃圾当前和目标的距离
	private float maxDis;
	private float currentDis;
	// 垃圾当前放下的大小；填入目标直径后的大小
	private float currentScale;
	// 当前箭头
	private GameObject currentArrow;
	// 当前真实的船
	private GameObject currentShip;
	private Vector3 start;
	private Vector3 end;
	private Vector3 direction;

	// 是否开启运算箭头
	private bool isCheckVisible = false;
	/// <summary>
	/// Guards against sending repeated visible or invisible messages for the same state.
	/// </summary>
	private bool isVisible = false; 

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if (isTarget) {
			// 每帧运算放置物体和目标的距离
			currentDis = Vector2.Distance(target.transform.position, transform.position);
			// Each step moves 0.05, so the piece cannot jump past this 0.1 window. For example, at
			// 0.12 away one step leaves 0.07, which triggers arrival on the next frame.
			if (currentDis <= 0.1f) {
				// 消灭物体，同时发生一个+n效果
				GameObject addNum = Instantiate(addNumInstantiate) as GameObject;
				addNum.transform.position = transform.position;
				// The "+n" rises 0.3 units over 0.4 s. Its fade starts at 0.2 s and lasts 0.2 s,
				// so it is fully transparent when it is destroyed.
				addNum.transform.DOLocalMoveY(0.3f, 0.4f).SetRelative(true).OnComplete(()=>{
					Destroy(addNum);
				});
				addNum.GetComponent<tk2dTextMesh >().DOFade(0, 0.2f).SetDelay(0.2f);
				isTarget = false;
				if (abser != null) {
					abser.onLjDestroy (gameObject);
				}
				// Visibility and arrow state are cleared before deactivating, so a pooled piece
				// carries no stale arrow into reinit.
				isVisible = false;
				// 将垃圾归还到pool
				isCheckVisible = false;
				if (currentArrow != null) {
					Destroy (currentArrow);
				}
				currentArrow = null;
				gameObject.SetActive(false);
				transform.parent.parent.SendMessage("addLjNum");
				// 修改播放音乐
				TKC.AudioManagerScript.getInstance().playLaji();
				} else {
				// 放置物体开始移动，同时大小缩放
				// 移动
				Vector2 direction = target.transform.position - transform.position;
				direction.Normalize();
				direction = direction * speed;
				// Scale is interpolated from the original size toward 0.3 by the fraction of
				// distance covered. For example, with saveScale 1.5, maxDis 2 and currentDis 1, t
				// = 0.5 and the scale is 0.9.
				currentScale = Mathf.Lerp(saveScale, 0.3f, (maxDis-currentDis)/maxDis);
				transform.localScale = new Vector3(currentScale,currentScale , 1);
				transform.position = transform.position + new Vector3(direction.x, direction.y);

			}
		}

		// 1、检测其射线，所在的摄像头是否运行射线
		if (currentArrow != null) {
			start = currentShip.transform.position;
			// Both endpoints are put at z = 10, so the linecast runs in one depth plane.
			start.z = 10;
			end = transform.position;
			end.z = 10;
			
			RaycastHit hit;
			if (Physics.Linecast (start, end, out hit)) {
				//这里进行射线的碰撞检测
				//当射线碰撞到集装箱的碰撞器时就会返回一个碰撞器的信息到hit中。
				
					if (currentArrow == null) {
						TKC.AudioManagerScript.getInstance().playArrow();
						currentArrow = Instantiate (arrowInstantiate) as GameObject;
					}
					
					currentArrow.transform.position = hit.point;
					direction = end - start;
					// Vector2.Angle is unsigned (0–180), so the angle is negated when the litter
					// is right of the ship. A target straight to the right gives 90, then -90,
					// which turns the arrow's up axis to the right.
					var angle = Vector2.Angle (direction, Vector2.up);
					if (end.x > start.x) {
						angle = -angle;
					}
					currentArrow.transform.localEulerAngles = new Vector3 (0, 0, angle);
					
					
			}
		} 
	}

	void OnBecameVisible() {
		// Unity calls this when any camera starts rendering the object. It acts only while
		// checking is enabled and sends onLjVisible once per transition.
		if (gameObject.activeSelf && isCheckVisible) {
			if (isVisible) {
				return;
			}
			isVisible = true;
			transform.parent.parent.SendMessage("onLjVisible", gameObject);
			if (currentArrow != null) {
				Destroy (currentArrow);
			}
			currentArrow = null;
		}
	}

	void OnBecameInvisible () {
		if (gameObject.activeSelf && isCheckVisible) {
			if (!isVisible) {
				return;
			}
			isVisible = false;
			transform.parent.parent.SendMessage("onLjInVisible", gameObject);
		}
	}
	
	

	public void init () {
		GetComponent<BoxCollider>().enabled = false;
		gameObject.name = "laji_homeless";
		saveScale = Random.Range(1.4f, 1.6f);
		transform.localScale = new Vector3(saveScale, saveScale,1);
		// The integer Random.Range excludes its upper bound, so sprites 1 to 41 are chosen.
		GetComponent<tk2dSprite> ().SetSprite ("tkc_laji_" + Random.Range (1, 42));
		sortorder = GetComponent<tk2dSprite> ().SortingOrder;
		// 旋转
		var roll = Random.Range (1, 100);
		// The roll is 1–99, so 30 of 99 values spin. Random.Range(1,3) gives 1 or 2, so each spin
		// direction is equally likely.
		if (roll >= 70) {
			if (Random.Range (1, 3) >= 2) {
				transform.DOLocalRotate (new Vector3 (0, 0, 360), Random.Range (8f, 13f), RotateMode.FastBeyond360).SetLoops (-1);
			}else{
				transform.DOLocalRotate (new Vector3 (0, 0, -360), Random.Range (8f, 13f), RotateMode.FastBeyond360).SetLoops (-1);
			}
		} else {
			transform.localEulerAngles = new Vector3 (0, 0, Random.Range (0, 360));
		}
		GetComponent<tk2dSprite> ().color = new Color (1, 1, 1, 0);
		// The collider stays off until the fade-in completes. The this != null check skips the
		// callback if the object was destroyed mid-tween.
		GetComponent<tk2dSprite> ().DOFade (1, 1).OnComplete (()=>{
			if(this != null){
				GetComponent<BoxCollider>().enabled = true;
			}
		});
	}

	public void reinit () {
		// 池中垃圾的状态管理
		GetComponent<MeshRenderer>().sortingOrder = -20;
		GetComponent<BoxCollider>().enabled = false;
		abser = null;
		target = null;
		isTarget = false;
		// Kills earlier tweens, such as a looping spin, so a new spin does not stack on an old
		// one.
		transform.DOKill();
		// 视觉表现
		gameObject.name = "laji_homeless";
		saveScale = Random.Range(1.3f, 1.4f);
		transform.localScale = new Vector3(saveScale, saveScale,1);
		GetComponent<tk2dSprite>().SetSprite("tkc_laji_" + Random.Range(1, 42));
		// Pooled pieces are reset to sorting order -20, unlike init, which keeps the sprite's own
		// order.
		sortorder = -20;
		var roll = Random.Range(1, 100);
		if(roll >= 70){
			transform.localEulerAngles = new Vector3(0,0,0);
			if(Random.Range(1,3)>=2){
				transform.DOLocalRotate(new Vector3(0, 0, 360), Random.Range(8f, 13f), RotateMode.FastBeyond360).SetLoops(-1);
			}else{
				transform.DOLocalRotate(new Vector3(0, 0, -360), Random.Range(8f, 13f), RotateMode.FastBeyond360).SetLoops(-1);
			}
		}else{
			transform.localEulerAngles = new Vector3(0,0,Random.Range(0, 360));
		}
		gameObject.SetActive (true);
		GetComponent<tk2dSprite>().color = new Color(1,1,1,0);
		GetComponent<tk2dSprite>().DOFade(1, 1).OnComplete(()=>{
			if(this != null){
				GetComponent<BoxCollider>().enabled = true;
			}
		})
			;
	}

	public void recovery(GameObject target,  int sortOrder, Absorber abser) {
		// Stops the spin and any fade-in. maxDis is recorded once here as the denominator for the
		// shrink interpolation.
		transform.DOKill();
		// 计算自身到target的距离
		maxDis = Vector2.Distance(target.transform.position, transform.position);
		currentScale = transform.localScale.x;
		this.abser = abser;
		gameObject.GetComponent<MeshRenderer>().sortingOrder = sortOrder;
		gameObject.name = "laji_destination";
		this.target = target;
		isTarget = true;
	}

	// 放下
	public void free(){
		// Tweens back to the original scale and restores the stored order; abser is left set.
		transform.DOKill();
		transform.DOScale(new Vector3(saveScale, saveScale,1), 0.3f);
		gameObject.GetComponent<MeshRenderer>().sortingOrder = sortorder;
		gameObject.name = "laji_homeless";
		isTarget = false;
	}

	public void showArrow (GameObject currentRealShip) {
		currentShip = currentRealShip;
		if(currentArrow == null) {
			TKC.AudioManagerScript.getInstance().playArrow();
			currentArrow = Instantiate(arrowInstantiate) as GameObject;
		}
		// 先放置到一边不会让玩家看到就行
		currentArrow.transform.position = new Vector3(0f, 0f, -100f);
	}


	public bool IsCheckVisible {
		get {
			return isCheckVisible;
		}
		set {
			isCheckVisible = value;
		}
	}

	public void destroyArrow () {
		if (currentArrow != null) {
			Destroy (currentArrow);
		}
		currentArrow = null;
	}

	public bool IsInScreen {
		get {
			if (isCheckVisible) {
				Camera cam = Camera.main;
				if (cam) {
					Vector3 viewSpaceCenter = (transform.position - cam.transform.position).normalized;
					// The angle from the camera's forward axis is compared with half of fieldOfView,
					// which is the vertical full angle.
					return Vector3.Angle (viewSpaceCenter, cam.transform.forward.normalized) < cam.fieldOfView / 2;
				}
				return false;
			}
			return false;
		}
	}

}
