/*
 * Lets the player paint onto the textures of child sprites in the paint layer. init records each
 * such sprite's size, pivot and original pixels in targets. In Update, a press raycasts to pick a
 * target and turns the hit into texel coordinates. Each frame while the button is held, a segment
 * is drawn from the previous texel to the current one through setColorHand, and the release clears
 * the stroke and calls saveTex. The press sets currentIndex, currentTexture2D, pixelsOrigin,
 * currentOffset and touchStart, which every later frame of the stroke reads; presses are ignored
 * until setPaint(true).
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using DG.Tweening;

/// <summary>
/// Painter
/// </summary>
public class Painter : MonoBehaviour {
    
    public static string PaintLayerName = "paint" ;
    /// <summary>
    /// Together with gameObjectName this names the folder
    /// persistentDataPath/gameName/gameObjectName that init creates.
    /// </summary>
    public string gameName = "ppc" ;
    public string gameObjectName = "car1" ;
    public Color currentColor ;
    public bool isEraser ;
    public bool isAlpha ;
    /// <summary>
    /// Brush radius in texels; setColorHand also tests one texel beyond it.
    /// </summary>
    public float penWidth =18.0f ;
    /// <summary>
    /// One entry per paint-layer sprite found by init; currentIndex is a position in this list.
    /// </summary>
    List<ItemData> targets = new List<ItemData> ();
    
    private Vector2 touchPoint = Vector2.zero;
    private Vector2 touchEnd = Vector2.zero;
    private Vector2 touchStart = Vector2.zero;
    /// <summary>
    /// Texel shift from coordinates measured off the sprite's center onto its pivot; a worked
    /// example is in Update.
    /// </summary>
    private Vector2 currentOffset = new Vector2(0, 0);

    private Color tran =new Color(1,1,1,0);

    private int currentIndex = -1;

    private int currentCheckIndex=0;

    /// <summary>
    /// Row-major, texWidth texels per row; the eraser blends back toward these.
    /// </summary>
    private Color[] pixelsOrigin;
    private int texWidth;

    private int texHeight;

    /// <summary>
    /// True from a press on a paint-layer collider until release; the per-frame drawing block runs
    /// only while it is set.
    /// </summary>
    private bool isHand;

    private Texture2D currentTexture2D;


    private GameObject currentGameObject;

    private string partName = "xx";

    private bool isPaint;

    void Start(){
        init();
    }




    private void init() {
        // The true argument includes inactive children, and the result also contains this object's
        // own transform.
        Transform[] all = GetComponentsInChildren<Transform>(true);
        foreach (Transform item in all) {
            if (item.gameObject.layer == LayerMask.NameToLayer(PaintLayerName)) {
                ItemData itemData = new ItemData ();
                targets.Add (itemData);
                // Each match needs a SpriteRenderer with a sprite, or this GetComponent chain
                // throws NullReferenceException.
                itemData.Width = item.gameObject.GetComponent<SpriteRenderer>().sprite.texture.width;
                itemData.Height = item.gameObject.GetComponent<SpriteRenderer>().sprite.texture.height;
                // GetPixels returns a new array, so OrignColor keeps the starting pixels while
                // Current, the texture itself, gets painted.
                itemData.OrignColor = item.gameObject.GetComponent<SpriteRenderer>().sprite.texture.GetPixels();
                itemData.Current = item.gameObject.GetComponent<SpriteRenderer>().sprite.texture;
                itemData.Gameobject = item.gameObject;
                itemData.PartName = item.gameObject.name;
                // Sprite.pivot is in texels from the bottom-left corner; Update uses it to compute
                // currentOffset.
                itemData.PivotV2 = item.gameObject.GetComponent<SpriteRenderer>().sprite.pivot;
                //路径
                string finalPath = Application.persistentDataPath + @"/" + gameName + "/" + gameObjectName;
                string finalPng = finalPath + @"/" + item.gameObject.name + @".png";

                //是否创建路径
                Directory.CreateDirectory(finalPath);
                //读取
                if (File.Exists(finalPng)) {
                }
            }
        }
    }

    /// <summary>
    /// 上色管理
    /// </summary>
    void Update() {

        // While an ad is shown or painting is off, presses are ignored, so no stroke starts; only
        // the release of a stroke already under way is still taken.
        if ((ADControl.getInstance().IsShow == true || !isPaint) && !(isHand && Input.GetMouseButtonUp(0))) return;

        // A press must hit a 3D collider in the paint layer; otherwise Update returns at once.
        if (Input.GetMouseButtonDown(0)) {
            RaycastHit hit;
            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit)) {
            } else {
                return;
            }

            if (hit.collider.gameObject.layer != LayerMask.NameToLayer(PaintLayerName)) {
                return;
            }

            //记录当前碰撞的目标
            currentGameObject = hit.collider.gameObject;
            // Gives the local hit position in world units; the lines below scale it by 100 texels
            // per unit and move the origin from the center to the bottom-left.
            Vector2 point = currentGameObject.transform.InverseTransformPoint(hit.point);
           
            currentTexture2D = currentGameObject.GetComponent<SpriteRenderer>().sprite.texture;
            texWidth = currentTexture2D.width;
            texHeight = currentTexture2D.height;

            // The first target whose GameObject equals the hit object is used.
            for (int i = 0; i <=targets.Count -1; i++) {
                if (targets[i].Gameobject.Equals(currentGameObject)) {
                    currentIndex = i;
                    break;
                }
            }
            // Example: on a 200×100 texture, local point (0.3, 0.2) gives (30 + 100, 20 + 50) =
            // (130, 70).
            touchStart.x = (int)(point.x * 100 + texWidth /2f);
			touchStart.y = (int)(point.y * 100 + texHeight /2f);
            pixelsOrigin =targets[currentIndex].OrignColor;

            // A centered pivot (100, 50) gives offset (1 - 100/100)·200/2 = 0. A bottom-left pivot
            // (0, 0) gives 200/2 = 100 and 100/2 = 50, so the touch becomes (30, 20), which is 0.3
            // and 0.2 units from the corner.
            currentOffset.x = (int)((1- targets[currentIndex].PivotV2.x/(texWidth /2f))*texWidth)/2;
            currentOffset.y = (int)((1- targets[currentIndex].PivotV2.y /(texHeight /2f))*texHeight)/2;
            touchStart.x -=currentOffset.x;
            touchStart.y -=currentOffset.y;

            isHand = true;
            if (Exchange.GT == GAMETYPE.HDC)
            {
                HDC.AudioManagerScript.getInstance().playPaint(true);
            }
            else if (Exchange.GT == GAMETYPE.TKC)
            {
                TKC.AudioManagerScript.getInstance().playPaint(true);
            }
        }



		if (Input.GetMouseButtonUp (0))
        {
			
			// Zeroing touchStart marks that no previous point exists. Setting isHand false keeps
			// the drawing block below from running this frame, where it would dereference the
			// currentGameObject just set to null.
			touchStart=Vector2.zero;
			isHand=false;
			currentTexture2D=null;
			currentGameObject=null;
            pixelsOrigin = null;
			saveTex();
            if (Exchange.GT == GAMETYPE.HDC)
            {
                HDC.AudioManagerScript.getInstance().playPaint(false);
            }
            else if (Exchange.GT == GAMETYPE.TKC)
            {
                TKC.AudioManagerScript.getInstance().playPaint(false);
            }
        }




        if (isHand) {

            touchPoint =Camera.main.ScreenToWorldPoint(Input.mousePosition );
            Vector2 sPoint =currentGameObject.transform.InverseTransformPoint(touchPoint);
            touchEnd.x =(int) ( sPoint.x * 100 +texWidth  /2f);
			touchEnd.y =(int) ( sPoint.y * 100 +texHeight  /2f);
            //偏移
            touchEnd.x -= currentOffset.x;
            touchEnd.y -= currentOffset.y;
			// A zero start means no earlier sample, so this sample only becomes the anchor; a real
			// texel at (0, 0) is handled the same way.
			if(touchStart==Vector2.zero){
				touchStart=touchEnd;
				return;
			}
			// Drawing from the previous sample to this one leaves a continuous line when the
			// pointer moves fast.
			setColorHand(touchEnd, touchStart);
			touchStart=touchEnd;
		}
    }

    private void setColorHand(Vector2 from, Vector2 to) {
        bool hasChanged = false;
        float radius = penWidth;
        float distance = 0.0f;
        float testRadius = radius + 1;
        // Only the segment's bounding box, grown by radius + 1 and clamped to the texture, is
        // read. Example: from (50, 50) to (60, 40) with penWidth 18 gives x 31..79 and y 21..69, a
        // 48×48 block.
        int minY = (int)Mathf.Clamp(Mathf.Min(from.y, to.y) - testRadius, 0, texHeight);
        int minX = (int)Mathf.Clamp(Mathf.Min(from.x, to.x) - testRadius, 0, texWidth);
        int maxY = (int)Mathf.Clamp(Mathf.Max(from.y, to.y) + testRadius, 0, texHeight);
        int maxX = (int)Mathf.Clamp(Mathf.Max(from.x, to.x) + testRadius, 0, texWidth);
        int lengthX = maxX - minX;
        int lengthY = maxY - minY;
        float radiusSqr = radius * radius;
        float testRadiusSqr = (radius + 1) * (radius + 1);
        Color[] pixels = currentTexture2D.GetPixels(minX, minY, lengthX, lengthY, 0);
        Vector2 offset = new Vector2(minX, minY);
 
        for (int y = 0; y < lengthY; y++) {
            for (int x = 0; x < lengthX; x++) {
                Vector2 point = new Vector2(x, y) + offset;
                Vector2 pixelPoint = point + new Vector2 (0.5f, 0.5f);
                Vector2 nearest = Mathfx.NearestPointStrict(from, to, pixelPoint);
                distance = Vector2.Distance(pixelPoint, nearest);
                float distSqr = (pixelPoint - nearest).sqrMagnitude;
                // Only texels within radius + 1 of the segment pass, and distSqr is then reused as
                // the blend weight.
                if (distSqr < testRadiusSqr) {
                    // The Gaussian weight is scaled by 100, and Color.Lerp and Mathf.Lerp clamp t
                    // to [0, 1], so any weight of 0.01 or more applies fully, while a weight of
                    // 0.004 blends 40%.
                    distSqr = Mathfx.GaussFalloff(distance, radius) * 100;
                    if (distSqr > 0) {
						if(isEraser){
							// pixels is indexed within the block, while pixelsOrigin covers the
							// whole texture row by row, so the block offsets are added back.
							pixels[y * lengthX + x] = Color.Lerp(pixels[y * lengthX + x],pixelsOrigin[(y+minY) * texWidth + minX + x],distSqr);
							hasChanged = true;
						}//alpha
						else if(isAlpha){
							// Alpha mode fades alpha toward zero; texels that are already
							// transparent stay at zero.
							if(pixels[y * lengthX + x].a==0){
								pixels[y * lengthX + x].a=0;
								hasChanged = true;
							}else{
								pixels[y * lengthX + x].a = Mathf.Lerp(pixels[y * lengthX + x].a,0,distSqr);
								hasChanged = true;
							}

						}
						else{
						if (pixels[y * lengthX + x].a == 1) {
							pixels[y * lengthX + x] = Color.Lerp(pixels[y * lengthX + x],currentColor,distSqr);
							hasChanged = true;
						}else {
							// Partly transparent texels take the pen's RGB but keep their own
							// alpha, so transparent areas stay transparent.
							float tempA=pixels[y * lengthX + x].a;
							pixels[y * lengthX + x] = Color.Lerp(pixels[y * lengthX + x],currentColor,distSqr);
							pixels[y * lengthX + x].a =tempA;
							hasChanged = true;

						}
						}
					}
                }
                
            }
        }

        // SetPixels and Apply run only when a texel changed; Apply uploads the texture, so a
        // segment that changes nothing costs no upload.
        if (hasChanged) {
            currentTexture2D.SetPixels(minX, minY, lengthX, lengthY, pixels, 0);
            currentTexture2D.Apply();
            //设置当前目标被上色
            targets[currentIndex].IsChangeColor = true;
        }
        pixels = null;
    }

	/// <param name="index">-1全部</param>
    private void saveTex(int index =-1) {
        string finalPath = Application.persistentDataPath + @"/ppc";
        //创建路径
        Directory.CreateDirectory( finalPath);

        // Only index -1 clears the IsChangeColor flags; any other index just creates the folder
        // and unloads unused assets.
        if (index == -1) {
            for (int i = 0; i <= targets.Count - 1; i++) {

                if (targets[i].IsChangeColor == true) {
                    //重置为false
                    targets[i].IsChangeColor = false;
                }
            }
        }
        Resources.UnloadUnusedAssets();
    }
	
	/// <summary>
	/// Coroutine that yields each frame until the request is done, then loads the file into the
	/// sprite's own texture when there is no error; the URL prefix is set only for Android and the
	/// Windows editor.
	/// </summary>
	private IEnumerator LoadSavePng(string fileName, SpriteRenderer sr) {

        string filePath = string.Empty;

        if (UnityEngine.Application.platform == RuntimePlatform.Android) {
            filePath = "file://"+fileName;
        }
        if (UnityEngine.Application.platform == RuntimePlatform.WindowsEditor) {
            filePath = "file:///"+fileName;
        }
        if (File.Exists(fileName)) {
            WWW wwwMode = new WWW(filePath);
            while(!wwwMode.isDone){
                yield return null;
            }
            if (wwwMode.error == null)
            {
                    
                wwwMode.LoadImageIntoTexture(sr.sprite.texture);
                
			}
        }
        Resources.UnloadUnusedAssets();
    }


    public void setPenColor(Color pen) {
        this.currentColor = pen;
    }





    public void setPaint(bool isPaint) {
        this.isPaint = isPaint;
    }

    /// <summary>
    /// Removes each target's colliders and data, then sets targets to null and destroys this
    /// component, so no other method may run on it afterwards.
    /// </summary>
    public void destroy() {
        pixelsOrigin = null;
        for (int i = 0; i <= targets.Count - 1; i++) {
            Destroy(targets[i].Gameobject.GetComponent<AlphaMeshCollider>());
            Destroy(targets[i].Gameobject.GetComponent<MeshCollider>());
            targets[i].destroy();
            targets[i] = null;
        }
        targets.Clear();
        targets = null;
        Destroy(this);
    }
}
