// TKC's home level.
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// Uses Obj rather than Level, so the camera keeps its position and its children.
    /// </summary>
    public static void TkcHome()
    {
        GameObject root = Obj("PanelHomeTKC");
        PanelHomeTKC home = root.AddComponent<PanelHomeTKC>();
        home.bg = Sprite("bg", root.transform, 0, 0, 1);
        home.buttonStart = Button("buttonStart", root.transform, 0, -2.5f, root, "onStart");
        // The video player is built with no parent at z -1, marked as a prefab and handed to the
        // panel, with a videoLength of 2.
        GameObject video = Obj("videoControl", null, 0, 0, -1);
        video.AddComponent<MeshRenderer>();
        video.AddComponent<MediaPlayerCtrl>().videoLength = 2;
        Host.MarkPrefab(video);
        home.videoControlInstantiate = video;
        home.panelExitInstantiate = ExitPanel();
        home.buttonIcon = Button("buttonIcon", root.transform, -5, -3.2f, root, "showIconAD");
        // The icon button's picture is a SpriteRenderer on a child, not a tk2dSprite.
        Obj("sprite", home.buttonIcon.transform).AddComponent<SpriteRenderer>();
        home.buttonParent = Button("buttonParent", root.transform, -5, 3.2f, root, "showParentsCenter");
        home.buttonOma = Button("buttonOma", root.transform, 5, 3.2f, root, "showGameCenter");
        home.buttonApps = Button("buttonApps", root.transform, 5, -3.2f, root, "showGameRecommend");
    }
}
