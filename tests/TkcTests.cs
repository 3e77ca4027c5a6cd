/*
 * These tests cover the TKC scripts. Each test builds its level through Host.RegisterLevel and
 * advances a simulated clock: the home screen's video, exit panel and start button; the absorber's
 * states; off-screen arrows; the yhy piece; award ships; the countdown panel; and the success
 * panel. Play builds one play scene with pieces, a ship and one of three absorber types. The
 * absorber tests then drive the ship by velocity and read piece names and the wingstate that State
 * returns. Caller records the message Panel321 sends it and the keys it receives.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class TkcTests
{
    /// <summary>
    /// Registers the builder under the level name, loads it, and steps two frames before the test
    /// goes on.
    /// </summary>
    static void Load(string level, Action build)
    {
        Host.RegisterLevel(level, build);
        Application.LoadLevel(level);
        Host.Step(2);
    }

    static void Click(string path)
    {
        // Taps at the world position of the object found by its slash-separated path, such as
        // "PanelHomeTKC/buttonStart".
        Program.Tap(GameObject.Find(path).transform.position);
    }

    [Fact]
    public void HomePlaysTheVideoOnceThenStartsTheHomeAndLoadsTheMapOnce()
    {
        // With isMovie false the first load shows videoControl. The second load below shows none,
        // so the first visit changes that state.
        PanelHomeTKC.isMovie = false;
        ExchangeTKC.isBGSound = true;
        int maps = 0;
        Host.RegisterLevel("tkc_map", () => maps++);
        Load("tkc_home", Scenes.TkcHome);
        GameObject home = GameObject.Find("PanelHomeTKC");
        Assert.NotNull(GameObject.Find("videoControl(Clone)"));
        // While the video plays, the home panel does not receive keys. 2.2 s later the video is
        // gone, the home panel is the receiver and background music plays.
        Assert.NotEqual(home, keyMonitor.getInstance().CurrentReceiver);
        Host.Seconds(2.2f);
        Assert.Null(GameObject.Find("videoControl(Clone)"));
        Assert.Equal(home, keyMonitor.getInstance().CurrentReceiver);
        Assert.True(GameObject.FindGameObjectWithTag("audio_tkc").GetComponent<TKC.ItselfAudio>().m_AudioBG.isPlaying);
        Assert.True(GameObject.Find("PanelHomeTKC/buttonOma").activeSelf);

        // Escape opens panelExit and buttonClose removes it. PanelRestShowCallBack brings it back,
        // and buttonQuit does not request a quit.
        Host.Key(KeyCode.Escape);
        Host.Step();
        Click("panelExit(Clone)/buttonClose");
        Assert.Null(GameObject.Find("panelExit(Clone)"));
        ADControl.getInstance().PanelRestShowCallBack();
        Assert.NotNull(GameObject.Find("panelExit(Clone)"));
        Click("panelExit(Clone)/buttonQuit");
        Assert.False(Host.QuitRequested);

        // Two taps in a row load tkc_map only once.
        Click("PanelHomeTKC/buttonStart");
        Click("PanelHomeTKC/buttonStart");
        Host.Seconds(0.5f);
        Assert.Equal(1, maps);

        Load("tkc_home", Scenes.TkcHome);
        Assert.Null(GameObject.Find("videoControl(Clone)"));
        Assert.Equal(GameObject.Find("PanelHomeTKC"), keyMonitor.getInstance().CurrentReceiver);
        // MiniGameCallBack("success") clears both callbacks, and the start button still loads the
        // map.
        ADControl.getInstance().MiniGameCallBack("success");
        Assert.Null(ADControl.getInstance().PanelRestShowCallBack);
        Assert.Null(ADControl.getInstance().HomeButtonCallBack);
        Click("PanelHomeTKC/buttonStart");
        Host.Seconds(0.5f);
        Assert.Equal(2, maps);
        Assert.Null(ADControl.getInstance().HomeButtonCallBack);
    }

    // The play scene's parts these scripts expect: pieces two levels under a PanelGameTKC, a ship
    // with a rigidbody holding an absorber (a 2x2 trigger) of type 1, 2 or 3 with its door sound.
    static PanelGameTKC panel;
    static Rigidbody ship;
    /// <summary>
    /// Rebuilt by every Play call, in the order of the xy pairs, so pieces[0] is the first pair.
    /// </summary>
    static System.Collections.Generic.List<LjTKC> pieces = new System.Collections.Generic.List<LjTKC>();

    /// <summary>
    /// Builds the play scene. Each pair of xy values places one piece, and type picks AbsorberT1,
    /// T2 or T3 on the ship. Each piece's init runs after the load, then 1.1 s passes before
    /// setActivity(true). For example, Play(1, -3, 0, 0) gives one piece at the origin and the ship
    /// at x = -3.
    /// </summary>
    static Absorber Play(int type, float shipX, params float[] xy)
    {
        Absorber a = null;
        PlayerPrefs.SetInt("omaEffect", 1);
        pieces.Clear();
        // The camera is reset here because the arrow test moves it.
        Camera.main.transform.position = new Vector3(0, 0, -10);
        Load("tkc_play", () =>
        {
            panel = Scenes.Obj("panelGame").AddComponent<PanelGameTKC>();
            Transform under = Scenes.Obj("pieces", panel.transform).transform;
            GameObject addNum = Scenes.Obj("addNum"), arrow = Scenes.Obj("arrow");
            addNum.AddComponent<tk2dTextMesh>();
            arrow.AddComponent<SpriteRenderer>();
            // Marked as prefabs so pieces can instantiate them; the tests find the copies as
            // "addNum(Clone)" and "arrow(Clone)".
            Host.MarkPrefab(addNum);
            Host.MarkPrefab(arrow);
            for (int i = 0; i < xy.Length; i += 2)
            {
                GameObject go = Scenes.Sprite("laji", under, xy[i], xy[i + 1]);
                go.AddComponent<BoxCollider>().size = new Vector3(0.2f, 0.2f, 1);
                LjTKC lj = go.AddComponent<LjTKC>();
                lj.addNumInstantiate = addNum;
                lj.arrowInstantiate = arrow;
                pieces.Add(lj);
            }
            ship = Scenes.Obj("ship", panel.transform, shipX).AddComponent<Rigidbody>();
            ship.gameObject.AddComponent<Ship>();
            panel.currentRealShip = ship.gameObject;
            GameObject go2 = Scenes.Obj("absorber", ship.transform);
            BoxCollider box = go2.AddComponent<BoxCollider>();
            box.size = new Vector3(2, 2, 1);
            box.isTrigger = true;
            GameObject wing = Scenes.Obj("wing", go2.transform), wingR = Scenes.Obj("wingR", go2.transform);
            // wingPos sits at local x -0.8 on the absorber.
            GameObject xi = Scenes.Obj("xi", wing.transform), pos = Scenes.Obj("wingPos", go2.transform, -0.8f);
            if (type == 1)
            {
                AbsorberT1 t1 = go2.AddComponent<AbsorberT1>();
                t1.speed = 60; t1.roaOpen = 30; t1.wing = wing; t1.xi = xi; t1.wingPos = pos; t1.lights = new[] { Scenes.Obj("light", go2.transform) };
                a = t1;
            }
            else if (type == 2)
            {
                AbsorberT2 t2 = go2.AddComponent<AbsorberT2>();
                t2.speed = 60; t2.roaOpenL = 30; t2.roaOpenR = -30; t2.wingL = wing; t2.wingR = wingR; t2.xi = xi; t2.wingPos = pos;
                a = t2;
            }
            else
            {
                AbsorberT3 t3 = go2.AddComponent<AbsorberT3>();
                // Both clips have 8 frames at 16 fps, so opening and closing each take 0.5 s; the
                // close clip plays the frames in reverse.
                t3.an = Scenes.Sprite("an", go2.transform, 0, 0, 0, "ship5an_open_1").AddComponent<tk2dSpriteAnimator>();
                string[] frames = Enumerable.Range(1, 8).Select(n => "ship5an_open_" + n).ToArray();
                t3.an.clips.Add(new tk2dSpriteAnimationClip { name = "ship5an_open", fps = 16, frames = frames });
                t3.an.clips.Add(new tk2dSpriteAnimationClip { name = "ship5an_close", fps = 16, frames = frames.Reverse().ToArray() });
                t3.xi = xi; t3.wingPos = pos;
                a = t3;
            }
            // au loops the door clip, and the tests read its volume as the doors move.
            a.au = go2.AddComponent<AudioSource>();
            a.au.clip = new AudioClip("door", 1);
            a.au.loop = true;
        });
        foreach (LjTKC lj in pieces)
        {
            lj.init();
        }
        Host.Seconds(1.1f);
        a.setActivity(true);
        return a;
    }

    static int State(Absorber a)
    {
        // Reads wingstate from whichever absorber type is present. In these tests an entering
        // piece moves it 0, 1, 3 and back to 0 once the piece is taken, and normalForce leaves it
        // at 2.
        return a is AbsorberT1 t1 ? t1.wingstate : a is AbsorberT2 t2 ? t2.wingstate : ((AbsorberT3)a).wingstate;
    }

    [Fact]
    public void AbsorberOpensForAPiecePullsItInAndCountsIt()
    {
        UnityEngine.Random.InitState(7);
        // The ship starts at x = -3 and moves at 4 per second. After 0.6 s it is at -0.6, and its
        // 2x2 trigger spans -1.6 to 0.4, covering the piece at the origin.
        Absorber a = Play(1, -3, 0, 0);
        LjTKC lj = pieces[0];
        ship.velocity = new Vector3(4, 0, 0);
        Host.Seconds(0.6f);
        ship.velocity = Vector3.zero;
        Assert.Equal("laji_ready", lj.name);
        // 0.45 s later the state is 3 and the piece, now "laji_destination", has started shrinking
        // below a scale of 1.3.
        Host.Seconds(0.45f);
        Assert.Equal(3, State(a));
        Assert.Equal("laji_destination", lj.name);
        Assert.True(lj.transform.localScale.x < 1.3f);
        // The piece is taken and counted, and addNum shows. 0.6 s later the state is back to 0 and
        // addNum is gone.
        Host.Seconds(0.6f);
        Assert.False(lj.gameObject.activeSelf);
        Assert.Equal(1, panel.ljNum);
        Assert.NotNull(GameObject.Find("addNum(Clone)"));
        Host.Seconds(0.6f);
        Assert.Equal(0, State(a));
        Assert.Null(GameObject.Find("addNum(Clone)"));
        // reinit shows the piece again at sorting order -20. Its collider comes back only after
        // 1.1 s.
        lj.reinit();
        Assert.True(lj.gameObject.activeSelf);
        Assert.Equal(-20, lj.GetComponent<MeshRenderer>().sortingOrder);
        Host.Seconds(1.1f);
        Assert.True(lj.GetComponent<BoxCollider>().enabled);
    }

    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    [InlineData(3)]
    public void APieceThatLeavesWhileTheDoorsOpenIsLeftAndTheDoorsCloseWhenTheLastGoes(int type)
    {
        // Pieces sit at x = 0 and x = 1.5, and the ship starts at -3 moving at 6 per second. At
        // 0.5 s it is at 0 and the trigger covers only the first piece. At 0.72 s it is at 1.32,
        // the trigger spans 0.32 to 2.32, and the first piece is outside while the second is
        // inside.
        Absorber a = Play(type, -3, 0, 0, 1.5f, 0);
        ship.velocity = new Vector3(6, 0, 0);
        Host.Seconds(0.5f);
        Assert.Equal(1, State(a));
        // Door volume is between 0.05 and 0.45 while opening, 0.5 at state 3 and 0 once shut.
        Assert.InRange(a.au.volume, 0.05f, 0.45f);
        Host.Seconds(0.22f);
        ship.velocity = Vector3.zero;
        Host.Seconds(0.18f);
        Assert.Equal(3, State(a));
        Assert.Equal(0.5f, a.au.volume, 3);
        Assert.Equal("laji_homeless", pieces[0].name);
        Assert.Equal("laji_destination", pieces[1].name);
        Host.Seconds(1.2f);
        Assert.Equal(0, State(a));
        Assert.Equal(0f, a.au.volume, 3);
        // The piece that left stays active and "laji_homeless" at its place; only the second piece
        // is counted.
        Assert.Equal(new Vector3(0, 0, 0), pieces[0].transform.position);
        Assert.True(pieces[0].gameObject.activeSelf);
        Assert.False(pieces[1].gameObject.activeSelf);
        Assert.Equal(1, panel.ljNum);
    }

    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    [InlineData(3)]
    public void AFirstPieceIsStillPulledInWhenASecondEntersAndLeavesWhileTheDoorsOpen(int type)
    {
        UnityEngine.Random.InitState(7);
        // The ship moves from -3 at 6 per second for 0.2 s, reaching -1.8, so the trigger spans
        // -2.8 to -0.8 and holds only the piece at -1.5. The second piece is then moved into the
        // trigger and back out.
        Absorber a = Play(type, -3, -1.5f, 0, 5, 5);
        ship.velocity = new Vector3(6, 0, 0);
        Host.Seconds(0.2f);
        ship.velocity = Vector3.zero;
        Assert.Equal(1, State(a));
        pieces[1].transform.position = ship.transform.position;
        Host.Step(2);
        Assert.Equal("laji_ready", pieces[1].name);
        pieces[1].transform.position = new Vector3(5, 5, 0);
        Host.Step(2);
        // The second piece passing through leaves the state at 1, and the first piece is still
        // taken 1.5 s later.
        Assert.Equal(1, State(a));
        Host.Seconds(1.5f);
        Assert.False(pieces[0].gameObject.activeSelf);
        Assert.Equal(1, panel.ljNum);
    }

    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    [InlineData(3)]
    public void TheBlackHoleDuringTheOpeningLeavesTheDoorsShutAndFreesThePiece(int type)
    {
        UnityEngine.Random.InitState(3);
        // The ship moves from -2 at 4 per second for 0.3 s, reaching -0.8, so the trigger spans
        // -1.8 to 0.2 and holds the piece while the state is 1.
        Absorber a = Play(type, -2, 0, 0);
        ship.velocity = new Vector3(4, 0, 0);
        Host.Seconds(0.3f);
        ship.velocity = Vector3.zero;
        Assert.Equal(1, State(a));
        a.onShipByBlackHole();
        Host.Seconds(1);
        Assert.Equal(0, State(a));
        Assert.False(a.transform.Find("wing/xi").gameObject.activeSelf);
        Assert.Equal("laji_homeless", pieces[0].name);
    }

    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    [InlineData(3)]
    public void AddForceWidensTheAbsorberAndNormalForceRestoresIt(int type)
    {
        // With the ship at the origin, the piece at (1.4, 1.5) lies outside the 2x2 trigger, which
        // reaches only 1. It becomes "laji_ready" only once addForce has widened the absorber.
        Absorber a = Play(type, 0, 1.4f, 1.5f);
        a.addForce();
        Host.Step(2);
        Assert.Equal("laji_ready", pieces[0].name);
        Assert.Equal(2f, a.transform.Find("wing/xi").localScale.x);
        a.normalForce();
        Host.Step(2);
        // normalForce puts the collider centre and the absorber scale back. The piece is freed and
        // the state is left at 2.
        Assert.Equal(Vector3.zero, a.GetComponent<BoxCollider>().center);
        Assert.Equal(1f, a.transform.localScale.x);
        Assert.Equal("laji_homeless", pieces[0].name);
        Assert.Equal(2, State(a));
    }

    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    [InlineData(3)]
    public void TheBlackHoleShutsTheAbsorberAndFreesEveryPiece(int type)
    {
        UnityEngine.Random.InitState(3);
        // Pieces sit at y = 0.5 and y = -0.5. The ship moves from -2 at 4 per second for 0.5 s,
        // reaching 0, so both pieces are inside; 0.35 s later the state is 3.
        Absorber a = Play(type, -2, 0, 0.5f, 0, -0.5f);
        ship.velocity = new Vector3(4, 0, 0);
        Host.Seconds(0.5f);
        ship.velocity = Vector3.zero;
        Host.Seconds(0.35f);
        Assert.Equal(3, State(a));
        a.onShipByBlackHole();
        // Saved before waiting, to show that freed pieces stay where the black hole left them.
        Vector3 at = pieces[1].transform.position;
        Host.Seconds(0.5f);
        Assert.Equal(0, State(a));
        Assert.False(a.au.isPlaying);
        Assert.False(a.GetComponent<BoxCollider>().enabled);
        Assert.False(a.transform.Find("wing/xi").gameObject.activeSelf);
        Assert.Equal(at, pieces[1].transform.position);
        Assert.All(pieces, lj => Assert.Equal("laji_homeless", lj.name));
        // Every piece returns to a scale between 1.4 and 1.6, and none is counted.
        Assert.All(pieces, lj => Assert.InRange(lj.transform.localScale.x, 1.4f, 1.6f));
        Assert.Equal(0, panel.ljNum);
    }

    [Fact]
    public void APieceOffScreenShowsAnArrowFromTheShipHiddenBackInView()
    {
        Play(1, 0, 8, 8);
        // Four edges at z 10 form an 11.52 by 7.68 rectangle around the origin: top and bottom at
        // y = ±3.84, sides at x = ±5.76.
        GameObject border = Scenes.Obj("border", null, 0, 0, 10);
        for (int i = 0; i < 4; i++)
        {
            float s = i % 2 == 0 ? 1 : -1;
            Scenes.Obj("edge", border.transform, i < 2 ? 0 : 5.76f * s, i < 2 ? 3.84f * s : 0).AddComponent<BoxCollider>().size = i < 2 ? new Vector3(11.52f, 0.1f, 1) : new Vector3(0.1f, 7.68f, 1);
        }
        pieces[0].IsCheckVisible = true;
        Transform cam = Camera.main.transform;
        // The camera moves over the piece and back. The arrow is checked only after the move back,
        // while the piece at (8, 8) is out of view.
        cam.position = new Vector3(6, 6, -10);
        Host.Step(2);
        cam.position = new Vector3(0, 0, -10);
        Host.Step(2);
        GameObject arrow = GameObject.Find("arrow(Clone)");
        Assert.InRange(arrow.transform.position.x, 3.7f, 3.8f);
        Assert.InRange(arrow.transform.position.y, 3.7f, 3.8f);
        // The arrow sits near (3.75, 3.75), on the line from the ship at the origin toward the
        // piece, rotated to 315 degrees.
        Assert.Equal(315f, arrow.transform.localEulerAngles.z, 2);
        cam.position = new Vector3(6, 6, -10);
        Host.Step(2);
        Assert.Null(GameObject.Find("arrow(Clone)"));
        // Reset so later tests start with the camera at the origin.
        cam.position = new Vector3(0, 0, -10);
    }

    [Fact]
    public void TheRedEyePieceFliesToTheShipShrinkingAndIsSetBackOnItsBall()
    {
        YhyTKC yhy = null;
        // No pieces are placed; the ship stands at x = 3.
        Play(1, 3);
        Host.Build(() =>
        {
            GameObject ball = Scenes.Obj("ball", panel.transform, -3, 2);
            // The ball sits at (-3, 2), and the piece at local x 0.5 puts its world position at
            // (-2.5, 2). Its sprite starts at sorting order 4.
            yhy = Scenes.Obj("yhyPiece", ball.transform, 0.5f, 0).AddComponent<YhyTKC>();
            Scenes.Sprite("yhy", yhy.transform).GetComponent<MeshRenderer>().sortingOrder = 4;
            yhy.an = Scenes.Sprite("an", yhy.transform);
            yhy.an.AddComponent<tk2dSpriteAnimator>().clips.Add(new tk2dSpriteAnimationClip { frames = new[] { "yhy1", "yhy2" }, wrapMode = tk2dSpriteAnimationClip.WrapMode.Loop });
            yhy.smile = Scenes.Obj("smile", yhy.transform);
        });
        yhy.init();
        // recovery hides the smile. After 1 s the piece has left the ball, is shrinking, and its
        // sprite is drawn at the sorting order passed in, 30.
        yhy.recovery(ship.gameObject, 30);
        Assert.False(yhy.smile.activeSelf);
        Host.Seconds(1);
        Assert.Null(yhy.transform.parent);
        Assert.InRange(yhy.transform.localScale.x, 0.3f, 0.99f);
        Assert.Equal(30, yhy.transform.Find("yhy").GetComponent<MeshRenderer>().sortingOrder);
        // 1.5 s later the ship's yhyNum is 1. The piece is inactive, back under the ball at (-2.5,
        // 2), with sorting order 4 again.
        Host.Seconds(1.5f);
        Assert.Equal(1, ship.GetComponent<Ship>().yhyNum);
        Assert.False(yhy.gameObject.activeSelf);
        Assert.Equal("ball", yhy.transform.parent.name);
        Assert.Equal(new Vector3(-2.5f, 2, 0), yhy.transform.position);
        Assert.Equal(4, yhy.transform.Find("yhy").GetComponent<MeshRenderer>().sortingOrder);

        yhy.gameObject.SetActive(true);
        yhy.recovery(ship.gameObject, 30);
        Host.Seconds(0.5f);
        // free during a second recovery returns the piece active to the same spot at full scale,
        // with the smile on. yhyNum stays 1.
        yhy.free();
        Host.Seconds(2);
        Assert.True(yhy.gameObject.activeSelf && yhy.smile.activeSelf);
        Assert.Equal(new Vector3(-2.5f, 2, 0), yhy.transform.position);
        Assert.Equal(1f, yhy.transform.localScale.x);
        Assert.Equal(1, ship.GetComponent<Ship>().yhyNum);
    }

    [Fact]
    public void TheAwardShipRoamsInsideTheMapAndIsUnlockedOnceWhenFreed()
    {
        UnityEngine.Random.InitState(5);
        // The map is 10 by 10, and the trigger edges sit at ±5.5.
        PanelGameTKC.mapW = PanelGameTKC.mapH = 10;
        PlayerPrefs.SetInt("tkc_ship3", 0);
        // award3's ship starts locked and award4's is already unlocked.
        PlayerPrefs.SetInt("tkc_ship4", 1);
        AwardTKC[] awards = new AwardTKC[2];
        Load("tkc_play", () =>
        {
            for (int i = 0; i < 4; i++)
            {
                float s = i % 2 == 0 ? 1 : -1;
                GameObject edge = Scenes.Obj(new[] { "edgeUp", "edgeDown", "edgeRight", "edgeLeft" }[i], null, i < 2 ? 0 : 5.5f * s, i < 2 ? 5.5f * s : 0);
                edge.AddComponent<BoxCollider>().size = i < 2 ? new Vector3(12, 1, 1) : new Vector3(1, 12, 1);
                edge.GetComponent<BoxCollider>().isTrigger = true;
            }
            for (int i = 0; i < 2; i++)
            {
                AwardTKC aw = awards[i] = Scenes.Obj("award" + (i + 3)).AddComponent<AwardTKC>();
                aw.body = aw.gameObject.AddComponent<Rigidbody>();
                aw.gameObject.AddComponent<BoxCollider>();
                aw.timer = Scenes.Obj("timer", aw.transform);
                aw.bg = Scenes.Button("bg", aw.transform, 0, 0, aw.gameObject, "onBox");
                aw.bg.GetComponent<BoxCollider>().enabled = false;
                aw.bg.SetActive(false);
                aw.an1 = Scenes.Obj("an1", aw.transform);
                aw.an2 = Scenes.Obj("an2", aw.transform);
                aw.an1.SetActive(false);
                aw.an2.SetActive(false);
                aw.bodyGO = Scenes.Sprite("ship", aw.transform);
                aw.bodyGO.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                Scenes.Obj("huoyan", aw.bodyGO.transform);
            }
        });
        AwardTKC a = awards[0];
        int turns = 0;
        Vector3 v = a.body.velocity;
        // Over 1800 frames the award stays within ±5.5 on both axes. Each frame whose velocity
        // differs from the last counts as a turn, and the expected range is 6 to 20 turns.
        for (int f = 0; f < 1800; f++)
        {
            Host.Step();
            Assert.InRange(Mathf.Abs(a.transform.position.x), 0, 5.5f);
            Assert.InRange(Mathf.Abs(a.transform.position.y), 0, 5.5f);
            turns += a.body.velocity == v ? 0 : 1;
            v = a.body.velocity;
        }
        Assert.InRange(turns, 6, 20);

        PanelGameTKC.award = null;
        // Freeing award4, whose ship is already unlocked, removes it. Freeing award3 unlocks
        // tkc_ship3 and makes it PanelGameTKC.award, parented to the camera.
        awards[1].getFree();
        a.getFree();
        Host.Step();
        Assert.Null(GameObject.Find("award4"));
        Assert.Equal(a.gameObject, PanelGameTKC.award);
        Assert.Equal(1, PlayerPrefs.GetInt("tkc_ship3"));
        Assert.Equal(Camera.main.transform, a.transform.parent);
        Assert.Equal(35, a.bodyGO.GetComponent<MeshRenderer>().sortingOrder);
        Assert.False(a.transform.Find("ship/huoyan").gameObject.activeSelf);
        Host.Seconds(0.6f);
        Assert.Equal(0.5f, a.bodyGO.transform.localScale.x, 3);
        // The path starts at "Main Camera" because award3 is now parented to the camera.
        Click("Main Camera/award3/bg");
        Assert.Null(GameObject.Find("award3"));
    }

    [Theory]
    [InlineData(GAMETYPE.TKC)]
    [InlineData(GAMETYPE.HDC)]
    public void TheCountdownShows321GoThenCallsThePanelAndGivesTheKeysBack(GAMETYPE gt)
    {
        Panel321 p = null;
        Caller game = null;
        Load("tkc_play", () =>
        {
            game = Scenes.Obj("panelGame").AddComponent<Caller>();
            p = Scenes.Obj("panel321").AddComponent<Panel321>();
            p.count = Scenes.Sprite("count", p.transform);
        });
        keyMonitor.getInstance().CurrentReceiver = game.gameObject;
        // Panel321 is told to call onBegin with 90 on the game object once the countdown ends.
        p.init(game.gameObject, "onBegin", gt, 90);
        tk2dSprite count = p.count.GetComponent<tk2dSprite>();
        string shown = "";
        for (int f = 0; f < 234; f++)
        {
            Host.Step();
            // Sampling at frames 30, 90, 150 and 210, each 60 frames apart, reads one sprite per
            // stage of the countdown.
            shown += f % 60 == 30 ? count.CurrentSprite.name + " " : "";
        }
        Assert.Equal("common_count3 common_count2 common_count1 common_go ", shown);
        Host.Key(KeyCode.Escape);
        Host.Step();
        // An Escape during the countdown reaches neither Caller method.
        Assert.Equal(0, game.keys + game.time);
        Host.Seconds(0.2f);
        // 0.2 s later onBegin has received 90, the panel is gone, and the next Escape reaches
        // Caller.
        Assert.Equal(90, game.time);
        Assert.Null(GameObject.Find("panel321"));
        Host.Key(KeyCode.Escape);
        Host.Step();
        Assert.Equal(1, game.keys);
    }

    [Theory]
    [InlineData(2, "tkc_map3")]
    [InlineData(6, "tkc_map6")]
    public void TkcSuccessUnlocksTheNextMapAndAnswersRetryAndNext(int map, string unlocked)
    {
        // mapNum 2 expects tkc_map3 to be unlocked, and mapNum 6 expects tkc_map6.
        ExchangeTKC.mapNum = map;
        PlayerPrefs.SetInt(unlocked, 0);
        GameObject prefab = null, game = null;
        Load("tkc_play", () => { prefab = Scenes.SuccessPanel(); game = Scenes.Obj("panelGame"); });
        keyMonitor.getInstance().CurrentReceiver = game;
        string answers = "";
        PanelSuccess.panelClose cb = a => answers += a + " ";
        GameObject panel = UnityEngine.Object.Instantiate(prefab);
        panel.GetComponent<PanelSuccess>().init(GAMETYPE.TKC, cb);
        // init unlocks the map at once and takes the key receiver.
        Assert.Equal(1, PlayerPrefs.GetInt(unlocked));
        Assert.Equal(panel, keyMonitor.getInstance().CurrentReceiver);
        Host.Seconds(1);
        Assert.Equal(Vector3.one, panel.GetComponent<PanelSuccess>().s3.transform.localScale);
        Click("panelSuccess(Clone)/buttonRetry");
        Assert.Null(GameObject.Find("panelSuccess(Clone)"));
        // Retry closes the panel and returns keys to the game object.
        Assert.Equal(game, keyMonitor.getInstance().CurrentReceiver);
        UnityEngine.Object.Instantiate(prefab).GetComponent<PanelSuccess>().init(GAMETYPE.TKC, cb);
        Click("panelSuccess(Clone)/buttonNext");
        Host.Key(KeyCode.Escape);
        Host.Step();
        // Over the retry tap, the next tap and an Escape press, the callback records only "retry"
        // and then "next".
        Assert.Equal("retry next ", answers);
    }
}

/// <summary>The play panel that starts the countdown (the play scene is not in this project).</summary>
public class Caller : MonoBehaviour
{
    /// <summary>
    /// time holds the value onBegin received, and keys counts onKeyCode calls.
    /// </summary>
    public int time, keys;

    void onBegin(int t)
    {
        time = t;
    }

    void onKeyCode(KeyCode kc)
    {
        keys++;
    }
}
