/*
 * Shows a 3, 2, 1, go countdown and then hands control to a panel. While it runs, init makes this
 * object the keyMonitor receiver and saves the previous one. A chain of DOTween callbacks grows
 * each sprite from zero over 0.8 s, with 0.2 s gaps between them. The last step restores the saved
 * receiver, sends the message str with time to the panel, and destroys this object. The total is 4
 * × 0.8 + 3 × 0.2 + 0.2 = 4.0 s.
 */
using UnityEngine;
using DG.Tweening;

public class Panel321 : MonoBehaviour
{
	public Color c;
	public GameObject father;
	public GameObject count;

	public GAMETYPE gt;
	private GameObject caller;
	// Use this for initialization
	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	public void init (GameObject panel, string str, GAMETYPE gt, int time)
	{
		father = panel;
		caller = keyMonitor.getInstance ().CurrentReceiver;
		keyMonitor.getInstance ().CurrentReceiver = this.gameObject;
		this.gt = gt;
		// 播放声音开始倒计时
		// Only TKC has a countdown sound; the count itself runs for every game.
		if (gt == GAMETYPE.TKC) {
			TKC.AudioManagerScript.getInstance().play321(true);
		}
			// Each step resets the scale to zero before the tween, so every sprite grows in from
			// nothing.
			count.transform.localScale = Vector3.zero;
			count.GetComponent<tk2dSprite> ().SetSprite ("common_count3");
			count.GetComponent<tk2dSprite> ().color = Color.white;
			count.transform.DOScale (Vector3.one, 0.8f).OnComplete (delegate() {
				count.transform.localScale = Vector3.zero;
				count.GetComponent<tk2dSprite> ().SetSprite ("common_count2");
				count.GetComponent<tk2dSprite> ().color = Color.white;
				count.transform.DOScale (Vector3.one, 0.8f).SetDelay (0.2f).OnComplete (delegate() {
					count.transform.localScale = Vector3.zero;
					count.GetComponent<tk2dSprite> ().SetSprite ("common_count1");
					count.GetComponent<tk2dSprite> ().color = Color.white;
					count.transform.DOScale (Vector3.one, 0.8f).SetDelay (0.2f).OnComplete (delegate() {
						count.transform.localScale = Vector3.zero;
						count.GetComponent<tk2dSprite> ().SetSprite ("common_go");
						count.transform.DOScale (Vector3.one, 0.8f).SetDelay (0.2f).OnComplete (delegate() {
							// The short Z tween holds "go" on screen briefly before control is
							// handed back.
							count.transform.DOScaleZ (0.7f, 0.2f).OnComplete (delegate() {
								// The receiver is restored before SendMessage, so the panel's
								// handler runs after key input has gone back to its earlier owner.
								keyMonitor.getInstance ().CurrentReceiver = caller;
								panel.SendMessage (str, time);
								Destroy (this.gameObject);
							});
						});
						
				});
				});
			});
	}
}
