// Stand-in for 2D Toolkit's tk2dCamera: marks the object that holds the game's Camera.
using UnityEngine;

public class tk2dCamera : MonoBehaviour
{
}
