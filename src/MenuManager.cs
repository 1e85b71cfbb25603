/*
 * Drives the main menu. On Start it loads settings, plays music, restores the volume sliders and
 * language text, and wires the play-hours toggles. Sliders map to mixer decibels through
 * VolumeChanged and Options_Init, which are exact inverses, and Options_Back saves the mixer
 * values. GameStart fades out and, three seconds later, opens LoadingState with nextScene set as
 * the scene LoadingManager loads. The questionnaire handlers write answers into static fields of
 * PlayFabManager.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Audio;
using UnityEngine.UI;

public class MenuManager : MonoBehaviour
{
    [SerializeField]
    private bool tempMusicToggle = true;
    [SerializeField]
    private AudioClip bgm;
    [SerializeField]
    private float bgmLoopingPoint = 30.0f;

    [SerializeField]
    private string nextScene = "GameState";

    [SerializeField]
    private Animator maskAnim;

    [SerializeField]
    private Text language_Text;

    private float mixerVolume_Music = -10.0f, mixerVolume_SFX;
    [SerializeField]
    private AudioMixer masterMixer;

    [SerializeField]
    private Slider slider_Music, slider_SFX;

    [SerializeField]
    private InputField inputField_PlayerName;

    [SerializeField]
    private Toggle[] questionaire_PlayHours_Toggles;
    [SerializeField]
    private GameObject questionaire_PlayHours_NextButton;


    private void OnGUI()
    {
        if (Event.current.Equals(Event.KeyboardEvent("[esc]")))
        {
            Application.Quit();
        }
    }

    public void QuitButton()
    {
        Application.Quit();
    }

    void Start()
    {
        GlobalSettings.Load();
        Cursor.visible = true;

        if (tempMusicToggle)
        {
            MusicManager.instance.PlayMusic(bgm, bgmLoopingPoint);
        }

        mixerVolume_Music = PlayerPrefs.GetFloat("mixerVolume_Music", -10.0f);
        mixerVolume_SFX = PlayerPrefs.GetFloat("mixerVolume_SFX", 0.0f);

        Options_Init();
        language_Text.text = GeneralNote.GetSettingLanguageNote(GlobalSettings.CURRENT_LANGUAGE);

        // A name starting with "P_" is not copied into the field, so the field stays empty; the
        // ordinal comparison ignores culture rules.
        if (!PlayFabManager.PLAYER_NAME.StartsWith("P_", System.StringComparison.Ordinal))
        {
            inputField_PlayerName.text = PlayFabManager.PLAYER_NAME;
        }

        foreach (Toggle toggle in questionaire_PlayHours_Toggles)
        {
            // Each foreach iteration gets a fresh variable, so every listener passes its own
            // toggle.
            toggle.onValueChanged.AddListener(delegate {
                Questionaire_PlayHours(toggle);
            });
        }
    }


    //ManageStates
    //-----------------------------------------------------------------------
    public void GameStart()
    {
        GlobalSettings.CURRENT_LOADING_SCENE = nextScene;
        Invoke("GotoScene", 3.0f);

        if (MusicManager.instance)
        {
            MusicManager.instance.StopMusicSmooth();
        }

        if (maskAnim)
        {
            maskAnim.SetBool("FadeOut", true);
        }

        // Restores the normal time scale; Invoke and animator timing run on scaled time.
        Time.timeScale = 1.0f;
    }

    void GotoScene()
    {
        // Sets the value again right before the switch; LoadingManager reads it in its Start.
        GlobalSettings.CURRENT_LOADING_SCENE = nextScene;
        SceneManager.LoadScene("LoadingState");
    }

    //------------------------------------------------------------------------
    //Options Menus

    public void Options_LanguageButton()
    {
        string currentLanguage = GlobalSettings.CURRENT_LANGUAGE;

        // Toggles between EN and CN; any other stored value falls back to EN.
        if (currentLanguage == "EN")
        {
            currentLanguage = "CN";
        }
        else if (currentLanguage == "CN")
        {
            currentLanguage = "EN";
        }
        else
        {
            currentLanguage = "EN";
        }

        language_Text.text = GeneralNote.GetSettingLanguageNote(currentLanguage);
        PlayerPrefs.SetString("SystemLanguage", currentLanguage);
        GlobalSettings.CURRENT_LANGUAGE = currentLanguage;

        // Lets existing text displays pick up the new language without reloading the scene.
        GlobalSettings.TextDisplayerGroupRefresh();
    }

    public void Options_Init()
    {
        masterMixer.SetFloat("sfxVol", mixerVolume_SFX);
        masterMixer.SetFloat("bgmVol", mixerVolume_Music);

        // Inverse of VolumeChanged: slider = 1 / ((dB - 9) * -0.1) - 0.15. Example: the default
        // -10 dB gives 1 / 1.9 - 0.15 ≈ 0.38.
        slider_SFX.value = 1.0f / ((mixerVolume_SFX - 9.0f) * -0.1f) - 0.15f;
        slider_Music.value = 1.0f / ((mixerVolume_Music - 9.0f) * -0.1f) - 0.15f;
    }

    /// <summary>
    /// Reads the values back from the mixer rather than from the sliders, so whatever VolumeChanged
    /// last applied is saved; slider changes persist only through this call.
    /// </summary>
    public void Options_Back()
    {
        float value;
        masterMixer.GetFloat("sfxVol", out value);
        mixerVolume_SFX = value;
        masterMixer.GetFloat("bgmVol", out value);
        mixerVolume_Music = value;
        PlayerPrefs.SetFloat("mixerVolume_Music", mixerVolume_Music);
        PlayerPrefs.SetFloat("mixerVolume_SFX", mixerVolume_SFX);
    }

    public void VolumeChanged()
    {
        // Maps a slider value s to -10 / (s + 0.15) + 9 dB; for example, s = 1 gives about 0.3 dB
        // and s = 0 about -57.7 dB.
        masterMixer.SetFloat("sfxVol", (-10.0f / (slider_SFX.value + 0.15f) + 9.0f));
        masterMixer.SetFloat("bgmVol", (-10.0f / (slider_Music.value + 0.15f) + 9.0f));
    }

    //-------------------------------------------------------------------------
    public void Questionaire(int optionID)
    {
        // Flips the answer at optionID, so a second call restores the original value.
        PlayFabManager.questionaires[optionID] = !PlayFabManager.questionaires[optionID];
    }

    /// <summary>
    /// Only a toggle turning on is recorded. Its position in the array picks the weekly hours
    /// stored (0.5, 4.5, 11, 18 or 24), and a toggle not found in the array stores 0.
    /// </summary>
    public void Questionaire_PlayHours(Toggle toggle)
    {
        if (toggle.isOn)
        {
            questionaire_PlayHours_NextButton.SetActive(true);
            int iChoice = -1;
            for (int x = 0; x < questionaire_PlayHours_Toggles.Length; x++)
            {
                if (questionaire_PlayHours_Toggles[x] == toggle)
                {
                    iChoice = x;
                    break;
                }
            }

            float playHours = 0;
            if (iChoice == 0)
            {
                playHours = 0.5f;
            }
            else if (iChoice == 1)
            {
                playHours = 4.5f;
            }
            else if (iChoice == 2)
            {
                playHours = 11.0f;
            }
            else if (iChoice == 3)
            {
                playHours = 18.0f;
            }
            else if (iChoice == 4)
            {
                playHours = 24.0f;
            }
            PlayFabManager.questionaires_VideoGameHoursPerWeek = playHours;
        }
    }

    public void Questionaire_PlayerName()
    {
        // Sends the typed name to PlayFabManager.UpdateName as entered.
        PlayFabManager.UpdateName(inputField_PlayerName.text);
    }
}
