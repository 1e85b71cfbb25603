/*
 * Shows the end-of-level panel and routes its buttons. Start finds the GameManager through the
 * LocalReference and resets the panel. GameOver reads isWinning, which must be set beforehand, to
 * show either the win button with note 5 or the restart button with note 6. Next and BackToMenu
 * both pass time, restart count, special value and level to PlayFabManager.LevelEnd. The last
 * argument is true only for Next, which then has the manager load nextScene.
 */
using UnityEngine;

public class EndingPanelController : MonoBehaviour
{
    [SerializeField] private LocalReference reference;
    private GameManager gameManager;

    /// <summary>
    /// Level number sent with each LevelEnd report.
    /// </summary>
    [SerializeField] private int currentLevel = 1;
    [HideInInspector] public bool isGameOver = false;
    [HideInInspector] public bool isWinning = false;
    [SerializeField] private GameObject endingPanel;
    [SerializeField] private GameObject endingPanel_ButtonRestart;
    [SerializeField] private GameObject endingPanel_ButtonWin;
    [SerializeField] private SuperTextMesh endingPanel_Text_Ending;
    [SerializeField] private string nextScene;

    private void Start()
    {
        gameManager = reference.GetReference<GameManager>("GameManager");
        GameInit();
    }

    private void GameInit()
    {
        endingPanel.SetActive(false);
        isGameOver = false;
        isWinning = false;
        // Also calls the manager's GameInit hook, so a subclass resets its own state whenever the
        // panel is reset.
        gameManager.GameInit();
    }
    public void GameOver()
    {
        isGameOver = true;
        endingPanel.SetActive(true);

        if (isWinning)
        {
            endingPanel_ButtonWin.SetActive(true);
            endingPanel_ButtonRestart.SetActive(false);
            endingPanel_Text_Ending.text = GeneralNote.GetNoteByID(5);

        }
        else
        {
            endingPanel_ButtonWin.SetActive(false);
            endingPanel_ButtonRestart.SetActive(true);
            endingPanel_Text_Ending.text = GeneralNote.GetNoteByID(6);
        }
    }
    public void PressButton_Restart()
    {
        GameInit();
        // Counted after the reset, so the tally grows across retries; it is only sent on Next or
        // back-to-menu.
        gameManager.restartTimesForPlayerData++;
    }
    public void PressButton_Next()
    {
        PlayFabManager.LevelEnd(gameManager.gameTimeForPlayerData, gameManager.restartTimesForPlayerData, gameManager.specialValue, currentLevel, true);
        gameManager.GameEnd(nextScene);
    }
    public void BackToMenu()
    {
        PlayFabManager.LevelEnd(gameManager.gameTimeForPlayerData, gameManager.restartTimesForPlayerData, gameManager.specialValue, currentLevel, false);
    }
}
