// Stand-in for 2D Toolkit's tk2dUIManager: finds the tk2dUIItem or tk2dButton under the pointer
// through the engine's raycast, so the nearest collider (the lock screen too) takes the click.
using UnityEngine;

/// <summary>
/// Only the left mouse button is read, through one raycast from Camera.main with no layer mask. 2D
/// Toolkit's manager also handles touches and casts from its own UI cameras.
/// </summary>
public class tk2dUIManager : MonoBehaviour
{
    private static tk2dUIManager instance;

    private tk2dUIItem pressedItem;
    private tk2dButton pressedButton;

    internal static void Ensure()
    {
        if (instance == null)
        {
            GameObject go = new GameObject("tk2dUIManager");
            DontDestroyOnLoad(go);
            instance = go.AddComponent<tk2dUIManager>();
        }
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            GameObject hit = HitObject();
            pressedItem = Live(hit != null ? hit.GetComponent<tk2dUIItem>() : null);
            pressedButton = Live(hit != null ? hit.GetComponent<tk2dButton>() : null);
            if (pressedItem != null)
            {
                pressedItem.Down();
            }
        }
        if (Input.GetMouseButtonUp(0))
        {
            GameObject hit = HitObject();
            tk2dUIItem item = pressedItem;
            tk2dButton button = pressedButton;
            pressedItem = null;
            pressedButton = null;
            if (item != null)
            {
                item.Up();
                if (hit != null && Live(hit.GetComponent<tk2dUIItem>()) == item)
                {
                    item.Click();
                }
            }
            if (button != null && hit != null && Live(hit.GetComponent<tk2dButton>()) == button)
            {
                button.Click();
            }
        }
    }

    private static GameObject HitObject()
    {
        Camera camera = Camera.main;
        RaycastHit hit;
        if (camera == null || !Physics.Raycast(camera.ScreenPointToRay(Input.mousePosition), out hit))
        {
            return null;
        }
        return hit.collider.gameObject;
    }

    // The component when it is enabled on an active object, else null.
    private static T Live<T>(T component) where T : MonoBehaviour
    {
        if (component == null || !component.enabled || !component.gameObject.activeInHierarchy)
        {
            return null;
        }
        return component;
    }
}
