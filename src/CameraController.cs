/*
 * Follows a target each frame, easing the camera toward a point one unit right of it at a fixed
 * depth of -15.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    public Transform target;

    private float trackingSpeed = 2f;

    void Start()
    {
        if(target == null)
        {
            target = GameObject.Find("Character").transform;
        }
    }

    void Update()
    {
        Vector3 targetPos = target.position;
        targetPos.y = target.position.y;
        targetPos.z = -15f;
        targetPos.x = target.position.x + 1;
        targetPos.y = target.position.y;

        // The Lerp factor is 6 × deltaTime, so at 60 fps the camera closes about a tenth of the
        // remaining gap each frame.
        transform.position = Vector3.Lerp(transform.position,targetPos,trackingSpeed * 3f * Time.deltaTime);
    }
}
