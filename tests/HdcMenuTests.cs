/*
 * Drives the HDC home screen, boat browsing and unlocking, boat painting, map choice and the
 * hand-over to hdc_play1. Load resets the shared ExchangeHDC state and the unlock prefs, loads the
 * level with an optional art hook that runs while it loads, and returns the panel's root. Paint
 * uses that hook to fill boat 1's part1 with a known gradient, then opens the boat and picks blue.
 * Drag draws a stroke through a part and Pixels reads the texture back, so each painting test
 * checks exact colours.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>HDC home, boat choice, painting, map choice and loading.</summary>
[Collection("Game")]
public class HdcMenuTests
{
    /// <summary>
    /// shipNum picks the boat the view starts on; with 2 it opens on boat 2. Boat 1 and map 1 are
    /// stored as locked here, so a test that finds them open shows they are always open.
    /// </summary>
    static GameObject Load(string level, int ship2 = 0, int map2 = 0, int shipNum = 1, Action<string> art = null)
    {
        Scenes.RegisterLevels();
        Exchange.GT = GAMETYPE.HDC;
        ExchangeHDC.shipNum = shipNum;
        ExchangeHDC.mapNum = 1;
        ExchangeHDC.ship = null;
        PlayerPrefs.SetInt("hdc_ship1", 0);
        PlayerPrefs.SetInt("hdc_map1", 0);
        PlayerPrefs.SetInt("hdc_ship2", ship2);
        PlayerPrefs.SetInt("hdc_map2", map2);
        ADControl.getInstance().IsShow = false;
        Application.LoadLevel(level);
        // art is attached only for the two frames of this load, so later loads never call it; a
        // null art attaches nothing.
        Host.LevelLoaded += art;
        Host.Step(2);
        Host.LevelLoaded -= art;
        LockScreen.getInstance().unlockAll();
        // Find yields null when the level has no panel of that name.
        return GameObject.Find(level == "hdc_home" ? "PanelHomeHDC" : "PanelGameHDC");
    }

    /// <summary>A tap, and a frame more: the tweens it starts may be stepped before the tap's handler.</summary>
    static void Tap(GameObject go)
    {
        SharedTests.Tap(go);
        Host.Step();
    }

    static string Logged(Action act)
    {
        // Console.Out is put back in finally, so a throwing action still restores it.
        TextWriter was = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try
        {
            act();
        }
        finally
        {
            Console.SetOut(was);
        }
        return log.ToString();
    }

    static Vector3 Screen(Vector3 world)
    {
        return Camera.main.WorldToScreenPoint(world);
    }

    /// <summary>Presses at a part's local point (dx, 0) and drags to (-dx, 0); releases unless told not to.</summary>
    static void Drag(GameObject part, float dx, bool release = true)
    {
        Host.PointerDown(Screen(part.transform.TransformPoint(new Vector3(dx, 0, 0))));
        // Moves to dx * (1 - i / 2): for dx = 0.3 the steps are 0.15, 0, -0.15 and -0.3, so the
        // stroke crosses the part's origin.
        for (int i = 1; i <= 4; i++)
        {
            Host.PointerMove(Screen(part.transform.TransformPoint(new Vector3(dx * (1 - i / 2f), 0, 0))));
        }
        // The pointer stays down for five frames so the stroke is drawn before any release.
        Host.Step(5);
        if (release)
        {
            Host.PointerUp(Screen(part.transform.TransformPoint(new Vector3(-dx, 0, 0))));
            Host.Step();
        }
    }

    /// <summary>The pixel at the middle of a 200 x 120 part, and its corner.</summary>
    static Color[] Pixels(GameObject part)
    {
        Color[] all = part.GetComponent<SpriteRenderer>().sprite.texture.GetPixels();
        // GetPixels runs row by row from the bottom left, so 60 * 200 + 100 is row 60, column 100,
        // the middle, and index 0 is the bottom-left corner.
        return new[] { all[60 * 200 + 100], all[0] };
    }

    static GameObject Part(PanelGameHDC g, int n)
    {
        return g.content.transform.Find("land" + n + "/ship" + n + "/body/part1").gameObject;
    }

    /// <summary>Boat 1, its part1 drawn in shades (the middle pixel 0.5 grey), grows for painting; blue is picked.</summary>
    static PanelGameHDC Paint()
    {
        PanelGameHDC g = Load("hdc_map", art: level =>
        {
            Texture2D tex = GameObject.Find("PanelGameHDC").transform.Find("panelScroll/content/land1/ship1/body/part1").GetComponent<SpriteRenderer>().sprite.texture;
            Color[] px = tex.GetPixels();
            for (int i = 0; i < px.Length; i++)
            {
                // Red follows the column, green the row, and blue is fixed at 0.5. The middle
                // pixel (100, 60) is (0.5, 0.5, 0.5) and the corner is (0, 0, 0.5), the values the
                // eraser and stroke tests expect.
                px[i] = new Color(i % 200 / 200f, i / 200 / 120f, 0.5f);
            }
            tex.SetPixels(0, 0, 200, 120, px, 0);
        }).GetComponent<PanelGameHDC>();
        Tap(g.ships[0]);
        // Half a second lets the boat finish growing before the colour is picked.
        Host.Seconds(0.5f);
        Tap(g.buttonColor[2]);
        return g;
    }

    [Fact]
    public void HomePlaysMapMusicPulsesStartAsksOnEscapeAndLoadsTheMapOnce()
    {
        GameObject home = null;
        Assert.Contains("HOME", Logged(() => home = Load("hdc_home")));
        HDC.ItselfAudio audio = GameObject.FindGameObjectWithTag("audio_hdc").GetComponent<HDC.ItselfAudio>();
        Assert.True(audio.m_AudioBG.isPlaying);
        Assert.Same(audio.acBGMap, audio.m_AudioBG.clip);
        GameObject start = home.GetComponent<PanelHomeHDC>().buttonStart;
        Host.Seconds(0.5f);
        // After 0.5 s the start button is mid-pulse, a little above its normal size.
        Assert.InRange(start.transform.localScale.x, 1.01f, 1.09f);

        // Both answers are tried in turn. Each round destroys its panel and clears the quit
        // request so the next round starts fresh.
        foreach (string answer in new[] { "close", "quit" })
        {
            Host.Key(KeyCode.Escape);
            Host.Step(2);
            PanelExit exit = GameObject.Find("panelExit(Clone)").GetComponent<PanelExit>();
            Assert.Equal("tuichu", exit.type);
            Assert.True(ADControl.getInstance().IsShow);
            Tap(answer == "close" ? exit.buttonClose : exit.buttonQuit);
            Assert.False(ADControl.getInstance().IsShow);
            Assert.Same(home, keyMonitor.getInstance().CurrentReceiver);
            Assert.Equal(answer == "quit", Host.QuitRequested);
            Assert.Equal(answer == "close", ADControl.getInstance().IsCanShowRest);
            Host.QuitRequested = false;
            UnityEngine.Object.Destroy(exit.gameObject);
        }

        // Two quick taps on start must load hdc_map only once.
        int loads = 0;
        Action<string> count = name => loads++;
        Host.LevelLoaded += count;
        Tap(start);
        Tap(start);
        Host.Seconds(1);
        Host.LevelLoaded -= count;
        Assert.Equal(1, loads);
        Assert.Equal("hdc_map", Application.loadedLevelName);
    }

    [Fact]
    public void ArrowsBrowseWithTheScreenLockedAnOpenBoatGrowsForPaintingBackReturnsAndEscapeGoesHome()
    {
        PanelGameHDC g = Load("hdc_map", ship2: 1).GetComponent<PanelGameHDC>();
        Assert.False(g.buttonL.activeSelf);
        Assert.True(g.buttonR.activeSelf);
        // Boats sit 9 apart; the right arrow slides them all by -9 while the screen is locked.
        Assert.Equal(9, g.ships[1].transform.localPosition.x, 3);
        Tap(g.buttonR);
        Assert.True(LockScreen.getInstance().isLocking());
        Host.Seconds(1.1f);
        Assert.False(LockScreen.getInstance().isLocking());
        Assert.Equal(-9, g.ships[0].transform.localPosition.x, 3);
        Assert.Equal(0, g.ships[1].transform.localPosition.x, 3);
        Assert.True(g.buttonL.activeSelf);
        Assert.False(g.buttonR.activeSelf);

        float downY = g.down.transform.localPosition.y;
        Tap(g.ships[1]);
        Assert.True(LockScreen.getInstance().isLocking());
        Host.Seconds(0.5f);
        Assert.False(LockScreen.getInstance().isLocking());
        Assert.True(g.ships[1].transform.localScale.x > 1.3f);
        // An opened boat grows past 1.3 and the panel named down rises by more than 2.
        Assert.True(g.down.transform.localPosition.y > downY + 2);
        Tap(g.buttonColor[0]);
        Drag(Part(g, 2), 0.3f);
        // The red pen reaches boat 2's part1 because boat 2 is the open one.
        Assert.Equal(Color.red, Pixels(Part(g, 2))[0]);

        Tap(g.buttonLL);
        Host.Seconds(0.5f);
        Assert.Equal(1, g.ships[1].transform.localScale.x, 3);
        Assert.Equal(downY, g.down.transform.localPosition.y, 3);
        // Back restores the boat's size, the panel's position and the boat's collider, so it can
        // be opened again.
        Assert.True(g.ships[1].GetComponent<BoxCollider>().enabled);
        Host.Key(KeyCode.Escape);
        Host.Step(2);
        Assert.Equal("hdc_home", Application.loadedLevelName);
    }

    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    public void LockedBoatsAndMapsShakeTheirLockOpenOnesAnswerAndBoat1AndMap1AreAlwaysOpen(int open)
    {
        // open sets both ship2 and map2; shipNum 2 starts the view on boat 2.
        PanelGameHDC g = Load("hdc_map", open, open, 2).GetComponent<PanelGameHDC>();
        Transform maps = g.panelSelectMap.transform;
        Assert.Equal(-9, g.ships[0].transform.localPosition.x, 3);
        Assert.Equal(0, g.ships[1].transform.localPosition.x, 3);
        Assert.True(g.buttonL.activeSelf);
        Assert.False(g.buttonR.activeSelf);
        Assert.False(g.ships[0].transform.Find("ship1/lock").gameObject.activeSelf);
        Assert.False(maps.Find("map1/lock").gameObject.activeSelf);
        Transform lock2 = g.ships[1].transform.Find("ship2/lock");
        Assert.Equal(open == 0, lock2.gameObject.activeSelf);
        Assert.Equal(open == 0, maps.Find("map2/lock").gameObject.activeSelf);

        Tap(g.ships[1]);
        // A locked boat shakes its lock right after the tap and is level again 0.5 s later; an
        // open one grows instead.
        Assert.Equal(open == 0, lock2.localEulerAngles.z != 0);
        Host.Seconds(0.5f);
        Assert.Equal(0, lock2.localEulerAngles.z);
        Assert.Equal(open == 1, g.ships[1].transform.localScale.x > 1.3f);
        // A locked boat cannot be opened, so boat 1 is opened to reach the maps.
        if (open == 0)
        {
            Tap(g.buttonL);
            Host.Seconds(1.1f);
            Tap(g.ships[0]);
            Host.Seconds(0.5f);
        }
        Tap(g.buttonRR);
        Host.Seconds(1);
        Assert.Equal(0, maps.localPosition.x, 3);

        Transform map2 = maps.Find("map2");
        Tap(map2.gameObject);
        Assert.Equal(open == 0, map2.Find("lock").localEulerAngles.z != 0);
        // Only an open map takes the selection marker and sets mapNum.
        Assert.Equal(open == 1, g.selected.activeSelf && g.selected.transform.parent == map2);
        Assert.Equal(1 + open, ExchangeHDC.mapNum);
    }

    [Fact]
    public void AStrokePaintsThePenColourAndTheSoundRunsWhileThePointerIsDown()
    {
        PanelGameHDC g = Paint();
        foreach (int n in new[] { 1, 2 })
        {
            Assert.Equal(Color.blue, g.content.transform.Find("land" + n + "/ship" + n).GetComponent<Painter>().currentColor);
        }
        AudioSource sound = GameObject.FindGameObjectWithTag("audio_hdc").GetComponent<HDC.ItselfAudio>().m_AudioPaint;
        // The pointer is held without release so the paint sound can be checked while it is down.
        Drag(Part(g, 1), 0.3f, false);
        Assert.True(sound.isPlaying);
        Host.PointerUp(Vector3.zero);
        Host.Step();
        Assert.False(sound.isPlaying);
        Color[] px = Pixels(Part(g, 1));
        Assert.Equal(Color.blue, px[0]);
        // The corner keeps its gradient colour, so the stroke touched only the middle; boat 2, not
        // drawn on, stays white.
        Assert.Equal(new Color(0, 0, 0.5f), px[1]);
        Assert.Equal(Color.white, Pixels(Part(g, 2))[0]);
    }

    [Fact]
    public void EraserRestoresAlphaClearsAndNothingPaintsWhileAnAdShowsOrPaintingIsOff()
    {
        PanelGameHDC g = Paint();
        GameObject part = Part(g, 1);
        Painter painter = g.content.transform.Find("land1/ship1").GetComponent<Painter>();
        Drag(part, 0.3f);
        painter.isEraser = true;
        Drag(part, 0.3f);
        // The eraser brings back the grey that blue covered. With isAlpha the same stroke keeps
        // the colour and zeroes alpha.
        Assert.Equal(new Color(0.5f, 0.5f, 0.5f), Pixels(part)[0]);
        painter.isEraser = false;
        painter.isAlpha = true;
        Drag(part, 0.3f);
        Color cleared = Pixels(part)[0];
        Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 0), cleared);
        painter.isAlpha = false;

        Tap(g.buttonColor[1]);
        // Neither a showing ad nor a closed boat (after back) lets a stroke change the pixel.
        ADControl.getInstance().IsShow = true;
        Drag(part, 0.3f);
        ADControl.getInstance().IsShow = false;
        Assert.Equal(cleared, Pixels(part)[0]);
        Tap(g.buttonLL);
        Host.Seconds(0.5f);
        Drag(part, 0.3f);
        Assert.Equal(cleared, Pixels(part)[0]);
    }

    [Fact]
    public void AnOpenMapSailsThePaintedBoatOffAndLoadingOpensItsLevelAfter3s()
    {
        PanelGameHDC g = Paint();
        Drag(Part(g, 1), 0.3f);
        Tap(g.buttonRR);
        Host.Seconds(1);
        Assert.Equal(0, g.panelSelectMap.transform.localPosition.x, 3);
        // Tapping map 1 must log no exception.
        Assert.DoesNotContain("Exception", Logged(() => Tap(g.panelSelectMap.transform.Find("map1").gameObject)));
        Assert.Equal(1, ExchangeHDC.mapNum);
        Host.Seconds(3.4f);
        // By 3.4 s the painted boat is detached as ExchangeHDC.ship without its lock, and the
        // loading panel is up.
        GameObject boat = ExchangeHDC.ship;
        Assert.Equal("ship1", boat.name);
        Assert.Null(boat.transform.parent);
        Assert.Null(boat.transform.Find("lock"));
        Assert.NotNull(GameObject.Find("panelLoading(Clone)"));
        // The level changes between 2.8 s and 3 s after this point; the boat survives the load
        // with its blue stroke.
        Host.Seconds(2.8f);
        Assert.Equal("hdc_map", Application.loadedLevelName);
        Host.Seconds(0.2f);
        Assert.Equal("hdc_play1", Application.loadedLevelName);
        Assert.True(boat != null);
        Assert.Equal(Color.blue, Pixels(boat.transform.Find("body/part1").gameObject)[0]);
        // The boat is destroyed and ExchangeHDC.ship cleared so neither carries into later tests.
        UnityEngine.Object.Destroy(boat);
        ExchangeHDC.ship = null;
        Host.Step();
    }
}
