/*
 * Prepares the startup screen. It applies the saved mixer volumes, calls PlayFabManager.InitCheck,
 * hides the cursor and starts the background music after playDelay1 seconds. It also settles the
 * interface language, and Esc quits at any time.
 */
using UnityEngine;
using UnityEngine.Audio;

public class LogoManager : MonoBehaviour
{
    public AudioClip bgm;
    public float bgmLoopTiming;

    public float playDelay1 = 13.5f;

    [SerializeField]
    private AudioMixer masterMixer;

    void Start()
    {
        // Defaults of -10 for music and 0 for effects apply until the menu saves its own values.
        float mixerVolume_Music = PlayerPrefs.GetFloat("mixerVolume_Music", -10.0f);
        float mixerVolume_SFX = PlayerPrefs.GetFloat("mixerVolume_SFX", 0.0f);
        masterMixer.SetFloat("sfxVol", mixerVolume_SFX);
        masterMixer.SetFloat("bgmVol", mixerVolume_Music);

        PlayFabManager.InitCheck();

        Cursor.visible = false;
        Invoke("PlayMusic", playDelay1);

        //Check language
        string currentLanguage = PlayerPrefs.GetString("SystemLanguage", "None");
        // On the first run, picks CN for any Chinese system language and EN otherwise, then stores
        // the choice so later runs reuse it.
        if (currentLanguage == "None")
        {
            if (Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified || Application.systemLanguage == SystemLanguage.ChineseTraditional)
            {
                currentLanguage = "CN";
            }
            else if (Application.systemLanguage == SystemLanguage.English)
            {
                currentLanguage = "EN";
            }
            else
            {
                currentLanguage = "EN";
            }

            GlobalSettings.CURRENT_LANGUAGE = currentLanguage;
            PlayerPrefs.SetString("SystemLanguage", currentLanguage);
        }
        else
        {
            GlobalSettings.CURRENT_LANGUAGE = currentLanguage;
        }
    }

    void OnGUI()
    {
        if (Event.current.Equals(Event.KeyboardEvent("[esc]")))
        {
            Application.Quit();
        }
    }

    void PlayMusic()
    {
        // Hands the clip and its loop point to the shared MusicManager.
        MusicManager.instance.PlayMusic(bgm, bgmLoopTiming);
    }
}
