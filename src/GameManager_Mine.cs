/*
 * Plays minesweeper on a layoutWidth by layoutHeight grid held as two parallel row-major lists:
 * blocks for the contents and buttons for the covers. GameInit builds both lists once and
 * afterwards only resets them. The first click places bombs away from that cell and its
 * neighbours, sets hint numbers, and then opens cells. Clicks hide covers, flood through zero-hint
 * cells and decrement buttonNum, and the round is won when buttonNum equals bombNum. Holding both
 * mouse buttons highlights the eight cells around currentSelectingBlock, and releasing either
 * opens them or ends the game, depending on how the flags match the bombs.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using em;

public class GameManager_Mine : GameManager
{
    [SerializeField] private MineSweeper_Button prefab_MineButton;
    [SerializeField] private MineSweeper_Block prefab_MineBlock;
    /// <summary>
    /// Count of covers still shown. GameInit sets it to the cell count and each hidden cover lowers
    /// it by one.
    /// </summary>
    private int buttonNum;

    /// <summary>
    /// Both lists use index y * layoutWidth + x; with width 60, cell (3, 2) is index 123.
    /// </summary>
    private List<MineSweeper_Button> mineButtons = new List<MineSweeper_Button>();
    private List<MineSweeper_Block> mineBlocks = new List<MineSweeper_Block>();
    [SerializeField] private RectTransform content;

    /// <summary>
    /// Covers over bombs, filled by GenerateLevel. They are flagged on a win, hidden on a loss and
    /// checked during a two-button release.
    /// </summary>
    private List<MineSweeper_Button> mineButtons_currentBomb = new List<MineSweeper_Button>();
    private List<MineSweeper_Button> mineButtons_currentDoublePressed = new List<MineSweeper_Button>();

    [SerializeField] private int layoutWidth = 60;
    [SerializeField] private int layoutHeight = 45;
    [SerializeField] private int blockSize = 30;
    /// <summary>
    /// GenerateLevel needs at least this many cells left after excluding the first click and its
    /// neighbours.
    /// </summary>
    [SerializeField] private int bombNum = 20;

    [SerializeField] private Image yellowFaceIcon;
    /// <summary>
    /// Indices used: 0 normal, 1 just after a click, 2 loss, 3 win, so at least four sprites are
    /// needed.
    /// </summary>
    [SerializeField] private Sprite[] faceIcons;

    [SerializeField] private EndingPanelController endingPanel;
    [HideInInspector] public bool isGameStart;
    [HideInInspector] public bool isGameOver;
    private bool isWinning;

    [HideInInspector] public MineSweeper_Block currentSelectingBlock;
    private bool isRightMousePressed;
    private bool isLeftMousePressed;
    private bool isDoubleMousePressed;

    private float gameTimer;

    /// <summary>
    /// While isButtonClickable is false, Update adds frame time here and re-enables clicks once it
    /// passes cdTimerTotal.
    /// </summary>
    private float cdTimer;
    private float cdTimerTotal = .5f;
    private bool isButtonClickable = true;

    /// <summary>
    /// Starts at bombNum + 1 and is shown over bombNum + 1; a win sets it to 1.
    /// </summary>
    [HideInInspector] public int remainingBombIndicator;

    [SerializeField] private SuperTextMesh text_GameTimer;
    [SerializeField] private SuperTextMesh text_RemainingBombIndicator;

    [SerializeField] private GameObject button_Rules;

    private bool startSpecialTimer;

    /// <summary>
    /// Ends the round with endingPanel.isWinning set, which stops Update's face-icon branch from
    /// overwriting the face afterwards.
    /// </summary>
    public void FaceFlagged()
    {
        endingPanel.isWinning = true;

        isGameOver = true;
        isGameStart = false;
        isWinning = false;
        endingPanel.GameOver();
    }

    private void DisplayGameTimer()
    {
        // Rounded to the nearest second, e.g. 12.6 shows "13s".
        text_GameTimer.text = Mathf.RoundToInt(gameTimer) + "s";
    }

    public void DisplayBombIndicator(bool startCDTimer = false)
    {
        // With bombNum 20 this reads "21/21" at the start. Passing true blocks clicks for
        // cdTimerTotal seconds.
        text_RemainingBombIndicator.text = remainingBombIndicator + "/" + (bombNum+1);
        if(startCDTimer) isButtonClickable = false;
    }

    private void Update()
    {
        if (startSpecialTimer) specialValue += Time.deltaTime;

        if (isGameStart)
        {
            //Mouse
            if (Input.GetButton("Fire1") && Input.GetButton("Fire2") && !isDoubleMousePressed)
            {
                DoubleMouseButtonsPressed(true);
                isDoubleMousePressed = true;
            }
            // Releasing either button ends the press, and the false call resolves it.
            if (Input.GetButtonUp("Fire1") || Input.GetButtonUp("Fire2"))
            {
                if (isDoubleMousePressed)
                {
                    DoubleMouseButtonsPressed(false);
                    isDoubleMousePressed = false;
                }
            }

            // Counts only while isGameStart is true, which is from the first click until the round
            // ends.
            gameTimer += Time.deltaTime;
            DisplayGameTimer();
        }
        else if(!endingPanel.isWinning && isGameOver)
        {
            // Runs every frame after a win or loss unless endingPanel.isWinning was set, for
            // example by FaceFlagged.
            if (isWinning)
            {
                yellowFaceIcon.sprite = faceIcons[3];
            }
            else
            {
                yellowFaceIcon.sprite = faceIcons[2];
            }
        }

        //CD
        if (!isButtonClickable)
        {
            if (cdTimer > cdTimerTotal)
            {
                cdTimer = 0f;
                isButtonClickable = true;
            }
            else
            {
                cdTimer += Time.deltaTime;
            }
        }
    }

    public override void GameInit()
    {
        // The rules button stays visible until the first click hides it.
        button_Rules.SetActive(true);

        isGameStart = false;
        isGameOver = false;
        isWinning = false;

        yellowFaceIcon.sprite = faceIcons[0];

        remainingBombIndicator = bombNum + 1;

        gameTimer = 0f;
        DisplayGameTimer();

        DisplayBombIndicator();

        mineButtons_currentDoublePressed.Clear();
        mineButtons_currentBomb.Clear();

        // The first call creates the cells; later calls reactivate and reset the covers and clear
        // blocks to Empty, and GenerateLevel sets the hints again.
        if (mineButtons.Count == 0)
        {
            // Centres the columns, e.g. width 60 and size 30 give startX = -885. Rows go downward
            // from y 0.
            float startX = -(layoutWidth - 1) * 0.5f * blockSize;
            for (int y = 0; y < layoutHeight; y++)
            {
                for (int x = 0; x < layoutWidth; x++)
                {
                    // The block is instantiated before its button under the same parent, so the
                    // button is the later sibling and draws over it.
                    MineSweeper_Block current_Block = Instantiate(prefab_MineBlock, content.transform);
                    current_Block.GetComponent<RectTransform>().anchoredPosition = new Vector2(startX + x * blockSize, -y * blockSize);
                    current_Block.pX = x;
                    current_Block.pY = y;
                    mineBlocks.Add(current_Block);

                    MineSweeper_Button current_MineButton = Instantiate(prefab_MineButton, content.transform);
                    current_MineButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(startX + x * blockSize, -y * blockSize);
                    current_MineButton.pX = x;
                    current_MineButton.pY = y;
                    mineButtons.Add(current_MineButton);
                }
            }
        }
        else
        {
            foreach (MineSweeper_Button mineButton in mineButtons)
            {
                mineButton.gameObject.SetActive(true);
                mineButton.Reset();
            }
            foreach (MineSweeper_Block mineBlock in mineBlocks)
            {
                mineBlock.mineBlockType = MineBlockType.Empty;
            }
        }

        // For example 60 × 45 gives 2700 covers.
        buttonNum = mineBlocks.Count;
    }

    public void MineButtonClick(int pX, int pY)
    {
        if (isGameOver) return;
        if (!isButtonClickable) return;

        if(!isGameStart)
        {
            isGameStart = true;
            // Placing bombs only on the first click, outside this cell and its neighbours, gives
            // the clicked cell a hint of 0, so the first click always floods open.
            GenerateLevel(pX, pY);

            button_Rules.SetActive(false);
        }

        CheckAndDisplaySurroundings(pX, pY);

        //Face Icon
        if (isGameStart && !isGameOver)
        {
            yellowFaceIcon.sprite = faceIcons[1];
            // Invoked by method name, so renaming YellowFace_ChangeBack breaks the 0.2 s reset.
            Invoke("YellowFace_ChangeBack", .2f);
        }
    }

    void YellowFace_ChangeBack()
    {
        yellowFaceIcon.sprite = faceIcons[0];
    }

    private void GenerateLevel(int pX, int pY)
    {
        //Generate bombs
        int index = pY * layoutWidth + pX;
        MineSweeper_Block blockStart = mineBlocks[index];
        // The start cell is fixed as Empty with hint 0 before the candidate list is built.
        blockStart.DisplayBlock(MineBlockType.Empty, 0);

        // Copies every block, then removes the start cell and each in-bounds neighbour. The bounds
        // tests match those in the hint loop below.
        List<MineSweeper_Block> blocks_totalListForBomb = new List<MineSweeper_Block>();
        for (int i=0; i<mineBlocks.Count; i++)
        {
            blocks_totalListForBomb.Add(mineBlocks[i]);
        }
        blocks_totalListForBomb.Remove(blockStart);
        //Taking account of hint numbers
        if (pX + 1 < layoutWidth) blocks_totalListForBomb.Remove(mineBlocks[pY * layoutWidth + pX + 1]);
        if (pX - 1 >= 0) blocks_totalListForBomb.Remove(mineBlocks[pY * layoutWidth + pX - 1]);
        if (pX + 1 < layoutWidth && pY + 1 < layoutHeight) blocks_totalListForBomb.Remove(mineBlocks[(pY + 1) * layoutWidth + pX + 1]);
        if (pX - 1 >= 0 && pY - 1 >= 0) blocks_totalListForBomb.Remove(mineBlocks[(pY - 1) * layoutWidth + pX - 1]);
        if (pX + 1 < layoutWidth && pY - 1 >= 0) blocks_totalListForBomb.Remove(mineBlocks[(pY - 1) * layoutWidth + pX + 1]);
        if (pX - 1 >= 0 && pY + 1 < layoutHeight) blocks_totalListForBomb.Remove(mineBlocks[(pY + 1) * layoutWidth + pX - 1]);
        if (pY - 1 >= 0) blocks_totalListForBomb.Remove(mineBlocks[(pY - 1) * layoutWidth + pX]);
        if (pY + 1 < layoutHeight) blocks_totalListForBomb.Remove(mineBlocks[(pY + 1) * layoutWidth + pX]);

        List<MineSweeper_Block>  blocks_bomb = new List<MineSweeper_Block>();
        for (int i=0; i<bombNum; i++)
        {
            // Each pick is removed from the candidates, so bombNum distinct cells become bombs.
            MineSweeper_Block block_bomb = blocks_totalListForBomb[Random.Range(0, blocks_totalListForBomb.Count)];
            blocks_bomb.Add(block_bomb);

            blocks_totalListForBomb.Remove(block_bomb);

            block_bomb.DisplayBlock(MineBlockType.Bomb, 0);
        }
        foreach(MineSweeper_Block block in blocks_bomb)
        {
            // Uses the same row-major index to find the cover over each bomb block.
            MineSweeper_Button mineButton_Bomb = mineButtons[block.pY * layoutWidth + block.pX];
            mineButtons_currentBomb.Add(mineButton_Bomb);
        }

        //Empty block - hint numbers
        for (int y = 0; y < layoutHeight; y++)
        {
            for(int x=0; x < layoutWidth; x++)
            {
                MineSweeper_Block current_Block = mineBlocks[y * layoutWidth + x];
                //Display hint numbers
                if (current_Block.mineBlockType == MineBlockType.Empty)
                {
                    // Counts bombs among the in-bounds neighbours, so a corner cell checks 3 cells
                    // and an edge cell 5.
                    int bombHintNum = 0;
                    if (x + 1 < layoutWidth) if (mineBlocks[y * layoutWidth + x + 1].mineBlockType == MineBlockType.Bomb) bombHintNum += 1;
                    if (x - 1 >= 0) if (mineBlocks[y * layoutWidth + x - 1].mineBlockType == MineBlockType.Bomb) bombHintNum += 1;
                    if (x + 1 < layoutWidth && y + 1 < layoutHeight) if (mineBlocks[(y+1) * layoutWidth + x + 1].mineBlockType == MineBlockType.Bomb) bombHintNum += 1;
                    if (x - 1 >= 0 && y - 1 >= 0) if (mineBlocks[(y - 1) * layoutWidth + x - 1].mineBlockType == MineBlockType.Bomb) bombHintNum += 1;
                    if (x + 1 < layoutWidth && y - 1 >= 0) if (mineBlocks[(y - 1) * layoutWidth + x + 1].mineBlockType == MineBlockType.Bomb) bombHintNum += 1;
                    if (x - 1 >= 0 && y + 1 < layoutHeight) if (mineBlocks[(y + 1) * layoutWidth + x - 1].mineBlockType == MineBlockType.Bomb) bombHintNum += 1;
                    if (y - 1 >= 0) if (mineBlocks[(y - 1) * layoutWidth + x].mineBlockType == MineBlockType.Bomb) bombHintNum += 1;
                    if (y + 1 < layoutHeight) if (mineBlocks[(y + 1) * layoutWidth + x].mineBlockType == MineBlockType.Bomb) bombHintNum += 1;

                    current_Block.DisplayBlock(MineBlockType.Empty, bombHintNum);
                }
            }
        }
    }

    private void CheckAndDisplaySurroundings(int pX, int pY, bool isClicked = true)
    {
        // Out-of-range coordinates are ignored, which lets the recursion below call all eight
        // neighbours without its own bounds checks.
        if (pY >= 0 && pY < layoutHeight && pX >= 0 && pX < layoutWidth)
        {
            MineSweeper_Button clickedButton = mineButtons[pY * layoutWidth + pX];
            MineSweeper_Block current_Block = mineBlocks[pY * layoutWidth + pX];

            // Hidden or flagged covers stop the recursion, so each cell is opened and counted
            // once.
            if (clickedButton.gameObject.activeSelf && !clickedButton.isFlagged)
            {
                buttonNum -= 1;
                clickedButton.gameObject.SetActive(false);

                if (current_Block.mineBlockType == MineBlockType.Bomb)
                {
                    // Only a direct click sets off a bomb. The recursion starts only from
                    // zero-hint cells, whose neighbours hold no bombs.
                    if (isClicked) BombTriggeredAndGameOver(current_Block);
                }
                else if(current_Block.mineBlockType == MineBlockType.Empty && current_Block.numberhint == 0)
                {
                    CheckAndDisplaySurroundings(pX + 1, pY, false);
                    CheckAndDisplaySurroundings(pX - 1, pY, false);
                    CheckAndDisplaySurroundings(pX, pY + 1, false);
                    CheckAndDisplaySurroundings(pX, pY - 1, false);
                    CheckAndDisplaySurroundings(pX - 1, pY + 1, false);
                    CheckAndDisplaySurroundings(pX + 1, pY - 1, false);
                    CheckAndDisplaySurroundings(pX - 1, pY - 1, false);
                    CheckAndDisplaySurroundings(pX + 1, pY + 1, false);
                }
            }
        }

        // Only the outermost call checks for a win, once the whole flood has finished.
        if (!isClicked) return;

        //Win judgement!!!
        if(!isGameOver && buttonNum == bombNum)
        {
            foreach (MineSweeper_Button button in mineButtons_currentBomb)
            {
                button.Flagged();
            }

            remainingBombIndicator = 1;
            DisplayBombIndicator();

            WinCheck();

            startSpecialTimer = true;
        }
    }

    public void DoubleMouseButtonsPressed(bool isPressing)
    {
        // Every call first clears earlier highlights. On release it judges the collected
        // neighbours, and while pressing it collects them again for the current cell.
        if (isGameOver) return;

        //reset mineButtons
        if (mineButtons_currentDoublePressed.Count > 0)
        {
            foreach (MineSweeper_Button mineButton in mineButtons_currentDoublePressed)
            {
                mineButton.DoubleMouseButtonsPressed_Display(false);
            }

            //Released mouse buttons, check if there is a click
            if (!isPressing)
            {
                //[Win] or [Lose] judgement
                string gameResult = "";

                MineSweeper_Block loseBlock = null;
                foreach (MineSweeper_Button currentMineButton in mineButtons_currentDoublePressed)
                {
                    if(currentMineButton.isFlagged && !mineButtons_currentBomb.Contains(currentMineButton)) //Wrongly flagged
                    {
                        if(gameResult == "Bomb")
                        {
                            gameResult = "Game Over";
                            break;
                        }
                        else
                        {
                            gameResult = "Wrong Flagged";
                        }
                    }
                    else if(!currentMineButton.isFlagged && mineButtons_currentBomb.Contains(currentMineButton)) //Bomb, pressed without flagged
                    {
                        // Set whenever an unflagged bomb is seen, so it is never null when the
                        // result is "Game Over".
                        loseBlock = mineBlocks[currentMineButton.pY * layoutWidth + currentMineButton.pX];

                        if (gameResult == "Wrong Flagged")
                        {
                            gameResult = "Game Over";
                            break;
                        }
                        else
                        {
                            gameResult = "Bomb";
                        }
                    }
                }

                if(gameResult == "Game Over")
                {
                    BombTriggeredAndGameOver(loseBlock);
                }
                else if(gameResult != "Bomb")
                {
                    foreach (MineSweeper_Button currentMineButton in mineButtons_currentDoublePressed)
                    {
                        // Flagged covers in the set are skipped by CheckAndDisplaySurroundings, so
                        // only unflagged ones open.
                        MineButtonClick(currentMineButton.pX, currentMineButton.pY);
                    }
                }
            }

            // Cleared after each pass, so a press that is still held rebuilds the set for the
            // current cell.
            mineButtons_currentDoublePressed.Clear();
        }

        //display the surroundings of mouse pointer
        if (currentSelectingBlock != null)
        {
            int x = currentSelectingBlock.pX;
            int y = currentSelectingBlock.pY;

            if (x + 1 < layoutWidth) DoubleMouseButtonsPressed_SubCheck(mineButtons[y * layoutWidth + x + 1], isPressing);
            if (x - 1 >= 0) DoubleMouseButtonsPressed_SubCheck(mineButtons[y * layoutWidth + x - 1], isPressing);
            if (x + 1 < layoutWidth && y + 1 < layoutHeight) DoubleMouseButtonsPressed_SubCheck(mineButtons[(y+1) * layoutWidth + x + 1], isPressing);
            if (x - 1 >= 0 && y - 1 >= 0) DoubleMouseButtonsPressed_SubCheck(mineButtons[(y - 1) * layoutWidth + x - 1], isPressing);
            if (x + 1 < layoutWidth && y - 1 >= 0) DoubleMouseButtonsPressed_SubCheck(mineButtons[(y - 1) * layoutWidth + x + 1], isPressing);
            if (x - 1 >= 0 && y + 1 < layoutHeight) DoubleMouseButtonsPressed_SubCheck(mineButtons[(y + 1) * layoutWidth + x - 1], isPressing);
            if (y - 1 >= 0) DoubleMouseButtonsPressed_SubCheck(mineButtons[(y - 1) * layoutWidth + x], isPressing);
            if (y + 1 < layoutHeight) DoubleMouseButtonsPressed_SubCheck(mineButtons[(y + 1) * layoutWidth + x], isPressing);
        }
    }

    private void DoubleMouseButtonsPressed_SubCheck(MineSweeper_Button mineButton, bool isPressing)
    {
        // Hidden covers are ignored. Flagged ones are not highlighted but are still collected, so
        // the release check can compare their flags with the bombs.
        if (mineButton.gameObject.activeSelf)
        {
            if (!mineButton.isFlagged)
            {
                mineButton.DoubleMouseButtonsPressed_Display(isPressing);
            }

            if (isPressing)
            {
                mineButtons_currentDoublePressed.Add(mineButton);
            }
        }
    }

    public void ChangeSelectionBlock(MineSweeper_Block block)
    {
        currentSelectingBlock = block;

        // While both buttons are held, moving the pointer re-runs the press, which moves the
        // highlight to the new neighbours.
        if (isDoubleMousePressed) DoubleMouseButtonsPressed(true);
    }

    private void WinCheck()
    {
        // The game ends either way; the win face and isWinning are set only when the count
        // matches.
        if (buttonNum == bombNum)
        {
            yellowFaceIcon.sprite = faceIcons[3];
            isWinning = true;
        }
        isGameStart = false;
        isGameOver = true;
    }

    private void BombTriggeredAndGameOver(MineSweeper_Block mineBlock)
    {
        // Hides the unflagged bomb covers to show their bombs; flagged covers stay in place.
        foreach (MineSweeper_Button currentMineButton in mineButtons_currentBomb)
        {
            if (!currentMineButton.isFlagged)
            {
                currentMineButton.gameObject.SetActive(false);
            }
        }
        mineBlock.BombTriggered();

        yellowFaceIcon.sprite = faceIcons[2];
        isGameStart = false;
        isGameOver = true;
    }
}
