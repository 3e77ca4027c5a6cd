/*
 * Mirrors this object's mesh horizontally in texture space once at start, replacing each UV u with
 * 1 − u.
 */
using UnityEngine;


public class SphereMirror : MonoBehaviour
{
    Vector2[] uvs ;

	// Use this for initialization
	void Start ()
    {
        uvs = transform.GetComponent<MeshFilter>().mesh.uv;

        for (int i = 0; i < uvs.Length; i++)
        {
            uvs[i] = new Vector2(1.0f - uvs[i].x,uvs[i].y);
        }

        transform.GetComponent<MeshFilter>().mesh.uv = uvs;
	}

	// Update is called once per frame
	void Update ()
    {
	
	}
}
