/*
 * These tests check the audio managers against the simulated host clock. HDC map music must not
 * restart while it plays, and playHaha repeats random laugh clips until stopHaha. TKC background
 * music follows ExchangeTKC.isBGSound, and setEffectCommon fills clip arrays from an AssetBundle
 * by clip name. The theory checks, for each game, that its own effect flag silences buttons and
 * laughs, and that a button's one-shot AudioSource is added under the audio object and removed
 * once its clip ends. The tests change static flags and the managers' clip arrays, so each one
 * puts back what it swapped.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The three audio managers and their ItselfAudio.</summary>
[Collection("Game")]
public class SharedTestsAudio
{
    [Fact]
    public void MusicDoesNotRestartTheLaughRepeatsUntilStoppedAndClipsLoadFromABundle()
    {
        SharedTests.Level();
        // Every flag is set true so that flags left by an earlier test in the same collection
        // cannot silence these checks.
        Exchange.isEffect = ExchangeHDC.isEffect = ExchangeTKC.isEffect = ExchangeTKC.isBGSound = true;
        HDC.AudioManagerScript hdc = HDC.AudioManagerScript.getInstance();
        HDC.ItselfAudio a = hdc.mainAudioScript;
        AudioClip map = a.acBGMap;
        // A 2-second clip with looping off shows whether the second call restarts it. The second
        // call comes at 1.5 s. A restart would keep the clip playing past 2.5 s, so silence at 2.5
        // s means the running clip was left alone.
        a.acBGMap = new AudioClip("map", 2);
        a.m_AudioBG.Stop();
        a.m_AudioBG.loop = false;
        hdc.playBGMap(true);
        Host.Seconds(1.5f);
        hdc.playBGMap(true);
        Host.Seconds(1);
        Assert.False(a.m_AudioBG.isPlaying);
        a.acBGMap = map;
        a.m_AudioBG.loop = true;

        // With seed 5, the first laugh starts between 6.9 s and 7.2 s after playHaha. Other seeds
        // would move that window.
        UnityEngine.Random.InitState(5);
        hdc.playHaha();
        Host.Seconds(6.9f);
        Assert.False(a.m_AudioEffect.isPlaying);
        Host.Seconds(0.3f);
        Assert.True(a.m_AudioEffect.isPlaying);
        Assert.Contains(a.m_AudioEffect.clip, a.hahas);
        // Still playing 7.5 s after the first laugh started, so the laughs repeat without another
        // call.
        Host.Seconds(7.5f);
        Assert.True(a.m_AudioEffect.isPlaying);
        hdc.stopHaha();
        // After stopHaha, no laugh plays for 16 s.
        Host.Seconds(16);
        Assert.False(a.m_AudioEffect.isPlaying);

        TKC.AudioManagerScript tkc = TKC.AudioManagerScript.getInstance();
        TKC.ItselfAudio t = tkc.mainAudioScript;
        tkc.playBGMap(true);
        Assert.True(t.m_AudioBG.isPlaying);
        ExchangeTKC.isBGSound = false;
        // With isBGSound false, playBGMap stops the background source instead of leaving it
        // playing.
        tkc.playBGMap(true);
        Assert.False(t.m_AudioBG.isPlaying);
        ExchangeTKC.isBGSound = true;

        AudioClip[] items = t.items, effects = t.effects, hahas = t.hahas;
        t.items = new AudioClip[22];
        t.effects = new AudioClip[6];
        t.hahas = new AudioClip[6];
        // The bundle holds 66 clips named item1..item22, 1..22 and haha1..haha22. The asserts show
        // each array is filled by name only up to its own length.
        var clips = new List<UnityEngine.Object>();
        for (int i = 1; i <= 22; i++)
        {
            clips.Add(new AudioClip("item" + i, 1));
            // Concatenating with an empty string gives clips named only by their number, which
            // playEffect is expected to select ("2" for 2, "6" for 6).
            clips.Add(new AudioClip("" + i, 1));
            clips.Add(new AudioClip("haha" + i, 1));
        }
        tkc.setEffectCommon(new AssetBundle(clips.ToArray()));
        tkc.playEffect(2);
        Assert.Equal("2", t.m_AudioEffect.clip.name);
        Assert.Equal("item22", t.items[21].name);
        Assert.Equal("haha5", t.hahas[4].name);
        tkc.muteEffect();
        t.items = items;
        t.effects = effects;
        t.hahas = hahas;

        items = a.items;
        effects = a.effects;
        hahas = a.hahas;
        a.items = new AudioClip[22];
        a.effects = new AudioClip[6];
        a.hahas = new AudioClip[3];
        // Loading with HDC's effect flag off shows that setEffectCommon fills the arrays whatever
        // the flag. With hahas sized 3, the last slot gets "haha3".
        ExchangeHDC.isEffect = false;
        hdc.setEffectCommon(new AssetBundle(clips.ToArray()));
        ExchangeHDC.isEffect = true;
        hdc.playEffect(6);
        Assert.Equal("6", a.m_AudioEffect.clip.name);
        Assert.Equal("haha3", a.hahas[2].name);
        hdc.muteEffect();
        a.items = items;
        a.effects = effects;
        a.hahas = hahas;
    }

    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    [InlineData(2)]
    public void EachFlagGatesItsEffectsAndOneShotSourcesGoAfterTheirClip(int game)
    {
        SharedTests.Level();
        Exchange.isEffect = ExchangeHDC.isEffect = ExchangeTKC.isEffect = true;
        // Maps the theory's game index to that game's own static flag: 0 is Exchange, 1 is
        // ExchangeHDC, 2 is ExchangeTKC. The tags on the next line use the same order.
        Action<bool> flag = b =>
        {
            if (game == 0) Exchange.isEffect = b;
            else if (game == 1) ExchangeHDC.isEffect = b;
            else ExchangeTKC.isEffect = b;
        };
        GameObject go = GameObject.FindGameObjectWithTag(new[] { "audio", "audio_hdc", "audio_tkc" }[game]);
        Action button = game == 0 ? AudioManagerScript.getInstance().playButton
            : game == 1 ? (Action)HDC.AudioManagerScript.getInstance().playButton : TKC.AudioManagerScript.getInstance().playButton;
        Action haha = game == 0 ? AudioManagerScript.getInstance().playHaha
            : game == 1 ? (Action)HDC.AudioManagerScript.getInstance().playHaha : TKC.AudioManagerScript.getInstance().playHaha;
        Action stop = game == 0 ? AudioManagerScript.getInstance().stopHaha
            : game == 1 ? (Action)HDC.AudioManagerScript.getInstance().stopHaha : TKC.AudioManagerScript.getInstance().stopHaha;
        // Reflection reads the public m_AudioEffect field by name, so the same line works for
        // whichever audio type sits first on the tagged object.
        AudioSource effect = (AudioSource)go.GetComponent<MonoBehaviour>().GetType().GetField("m_AudioEffect").GetValue(go.GetComponent<MonoBehaviour>());
        // The baseline count includes inactive sources, so the button's added source is the only
        // difference.
        int sources = go.GetComponentsInChildren<AudioSource>(true).Length;

        button();
        Assert.Equal(sources + 1, go.GetComponentsInChildren<AudioSource>(true).Length);
        Host.Seconds(0.6f);
        // 0.6 s later the one-shot source has been removed again.
        Assert.Equal(sources, go.GetComponentsInChildren<AudioSource>(true).Length);

        haha();
        // The laugh is started, then the flag is turned off. For 20 s (40 steps of 0.5 s) neither
        // the laugh nor a new button source may appear.
        flag(false);
        button();
        Assert.Equal(sources, go.GetComponentsInChildren<AudioSource>(true).Length);
        for (int i = 0; i < 40; i++)
        {
            Host.Seconds(0.5f);
            Assert.False(effect.isPlaying);
        }
        stop();
        flag(true);
        // After stop and with the flag back on, the laugh stays silent for 16 s (64 steps of 0.25
        // s).
        for (int i = 0; i < 64; i++)
        {
            Host.Seconds(0.25f);
            Assert.False(effect.isPlaying);
        }
    }
}
