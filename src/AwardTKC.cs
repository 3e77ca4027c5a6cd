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

	private bool isActivity = true;

	private float saveScale = 0.5f;

	/// <summary>
	/// Launches the ship toward a random point kept 2 units inside each map edge, faces it that
	/// way, and starts the retarget timer.
	/// </summary>
	private void Start()
	{
		float num = UnityEngine.Random.Range(-PanelGameTKC.mapW / 2f + 2f, PanelGameTKC.mapW / 2f - 2f);
		float num2 = UnityEngine.Random.Range(-PanelGameTKC.mapH / 2f + 2f, PanelGameTKC.mapH / 2f - 2f);
		Vector3 a = new Vector3(num, num2, 0f);
		this.body.velocity = a.normalized * this.shipSpeed;
		// Vector2.Angle gives 0..180 with no sign, so the sign is flipped when the target lies to
		// the right, turning the nose clockwise.
		float num3 = Vector2.Angle(a, Vector2.up);
		if (a.x > this.body.transform.position.x)
		{
			num3 = 0f - num3;
		}
		base.transform.localEulerAngles = new Vector3(0f, 0f, num3);
		// Keeps the scale set in the editor for the capture pop-up, then draws the ship at 1 while
		// it roams.
		this.saveScale = this.bodyGO.transform.localScale.x;
		this.bodyGO.transform.localScale = new Vector3(1f, 1f, 1f);
		this.reflesh();
	}

	/// <summary>
	/// Each edge reflects only while moving outward, so a second trigger from the same edge cannot
	/// turn the ship back through it. The steer target is the position plus the velocity mirrored
	/// on the hit axis.
	/// </summary>
	private void OnTriggerEnter(Collider other)
	{
		if (this.isActivity)
		{
			if (other.gameObject.name.Equals("edgeUp"))
			{
				if (this.body.velocity.y > 0f)
				{
					this.onTouch(this.body.transform.position + new Vector3(this.body.velocity.x, 0f - this.body.velocity.y, 0f));
				}
			}
			else if (other.gameObject.name.Equals("edgeDown"))
			{
				if (this.body.velocity.y < 0f)
				{
					this.onTouch(this.body.transform.position + new Vector3(this.body.velocity.x, 0f - this.body.velocity.y, 0f));
				}
			}
			else if (other.gameObject.name.Equals("edgeLeft"))
			{
				if (this.body.velocity.x < 0f)
				{
					this.onTouch(this.body.transform.position + new Vector3(0f - this.body.velocity.x, this.body.velocity.y, 0f));
				}
			}
			else if (other.gameObject.name.Equals("edgeRight") && this.body.velocity.x > 0f)
			{
				this.onTouch(this.body.transform.position + new Vector3(0f - this.body.velocity.x, this.body.velocity.y, 0f));
			}
		}
	}

	/// <summary>
	/// The Z-scale tween on timer is used purely as a 3 to 5 second delay; afterwards the ship
	/// turns toward a new random point inside the map.
	/// </summary>
	private void reflesh()
	{
		this.timer.transform.DOKill(false);
		this.timer.transform.DOScaleZ(1f, UnityEngine.Random.Range(3f, 5f)).OnComplete(delegate
		{
			float num = UnityEngine.Random.Range(-PanelGameTKC.mapW / 2f + 2f, PanelGameTKC.mapW / 2f - 2f);
			float num2 = UnityEngine.Random.Range(-PanelGameTKC.mapH / 2f + 2f, PanelGameTKC.mapH / 2f - 2f);
			this.onTouch(new Vector3(num, num2, 0f));
		});
	}

	/// <summary>
	/// Points the velocity at touchPoint at constant speed and rotates to match, with the turn
	/// taking 0.5 s per 180 degrees of the shorter arc. Example: a 90 degree turn lasts 0.25 s.
	/// </summary>
	private void onTouch(Vector3 touchPoint)
	{
		this.timer.transform.DOKill(false);
		Vector2 vector = touchPoint - base.transform.position;
		float num = Vector2.Angle(vector, Vector2.up);
		float num2 = 0f;
		if (touchPoint.x > this.body.transform.position.x)
		{
			num = 0f - num;
		}
		float num3 = num;
		// The angle is mapped into 0..360 to match localEulerAngles.z before the two arc lengths
		// are compared.
		if (num <= 0f)
		{
			num3 = 360f + num;
			float a = Mathf.Abs(num3 - this.body.transform.localEulerAngles.z);
			float num4 = 360f - num3 + this.body.transform.localEulerAngles.z;
			num2 = ((!(a <= num4)) ? (num4 / 180f * 0.5f) : (a / 180f * 0.5f));
		}
		else
		{
			float a2 = Mathf.Abs(num3 - this.body.transform.localEulerAngles.z);
			float num5 = 360f - this.body.transform.localEulerAngles.z + num3;
			num2 = ((!(a2 <= num5)) ? (num5 / 180f * 0.5f) : (a2 / 180f * 0.5f));
		}
		Vector2 vector2 = vector.normalized * this.shipSpeed;
		this.body.velocity = vector2;
		this.body.transform.DOKill(false);
		this.body.transform.DOLocalRotate(new Vector3(0f, 0f, num), num2).SetSpeedBased(false).OnUpdate(delegate
		{
		})
			.OnComplete(delegate
			{
				// The next random retarget is armed only when the turn finishes, so turning and
				// the timer never overlap.
				this.reflesh();
			});
	}

	private void onBox()
	{
		UnityEngine.Object.Destroy(base.gameObject);
	}

	/// <summary>
	/// Called on capture. The sixth character of the object name is the ship id in the saved
	/// "tkc_ship" key, so the name needs at least six characters.
	/// </summary>
	public void getFree()
	{
		if (PlayerPrefs.GetInt("tkc_ship" + base.gameObject.name.Substring(5, 1), 0) == 1)
		{
			UnityEngine.Object.Destroy(base.gameObject);
			return;
		}
		TKC.AudioManagerScript.getInstance().playNewShip();
		PanelGameTKC.award = base.gameObject;
		PlayerPrefs.SetInt("tkc_ship" + base.gameObject.name.Substring(5, 1), 1);
		this.isActivity = false;
		this.timer.transform.DOKill(false);
		base.transform.DOKill(false);
		// Reparented under the main camera at local z 8 so the celebration shows centred wherever
		// the camera is.
		base.transform.parent = Camera.main.transform;
		base.transform.localPosition = new Vector3(0f, 0f, 8f);
		base.transform.localEulerAngles = Vector3.zero;
		base.GetComponent<BoxCollider>().enabled = false;
		this.body.Sleep();
		this.bg.SetActive(true);
		this.bodyGO.transform.localScale = Vector3.zero;
		this.bodyGO.transform.DOScale(new Vector3(this.saveScale, this.saveScale, 1f), 0.5f).OnComplete(delegate
		{
		});
		this.bg.transform.localScale = Vector3.zero;
		this.bg.transform.DOScale(new Vector3(2f, 2f, 1f), 0.5f).OnComplete(delegate
		{
			// The background collider is enabled only after it has grown, so it cannot be tapped
			// halfway through the animation.
			this.bg.GetComponent<BoxCollider>().enabled = true;
		});
		this.an1.SetActive(true);
		this.an2.SetActive(true);
		Transform[] componentsInChildren = base.GetComponentsInChildren<Transform>(true);
		Transform[] array = componentsInChildren;
		foreach (Transform transform in array)
		{
			if (transform.gameObject.name.Equals("an1") || transform.gameObject.name.Equals("an2") || transform.gameObject.name.Equals("bg"))
			{
				continue;
			}
			if (transform.gameObject.name.Equals("huoyan"))
			{
				transform.gameObject.SetActive(false);
			}
			else if (transform.GetComponent<SpriteRenderer>() != null)
			{
				SpriteRenderer component = transform.GetComponent<SpriteRenderer>();
				// Lifting every sprite and mesh by 35 draws the ship above other scene sprites;
				// the an1, an2 and bg objects keep their own order.
				component.sortingOrder += 35;
			}
			else if (transform.GetComponent<MeshRenderer>() != null)
			{
				MeshRenderer component2 = transform.GetComponent<MeshRenderer>();
				component2.sortingOrder += 35;
			}
		}
	}
}
