/*
 * Sets up a selection panel on start. init compares one segment of the persistent data path with
 * the button's buttonDownSprite, and on a mismatch overSim moves the ca camera and sets its
 * background to black on Android. fishComplete chains the fish's tk2d animations one after
 * another. colorGameCheck records the two roles' y positions when each stands at its set x
 * position.
 */
using UnityEngine;
using HDC;
using DG.Tweening;

public class PanelSelectHard : MonoBehaviour {


	public GameObject qiPaoInstantiate;

	public GameObject panel_selectColor;//颜色面板

	public  GameObject wave;

	public GameObject buttonSim;

	public GameObject buttonTrad;

	public GameObject role1,role2 ;
	public GameObject woniu;

	public GameObject fish;
	public GameObject fishContain;

	public GameObject rock1;  
	public GameObject rock2;

	public GameObject timer;
	public GameObject timer2;

	public GameObject ca;
	private int button;

	private bool isDone=false;

	private float saveRole1PosY = -0.25f;
	private float saveRole2PosY = -0.62f;

	void Start(){
		UIAlignment();
		init();
	}



	private void init(){
		string s=Application.persistentDataPath;
		// Takes the second-to-last path segment: for "/data/x/files", index0 is 7, index1 is 5 and
		// s1 is "x".
		int index0=s.LastIndexOf('/');
		int index1=s.LastIndexOf('/',index0-1,index0);
        string s1 = s.Substring(index1+1, index0-index1-1);
        string s2 = this.GetComponent<tk2dButton>().buttonDownSprite;
        if (!s1.Equals(s2)) {
			overSim();
		}
	}

	private void overSim(){
        if (Application.platform == RuntimePlatform.Android) {
            ca.transform.position=new Vector3(0,10,-10);
		    ca.GetComponent<tk2dCamera>().GetComponent<Camera>().backgroundColor=Color.black;
        }
    }

    private void overTrad(){
		Destroy(ca);
	}

	void Update(){

	}
	
	private void setCurrentGO(){
		keyMonitor.getInstance().CurrentReceiver=gameObject;
	}
	
	private void onKeyCode(KeyCode kc){
		if(kc == KeyCode.Escape){
		}
	}

	private void UIAlignment(){
		if(UIadaptation.getXY().x>=UIadaptation.getXY().y){
		}else{
		}
	}
	
    //evt:当一个动画播放完成的时候被回调
	private void fishComplete(tk2dSpriteAnimator a, tk2dSpriteAnimationClip c) {
        // When an1 ends, a scale tween starts an2 and re-registers this handler; when an2 ends,
        // the handler plays an3, enables the button and plays fishContain's tweens.
        if(c.name.Equals("an2")){
            fish.GetComponent<tk2dSpriteAnimator>().Play("an3");
            fish.GetComponent<tk2dButton>().enabled = true;
            fishContain.transform.DOPlay();
        }
        else if (c.name.Equals("an1")) {
            fish.transform.DOScaleZ(1, 0.5F).OnComplete( () => {
                fish.GetComponent<tk2dSpriteAnimator>().Play("an2");
                fish.GetComponent<tk2dSpriteAnimator>().AnimationCompleted = this.fishComplete;
            });
        }
	}

    private void colorGameCheck() {
        Vector3 p1 = role1.transform.localPosition;
        if (p1.x.Equals(-3.18F)) {
            saveRole1PosY =role1.transform.localPosition.y;
        } else {
        }
        Vector3 p2 = role2.transform.localPosition;
        if (p2.x.Equals(3.17F)) {
            saveRole2PosY = role2.transform.localPosition.y;
        } else {
        }
    }


}
