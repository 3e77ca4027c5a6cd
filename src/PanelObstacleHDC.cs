/*
 * An erasable obstacle sprite that the player wipes away by dragging. A touch-down on the paint
 * layer records a starting texel. While isPaint is set, Update turns the pointer into a texel each
 * frame, and setColorHand lowers alpha along the segment from the previous texel. Touch-up counts
 * the texels whose alpha is below 1 and destroys the object once they reach 92%. init must run
 * before any touch, because it caches the texture, its size and the ship. shake wiggles the
 * obstacle and walks the hint hand along the waypoints collected in Start.
 */
using UnityEngine;
using DG.Tweening;
using System;
using HDC;

public class PanelObstacleHDC : MonoBehaviour
{
		public GameObject[] handPos;//提示用手
		public GameObject hand;//提示手初始位置
		public GameObject obs;//障碍物

		private Vector2 touchPoint = Vector2.zero;
		private Vector2 touchEnd = Vector2.zero;
		private Vector2 touchStart = Vector2.zero;
		private Vector2 touchShip = Vector2.zero;
		public Color currentColor = new Color (1, 1, 1, 0);
		private Color[] orignColor;
		private string PaintLayerName = "paint";
		public float penWidth = 10;
		private int currentIndex = -1;
		public bool isPaint;
		private Vector2 currentOffset = new Vector2 (0, 0);
		private Texture2D currentTexture2D;
		private int texWidth;
		private int texHeight;
		private ShipHDC ship;
		private Vector3[] waypoints;
		/// <summary>
		/// Fraction of texels with alpha below 1 at the first paint touch. It is computed only
		/// while it is still 0, so a fully opaque texture is recounted on every touch.
		/// </summary>
		private double originPercent;
		void Start ()
		{
				PaintLayerName = Painter.PaintLayerName;
				// The waypoints keep the order of handPos, and the hint hand's path visits them in
				// that order.
				waypoints = new Vector3[handPos.Length];
				for (int i = 1; i <= handPos.Length; i++) {
						waypoints [i - 1] = handPos [i - 1].transform.localPosition;
				}
		}
		//初始化
		public void init (GameObject currentRealShip)
		{
				// Counter-rotates the obstacle by the map rotation angle.
				obs.transform.localEulerAngles = new Vector3 (0, 0, obs.transform.localEulerAngles.z - panelMapHDC.mapRoa);
				// Erasing writes straight into the sprite's texture. GetPixels and SetPixels need
				// that texture to be readable.
				currentTexture2D = obs.GetComponent<SpriteRenderer> ().sprite.texture;
				texWidth = currentTexture2D.width;
				texHeight = currentTexture2D.height;
				ship = currentRealShip.GetComponent<ShipHDC> ();
		}
		//销毁
		public void dispose ()
		{
				currentTexture2D = null;
				orignColor = null;
				handPos = null;
				waypoints = null;
				// Runs after the references are dropped, so the texture and arrays can be unloaded
				// if nothing else holds them.
				Resources.UnloadUnusedAssets ();
		}
		//抖动方法
		public void shake ()
		{
				// Passing true completes the running shake before killing it. Its final state is
				// the starting angle, so repeated shakes never leave the obstacle tilted.
				obs.transform.DOKill (true);
				// Rotates 10 degrees relative over 0.08 s. Four yoyo loops go out, back, out,
				// back, ending at the angle it started from.
				obs.transform.DOLocalRotate (new Vector3 (0f, 0f, 10), 0.08f, DG.Tweening.RotateMode.Fast).SetRelative (true).SetLoops (4, DG.Tweening.LoopType.Yoyo).OnComplete (delegate() {
						
				});
				if (hand != null) {
						hand.SetActive (true);
						hand.transform.DOKill ();
						// Resets the hand to the first waypoint. The path then takes 1 s, plays
						// twice, and the hand is hidden afterwards.
						hand.transform.localPosition = waypoints [0];
						hand.transform.DOLocalPath (waypoints, 1, DG.Tweening.PathType.Linear, DG.Tweening.PathMode.Full3D, 10).SetLoops (2, DG.Tweening.LoopType.Restart).OnComplete (delegate() {
								hand.SetActive (false);
						});
				}
		}
		//点击
		void onTouchClick (tk2dUIItem item)
		{
				HDC.AudioManagerScript.getInstance ().playPaint (false);
		}
		//点击下移动
		void onTouchDown (tk2dUIItem item)
		{
				HDC.AudioManagerScript.getInstance ().playPaint (true);
				//记录下当前船的位置
				touchShip = Camera.main.ScreenToWorldPoint (Input.mousePosition);
				// Only items on the paint layer start erasing. The sound and the tap position are
				// recorded before this check.
				if (item.gameObject.layer != LayerMask.NameToLayer (PaintLayerName))
						return;
				RaycastHit hit;
				var ray = Camera.main.ScreenPointToRay (Input.mousePosition);
				// The 3D raycast hit point supplies the touched spot in world space.
				if (!Physics.Raycast (ray, out hit))
						return;
				orignColor = null;
				orignColor = currentTexture2D.GetPixels ();
				//记录一开始有多少不显示
				if (originPercent == 0) {
						double count = 0;
						for (int i = 1; i <= orignColor.Length; i++) {
								if (orignColor [i - 1].a < 1) {
										count++;
								}
						}
						originPercent = count / orignColor.Length;
				}
				Vector2 pointOnTransform = obs.transform.InverseTransformPoint (hit.point);//回去鼠标点击位置相对现物体的位置
				// Converts local units to texels at 100 per unit, with the local origin at the
				// texture centre. For example, texWidth 200 and local x 0.5 give 50 + 100 = 150.
				touchStart.x = (int)(pointOnTransform.x * 100 + texWidth / 2f);
				touchStart.y = (int)(pointOnTransform.y * 100 + texHeight / 2f);
				// Corrects for a pivot that is not centred. With width 200 and pivot.x 0, this
				// gives (1 - 0) * 200 = 200, then 200 / 2 = 100. So local x 0 maps to 0 + 100 -
				// 100 = texel 0. A centred pivot of 100 gives 0.
				currentOffset.x = (int)((1 - obs.GetComponent<SpriteRenderer> ().sprite.pivot.x / ((float)texWidth / 2)) * texWidth) / 2;
				currentOffset.y = (int)((1 - obs.GetComponent<SpriteRenderer> ().sprite.pivot.y / ((float)texHeight / 2)) * texHeight) / 2;
				//修正端点位置
				touchStart.x -= currentOffset.x;
				touchStart.y -= currentOffset.y;
				// Enables stroke drawing in Update.
				isPaint = true;
		}
		//修改sprite区域
		void onTouchUp (tk2dUIItem item)
		{
				HDC.AudioManagerScript.getInstance ().playPaint (false);
				Vector2 touchTempShip = Camera.main.ScreenToWorldPoint (Input.mousePosition);
				// Exact equality, so any pointer movement between press and release means no tap
				// reaches the ship.
				if (touchShip.Equals (touchTempShip)) {
						ship.onTouch (touchTempShip);
				}
				isPaint = false;
				// A zero start makes Update's next painting frame only seed the start point.
				touchStart = Vector2.zero;
				orignColor = currentTexture2D.GetPixels ();
				double pixCount = orignColor.Length;
				double currentOrigin = 0;
				//擦掉92%自动销毁
				if (null != orignColor) {
						for (int i = 1; i <= orignColor.Length; i++) {
								if (orignColor [i - 1].a < 1)
										currentOrigin++;
						}
						double restPixCount = currentOrigin / pixCount;
						// For example, 920 transparent texels out of 1000 gives 0.92, and the
						// obstacle is destroyed.
						if (restPixCount >= 0.92f) {
								orignColor = null;
								Destroy (gameObject);
						}
				}
				orignColor = null;
		}

		// Update is called once per frame
		void Update ()
		{
				if (isPaint) {
						touchPoint = Camera.main.ScreenToWorldPoint (Input.mousePosition);//记录当前鼠标点击位置
						Vector2 pointOnTransform = obs.transform.InverseTransformPoint (touchPoint);//回去鼠标点击位置相对现物体的位置
						touchEnd.x = (int)(pointOnTransform.x * 100 + texWidth / 2f);
						touchEnd.y = (int)(pointOnTransform.y * 100 + texHeight / 2f);
						//修正端点位置
						touchEnd.x -= currentOffset.x;
						touchEnd.y -= currentOffset.y;
						// Vector2.zero marks "no previous point". A real stroke point at texel
						// (0,0) is also treated as a seed.
						if (touchStart == Vector2.zero) {
								touchStart = touchEnd;
								return;
						}
						setColorHand (touchEnd, touchStart);
						touchStart = touchEnd;
				}
		}

		private void setColorHand (Vector2 from, Vector2 to)
		{
				bool isPix = false;
				var strokeWidth = penWidth;
				float distance = 0f;
				//贴图范围的半径
				float extend = strokeWidth + 1;
				// The bounding box of both ends is grown by penWidth + 1 and clamped to the
				// texture. With pen 10, from (50,60) to (80,70), this gives x 39..91 and y 49..81.
				int yStart = (int)Mathf.Clamp (Mathf.Min (from.y, to.y) - extend, 0, texHeight);
				int xStart = (int)Mathf.Clamp (Mathf.Min (from.x, to.x) - extend, 0, texWidth);
				int yEnd = (int)Mathf.Clamp (Mathf.Max (from.y, to.y) + extend, 0, texHeight);
				int xEnd = (int)Mathf.Clamp (Mathf.Max (from.x, to.x) + extend, 0, texWidth);
				var boundsWidth = xEnd - xStart;
				var boundsHeight = yEnd - yStart;
				//半径的平方
				float penRadiusSqr = strokeWidth * strokeWidth;
				//范围的平方
				float extendRadiusSqr = (strokeWidth + 1) * (strokeWidth + 1);

				//取出可影响区域内的所有像素
				Color[] pixels = currentTexture2D.GetPixels (xStart, yStart, boundsWidth, boundsHeight, 0);
				Vector2 offset = new Vector2 (xStart, yStart);
				for (int y = 0; y < boundsHeight; ++y) {
						for (int x = 0; x < boundsWidth; ++x) {
								Vector2 point = new Vector2 (x, y) + offset;
								//当前像素相对于notepad的坐标
								Vector2 pixelCenter = point + new Vector2 (0.5f, 0.5f);
								//判断是否在线段范围内，超出部分的像素不处理
								Vector2 dirtScreenPoint = Mathfx.NearestPointStrict (from, to, pixelCenter);
								distance = Vector2.Distance (pixelCenter, dirtScreenPoint);
								float distSqr = (pixelCenter - dirtScreenPoint).sqrMagnitude;
								if (distSqr < extendRadiusSqr) {
										//计算当前像素受影响的程度
										distSqr = Mathfx.GaussFalloff (distance, strokeWidth) * 100;
										if (distSqr > 0) {
												// Texels that are already transparent are left as
												// they are and do not set isPix.
												if (pixels [y * boundsWidth + x].a == 0) {
														pixels [y * boundsWidth + x].a = 0;
												} else {
														pixels [y * boundsWidth + x].a = Mathf.Lerp (pixels [y * boundsWidth + x].a, 0, distSqr);
														isPix = true;
												}
										}
								}
						}
				}
				//写回pixels到贴图
				if (isPix) {
						currentTexture2D.SetPixels (xStart, yStart, boundsWidth, boundsHeight, pixels, 0);
						currentTexture2D.Apply ();
				}
				pixels = null;
		}
}
