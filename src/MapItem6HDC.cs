/*
 * Sets up a map piece with a moon that turns on each trigger, three bobbing bees and a yhy object
 * animated by clip. init orients the pieces by -mapRoa, moves yhy for three of the four rotations
 * and starts the bee tweens. onMoon and onYhy disable the touched collider while their motion
 * runs. The moon's tween callback, or onDone wired in Start, turns it back on.
 */
using UnityEngine;
using DG.Tweening;
public class MapItem6HDC : MapItemBaseHDC {
    public GameObject moon;
    public GameObject bee1;
    public GameObject bee2;
    public GameObject bee3;
    public GameObject cao;
    public GameObject ship;
    public GameObject yhy;

    // Use this for initialization
    void Start() {
        yhy.GetComponent<tk2dSpriteAnimator>().AnimationCompleted = onDone;
    }

    // Update is called once per frame
    void Update() {

    }
    /// <summary>
    /// Moon toggle state: 1 means the next trigger turns +90 degrees and sets 2, while 2 turns -90
    /// and sets 1. The moon therefore swings between two angles.
    /// </summary>
    int moonState = 1;

    public override void init(Collider2D shipCollider) {
        moon.transform.parent.parent.transform.localEulerAngles = new Vector3(0, 0, -panelMapHDC.mapRoa);
        ship.transform.localEulerAngles = new Vector3(0, 0, -panelMapHDC.mapRoa);
        cao.transform.localEulerAngles = new Vector3(0, 0, -panelMapHDC.mapRoa);
        // The bees bob up by 0.3, 0.35 and 0.2 local units over 2, 3 and 4 seconds and back,
        // forever. The different periods keep them out of step.
        bee1.transform.DOLocalMoveY(0.3f, 2).SetRelative(true).SetEase(Ease.InOutQuad).SetLoops(-1, LoopType.Yoyo);
        bee2.transform.DOLocalMoveY(0.35f, 3).SetRelative(true).SetEase(Ease.InOutQuad).SetLoops(-1, LoopType.Yoyo);
        bee3.transform.DOLocalMoveY(0.2f, 4).SetRelative(true).SetEase(Ease.InOutQuad).SetLoops(-1, LoopType.Yoyo);
        yhy.transform.localEulerAngles = new Vector3(0, 0, -panelMapHDC.mapRoa);
        // At mapRoa 0, or any angle not listed, yhy keeps the position set in the scene. 90 and
        // 180 share one position.
        if (panelMapHDC.mapRoa == 0) {

        } else if (panelMapHDC.mapRoa == 90) {
            yhy.transform.localPosition = new Vector3(-1.4f, -8.94f, -0.2f);
        } else if (panelMapHDC.mapRoa == 180) {
            yhy.transform.localPosition = new Vector3(-1.4f, -8.94f, -0.2f);
        } else if (panelMapHDC.mapRoa == -90) {
            yhy.transform.localPosition = new Vector3(-0.157f, -8.736f, -0.2f);
        }
    }

    public override void onTrigger(GameObject item, ShipHDC ship) {
    }


    void onYhy() {
        yhy.GetComponent<BoxCollider>().enabled = false;
        yhy.GetComponent<tk2dSpriteAnimator>().PlayFromFrame("yhy", 1);
    }

    void onMoon() {
        // The collider stays off for the 1.5 second elastic turn, so triggers during the swing are
        // ignored and the state cannot flip twice.
        moon.GetComponent<BoxCollider>().enabled = false;
        if (moonState == 1) {
            moonState = 2;
            moon.transform.DOLocalRotate(new Vector3(0, 0, 90), 1.5f).SetRelative(true).SetEase(Ease.OutElastic).OnComplete(delegate() {
                moon.GetComponent<BoxCollider>().enabled = true;
            });
        } else {
            moonState = 1;
            moon.transform.DOLocalRotate(new Vector3(0, 0, -90), 1.5f).SetRelative(true).SetEase(Ease.OutElastic).OnComplete(delegate() {
                moon.GetComponent<BoxCollider>().enabled = true;
            });
        }
    }

    void onDone(tk2dSpriteAnimator a, tk2dSpriteAnimationClip c) {
        // Only the end of the yhy clip re-enables the collider that onYhy turned off.
        if (c.name.Equals("yhy")) {
            yhy.GetComponent<BoxCollider>().enabled = true;
        }
    }
}
