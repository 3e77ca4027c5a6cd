/*
 * Controls a lock obstacle made of a key sprite with a "lock" animation child, two posts, two
 * ropes, a trigger collider and a blocking collider. init must run first: it mirrors the parts to
 * match the map rotation in panelMapHDC.mapRoa and hooks the animation-finished callback. state is
 * 0 while locked and 1 once setFree starts the unlock animation. When the "unlock" clip finishes,
 * state becomes 2 and the blocking collider turns off.
 */
using UnityEngine;
using DG.Tweening;

public class LockHDC : MonoBehaviour {
	public BoxCollider2D boxTrigger,boxCollision;
	public GameObject zhuang1,zhuang2,rope1,rope2,key;
	private int state;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	/// <summary>
	/// Only the end of the "unlock" clip opens the lock; any other clip finishing changes nothing.
	/// </summary>
	void onAnDone(tk2dSpriteAnimator a,tk2dSpriteAnimationClip c) {
		if (c.name.Equals("unlock")) {
			rope1.GetComponent<tk2dSpriteAnimator>().PlayFromFrame(1);
			rope2.GetComponent<tk2dSpriteAnimator>().PlayFromFrame(1);
			state = 2;
			boxCollision.enabled = false;
		}
	}
	public void init() {
		// Plain assignment replaces any earlier completion handler on that animator.
		key.transform.Find("lock").GetComponent<tk2dSpriteAnimator>().AnimationCompleted = onAnDone;
		// mapRoa values 90, 180 and -90 flip the sprites; 180 also mirrors the key's z and -90
		// mirrors the ropes' z, while 0 or any other value leaves them as they are.
		if (panelMapHDC.mapRoa==90) {
			rope1.GetComponent<tk2dSprite>().FlipY = true;
			rope2.GetComponent<tk2dSprite>().FlipY = true;
			zhuang1.GetComponent<tk2dSprite>().FlipY = true;
			zhuang2.GetComponent<tk2dSprite>().FlipY = true;
			key.transform.localPosition = new Vector3(0,-0.13f,0);
		} else if (panelMapHDC.mapRoa==180) {
			rope1.GetComponent<tk2dSprite>().FlipY = true;
			rope2.GetComponent<tk2dSprite>().FlipY = true;
			zhuang1.GetComponent<tk2dSprite>().FlipY = true;
			zhuang2.GetComponent<tk2dSprite>().FlipY = true;
			key.transform.localPosition = new Vector3(0,-0.13f,key.transform.localPosition.z*-1);
		} else if (panelMapHDC.mapRoa==-90) {
			rope1.transform.localPosition = new Vector3(rope1.transform.localPosition.x,rope1.transform.localPosition.y,-rope1.transform.localPosition.z);
			rope2.transform.localPosition = new Vector3(rope2.transform.localPosition.x,rope2.transform.localPosition.y,-rope2.transform.localPosition.z);
			rope1.GetComponent<tk2dSprite>().FlipY = true;
			rope2.GetComponent<tk2dSprite>().FlipY = true;
			zhuang1.GetComponent<tk2dSprite>().FlipY = true;
			zhuang2.GetComponent<tk2dSprite>().FlipY = true;
			key.transform.localPosition = new Vector3(0,-0.13f,0);
		}
		// The key turns by the negative of the map rotation, so mapRoa 90 gives -90 on z.
		key.transform.localEulerAngles = new Vector3(0,0,-panelMapHDC.mapRoa);
	}
	/// <summary>
	/// Returns true only on the first call while locked; later calls return false without sound or
	/// animation.
	/// </summary>
	public bool setFree() {
		if (state==0) {
			HDC.AudioManagerScript.getInstance().playUnlock();
			boxTrigger.enabled = false;
			state = 1;
			MeshRenderer m = key.transform.Find("lock").GetComponent<MeshRenderer>();
			// Raising the order by one draws the lock over sprites that share its old order.
			m.sortingOrder = m.sortingOrder+1;
			key.transform.Find("lock").GetComponent<tk2dSpriteAnimator>().PlayFromFrame(1);
			return true;
		}
		return false;
	}
	public void shake() {
		if (state==0) {
			key.transform.DOKill();
			// With mapRoa 90 the key starts at -100 and tweens to -80 in 0.08 s. Four yoyo loops
			// swing it twice there and back over 0.32 s, then it resets to -90, and DOKill
			// restarts an earlier shake cleanly.
			key.transform.localEulerAngles = new Vector3(0,0,-panelMapHDC.mapRoa-10);
			key.transform.DOLocalRotate(new Vector3(0,0,-panelMapHDC.mapRoa+10),0.08f).SetLoops(4,LoopType.Yoyo).OnComplete(()=> {
				key.transform.localEulerAngles = new Vector3(0,0,-panelMapHDC.mapRoa);
			});
		}
	}
}
