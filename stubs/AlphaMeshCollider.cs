// Stand-in for the AlphaMeshCollider plug-in: an empty component (src only destroys it).
using UnityEngine;

public class AlphaMeshCollider : MonoBehaviour
{
}
