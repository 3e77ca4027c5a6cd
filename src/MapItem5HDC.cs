/*
 * Sets up a map piece with three endlessly rocking transforms and two snakes whose animations play
 * on demand. init turns the snakes' parents and f1's parent by -mapRoa and starts the rocking
 * tweens. onSnake1 and onSnake2 each disable one snake's collider and start its first clip.
 * onDone, shared by both animators from Start, advances each snake through its clip sequence and
 * re-enables its collider at the end.
 */
using UnityEngine;
using DG.Tweening;
public class MapItem5HDC : MapItemBaseHDC {
    public GameObject f1;
    public GameObject f2;
    public GameObject f3;
    public GameObject snake1;
    public GameObject snake2;

    // Use this for initialization
    void Start() {
        snake1.GetComponent<tk2dSpriteAnimator>().AnimationCompleted = onDone;
        snake2.GetComponent<tk2dSpriteAnimator>().AnimationCompleted = onDone;

    }

    public override void init(Collider2D shipCollider) {
        snake1.transform.parent.localEulerAngles = new Vector3(0, 0, -panelMapHDC.mapRoa);
        snake2.transform.parent.localEulerAngles = new Vector3(0, 0, -panelMapHDC.mapRoa);
        f1.transform.parent.localEulerAngles = new Vector3(0, 0, -panelMapHDC.mapRoa);
        // Each rotates relative to its current angle, by 7, -8 and 6 degrees, over 3 seconds and
        // then back, forever. The three swing by different amounts at the same pace.
        f1.transform.DOLocalRotate(new Vector3(0, 0, 7), 3f).SetRelative(true).SetLoops(-1, LoopType.Yoyo);
        f2.transform.DOLocalRotate(new Vector3(0, 0, -8), 3f).SetRelative(true).SetLoops(-1, LoopType.Yoyo);
        f3.transform.DOLocalRotate(new Vector3(0, 0, 6), 3f).SetRelative(true).SetLoops(-1, LoopType.Yoyo);
    }

    public override void onTrigger(GameObject item, ShipHDC ship) {
    }


    void Update() {

    }

    void onSnake1() {
        snake1.GetComponent<BoxCollider>().enabled = false;
        snake1.GetComponent<tk2dSpriteAnimator>().PlayFromFrame("snake1", 1);
    }

    void onSnake2() {
        snake2.GetComponent<BoxCollider>().enabled = false;
        snake2.GetComponent<tk2dSpriteAnimator>().PlayFromFrame("snake2", 1);
    }

    /// <summary>
    /// Both animators report here. The animator's GameObject name, which must be exactly snake1 or
    /// snake2, selects the branch, and the clip name selects the step. The snake1 object plays
    /// snake1, then snake2, then regains its collider. The snake2 object plays snake2, then snake1,
    /// then regains its collider as snake3 starts.
    /// </summary>
    void onDone(tk2dSpriteAnimator a, tk2dSpriteAnimationClip c) {
        if (a.gameObject.name.Equals("snake1")) {
            if (c.name.Equals("snake1")) {
                snake1.GetComponent<tk2dSpriteAnimator>().PlayFromFrame("snake2", 1);
            }
            if (c.name.Equals("snake2")) {
                snake1.GetComponent<BoxCollider>().enabled = true;
            }
        } else if (a.gameObject.name.Equals("snake2")) {
            if (c.name.Equals("snake1")) {
                snake2.GetComponent<BoxCollider>().enabled = true;
                snake2.GetComponent<tk2dSpriteAnimator>().PlayFromFrame("snake3", 1);
            }
            if (c.name.Equals("snake2")) {
                snake2.GetComponent<tk2dSpriteAnimator>().PlayFromFrame("snake1", 1);
            }
        }
    }
}
