/*
 * Drives a trash absorber whose single wing transform turns both doors together. It opens when a
 * piece named laji_homeless enters its trigger and closes when its collection queue empties.
 * Trigger callbacks rename pieces between laji_homeless and laji_ready, keep them in
 * laji_toCollect, and move wingstate through 0 closed, 1 opening, 3 absorbing and 2 closing;
 * DOTween OnComplete callbacks make the final change in each direction. Once the doors are open,
 * onCollection hands each queued piece to its LjTKC. Exits, onLjDestroy and the black-hole reset
 * free pieces and close the doors, and setActivity enables the collider and the sound whose volume
 * Update ties to the wing angle.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
/*
 * 吸收器两扇门左右对称旋转的效果。
 */
public class AbsorberT1 : Absorber
{
    /// <summary>
    /// Used with SetSpeedBased, so a partial swing takes proportionally less time; at 40, a 20
    /// degree swing takes half a second.
    /// </summary>
    public float speed;//运动速度（度/秒）
    public float roaOpen;//开启时的旋转角度
    public float roaClose;//关闭时的旋转角度
    public GameObject wing;//飞船两张图片父骨骼
    public GameObject xi;//飞船中间那张图片
    /// <summary>
    /// May be left null; each show or hide checks for that before looping.
    /// </summary>
    public GameObject[] lights;//边上开关的灯

    /// <summary>
    /// Set by setActivity; while false, both trigger callbacks ignore every collider.
    /// </summary>
    private bool isActivity = false;
    public GameObject wingPos;//飞船吸收垃圾位置

    public int lajiSortOrder = 2;//两个吸收器同时配置在同一位置时，移动垃圾时的sortorder

    /// <summary>
    /// A removal that leaves this empty closes the doors; loops over it skip null entries.
    /// </summary>
    private List<GameObject> laji_toCollect = new List<GameObject>();//收集到的垃圾列表

    /// <summary>
    /// Only trigger callbacks, tween callbacks, onLjDestroy and onShipByBlackHole change it;
    /// setWing leaves it alone.
    /// </summary>
    public int wingstate = 0;
    //飞船吸收器状态
    //0：闭合
    //1：开启
    //2：强制关闭
    //3：吸收垃圾
    void Start()
    {
        // The door sound stays enabled only when the omaEffect preference is 1; a missing key
        // reads as -1 and turns it off.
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
			// localEulerAngles.z comes back in 0 to 360, so values from 180 up are read as
			// negative angles through 360 minus z.
			if(wing.transform.localEulerAngles.z>=180)
			{
				// Example: roaClose 0, roaOpen -20 and z 350 give 10 / 20, half of soundMax.
				au.volume=Mathf.Abs(Mathf.Abs(360-wing.transform.localEulerAngles.z)%360-Mathf.Abs(roaClose)) / Mathf.Abs(roaOpen-roaClose)*soundMax;
			}else
			{
				// Example: roaClose 0, roaOpen 18 and z 9 give 9 / 18, half of soundMax; a fully
				// open door plays at soundMax.
				au.volume = Mathf.Abs(wing.transform.localEulerAngles.z-roaClose) / Mathf.Abs(roaOpen-roaClose)*soundMax;
			}
		}
    }

    //触发
    void OnTriggerEnter(Collider other)
    {    
        // Only the exact name laji_homeless counts, so a piece already renamed to laji_ready is
        // ignored here.
        if(isActivity)
            if (other.gameObject.name.Equals("laji_homeless"))
            {
                // DOKill drops a running close tween without firing its OnComplete, so that
                // callback cannot reset wingstate to 0 during the reopening.
                if (wingstate == 0 || wingstate == 2)
                {//开启舱门
                    other.gameObject.name = "laji_ready";
                    // Queued at once, so a piece that enters and leaves during the opening does
                    // not close the doors on this one.
                    laji_toCollect.Add(other.gameObject);
                    wingstate = 1;
                    wing.transform.DOKill();
                    // The target is the absolute angle roaOpen, so a door caught halfway through
                    // closing turns only the remaining angle.
                    wing.transform.DOLocalRotate(new Vector3(0, 0, roaOpen), speed).SetSpeedBased().OnComplete(()=>{
                        wingstate = 3;
                        xi.SetActive(true);
                        if(lights!=null)
                        {
                            for(int i=0;i<=lights.Length-1;i++)
                            {
                                lights[i].SetActive(true);
                            }
                        }
                        // A piece that left during the opening was removed and renamed
                        // laji_homeless by OnTriggerExit, so the name check keeps it from being
                        // queued again.
                        if (!laji_toCollect.Contains(other.gameObject) && other.gameObject.name.Equals("laji_ready"))
                        {
                            laji_toCollect.Add(other.gameObject);
                        }
                        // Pieces that arrived during state 1 were only queued; this call starts
                        // recovery for all of them at once.
                        onCollection();
                                });
                }
                else if (wingstate == 1)
                {//继续开启舱门，添加垃圾到队列
                    // No recovery starts here; the opening tween's OnComplete handles everything
                    // queued by then.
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
                    // onCollection walks the whole queue, so recovery is requested again for
                    // pieces already moving, not only for the new one.
                    onCollection();
                }
            }
    }

    /// <summary>
    /// Each of the three names is reset to laji_homeless below, so the piece can be claimed again
    /// when it re-enters.
    /// </summary>
    void OnTriggerExit(Collider other)
    {
        if(isActivity)
            if (other.gameObject.name.Equals("laji_destination")||other.gameObject.name.Equals("laji_ready")||other.gameObject.name.Equals("laji_homeless"))
            {
                if (laji_toCollect.Contains(other.gameObject))
                {
                    laji_toCollect.Remove(other.gameObject);
                    // Only pieces this absorber had queued get free(); any other piece is just
                    // renamed.
                    other.GetComponent<LjTKC>().free();
                }
                other.gameObject.name = "laji_homeless";

                // Emptying the queue forces a close only while opening or absorbing; in states 0
                // and 2 the doors are already shut or shutting.
                if (laji_toCollect.Count <= 0)
                {
                    if (wingstate == 0 || wingstate == 2)
                    {//收集队列为空，正在关闭的过程中
                    }
                    else if (wingstate == 1 || wingstate == 3)
                    {
                        //强制关闭舱门                    
                        wingstate = 2;
                        wing.transform.DOKill();
                        //关闭杠杆灯
                        xi.SetActive(false);
                        if (lights != null)
                        {
                            for (int i = 0; i <= lights.Length - 1; i++)
                            {
                                lights[i].SetActive(false);
                            }
                        }
                    // wingstate returns to 0 only when this tween completes; an entry during the
                    // close kills it and reopens from the current angle.
                    wing.transform.DOLocalRotate(new Vector3(0, 0, roaClose), speed).SetSpeedBased().OnComplete(()=>{
                        wingstate = 0;
                                });
                    }
                }
            }
    }
    //吸收垃圾
    void onCollection()
    {
        // Entries stay queued until the piece exits, is destroyed through onLjDestroy or is
        // cleared by the black-hole reset.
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
        // No state check follows, so an empty queue starts a close even in states 0 or 2, and so
        // does a piece that was never queued.
        if(laji_toCollect.Contains(laji))
        {
            laji_toCollect.Remove(laji);
        }
        if (laji_toCollect.Count <= 0)
        {
            wingstate = 2;
            wing.transform.DOKill();
            //关闭杠杆灯
            xi.SetActive(false);
            if (lights != null)
            {
                for (int i = 0; i <= lights.Length - 1; i++)
                {
                    lights[i].SetActive(false);
                }
            }
            wing.transform.DOLocalRotate(new Vector3(0, 0, roaClose), speed).SetSpeedBased().OnComplete(()=>{
                wingstate = 0;
            });
        }
    }

    //设置吸收器是否可以通过点击进行吸收开关门操作
    //要是吸收器正在工作，不能开关门
    public override void setActivity(bool isActivity)
    {
		
		//音效开关
        isSound = isActivity;
		// This is the parameter; the field takes the value only after the sound has been started
		// or stopped.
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
        // While the collider is disabled, no trigger callbacks arrive; the isActivity checks
        // inside them also guard against that.
        GetComponent<BoxCollider>().enabled = isActivity;
    }

    //外观形态   0关闭          1开启
    public override void setWing(int state)
    {
        // Turns to the fixed angles 0 or 18 at 2 degrees per second, not to roaClose or roaOpen,
        // and leaves wingstate and the lights unchanged; other values do nothing.
        if (state == 0)
        {
            // Looks up the wing's child named xi by name rather than using the xi field.
            wing.transform.Find("xi").gameObject.SetActive(false);

            wing.transform.Find("xi").gameObject.SetActive(false);
            wing.transform.DOKill();
            wing.transform.DOLocalRotate(new Vector3(0, 0, 0), 2).SetSpeedBased().OnComplete(()=>{
                                });

            wing.transform.DOKill();
            wing.transform.DOLocalRotate(new Vector3(0, 0, 0), 2).SetSpeedBased().OnComplete(()=>{
                                });
        }
        else if (state == 1)
        {
            wing.transform.DOKill();
            // The xi child appears only when the turn to 18 degrees completes.
            wing.transform.DOLocalRotate(new Vector3(0, 0, 18), 2).SetSpeedBased().OnComplete(()=>{
                wing.transform.Find("xi").gameObject.SetActive(true);
                                });

            wing.transform.DOKill();
            wing.transform.DOLocalRotate(new Vector3(0, 0, 18), 2).SetSpeedBased().OnComplete(()=>{
                wing.transform.Find("xi").gameObject.SetActive(true);
                                });
        }

    }
    //黑洞吸船时执行
    public override void onShipByBlackHole()
    {
        // setActivity(false) runs first, stopping the sound and disabling the collider so no
        // trigger can requeue pieces during the reset.
        setActivity(false);
        //强制关闭舱门
        wing.transform.DOKill();
        // The wing snaps to roaClose at once instead of tweening, and wingstate goes straight to
        // 0.
        wing.transform.localEulerAngles = new Vector3(0, 0, roaClose);
        //关闭杠杆灯
        xi.SetActive(false);
        if (lights != null)
        {
            for (int i = 0; i <= lights.Length - 1; i++)
            {
                lights[i].SetActive(false);
            }
        }

        wingstate = 0;

        // Each queued piece gets free() before the list is emptied.
        if (laji_toCollect.Count > 0)
        {
            foreach (GameObject laji in laji_toCollect)
            { if (laji != null) { laji.GetComponent<LjTKC>().free(); } }
            laji_toCollect.Clear();
        }
    }
    //吸船器加大50%
    public override void addForce()
    {
        float size = 1.5f;
        transform.localScale = new Vector3(size, size, 1);
        // Absorbers at x >= 0 grow toward +x and the others toward -x, keeping the edge that faces
        // x = 0 in place; both grow upward.
        if (transform.localPosition.x >= 0)
        {
            // The collider centre moves so that one edge stays put: with size.x 2, it shifts 2 *
            // 0.5 / 2 / 1.5 = 0.333 locally, which the 1.5 scale makes 0.5, half of the 1 unit of
            // extra width.
            transform.GetComponent<BoxCollider>().center = new Vector3(GetComponent<BoxCollider>().size.x * (size - 1) / 2 / size, GetComponent<BoxCollider>().size.y * (size - 1) / 2 / size, 0);
        }
        else
        {
            transform.GetComponent<BoxCollider>().center = new Vector3(-GetComponent<BoxCollider>().size.x * (size - 1) / 2 / size, GetComponent<BoxCollider>().size.y * (size - 1) / 2 / size, 0);
        }
        // With the parent at 1.5, a local scale of 2 shows xi at three times its normal size.
        xi.transform.localScale = new Vector3(2, 2, 1);

    }
    //关闭吸船器50%
    public override void normalForce()
    {
        transform.localScale = new Vector3(1, 1, 1);
        // The centre goes back to the origin, the point addForce measured its offset from.
        transform.GetComponent<BoxCollider>().center = new Vector3(0, 0, 0);
        xi.transform.localScale = new Vector3(1, 1, 1);

    }
}
