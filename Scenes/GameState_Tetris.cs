/*
 * Builds the Tetris round. The manager is made with its board size, the cell prefab feeds the
 * board and the preview, and the pause panel gets two extra buttons that act on the manager. The
 * ending and pause panels come after the countdown, and the manager's fields are wired last.
 */
using UnityEngine;
using UnityEngine.UI;
using static Build;

/// <summary>Level 2, Tetris: the board and the preview, the cell prefab, the timer and score texts.</summary>
public static class GameState_Tetris
{
    public static void Create()
    {
        var round = new Round();
        // These fields go to Add before Manager sets the music and mask. The board is 12 cells
        // wide and 20 high.
        GameManager_Tetris manager = round.Manager<GameManager_Tetris>("Tetris_BGM", "reference", round.reference, "layoutWidth", 12, "layoutHeight", 20);
        Transform board = Obj("Board", round.canvas, -90, 150).transform;
        Transform preview = Obj("Preview", round.canvas, 150, 100).transform;

        GameObject cell = Engine.Prefab(Obj("TetrisBlock"));
        Image bg = Add<Image>(cell, "color", new Color(0.1f, 0.1f, 0.1f));
        Add<TetrisBlock>(cell, "bg", bg, "block", Picture("Block", cell.transform, active: false), "frame", Picture("Frame", cell.transform, active: false).gameObject);

        SuperTextMesh timer = Mesh("Text_Timer", round.canvas, 150, 0);
        SuperTextMesh score = Mesh("Text_Score", round.canvas, 150, -40);
        round.CountDown();
        // Round.End places the extra pause buttons at y -40 and -80. Each one resumes play first,
        // then restarts or skips through the manager, which the lambdas capture.
        EndingPanelController ending = round.End(2, "GameState_Pac",
            ("Button_PauseRestart", pause => { pause.ContinueGame(); manager.PressButton_Restart(); }),
            ("Button_PauseNext", pause => { pause.ContinueGame(); manager.PressButton_Next(); }));

        Engine.Set(manager, "blockPrefab", cell.GetComponent<TetrisBlock>());
        Engine.Set(manager, "content", (RectTransform)board);
        Engine.Set(manager, "preview", (RectTransform)preview);
        Engine.Set(manager, "text_Timer", timer);
        Engine.Set(manager, "text_Score", score);
        Engine.Set(manager, "endingPanel", ending);
    }
}
