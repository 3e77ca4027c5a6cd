/*
 * One level builds several small scene parts and checks each one. A Messenger listener added
 * before the level load gets no broadcast afterwards. The follower camera ends at (4, 2, -15).
 * SphereMirror turns uv x 0.25 into 0.75, and ParSortOrder applies sorting order 7.
 * PanelSelectHard leaves its camera in place. The test then checks Vibrate's console output, that
 * an Itself object survives a reload, and that UI scaling follows the screen size.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The small parts, in a level as a scene would hold them.</summary>
[Collection("Game")]
public class SharedTestsSmallParts
{
    [Fact]
    public void SmallPartsDoTheirWorkInALevel()
    {
        int pinged = 0;
        // The listener is added before Level, so the broadcast after loading shows that loading
        // leaves it unreached and pinged stays 0.
        Messenger.AddListener("sharedPing", () => pinged++);
        GameObject sphere = null, par = null, ca = null;
        SharedTests.Level(() =>
        {
            Scenes.Obj("Character", null, 3, 2, 0);
            Scenes.Obj("follower", null, 0, 0, -15).AddComponent<CameraController>();
            sphere = Scenes.Obj("sphere");
            sphere.AddComponent<MeshFilter>().mesh = new Mesh { uv = new[] { new Vector2(0.25f, 0.5f) } };
            sphere.AddComponent<SphereMirror>();
            par = Scenes.Obj("par");
            par.AddComponent<ParticleRenderer>();
            par.AddComponent<ParSortOrder>().sortingOrder = 7;
            Scenes.Obj("kept").AddComponent<Itself>();
            GameObject hard = Scenes.Obj("hard");
            hard.AddComponent<tk2dButton>().buttonDownSprite = "some.package";
            ca = Scenes.Obj("ca", null, 0, 0, -10);
            ca.AddComponent<Camera>();
            ca.AddComponent<tk2dCamera>();
            // PanelSelectHard gets the camera created just above. The asserts later show the
            // camera still at (0, 0, -10) after 3 s.
            hard.AddComponent<PanelSelectHard>().ca = ca;
        });
        Messenger.Broadcast("sharedPing");
        Assert.Equal(0, pinged);
        Assert.Equal(7, par.GetComponent<ParticleRenderer>().sortingOrder);
        Host.Seconds(3);
        Vector3 follower = GameObject.Find("follower").transform.position;
        Assert.True(Vector3.Distance(new Vector3(4, 2, -15), follower) < 0.01f, follower.ToString());
        Assert.Equal(new Vector2(0.75f, 0.5f), sphere.GetComponent<MeshFilter>().mesh.uv[0]);
        Assert.Equal(new Vector3(0, 0, -10), ca.transform.position);

        var log = new StringWriter();
        TextWriter stdout = System.Console.Out;
        // Console output is captured in a StringWriter. It is restored before the assert so that a
        // failure does not leave later output redirected.
        System.Console.SetOut(log);
        Vibrate.VibrateFunc();
        System.Console.SetOut(stdout);
        Assert.Contains("Handheld.Vibrate", log.ToString());

        Host.SetScreen(2400, 1080);
        // Reloading the level checks that "kept" survived. It is then destroyed so it cannot carry
        // into later tests.
        SharedTests.Level();
        GameObject kept = GameObject.Find("kept");
        Assert.NotNull(kept);
        UnityEngine.Object.Destroy(kept);
        PanelLoading loading = ((GameObject)UnityEngine.Object.Instantiate(Scenes.LoadingPanel())).GetComponent<PanelLoading>();
        Host.Step();
        // At 2400x1080, getXY returns (1, 0.675). Switching to 1152x768 is expected to rescale the
        // loading panel's bg to an x scale of 1.25.
        Assert.Equal(new Vector2(1, 0.675f), UIadaptation.getXY());
        Host.SetScreen(1152, 768);
        Assert.Equal(1.25f, loading.bg.transform.localScale.x, 4);
    }
}
