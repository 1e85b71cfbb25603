/*
 * Builds the menu scene. It does not use a Round; it makes its own LocalReference, canvas, mask
 * and MenuManager. The main buttons call MenuManager methods through Build.Button delegates. The
 * options and credits buttons have no delegate and open their hidden panels through
 * Button_GameObjectTrigger, and each panel's back button closes it and deselects its opener. The
 * questionnaire runs from choice toggles to an hours group, a name page and a play button that
 * loads GameState. Last, the manager is given its sliders, toggles and field, and every
 * translatable text is handed to TextDisplayer_Menu.
 */
using UnityEngine;
using UnityEngine.UI;
using static Build;

/// <summary>
/// The menu: start, options (volumes, language), credits, quit, the questionnaire, and the
/// decorations around them.
/// </summary>
public static class MenuState
{
    public static void Create()
    {
        Music();
        // This reference is used only by the canvas's Reference_UIManager.
        var reference = ScriptableObject.CreateInstance<LocalReference>();
        Transform canvas = Canvas();
        Add<CanvasScalerFix>(canvas.gameObject);
        Add<UIManager>(canvas.gameObject);
        Add<Reference_UIManager>(canvas.gameObject, "localReference", reference);
        Animator mask = Mask(canvas);
        // The menu's music and mixer are set here, and maskAnim is the same mask the play button
        // fades with.
        MenuManager menu = Add<MenuManager>(Obj("MenuManager"), "bgm", Clip("Menu_BGM", 60f), "masterMixer", Mixer, "maskAnim", mask);

        // Decorations
        SpriteRenderer eyes = Add<SpriteRenderer>(Obj("Eyes", canvas, -250, 100), "sprite", Blank("Eyes_Open"));
        // Blinking swaps the renderer's sprite between the open and closed blanks.
        Add<EyesBlink>(eyes.gameObject, "spriteRenderer", eyes, "closeEyesSprite", Blank("Eyes_Closed"));
        GameObject logoCN = Picture("Logo_CN", canvas, 0, 150).gameObject;
        GameObject logoEN = Picture("Logo_EN", canvas, 0, 150).gameObject;
        // Both logos share one position; LanguageSwapper is given the CN and EN sets to choose
        // between.
        Add<LanguageSwapper>(Obj("LanguageSwapper", canvas), "gO_CN", new[] { logoCN }, "gO_EN", new[] { logoEN });
        SuperTextMesh title = Mesh("Title", canvas, 0, 190);
        Add<GameObjectShowUp>(Obj("Title_ShowUp", canvas), "content", title.gameObject);
        // The Stage object is moved only when Start is pressed.
        TranslateDistance stage = Add<TranslateDistance>(Obj("Stage"));

        // Main buttons
        GameObject start = Button("Button_StartGame", canvas, () =>
        {
            // Starting the game and moving the stage happen together on the one click.
            menu.GameStart();
            stage.StartMoving();
        }, 0, 40);
        Text startText = Label("Text_StartGame", start.transform);
        // With a null delegate, this button does nothing by itself; the trigger added below opens
        // its panel.
        GameObject options = Button("Button_Options", canvas, null, 0, 0);
        Text optionsText = Label("Text_Options", options.transform);
        GameObject credits = Button("Button_Credits", canvas, null, 0, -40);
        Text creditsText = Label("Text_Credits", credits.transform);
        Text quitText = Label("Text_Quit", Button("Button_Quit", canvas, menu.QuitButton, 0, -80).transform);

        // Options
        GameObject optionsPanel = Obj("OptionsPanel", canvas, active: false);
        // The trigger owns the panel's visibility, so the back button below closes the panel
        // through it rather than by deactivating the panel directly.
        var optionsTrigger = Add<Button_GameObjectTrigger>(options, "triggeredGameObject", optionsPanel);
        SuperTextMesh setting = Mesh("Text_Setting", optionsPanel.transform, -100, 40);
        Slider music = Add<Slider>(Obj("Slider_Music", optionsPanel.transform, 50, 50));
        Slider sfx = Add<Slider>(Obj("Slider_SFX", optionsPanel.transform, 50, 30));
        // Both sliders call the same VolumeChanged and ignore the new value; the manager receives
        // the sliders below and reads them there.
        music.onValueChanged.AddListener(value => menu.VolumeChanged());
        sfx.onValueChanged.AddListener(value => menu.VolumeChanged());
        SuperTextMesh languageLabel = Mesh("Text_LanguageLabel", optionsPanel.transform, -100, -20);
        Text languageText = Label("Text_Language", Button("Button_Language", optionsPanel.transform, menu.Options_LanguageButton, 50, -20).transform);
        Text optionsBackText = Label("Text_OptionsBack", Button("Button_OptionsBack", optionsPanel.transform, () =>
        {
            menu.Options_Back();
            // The Options button keeps its pressed look (hold defaults to true), so closing the
            // panel must also deselect it. Without that, it would still look pressed.
            optionsTrigger.ButtonTriggered(false);
            options.GetComponent<Button_BasicButtonBehavior>().Deselect();
        }, 0, -80, hold: false).transform);

        // Credits
        GameObject creditsPanel = Obj("CreditsPanel", canvas, active: false);
        var creditsTrigger = Add<Button_GameObjectTrigger>(credits, "triggeredGameObject", creditsPanel);
        // The credits panel holds two link buttons, each opening its url through Button_GotoURL.
        Add<Button_GotoURL>(Picture("Link_Credits", creditsPanel.transform, 0, 40).gameObject, "url", "https://example.com/credits");
        // Unlike the other blank pictures, this one uses an 8 by 8 sprite whose inner 4 by 4
        // pixels are transparent. For example, (3,3) has alpha 0 and (1,4) has alpha 1, and
        // AlphaPointerMask sits on the same object.
        Image homepage = Add<Image>(Obj("Link_Homepage", creditsPanel.transform, 0, 0), "sprite", Ring());
        Add<AlphaPointerMask>(homepage.gameObject);
        Add<Button_GotoURL>(homepage.gameObject, "url", "https://example.com");
        Text creditsBackText = Label("Text_CreditsBack", Button("Button_CreditsBack", creditsPanel.transform,
            () =>
            {
                creditsTrigger.ButtonTriggered(false);
                credits.GetComponent<Button_BasicButtonBehavior>().Deselect();
            }, 0, -80, hold: false).transform);

        // Questionnaire
        Transform questionnaire = Obj("Questionnaire", canvas, 250, 0).transform;
        for (int i = 0; i < PlayFabManager.questionaires.Length; i++)
        {
            // A fresh copy per pass, so each listener reports its own option. Capturing i would
            // give every listener the loop's final value.
            int option = i;
            // Rows step down 20 units from y 120. The listener runs on both checking and
            // unchecking, and passes only the option index.
            Add<Toggle>(Obj("Toggle_Option" + i, questionnaire, 0, 120 - i * 20)).onValueChanged.AddListener(isOn => menu.Questionaire(option));
        }
        var hours = new Toggle[5];
        ToggleGroup hoursGroup = Add<ToggleGroup>(Obj("HoursGroup", questionnaire));
        for (int i = 0; i < hours.Length; i++)
        {
            hours[i] = Add<Toggle>(Obj("Toggle_Hours" + i, questionnaire, 0, 20 - i * 20));
            // Joining one ToggleGroup lets the group keep at most one hours toggle on at a time.
            hours[i].group = hoursGroup;
        }
        // Starts hidden; the manager receives it below as the hours Next button.
        GameObject hoursNext = Button("Button_HoursNext", questionnaire, null, 0, -90, active: false);
        Text hoursNextText = Label("Text_HoursNext", hoursNext.transform);
        GameObject namePage = Obj("NamePage", questionnaire, active: false);
        // Pressing Next on the hours page reveals the name page through this trigger.
        Add<Button_GameObjectTrigger>(hoursNext, "triggeredGameObject", namePage);
        InputField nameField = Add<InputField>(Obj("InputField_PlayerName", namePage.transform, 0, -120));
        Text nameNextText = Label("Text_NameNext", Button("Button_NameNext", namePage.transform, menu.Questionaire_PlayerName, 0, -150, hold: false).transform);
        GameObject letsPlay = Button("Button_LetsPlay", namePage.transform, null, 0, -190);
        // Loads GameState through the shared mask, with a 3 second playDelay.
        Add<Button_GotoScene>(letsPlay, "levelName", "GameState", "anim", mask, "playDelay", 3f);
        Text letsPlayText = Label("Text_LetsPlay", letsPlay.transform);

        // Wired only after every control exists, since each field needs its finished object.
        Engine.Set(menu, "language_Text", languageText);
        Engine.Set(menu, "slider_Music", music);
        Engine.Set(menu, "slider_SFX", sfx);
        Engine.Set(menu, "inputField_PlayerName", nameField);
        Engine.Set(menu, "questionaire_PlayHours_Toggles", hours);
        Engine.Set(menu, "questionaire_PlayHours_NextButton", hoursNext);

        // Back and Next labels are grouped as arrays; each other label goes to its own field for
        // translation.
        Add<TextDisplayer_Menu>(Obj("TextDisplayer"), "backs", new[] { optionsBackText, creditsBackText }, "nexts", new[] { hoursNextText, nameNextText },
            "title", title, "startGame", startText, "options", optionsText, "credits", creditsText, "quit", quitText,
            "language", languageLabel, "setting", setting, "letsPlay", letsPlayText);
    }

    /// <summary>A placeholder sprite with a transparent middle and an opaque rim.</summary>
    static Sprite Ring() => Painted("Ring", 8, (x, y) => x is > 1 and < 6 && y is > 1 and < 6 ? 0 : 1);
}
