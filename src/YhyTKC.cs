/*
 * Flies this object toward a target, shrinking it along the way, then hands it to the target's
 * Ship component. init must run first, while the object is still under its parent, to record the
 * parent, local position, rotation, scale and sorting order. reinit and free restore that recorded
 * state. recovery detaches the object and starts the flight, which Update drives each frame. free
 * cancels tweens and returns the object home without reaching the target.
 */
using System;
using UnityEngine;
using DG.Tweening;
/// <summary>
/// 有红眼敲击效果的script
/// </summary>
public class YhyTKC : MonoBehaviour {
    /// <summary>
    /// World units moved per frame. Update does not scale this by frame time.
    /// </summary>
    public static float speed=0.05f;
    private float saveScale;
    private GameObject target;
    private bool isTarget = false;
    private int sortorder;
    
    private float maxDis;
    private float currentDis;
    private float currentScale;
    private GameObject currentBall;
    private Vector3 currentPos;
    private Vector3 currentRoa;
    private int sortOrder;
    public GameObject an;
    public GameObject smile;
    // Use this for initialization
    void Start () {
    }
	
	// Update is called once per frame
	void Update () {
        if (isTarget) {
            
            currentDis = Vector2.Distance(target.transform.position, this.transform.position);
            // At the default speed each step (0.05) is smaller than this 0.1 threshold, so the
            // object arrives before it can step past the target.
            if (currentDis <= 0.1f) {
                TKC.AudioManagerScript.getInstance().playYhy();
                isTarget = false;
                this.gameObject.SetActive(false);
                // reinit runs before getYhy, so the object is already back under its parent with
                // its transform restored when it is handed over.
                reinit ();
                target.gameObject.GetComponent<Ship> ().getYhy (this.gameObject);
                return;
            } else {
                
                Vector2 velo = target.transform.position - this.transform.position;
                velo.Normalize();
                
                velo *= speed;
                
                // Scale moves from the saved scale toward 0.3 as the object closes in. For
                // example, with maxDis 2, currentDis 0.5 and saveScale 1, t is 0.75 and the scale
                // is 0.475.
                currentScale =Mathf.Lerp(this.saveScale,0.3f,(maxDis - currentDis)/ maxDis);
                transform.localScale=new Vector3(currentScale,currentScale,1);
                transform.position += new Vector3(velo.x,velo.y,0);

                return;
            }
        }
    }
    public void init(){
        // Records the child renderer's sorting order so that reinit and free can undo the order
        // that recovery sets.
        sortOrder = transform.Find ("yhy").GetComponent<MeshRenderer>().sortingOrder;
		saveScale = this.transform.localScale.x;
		currentBall = transform.parent.gameObject;
		currentPos = transform.localPosition;
		currentRoa= transform.localEulerAngles;
	}
	public void reinit(){
		this.gameObject.SetActive(false);
		an.GetComponent<tk2dSpriteAnimator>().PlayFromFrame(1);
		smile.SetActive(true);
		isTarget = false;
        transform.Find ("yhy").GetComponent<MeshRenderer>().sortingOrder = sortOrder ;
		transform.parent = currentBall.transform;
		transform.localScale = new Vector3(saveScale,saveScale,1);
		transform.localPosition = currentPos;
		transform.localEulerAngles = currentRoa;


	}
    public void recovery(GameObject target,int sortOrder)
    {
        an.GetComponent<tk2dSpriteAnimator>().StopAndResetFrame();
        smile.SetActive(false);
        transform.parent = null;
        transform.DOKill(false);
        // The distance is measured after detaching from the parent. It becomes the denominator for
        // the shrinking in Update.
        maxDis = Vector2.Distance(target.transform.position, this.transform.position);
        currentScale = this.transform.localScale.x;
        transform.Find ("yhy").GetComponent<MeshRenderer>().sortingOrder = sortOrder ;
		this.target = target;
		isTarget = true;
    }
    public void free(){
		an.GetComponent<tk2dSpriteAnimator>().PlayFromFrame(1);
		smile.SetActive(true);
        transform.DOKill(false);
		isTarget = false;
		transform.Find ("yhy").GetComponent<MeshRenderer>().sortingOrder = sortOrder ;
		transform.parent = currentBall.transform;
		transform.localScale = new Vector3(saveScale,saveScale,1);
		transform.localPosition = currentPos;
		transform.localEulerAngles = currentRoa;
	}
}
