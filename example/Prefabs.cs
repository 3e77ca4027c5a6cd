// Prefabs the levels share: the exit, loading and success panels, built as their prefabs would hold them.
using UnityEngine;

public static partial class Scenes
{
    /// <summary>A tappable object: a collider and a tk2dUIItem whose click sends method to target.</summary>
    public static GameObject Button(string name, Transform parent, float x, float y, GameObject target, string method, float z = -0.1f)
    {
        // The 1 x 1 x 0.1 box is centred on the object. z defaults to -0.1, just in front of
        // sprites at 0.
        GameObject go = Obj(name, parent, x, y, z);
        go.AddComponent<BoxCollider>().size = new Vector3(1, 1, 0.1f);
        tk2dUIItem item = go.AddComponent<tk2dUIItem>();
        item.sendMessageTarget = target;
        // Only the click is wired here; callers add down or up methods themselves, as HdcMap and
        // Obstacle do.
        item.SendMessageOnClickMethodName = method;
        return go;
    }

    public static GameObject Sprite(string name, Transform parent, float x = 0, float y = 0, float z = 0, string sprite = "")
    {
        GameObject go = Obj(name, parent, x, y, z);
        go.AddComponent<MeshRenderer>();
        // The name goes straight to SetSprite; among these levels only the map's trees pass one.
        go.AddComponent<tk2dSprite>().SetSprite(sprite);
        return go;
    }

    public static GameObject ExitPanel()
    {
        // The shared panels all sit at z -2, in front of level objects, and are built unparented
        // as prefabs.
        GameObject root = Obj("panelExit", null, 0, 0, -2);
        PanelExit panel = root.AddComponent<PanelExit>();
        panel.bg = Sprite("bg", root.transform);
        panel.pLeft = Obj("pLeft", root.transform, -2, -1.5f);
        panel.pTop = Obj("pTop", root.transform, 2, 1.5f);
        // Close and quit sit to either side of centre at y -2 and message the panel's own root.
        panel.buttonClose = Button("buttonClose", root.transform, -1, -2, root, "onButtonClose");
        panel.buttonQuit = Button("buttonQuit", root.transform, 1, -2, root, "onButtonQuit");
        Host.MarkPrefab(root);
        return root;
    }

    public static GameObject LoadingPanel()
    {
        GameObject root = Obj("panelLoading", null, 0, 0, -2);
        PanelLoading panel = root.AddComponent<PanelLoading>();
        panel.bg = Sprite("bg", root.transform);
        // Only the loading panel's background gets a camera anchor, left at its default settings.
        panel.bg.AddComponent<tk2dCameraAnchor>();
        panel.pLeft = Obj("pLeft", root.transform, -2, -1.5f);
        panel.pTop = Obj("pTop", root.transform, 2, 1.5f);
        Host.MarkPrefab(root);
        return root;
    }

    public static GameObject SuccessPanel()
    {
        GameObject root = Obj("panelSuccess", null, 0, 0, -2);
        PanelSuccess panel = root.AddComponent<PanelSuccess>();
        panel.anWolf = Sprite("anWolf", root.transform);
        panel.anStar = Sprite("anStar", root.transform);
        // Three stars one unit apart, with the title above them at y 2.
        panel.s1 = Sprite("s1", root.transform, -1, 1);
        panel.s2 = Sprite("s2", root.transform, 0, 1);
        panel.s3 = Sprite("s3", root.transform, 1, 1);
        panel.title = Sprite("title", root.transform, 0, 2);
        panel.role = Sprite("role", root.transform);
        // Retry and next are kept in no field; their clicks send onButton1 and onButton2 to the
        // panel.
        Button("buttonRetry", root.transform, -1, -2, root, "onButton1");
        Button("buttonNext", root.transform, 1, -2, root, "onButton2");
        Host.MarkPrefab(root);
        return root;
    }
}
