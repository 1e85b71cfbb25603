/*
 * Runs a falling-block puzzle on a grid of UI cells that are created once per round. Update moves,
 * rotates and drops the active chunk on timers, and CheckChunk validates every candidate placement
 * before DisplayChunk repaints it. The two hand cells over through blocks_NextChunk, so a
 * successful check must be followed by a display call before the next check overwrites that list.
 * When a chunk cannot fall further it stays painted, full rows are cleared and shifted down, and
 * the queued chunk spawns. The round ends with isWinning false when gameTimer runs out, and with
 * isWinning true when a freshly spawned chunk does not fit.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager_Tetris : GameManager
{
    /// <summary>
    /// Pixel spacing between neighbouring cells, used for both the board and the preview.
    /// </summary>
    [SerializeField]
    private float blockSize = 15.0f;

    /// <summary>
    /// Every board cell, created column by column, so cell (x, y) lives at index y + x *
    /// layoutHeight, with y counting downward from the top row; every grid lookup in this class
    /// uses that formula.
    /// </summary>
    List<TetrisBlock> blocks = new List<TetrisBlock>();
    /// <summary>
    /// Cells drawn in the preview area for the queued chunk; they are destroyed and rebuilt on each
    /// spawn.
    /// </summary>
    List<TetrisBlock> blocks_Preview = new List<TetrisBlock>();
    /// <summary>
    /// Cells currently painted with the active chunk; they are emptied on each redraw, but only
    /// forgotten, not emptied, when the chunk lands, so they stay painted.
    /// </summary>
    List<TetrisBlock> blocks_CurrentChunk = new List<TetrisBlock>();
    /// <summary>
    /// Cells accepted by the last successful CheckChunk, waiting for DisplayChunk to paint them.
    /// </summary>
    List<TetrisBlock> blocks_NextChunk = new List<TetrisBlock>();
    /// <summary>
    /// Cells whose column indicator is on, kept so DisableChunkIndicator can switch exactly those
    /// off.
    /// </summary>
    List<TetrisBlock> blocks_Indicator = new List<TetrisBlock>();

    /// <summary>
    /// Palette that each chunk colour is drawn from uniformly at random.
    /// </summary>
    Color[] colorDB = new Color[] { Color.blue, Color.cyan, Color.grey, Color.red, Color.yellow, Color.white, Color.magenta, Color.green };

    [SerializeField]
    private LocalReference reference;
    private GameManager gameManager;

    [SerializeField]
    private TetrisBlock blockPrefab;

    [SerializeField]
    private Vector2 layoutStartPoint;
    [SerializeField]
    private int layoutWidth;
    [SerializeField]
    private int layoutHeight;

    [HideInInspector]
    public float gameTimer = 30.0f;

    [SerializeField]
    private float gameTimerTotal = 30.0f;

    /// <summary>
    /// Current seconds between automatic one-row falls; GameInit overwrites the inspector value
    /// with 0.3, and holding down shrinks it temporarily.
    /// </summary>
    [SerializeField]
    private float fallingTimerTotal = 0.5f;

    /// <summary>
    /// Minimum seconds between horizontal moves and between soft-drop checks, which throttles held
    /// input.
    /// </summary>
    [SerializeField]
    private float operatingTimerTotal = 0.25f;

    /// <summary>
    /// Displayed score; GameInit resets it to 5000 regardless of this default, and each cleared row
    /// subtracts 1000.
    /// </summary>
    [SerializeField]
    private int score = 10000;

    /// <summary>
    /// Active chunk, or null between landing and the next spawn and during the first second after
    /// GameInit; while it is null, the move, fall and rotate calls from Update do nothing.
    /// </summary>
    TetrisChunk currentChunk = null;
    int nextChunkID;
    Color nextChunkColor;

    float fallingTimer = 0.0f;
    /// <summary>
    /// Unboosted falling interval that soft drop returns to and that cleared rows shorten.
    /// </summary>
    float originalFallingTimerTotal = 0.0f;

    float operatingTimer = 0.0f;

    [HideInInspector]
    public bool isGameOver = false;

    [HideInInspector]
    public bool isWinning = false;

    [SerializeField]
    private EndingPanelController endingPanel;

    [SerializeField]
    private SuperTextMesh text_Timer;
    [SerializeField]
    private SuperTextMesh text_Score;

    [SerializeField]
    private RectTransform content;
    [SerializeField]
    private RectTransform preview;


    /// <summary>
    /// Resets the round state, rebuilds the board and queues a random next chunk; the first chunk
    /// appears through a GenerateChunk call delayed by one second. The restart button also calls
    /// this.
    /// </summary>
    public override void GameInit()
    {
        gameManager = reference.GetReference<GameManager>("GameManager");
        fallingTimerTotal = 0.3f;
        originalFallingTimerTotal = fallingTimerTotal;
        isGameOver = false;
        isWinning = false;
        gameTimer = gameTimerTotal;

        currentChunk = null;
        blocks_CurrentChunk.Clear();
        blocks_NextChunk.Clear();
        blocks_Indicator.Clear();

        GenerateLayout();

        // Random.Range with ints excludes the upper bound, so IDs run from 0 to 6.
        nextChunkID = Random.Range(0, 7);
        nextChunkColor = colorDB[Random.Range(0, colorDB.Length)];
        Invoke("GenerateChunk", 1.0f);

        score = 5000;
        text_Score.text = "" + score;
    }

    /// <summary>
    /// Destroys the previous cells and creates layoutWidth × layoutHeight new ones in column-major
    /// order, matching the indexing used everywhere else.
    /// </summary>
    private void GenerateLayout()
    {
        foreach (TetrisBlock t in blocks)
        {
            Destroy(t.gameObject);
        }
        blocks.Clear();

        for(int x = 0; x < layoutWidth; x++)
        {
            for (int y = 0; y < layoutHeight; y++)
            {
                TetrisBlock clone = Instantiate<TetrisBlock>(blockPrefab, content);
                // Negative y places later rows lower on screen, so row 0 is the top.
                clone.GetComponent<RectTransform>().localPosition = new Vector2(x * blockSize, -y * blockSize);
                blocks.Add(clone);
            }
        }
    }

    void Update()
    {
        if (!CountDownController.COUNTDOWN && !isGameOver)
        {

            // The expiry check comes before the decrement, so the game ends on the frame after
            // gameTimer reaches zero or below, and the shown value is clamped to 0.
            if (gameTimer <= 0)
            {
                gameTimer = 0.0f;
                isWinning = false;
                GameOver();
            }
            else
            {
                gameTimer -= Time.deltaTime;
            }

            DisplayTimer();

            // The frame on which the accumulated time exceeds the interval triggers a fall and
            // restarts the timer from zero.
            if (fallingTimer > fallingTimerTotal)
            {
                fallingTimer = 0.0f;
                ChunkFall(currentChunk);
            }
            else
            {
                fallingTimer += Time.deltaTime;
            }

            // Horizontal moves and soft-drop state are sampled only when this throttle elapses, so
            // a held direction moves one column per operatingTimerTotal, and releasing down can
            // take that long to restore normal speed.
            if (operatingTimer > operatingTimerTotal)
            {
                operatingTimer = 0.0f;

                if (Input.GetAxis("Horizontal") > 0.0f)
                {
                    ChunkMove(currentChunk, "R");
                }
                else if (Input.GetAxis("Horizontal") < 0f)
                {
                    ChunkMove(currentChunk, "L");
                }

                if (Input.GetAxis("Vertical") < 0.0f)
                {
                    // Soft drop: 0.3 s becomes 0.003 s; because the timer resets to zero after
                    // each fall, the chunk then drops roughly every other frame.
                    fallingTimerTotal = originalFallingTimerTotal * 0.01f;
                }
                else
                {
                    fallingTimerTotal = originalFallingTimerTotal;
                }
            }
            else
            {
                operatingTimer += Time.deltaTime;
            }

            // Rotation reads a button-press edge and is not throttled.
            if (Input.GetButtonDown("UP"))
            {
                ChunkRotate(currentChunk);
            }
        }
    }

    /// <summary>
    /// Marks the round over, which stops Update, and forwards the result to the ending panel; the
    /// panel's isWinning is only ever set to true here, never cleared.
    /// </summary>
    public void GameOver()
    {
        isGameOver = true;

        if (isWinning)
        {
            endingPanel.isWinning = true;
        }

        endingPanel.GameOver();
    }

    /// <summary>
    /// Builds a throwaway chunk from the queued ID and colour only to read its shape, then redraws
    /// the preview cells relative to centerPoint so the shape sits around the preview anchor.
    /// </summary>
    void LoadPreviewChunk()
    {
        TetrisChunk tc = new TetrisChunk(nextChunkID, nextChunkColor);

        foreach (TetrisBlock t in blocks_Preview)
        {
            Destroy(t.gameObject);
        }
        blocks_Preview.Clear();
        
        // chunkLayout is indexed [row, column]: dimension 1 is the width (x), dimension 0 is the
        // height (y), and centerPoint holds x then y.
        for (int x = 0; x < tc.chunkLayout.GetLength(1); x++)
        {
            for (int y = 0; y < tc.chunkLayout.GetLength(0); y++)
            {
                if (tc.chunkLayout[y, x] == 1)
                {
                    TetrisBlock clone = Instantiate<TetrisBlock>(blockPrefab, preview);
                    clone.GetComponent<RectTransform>().localPosition = new Vector2((x - tc.centerPoint[0]) * blockSize, -(y - tc.centerPoint[1]) * blockSize);

                    clone.DisplayBlock(tc);
                    blocks_Preview.Add(clone);
                }
            }
        }
    }

    /// <summary>
    /// Promotes the queued ID and colour to the active chunk, rolls the next pair, refreshes the
    /// preview, then places the chunk at row 0 in a random column.
    /// </summary>
    void GenerateChunk()
    {
        currentChunk = new TetrisChunk(nextChunkID, nextChunkColor);

        nextChunkID = Random.Range(0, 7);
        nextChunkColor = colorDB[Random.Range(0, colorDB.Length)];

        LoadPreviewChunk();
        // Possible columns run from 5 up to layoutWidth - 6, keeping the spawn point away from
        // both edges.
        currentChunk.currentPosition = new int[] { Random.Range(5, layoutWidth - 5), 0 };


        //check if can display
        if (CheckChunk(currentChunk, currentChunk.currentPosition, currentChunk.currentRotation, true))
        {
            DisplayChunk(currentChunk);
        }
        //gameover
        else
        {
            // A spawn that does not fit ends the game as a win.
            isWinning = true;
            GameOver();
        }
    }

    /// <summary>
    /// For each filled layout cell, computes board coordinates around the pivot for the requested
    /// rotation (0 to 3). The placement is rejected if any cell leaves the left, right or bottom
    /// edge or lands on a cell occupied by another chunk; cells above the top row are allowed but
    /// skipped. On success it stores the target cells in blocks_NextChunk, commits the position and
    /// rotation to the chunk and lights the indicator columns; on failure nothing changes.
    /// </summary>
    private bool CheckChunk(TetrisChunk chunk, int[] newPosition, int newRotation, bool forceRefresh = false)
    {
        int iLeft = 0;
        int iRight = 0;

        // This compares array references, not contents. ChunkMove and ChunkFall pass new arrays
        // and ChunkRotate changes the rotation, but GenerateChunk passes the chunk's own array, so
        // it needs forceRefresh to get past this check.
        if (newPosition == chunk.currentPosition && newRotation == chunk.currentRotation && !forceRefresh)
        {
            return false;
        }

        List<TetrisBlock> blocks_current = new List<TetrisBlock>();

        // Rotation 0 maps layout (x, y) to offset (x - cx, y - cy). Example: a layout of 2 rows by
        // 3 columns with cx = 1 at column 7 gives iLeft 6 and iRight 9, so columns 6 to 8 are lit.
        if (newRotation == 0)
        {
            iLeft = newPosition[0] - chunk.centerPoint[0];
            iRight = newPosition[0] - chunk.centerPoint[0] + chunk.chunkLayout.GetLength(1);

            for (int x = 0; x < chunk.chunkLayout.GetLength(1); x++)
            {
                for (int y = 0; y < chunk.chunkLayout.GetLength(0); y++)
                {
                    if (chunk.chunkLayout[y, x] == 1)
                    {
                        int xoffset = x - chunk.centerPoint[0];
                        int yoffset = y - chunk.centerPoint[1];

                        if ((xoffset + newPosition[0] >= layoutWidth) || (xoffset + newPosition[0] < 0) || (yoffset + newPosition[1] >= layoutHeight))
                        {
                            return false;
                        }
                        else if (yoffset + newPosition[1] >= 0)
                        {
                            TetrisBlock t = blocks[yoffset + newPosition[1] + (xoffset + newPosition[0]) * layoutHeight];
                            // A cell already painted with this same chunk counts as free, so the
                            // chunk does not collide with its own current position.
                            if (t.isOccupied == chunk || t.isOccupied == null)
                            {
                                blocks_current.Add(t);
                            }
                            else
                            {
                                return false;
                            }
                        }
                    }
                }
            }
        }
        else if (newRotation == 1)
        {
            // Rotation 1 swaps the axes: the column offset is cy - y and the row offset is x - cx,
            // so the indicator span comes from the layout's height.
            iLeft = newPosition[0] + chunk.centerPoint[1] - chunk.chunkLayout.GetLength(0) + 1;
            iRight = newPosition[0] + chunk.centerPoint[1] + 1;

            for (int x = 0; x < chunk.chunkLayout.GetLength(1); x++)
            {
                for (int y = 0; y < chunk.chunkLayout.GetLength(0); y++)
                {
                    if (chunk.chunkLayout[y, x] == 1)
                    {
                        int[] center = new int[] { chunk.centerPoint[0], chunk.centerPoint[1] };
                        //TTTT T blocks
                        if (chunk.isRotationCentral)
                        {
                            // For chunks flagged isRotationCentral, the pivot moves one column
                            // right in this rotation; rotations 2 and 3 apply their own pivot
                            // shifts.
                            center[0]++;
                        }

                        int xoffset = x - center[0];
                        int yoffset = -y + center[1];

                        // Because the axes are swapped, the row-derived offset is checked against
                        // the side walls and the column-derived offset against the floor.
                        if ((yoffset + newPosition[0] >= layoutWidth) || (yoffset + newPosition[0] < 0) || (xoffset + newPosition[1] >= layoutHeight))
                        {
                            return false;
                        }
                        else if (xoffset + newPosition[1] >= 0)
                        {
                            TetrisBlock t = blocks[xoffset + newPosition[1] + (yoffset + newPosition[0]) * layoutHeight];
                            if (t.isOccupied == chunk || t.isOccupied == null)
                            {
                                blocks_current.Add(t);
                            }
                            else
                            {
                                return false;
                            }
                        }
                    }
                }
            }
        }
        else if (newRotation == 2)
        {
            // Rotation 2 mirrors both axes: the column offset is cx - x and the row offset is cy -
            // y.
            iLeft = newPosition[0] + chunk.centerPoint[0] - chunk.chunkLayout.GetLength(1) + 1;
            iRight = newPosition[0] + chunk.centerPoint[0] + 1;
            //TTTT T blocks
            if (chunk.isRotationCentral)
            {
                // Keeps the indicator span aligned with the shifted pivot used below.
                iLeft++;
                iRight++;
            }

            for (int x = 0; x < chunk.chunkLayout.GetLength(1); x++)
            {
                for (int y = 0; y < chunk.chunkLayout.GetLength(0); y++)
                {
                    if (chunk.chunkLayout[y, x] == 1)
                    {
                        int[] center = new int[] { chunk.centerPoint[0], chunk.centerPoint[1] };
                        //TTTT T blocks
                        if (chunk.isRotationCentral)
                        {
                            center[0]++;
                            center[1]--;
                        }

                        int xoffset = -x + center[0];
                        int yoffset = -y + center[1];

                        if ((xoffset + newPosition[0] >= layoutWidth) || (xoffset + newPosition[0] < 0) || (yoffset + newPosition[1] >= layoutHeight))
                        {
                            return false;
                        }
                        else if (yoffset + newPosition[1] >= 0)
                        {
                            TetrisBlock t = blocks[yoffset + newPosition[1] + (xoffset + newPosition[0]) * layoutHeight];
                            if (t.isOccupied == chunk || t.isOccupied == null)
                            {
                                blocks_current.Add(t);
                            }
                            else
                            {
                                return false;
                            }
                        }
                    }
                }
            }
        }
        else if (newRotation == 3)
        {
            // Rotation 3 swaps the axes the other way: the column offset is y - cy and the row
            // offset is cx - x.
            iLeft = newPosition[0] - chunk.centerPoint[1];
            iRight = newPosition[0] - chunk.centerPoint[1] + chunk.chunkLayout.GetLength(0);
            //TTTT T blocks
            if (chunk.isRotationCentral)
            {
                iLeft++;
                iRight++;
            }

            for (int x = 0; x < chunk.chunkLayout.GetLength(1); x++)
            {
                for (int y = 0; y < chunk.chunkLayout.GetLength(0); y++)
                {
                    if (chunk.chunkLayout[y, x] == 1)
                    {
                        int[] center = new int[] { chunk.centerPoint[0], chunk.centerPoint[1] };
                        //TTTT T blocks
                        if (chunk.isRotationCentral)
                        {
                            center[1]--;
                        }

                        int xoffset = -x + center[0];
                        int yoffset = y - center[1];

                        if ((yoffset + newPosition[0] >= layoutWidth) || (yoffset + newPosition[0] < 0) || (xoffset + newPosition[1] >= layoutHeight))
                        {
                            return false;
                        }
                        else if (xoffset + newPosition[1] >= 0)
                        {
                            TetrisBlock t = blocks[xoffset + newPosition[1] + (yoffset + newPosition[0]) * layoutHeight];
                            if (t.isOccupied == chunk || t.isOccupied == null)
                            {
                                blocks_current.Add(t);
                            }
                            else
                            {
                                return false;
                            }
                        }
                    }
                }
            }
        }

        // Reached only when every filled cell passed; the list is handed over by reference, and
        // DisplayChunk clears it after painting.
        blocks_NextChunk = blocks_current;
        // The chunk keeps this array itself, which is why ChunkMove and ChunkFall build a copy
        // before changing coordinates.
        chunk.currentPosition = newPosition;
        chunk.currentRotation = newRotation;

        DisplayChunkIndicator(iLeft, iRight);
        return true;
    }

    /// <summary>
    /// Empties the old cells before painting the new ones because the two sets usually overlap;
    /// painting first would let the emptying erase shared cells. A null chunk only clears the
    /// current cells.
    /// </summary>
    void DisplayChunk(TetrisChunk chunk)
    {
        foreach (TetrisBlock t in blocks_CurrentChunk)
        {
            t.EmptyBlock();
        }
        blocks_CurrentChunk.Clear();

        //display
        if (chunk != null)
        {
            if (blocks_NextChunk.Count > 0)
            {
                foreach (TetrisBlock t in blocks_NextChunk)
                {
                    t.DisplayBlock(chunk);
                    blocks_CurrentChunk.Add(t);
                }
                blocks_NextChunk.Clear();
            }
        }
    }

    void DisableChunkIndicator()
    {
        foreach (TetrisBlock t in blocks_Indicator)
        {
            t.SetIndicator(false);
        }
        blocks_Indicator.Clear();
    }

    void DisplayChunkIndicator(int iX1, int iX2)
    {
        DisableChunkIndicator();
        // Equal bounds mean an empty span, leaving all indicators off.
        if (iX1 != iX2)
        {
            for (int X = iX1; X < iX2; X++)
            {
                for (int Y = 0; Y < layoutHeight; Y++)
                {
                    TetrisBlock t = blocks[Y + X * layoutHeight];
                    blocks_Indicator.Add(t);
                }
            }
        }

        foreach (TetrisBlock t in blocks_Indicator)
        {
            t.SetIndicator(true);
        }
    }


    /// <summary>
    /// Any direction other than "L" moves right. Working on a copy leaves the chunk's own position
    /// untouched if the move is rejected.
    /// </summary>
    void ChunkMove(TetrisChunk chunk, string direction = "L")
    {
        if (chunk != null)
        {
            int[] newPosition = chunk.currentPosition;

            if (direction == "L")
            {
                newPosition = new int[] { chunk.currentPosition[0], chunk.currentPosition[1] };
                newPosition[0]--;
            }
            else
            {
                newPosition = new int[] { chunk.currentPosition[0], chunk.currentPosition[1] };
                newPosition[0]++;
            }

            if (CheckChunk(chunk, newPosition, chunk.currentRotation))
            {
                DisplayChunk(chunk);
            }
        }
    }

    /// <summary>
    /// Steps the rotation 0→1→2→3→0 around the same position; a rotation that would collide or
    /// leave the board is not applied.
    /// </summary>
    void ChunkRotate(TetrisChunk chunk)
    {
        if (chunk != null)
        {
            int newRotation = currentChunk.currentRotation;

            newRotation = (chunk.currentRotation + 1) % 4;

            if (CheckChunk(chunk, chunk.currentPosition, newRotation))
            {
                DisplayChunk(chunk);
            }
        }
    }

    /// <summary>
    /// Tries one row down; Update calls this every falling interval, and a failed step lands the
    /// chunk.
    /// </summary>
    void ChunkFall(TetrisChunk chunk)
    {
        if (chunk != null)
        {
            int[] newPosition = new int[] { chunk.currentPosition[0], chunk.currentPosition[1] };
            newPosition[1]++;

            if (CheckChunk(chunk, newPosition, chunk.currentRotation))
            {
                DisplayChunk(chunk);
            }
            else
            {
                ChunkGrounded();
            }
        }
    }

    /// <summary>
    /// Forgets the landed cells without emptying them, so they stay painted and count as occupied,
    /// then clears rows and spawns the next chunk immediately.
    /// </summary>
    void ChunkGrounded()
    {
        blocks_CurrentChunk.Clear();
        blocks_NextChunk.Clear();
        DisableChunkIndicator();

        currentChunk = null;

        LineCheck();

        GenerateChunk();
    }

    /// <summary>
    /// Scans rows from bottom to top; a row is full when none of its cells has a null isOccupied.
    /// </summary>
    void LineCheck()
    {
        for (int Y = layoutHeight - 1; Y >= 0; Y--)
        {
            bool xFull = true;
            for (int X = 0; X < layoutWidth; X++)
            {
                if (blocks[Y + X * layoutHeight].isOccupied == null)
                {
                    xFull = false;
                }
            }

            if (xFull)
            {
                // Each cleared row costs 1000 points and shortens the falling interval by 0.01 s,
                // for example from 0.3 s to 0.29 s.
                score -= 1000;
                text_Score.text = "" + score;

                originalFallingTimerTotal -= 0.01f;
                fallingTimerTotal = originalFallingTimerTotal;
                specialValue++;

                for (int x = 0; x < layoutWidth; x++)
                {
                    blocks[Y + x * layoutHeight].EmptyBlock();
                }
                // Moves every painted cell above the cleared row down one row, working upward so
                // each row drops into the one just vacated; row 0 ends up empty.
                for (int yy = Y - 1; yy >= 0; yy--)
                {
                    for (int x = 0; x < layoutWidth; x++)
                    {
                        if (blocks[yy + x * layoutHeight].isOccupied != null)
                        {
                            blocks[yy + 1 + x * layoutHeight].DisplayBlock(blocks[yy + x * layoutHeight].isOccupied);
                            blocks[yy + x * layoutHeight].EmptyBlock();
                        }
                    }
                }
                // Cancels the loop's decrement so the same row is checked again, since it now
                // holds the row from above. Example: with rows 18 and 19 full on a 20-row board,
                // row 19 is cleared, old row 18 drops into 19, and the recheck clears it too.
                Y++;
            }

        }
    }

    void DisplayTimer()
    {
        // Rounds to the nearest whole second, so 0.4 s left shows as 0s.
        text_Timer.text = "" + Mathf.RoundToInt(gameTimer) + "s";
    }


    //Pause Menu Button Control
    public void PressButton_Restart()
    {
        GameInit();
    }
    
    /// <summary>
    /// Passes the state name "GameState_Pac" to the GameManager fetched in GameInit.
    /// </summary>
    public void PressButton_Next()
    {
        gameManager.GameEnd("GameState_Pac");
    }
}
