/*
 * Builds the Minesweeper round. Create starts a Round for the shared music, canvas, mask and
 * LocalReference, and adds the Mine game manager. It then builds the face button, the covered-cell
 * and revealed-cell prefabs, the two counters and the rules picture, and makes the ending panel.
 * Last, it hands each of these to the manager by field name through Engine.Set.
 */
using em;
using UnityEngine;
using UnityEngine.UI;
using static Build;

/// <summary>Level 1, Minesweeper: the board, the yellow face, the timer and bomb texts, and the rules panel.</summary>
public static class GameState
{
    public static void Create()
    {
        // The round's reference is what the face, both prefabs and the ending panel below are all
        // pointed at.
        var round = new Round();
        GameManager_Mine manager = round.Manager<GameManager_Mine>("Mine_BGM");
        Transform board = Obj("Board", round.canvas, 0, 150).transform;

        Image face = Picture("Face", round.canvas, 0, 200);
        Add<MineSweeper_Button>(face.gameObject, "reference", round.reference, "flag", Picture("Face_Flag", face.transform, active: false).gameObject,
            "buttonImage", face, "isFace", true);

        // The cell's grey Image is also its buttonImage, and its Flag child starts hidden; the
        // prefab reaches the manager as prefab_MineButton.
        GameObject button = Engine.Prefab(Obj("MineButton"));
        Image cover = Add<Image>(button, "color", new Color(0.75f, 0.75f, 0.75f));
        Add<MineSweeper_Button>(button, "reference", round.reference, "flag", Picture("Flag", button.transform, active: false).gameObject, "buttonImage", cover);

        GameObject block = Engine.Prefab(Obj("MineBlock"));
        Image background = Add<Image>(block);
        Add<MineSweeper_Block>(block, "reference", round.reference, "text_Hint", Label("Hint", block.transform),
            "bomb", Picture("Bomb", block.transform, active: false).gameObject, "background", background);

        SuperTextMesh timer = Mesh("Text_Timer", round.canvas, -100, 200);
        SuperTextMesh bombs = Mesh("Text_Bombs", round.canvas, 100, 200);
        GameObject rules = Picture("Rules", round.canvas).gameObject;
        // Built after all other parts, and before the Engine.Set calls below, which need the
        // ending to exist.
        EndingPanelController ending = round.End(1, "GameState_Tetris");

        Engine.Set(manager, "prefab_MineButton", button.GetComponent<MineSweeper_Button>());
        Engine.Set(manager, "prefab_MineBlock", block.GetComponent<MineSweeper_Block>());
        Engine.Set(manager, "content", (RectTransform)board);
        Engine.Set(manager, "yellowFaceIcon", face);
        // The four face sprites go to the manager in the order normal, click, dead, win.
        Engine.Set(manager, "faceIcons", new[] { Blank("Face_Normal"), Blank("Face_Click"), Blank("Face_Dead"), Blank("Face_Win") });
        Engine.Set(manager, "endingPanel", ending);
        Engine.Set(manager, "text_GameTimer", timer);
        Engine.Set(manager, "text_RemainingBombIndicator", bombs);
        Engine.Set(manager, "button_Rules", rules);
    }
}
