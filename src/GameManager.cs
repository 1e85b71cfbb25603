/*
 * Base game manager. It can start looping background music, adds up play time every frame for
 * reporting, and ends a level in steps. GameEnd stops the music, FadeOut triggers the mask fade,
 * and GotoScene loads the loading scene after storing the target in GlobalSettings. GameInit is an
 * empty virtual hook for subclasses.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    public static GameStatus gameStatus;
    private SoundUnit soundUnit;
    [SerializeField] private bool tempMusicToggle = true;
    [SerializeField] private AudioClip bgm;
    [SerializeField] private float bgmLoopingPoint = 82f;
    [SerializeField] private Animator maskAnim;
    private string nextScene;

    [HideInInspector] public float gameTimeForPlayerData;
    [HideInInspector] public int restartTimesForPlayerData = 0;
    [HideInInspector] public float specialValue;

    private void Start()
    {
        if (tempMusicToggle)
        {
            MusicManager.instance.PlayMusic(bgm, bgmLoopingPoint);
        }
    }
    private void LateUpdate()
    {
        // Uses scaled delta time, so time spent in the near-zero pause scale adds almost nothing.
        // Nothing in this class resets the total.
        gameTimeForPlayerData += Time.deltaTime;
    }
    public virtual void GameInit()
    {
    }
    public void GameEnd(string sceneName)
    {
        nextScene = sceneName;
        MusicManager.instance.StopMusicSmooth();
        // The 0.1 s delay, then 2 s more in FadeOut, lets the music and the mask fade play before
        // the scene changes.
        Invoke("FadeOut", .1f);
        
    }
    private void FadeOut()
    {
        maskAnim.SetTrigger("FadeOut");
        Invoke("GotoScene", 2);
    }
    private void GotoScene()
    {
        // Kept in a static so the target scene name is still available after the switch to
        // LoadingState.
        GlobalSettings.CURRENT_LOADING_SCENE = nextScene;
        SceneManager.LoadScene("LoadingState");
    }


}
