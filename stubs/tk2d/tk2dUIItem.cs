// Stand-in for 2D Toolkit's tk2dUIItem: pointer down, up and click over its collider raise events
// and send messages, with the item, to a target.
using UnityEngine;

public class tk2dUIItem : MonoBehaviour
{
    // Set by the host: where the messages go and their method names (empty sends nothing).
    public GameObject sendMessageTarget;
    public string SendMessageOnDownMethodName = "";
    public string SendMessageOnUpMethodName = "";
    public string SendMessageOnClickMethodName = "";

    public event System.Action<tk2dUIItem> OnDownUIItem;
    public event System.Action<tk2dUIItem> OnUpUIItem;
    public event System.Action<tk2dUIItem> OnClickUIItem;

    void Awake()
    {
        tk2dUIManager.Ensure();
    }

    internal void Down()
    {
        if (OnDownUIItem != null)
        {
            OnDownUIItem(this);
        }
        Send(SendMessageOnDownMethodName);
    }

    internal void Up()
    {
        if (OnUpUIItem != null)
        {
            OnUpUIItem(this);
        }
        Send(SendMessageOnUpMethodName);
    }

    internal void Click()
    {
        if (OnClickUIItem != null)
        {
            OnClickUIItem(this);
        }
        Send(SendMessageOnClickMethodName);
    }

    private void Send(string method)
    {
        if (sendMessageTarget != null && !string.IsNullOrEmpty(method))
        {
            sendMessageTarget.SendMessage(method, this);
        }
    }
}
