/*
 * Drives a player ship on a bounded 2D water map: init resets state, builds a trigger collider and
 * starts looping bob tweens; setEnter slides the ship in and hands over control; onTouch steers it
 * at constant speed toward a world point. Each frame, Update flips the sprite by velocity, keeps
 * the camera inside the map edges and re-sorts overlapped scenery by y. Trigger callbacks fill
 * renderer lists and pass the ship to portal, item, reward and lock objects. Touching doorOut sets
 * isSuccess and broadcasts "onSuccess", after which trigger callbacks do nothing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class ShipHDC : MonoBehaviour
{
    public PhysicsMaterial2D hdc_ship;

    public Camera camera;
    public float shipScale;
    public GameObject bodyGO;
    public GameObject wave;
    public GameObject miniWave;

    public Rigidbody2D body;
    /// <summary>
    /// These three flags are cleared together by setByPortal(true), setByItem(true), onPause and
    /// doorOut, and set together by the resume paths; they gate steering, camera follow and
    /// body-driven facing respectively.
    /// </summary>
    private bool isCanTouch;
    private bool isMoveByCamera;
    private bool isUpdateBody;
    /// <summary>
    /// Rest height of bodyGO captured in init, restored whenever the bob tween is killed on
    /// entering a portal or item.
    /// </summary>
    private float bodyGOposY;

    public int keyMax;
    public int currentKey;

    private MeshRenderer keyBox;
    private MeshRenderer keyWave;
    private bool isSuccess;
    /// <summary>
    /// Every steering call sets velocity to exactly this magnitude, so a touch far away and one
    /// close by move the ship equally fast.
    /// </summary>
    private float shipSpeed = 1f;
    /// <summary>
    /// Reused each frame as the clamped camera position; z stays at -10 so the camera remains in
    /// front of the scene.
    /// </summary>
    private Vector3 cameraEdge = new Vector3(0f, 0f, -10f);
    /// <summary>
    /// Defaults only; init overwrites both from PanelGameHDC before any clamping uses them.
    /// </summary>
    private float mapW = 30f;
    private float mapH = 20f;
    /// <summary>
    /// Reset to these base values in init before scaling, so calling init again does not multiply
    /// the scale twice.
    /// </summary>
    public float sceenW = 11.52f;
    public float sceenH = 7.68f;
    /// <summary>
    /// Renderers currently overlapping the ship; each entry is added once on trigger enter and
    /// removed on exit, and only listed renderers get their sorting order updated.
    /// </summary>
    private List<MeshRenderer> treeList = new List<MeshRenderer>();
    private List<MeshRenderer> rewardList = new List<MeshRenderer>();
    private List<MeshRenderer> mapItemList = new List<MeshRenderer>();

    // Use this for initialization
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
        // The sorting steps run every frame regardless of the control flags; body and camera
        // updates check their own flags.
        onBodyUpdate();
        onMoveUpdate();
        onTreeUpdate();
        onRewardUpdate();
        onMapitemUpdate();
        onKeyBoxUpdate();
    }

    public void init(Color waterColor)
    {
        isCanTouch = false;
        isMoveByCamera = false;
        isUpdateBody = false;
        bodyGOposY = 0f;
        keyMax = 0;
        currentKey = 0;
        treeList.Clear();
        rewardList.Clear();
        mapItemList.Clear();
        keyBox = null;
        keyWave = null;
        isSuccess = false;
        sceenW = 11.52f;
        sceenH = 7.68f;
        // Re-enables the PolygonCollider2D that setByPortal, setByItem and onPause switch off.
        GetComponent<PolygonCollider2D>().enabled = true;
        setCamera(Camera.main);
        // Applies globally: nothing on the Default layer collides with the hdc_water layer from
        // here on.
        Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Default"), LayerMask.NameToLayer("hdc_water"));
        mapW = PanelGameHDC.mapW;
        mapH = PanelGameHDC.mapH;
        // Only one dimension is scaled, chosen by which factor is smaller; e.g. factors (1.2, 0.9)
        // give sceenH = 7.68 * 0.9 = 6.912 while sceenW stays 11.52.
        if (UIadaptation.getXY().x >= UIadaptation.getXY().y)
        {
            sceenH *= UIadaptation.getXY().y;
        }
        else
        {
            sceenW *= UIadaptation.getXY().x;
        }

        // The collider is added only once, so later init calls keep the offset and size from the
        // first; a name other than ship1 to ship6 keeps the BoxCollider2D default shape.
        if (bodyGO.GetComponent<BoxCollider2D>() == null)
        {
            BoxCollider2D bc = bodyGO.AddComponent<BoxCollider2D>();
            if (gameObject.name.Equals("ship1"))
            {
                bc.offset = new Vector2(0f, 1.25f);
                bc.size = new Vector2(4.5f, 3.57f);
            }
            else if (gameObject.name.Equals("ship2"))
            {
                bc.offset = new Vector2(0f, 1.72f);
                bc.size = new Vector2(3.91f, 3.41f);
            }
            else if (gameObject.name.Equals("ship3"))
            {
                bc.offset = new Vector2(0f, 1.39f);
                bc.size = new Vector2(4.52f, 2.6f);
            }
            else if (gameObject.name.Equals("ship4"))
            {
                bc.offset = new Vector2(-0.38f, 0.65f);
                bc.size = new Vector2(4.84f, 1.67f);
            }
            else if (gameObject.name.Equals("ship5"))
            {
                bc.offset = new Vector2(0f, 0.58f);
                bc.size = new Vector2(3.78f, 1.63f);
            }
            else if (gameObject.name.Equals("ship6"))
            {
                bc.offset = new Vector2(0f, 0.35f);
                bc.size = new Vector2(4.26f, 1.56f);
            }
            bc.sharedMaterial = hdc_ship;
            // As a trigger, this box raises the OnTrigger events below rather than blocking
            // movement.
            bc.isTrigger = true;
        }

        // Kills running tweens before restarting them so loops do not stack; the pose reset makes
        // the bob swing between -5 and 5 degrees and between y 0.98 and 1.08.
        bodyGO.transform.DOKill(false);
        bodyGO.transform.localEulerAngles = new Vector3(0f, 0f, -5f);
        bodyGO.transform.localPosition = new Vector3(0f, 0.98f, 0f);
        bodyGOposY = bodyGO.transform.localPosition.y;
        bodyGO.transform.DOLocalRotate(new Vector3(0f, 0f, 5f), 2.3f).SetEase(Ease.InOutQuad).SetLoops(-1, LoopType.Yoyo);
        bodyGO.transform.DOLocalMoveY(0.1f, 0.6f).SetRelative().SetEase(Ease.InOutQuad).SetLoops(-1, LoopType.Yoyo);

        // The body stays asleep until setEnter wakes it at the end of its entry slide.
        body.Sleep();
        setWave(true);
        wave.GetComponent<tk2dSprite>().color = waterColor;
    }

    private void onBodyUpdate()
    {
        if (isUpdateBody)
        {

            // Zero horizontal velocity leaves the current facing unchanged.
            if (body.velocity.x > 0)
            {
                transform.localScale = new Vector3(shipScale, shipScale, 1);
            }
            else if (body.velocity.x < 0)
            {
                transform.localScale = new Vector3(-shipScale, shipScale, 1);
            }

            // e.g. velocity (0.3, 0.2) has magnitude about 0.36, so the small wave shows; (0.2,
            // 0.2) at about 0.28 hides it.
            if (body.velocity.magnitude >= 0.35f)
            {
                miniWave.SetActive(true);
            }
            else
            {
                miniWave.SetActive(false);
            }
        }
    }

    private void onMoveUpdate()
    {
        if (isMoveByCamera == true)
        {  // 摄像机跟随 
            cameraEdge = body.transform.position;
            cameraEdge.z = -10f;

            // Clamps the camera centre so the view never passes the map edge; with a 30 x 20 map
            // and an 11.52 x 7.68 view, x is held within ±9.24 and y within ±6.16.
            if (cameraEdge.x <= -mapW / 2f + sceenW / 2f)
            {
                cameraEdge.x = -mapW / 2f + sceenW / 2f;
            }
            else if (cameraEdge.x >= mapW / 2f - sceenW / 2f)
            {
                cameraEdge.x = mapW / 2f - sceenW / 2f;
            }
            if (cameraEdge.y <= -mapH / 2f + sceenH / 2f)
            {
                cameraEdge.y = -mapH / 2f + sceenH / 2f;
            }
            else if (cameraEdge.y >= mapH / 2f - sceenH / 2f)
            {
                cameraEdge.y = mapH / 2f - sceenH / 2f;
            }
            camera.transform.position = cameraEdge;
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        // A lock only shakes on solid contact here; unlocking happens in the trigger path of
        // OnTriggerEnter2D.
        if (collision.gameObject.name.Equals("lock"))
        {
            collision.gameObject.GetComponent<LockHDC>().shake();
        }
        else if (collision.gameObject.name.Equals("obs"))
        {
            collision.gameObject.GetComponent<PanelObstacleHDC>().shake();
        }
    }

    private void OnCollisionExit2D(Collision2D collision)
    {
        if (collision.gameObject.name.StartsWith("map"))
        {
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // Once doorOut has set isSuccess, every trigger is ignored, including key pickups and list
        // updates.
        if (isSuccess == false)
        {
            if (other.gameObject.name.Equals("tree"))
            {
                if (!treeList.Contains(other.gameObject.GetComponent<MeshRenderer>()))
                {
                    treeList.Add(other.gameObject.GetComponent<MeshRenderer>());
                }
            }
            else if (other.gameObject.name.Equals("In"))
            {
                // Stops the bob and restores rest height before control is disabled, so the portal
                // receives the ship in a fixed pose.
                bodyGO.transform.DOKill(false);
                bodyGO.transform.localPosition = new Vector3(0f, bodyGOposY, 0f);
                setByPortal(true);
                other.transform.parent.GetComponent<PortalHDC>().getShip(gameObject);
            }
            else if (other.gameObject.name.Equals("Out"))
            {
                bodyGO.transform.DOKill(false);
                bodyGO.transform.localPosition = new Vector3(0f, bodyGOposY, 0f);
                setByPortal(true);
                other.transform.parent.GetComponent<PortalHDC>().freeShip(gameObject);
            }
            else if (other.gameObject.name.Equals("wave_key"))
            {
                // The key is counted as soon as the trigger fires, before PortalHDC.getKey runs.
                currentKey++;
                other.transform.parent.GetComponent<PortalHDC>().getKey(gameObject, transform.Find("keyPos").gameObject);
            }
            else if (other.gameObject.name.Equals("lock"))
            {
                // With no keys nothing happens; a key is spent only when setFree reports true, so
                // a refused unlock keeps the count.
                if (currentKey >= 1)
                {
                    if (other.gameObject.GetComponent<LockHDC>().setFree())
                    {
                        currentKey--;
                    }
                }
                else
                {
                }
            }
            else if (other.gameObject.name.StartsWith("item"))
            {
                bodyGO.transform.DOKill(false);
                bodyGO.transform.localPosition = new Vector3(0f, bodyGOposY, 0f);
                setByItem(true);
                other.transform.parent.gameObject.GetComponent<MapItemBaseHDC>().onTrigger(other.gameObject, this);
            }
            else if (other.gameObject.name.Equals("reward"))
            {
                // The ship's box collider stops colliding with the reward's inner circle, so the
                // ship can reach the inner "r" trigger.
                Physics2D.IgnoreCollision(other.transform.Find("wave/r").GetComponent<CircleCollider2D>(), getBodyGOCollider2D());
                //增加层级
                if (!rewardList.Contains(other.transform.Find("wave").gameObject.GetComponent<MeshRenderer>()))
                {
                    rewardList.Add(other.transform.Find("wave").gameObject.GetComponent<MeshRenderer>());
                }
                if (!rewardList.Contains(other.transform.Find("wave/r").gameObject.GetComponent<MeshRenderer>()))
                {
                    rewardList.Add(other.transform.Find("wave/r").gameObject.GetComponent<MeshRenderer>());
                }
            }
            else if (other.gameObject.name.Equals("r"))
            {
                // Turning off both circle colliders stops this reward from triggering again, and
                // removing its renderers from the list stops further re-sorting of them.
                other.GetComponent<CircleCollider2D>().enabled = false;
                other.transform.parent.parent.GetComponent<CircleCollider2D>().enabled = false;
                if (rewardList.Contains(other.transform.parent.gameObject.GetComponent<MeshRenderer>())) 
			    {
				    rewardList.Remove(other.transform.parent.gameObject.GetComponent<MeshRenderer>());
			    }
			    if (rewardList.Contains(other.transform.gameObject.GetComponent<MeshRenderer>())) 
			    {
				    rewardList.Remove(other.transform.gameObject.GetComponent<MeshRenderer>());
			    }
                other.transform.parent.parent.GetComponent<RewardHDC>().getShip(gameObject, transform.Find("keyPos").gameObject);
            }
            else if (other.gameObject.name.Equals("doorOut"))
            {
                // Clearing the flags stops steering, camera follow and facing updates before the
                // success message goes out.
                isMoveByCamera = false;
                isCanTouch = false;
                isUpdateBody = false;
                isSuccess = true;
				Messenger.Broadcast("onSuccess");
            }
            else if (other.gameObject.name.StartsWith("mapItem"))
            {
                if (!mapItemList.Contains(other.gameObject.GetComponent<MeshRenderer>()))
                {
                    mapItemList.Add(other.gameObject.GetComponent<MeshRenderer>());
                }
            }
            else if (other.gameObject.name.Equals("box"))
            {
                // Only one box is tracked at a time; entering a second box replaces the first.
                keyBox = other.gameObject.GetComponent<MeshRenderer>();
                keyWave = other.transform.parent.gameObject.GetComponent<MeshRenderer>();
            }
        }
    }

    /// <summary>
    /// Portal, item, key and lock triggers have no exit handling; only the sorting lists and the
    /// key box are undone here.
    /// </summary>
    private void OnTriggerExit2D(Collider2D other)
    {
        if (isSuccess == false)
        {
            if (other.gameObject.name.Equals("tree"))
            {
                if (treeList.Contains(other.gameObject.GetComponent<MeshRenderer>()))
                {
                    treeList.Remove(other.gameObject.GetComponent<MeshRenderer>());
                }
            }
            else if (other.gameObject.name.Equals("reward"))
            {
                if (rewardList.Contains(other.transform.Find("wave").gameObject.GetComponent<MeshRenderer>()))
                {
                    rewardList.Remove(other.transform.Find("wave").gameObject.GetComponent<MeshRenderer>());
                }
                if (rewardList.Contains(other.transform.Find("wave/r").gameObject.GetComponent<MeshRenderer>()))
                {
                    rewardList.Remove(other.transform.Find("wave/r").gameObject.GetComponent<MeshRenderer>());
                }
            }
            else if (other.gameObject.name.StartsWith("mapItem"))
            {
                if (mapItemList.Contains(other.gameObject.GetComponent<MeshRenderer>()))
                {
                    mapItemList.Remove(other.gameObject.GetComponent<MeshRenderer>());
                }
            }
            else if (other.gameObject.name.Equals("box"))
            {
                keyBox = null;
                keyWave = null;
            }
        }
    }

    private void onTreeUpdate()
    {
        foreach (MeshRenderer item in treeList)
        {
            // e.g. ship y 1.0 and tree y 1.5 puts the tree at -10, and ship y 2.0 puts it at 10;
            // renderers that leave the list keep their last order.
            if (transform.position.y <= item.gameObject.transform.position.y)
            {
                item.sortingOrder = -10;
            }
            else
            {
                item.sortingOrder = 10;
            }
        }
    }

    private void onRewardUpdate()
    {
        foreach (MeshRenderer item in rewardList)
        {
            // The 0.1 margin means the ship must sit clearly lower; with item y 2.0, ship y 1.95
            // still gives 9 and ship y 1.9 gives -30.
            if (transform.position.y <= item.gameObject.transform.position.y - 0.1f)
            {
                item.sortingOrder = -30;
            }
            else
            {
                item.sortingOrder = 9;
            }
        }
    }

    private void onMapitemUpdate()
    {
        foreach (MeshRenderer item in mapItemList)
        {
            if (transform.position.y <= item.gameObject.transform.position.y - 0.1f)
            {
                item.sortingOrder = -30;
            }
            else
            {
                item.sortingOrder = 9;
            }
        }
    }

    private void onKeyBoxUpdate()
    {
        // keyBox and keyWave are compared separately against their own y, since the wave is the
        // box's parent and can sit at another height.
        if (keyBox != null)
        {
            if (transform.position.y <= keyBox.gameObject.transform.position.y - 0.1f)
            {
                keyBox.sortingOrder = -30;
            }
            else
            {
                keyBox.sortingOrder = 9;
            }
        }
        if (keyWave != null)
        {
            if (transform.position.y <= keyWave.gameObject.transform.position.y - 0.1f)
            {
                keyWave.sortingOrder = -30;
            }
            else
            {
                keyWave.sortingOrder = 9;
            }
        }
    }

    public void setKey(int keyMax)
    {
        this.keyMax = keyMax;
    }

    public void setEnter(Vector3 pos1, Vector3 pos2, GameObject doorEnter)
    {
        // Faces the ship along the entry path; camera follow is on during the slide so the view
        // tracks it.
        if (pos2.x >= pos1.x)
        {
            transform.localScale = new Vector3(shipScale, shipScale, 1);
        }
        else
        {
            transform.localScale = new Vector3(-shipScale, shipScale, 1);
        }
        isMoveByCamera = true;
        transform.position = new Vector3(pos1.x, pos1.y, -0.5f);
        // Control begins only when the 2 second slide ends; e.g. pos1 (0,0) and pos2 (3,4) give a
        // starting velocity of (0.6, 0.8).
        transform.DOLocalMove(new Vector3(pos2.x, pos2.y, -0.5f), 2f)
        .OnComplete(delegate
            {
                body.WakeUp();
                isCanTouch = true;
                isMoveByCamera = true;
                isUpdateBody = true;
                Vector2 directionDelta = pos2 - pos1;
                Vector2 velocity = directionDelta.normalized * shipSpeed;
                body.velocity = velocity;
                doorEnter.SetActive(true);
            });
    }

    public Collider2D getBodyGOCollider2D()
    {
        // Returns the box added in init, so it needs init to have run first.
        return bodyGO.GetComponent<BoxCollider2D>();
    }

    public void setWave(bool isWave)
    {
        wave.SetActive(isWave);
    }

    /// <summary>
    /// The freeze branch does not kill the bob tweens; the trigger handlers do that before calling
    /// it.
    /// </summary>
    public void setByPortal(bool isPortal)
    {
        if (isPortal == true)
        {
            ADControl.getInstance().IsCanShowRest = false;
            body.GetComponent<PolygonCollider2D>().enabled = false;
            bodyGO.GetComponent<BoxCollider2D>().enabled = false;
            body.Sleep();
            body.velocity = Vector2.zero;
            isMoveByCamera = false;
            isCanTouch = false;
            isUpdateBody = false;
            setWave(false);
        }
        else
        {
            // Unlike setByItem(false), this branch does not call body.WakeUp.
            ADControl.getInstance().IsCanShowRest = true;
            isMoveByCamera = true;
            isCanTouch = true;
            isUpdateBody = true;
            bodyGO.GetComponent<BoxCollider2D>().enabled = true;
            body.GetComponent<PolygonCollider2D>().enabled = true;
            setWave(true);
            bodyGO.transform.localEulerAngles = new Vector3(0f, 0f, -5f);
            // Restarts the bob without DOKill, relying on the freeze path having already killed
            // the previous loops.
            bodyGO.transform.DOLocalRotate(new Vector3(0f, 0f, 5f), 2.3f).SetEase(Ease.InOutQuad).SetLoops(-1, LoopType.Yoyo);
            bodyGO.transform.localPosition = new Vector3(0f, 0.98f, 0f);
            bodyGO.transform.DOLocalMoveY(0.1f, 0.6f).SetRelative().SetEase(Ease.InOutQuad).SetLoops(-1, LoopType.Yoyo);
        }
    }

    public void setByItem(bool isItem)
    {
        if (isItem == true)
        {
            ADControl.getInstance().IsCanShowRest = false;
            body.GetComponent<PolygonCollider2D>().enabled = false;
            bodyGO.GetComponent<BoxCollider2D>().enabled = false;
            body.Sleep();
            body.velocity = Vector2.zero;
            isMoveByCamera = false;
            isCanTouch = false;
            isUpdateBody = false;
            setWave(false);
        }
        else
        {
            ADControl.getInstance().IsCanShowRest = true;
            isMoveByCamera = true;
            isCanTouch = true;
            isUpdateBody = true;
            bodyGO.GetComponent<BoxCollider2D>().enabled = true;
            body.GetComponent<PolygonCollider2D>().enabled = true;
            body.WakeUp();
            setWave(true);
            bodyGO.transform.localEulerAngles = new Vector3(0f, 0f, -5f);
            bodyGO.transform.DOLocalRotate(new Vector3(0f, 0f, 5f), 2.3f).SetEase(Ease.InOutQuad).SetLoops(-1, LoopType.Yoyo);
            bodyGO.transform.localPosition = new Vector3(0f, 0.98f, 0f);
            bodyGO.transform.DOLocalMoveY(0.1f, 0.6f).SetRelative().SetEase(Ease.InOutQuad).SetLoops(-1, LoopType.Yoyo);
        }
    }

    public void onTouch()
    {
        // Uses Camera.main rather than the camera field to map the mouse position.
        Vector3 touchPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        onTouch(touchPoint);

    }

    public void onTouch(Vector3 touchPoint)
    {
        if (isCanTouch == true)
        {
            // The Vector3 difference becomes a Vector2, so the depth gap between camera and ship
            // does not affect direction.
            Vector2 directionDelta = touchPoint - transform.position;

            // A touch directly above or on the ship faces it left; a touch exactly on the ship
            // normalizes to zero and stops it.
            if (touchPoint.x > transform.position.x)
            {
                transform.localScale = new Vector3(shipScale, shipScale, 1);
            }
            else
            {
                transform.localScale = new Vector3(-shipScale, shipScale, 1);
            }

            Vector2 velocity = directionDelta.normalized * shipSpeed;
            body.velocity = velocity;
        }
    }

    public void setCamera(Camera camera)
    {
        this.camera = camera;
    }

    /// <summary>
    /// Applies the same clamp as onMoveUpdate to any target; e.g. target (12, 0) on a 30-wide map
    /// with an 11.52 view gives x 9.24.
    /// </summary>
    public Vector3 getCameraEdge(Vector2 target)
    {
        Vector3 edge = new Vector3(0f, 0f, -10f);
        if (target.x <= -mapW / 2f + sceenW / 2f)
        {
            edge.x = -mapW / 2f + sceenW / 2f;
        }
        else if (target.x >= mapW / 2f - sceenW / 2f)
        {
            edge.x = mapW / 2f - sceenW / 2f;
        }
        else
        {
            edge.x = target.x;
        }
        if (target.y <= -mapH / 2f + sceenH / 2f)
        {
            edge.y = -mapH / 2f + sceenH / 2f;
        }
        else if (target.y >= mapH / 2f - sceenH / 2f)
        {
            edge.y = mapH / 2f - sceenH / 2f;
        }
        else
        {
            edge.y = target.y;
        }
        return edge;
    }

    public bool onPause()
    {
        // Returns false and changes nothing if the level is won or control is already off, as
        // during entry, portals or items.
        if (isSuccess == false && isCanTouch == true)
        {
            body.GetComponent<PolygonCollider2D>().enabled = false;
            bodyGO.GetComponent<BoxCollider2D>().enabled = false;
            body.Sleep();
            body.velocity = Vector2.zero;
            isMoveByCamera = false;
            isCanTouch = false;
            isUpdateBody = false;

            // Kills the bob loops and leaves the body at rest pose; the wave sprite stays visible.
            bodyGO.transform.DOKill(false);
            bodyGO.transform.localEulerAngles = new Vector3(0f, 0f, -5f);
            bodyGO.transform.localPosition = new Vector3(0f, 0.98f, 0f);

            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Expects a prior successful onPause, which killed the bob loops; otherwise new loops would
    /// run on top of the existing ones.
    /// </summary>
    public bool onResume()
    {
        isMoveByCamera = true;
        isCanTouch = true;
        isUpdateBody = true;
        bodyGO.GetComponent<BoxCollider2D>().enabled = true;
        body.GetComponent<PolygonCollider2D>().enabled = true;
        setWave(true);
        bodyGO.transform.localEulerAngles = new Vector3(0f, 0f, -5f);
        bodyGO.transform.DOLocalRotate(new Vector3(0f, 0f, 5f), 2.3f).SetEase(Ease.InOutQuad).SetLoops(-1, LoopType.Yoyo);
        bodyGO.transform.localPosition = new Vector3(0f, 0.98f, 0f);
        bodyGO.transform.DOLocalMoveY(0.1f, 0.6f).SetRelative().SetEase(Ease.InOutQuad).SetLoops(-1, LoopType.Yoyo);

        return true;
    }

    public bool IsSuccess()
    {
        return isSuccess;
    }
}
