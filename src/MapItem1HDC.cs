/*
 * Animates the props of one map variant and runs a shark sequence that swallows the ship and
 * respawns it elsewhere. init turns each prop against the map rotation and hooks tk2d animation
 * callbacks. When the ship touches shark_item, onTrigger tilts the ship and plays the shark clip.
 * Frame events of the shark clip hide the ship and start shark_wave. When shark_wave finishes, the
 * camera pans to a random reborn point and the ship lands there with a hop and a splash. The ship
 * stored by onTrigger is read by these callbacks, so a trigger must happen before them.
 */
using UnityEngine;
using DG.Tweening;

public class MapItem1HDC : MapItemBaseHDC
{
	public GameObject shipMaskInstantiate;
	public GameObject shark;					// 鲨鱼
	public GameObject shark_wave;				// 鲨鱼
	public GameObject[] pipaos;				// 泡泡	
	public GameObject[] shark_rebornPos;		// 鲨鱼重生位置
	public GameObject shark_item;				// 鲨鱼base
	/// <summary>
	/// Set on every onTrigger call and read by the animation callbacks; it is null until the first
	/// trigger.
	/// </summary>
	private ShipHDC ship;
	public GameObject monkey;
	public GameObject monkey_v;
	public GameObject dishu1;
	public GameObject dishu2;
	public GameObject dishu3;
	public GameObject fox;
	public GameObject rabbit1;
	public GameObject rabbit2;

	void Start ()
	{

	}

	/// <summary>
	/// Each prop gets the negated map rotation so it looks upright on the rotated map; for example,
	/// mapRoa 90 gives a local z angle of -90.
	/// </summary>
	public override void init(Collider2D shipCollider)
	{

		for (int i=1; i<=pipaos.Length; i++)
		{
			pipaos[i-1].transform.localEulerAngles = new Vector3(0, 0, -panelMapHDC.mapRoa);
		}

		shark.transform.localEulerAngles = new Vector3(0, 0, -panelMapHDC.mapRoa);
		// These are assignments, so they replace any handler set earlier instead of adding to it.
		shark.GetComponent<tk2dSpriteAnimator>().AnimationCompleted = onAnDone;
		shark_wave.GetComponent<tk2dSpriteAnimator>().AnimationCompleted = onAnDone;
		shark.GetComponent<tk2dSpriteAnimator>().AnimationEventTriggered = onAnTriggered;

		// Only the quarter-turn rotations, 90 and -90, shrink the shark to 0.65; at any other
		// rotation it keeps its prefab scale.
		if (panelMapHDC.mapRoa == 90) {
			shark.transform.localScale = new Vector3 (0.65f, 0.65f, 1);
		}
		if (panelMapHDC.mapRoa == -90) {
			shark.transform.localScale = new Vector3 (0.65f, 0.65f, 1);
		}

		monkey.transform.localEulerAngles = new Vector3(0, 0, -panelMapHDC.mapRoa);
		monkey.GetComponent<tk2dSpriteAnimator> ().AnimationCompleted = onAnDone;
		// This starts the monkey loop: the monkey branch of onAnDone ends by replaying this clip.
		monkey.GetComponent<tk2dSpriteAnimator> ().PlayFromFrame ("monkey", 1);

		// dishu1 is turned through its parent, so every sibling under that parent turns with it.
		dishu1.transform.parent.transform.localEulerAngles = new Vector3(0, 0, -panelMapHDC.mapRoa);

		fox.transform.localEulerAngles = new Vector3(0, 0, -panelMapHDC.mapRoa);

		rabbit1.transform.parent.transform.localEulerAngles = new Vector3(0, 0, -panelMapHDC.mapRoa);
		rabbit1.GetComponent<tk2dSpriteAnimator>().AnimationCompleted = onAnDone;
		rabbit2.GetComponent<tk2dSpriteAnimator>().AnimationCompleted = onAnDone;
	}

	public override void onTrigger(GameObject item, ShipHDC ship)
	{
		this.ship = ship;

		// Only the shark_item trigger starts anything, but ship has already been stored for any
		// item.
		if (shark_item.gameObject.Equals (item)) {
			shark.SetActive (true);

			// Switching off the trigger blocks repeat hits while the sequence runs; it is switched
			// back on once the camera pan ends.
			item.GetComponent<BoxCollider2D> ().enabled = false;
			shark.transform.position = ship.gameObject.transform.position;

			for (int i=1; i<=pipaos.Length; i++) {
				pipaos[i-1].SetActive(false);
			}

			shark.GetComponent<tk2dSpriteAnimator> ().PlayFromFrame (1);
			// The sign of the ship's x scale picks the side: 0 or more tilts +60 and moves by
			// (0.3, 0.5), a negative scale tilts -60 and moves by (-0.3, 0.5), relative to the
			// current position.
			if (ship.transform.localScale.x >= 0) {
				ship.transform.DOLocalRotate (new Vector3 (0, 0, 60), 0.2f);
				ship.transform.DOLocalMove (new Vector3 (0.3f, 0.5f, 0), 0.2f).SetRelative (true);
			} else {
				ship.transform.DOLocalRotate (new Vector3 (0, 0, -60), 0.2f);
				ship.transform.DOLocalMove (new Vector3 (-0.3f, 0.5f, 0), 0.2f).SetRelative (true);
			}
		}
	}

	/// <summary>
	/// At shark event frame 9 the ship is hidden and its body and own rotations are reset, so it
	/// returns level. At frame 14 shark_wave starts, and its completion drives the respawn.
	/// </summary>
	private void onAnTriggered(tk2dSpriteAnimator a, tk2dSpriteAnimationClip c, int index)
	{
		if (c.name.Equals("shark") && index == 9) {
			ship.gameObject.SetActive (false);
			ship.transform.Find("body").transform.localEulerAngles = new Vector3 (0, 0, -5);
			ship.transform.localEulerAngles = new Vector3 (0, 0, 0);
		} else if (c.name.Equals ("shark") && index == 14) {
			shark_wave.SetActive (true);
			shark_wave.GetComponent<tk2dSpriteAnimator> ().PlayFromFrame (1);
		}
	}
		
	private void onAnDone(tk2dSpriteAnimator a, tk2dSpriteAnimationClip c)
	{
		if (c.name.Equals ("shark")) {

		} else if (c.name.Equals ("shark_wave")) {
			shark.SetActive (false);
			shark_wave.SetActive (false);

			// Read before the ship moves and captured by the closure; its sign picks the mirrored
			// landing below.
			float scale = ship.transform.localScale.y;
			Vector2 pos = shark_rebornPos [Random.Range (0, shark_rebornPos.Length)].transform.position;

			Vector3 toEdge = ship.getCameraEdge (pos);
			// With SetSpeedBased, 8 means units per second rather than a duration, so a longer pan
			// takes longer, after a 0.3 s delay.
			Camera.main.transform.DOMove (toEdge, 8)
				.SetSpeedBased (true)
				.SetDelay (0.3f)
				.OnComplete (() =>
			{
				// The ship sits 0.3 left of the reborn point at z -0.5, and the mask is placed at
				// z -0.3.
				ship.transform.position = new Vector3 (pos.x - 0.3f, pos.y, -0.5f);
				ship.gameObject.SetActive (true);
				ship.transform.localScale = new Vector3 (scale, scale, 1);

				if (scale >= 0) {
					GameObject shipMask = Instantiate (shipMaskInstantiate);
					shipMask.transform.position = new Vector3 (pos.x - 0.3f, pos.y, -0.3f);
					shipMask.transform.localScale = new Vector3 (scale, scale, 1);

					// The ship starts at 60 degrees and levels over 0.5 s. Meanwhile it hops up
					// 0.7 with an ease-out and drops 0.7 with an ease-in, ending 0.3 right of
					// where it started at the same height.
					ship.transform.localEulerAngles = new Vector3 (0, 0, 60);
					ship.transform.DOLocalRotate (new Vector3 (0, 0, 0), 0.5f);
					ship.transform.DOLocalMove (new Vector3 (0.3f, 0.7f, 0), 0.3f).SetEase (Ease.OutQuart).SetRelative (true).OnComplete (() =>
					{
						ship.transform.DOLocalMoveY (-0.7f, 0.3f).SetEase (Ease.InQuart).SetRelative (true).OnComplete (() =>
						{
							Destroy (shipMask);
							GameObject spray = ship.transform.Find ("spray").gameObject;
							spray.SetActive (true);
							spray.GetComponent<tk2dSpriteAnimator> ().PlayFromFrame (1);
							// The z-scale tween serves as a 0.4 s timer before the spray is hidden
							// again.
							spray.transform.DOScaleZ (1, 0.4f).OnComplete (() =>
							{
								spray.SetActive (false);
							});
							// These calls run only after the landing drop finishes.
							ship.GetComponent<ShipHDC> ().setWave (true);
							ship.GetComponent<ShipHDC> ().setByItem (false);
						});
					});
				} else {
					GameObject shipMask = Instantiate (shipMaskInstantiate);
					shipMask.transform.position = new Vector3 (pos.x - 0.3f, pos.y, -0.3f);
					shipMask.transform.localScale = new Vector3 (scale, scale, 1);

					// Mirrored landing: it starts at -60, but the hop still moves +0.3 in local x.
					ship.transform.localEulerAngles = new Vector3 (0, 0, -60);
					ship.transform.DOLocalRotate (new Vector3 (0, 0, 0), 0.5f);
					ship.transform.DOLocalMove (new Vector3 (0.3f, 0.7f, 0), 0.3f).SetEase (Ease.OutQuart).SetRelative (true).OnComplete (() =>
					{
						ship.transform.DOLocalMoveY (-0.7f, 0.3f).SetEase (Ease.InQuart).SetRelative (true).OnComplete (() =>
						{
							Destroy (shipMask);
							GameObject spray = ship.transform.Find ("spray").gameObject;
							spray.SetActive (true);
							spray.GetComponent<tk2dSpriteAnimator> ().PlayFromFrame (1);
							spray.transform.DOScaleZ (1, 0.4f).OnComplete (() =>
							{
								spray.SetActive (false);
							});
							ship.GetComponent<ShipHDC> ().setWave (true);
							ship.GetComponent<ShipHDC> ().setByItem (false);
						});
					});
				}

				// The bubbles and the trigger come back when the camera pan ends, before the
				// landing tweens finish.
				for (int i=1; i<=pipaos.Length; i++) {
					pipaos[i-1].SetActive(true);
				}
				shark_item.GetComponent<BoxCollider2D> ().enabled = true;
			});
		} else if (c.name.Equals ("monkey")) {
			monkey_v.SetActive (true);
			// Killing old tweens and zeroing the angle keeps a restart from stacking spins.
			monkey_v.transform.DOKill ();
			monkey_v.transform.localEulerAngles = Vector3.zero;
			// The spin loops until the next DOKill. The move goes -2 then +2, a net zero over 4 s,
			// and then replays the monkey clip.
			monkey_v.transform.DOLocalRotate (new Vector3 (0, 0, 360), 0.5f, RotateMode.FastBeyond360).SetLoops (-1, LoopType.Restart);
			monkey_v.transform.DOLocalMoveX (-2, 2).SetRelative (true).SetEase (Ease.OutQuad).OnComplete (() =>
			{
				monkey_v.transform.DOLocalMoveX (2, 2).SetRelative (true).SetEase (Ease.InQuad).OnComplete (() =>
				{
					monkey_v.SetActive (false);
					monkey.GetComponent<tk2dSpriteAnimator> ().PlayFromFrame ("monkey", 1);
				});
			});
		}

		// Kept as a separate check: when rabbitMap2 finishes, the same animator switches to
		// rabbitMap1.
		if (c.name.Equals ("rabbitMap2")) {
			a.gameObject.GetComponent<tk2dSpriteAnimator>().PlayFromFrame("rabbitMap1", 1);
		}
	}

	/// <summary>
	/// Restarts the current dishu1 clip from frame 1.
	/// </summary>
	private void onDishu1()
	{
		dishu1.GetComponent<tk2dSpriteAnimator> ().PlayFromFrame (1);
	}

	private void onDishu2()
	{
		dishu2.GetComponent<tk2dSpriteAnimator> ().PlayFromFrame (1);
	}

	private void onDishu3()
	{
		dishu3.GetComponent<tk2dSpriteAnimator> ().PlayFromFrame (1);
	}

	/// <summary>
	/// Both rabbit handlers play rabbitMap2, and its completion in onAnDone moves on to rabbitMap1.
	/// </summary>
	private void onRabbit2()
	{
		rabbit2.GetComponent<tk2dSpriteAnimator> ().PlayFromFrame ("rabbitMap2", 1);
	}

	private void onRabbit1()
	{
		rabbit1.GetComponent<tk2dSpriteAnimator> ().PlayFromFrame ("rabbitMap2", 1);
	}
}
