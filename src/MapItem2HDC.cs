/*
 * Sets up the holiday props of another map variant. init turns each prop against the map rotation,
 * flips, hides or moves some props at particular rotations, and starts an endless qie sway. Each
 * private handler plays a short one-off effect on one prop, and onTrigger does nothing.
 */
using UnityEngine;
using DG.Tweening;

public class MapItem2HDC : MapItemBaseHDC
{
	public GameObject shuzhi;

	// 圣诞
	public GameObject snowMan;
	public GameObject duck1;
	public GameObject duck2;
	public GameObject duck3;
	public GameObject fire;
	public GameObject sm;
	public GameObject qie;
	public GameObject santa;
	public GameObject box;

	/// <summary>
	/// Current snowman sprite index, which cycles through 1 to 4.
	/// </summary>
	private int snowManNum = 1;

	void Start ()
	{

	}

	/// <summary>
	/// At mapRoa 180 the ducks flip, at 90 duck2 is hidden, and at -90 santa is mirrored and box is
	/// moved; any other rotation only turns the props.
	/// </summary>
	public override void init(Collider2D shipCollider)
	{
		duck1.transform.localEulerAngles = new Vector3 (0, 0, -panelMapHDC.mapRoa);
		duck2.transform.localEulerAngles = new Vector3 (0, 0, -panelMapHDC.mapRoa);
		duck3.transform.localEulerAngles = new Vector3 (0, 0, -panelMapHDC.mapRoa);
		shuzhi.transform.localEulerAngles = new Vector3 (0, 0, -panelMapHDC.mapRoa);
		snowMan.transform.localEulerAngles = new Vector3 (0, 0, -panelMapHDC.mapRoa);
		// qie is turned through its parent, so the sway tween on qie's own rotation doesn't
		// overwrite it.
		qie.transform.parent.transform.localEulerAngles = new Vector3 (0, 0, -panelMapHDC.mapRoa);
		sm.transform.localEulerAngles = new Vector3 (0, 0, -panelMapHDC.mapRoa);
		if (panelMapHDC.mapRoa == 180) {
			duck1.GetComponent<tk2dSprite> ().FlipX = true;
			duck2.GetComponent<tk2dSprite> ().FlipX = true;
			duck3.GetComponent<tk2dSprite> ().FlipX = true;
		} else if (panelMapHDC.mapRoa == 90) {
			duck2.SetActive (false);
		}

		// Swings forever between the start angle and -20, taking 0.5 s each way.
		qie.transform.DOLocalRotate (new Vector3 (0, 0, -20), 0.5f).SetLoops (-1, LoopType.Yoyo);

		santa.transform.localEulerAngles = new Vector3 (0, 0, -panelMapHDC.mapRoa);
		box.transform.localEulerAngles = new Vector3 (0, 0, -panelMapHDC.mapRoa);
		if (panelMapHDC.mapRoa == 180) {
			santa.transform.localScale = new Vector3 (-1, 1, 1);
		} else if (panelMapHDC.mapRoa == -90) {
			santa.transform.localScale = new Vector3 (-1, 1, 1);
			// Sets an absolute local position, applied only at -90.
			box.transform.localPosition = new Vector3 (1.144f, 0.514f, 0);
		}
	}

	public override void onTrigger(GameObject item, ShipHDC ship)
	{

	}

	/// <summary>
	/// Increments and then wraps at 5, so the sprites run hdc_sm2, hdc_sm3, hdc_sm4, hdc_sm1 and
	/// repeat.
	/// </summary>
	private void onSnowman() {
		snowManNum++;
		if (snowManNum >= 5) {
			snowManNum = 1;
		}
		snowMan.GetComponent<tk2dSprite>().SetSprite("hdc_sm" + snowManNum);
	}

	private void onSM() {
		sm.GetComponent<tk2dSpriteAnimator> ().PlayFromFrame (1);
	}

	/// <summary>
	/// Swaps hand0 for hand2, flips hand1, and waggles hand1 and hand2 by ±15 degrees: 8 yoyo loops
	/// of 0.1 s take 0.8 s. DOKill and the angle resets keep repeat calls from stacking. Only
	/// hand1's tween restores the pose, setting it to 155 and showing hand0 again; hand2's tween
	/// ends at the same moment.
	/// </summary>
	private void onSanta()
	{
		santa.transform.Find ("hand0").gameObject.SetActive (false);
		santa.transform.Find ("hand1").transform.DOKill ();
		santa.transform.Find ("hand1").localEulerAngles = new Vector3 (0, 0, 0);
		santa.transform.Find ("hand1").GetComponent<tk2dSprite> ().FlipX = true;
		santa.transform.Find ("hand2").gameObject.SetActive (true);
		santa.transform.Find ("hand2").transform.DOKill ();
		santa.transform.Find ("hand2").localEulerAngles = new Vector3 (0, 0, 0);
		santa.transform.Find ("hand2").transform.DOLocalRotate (new Vector3 (0, 0, -15), 0.1f).SetLoops (8, LoopType.Yoyo);

		santa.transform.Find ("hand1").transform.DOLocalRotate (new Vector3 (0, 0, 15), 0.1f).SetLoops (8, LoopType.Yoyo).OnComplete (() =>
		{
			santa.transform.Find ("hand1").GetComponent<tk2dSprite> ().FlipX = false;
			santa.transform.Find ("hand1").transform.localEulerAngles = new Vector3 (0, 0, 155);
			santa.transform.Find ("hand0").gameObject.SetActive (true);
			santa.transform.Find ("hand2").gameObject.SetActive (false);
		});

	}

	private void onAnTriggered(tk2dSpriteAnimator a, tk2dSpriteAnimationClip c, int index)
	{
		
	}

	private void onAnDone(tk2dSpriteAnimator a, tk2dSpriteAnimationClip c)
	{
		
	}
}
