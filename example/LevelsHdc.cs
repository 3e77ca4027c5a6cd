// HDC's levels: home, boat and map choice, and the first map.
// Layers: a boat's hull (root PolygonCollider2D) and the solids and rings it meets are on "hdc_water"; its
// body's trigger box meets the Default triggers (trees, rewards, key box, item, exit door).
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// Builds the HDC home level: a root holding PanelHomeHDC, a start button whose click sends
    /// onStart back to that root, and an exit panel built as a prefab and handed to the home panel.
    /// </summary>
    public static void HdcHome()
    {
        GameObject root = Level("PanelHomeHDC");
        PanelHomeHDC home = root.AddComponent<PanelHomeHDC>();
        home.buttonStart = Button("buttonStart", root.transform, 0, -1, root, "onStart");
        home.panelExitInstantiate = ExitPanel();
    }

    /// <summary>
    /// Builds the boat and map choice level by filling each PanelGameHDC field by hand. The boat
    /// buttons and color buttons are given a null target and an empty method, so the clicks set up
    /// for them here send nothing of their own.
    /// </summary>
    public static void HdcMap()
    {
        GameObject root = Level("PanelGameHDC");
        Transform t = root.transform;
        PanelGameHDC g = root.AddComponent<PanelGameHDC>();
        g.panelLoadingInstantiate = LoadingPanel();
        g.wave1 = Sprite("wave1", t, 0, -2.5f, 0.5f);
        g.wave2 = Sprite("wave2", t, 0, -2.8f, 0.5f);
        g.panelScroll = Obj("panelScroll", t, 0, -2);
        g.content = Obj("content", g.panelScroll.transform);
        g.panelSelectMap = Obj("panelSelectMap", t, 11, 0, -3);
        g.ships = new GameObject[2];
        // Runs once per boat and counts from 1 so the names match: i = 1 gives land1, ship1 and
        // map1, all stored at index 0.
        for (int i = 1; i <= g.ships.Length; i++)
        {
            g.ships[i - 1] = Button("land" + i, g.content.transform, 0, 0, null, "");
            // Replaces the box that Button centres on the origin at 1 x 1 with a 2.2 x 2 box. The
            // new box is raised 0.8 and set 0.2 toward the camera.
            g.ships[i - 1].GetComponent<BoxCollider>().center = new Vector3(0, 0.8f, -0.2f);
            g.ships[i - 1].GetComponent<BoxCollider>().size = new Vector3(2.2f, 2, 0.1f);
            // The boat hangs under its land button inside content, so it moves with the scroll
            // panel.
            Boat(i, g.ships[i - 1].transform);
            // Map buttons sit side by side at x = 3i - 4.5, which puts map1 at -1.5 and map2 at
            // 1.5.
            GameObject map = Button("map" + i, g.panelSelectMap.transform, 3 * i - 4.5f, 0, root, "onButtonMap");
            // Besides the click, pressing a map button also sends onButtonMapDown to the root.
            map.GetComponent<tk2dUIItem>().SendMessageOnDownMethodName = "onButtonMapDown";
            Sprite("lock", map.transform, 0.3f, 0.3f, -0.1f);
        }
        // Built inactive, and so is the selection marker below.
        g.selectMapBg = Hidden(Sprite("selectMapBg", t, 0, 0, -2.5f));
        g.selected = Hidden(Sprite("selected", t));
        g.down = Obj("down", t, 0, 0, -1);
        // Pins the color strip to the bottom centre of the screen with an offset of 0, 0.6.
        Anchor(g.down, tk2dCameraAnchor.Anchor.LowerCenter, 0, 0.6f);
        // Five colors, one button each, from color1 red to color5 white. The yellow is 1, 0.9, 0.
        Color[] colors = { Color.red, Color.green, Color.blue, new Color(1, 0.9f, 0), Color.white };
        g.buttonColor = new GameObject[colors.Length];
        for (int i = 0; i < colors.Length; i++)
        {
            g.buttonColor[i] = Button("color" + (i + 1), g.down.transform, 0, 0, null, "");
            // Button adds no sprite, so each color button gets its own tk2dSprite tinted with its
            // color.
            g.buttonColor[i].AddComponent<tk2dSprite>().color = colors[i];
        }
        g.buttonColorCurrent = Obj("colorCurrent", g.down.transform);
        // The outer arrows sit 4.8 to either side of the strip's centre and 0.5 up.
        g.buttonLL = Button("buttonLL", g.down.transform, -4.8f, 0.5f, root, "onButtonLeft");
        g.buttonRR = Button("buttonRR", g.down.transform, 4.8f, 0.5f, root, "onButtonRight");
        // These two arrows are tk2dButtons, not tk2dUIItems. They are pinned to the screen's side
        // edges, and the sign of the offset pulls each one 0.7 inward.
        g.buttonR = Arrow("buttonR", root, tk2dCameraAnchor.Anchor.MiddleRight, -0.7f, "onButtonR");
        g.buttonL = Arrow("buttonL", root, tk2dCameraAnchor.Anchor.MiddleLeft, 0.7f, "onButtonL");
        // The home button is kept in no field; only its message to the root is wired.
        Button("buttonHome", t, -5, 3.2f, root, "onButtonHome");
    }

    /// <summary>Boat n as hdc_map holds it ("shipN", ShipHDC off, painter parts, lock). For a test's
    /// ExchangeHDC.ship: Boat(n, null), kept with DontDestroyOnLoad.</summary>
    public static GameObject Boat(int n, Transform parent)
    {
        // With a null parent the boat is a top-level object, which is how a test's standalone boat
        // is built.
        GameObject go = Obj("ship" + n, parent);
        // Only the root goes on hdc_water, so the hull collider on it is the part that meets the
        // water solids and rings.
        go.layer = LayerMask.NameToLayer("hdc_water");
        ShipHDC ship = go.AddComponent<ShipHDC>();
        // ShipHDC and the hull both start disabled, so the boat sits still as a display until
        // something enables them.
        ship.enabled = false;
        // Matches the 0.4 local scale applied at the end.
        ship.shipScale = 0.4f;
        ship.body = go.AddComponent<Rigidbody2D>();
        PolygonCollider2D hull = go.AddComponent<PolygonCollider2D>();
        // A 4 x 1.2 rectangle from the waterline at y = 0 up to 1.2. Once the 0.4 scale applies,
        // that is 1.6 x 0.48 in world units.
        hull.points = new[] { new Vector2(-2, 0), new Vector2(2, 0), new Vector2(2, 1.2f), new Vector2(-2, 1.2f) };
        hull.enabled = false;
        // The body sits 0.98 up, near the top of the hull, and holds the paintable parts.
        ship.bodyGO = Obj("body", go.transform, 0, 0.98f);
        ship.wave = Sprite("wave", go.transform, 0, 0, 0.1f);
        ship.miniWave = Hidden(Sprite("miniWave", go.transform, 0, 0, 0.1f));
        // keyPos is kept in no field; it is a marker 3 above the waterline.
        Obj("keyPos", go.transform, 0, 3);
        // The spray animator is built and then hidden. Anim returns the animator, hence the
        // .gameObject.
        Hidden(Anim(Sprite("spray", go.transform), "spray").gameObject);
        Sprite("lock", go.transform, 0, 1.5f, -0.2f);
        // Two halves of the paint surface: i = 0 at x -1 and i = 1 at x 1. Each is 200 x 120
        // pixels, or 2 x 1.2 units at 100 pixels a unit, so together they span the hull's 4-unit
        // width.
        for (int i = 0; i < 2; i++)
        {
            GameObject part = Blank("part" + (i + 1), ship.bodyGO.transform, 2 * i - 1, 1.2f, 200, 120);
            part.layer = LayerMask.NameToLayer(Painter.PaintLayerName);
            // This 3D box matches the half's drawn 2 x 1.2 area, so 3D physics on the paint layer
            // can hit exactly that half.
            part.AddComponent<BoxCollider>().size = new Vector3(2, 1.2f, 0.1f);
        }
        go.AddComponent<Painter>();
        // Scaling comes last, so every offset above is in the boat's unscaled units.
        go.transform.localScale = new Vector3(0.4f, 0.4f, 1);
        return go;
    }

    public static void HdcPlay1()
    {
        // Level resets the shared camera before the first map is built.
        GameObject root = Level("panelMap");
        panelMapHDC p = root.AddComponent<panelMapHDC>();
        // A light blue: 0.3, 0.6, 0.9.
        p.waterColor = new Color(0.3f, 0.6f, 0.9f);
        p.panelExitInstantiate = ExitPanel();
        p.panelSuccessInstantiate = SuccessPanel();
        p.rewardInstantiate = RewardPrefab();
        // The map sprite sits at z 0.5, behind sprites at the default z 0, and every map object
        // below hangs under it.
        p.map = Sprite("map", root.transform, 0, 0, 0.5f);
        Transform map = p.map.transform;
        p.treeFather = Obj("trees", map);
        // Each vector packs one tree: x and y place it and z picks its sprite, so (3, 3, 2) gives
        // hdc_tree2 at 3, 3.
        foreach (Vector3 v in new[] { new Vector3(-3, -0.5f, 1), new Vector3(3, 3, 2), new Vector3(-7, 3, 1) })
        {
            // Each tree gets a 1 x 1.5 trigger box.
            Box2D(Sprite("tree", p.treeFather.transform, v.x, v.y, 0, "hdc_tree" + v.z), 1, 1.5f, true);
        }
        p.rewardFather = Obj("rewards", map);
        // Four empty rewardPos markers, kept only as children of rewardFather.
        foreach (Vector2 v in new[] { new Vector2(-5, -2), new Vector2(-3.5f, -2), new Vector2(3, 1), new Vector2(-2, 5) })
        {
            Obj("rewardPos", p.rewardFather.transform, v.x, v.y);
        }
        // This map has one portal, one lock and one obstacle, each built by its own helper at its
        // own place.
        p.portals = new[] { Portal(map) };
        p.locks = new[] { Lock(map, 6, -4) };
        p.obs = new[] { Obstacle(map, -5, -6) };
        p.items = Item1(map, 7, 0);
        // mapEnter1 at x -9.5 and mapEnter2 at x -7 lie on either side of doorEnter at x -8.5,
        // whose 0.4 x 2 solid is on hdc_water.
        p.mapEnter1 = Obj("mapEnter1", map, -9.5f, -2);
        p.mapEnter2 = Obj("mapEnter2", map, -7, -2);
        p.doorEnter = Solid(Obj("doorEnter", map, -8.5f, -2), 0.4f, 2);
        // Box2D returns doorOut itself, so dock becomes its child. doorOut gets a 1 x 1 trigger,
        // and dock gets a 0.6 x 0.6 solid on hdc_water.
        Solid(Obj("dock", Box2D(Obj("doorOut", map), 1, 1, true).transform), 0.6f, 0.6f);
        // keyNum matches the single key icon below.
        p.keyNum = 1;
        // The key icon hangs on the root rather than the map, at -5, 3.3 and z -1.
        p.keys = new[] { Sprite("key1", root.transform, -5, 3.3f, -1) };
        // Tinted grey.
        p.keys[0].GetComponent<tk2dSprite>().color = Color.gray;
        // A 40 x 40 tap area that sends onTouchMap. At z 1 it lies farther from the camera at z
        // -10 than buttons at their default z of -0.1.
        Button("touch", root.transform, 0, 0, root, "onTouchMap", 1).GetComponent<BoxCollider>().size = new Vector3(40, 40, 0.1f);
    }

    /// <summary>RewardHDC's prefab: its holder circle meets the body box, the "r" ring meets the hull.</summary>
    public static GameObject RewardPrefab()
    {
        // Built with no parent, as a prefab.
        GameObject go = Obj("rewardHDC");
        RewardHDC reward = go.AddComponent<RewardHDC>();
        // Circle sets isTrigger, so none of the reward's three circles pushes the boat.
        Circle(go, 0.6f);
        reward.reward = Sprite("reward", go.transform, 0, 0.3f, -0.1f);
        Circle(reward.reward, 0.3f);
        reward.wave = Sprite("wave", go.transform);
        // Circle returns the collider, so .gameObject is needed to reach the "r" sprite and move
        // it onto hdc_water.
        Circle(Sprite("r", reward.wave.transform), 0.3f).gameObject.layer = LayerMask.NameToLayer("hdc_water");
        Host.MarkPrefab(go);
        return go;
    }

    /// <summary>
    /// Builds the portal under the map; every position below is relative to the portal object.
    /// </summary>
    public static PortalHDC Portal(Transform map)
    {
        GameObject go = Obj("portal", map);
        PortalHDC portal = go.AddComponent<PortalHDC>();
        portal.arrow = Sprite("arrow", go.transform, 0, 0, -0.2f);
        // The key's wave at 2, 6 is a 1.2 x 0.8 trigger, and its child box, 0.3 higher, is a 0.6 x
        // 0.6 trigger.
        portal.wave = Box2D(Sprite("wave_key", go.transform, 2, 6), 1.2f, 0.8f, true);
        portal.box = Box2D(Sprite("box", portal.wave.transform, 0, 0.3f), 0.6f, 0.6f, true);
        // The key starts hidden, 0.5 above the wave.
        portal.key = Hidden(Sprite("key", go.transform, 2, 6.5f, -0.1f));
        // The In ring at 6, 6 and the Out ring at -6, 6 mirror each other. posIn and posOut each
        // lie 1.5 below their ring.
        portal.portalIn = Ring("In", go.transform, 6, 6);
        portal.portalOut = Ring("Out", go.transform, -6, 6);
        portal.posIn = Obj("posIn", go.transform, 6, 4.5f);
        portal.posOut = Obj("posOut", go.transform, -6, 4.5f);
        return portal;
    }

    public static LockHDC Lock(Transform map, float x, float y)
    {
        GameObject go = Obj("lock", map, x, y);
        // The layer is set before any collider is added, so both of the lock's boxes are on
        // hdc_water.
        go.layer = LayerMask.NameToLayer("hdc_water");
        LockHDC lk = go.AddComponent<LockHDC>();
        // GetComponent runs before the second box is added, so it returns the 2 x 2 trigger and
        // not the collision box.
        lk.boxTrigger = Box2D(go, 2, 2, true).GetComponent<BoxCollider2D>();
        lk.boxCollision = go.AddComponent<BoxCollider2D>();
        // The two posts stand 0.6 to either side of the centre, with the ropes 0.2 above and
        // below.
        lk.zhuang1 = Sprite("zhuang1", go.transform, -0.6f, 0);
        lk.zhuang2 = Sprite("zhuang2", go.transform, 0.6f, 0);
        lk.rope1 = Anim(Sprite("rope1", go.transform, 0, 0.2f, 0.1f), "rope").gameObject;
        lk.rope2 = Anim(Sprite("rope2", go.transform, 0, -0.2f, 0.1f), "rope").gameObject;
        lk.key = Sprite("key", go.transform, 0, 0, -0.1f);
        // The lock sprite, with its unlock clip, is built as a child of the key.
        Anim(Sprite("lock", lk.key.transform), "unlock");
        return lk;
    }

    /// <summary>A 0.6 x 0.6 rock (60 x 60 white pixels) that a drag wipes; its deep box also blocks portal arrows.</summary>
    public static PanelObstacleHDC Obstacle(Transform map, float x, float y)
    {
        GameObject go = Obj("obs", map, x, y);
        // On the Painter layer, like the boat's paintable parts.
        go.layer = LayerMask.NameToLayer(Painter.PaintLayerName);
        PanelObstacleHDC obs = go.AddComponent<PanelObstacleHDC>();
        // Deep along z (30, against 0.1 for buttons), so the box reaches far in front of and
        // behind the rock.
        go.AddComponent<BoxCollider>().size = new Vector3(0.6f, 0.6f, 30);
        tk2dUIItem item = go.AddComponent<tk2dUIItem>();
        // The UI item targets the obstacle itself, so press, release and click all reach
        // PanelObstacleHDC on the same object.
        item.sendMessageTarget = go;
        item.SendMessageOnDownMethodName = "onTouchDown";
        item.SendMessageOnUpMethodName = "onTouchUp";
        item.SendMessageOnClickMethodName = "onTouchClick";
        // A solid 0.6 x 0.6 2D box, the same size as the 3D one.
        Box2D(go, 0.6f, 0.6f, false);
        // 60 x 60 pixels at 100 a unit gives 0.6 units, the size of both boxes.
        obs.obs = Blank("obs", go.transform, 0, 0, 60, 60);
        obs.hand = Hidden(Sprite("hand", go.transform, 0, 0, -0.2f));
        // Hand markers at the rock's left and right edges, x -0.3 and 0.3.
        obs.handPos = new[] { Obj("handPos1", go.transform, -0.3f, 0, -0.2f), Obj("handPos2", go.transform, 0.3f, 0, -0.2f) };
        return obs;
    }

    /// <summary>MapItem1HDC: the shark's item trigger, its reborn spot, and the tappable animals.</summary>
    public static MapItem1HDC Item1(Transform map, float x, float y)
    {
        GameObject go = Obj("items", map, x, y);
        Transform t = go.transform;
        MapItem1HDC item = go.AddComponent<MapItem1HDC>();
        // A 1 x 1 trigger at the group's origin.
        item.shark_item = Box2D(Obj("item_shark", t), 1, 1, true);
        // The shark's clip has 16 frames with events on frames 9 and 14. The wave's clip has 6
        // frames and no events.
        item.shark = Hidden(Anim(Sprite("shark", t, 0, 0, -0.6f), "shark", 16, 9, 14).gameObject);
        item.shark_wave = Hidden(Anim(Sprite("shark_wave", t, 0, 0, -0.6f), "shark_wave", 6).gameObject);
        item.pipaos = new[] { Sprite("pipao", t, 0, 0.4f) };
        // One reborn spot, 3 below the origin.
        item.shark_rebornPos = new[] { Obj("reborn", t, 0, -3) };
        // Built with no parent and marked as a prefab, unlike the other children here.
        item.shipMaskInstantiate = Sprite("shipMask", null);
        Host.MarkPrefab(item.shipMaskInstantiate);
        item.monkey = Anim(Sprite("monkey", t, 1, 3), "monkey").gameObject;
        item.monkey_v = Hidden(Sprite("monkey_v", t, 1, 3, -0.1f));
        item.fox = Sprite("fox", t, -1, 3);
        // dishu and rabbits are empty groups whose children sit 0.8 apart along x.
        Transform dishu = Obj("dishu", t, 2, -1.5f).transform;
        Transform rabbits = Obj("rabbits", t, -2, 1.5f).transform;
        // The clicks send onDishu1, onDishu2 and onDishu3 to the items object.
        item.dishu1 = Tap("dishu1", dishu, 0, go, "dishu");
        item.dishu2 = Tap("dishu2", dishu, 0.8f, go, "dishu");
        item.dishu3 = Tap("dishu3", dishu, 1.6f, go, "dishu");
        // The rabbits get two clips, rabbitMap1 and rabbitMap2, and the first is the default.
        item.rabbit1 = Tap("rabbit1", rabbits, 0, go, "rabbitMap1,rabbitMap2");
        item.rabbit2 = Tap("rabbit2", rabbits, 0.8f, go, "rabbitMap1,rabbitMap2");
        return item;
    }

    /// <summary>The level's root. The camera lives across levels here, not in each scene: it starts at 0 0
    /// and sheds the panels the last level hung on it (success, exit), as a scene's own camera would.</summary>
    private static GameObject Level(string name)
    {
        // Puts the shared camera back at 0, 0, -10, wherever the last level moved it.
        Camera.main.transform.position = new Vector3(0, 0, -10);
        // Destroy is deferred to the end of the frame, so walking the children while destroying
        // them skips none.
        foreach (Transform child in Camera.main.transform)
        {
            // Children tagged locker survive every level change.
            if (child.gameObject.tag != "locker")
            {
                Object.Destroy(child.gameObject);
            }
        }
        // A new top-level object named after the panel.
        return Obj(name);
    }

    /// <summary>
    /// Deactivates the object and returns it, so the call can wrap a builder call inline.
    /// </summary>
    private static GameObject Hidden(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    /// <summary>An animated sprite button whose click sends "onName" (rabbit1: onRabbit1) to target.</summary>
    private static GameObject Tap(string name, Transform parent, float x, GameObject target, string clips)
    {
        // The method is "on" plus the name with its first letter raised, so dishu2 gives onDishu2.
        // An empty name would throw at name[0].
        GameObject go = Button(name, parent, x, 0, target, "on" + char.ToUpper(name[0]) + name.Substring(1));
        // Button adds no sprite, so one is added before the animator.
        go.AddComponent<tk2dSprite>();
        // Anim returns the animator on the same object, hence the .gameObject.
        return Anim(go, clips).gameObject;
    }

    private static GameObject Arrow(string name, GameObject target, tk2dCameraAnchor.Anchor at, float dx, string method)
    {
        // A sprite at z -0.1 under the target, so the arrow is a child of the root it messages.
        GameObject go = Sprite(name, target.transform, 0, 0, -0.1f);
        go.AddComponent<BoxCollider>().size = new Vector3(1, 1, 0.1f);
        // A tk2dButton rather than a tk2dUIItem: messageName is sent to targetObject.
        tk2dButton button = go.AddComponent<tk2dButton>();
        button.targetObject = target;
        button.messageName = method;
        Anchor(go, at, dx, 0);
        return go;
    }

    private static void Anchor(GameObject go, tk2dCameraAnchor.Anchor at, float dx, float dy)
    {
        tk2dCameraAnchor anchor = go.AddComponent<tk2dCameraAnchor>();
        anchor.AnchorPoint = at;
        anchor.offset = new Vector2(dx, dy);
    }

    /// <summary>An animator with clips (comma-separated names) of blank frames; the first is its default.</summary>
    private static tk2dSpriteAnimator Anim(GameObject go, string names, int frames = 4, params int[] events)
    {
        tk2dSpriteAnimator anim = go.AddComponent<tk2dSpriteAnimator>();
        // Every name gets its own clip with the same frame count and event frames. For example,
        // "spray" with the default 4 frames gets frames named spray0 to spray3.
        foreach (string name in names.Split(','))
        {
            anim.clips.Add(new tk2dSpriteAnimationClip { name = name, frames = Enumerable.Range(0, frames).Select(i => name + i).ToArray(), eventFrames = events });
        }
        // The first name after the split becomes the default clip.
        anim.defaultClipName = anim.clips[0].name;
        return anim;
    }

    /// <summary>A SpriteRenderer over a blank w x h texture, 100 pixels a unit, pivot in the middle.</summary>
    private static GameObject Blank(string name, Transform parent, float x, float y, int w, int h)
    {
        GameObject go = Obj(name, parent, x, y);
        // The rect covers the whole texture, so 200 x 120 gives a 2 x 1.2 sprite.
        go.AddComponent<SpriteRenderer>().sprite = UnityEngine.Sprite.Create(new Texture2D(w, h), new Rect(0, 0, w, h), new Vector2(0.5f, 0.5f));
        return go;
    }

    /// <summary>
    /// Returns the object, not the collider, so calls can nest and end in .transform.
    /// </summary>
    private static GameObject Box2D(GameObject go, float w, float h, bool trigger)
    {
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(w, h);
        box.isTrigger = trigger;
        return go;
    }

    private static GameObject Solid(GameObject go, float w, float h)
    {
        // A non-trigger box on hdc_water, the layer the hull meets.
        go.layer = LayerMask.NameToLayer("hdc_water");
        return Box2D(go, w, h, false);
    }

    /// <summary>
    /// Always a trigger. Returns the collider rather than the object.
    /// </summary>
    private static CircleCollider2D Circle(GameObject go, float radius)
    {
        CircleCollider2D circle = go.AddComponent<CircleCollider2D>();
        circle.radius = radius;
        circle.isTrigger = true;
        return circle;
    }

    /// <summary>A portal ring that meets the hull, with the "t" child the boat swirls on.</summary>
    private static GameObject Ring(string name, Transform parent, float x, float y)
    {
        GameObject go = Sprite(name, parent, x, y);
        go.layer = LayerMask.NameToLayer("hdc_water");
        // A trigger circle of radius 0.5, on hdc_water so the hull meets it.
        Circle(go, 0.5f);
        // The t marker sits at the ring's centre.
        Obj("t", go.transform);
        return go;
    }
}
