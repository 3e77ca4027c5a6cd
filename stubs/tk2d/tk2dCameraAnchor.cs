// Stand-in for 2D Toolkit's tk2dCameraAnchor: places its object at an anchor point of a camera's
// orthographic view.
using UnityEngine;

public class tk2dCameraAnchor : MonoBehaviour
{
    public enum Anchor
    {
        UpperLeft,
        UpperCenter,
        UpperRight,
        MiddleLeft,
        MiddleCenter,
        MiddleRight,
        LowerLeft,
        LowerCenter,
        LowerRight,
    }

    // Set by the host: the anchor point and an offset from it in world units.
    public Anchor AnchorPoint = Anchor.MiddleCenter;
    public Vector2 offset;
    public Camera anchorCamera;

    // The camera whose view is used; Camera.main when none is set.
    public Camera AnchorCamera
    {
        get { return anchorCamera != null ? anchorCamera : Camera.main; }
        set { anchorCamera = value; }
    }

    public void ForceUpdateTransform()
    {
        Camera camera = AnchorCamera;
        if (camera == null)
        {
            return;
        }
        float halfHeight = camera.orthographicSize;
        float halfWidth = halfHeight * Screen.width / Screen.height;
        int column = (int)AnchorPoint % 3;
        int row = (int)AnchorPoint / 3;
        Vector3 centre = camera.transform.position;
        float x = centre.x + (column - 1) * halfWidth + offset.x;
        float y = centre.y + (1 - row) * halfHeight + offset.y;
        transform.position = new Vector3(x, y, transform.position.z);
    }
}
