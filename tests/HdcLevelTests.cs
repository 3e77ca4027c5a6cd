using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>The level hdc_play1 as example/LevelsHdc.cs builds it, boat 1 sailing under the stand-in's physics.
/// Seed 1 turns the map by 0 (entry at the left, the boat sails right along y -3), 2 by -90, 3 by 90, 13 by 180.</summary>
[Collection("Game")]
public class HdcLevelTests
{
    /// <summary>
    /// Stale once another level loads, which is why the retry test fetches it again.
    /// </summary>
    internal static panelMapHDC P;

    static ShipHDC Ship
    {
        get { return P.ship; }
    }

    /// <summary>Loads hdc_play1 for map `map` with a fresh boat 1 (or it with `change`, as "hdc_test").</summary>
    internal static void Load(int seed, int map = 1, Action<panelMapHDC> change = null)
    {
        Scenes.RegisterLevels();
        // hdc_test runs the normal build and then change on the map panel; it is loaded only when
        // change is given, since a null change would throw there.
        Host.RegisterLevel("hdc_test", () => { Scenes.HdcPlay1(); change(GameObject.Find("panelMap").GetComponent<panelMapHDC>()); });
        Exchange.GT = GAMETYPE.HDC;
        ExchangeHDC.mapNum = map;
        ExchangeHDC.shipNum = 1;
        // Clears rest-dialog state that earlier tests left in the ADControl singleton, so no pause
        // panel or callback carries over.
        ADControl ad = ADControl.getInstance();
        ad.PanelRestShowCallBack = null;
        ad.IsShow = ad.IsTempClose = false;
        ad.CurrentTouchTime = 0;
        // The boat outlives level loads through DontDestroyOnLoad, so the previous test's boat is
        // destroyed before a fresh one is built.
        if (ExchangeHDC.ship != null)
        {
            Object.Destroy(ExchangeHDC.ship);
        }
        ExchangeHDC.ship = Scenes.Boat(1, null);
        Object.DontDestroyOnLoad(ExchangeHDC.ship);
        // Seeded just before the load, so the same seed always builds the same map.
        UnityEngine.Random.InitState(seed);
        Application.LoadLevel(change == null ? "hdc_play1" : "hdc_test");
        // A few frames let the level start before panelMap is looked up.
        Host.Step(3);
        P = GameObject.Find("panelMap").GetComponent<panelMapHDC>();
    }

    /// <summary>Taps the map 2.5 units from the boat towards (x, y), inside the view.</summary>
    static void Steer(float x, float y)
    {
        // The tap lies 2.5 units from the boat on the line to the target, under the stub camera's
        // 3.84 half-height, so it stays on screen while the camera is on the boat; boat (0, -3)
        // steering to (0, 0) taps (0, -0.5).
        Vector2 boat = Ship.transform.position;
        Program.Tap(boat + (new Vector2(x, y) - boat).normalized * 2.5f);
    }

    internal static void Until(Func<bool> done, float seconds = 30)
    {
        // Checks done before each frame and steps at most seconds × 60 frames (1800 for the
        // default 30), stopping as soon as done holds; the final Assert fails the test if it never
        // did.
        for (int i = 0; i < seconds * 60 && !done(); i++)
        {
            Host.Step();
        }
        Assert.True(done());
    }

    static void Near(Vector2 expected, Vector2 actual, float within = 0.05f)
    {
        // Passes only when the distance is strictly under within; the message shows both vectors.
        Assert.True((expected - actual).magnitude < within, expected + " vs " + actual);
    }

    static void ToDoor()
    {
        // Gives the boat time to sail in, taps towards the origin and runs until the ship reports
        // success.
        Host.Seconds(2.5f);
        Steer(0, 0);
        Until(() => Ship.IsSuccess());
    }

    [Fact]
    public void LevelTurnsTheMapSwaysTreesPlacesRewardsAndTheBoatSailsInSteersAndSortsTheTrees()
    {
        // Seed 3 turns the map by 90, so the boat must leave the entry heading straight up at
        // speed 1.
        Load(3);
        Assert.Equal(90f, P.map.transform.localEulerAngles.z, 3);
        Transform[] trees = P.treeFather.GetComponentsInChildren<tk2dSprite>(true).Select(s => s.transform).ToArray();
        float[] before = trees.Select(t => t.rotation.eulerAngles.z).ToArray();
        // Trees start upright in world space within 5 degrees despite the turned map; DeltaAngle
        // maps 355 to -5, so both sides count.
        Assert.All(before, z => Assert.InRange(Mathf.DeltaAngle(0, z), -5f, 5f));
        Assert.Equal(2, P.rewards.Count(r => r != null && r.GetComponent<RewardHDC>() != null));
        Near(P.mapEnter1.transform.position, Ship.transform.position, 0.2f);

        Until(() => Ship.body.velocity != Vector2.zero, 3);
        Near(P.mapEnter2.transform.position, Ship.transform.position);
        Near(new Vector2(0, 1), Ship.body.velocity, 0.001f);
        // Every tree must have moved away from its starting angle once the boat is under way.
        Assert.All(trees, t => Assert.NotEqual(before[Array.IndexOf(trees, t)], t.rotation.eulerAngles.z));
        // Allows 8 seconds for the second reward entry to become null; the camera must then sit on
        // the boat.
        Until(() => P.rewards[1] == null, 8);
        Near(Ship.transform.position, Camera.main.transform.position);

        // Takes the tree nearest (0.75, -4.5) and steers to a point above it, so the boat climbs
        // past the tree's height.
        MeshRenderer tree = trees.OrderBy(t => Vector2.Distance(t.position, new Vector2(0.75f, -4.5f))).First().GetComponent<MeshRenderer>();
        Steer(0.75f, -2);
        Assert.Equal(1f, Ship.body.velocity.magnitude, 3);
        // The tree must read sortingOrder -10 while the boat is not above it and 10 once the
        // boat's y exceeds the tree's.
        Until(() => tree.sortingOrder == -10);
        Assert.True(Ship.transform.position.y <= tree.transform.position.y);
        Until(() => tree.sortingOrder == 10);
        Assert.True(Ship.transform.position.y > tree.transform.position.y);
    }

    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    [InlineData(3)]
    [InlineData(13)]
    public void CameraFollowsTheBoatButStopsAtTheMapEdges(int seed)
    {
        Load(seed);
        bool clamped = false;
        // Samples every half second for 4 seconds; each time the camera must equal the boat's
        // position clamped to ±9.24 in x and ±11.16 in y.
        for (int i = 0; i < 8; i++)
        {
            Host.Seconds(0.5f);
            Vector2 boat = Ship.transform.position;
            clamped |= Mathf.Abs(boat.x) > 9.24f || Mathf.Abs(boat.y) > 11.16f;
            Near(new Vector2(Mathf.Clamp(boat.x, -9.24f, 9.24f), Mathf.Clamp(boat.y, -11.16f, 11.16f)), Camera.main.transform.position);
        }
        // At least one sample must have had the boat beyond a limit, so every seed really reaches
        // a clamped edge.
        Assert.True(clamped);
    }

    [Fact]
    public void KeyBoxGivesAKeyThatOpensTheLockAndThePortalSetsTheBoatOutAtItsTwin()
    {
        PortalHDC other = null;
        // The change adds a second portal at local (-4, -16) on the map and pairs it with the
        // first.
        Load(1, 1, p =>
        {
            other = Scenes.Portal(p.map.transform);
            other.transform.localPosition = new Vector3(-4, -16, 0);
            p.portals = new[] { p.portals[0], other };
        });
        PortalHDC portal = P.portals[0];
        LockHDC lk = P.locks[0];
        Host.Seconds(2.5f);
        Steer(3, 8.7f);
        // Once the key is taken, the first key sprite must be white and the first portal's box
        // sprite hdc_box2.
        Until(() => Ship.currentKey == 1);
        Assert.Equal(Color.white, P.keys[0].GetComponent<tk2dSprite>().color);
        Assert.Equal("hdc_box2", portal.box.GetComponent<tk2dSprite>().spriteName);
        // At the lock, the portal's key goes null, the lock's box collider turns off, the key
        // count falls back to 0 and rope1 shows a rope sprite.
        Steer(9, -6);
        Until(() => portal.key == null, 5);
        Until(() => !lk.boxCollision.enabled);
        Assert.Equal(0, Ship.currentKey);
        Assert.StartsWith("rope", lk.rope1.GetComponent<tk2dSprite>().spriteName);

        Steer(7.8f, 9);
        // Entering the portal puts the ship under an object named t; the second portal's arrow
        // stays hidden until rest may show again.
        Until(() => Ship.transform.parent.name == "t");
        Assert.False(other.arrow.GetComponent<MeshRenderer>().enabled);
        Until(() => ADControl.getInstance().IsCanShowRest, 10);
        // The boat must then be at the first portal's posOut with the camera on it, and must still
        // be right of x -8.2 one second after steering on.
        Near(portal.posOut.transform.position, Ship.transform.position);
        Near(Ship.transform.position, Camera.main.transform.position);
        Assert.True(other.arrow.GetComponent<MeshRenderer>().enabled);
        Steer(-5, 6.75f);
        Host.Seconds(1);
        Assert.True(Ship.transform.position.x > -8.2f);
    }

    [Fact]
    public void ALockBumpedWithoutAKeyShakesAndStaysShutAndTheKeyBoxGivesOneKey()
    {
        Load(1);
        LockHDC lk = P.locks[0];
        Host.Seconds(2.5f);
        // Without a key the boat stops against the lock, which is left turned with its collider
        // still on.
        Steer(9, -6);
        Until(() => Ship.body.velocity == Vector2.zero);
        Assert.NotEqual(0f, lk.key.transform.localEulerAngles.z);
        Assert.True(lk.boxCollision.enabled);
        Assert.Equal(0, Ship.currentKey);

        Steer(3, 8.7f);
        Until(() => Ship.currentKey == 1);
        // A second trip to the box after taking a key must not add another: the count stays 1.
        Host.Seconds(3);
        Steer(3, 8.7f);
        Host.Seconds(4);
        Assert.Equal(1, Ship.currentKey);
    }

    static void Drag(float x1, float x2, float y)
    {
        // Drags horizontally at world height y and steps one frame so the game handles the drag.
        Program.Drag(new Vector3(x1, y, 0), new Vector3(x2, y, 0));
        Host.Step();
    }

    [Fact]
    public void BumpedObstacleShakesAndHintsBlocksThePortalArrowAndDragsWipeItAway()
    {
        Load(1);
        PanelObstacleHDC obs = P.obs[0];
        GameObject arrow = P.portals[0].arrow;
        Texture2D tex = obs.obs.GetComponent<SpriteRenderer>().sprite.texture;
        Host.Seconds(2.5f);
        // Sails down past y -9.6 on the left, then along y -9.65 until the obstacle stops the
        // boat.
        Steer(-10, -9.65f);
        Until(() => Ship.transform.position.y < -9.6f);
        Steer(-7.5f, -9.65f);
        Until(() => Ship.body.velocity == Vector2.zero);
        // The bump leaves the obstacle turned and its hand hint shown; two frames later the portal
        // arrow is active at x -7.95.
        Assert.NotEqual(0f, obs.obs.transform.localEulerAngles.z);
        Assert.True(obs.hand.activeSelf);
        Host.Step(2);
        Assert.True(arrow.activeSelf);
        Assert.Equal(-7.95f, arrow.transform.position.x, 2);

        // The first drag clears between 900 and 1500 pixels to transparency; the second leaves the
        // obstacle standing and the third removes it and hides the arrow.
        Drag(-7.9f, -7.1f, -9.3f);
        int cleared = tex.GetPixels().Count(c => c.a < 1);
        Assert.InRange(cleared, 900, 1500);
        Drag(-7.9f, -7.1f, -9f);
        // Compared with == rather than Assert.NotNull, so the Object type's own equality decides
        // whether the obstacle is gone.
        Assert.True(obs != null);
        Drag(-7.9f, -7.1f, -8.7f);
        Assert.True(obs == null);
        Assert.False(arrow.activeSelf);
        // With the way clear, the boat must pass x -7.5 within 1.5 seconds.
        Steer(-5, -9.65f);
        Host.Seconds(1.5f);
        Assert.True(Ship.transform.position.x > -7.5f);
    }

    [Fact]
    public void ObstacleGoesOnlyOnceNinetyTwoPercentIsClearAndATapOnItSteersTheBoat()
    {
        Load(1);
        PanelObstacleHDC obs = P.obs[0];
        Texture2D tex = obs.obs.GetComponent<SpriteRenderer>().sprite.texture;
        Host.Seconds(2.5f);
        Steer(-14, -13);
        Until(() => Ship.transform.position.y < -11.5f);
        Vector3 at = obs.transform.position;
        // The block set is 60 × 60 = 3600 pixels, and 92% of that is 3312: 3310 cleared (about
        // 91.9%) must leave the obstacle, 3314 (about 92.1%) must remove it, and both taps must
        // still steer the boat straight at it.
        foreach (int clear in new[] { 3310, 3314 })
        {
            tex.SetPixels(0, 0, 60, 60, Enumerable.Range(0, 3600).Select(i => new Color(1, 1, 1, i < clear ? 0 : 1)).ToArray(), 0);
            Program.Tap(at);
            Near((at - Ship.transform.position).normalized, Ship.body.velocity, 0.02f);
            Assert.Equal(clear < 3312, obs != null);
        }
    }

    [Fact]
    public void SharkSwallowsTheBoatAtFrame9StartsItsWaveAt14AndBringsTheBoatUpAtTheRebornSpot()
    {
        Load(1);
        MapItem1HDC item = (MapItem1HDC)P.items;
        tk2dSpriteAnimator shark = item.shark.GetComponent<tk2dSpriteAnimator>();
        Until(() => Ship.transform.position.x > 7.5f);
        Steer(10.5f, -1);
        // The shark's collider stays off while the shark plays.
        Until(() => item.shark.activeSelf);
        Assert.False(item.shark_item.GetComponent<BoxCollider2D>().enabled);
        // Each Until here allows 60 frames, so the animator is followed frame by frame: the boat
        // still shows at frame 8 and is hidden at 9, its own turn reset to 0 and its body at 355
        // degrees.
        Until(() => shark.CurrentFrame == 8, 1);
        Assert.True(Ship.gameObject.activeSelf);
        Until(() => shark.CurrentFrame == 9, 1);
        Assert.False(Ship.gameObject.activeSelf);
        Assert.Equal(0f, Ship.transform.localEulerAngles.z);
        Assert.Equal(355f, Ship.bodyGO.transform.localEulerAngles.z, 3);
        // The wave must be off at frame 13 and on at frame 14.
        Until(() => shark.CurrentFrame == 13, 1);
        Assert.False(item.shark_wave.activeSelf);
        Until(() => shark.CurrentFrame == 14, 1);
        Assert.True(item.shark_wave.activeSelf);

        // Within 3 seconds the boat reappears, the shark is gone and a shipMask clone exists; once
        // rest may show, the boat is at the first reborn spot and the camera at getCameraEdge of
        // it.
        Until(() => Ship.gameObject.activeSelf, 3);
        Assert.False(item.shark.activeSelf);
        Assert.NotNull(GameObject.Find("shipMask(Clone)"));
        Until(() => ADControl.getInstance().IsCanShowRest, 3);
        Vector2 reborn = item.shark_rebornPos[0].transform.position;
        Near(reborn, Ship.transform.position);
        Near(Ship.getCameraEdge(reborn), Camera.main.transform.position);
        Assert.True(Ship.transform.Find("spray").gameObject.activeSelf);
        Assert.True(item.shark_item.GetComponent<BoxCollider2D>().enabled);
        // A steer right after rebirth must send the boat up at speed 1.
        Steer(10.5f, -3.5f);
        Near(Vector2.up, Ship.body.velocity, 0.01f);
    }

    [Fact]
    public void SceneryTurnsWithTheMapAndItsAnimalsPlayWhenTapped()
    {
        Load(3);
        MapItem1HDC item = (MapItem1HDC)P.items;
        // With the map turned 90 by seed 3, every piece of scenery must still be upright in world
        // space.
        foreach (GameObject go in new[] { item.pipaos[0], item.shark, item.monkey, item.fox, item.dishu1.transform.parent.gameObject, item.rabbit1.transform.parent.gameObject })
        {
            Assert.Equal(0f, Mathf.DeltaAngle(0, go.transform.rotation.eulerAngles.z), 3);
        }
        Assert.Equal(0.65f, item.shark.transform.localScale.x);
        // monkey_v shows at half a second and hides again within 5 seconds.
        Host.Seconds(0.5f);
        Assert.True(item.monkey_v.activeSelf);
        Until(() => !item.monkey_v.activeSelf, 5);
        Assert.StartsWith("monkey", item.monkey.GetComponent<tk2dSprite>().spriteName);

        Until(() => Ship.transform.position.y > 11.2f);
        // The taps wait until the boat is past y 11.2; rabbit1 shows a rabbitMap2 sprite at once
        // and a rabbitMap1 sprite half a second later.
        SharedTests.Tap(item.dishu2);
        Assert.StartsWith("dishu", item.dishu2.GetComponent<tk2dSprite>().spriteName);
        Assert.Equal("", item.dishu1.GetComponent<tk2dSprite>().spriteName);
        SharedTests.Tap(item.rabbit1);
        Assert.StartsWith("rabbitMap2", item.rabbit1.GetComponent<tk2dSprite>().spriteName);
        Host.Seconds(0.5f);
        Assert.StartsWith("rabbitMap1", item.rabbit1.GetComponent<tk2dSprite>().spriteName);
    }

    [Fact]
    public void DoorEndsTheLevelWithUnlocksAndStarsRetryReplaysWithTheSameBoatAndNextGoesToTheMapChoice()
    {
        // Cleared so the unlock flags read afterwards can only come from this run.
        PlayerPrefs.DeleteAll();
        Load(1);
        GameObject boat = ExchangeHDC.ship;
        System.IO.TextWriter console = Console.Out, log = new System.IO.StringWriter();
        Console.SetOut(log);
        try
        {
            ToDoor();
        }
        finally
        {
            Console.SetOut(console);
        }
        // The time field must be two digits starting with 1, that is 10 to 19, followed by the
        // finish and SUCCESS lines.
        Assert.Matches(@"time_hdc map1 1\d\s+finish_hdc map1\s+SUCCESS", log.ToString());
        GameObject panel = GameObject.Find("panelSuccess(Clone)");
        // Success unlocks map 2 and ship 2, hands the key input to the success panel and grows
        // star s3 from zero to full scale within a second while the boat stands still.
        Assert.Equal(1, PlayerPrefs.GetInt("hdc_map2", 0));
        Assert.Equal(1, PlayerPrefs.GetInt("hdc_ship2", 0));
        Assert.Same(panel, keyMonitor.getInstance().CurrentReceiver);
        Assert.Equal(Vector3.zero, panel.transform.Find("s3").localScale);
        Host.Seconds(1);
        Assert.Equal(Vector3.one, panel.transform.Find("s3").localScale);
        Assert.Equal(Vector2.zero, Ship.body.velocity);

        // Reseeded as Load does, so the retried level is built the same; Retry must reload
        // hdc_play1 with the very same boat object, reset and back at the entry.
        UnityEngine.Random.InitState(1);
        SharedTests.Tap(panel.transform.Find("buttonRetry").gameObject);
        Host.Step();
        P = GameObject.Find("panelMap").GetComponent<panelMapHDC>();
        Assert.Equal("hdc_play1", Application.loadedLevelName);
        Assert.Same(boat, Ship.gameObject);
        Assert.False(Ship.IsSuccess());
        Near(P.mapEnter1.transform.position, Ship.transform.position, 0.2f);
        ToDoor();
        // Next must load hdc_map and leave no rest callback behind.
        SharedTests.Tap(GameObject.Find("Main Camera/panelSuccess(Clone)/buttonNext"));
        Host.Step();
        Assert.Equal("hdc_map", Application.loadedLevelName);
        Assert.Null(ADControl.getInstance().PanelRestShowCallBack);
    }

    [Fact]
    public void OnMapsThreeToSixTreesTakeTheMapsSpritesAndSuccessUnlocksNoFurtherThanSix()
    {
        PlayerPrefs.DeleteAll();
        Load(1, 6);
        // On map 6 every tree, inactive ones too, must use hdc_tree6_1 or hdc_tree6_2; success
        // then unlocks map 6 and ship 6 but not map 7.
        Assert.All(P.treeFather.GetComponentsInChildren<tk2dSprite>(true), t => Assert.Matches("^hdc_tree6_[12]$", t.spriteName));
        ToDoor();
        Assert.Equal(1, PlayerPrefs.GetInt("hdc_map6", 0));
        Assert.Equal(1, PlayerPrefs.GetInt("hdc_ship6", 0));
        Assert.Equal(0, PlayerPrefs.GetInt("hdc_map7", 0));
    }

    [Fact]
    public void BackKeyPausesTheBoatAroundFanhuiWhileTheRestDialogPausesNothing()
    {
        Load(1);
        ADControl ad = ADControl.getInstance();
        // Escape right after loading opens no panel.
        Host.Key(KeyCode.Escape);
        Host.Step(2);
        Assert.Null(GameObject.Find("panelExit(Clone)"));
        Host.Seconds(2.5f);

        // A pause and resume opens the rest dialog (exit_xiuxi), with the camera away from the
        // origin and the Quit button on screen.
        Host.Pause(true);
        Host.Pause(false);
        Host.Step(2);
        GameObject rest = GameObject.Find("panelExit(Clone)");
        Assert.Equal("exit_xiuxi", rest.GetComponent<PanelExit>().bg.GetComponent<tk2dSprite>().spriteName);
        Assert.True(ad.IsShow);
        Assert.NotEqual(Vector2.zero, (Vector2)Camera.main.transform.position);
        Vector3 quit = Camera.main.WorldToScreenPoint(rest.transform.Find("buttonQuit").position);
        Assert.InRange(quit.x, 0, Screen.width);
        Assert.InRange(quit.y, 0, Screen.height);
        float x = Ship.transform.position.x;
        // The boat keeps sailing right at speed 1 under the rest dialog, so its x grows by 1 in
        // one second.
        Host.Seconds(1);
        Assert.Equal(x + 1, Ship.transform.position.x, 2);
        // Escape closes the rest dialog, lets rest show again and hands the key input back to the
        // map panel.
        Host.Key(KeyCode.Escape);
        Host.Step(2);
        Assert.True(rest == null);
        Assert.False(ad.IsShow);
        Assert.True(ad.IsCanShowRest);
        Assert.Same(P.gameObject, keyMonitor.getInstance().CurrentReceiver);
        Assert.Equal(1f, Ship.body.velocity.x);

        // A second Escape opens the back dialog (exit_fanhui) under Main Camera: the boat stops,
        // rest is blocked and taps do not steer.
        Host.Key(KeyCode.Escape);
        Host.Step(2);
        GameObject back = GameObject.Find("Main Camera/panelExit(Clone)");
        Assert.Equal("exit_fanhui", back.GetComponent<PanelExit>().bg.GetComponent<tk2dSprite>().spriteName);
        Assert.Equal(Vector2.zero, Ship.body.velocity);
        Assert.False(ad.IsCanShowRest);
        Steer(Ship.transform.position.x, 5);
        Assert.Equal(Vector2.zero, Ship.body.velocity);
        // Closing it restores rest and steering, so a steer to y 5 at the boat's own x sends it
        // straight up.
        Host.Key(KeyCode.Escape);
        Host.Step(2);
        Assert.True(back == null);
        Assert.True(ad.IsCanShowRest);
        Steer(Ship.transform.position.x, 5);
        Near(Vector2.up, Ship.body.velocity, 0.01f);

        // Quit on the back dialog loads hdc_map and clears the rest callback.
        Host.Key(KeyCode.Escape);
        Host.Step(2);
        SharedTests.Tap(GameObject.Find("Main Camera/panelExit(Clone)/buttonQuit"));
        Host.Step();
        Assert.Equal("hdc_map", Application.loadedLevelName);
        Assert.Null(ad.PanelRestShowCallBack);
    }
}
