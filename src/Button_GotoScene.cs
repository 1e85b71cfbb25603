using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

//Button_GotoScene 類別透過 UI 按鈕開啟特定遊戲場景。該類別是場景 UI 中按鈕的行為。
public class Button_GotoScene : MonoBehaviour, IPointerDownHandler
{
    //按下按鈕後到開始載入場景之間的延遲時間。預設值為 0。
    public float playDelay;

    //levelName 代表按下按鈕後將載入的遊戲場景名稱。
    public string levelName = "Level Name";
    public Animator anim;

    //若 stopMusicWhenPressed 為 true，按下按鈕時會停止遊戲背景音樂。預設值為 true。
    public bool stopMusicWhenPressed = true;
    /// <summary>
    /// Set on the first press, so later presses do nothing while the load is pending.
    /// </summary>
    private bool pressed;

    //OnPointerDown 方法在滑鼠左鍵按下時觸發 ButtonPressed() 方法。
    public void OnPointerDown(PointerEventData eventData)
    {
        if (eventData.pointerId == -1 && pressed == false)
        {
            ButtonPressed();
        }
    }

    //ButtonPressed 方法以 Unity 的 Invoke 延遲觸發 StartLoadingScene 方法。
    void ButtonPressed()
    {
        // Invoke runs on scaled time. timeScale is reset to 1 below, so the delay still elapses if
        // the game was paused.
        Invoke("StartLoadingScene", playDelay);
        if (MusicManager.instance)
        {
            if (stopMusicWhenPressed)
            {
                MusicManager.instance.StopMusicSmooth();
            }
        }

        if (anim != null)
        {
            anim.SetBool("FadeOut", true);
        }

        pressed = true;

        Time.timeScale = 1;
    }

    //StartLoadingScene 將 GlobalSettings.CURRENT_LOADING_SCENE 設為 levelName，然後以 SceneManager.LoadScene 載入 LoadingState 場景以準備目標遊戲場景。
    void StartLoadingScene()
    {
        // The target name is stored in a global, and only the "LoadingState" scene is loaded here.
        GlobalSettings.CURRENT_LOADING_SCENE = levelName;
        SceneManager.LoadScene("LoadingState");
    }
}
