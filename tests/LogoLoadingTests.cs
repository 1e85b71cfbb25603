/*
 * Tests the logo and loading scenes. They cover choosing the language from the process locale and
 * keeping it, applying saved mixer volumes, logging in with a kept id, when the logo music starts,
 * and how the loading bar, mask and scene switch progress. Where a test starts a second time it
 * passes Play.DataFolder back in, so the second start reads what the first one saved. Timings are
 * checked by bracketing them between two waits.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class LogoLoadingTests
{
    [Fact]
    public void Logo_FirstStartSavesTheSystemLanguage_ALaterStartKeepsIt()
    {
        // A Chinese locale is expected to give "CN", both in the settings and in the saved
        // SystemLanguage.
        Play.Start(lang: "zh_CN.UTF-8");
        Play.Do("wait 0.1");
        Assert.Equal("CN", GlobalSettings.CURRENT_LANGUAGE);
        Assert.Equal("CN", PlayerPrefs.GetString("SystemLanguage", "None"));

        // The second start uses an English locale, yet the saved CN is still expected to win.
        Play.Start(lang: "en_US.UTF-8", dataFolder: Play.DataFolder);
        Play.Do("wait 0.1");
        Assert.Equal("CN", GlobalSettings.CURRENT_LANGUAGE);
    }

    [Fact]
    public void Logo_UnknownSystemLanguageFallsBackToEnglish()
    {
        // A locale that is neither Chinese nor English is expected to save "EN".
        Play.Start(lang: "fr_FR.UTF-8");
        Play.Do("wait 0.1");
        Assert.Equal("EN", PlayerPrefs.GetString("SystemLanguage", "None"));
    }

    [Fact]
    public void Logo_AppliesVolumes_LogsInWithAKeptId()
    {
        Play.Start();
        Play.Do("wait 0.1");
        // With nothing saved, music is expected at -10 and effects at 0.
        Assert.Equal(-10f, Play.Mixer("bgmVol"));
        Assert.Equal(0f, Play.Mixer("sfxVol"));
        string id = PlayerPrefs.GetString("PlayFabCustomID", "");
        Assert.Equal("P_" + id, PlayFabManager.PLAYER_NAME);
        Assert.Contains($"PlayFab LoginWithCustomID {id} -> PlayFabId", Play.Output);
        // The first login is expected to log "new True". The second start with the kept id logs
        // "new False".
        Assert.Contains("new True", Play.Output);

        // These values are written before the restart, so the second start must apply -3 and -7
        // from PlayerPrefs.
        PlayerPrefs.SetFloat("mixerVolume_Music", -3f);
        PlayerPrefs.SetFloat("mixerVolume_SFX", -7f);
        Play.Start(dataFolder: Play.DataFolder);
        Play.Do("wait 0.1");
        Assert.Equal(-3f, Play.Mixer("bgmVol"));
        Assert.Equal(-7f, Play.Mixer("sfxVol"));
        Assert.Equal("P_" + id, PlayFabManager.PLAYER_NAME);
        Assert.Contains("new False", Play.Output);
    }

    [Fact]
    public void Logo_MusicStartsAt13_5s_TheAnimationOpensTheMenu()
    {
        Play.Start();
        Assert.DoesNotContain("sound", Play.Do("wait 13.4"));
        // The regex takes the logged time of the music, parsed with the invariant culture so that
        // '.' is read as the decimal point under any locale. It must fall between 13.5 and 13.55
        // s.
        float at = float.Parse(Regex.Match(Play.Do("wait 0.2"), @"sound Logo_BGM at ([\d.]+)s").Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture);
        Assert.InRange(at, 13.5f, 13.55f);
        Play.Do("wait 1.3");
        // The logo scene is still open at 14.9 s and is expected to give way to the menu by 15.1
        // s.
        Assert.Equal("LogoState", Engine.SceneName);
        Play.Do("wait 0.2");
        Assert.Equal("MenuState", Engine.SceneName);
    }

    [Fact]
    public void Loading_BarAndTextClimbTo100_MaskFades_SceneOpensAbout2sLater()
    {
        Play.Start("LoadingState");
        // The scene to open next is set after Play.Start, and the test expects MenuState to be
        // reached.
        GlobalSettings.CURRENT_LOADING_SCENE = "MenuState";
        Play.Do("wait 0.4");
        Assert.False(Play.Active("Bar_Loading"));
        Play.Do("wait 0.6");
        Assert.Equal("100%", Play.Get<UnityEngine.UI.Text>("Text_Loading").text);
        // At 100 percent the bar is expected to be 1200 wide.
        Assert.Equal(1200f, Play.Get<RectTransform>("Bar_Loading").sizeDelta.x);
        Animator mask = Play.Get<Animator>("Mask");
        Assert.False(mask.GetBool("FadeOut"));
        Play.Do("wait 2.1");
        Assert.True(mask.GetBool("FadeOut"));
        Play.Do("wait 1.9");
        // The fade is expected between 1.0 and 3.1 s, and the scene change between 5.0 and 5.3 s.
        Assert.Equal("LoadingState", Engine.SceneName);
        Play.Do("wait 0.3");
        Assert.Equal("MenuState", Engine.SceneName);
    }
}
