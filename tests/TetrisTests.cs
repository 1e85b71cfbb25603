using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class TetrisTests
{
    const int Width = 12, Height = 20;
    static GameManager_Tetris Manager => Play.Get<GameManager_Tetris>("GameManager");
    static TetrisChunk Current => Play.Field<TetrisChunk>(Manager, "currentChunk");
    /// <summary>
    /// Board children are laid out column by column: cell (2, 5) is child 5 + 2 * 20 = 45.
    /// </summary>
    static TetrisBlock Cell(int x, int y) => Play.Find("Board").transform.GetChild(y + x * Height).GetComponent<TetrisBlock>();
    static IEnumerable<(int x, int y)> All => from x in Enumerable.Range(0, Width) from y in Enumerable.Range(0, Height) select (x, y);
    /// <summary>
    /// The null check keeps empty cells from matching when no chunk is falling.
    /// </summary>
    static List<(int x, int y)> Falling => All.Where(c => Cell(c.x, c.y).isOccupied == Current && Current != null).ToList();
    static string Text(string name) => Play.Get<SuperTextMesh>(name).text;

    /// <summary>Fills cells as a landed stack would.</summary>
    static void Stack(IEnumerable<(int x, int y)> cells)
    {
        // A separate chunk marks the filled cells, so they never count as the falling one.
        var stack = new TetrisChunk(0, Color.red);
        foreach ((int x, int y) in cells) Cell(x, y).DisplayBlock(stack);
    }

    /// <summary>Runs frames until the fall step has just happened.</summary>
    static void AfterAFall()
    {
        Play.Do("wait 0.1");
        while (Play.Field<float>(Manager, "fallingTimer") > 0.02f) Engine.Frame();
    }

    /// <summary>Holds Vertical down until the falling chunk lands.</summary>
    static TetrisChunk Drop()
    {
        TetrisChunk landing = Current;
        Play.Do("hold Vertical -1");
        while (Current == landing) Engine.Frame();
        Play.Do("release Vertical");
        return landing;
    }

    [Fact]
    public void Tetris_Countdown_TextsAndSoundsEachSecond_NothingMovesUntil5s()
    {
        Play.Start("GameState_Tetris");
        Play.Do("wait 1.1");
        Assert.True(Play.Active("Text_CountDown0"));
        // Each countdown second shows its own text and a tick, and Go sounds at 4 seconds.
        Assert.Contains("sound CountDown_Tick at 1.0", Play.Output);
        var spawned = Falling;
        Play.Do("wait 1");
        Assert.False(Play.Active("Text_CountDown0"));
        Assert.True(Play.Active("Text_CountDown1"));
        Assert.DoesNotContain("CountDown_Go", Play.Output);
        Play.Do("wait 2");
        Assert.True(Play.Active("Text_CountDown3"));
        Assert.Contains("sound CountDown_Go at 4.0", Play.Output);
        Play.Do("wait 0.8");
        // At 4.8 seconds the spawned chunk has not moved, and the countdown flag is still set.
        Assert.Equal(spawned, Falling);
        Assert.True(CountDownController.COUNTDOWN);
        Play.Do("wait 0.6");
        Assert.NotEqual(spawned, Falling);
        Play.Do("wait 0.7");
        Assert.Null(Play.Find("CountDown"));
    }

    [Fact]
    public void Tetris_ChunkFalls_Moves_Turns_LightsItsColumns_StopsAtTheWall_Lands()
    {
        Play.Start("GameState_Tetris");
        Play.Do("wait 5");
        Assert.Contains(Play.Find("Preview").transform.Cast<Transform>(), t => t.GetChild(0).gameObject.activeSelf);
        AfterAFall();
        var before = Falling;
        Play.Do("wait 0.35");
        // After a fall step, 0.35 seconds later the chunk is exactly one row lower.
        Assert.Equal(before.Select(c => (c.x, c.y + 1)), Falling);
        before = Falling;
        Play.Do("hold Horizontal 1; wait 0.25; release Horizontal");
        // Only columns are compared, since a fall step may also happen during the move.
        Assert.Equal(before.Select(c => c.x + 1).Distinct().OrderBy(x => x), Falling.Select(c => c.x).Distinct().OrderBy(x => x));
        int left = Falling.Min(c => c.x);
        // Columns under the falling chunk show at 0.9 alpha on the bottom row 19, others at 1.
        Assert.Equal(0.9f, Cell(left, 19).GetComponent<UnityEngine.UI.Image>().color.a);
        Assert.Equal(1f, Cell(left - 1, 19).GetComponent<UnityEngine.UI.Image>().color.a);
        int rotation = Current.currentRotation;
        Play.Do("hold UP; release UP");
        Assert.Equal((rotation + 1) % 4, Current.currentRotation);
        int count = Falling.Count;
        Play.Do("hold Horizontal -1; wait 3; release Horizontal");
        // Holding left for 3 seconds pins the chunk at column 0 without losing cells.
        Assert.Equal(0, Falling.Min(c => c.x));
        Assert.Equal(count, Falling.Count);
        TetrisChunk landing = Drop();
        Assert.Contains(All, c => Cell(c.x, c.y).isOccupied == landing && c.y == Height - 1);
    }

    [Fact]
    public void Tetris_Rotations_StayOnTheBoardAtTheWall_AndAreRefusedByTheStack()
    {
        Play.Start("GameState_Tetris");
        Play.Do("wait 5.1; hold Horizontal -1; wait 2; release Horizontal");
        int count = Falling.Count;
        for (int i = 0; i < 4; i++)
        {
            AfterAFall();
            Play.Do("hold UP; release UP");
            Assert.Equal(count, Falling.Count);
            // Each turn at the wall must keep every cell within columns 0 to 11.
            Assert.All(Falling, c => Assert.InRange(c.x, 0, Width - 1));
        }
        AfterAFall();
        var pose = Falling;
        int rotation = Current.currentRotation;
        // Filling every empty cell means any turn would overlap, so the pose must not change.
        Stack(All.Where(c => Cell(c.x, c.y).isOccupied == null));
        Play.Do("hold UP; release UP");
        Assert.Equal(pose, Falling);
        // The square turns onto its own cells, so only its rotation count moves.
        if (!Current.isRotationCentral) Assert.Equal(rotation, Current.currentRotation);
    }

    [Fact]
    public void Tetris_SeveralFullRowsClearAtOnce_RowsAboveDrop_ScoreAndStepGoDown()
    {
        Play.Start("GameState_Tetris");
        Play.Do("wait 5.1");
        // Rows 16 to 19 are full, and the landing chunk completes them. Four rows clear at once,
        // for 1000 points and a special value of 4.
        Stack(All.Where(c => c.y >= 16));
        TetrisChunk landing = Drop();
        Assert.Equal("1000", Text("Text_Score"));
        Assert.Equal(4f, Manager.specialValue);
        Assert.Equal(0.26f, Play.Field<float>(Manager, "originalFallingTimerTotal"), 3);
        var landed = All.Where(c => Cell(c.x, c.y).isOccupied == landing).ToList();
        Assert.NotEmpty(landed);
        Assert.All(landed, c => Assert.True(c.y >= 16));
        // The stacked rows are gone, so only the landed chunk's cells remain in the lower rows.
        Assert.Equal(landed.Count, All.Count(c => c.y >= 12 && Cell(c.x, c.y).isOccupied != null && Cell(c.x, c.y).isOccupied != Current));
    }

    [Fact]
    public void Tetris_TimerRunsOut_GameOver_RestartStartsAFreshBoard()
    {
        Play.Start("GameState_Tetris");
        // 5 seconds of countdown plus the 30-second timer ends the round before 35.2 seconds.
        Play.Do("wait 35.2");
        Assert.Equal("0s", Text("Text_Timer"));
        Assert.Equal("Game Over！", Text("Text_Ending"));
        Assert.True(Play.Active("Button_Restart"));
        Play.Do("click Button_Restart; wait 0.1");
        Assert.Equal(1, Manager.restartTimesForPlayerData);
        Assert.False(Play.Active("EndingPanel"));
        Assert.Equal("30s", Text("Text_Timer"));
        Assert.DoesNotContain(All, c => Cell(c.x, c.y).isOccupied != null);
        Play.Do("wait 1");
        Assert.NotEmpty(Falling);
    }

    [Fact]
    public void Tetris_ANewChunkThatCannotBePlaced_Wins_NextSendsLevelEnd()
    {
        Play.Start("GameState_Tetris");
        Play.Do("wait 0.1");
        // Filling rows 0 and 1 except column 0 leaves no room for the next chunk, which counts as
        // a win.
        Stack(All.Where(c => c.y <= 1 && c.x > 0));
        Play.Do("wait 1");
        Assert.Equal("YOU WIN!!", Text("Text_Ending"));
        Assert.Contains("\"Level\":2,", Play.Do("wait 5; click Button_Next"));
        Play.Loading("GameState_Pac");
    }

    [Fact]
    public void Tetris_PausePanel_RestartStartsAFreshBoard_NextLeavesForPac()
    {
        Play.Start("GameState_Tetris");
        // A restart from the pause panel restores time to 1 and the 30-second timer.
        Play.Do("wait 8; key Escape; click Button_PauseRestart; wait 0.1");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Play.Active("PausePanel"));
        Assert.Equal("30s", Text("Text_Timer"));
        Play.Do("key Escape; click Button_PauseNext");
        Play.Loading("GameState_Pac");
        Assert.DoesNotContain("Exception", Play.Output);
    }
}
