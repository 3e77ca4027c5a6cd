/*
 * Moves a collectible ship around the play area and, once claimed, shows it as a reward in front
 * of the camera. Start aims the ship at a random point. refresh then waits 3 to 5 seconds and
 * calls onTouch with a new random point, and onTouch turns the ship and calls refresh again when
 * the turn ends. Edge triggers break into this cycle with a bounce, and getFree stops the cycle
 * for good.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;
using TKC;

public class AwardTKC : MonoBehaviour
{
	public GameObject timer;

	public Rigidbody body;

	public GameObject bg;

	public GameObject an1;

	public GameObject an2;

	public GameObject bodyGO;

	private float shipSpeed = 2.6f;

	/// <summary>
	/// Cleared by getFree so edge triggers no longer steer a claimed ship.
	/// </summary>
	private bool isActivity = true;

	/// <summary>
	/// Holds bodyGO's authored x scale from Start; getFree grows bodyGO back to it from zero.
	/// </summary>
	private float saveScale = 0.5f;

	private void Start()
	{
		float targetX = UnityEngine.Random.Range(-PanelGameTKC.mapW / 2f + 2f, PanelGameTKC.mapW / 2f - 2f);
		float targetY = UnityEngine.Random.Range(-PanelGameTKC.mapH / 2f + 2f, PanelGameTKC.mapH / 2f - 2f);
		Vector3 target = new Vector3(targetX, targetY, 0f);
		this.body.velocity = target.normalized * this.shipSpeed;
		// Vector2.Angle returns 0 to 180 degrees, so it is negated for targets to the right, since
		// a positive z rotation turns the up axis to the left.
		float angle = Vector2.Angle(target, Vector2.up);
		if (target.x > this.body.transform.position.x)
		{
			angle = -angle;
		}
		transform.localEulerAngles = new Vector3(0f, 0f, angle);
		this.saveScale = this.bodyGO.transform.localScale.x;
		this.bodyGO.transform.localScale = new Vector3(1f, 1f, 1f);
		this.refresh();
	}

	private void OnTriggerEnter(Collider other)
	{
		if (this.isActivity)
		{
			if (other.gameObject.name.Equals("edgeUp"))
			{
				if (this.body.velocity.y > 0f)
				{
					// Flipping the velocity's y and aiming one second of travel ahead turns the
					// ship back into the field, e.g. velocity (1, 2) at the top edge aims at
					// position + (1, -2); the direction check ignores contacts while already
					// moving away.
					this.onTouch(this.body.transform.position + new Vector3(this.body.velocity.x, -this.body.velocity.y, 0f));
				}
			}
			else if (other.gameObject.name.Equals("edgeDown"))
			{
				if (this.body.velocity.y < 0f)
				{
					this.onTouch(this.body.transform.position + new Vector3(this.body.velocity.x, -this.body.velocity.y, 0f));
				}
			}
			else if (other.gameObject.name.Equals("edgeLeft"))
			{
				if (this.body.velocity.x < 0f)
				{
					this.onTouch(this.body.transform.position + new Vector3(-this.body.velocity.x, this.body.velocity.y, 0f));
				}
			}
			else if (other.gameObject.name.Equals("edgeRight") && this.body.velocity.x > 0f)
			{
				this.onTouch(this.body.transform.position + new Vector3(-this.body.velocity.x, this.body.velocity.y, 0f));
			}
		}
	}

	private void refresh()
	{
		// The Z-scale tween on timer serves only as a 3 to 5 second delay; DOKill first leaves a
		// single pending delay.
		this.timer.transform.DOKill(false);
		this.timer.transform.DOScaleZ(1f, UnityEngine.Random.Range(3f, 5f)).OnComplete(delegate
		{
			float targetX = UnityEngine.Random.Range(-PanelGameTKC.mapW / 2f + 2f, PanelGameTKC.mapW / 2f - 2f);
			float targetY = UnityEngine.Random.Range(-PanelGameTKC.mapH / 2f + 2f, PanelGameTKC.mapH / 2f - 2f);
			this.onTouch(new Vector3(targetX, targetY, 0f));
		});
	}

	private void onTouch(Vector3 touchPoint)
	{
		this.timer.transform.DOKill(false);
		Vector2 direction = touchPoint - transform.position;
		float angle = Vector2.Angle(direction, Vector2.up);
		float duration = 0f;
		if (touchPoint.x > this.body.transform.position.x)
		{
			angle = -angle;
		}
		// The turn time takes the shorter way round from the body's current z, at 0.5 seconds per
		// 180 degrees: angle -90 becomes 270, and from z 10 the arcs are 260 and 100, giving about
		// 0.28 seconds.
		float angle360 = angle;
		if (angle <= 0f)
		{
			angle360 = 360f + angle;
			float arc = Mathf.Abs(angle360 - this.body.transform.localEulerAngles.z);
			float otherArc = 360f - angle360 + this.body.transform.localEulerAngles.z;
			duration = (arc <= otherArc) ? (arc / 180f * 0.5f) : (otherArc / 180f * 0.5f);
		}
		else
		{
			float arc = Mathf.Abs(angle360 - this.body.transform.localEulerAngles.z);
			float otherArc = 360f - this.body.transform.localEulerAngles.z + angle360;
			duration = (arc <= otherArc) ? (arc / 180f * 0.5f) : (otherArc / 180f * 0.5f);
		}
		this.body.velocity = direction.normalized * this.shipSpeed;
		this.body.transform.DOKill(false);
		this.body.transform.DOLocalRotate(new Vector3(0f, 0f, angle), duration).SetSpeedBased(false).OnUpdate(delegate
		{
		})
			.OnComplete(delegate
			{
				this.refresh();
			});
	}

	private void onBox()
	{
		Destroy(gameObject);
	}

	public void getFree()
	{
		// The PlayerPrefs key uses the sixth character of the object name, and a name shorter than
		// six characters makes Substring throw.
		if (PlayerPrefs.GetInt("tkc_ship" + gameObject.name.Substring(5, 1), 0) == 1)
		{
			Destroy(gameObject);
			return;
		}
		TKC.AudioManagerScript.getInstance().playNewShip();
		PanelGameTKC.award = gameObject;
		PlayerPrefs.SetInt("tkc_ship" + gameObject.name.Substring(5, 1), 1);
		this.isActivity = false;
		this.timer.transform.DOKill(false);
		transform.DOKill(false);
		transform.parent = Camera.main.transform;
		transform.localPosition = new Vector3(0f, 0f, 8f);
		transform.localEulerAngles = Vector3.zero;
		GetComponent<BoxCollider>().enabled = false;
		this.body.Sleep();
		this.bg.SetActive(true);
		this.bodyGO.transform.localScale = Vector3.zero;
		this.bodyGO.transform.DOScale(new Vector3(this.saveScale, this.saveScale, 1f), 0.5f).OnComplete(delegate
		{
		});
		this.bg.transform.localScale = Vector3.zero;
		this.bg.transform.DOScale(new Vector3(2f, 2f, 1f), 0.5f).OnComplete(delegate
		{
			this.bg.GetComponent<BoxCollider>().enabled = true;
		});
		this.an1.SetActive(true);
		this.an2.SetActive(true);
		// The loop also covers inactive children and this object itself. Renderers move 35 sorting
		// orders up, the child named huoyan is hidden, and an1, an2 and bg keep their order.
		foreach (Transform child in GetComponentsInChildren<Transform>(true))
		{
			if (child.gameObject.name.Equals("an1") || child.gameObject.name.Equals("an2") || child.gameObject.name.Equals("bg"))
			{
				continue;
			}
			if (child.gameObject.name.Equals("huoyan"))
			{
				child.gameObject.SetActive(false);
			}
			else if (child.GetComponent<SpriteRenderer>() != null)
			{
				child.GetComponent<SpriteRenderer>().sortingOrder += 35;
			}
			else if (child.GetComponent<MeshRenderer>() != null)
			{
				child.GetComponent<MeshRenderer>().sortingOrder += 35;
			}
		}
	}
}
