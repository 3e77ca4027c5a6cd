/*
 * Starts the game through the HDC launcher and checks that it loads hdc_home and sets Exchange.GT.
 * It also checks the sound flags restored from prefs: omaEffect 2 reads as effects off, and
 * background sound, with no pref set, comes up on and is stored as 1.
 */
using UnityEngine;
using Xunit;

[Collection("Game")]
public class LaunchTests
{
    [Fact]
    public void LaunchLoadsTheGameHomeAndRestoresTheSoundFlags()
    {
        bool homeBuilt = false;
        Host.RegisterLevel("hdc_home", () => homeBuilt = true);
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt("omaEffect", 2);
        Host.Build(() => Scenes.Launcher(GAMETYPE.HDC));
        Host.Step();

        Assert.True(homeBuilt);
        Assert.Equal("hdc_home", Application.loadedLevelName);
        Assert.Equal(GAMETYPE.HDC, Exchange.GT);
        Assert.False(ExchangeTKC.isEffect);
        Assert.True(ExchangeTKC.isBGSound);
        Assert.Equal(1, PlayerPrefs.GetInt("omaBG", -1));
        UserData.getInstance().LevelStarArray = "3,2,1";
        Assert.Equal("3,2,1", UserData.getInstance().LevelStarArray);
    }
}
