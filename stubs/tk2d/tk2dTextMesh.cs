// Stand-in for 2D Toolkit's tk2dTextMesh: a text with a colour.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
    // Set by the host; public so that clones keep them.
    public string text = "";
    public Color textColor = Color.white;

    public Color color
    {
        get { return textColor; }
        set { textColor = value; }
    }
}
