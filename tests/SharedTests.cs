/*
 * Covers behaviour shared by the games: key delivery and the screen lock, the exit and loading
 * panels, ADControl's rest reminder, home-button reports, icon download and cache, and mini-game
 * bundles. Level loads an empty or given scene named shared and unlocks the screen. Exit opens an
 * exit panel whose answers are appended to a list, and Ad finds the ADControl object that takes
 * SendMessage commands. ADControl is one instance across tests, so tests clear its callbacks and
 * set relaxTimes back to 900 when done.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>Keys and lock, exit and loading panels, rest reminder, phone side, mini game.</summary>
[Collection("Game")]
public class SharedTests
{
    internal static void Level(Action build = null)
    {
        // Registering on every call lets each test supply its own build under the same level name.
        Host.RegisterLevel("shared", build ?? (() => { }));
        Application.LoadLevel("shared");
        Host.Step();
        // Unlocking after the load means each test starts with the screen unlocked.
        LockScreen.getInstance().unlockAll();
    }

    internal static void Tap(GameObject go)
    {
        Program.Tap(go.transform.position);
    }

    static PanelExit Exit(string type, List<string> heard)
    {
        PanelExit panel = ((GameObject)UnityEngine.Object.Instantiate(Scenes.ExitPanel())).GetComponent<PanelExit>();
        // One step lets the panel take the key receiver before the test acts.
        panel.initDelegate(type, heard.Add);
        Host.Step();
        return panel;
    }

    static GameObject Ad
    {
        get { return GameObject.Find("ADControl"); }
    }

    [Fact]
    public void EscapeOrAReachTheReceiverAndTheLockHoldsKeysAndTaps()
    {
        Level();
        var heard = new List<string>();
        PanelExit panel = Exit("fanhui", heard);
        // With everything locked, neither Escape nor a tap on close reaches the panel.
        LockScreen.getInstance().lockAll();
        Host.Key(KeyCode.Escape);
        Host.Step();
        Tap(panel.buttonClose);
        Assert.Empty(heard);
        LockScreen.getInstance().unlockAll();
        // Once unlocked, A is answered as Escape is; a fanhui panel answers close.
        Host.Key(KeyCode.A);
        Host.Step();
        Assert.Equal(new[] { "close" }, heard);
    }

    [Fact]
    public void ExitPanelTakesTheKeysAnswersByButtonAndGivesThemBackAndLoadingClosesAfter3s()
    {
        Level();
        GameObject before = Scenes.Obj("before");
        keyMonitor.getInstance().CurrentReceiver = before;
        var heard = new List<string>();
        PanelExit panel = Exit("tuichu", heard);
        // The panel holds the key receiver while open and returns it to before after either
        // answer; close also destroys the panel.
        Assert.Same(panel.gameObject, keyMonitor.getInstance().CurrentReceiver);
        Tap(panel.buttonQuit);
        Assert.Equal(new[] { "quit" }, heard);
        Assert.Same(before, keyMonitor.getInstance().CurrentReceiver);
        UnityEngine.Object.Destroy(panel.gameObject);
        panel = Exit("tuichu", heard);
        Tap(panel.buttonClose);
        Assert.Equal(new[] { "quit", "close" }, heard);
        Assert.True(panel == null);
        Assert.Same(before, keyMonitor.getInstance().CurrentReceiver);

        PanelLoading loading = ((GameObject)UnityEngine.Object.Instantiate(Scenes.LoadingPanel())).GetComponent<PanelLoading>();
        loading.initDelegate(heard.Add);
        Host.Step();
        Assert.Same(loading.gameObject, keyMonitor.getInstance().CurrentReceiver);
        // The loading panel answers close between 2.9 s and 3.1 s, as the third entry after quit
        // and close.
        Host.Seconds(2.9f);
        Assert.Equal(2, heard.Count);
        Host.Seconds(0.2f);
        Assert.Equal("close", heard[2]);
        Assert.Same(before, keyMonitor.getInstance().CurrentReceiver);
    }

    [Theory]
    [InlineData("tuichu", "close")]
    [InlineData("fanhui", "close")]
    [InlineData("xiuxi", "quit")]
    public void EscapeClosesTheExitPanelButQuitsTheRestPanel(string type, string answer)
    {
        Level();
        var heard = new List<string>();
        PanelExit panel = Exit(type, heard);
        Assert.Equal("exit_" + type, panel.bg.GetComponent<tk2dSprite>().CurrentSprite.name);
        // A xiuxi panel hides close, and Escape on it answers quit; the other types answer close.
        Assert.Equal(type != "xiuxi", panel.buttonClose.activeSelf);
        Host.Key(KeyCode.Escape);
        Host.Step();
        Assert.Equal(new[] { answer }, heard);
    }

    [Fact]
    public void RestShowsWhenTheCountReachesTouchTimeMaxOnceTheViewIsLandscape()
    {
        Level();
        int shown = 0;
        ADControl.getInstance().PanelRestShowCallBack = () => shown++;
        ADControl.getInstance().IsCanShowRest = true;
        try
        {
            // With the max at 10, the reminder shows between 4.9 s and 5.1 s.
            Ad.SendMessage("relaxTimes", "10");
            Host.Seconds(4.9f);
            Assert.Equal(0, shown);
            Host.Seconds(0.2f);
            Assert.Equal(1, shown);
            // In portrait it is held back however long it waits, and it shows on the first frame
            // back in landscape.
            Host.SetScreen(768, 1152);
            Host.Seconds(10);
            Assert.Equal(1, shown);
            Host.SetScreen(1152, 768);
            Host.Step();
            Assert.Equal(2, shown);
        }
        finally
        {
            Host.SetScreen(1152, 768);
            Ad.SendMessage("relaxTimes", "900");
            ADControl.getInstance().PanelRestShowCallBack = null;
        }
    }

    [Fact]
    public void ReturningFromAPauseShowsRestUnlessTempClosed()
    {
        Level();
        int shown = 0;
        ADControl.getInstance().PanelRestShowCallBack = () => shown++;
        ADControl.getInstance().IsCanShowRest = true;
        ADControl.getInstance().IsTempClose = true;
        // A pause with IsTempClose set shows nothing and clears the flag, so the next pause shows
        // rest. With IsCanShowRest false, no rest shows.
        Host.Pause(true);
        Host.Pause(false);
        Assert.Equal(0, shown);
        Assert.False(ADControl.getInstance().IsTempClose);
        Host.Pause(true);
        Host.Pause(false);
        Assert.Equal(1, shown);
        ADControl.getInstance().IsCanShowRest = false;
        Host.Pause(true);
        Host.Pause(false);
        Assert.Equal(1, shown);
        // Starting from 0, touch time reads exactly 10 after 5.1 s.
        ADControl.getInstance().CurrentTouchTime = 0;
        Host.Seconds(5.1f);
        Assert.Equal(10f, ADControl.getInstance().CurrentTouchTime);
        ADControl.getInstance().PanelRestShowCallBack = null;
        Ad.SendMessage("relaxTimes", "900");
    }

    [Fact]
    public void HomeButtonsAreReportedTheIconDownloadFailsAndTheSettingsAreStoredAndReported()
    {
        Level();
        var heard = new List<string>();
        ADControl.homeButton report = (name, obs) => heard.Add(name + "=" + (obs == null ? "null" : obs[0]));
        // Setting the callback at once reports the three buttons and starts downloading the icon
        // from getIconSrc.
        ADControl.getInstance().HomeButtonCallBack = report;
        Assert.Equal(new[] { "leftTop=1", "rightTop=1", "rightBottom=1" }, heard);
        // isDownloadingList is private, so it is read by reflection; it maps each icon URL to
        // whether its download is running.
        var downloading = (Dictionary<string, bool>)typeof(ADControlInterface).GetField("isDownloadingList", BindingFlags.NonPublic | BindingFlags.Instance)
            .GetValue(Ad.GetComponent<ADControlInterface>());
        string url = ADControl.getInstance().SafeCall_Return_string("getIconSrc");
        Assert.True(downloading[url]);
        // Polls up to 1000 frames with 10 ms sleeps, about 10 s, until the download ends.
        for (int i = 0; i < 1000 && downloading[url]; i++)
        {
            Host.Step();
            Thread.Sleep(10);
        }
        Assert.False(downloading[url]);
        // A failed download adds no report and no icon sprite.
        Assert.Equal(3, heard.Count);
        Assert.Empty(ADControl.getInstance().IconSprites);

        Ad.SendMessage("setEffect", "0");
        Ad.SendMessage("setBG", "1");
        // Each setting is reported through the same callback and saved in its pref.
        Assert.Equal(new[] { "effect=0", "bg=1" }, heard.GetRange(3, 2));
        Assert.Equal(0, PlayerPrefs.GetInt("omaEffect"));
        Assert.Equal(1, PlayerPrefs.GetInt("omaBG"));
        ADControl.getInstance().HomeButtonCallBack = report;
        // Setting the callback again starts a new download.
        Assert.True(downloading[url]);
        ADControl.getInstance().HomeButtonCallBack = null;
    }

    [Fact]
    public void ADownloadedIconReachesTheIconCallbackWhichLaterGetsItFromTheCache()
    {
        Level();
        string png = Path.Combine(Path.GetTempPath(), "shared_icon.png");
        // Writes a 24-byte file with the PNG signature and the two set bytes; the test expects the
        // loaded texture to be 194 wide.
        byte[] header = new byte[24];
        new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }.CopyTo(header, 0);
        header[19] = 194;
        header[23] = 97;
        File.WriteAllBytes(png, header);
        var icons = new List<Sprite>();
        try
        {
            ADControl.getInstance().IconShowCallBack = icons.Add;
            Ad.GetComponent<ADControlInterface>().getIconImage("file://" + png);
            Assert.Equal(194, icons.Single().texture.width);
            // With the sprite cached under the icon URL, assigning the callback delivers it at
            // once from the cache.
            ADControl.getInstance().IconSprites[ADControl.getInstance().SafeCall_Return_string("getIconSrc")] = icons[0];
            ADControl.getInstance().IconShowCallBack = icons.Add;
            Assert.Equal(new[] { icons[0], icons[0] }, icons);
        }
        finally
        {
            ADControl.getInstance().IconShowCallBack = null;
            ADControl.getInstance().IconSprites.Clear();
        }
    }

    [Fact]
    public void AFailingReportFallsBackToTheDefaultButtons()
    {
        Level();
        var heard = new List<string>();
        // The callback throws for each 1 value. ADControl then reports 0 for the three buttons and
        // null for leftBottom.
        ADControl.getInstance().HomeButtonCallBack = (name, obs) =>
        {
            if (obs != null && "1".Equals(obs[0]))
            {
                throw new InvalidOperationException();
            }
            heard.Add(name + "=" + (obs == null ? "null" : obs[0]));
        };
        Assert.Equal(new[] { "leftTop=0", "rightTop=0", "rightBottom=0", "leftBottom=null" }, heard);
        ADControl.getInstance().HomeButtonCallBack = null;
    }

    /// <summary>
    /// Writes a one-byte bundle file into StreamingAssets, registers its level and records the
    /// states reported over two frames. The callback is cleared before returning.
    /// </summary>
    static List<string> MiniGame(string arg)
    {
        Directory.CreateDirectory(Application.streamingAssetsPath);
        File.WriteAllBytes(Path.Combine(Application.streamingAssetsPath, "sharedmini.unity3d"), new byte[] { 1 });
        Host.RegisterLevel("sharedmini", () => Scenes.Obj("mini"));
        var states = new List<string>();
        ADControl.getInstance().MiniGameCallBack = states.Add;
        // arg is file|source: buildin reads the file from StreamingAssets, while net reads it from
        // a URL.
        Ad.SendMessage("startMiniGame", arg);
        Host.Step(2);
        ADControl.getInstance().MiniGameCallBack = null;
        return states;
    }

    [Fact]
    public void AMiniGameFromStreamingAssetsLoadsItsLevelAndKeepsItsBundle()
    {
        Level();
        AssetBundle previous = new AssetBundle();
        ADControl.getInstance().currentMiniGameAB = previous;
        PlayerPrefs.SetString("homeName", "");
        Assert.Equal(new[] { "loading", "success" }, MiniGame("sharedmini.unity3d|buildin"));
        Assert.Equal("shared", PlayerPrefs.GetString("homeName"));
        // The previous bundle is gone and replaced by the new one, and homeName records shared as
        // the scene left.
        Assert.True(previous == null);
        Assert.Equal("sharedmini.unity3d", ADControl.getInstance().currentMiniGameAB.name);
        Assert.Equal("sharedmini", Application.loadedLevelName);
    }

    [Theory]
    [InlineData("nomini.unity3d|buildin", false)]
    [InlineData("file:///nowhere/nomini.unity3d|net", false)]
    [InlineData("file://STREAM/sharedmini.unity3d|net", true)]
    public void AMiniGameThatCannotBeReadFailsAndAPathOneLoads(string arg, bool loads)
    {
        Level();
        List<string> states = MiniGame(arg.Replace("STREAM", Application.streamingAssetsPath));
        // A missing file fails and the shared level stays; a file URL into StreamingAssets loads
        // through net.
        Assert.Equal(new[] { "loading", loads ? "success" : "failed" }, states);
        Assert.Equal(loads ? "sharedmini" : "shared", Application.loadedLevelName);
    }
}
