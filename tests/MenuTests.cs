/*
 * Tests the menu scene: the old-save wipe, the language switch, the volume sliders, the
 * questionnaire sent to PlayFab, and the start, quit and credit buttons. Some tests restart with
 * Play.DataFolder to check that a choice survives a new start. Music reads the AudioSource on
 * MusicManager.instance afresh on each use. Timings are checked by bracketing them between waits.
 */
using System.Linq;
using PlayFab;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    static AudioSource Music => MusicManager.instance.GetComponent<AudioSource>();

    [Fact]
    public void Menu_OpensAfterTheLogo_WipesAnOldSave_ShowsTextsMusicAndName()
    {
        Play.Start();
        // An older save version and an extra key are written before the logo ends, so the menu's
        // version check sees them.
        ES3.Save<float>("saveData_Ver", 0.05f, "savedata/global.cc");
        ES3.Save<int>("old", 1, "savedata/global.cc");
        Play.Do("wait 15.2");
        Assert.Equal("MenuState", Engine.SceneName);
        Assert.Equal(0.1f, ES3.Load<float>("saveData_Ver", "savedata/global.cc", 0));
        // The -1 default shows that the "old" key is gone, so the whole file was wiped and
        // restamped at version 0.1.
        Assert.Equal(-1, ES3.Load<int>("old", "savedata/global.cc", -1));
        Assert.True(Cursor.visible);
        Assert.Equal("Menu_BGM", Music.clip.name);
        Assert.True(Music.isPlaying);
        Assert.Equal("Start Game", Play.Get<Text>("Text_StartGame").text);
        Assert.Equal("", Play.Get<InputField>("InputField_PlayerName").text);

        // After answering the questionnaire and giving a name, a new start on the same data must
        // not reset the save and must keep the name "Bob".
        Play.Do("set Toggle_Hours0 true; click Button_HoursNext; set InputField_PlayerName Bob; click Button_NameNext");
        Play.Start(dataFolder: Play.DataFolder);
        Play.Do("wait 15.2");
        Assert.DoesNotContain("Savedata Reset", Play.Output);
        Assert.Equal("Bob", Play.Get<InputField>("InputField_PlayerName").text);
    }

    [Fact]
    public void Menu_LanguageButton_SwapsEveryTextAndSwapper_AndTheNextStartKeepsIt()
    {
        Play.Start("MenuState");
        Play.Do("wait 0.1; click Button_Options; click Button_Language");
        Assert.Equal("开始游戏", Play.Get<Text>("Text_StartGame").text);
        Assert.Equal("中文", Play.Get<Text>("Text_Language").text);
        Assert.Equal("音乐\n音效", Play.Get<SuperTextMesh>("Text_Setting").text);
        Assert.True(Play.Active("Logo_CN"));
        Assert.False(Play.Active("Logo_EN"));
        Play.Do("click Button_Language");
        Assert.Equal("Start Game", Play.Get<Text>("Text_StartGame").text);
        Assert.True(Play.Active("Logo_EN"));

        GlobalSettings.CURRENT_LANGUAGE = "JP";
        // JP is neither language the button switches between. A click from JP is expected to give
        // EN, and the next click CN, which the restart then keeps.
        Play.Do("click Button_Language");
        Assert.Equal("EN", GlobalSettings.CURRENT_LANGUAGE);
        Play.Do("click Button_Language");
        Play.Start(dataFolder: Play.DataFolder);
        Play.Do("wait 0.1");
        Assert.Equal("CN", GlobalSettings.CURRENT_LANGUAGE);
    }

    [Fact]
    public void Menu_Options_SlidersSetTheMixer_BackSaves_TheNextStartRestores()
    {
        Play.Start("MenuState");
        Play.Do("wait 0.1");
        // The expected values fit dB = -10 / (v + 0.15) + 9. Solving for the default -10 gives v =
        // 1/1.9 - 0.15, about 0.376. Setting v = 1 gives about 0.30, and v = 0 gives about -57.67.
        Assert.Equal(1f / 1.9f - 0.15f, Play.Get<Slider>("Slider_Music").value, 3);
        Play.Do("click Button_Options; set Slider_Music 1; set Slider_SFX 0");
        Assert.Equal(-10f / 1.15f + 9f, Play.Mixer("bgmVol"), 3);
        Assert.Equal(-10f / 0.15f + 9f, Play.Mixer("sfxVol"), 3);
        // The -10 default passes if the key is either missing or still -10, so the new value must
        // not be stored before Back is clicked.
        Assert.Equal(-10f, PlayerPrefs.GetFloat("mixerVolume_Music", -10f));
        Play.Do("click Button_OptionsBack");
        Assert.False(Play.Active("OptionsPanel"));
        Assert.Equal(-10f / 1.15f + 9f, PlayerPrefs.GetFloat("mixerVolume_Music", 0), 3);

        Play.Start(dataFolder: Play.DataFolder);
        Play.Do("wait 0.1");
        Assert.Equal(-10f / 1.15f + 9f, Play.Mixer("bgmVol"), 3);
        Play.Do("wait 15.2");
        // After the restart the sliders must be rebuilt from the saved volumes at their extremes,
        // 1 and 0.
        Assert.Equal(1f, Play.Get<Slider>("Slider_Music").value, 3);
        Assert.Equal(0f, Play.Get<Slider>("Slider_SFX").value, 3);
    }

    [Fact]
    public void Menu_Questionnaire_RecordsTheAnswersAndTheName()
    {
        Play.Start("MenuState");
        Play.Do("wait 0.1; set Toggle_Option1 true");
        // Switching on Toggle_Option1 sets only index 1 of the four answers.
        Assert.Equal(new[] { false, true, false, false }, PlayFabManager.questionaires);
        Assert.False(Play.Active("Button_HoursNext"));
        // In a group, the Toggle stub ignores switching the toggle that is on to off. Clicking
        // Hours1 and then Hours3 leaves Hours3 on, and "set Hours3 false" changes nothing, so only
        // index 3 stays on.
        Play.Do("click Toggle_Hours1; click Toggle_Hours3; set Toggle_Hours3 false");
        Assert.Equal(new[] { false, false, false, true, false }, Enumerable.Range(0, 5).Select(i => Play.Get<Toggle>("Toggle_Hours" + i).isOn));
        Assert.Equal(18f, PlayFabManager.questionaires_VideoGameHoursPerWeek);
        Play.Do("click Button_HoursNext; set InputField_PlayerName Bob");
        // Nothing may reach PlayFab before the name is confirmed. The NameNext click must then
        // send exactly one display-name update and one data update.
        Assert.DoesNotContain("UpdateUser", Play.Output);
        string sent = Play.Do("click Button_NameNext");
        Assert.Single(sent.Split('\n'), l => l.StartsWith("PlayFab UpdateUserTitleDisplayName"));
        Assert.Single(sent.Split('\n'), l => l.StartsWith("PlayFab UpdateUserData"));
        PlayFabClientAPI.Account account = PlayFabClientAPI.Read().Accounts.Values.Single();
        Assert.Equal("Bob", account.DisplayName);
        // The answers are stored as bool.ToString values joined by commas, and the hours as "18".
        Assert.Equal("False,True,False,False", account.Data["Questionaires"]);
        Assert.Equal("18", account.Data["VideoGameHoursPerWeek"]);
        Assert.Equal("Bob", PlayFabManager.PLAYER_NAME);
    }

    [Fact]
    public void Menu_StartGame_FadesMusicAndMask_LoadsGameStateAfter3s()
    {
        Play.Start("MenuState");
        Play.Do("wait 0.1; click Button_StartGame; wait 1");
        Assert.True(Play.Get<Animator>("Mask").GetBool("FadeOut"));
        // One second into the fade, the music volume is expected to be about half, and the Stage
        // is expected to have moved below zero.
        Assert.InRange(Music.volume, 0.4f, 0.6f);
        Assert.True(Play.Find("Stage").transform.position.y < 0);
        Play.Do("wait 1.8");
        // At 2.8 s the music has stopped, but the scene is still the menu.
        Assert.False(Music.isPlaying);
        Assert.Equal("MenuState", Engine.SceneName);
        Play.Loading("GameState", 0.3f);
    }

    [Fact]
    public void Menu_QuitButtonAndEscapeEndTheRun()
    {
        Play.Start("MenuState");
        Play.Do("wait 0.1; click Button_Quit; wait 1");
        Assert.True(Engine.QuitRequested);
        Play.Start("MenuState");
        Play.Do("wait 0.1; key Escape");
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void Menu_Buttons_HoverAndPressColours_PressOffset_Links_AndTheLetsPlayButton()
    {
        Play.Start("MenuState");
        Play.Do("wait 0.1; hover Button_Quit; wait 1");
        // Hovering is expected to tint Quit to 0.9 red. Pressing gives 0.7 red and a 10-unit drop,
        // from -40 to -50.
        Assert.Equal(0.9f, Play.Get<Image>("Button_Quit").color.r, 2);
        Play.Do("click Button_Credits; wait 2");
        Assert.Equal(0.7f, Play.Get<Image>("Button_Credits").color.r, 2);
        Assert.Equal(-50f, Play.Get<RectTransform>("Button_Credits").anchoredPosition.y, 1);
        Assert.Contains("OpenURL https://example.com/credits", Play.Do("click Link_Credits"));
        // The homepage link is expected to open nothing.
        Assert.DoesNotContain("OpenURL", Play.Do("click Link_Homepage"));
        Play.Do("click Button_CreditsBack; wait 2");
        Assert.False(Play.Active("CreditsPanel"));
        Assert.Equal(-40f, Play.Get<RectTransform>("Button_Credits").anchoredPosition.y, 1);
        Play.Do("click Button_Options; click Button_OptionsBack; click Button_Options; wait 2");
        // After a quick Back and a reopen, the Back button's red channel must be back at 1.
        Assert.Equal(1f, Play.Get<Image>("Button_OptionsBack").color.r, 2);

        Play.Do("set Toggle_Hours0 true; click Button_HoursNext; click Button_LetsPlay; wait 2.9");
        // Even after LetsPlay, the scene is still the menu at 2.9 s.
        Assert.Equal("MenuState", Engine.SceneName);
        Play.Loading("GameState", 0.2f);
    }

    [Fact]
    public void Menu_Decorations_TitleShowsUp_EyesBlink_CanvasScales_UIManagerIsRegistered()
    {
        // Seeding before Play.Start makes the title timing and the blink times repeat from one run
        // to the next.
        UnityEngine.Random.InitState(1);
        Play.Start("MenuState");
        Play.Do("wait 1");
        Assert.False(Play.Active("Title"));
        Play.Do("wait 1.1");
        Assert.Equal("<c=watermelon><w=seasick>Not 4 Usual Games", Play.Get<SuperTextMesh>("Title").text);
        // The expected 800 by 450 differs from the stub CanvasScaler's default of 800 by 600.
        Assert.Equal(800f, Play.Get<CanvasScaler>("Canvas").referenceResolution.x, 3);
        Assert.Equal(450f, Play.Get<CanvasScaler>("Canvas").referenceResolution.y, 3);
        // Play.Field reads the private localReference field. Its "Reference" entry must be the
        // very UIManager on the Canvas.
        var reference = Play.Field<LocalReference>(Play.Get<Reference_UIManager>("Canvas"), "localReference");
        Assert.Same(Play.Get<UIManager>("Canvas"), reference.GetReference<UIManager>("Reference"));

        SpriteRenderer eyes = Play.Get<SpriteRenderer>("Eyes");
        // Up to 6000 frames are allowed for the first blink. The eyes must then reopen within 0.6
        // s.
        for (int i = 0; i < 6000 && eyes.sprite.name == "Eyes_Open"; i++) Engine.Frame();
        Assert.Equal("Eyes_Closed", eyes.sprite.name);
        Play.Do("wait 0.6");
        Assert.Equal("Eyes_Open", eyes.sprite.name);
    }
}
