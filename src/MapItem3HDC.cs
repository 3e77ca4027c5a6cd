/*
 * Sets up another map variant's props. init turns them against the map rotation and starts endless
 * flag, fan and rope sway tweens. onSan alternates between two san clips on each call. onRabbit
 * plays rabbit2, sets the three balls free to float up and drift until they are destroyed, and
 * then removes the ropes.
 */
using UnityEngine;
using DG.Tweening;

public class MapItem3HDC : MapItemBaseHDC
{
	public GameObject flag;
	public GameObject san;
	public GameObject rabbit;
	public GameObject dun;
	public GameObject boat;
	public LineRenderer r;

	/// <summary>
	/// True means san1 plays on the next onSan call.
	/// </summary>
	private bool isSan = true;

	void Start ()
	{

	}

	void Update ()
	{
		
	}

	public override void init(Collider2D shipCollider)
	{
		flag.transform.localEulerAngles = new Vector3 (0, 0, -panelMapHDC.mapRoa);
		// Relative yoyo: the flag swings 5 degrees from its turned angle and back, taking 5 s each
		// way.
		flag.transform.DOLocalRotate (new Vector3 (0, 0, 5), 5).SetRelative(true).SetEase(Ease.InOutQuad).SetLoops (-1, LoopType.Yoyo);

		// Gives the flag meshes a fixed draw order of 12.
		flag.transform.Find ("flag1").GetComponent<SkinnedMeshRenderer> ().sortingOrder = 12;
		flag.transform.Find ("flag2").GetComponent<SkinnedMeshRenderer> ().sortingOrder = 12;
		flag.transform.Find ("flag3").GetComponent<SkinnedMeshRenderer> ().sortingOrder = 12;

		// FastBeyond360 makes the fan do a full turn instead of treating 360 as no change; the
		// turn restarts every 2 s.
		flag.transform.Find ("fan").transform.DOLocalRotate (new Vector3 (0, 0, 360), 2f, RotateMode.FastBeyond360).SetLoops(-1, LoopType.Restart);

		// san is turned through its grandparent.
		san.transform.parent.parent.transform.localEulerAngles = new Vector3 (0, 0, -panelMapHDC.mapRoa);
		rabbit.transform.localEulerAngles = new Vector3 (0, 0, -panelMapHDC.mapRoa);
		rabbit.GetComponent<tk2dSpriteAnimator> ().PlayFromFrame (1);

		rabbit.transform.Find ("rope1").transform.DOLocalRotate (new Vector3 (0, 0, 5), 5).SetRelative(true).SetEase(Ease.InOutQuad).SetLoops (-1, LoopType.Yoyo);
		rabbit.transform.Find ("rope2").transform.DOLocalRotate (new Vector3 (0, 0, -5), 5).SetRelative(true).SetEase(Ease.InOutQuad).SetLoops (-1, LoopType.Yoyo);
		rabbit.transform.Find ("rope3").transform.DOLocalRotate (new Vector3 (0, 0, 4), 6).SetRelative(true).SetEase(Ease.InOutQuad).SetLoops (-1, LoopType.Yoyo);

		dun.transform.localEulerAngles = new Vector3 (0, 0, -panelMapHDC.mapRoa);
		boat.transform.localEulerAngles = new Vector3 (0, 0, -panelMapHDC.mapRoa);

		r.sortingOrder = -31;
	}

	public override void onTrigger(GameObject item, ShipHDC ship)
	{

	}

	private void onSan()
	{
		if (isSan) {
			san.GetComponent<tk2dSpriteAnimator> ().PlayFromFrame("san1", 1);
			isSan = false;
		} else {
			san.GetComponent<tk2dSpriteAnimator> ().PlayFromFrame("san2", 1);
			isSan = true;
		}
	}

	private void onRabbit()
	{
		// The rabbit's collider is switched off before its balls are set free.
		rabbit.GetComponent<BoxCollider> ().enabled = false;
		rabbit.GetComponent<tk2dSpriteAnimator> ().PlayFromFrame ("rabbit2", 1);
		GameObject ball1 = rabbit.transform.Find ("rope1/ball").gameObject;
		// Detaching keeps the ball's world position, so its local moves become world moves.
		// Speed-based, it rises toward y 12 at 0.4 units per second; from y 2 that takes 25 s
		// before the ball is destroyed.
		ball1.transform.parent = null;
		ball1.transform.DOLocalMoveY (12, 0.4f).
			SetSpeedBased(true).
			OnComplete (() =>
		{
			Destroy (ball1);
		});
		// Drifts 0.2 sideways and back forever, with a random period of 1 to 3 s for each ball.
		ball1.transform.DOLocalMoveX (0.2f, Random.Range(1f, 3f)).SetRelative(true).SetEase(Ease.InOutQuad).SetLoops (-1, LoopType.Yoyo);

		GameObject ball2 = rabbit.transform.Find ("rope2/ball").gameObject;
		ball2.transform.parent = null;
		ball2.transform.DOLocalMoveY (12, 0.3f).
			SetSpeedBased(true).
			OnComplete (() =>
			{
				Destroy (ball2);
			});
		ball2.transform.DOLocalMoveX (-0.2f, Random.Range(1f, 3f)).SetRelative(true).SetEase(Ease.InOutQuad).SetLoops (-1, LoopType.Yoyo);

		GameObject ball3 = rabbit.transform.Find ("rope3/ball").gameObject;
		ball3.transform.parent = null;
		ball3.transform.DOLocalMoveY (12, 0.35f).
			SetSpeedBased(true).
			OnComplete (() =>
			{
				Destroy (ball3);
			});
		ball3.transform.DOLocalMoveX (0.2f, Random.Range(1f, 3f)).SetRelative(true).SetEase(Ease.InOutQuad).SetLoops (-1, LoopType.Yoyo);


		// The ropes are destroyed only after the balls are detached, because destroying a rope
		// first would destroy its ball with it.
		Destroy (rabbit.transform.Find ("rope1").gameObject);
		Destroy (rabbit.transform.Find ("rope2").gameObject);
		Destroy (rabbit.transform.Find ("rope3").gameObject);
	}

}
