/*
 * Runs a trash-absorber collection state machine with two door transforms, wingL and wingR,
 * tweened at one speed to their own open angles and back to a shared roaClose. Only wingL's tweens
 * carry the OnComplete that moves wingstate to 3 or 0, so the left door sets the pace of the state
 * changes and wingR follows on its own. Pieces named laji_homeless are renamed laji_ready, queued
 * in laji_toCollect and passed to LjTKC.recovery once the doors are open. Exits, onLjDestroy and
 * the black-hole reset free the pieces and close both doors. There are no side lights, and setWing
 * does nothing.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
/*
 * 吸收器两扇门相反旋转的效果。
 */
public class AbsorberT2 : Absorber
{
    /// <summary>
    /// Shared by both doors with SetSpeedBased, so a wider swing takes longer; at 30, a 60 degree
    /// swing takes 2 s and a 30 degree swing 1 s.
    /// </summary>
    public float speed;//运动速度（度/秒）
    public float roaOpenL;//开启时的旋转角度左门
    public float roaOpenR;//开启时的旋转角度右门
    /// <summary>
    /// Both doors close to this angle, and the sound volume is measured from it.
    /// </summary>
    public float roaClose;//关闭时的旋转角度
    public GameObject wingL;//飞船左侧图片父骨骼
    public GameObject wingR;//飞船右侧图片父骨骼
    public GameObject xi;//飞船中间那张图片
    /// <summary>
    /// Set by setActivity; while false, both trigger callbacks ignore every collider.
    /// </summary>
    private bool isActivity = false;
    public GameObject wingPos;//飞船吸收垃圾位置

    public int lajiSortOrder = 2;
    /// <summary>
    /// Loops over this list skip null entries.
    /// </summary>
    private List<GameObject> laji_toCollect = new List<GameObject>();//收集到的垃圾列表

    public int wingstate = 0;
    //飞船吸收器状态
    //0：闭合
    //1：开启
    //2：强制关闭
    //3：吸收垃圾
    void Start()
    {
        // The door sound stays enabled only when the omaEffect preference is 1; a missing key
        // reads as -1.
        if (PlayerPrefs.GetInt ("omaEffect", -1) == 1) {
		} else {
            au.enabled = false;	    
		}
    }
    
    void Update()
    {
		//特效开关
		if (isSound && au != null) 
		{
			// Volume follows only wingR and always reads z through 360 minus z, where %360 maps a
			// closed z of 0 to 0; roaClose 0, roaOpenR -30 and z 345 give 15 / 30, half of
			// soundMax.
			au.volume = Mathf.Abs(Mathf.Abs(360-wingR.transform.localEulerAngles.z)%360-Mathf.Abs(roaClose)) / Mathf.Abs(roaOpenR-roaClose)*soundMax;
		}

    }
    //触发
    void OnTriggerEnter(Collider other)
    {        
        if(isActivity)
        if (other.gameObject.name.Equals("laji_homeless"))
        {
            // DOKill on each door drops a close tween without its OnComplete, so the left door's
            // close callback cannot reset wingstate to 0 during the reopening.
            if (wingstate == 0 || wingstate == 2)
            {//开启舱门
                other.gameObject.name = "laji_ready";
                    // Queued at once, so a piece that enters and leaves during the opening does
                    // not close the doors on this one.
                    laji_toCollect.Add(other.gameObject);
                    wingstate = 1;
                    wingL.transform.DOKill();
                    // Only this left-door tween sets state 3 and starts collection; if wingR has
                    // farther to turn, it may still be moving at that point.
                    wingL.transform.DOLocalRotate(new Vector3(0, 0, roaOpenL), speed).SetSpeedBased().OnComplete(()=>{
                        wingstate = 3;
                        xi.SetActive(true);
                        // A piece that left during the opening was renamed laji_homeless, so it is
                        // not queued again.
                        if (!laji_toCollect.Contains(other.gameObject) && other.gameObject.name.Equals("laji_ready"))
                        {
                            laji_toCollect.Add(other.gameObject);
                        }
                        onCollection();
                                });
                    wingR.transform.DOKill();
                    wingR.transform.DOLocalRotate(new Vector3(0, 0, roaOpenR), speed).SetSpeedBased();
                }
            else if (wingstate == 1)
            {//继续开启舱门，添加垃圾到队列
                // No recovery starts here; wingL's OnComplete handles everything queued by then.
                other.gameObject.name = "laji_ready";
                if (!laji_toCollect.Contains(other.gameObject))
                {
                    laji_toCollect.Add(other.gameObject);
                }
            }
            else if (wingstate == 3)
            {//继续吸收垃圾
                other.gameObject.name = "laji_ready";
                if (!laji_toCollect.Contains(other.gameObject))
                {
                    laji_toCollect.Add(other.gameObject);
                }
                // Recovery is requested again for every queued piece, not only for the new one.
                onCollection();
            }
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (isActivity)
            if (other.gameObject.name.Equals("laji_destination")||other.gameObject.name.Equals("laji_ready")||other.gameObject.name.Equals("laji_homeless"))
            {
                // Only queued pieces get free(); every matching piece is renamed laji_homeless so
                // it can be claimed again.
                if(laji_toCollect.Contains(other.gameObject))
                {
                    laji_toCollect.Remove(other.gameObject);
                    other.GetComponent<LjTKC>().free();
                }
                other.gameObject.name = "laji_homeless";

                // An empty queue closes the doors only from states 1 or 3.
                if (laji_toCollect.Count <= 0)
                {
                    if (wingstate == 0 || wingstate == 2)
                    {//收集队列为空，正在关闭的过程中
                    }
                    else if (wingstate == 1 || wingstate == 3)
                    {
                        //强制关闭舱门                    
                        wingstate = 2;
                        wingL.transform.DOKill();
                        //关闭杠杆灯
                        xi.SetActive(false);                    
                            // wingstate returns to 0 when the left door finishes, whether or not
                            // wingR has.
                            wingL.transform.DOLocalRotate(new Vector3(0, 0, roaClose), speed).SetSpeedBased().OnComplete(()=>{
                                                    wingstate = 0;
                                });
                        
                        wingR.transform.DOKill();
                        wingR.transform.DOLocalRotate(new Vector3(0, 0, roaClose), speed).SetSpeedBased();
                    }
                }
            }
    }
    //吸收垃圾
    void onCollection()
    {
        // Entries stay until the piece exits, is destroyed through onLjDestroy or is cleared by
        // the black-hole reset.
        foreach (GameObject laji in laji_toCollect)
        {
            if (laji != null)
            {
                laji.GetComponent<LjTKC>().recovery(wingPos, lajiSortOrder, this);
            }
        }
    }

    //垃圾被消灭时，强制关闭
    public override void onLjDestroy(GameObject laji)
    {
        if(laji_toCollect.Contains(laji))
        {
            laji_toCollect.Remove(laji);
        }
        // No state check follows, so an empty queue restarts the close even in states 0 or 2.
        if (laji_toCollect.Count <= 0)
        {
            wingstate = 2;
            wingL.transform.DOKill();
            //关闭杠杆灯
            xi.SetActive(false);
            wingL.transform.DOLocalRotate(new Vector3(0, 0, roaClose), speed).SetSpeedBased().OnComplete(()=>{
                wingstate = 0;
                                });
            wingR.transform.DOKill();
            wingR.transform.DOLocalRotate(new Vector3(0, 0, roaClose), speed).SetSpeedBased();
        }
    }

    //设置吸收器是否可以通过点击进行吸收开关门操作
    //要是吸收器正在工作，不能开关门
    public override void setActivity(bool isActivity)
    {
		//音效开关
		isSound = isActivity;
		if (isActivity) 
		{
			if (au != null) 
			{
				
				au.Play();
			}

		} else 
		{
			if (au != null) 
			{
				au.Stop ();
			}
		}
        this.isActivity = isActivity;
        // While the collider is disabled, no trigger callbacks arrive.
        GetComponent<BoxCollider>().enabled = isActivity;
    }
    //外观修改用的，本type不需要
    public override void setWing(int state)
    {

    }

    //黑洞吸船时执行
    public override void onShipByBlackHole()
    {
        // Disabling first stops the sound and the triggers before the doors are reset.
        setActivity(false);
        //强制关闭舱门
        wingL.transform.DOKill();
        // Both doors snap to roaClose without tweening.
        wingL.transform.localEulerAngles = new Vector3(0, 0, roaClose);
        wingR.transform.DOKill();
        wingR.transform.localEulerAngles = new Vector3(0, 0, roaClose);
        //关闭杠杆灯
        xi.SetActive(false);

        wingstate = 0;

        if (laji_toCollect.Count > 0)
        {
            // Each queued piece gets free() before the list is emptied.
            foreach (GameObject laji in laji_toCollect)
            {
                if (laji != null)
                {
                    laji.GetComponent<LjTKC>().free();
                }
            }
            laji_toCollect.Clear();
        }
    }
    //吸船器加大50%
    public override void addForce()
    {
        float size = 1.5f;
        transform.localScale = new Vector3(size, size, 1);
        // The x centre stays 0, so the width grows equally on both sides; with size.y 2, the
        // centre rises 0.333 locally (0.5 after scaling), which keeps the bottom edge in place.
        transform.GetComponent<BoxCollider>().center = new Vector3(0, GetComponent<BoxCollider>().size.y * (size - 1) / 2 / size, 0);
        xi.transform.localScale = new Vector3(2, 2, 1);

    }
    //关闭吸船器50%
    public override void normalForce()
    {
        transform.localScale = new Vector3(1, 1, 1);
        // Returns the centre to the origin that addForce measured from.
        transform.GetComponent<BoxCollider>().center = new Vector3(0, 0, 0);
        xi.transform.localScale = new Vector3(1, 1, 1);

    }
}
