/*
 * A floating reward that bobs and rocks once init has run. getShip lifts it and then lets Update
 * move it toward the target at 0.05 units per frame.
 */
using UnityEngine;
using DG.Tweening;

public class RewardHDC : MonoBehaviour {
	public GameObject reward;//奖励
	public GameObject wave;//波浪
	private bool isTarget;//飞行奖励是否开关
	private GameObject target;//飞行到终点
	private float currentDis;
	void Start () {

	}
	
	void Update () {
		//飞行奖励到船边
		if (isTarget) {
			currentDis=Vector2.Distance(target.transform.position,reward.transform.position);
			if(currentDis<=.1f){
				//删除奖励
				Destroy(reward);
				// On arrival, both the reward and this holder object are destroyed.
				Destroy(gameObject);
			}else{
				Vector2 dir=target.transform.position-reward.transform.position;
				dir.Normalize ();
				dir*=0.05f;
				reward.transform.position+=new Vector3(dir.x,dir.y,0);
			}
		}
	}

	//初始化
	public void init(Collider2D shipCollider,Color waterColor){
		//奖励不能跟船发生碰撞
		Physics2D.IgnoreCollision (reward.GetComponent<CircleCollider2D> (), shipCollider);
		gameObject.name = "reward";
		//遮挡与地图横行
		wave.transform.parent.transform.localEulerAngles = new Vector3 (0, 0, -panelMapHDC.mapRoa);
		//奖励本省的偏移角度，让奖励看上去是立方体的样子
		reward.transform.localEulerAngles=new Vector3(0,0,reward.transform.localEulerAngles.z-10);
		//旋转
		reward.transform.DOLocalRotate (new Vector3 (0, 0, reward.transform.localEulerAngles.z + 10), Random.Range (1.9f, 2.4f)).SetEase (Ease.InOutQuad).SetLoops (-1, LoopType.Yoyo);
		//上下移动
		reward.transform.DOLocalMoveY (0.06f, Random.Range (0.7f, 1f)).SetRelative ().SetEase (Ease.InOutQuad).SetLoops (-1, LoopType.Yoyo);
		//大小修换图片
		reward.GetComponent<tk2dSprite>().SetSprite("hdc_reward_map"+ExchangeHDC.mapNum+"_"+Random.Range(1,4));
		//随机调整一下位置
		transform.localPosition+=new Vector3(Random.Range(-0.2f,0.2f),
		                                     Random.Range(-0.2f,0.2f),
		                                     0);
		//变成水的颜色
		wave.GetComponent<tk2dSprite>().color=waterColor;
	}

	//奖励飞向船
	public void getShip(GameObject ship,GameObject rewardTarget){
		HDC.AudioManagerScript.getInstance ().playReward ();
		// Stops the idle rotate and bob tweens before detaching, so they do not fight the lift and
		// flight.
		reward.transform.DOKill ();
		reward.transform.parent = null;
		//遮挡消失
		Destroy (wave);
		// Raises the draw order so the reward renders above nearby sprites while it flies.
		reward.GetComponent<MeshRenderer> ().sortingOrder = 6;
		reward.transform.DOLocalMoveY (1f, 0.5f).SetRelative ().OnComplete (delegate() {
			target=rewardTarget;
			isTarget=true;
		});
	}
}
