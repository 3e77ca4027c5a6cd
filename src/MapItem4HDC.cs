/*
 * Animates a map piece with four ducks circling a closed pond path and a frog that hops when
 * triggered. init turns the pieces by the map rotation, picks an orientation case r from that
 * rotation, starts one endless path tween per duck and flips each duck's sprite at fixed
 * waypoints. The path only has its z depth of 1.4 once Start has run. onFrog starts the hop, and
 * onDone, wired to the frog animator in Start, chains the landing clip and re-enables the
 * collider, so the frog cannot be retriggered mid-hop.
 */
using UnityEngine;
using DG.Tweening;
public class MapItem4HDC : MapItemBaseHDC {
    public GameObject eyu;
    public GameObject duck0;
    public GameObject duck1;
    public GameObject duck2;
    public GameObject duck3;
    public GameObject frog;
    /// <summary>
    /// Orientation case set by init: 1, 2, 3 and 4 for mapRoa 0, 90, 180 and -90. Any other angle
    /// keeps the last value, which starts at 1. The waypoint callbacks read it on every change.
    /// </summary>
    int r = 1;
    static TweenCallback spareCallback1;
    static TweenCallback spareCallback2;

    /// <summary>
    /// Closed loop in local coordinates: the first and last points match, so a Restart loop has no
    /// jump. x is smallest at index 2 (2.49) and largest at index 6 (5.06), and y is smallest at
    /// index 4 (7.87). The flip indices in init come from these extremes.
    /// </summary>
    private Vector3[] waypoints = new Vector3[] { new Vector3(4.22494f, 9.994049f, 0), new Vector3(3.11734f, 9.863068f, 0), new Vector3(2.487463f, 9.195044f, 0), new Vector3(2.641759f, 8.350348f, 0), new Vector3(3.586359f, 7.866622f, 0), new Vector3(4.777271f, 8.140746f, 0), new Vector3(5.059525f, 8.911134f, 0), new Vector3(4.822634f, 9.66442f, 0), new Vector3(4.271571f, 9.979758f, 0), new Vector3(4.22494f, 9.994049f, 0) };
    void Start() {
        // Sets every waypoint's z to 1.4, so the ducks travel at that local depth rather than 0.
        // init reads this same array, so the depth applies only if this has already run.
        for (int i = 1; i <= waypoints.Length; i++) {
            waypoints[i - 1].z = 1.4f;

        }
        // Assigns rather than adds, so onDone becomes the only completion handler on the frog
        // animator.
        frog.GetComponent<tk2dSpriteAnimator>().AnimationCompleted = onDone;

    }

    public override void init(Collider2D shipCollider) {
        // The frog's parent and each duck are turned by -mapRoa about z. The frog's parent also
        // carries the BoxCollider that onFrog and onDone toggle.
        frog.transform.parent.localEulerAngles = new Vector3(0, 0, -panelMapHDC.mapRoa);
        eyu.transform.localEulerAngles = new Vector3(0, 0, -panelMapHDC.mapRoa);
        duck0.transform.localEulerAngles = new Vector3(0, 0, -panelMapHDC.mapRoa);
        duck1.transform.localEulerAngles = new Vector3(0, 0, -panelMapHDC.mapRoa);
        duck2.transform.localEulerAngles = new Vector3(0, 0, -panelMapHDC.mapRoa);
        duck3.transform.localEulerAngles = new Vector3(0, 0, -panelMapHDC.mapRoa);
        if (panelMapHDC.mapRoa == 0)//根据地图方向改变方向
        {
            r = 1;
        } else if (panelMapHDC.mapRoa == 90) {
            r = 2;
        } else if (panelMapHDC.mapRoa == 180) {
            r = 3;
        } else if (panelMapHDC.mapRoa == -90) {
            r = 4;
        }
        // All four ducks start at waypoint 0; only the staggered delays below spread them out
        // along the loop.
        duck0.transform.localPosition = waypoints[0];
        duck1.transform.localPosition = waypoints[0];
        duck2.transform.localPosition = waypoints[0];
        duck3.transform.localPosition = waypoints[0];
        // Each duck follows the full path once every 10 seconds as a Catmull-Rom curve and repeats
        // forever. OnWaypointChange passes the index just reached, and flipping localScale.x
        // mirrors the sprite. For r 1, x falls until waypoint 2, rises until 6 and then falls
        // again, so the duck is unflipped at 1, flipped at 2 and unflipped again at 6. r 3 uses
        // the opposite signs.
        duck0.transform.DOLocalPath(waypoints, 10, PathType.CatmullRom, PathMode.Full3D).OnWaypointChange(delegate(int i) {
            if (r == 1) {
                if (i == 1) {
                    duck0.transform.localScale = new Vector3(1, 1, 1);
                } else if (i == 2) {
                    duck0.transform.localScale = new Vector3(-1, 1, 1);
                } else if (i == 6) {
                    duck0.transform.localScale = new Vector3(1, 1, 1);
                }
            } else if (r == 2) {
                if (i == 1) {
                    duck0.transform.localScale = new Vector3(-1, 1, 1);
                } else if (i == 4) {
                    duck0.transform.localScale = new Vector3(1, 1, 1);
                }
            }
            if (r == 3) {
                if (i == 1) {
                    duck0.transform.localScale = new Vector3(-1, 1, 1);
                } else if (i == 2) {
                    duck0.transform.localScale = new Vector3(1, 1, 1);
                } else if (i == 6) {
                    duck0.transform.localScale = new Vector3(-1, 1, 1);
                }
            }
            if (r == 4) {
                if (i == 1) {
                    duck0.transform.localScale = new Vector3(1, 1, 1);
                } else if (i == 4) {
                    duck0.transform.localScale = new Vector3(-1, 1, 1);
                }
            }
        }).SetLoops(-1, LoopType.Restart);
        // Same path and flip rules as duck0, started half a second later. duck2 and duck3 follow
        // at 1 and 1.5 seconds, so the four ducks trail each other in line.
        duck1.transform.DOLocalPath(waypoints, 10, PathType.CatmullRom, PathMode.Full3D).SetDelay(0.5f).OnWaypointChange(delegate(int i) {
            if (r == 1) {
                if (i == 1) {
                    duck1.transform.localScale = new Vector3(1, 1, 1);
                } else if (i == 2) {
                    duck1.transform.localScale = new Vector3(-1, 1, 1);
                } else if (i == 6) {
                    duck1.transform.localScale = new Vector3(1, 1, 1);
                }
            } else if (r == 2) {
                if (i == 1) {
                    duck1.transform.localScale = new Vector3(-1, 1, 1);
                } else if (i == 4) {
                    duck1.transform.localScale = new Vector3(1, 1, 1);
                }
            }
            if (r == 3) {
                if (i == 1) {
                    duck1.transform.localScale = new Vector3(-1, 1, 1);
                } else if (i == 2) {
                    duck1.transform.localScale = new Vector3(1, 1, 1);
                } else if (i == 6) {
                    duck1.transform.localScale = new Vector3(-1, 1, 1);
                }
            }
            if (r == 4) {
                if (i == 1) {
                    duck1.transform.localScale = new Vector3(1, 1, 1);
                } else if (i == 4) {
                    duck1.transform.localScale = new Vector3(-1, 1, 1);
                }
            }
        }).SetLoops(-1);
        duck2.transform.DOLocalPath(waypoints, 10, PathType.CatmullRom, PathMode.Full3D).SetDelay(1).OnWaypointChange(delegate(int i) {
            if (r == 1) {
                if (i == 1) {
                    duck2.transform.localScale = new Vector3(1, 1, 1);
                } else if (i == 2) {
                    duck2.transform.localScale = new Vector3(-1, 1, 1);
                } else if (i == 6) {
                    duck2.transform.localScale = new Vector3(1, 1, 1);
                }
            } else if (r == 2) {
                if (i == 1) {
                    duck2.transform.localScale = new Vector3(-1, 1, 1);
                } else if (i == 4) {
                    duck2.transform.localScale = new Vector3(1, 1, 1);
                }
            }
            if (r == 3) {
                if (i == 1) {
                    duck2.transform.localScale = new Vector3(-1, 1, 1);
                } else if (i == 2) {
                    duck2.transform.localScale = new Vector3(1, 1, 1);
                } else if (i == 6) {
                    duck2.transform.localScale = new Vector3(-1, 1, 1);
                }
            }
            if (r == 4) {
                if (i == 1) {
                    duck2.transform.localScale = new Vector3(1, 1, 1);
                } else if (i == 4) {
                    duck2.transform.localScale = new Vector3(-1, 1, 1);
                }
            }
        }).SetLoops(-1, LoopType.Restart);
        duck3.transform.DOLocalPath(waypoints, 10, PathType.CatmullRom, PathMode.Full3D).SetDelay(1.5f).OnWaypointChange(delegate(int i) {
            if (r == 1) {
                if (i == 1) {
                    duck3.transform.localScale = new Vector3(1, 1, 1);
                } else if (i == 2) {
                    duck3.transform.localScale = new Vector3(-1, 1, 1);
                } else if (i == 6) {
                    duck3.transform.localScale = new Vector3(1, 1, 1);
                }
            } else if (r == 2) {
                if (i == 1) {
                    duck3.transform.localScale = new Vector3(-1, 1, 1);
                } else if (i == 4) {
                    duck3.transform.localScale = new Vector3(1, 1, 1);
                }
            }
            if (r == 3) {
                if (i == 1) {
                    duck3.transform.localScale = new Vector3(-1, 1, 1);
                } else if (i == 2) {
                    duck3.transform.localScale = new Vector3(1, 1, 1);
                } else if (i == 6) {
                    duck3.transform.localScale = new Vector3(-1, 1, 1);
                }
            }
            if (r == 4) {
                if (i == 1) {
                    duck3.transform.localScale = new Vector3(1, 1, 1);
                } else if (i == 4) {
                    duck3.transform.localScale = new Vector3(-1, 1, 1);
                }
            }
        }).SetLoops(-1);



    }

    public override void onTrigger(GameObject item, ShipHDC ship) {
    }

    void onFrog() {
        // The collider goes off first so a second trigger cannot restart the hop. onDone turns it
        // back on only after the landing clip.
        frog.transform.parent.GetComponent<BoxCollider>().enabled = false;
        frog.GetComponent<tk2dSpriteAnimator>().PlayFromFrame("frog1", 1);
        // Rises 0.7 units in world y over 0.3 seconds, relative to the current position. The
        // descent in onDone moves -0.7 over the same duration, so the frog ends where it started.
        frog.transform.DOMoveY(0.7f, 0.3f).SetRelative(true).SetEase(Ease.OutCirc).OnComplete(delegate() {
        });
    }

    void onDone(tk2dSpriteAnimator a, tk2dSpriteAnimationClip c) {
        // The clip name decides the step: the end of frog1 starts the fall with frog2, and the end
        // of frog2 finishes the hop. Other clips do nothing.
        if (c.name.Equals("frog1")) {
            frog.GetComponent<tk2dSpriteAnimator>().PlayFromFrame("frog2", 1);
            frog.transform.DOMoveY(-0.7f, 0.3f).SetRelative(true).SetEase(Ease.InCirc).OnComplete(delegate() {
            });
        }
        if (c.name.Equals("frog2")) {
            frog.transform.parent.GetComponent<BoxCollider>().enabled = true;
        }
    }
}
