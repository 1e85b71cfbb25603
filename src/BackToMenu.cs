/*
 * Toggles a pause panel with Escape and handles its buttons. Resuming hides the cursor, restores
 * normal time and hides the panel. Going back to the menu starts a fade, stops the music and
 * reports the level end through the ending panel, then loads the menu scene three seconds later.
 * The isGoingBackToMenu flag set at that point stops Escape from reopening the panel during the
 * wait.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BackToMenu : MonoBehaviour
{
    [SerializeField] private GameObject content;
    [SerializeField] private Animator anim;
    [SerializeField] private EndingPanelController endingPanelController;
    private bool isGoingBackToMenu = false;

    private void OnGUI()
    {
        if (!isGoingBackToMenu)
        {
            Event e = Event.current;
            // OnGUI can run several times per frame, once per GUI event, so matching only KeyUp
            // makes each Escape press toggle the panel once.
            if (e.keyCode == KeyCode.Escape && e.type == EventType.KeyUp)
            {
                if (content.activeSelf)
                {
                    Cursor.visible = false;
                    Time.timeScale = 1;
                    content.SetActive(false);
                }
                else
                {
                    Cursor.visible = true;
                    // A tiny nonzero scale rather than 0 slows the game almost to a stop;
                    // ContinueGame and the menu button both set it back to 1.
                    Time.timeScale = 0.0001f;
                    content.SetActive(true);
                }
            }
        }
    }

    public void ContinueGame()
    {
        Cursor.visible = false;
        Time.timeScale = 1;
        content.SetActive(false);
    }
    public void BackToMenuButtonPressed()
    {
        Cursor.visible = false;
        Time.timeScale = 1;
        anim.SetBool("FadeOut", true);
        // Invoke counts scaled time, which is why timeScale is set back to 1 first; at the paused
        // scale this delay would last far longer.
        Invoke("StartLoadingScene", 3f);
        isGoingBackToMenu = true;
        content.SetActive(false);
        MusicManager.instance.StopMusicSmooth();
        endingPanelController.BackToMenu();
    }
    private void StartLoadingScene()
    {
        SceneManager.LoadScene("MenuState");
    }
}
