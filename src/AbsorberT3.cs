/*
 * Runs the trash-absorber collection state machine with a tk2d sprite animation in place of
 * rotating doors. The ship5an_open and ship5an_close clips represent opening and closing, and
 * their AnimationCompleted handlers move wingstate to 3 or 0. Pieces named laji_homeless are
 * renamed laji_ready, queued in laji_toCollect and sent to LjTKC.recovery once the open clip
 * finishes. Exits, onLjDestroy and the black-hole reset free the pieces and play the close clip.
 * Every handler is cleared before a new clip starts and clears itself when it runs, so only the
 * latest clip can change the state.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
/*
 * 吸收器，图片为动态图片开关门
 */
public class AbsorberT3 : Absorber
{

    /// <summary>
    /// Its AnimationCompleted is assigned, not added to, so it holds one handler at a time.
    /// </summary>
    public tk2dSpriteAnimator an;
    public GameObject xi;//飞船中间那张图片
    private bool isActivity = false;
    public GameObject wingPos;//飞船吸收垃圾位置
    private string currentSpriteName = string.Empty;//  "ship5an_open_3" "ship5an_open_7";
    public int lajiSortOrder = 2;
    /// <summary>
    /// Frame number parsed from the sprite name and used only for the volume.
    /// </summary>
    private float currentSprite;//图片播放的位置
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
			currentSpriteName = an.GetComponent<tk2dSprite>().CurrentSprite.name;
			// Relies on the frame names shown above: character 13 must be a digit. A shorter name
			// makes Substring throw and a non-digit makes Parse throw.
			currentSprite = float.Parse(currentSpriteName.Substring(13,1));
			// Frame digit 1 gives silence and 8 gives soundMax; frame 4 gives 3/7 of soundMax.
			au.volume = (currentSprite-1)/7*soundMax;
		}

    }
    //触发
    void OnTriggerEnter(Collider other)
    {
        if (isActivity)
            if (other.gameObject.name.Equals("laji_homeless"))
            {
                if (wingstate == 0 || wingstate == 2)
                {//开启舱门
                    // Clearing the handler before stopping keeps a pending close handler from
                    // setting wingstate to 0 during the reopening.
                    an.AnimationCompleted = null;
                    other.gameObject.name = "laji_ready";
                    // Queued at once, so a piece that enters and leaves during the opening does
                    // not close the doors on this one.
                    laji_toCollect.Add(other.gameObject);
                    an.Stop();

                    // This is the open clip's starting frame: after a close stopped at frame 2 it
                    // is 7 - 2 = 5, and after a full close it is 1.
                    int fram = 1;

                    // A closing door opens again from the frame that matches where it stands.
                    if (wingstate == 0)
                    { fram = 1; }
                    else if (wingstate == 2)
                    { fram = 7-an.CurrentFrame; }
                    wingstate = 1;
                    // The handler is set before PlayFromFrame and clears itself first, so it runs
                    // once per opening.
                    an.AnimationCompleted = (a, c) =>
                    {
                        an.AnimationCompleted = null;
                        wingstate = 3;
                        xi.SetActive(true);
                        // A piece that left during the opening was renamed laji_homeless, so it is
                        // not queued again.
                        if (!laji_toCollect.Contains(other.gameObject) && other.gameObject.name.Equals("laji_ready"))
                        {
                            laji_toCollect.Add(other.gameObject);
                        }
                        onCollection();
                    };
                    an.PlayFromFrame("ship5an_open", fram);
                }
                else if (wingstate == 1)
                {//继续开启舱门，添加垃圾到队列
                    // No recovery starts here; the open clip's handler deals with everything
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
                    // Recovery is requested again for every queued piece, not only for the new
                    // one.
                    onCollection();
                }
            }
    }

    void OnTriggerExit(Collider other)
    {
        if (isActivity)
            if (other.gameObject.name.Equals("laji_destination")||other.gameObject.name.Equals("laji_ready")||other.gameObject.name.Equals("laji_homeless"))
            {
                if(laji_toCollect.Contains(other.gameObject))
                {
                    laji_toCollect.Remove(other.gameObject);
                    // Only queued pieces get free(); every matching piece is renamed laji_homeless
                    // so it can be claimed again.
                    other.GetComponent<LjTKC>().free();
                }
                other.gameObject.name = "laji_homeless";

                if (laji_toCollect.Count <= 0)
                {
                    // An empty queue plays the close clip only from states 1 or 3.
                    if (wingstate == 0 || wingstate == 2)
                    {//收集队列为空，正在关闭的过程中
                    }
                    else if (wingstate == 1 || wingstate == 3)
                    {
                    //强制关闭舱门 

                        an.AnimationCompleted = null;
                        //播动画。关闭
                        an.Stop();
                        // After a finished opening, the close clip starts at frame 1; an opening
                        // stopped at frame 3 closes from 7 - 3 = 4.
                        int fram = 1;
                        // A door still opening closes from the frame that matches where it stands.
                        if (wingstate == 3)
                        { fram = 1; }
                        else if (wingstate == 1)
                        { fram = 7-an.CurrentFrame; }
                        wingstate = 2;


                        //关闭杠杆灯
                        xi.SetActive(false);
                        // wingstate becomes 0 only when the close clip completes; an entry during
                        // the close clears this handler first.
                        an.AnimationCompleted = (a, c) =>
                        {
                            an.AnimationCompleted = null;
                            wingstate = 0;
                        };
                        an.PlayFromFrame("ship5an_close", fram);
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
        // No state check guards this, and in states 0 and 2 fram stays 1, so the close clip
        // replays from frame 1.
        if (laji_toCollect.Count <= 0)
        {

            an.AnimationCompleted = null;
            //播动画。关闭
            an.Stop();
            int fram = 1;
            // A door still opening closes from the frame that matches where it stands.
            if (wingstate == 3)
            { fram = 1; }
            else if (wingstate == 1)
            { fram = 7-an.CurrentFrame; }
            wingstate = 2;


            //关闭杠杆灯
            xi.SetActive(false);
            an.AnimationCompleted = (a, c) =>
            {
                an.AnimationCompleted = null;
                wingstate = 0;
            };
            an.PlayFromFrame("ship5an_close", fram);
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
        // Disabling first stops the sound and the triggers before the reset.
        setActivity(false);
        //强制关闭舱门
        an.AnimationCompleted = null;
        // With the handler cleared, this close clip from frame 7 changes no state; wingstate is
        // set to 0 directly below.
        an.PlayFromFrame("ship5an_close",7);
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
        // The x centre stays 0, so the width grows on both sides; with size.y 2, the centre rises
        // 0.333 locally (0.5 after scaling), which keeps the bottom edge in place.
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
