// Stand-in for 2D Toolkit's tk2dButton: a click over its collider sends messageName to targetObject.
using UnityEngine;

public class tk2dButton : MonoBehaviour
{
    // Set by the host.
    public GameObject targetObject;
    public string messageName = "";
    public string buttonDownSprite = "";

    void Awake()
    {
        tk2dUIManager.Ensure();
    }

    internal void Click()
    {
        if (targetObject != null && !string.IsNullOrEmpty(messageName))
        {
            targetObject.SendMessage(messageName);
        }
    }
}
