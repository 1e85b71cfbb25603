using System.Collections.Generic;
using System.Linq;
using em;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MineTests
{
    /// <summary>
    /// A board of 60 by 45 gives the 2700 covers counted at round start.
    /// </summary>
    const int Width = 60, Height = 45;
    static Transform Board => Play.Find("Board").transform;
    /// <summary>
    /// Board children alternate block then cover, so cell i's block is child 2i and its cover is
    /// child 2i + 1.
    /// </summary>
    static MineSweeper_Block Block(int i) => Board.GetChild(2 * i).GetComponent<MineSweeper_Block>();
    static MineSweeper_Button Button(int i) => Board.GetChild(2 * i + 1).GetComponent<MineSweeper_Button>();
    static bool Covered(int i) => Button(i).gameObject.activeSelf;
    static bool Bomb(int i) => Block(i).mineBlockType == MineBlockType.Bomb;
    static string Face => Play.Get<Image>("Face").sprite.name;
    static string Bombs => Play.Get<SuperTextMesh>("Text_Bombs").text;
    static GameManager_Mine Manager => Play.Get<GameManager_Mine>("GameManager");

    /// <summary>The command's name for cell i's cover: N counts the covered cells before it.</summary>
    static string Cell(int i) => "MineButton(Clone) " + Enumerable.Range(0, i).Count(Covered);

    /// <summary>
    /// The bounds check drops wrap-around, so cell 0 has only the neighbours 1, 60 and 61.
    /// </summary>
    static IEnumerable<int> Neighbours(int i) =>
        from dx in new[] { -1, 0, 1 }
        from dy in new[] { -1, 0, 1 }
        let x = i % Width + dx
        let y = i / Width + dy
        where (dx != 0 || dy != 0) && x >= 0 && x < Width && y >= 0 && y < Height
        select y * Width + x;

    /// <summary>A round with a layout from the seed, opened by a first click on cell i.</summary>
    static void FirstClick(int seed, int i)
    {
        Play.Start("GameState");
        Play.Do("wait 0.1");
        // Seeding between the start and the click fixes the layout because the bombs are laid on
        // the first click.
        Random.InitState(seed);
        Play.Do("click " + Cell(i));
    }

    /// <summary>An opened number with a bomb and a covered safe cell among its neighbours.</summary>
    static (int number, int bomb, int safe) Chord()
    {
        // First throws if no opened number has both a bomb and a covered safe cell around it. With
        // seed 0 and first click 1350 (row 22, column 30), such a number exists.
        int n = Enumerable.Range(0, Width * Height).First(c => !Covered(c) && Block(c).numberhint > 0 &&
            Neighbours(c).Any(s => Covered(s) && !Bomb(s)) && Neighbours(c).Any(Bomb));
        return (n, Neighbours(n).First(Bomb), Neighbours(n).First(s => Covered(s) && !Bomb(s)));
    }

    [Fact]
    public void Mine_RoundStart_AllCovered()
    {
        Play.Start("GameState");
        Play.Do("wait 0.1");
        Assert.Equal("0s", Play.Get<SuperTextMesh>("Text_Timer").text);
        // The counter shows 21 while only 20 bombs are laid, as later asserted.
        Assert.Equal("21/21", Bombs);
        Assert.Equal("Face_Normal", Face);
        Assert.True(Play.Active("Rules"));
        Assert.Contains("count MineButton(Clone) = 2700", Play.Do("count MineButton(Clone)"));
    }

    [Fact]
    public void Mine_FirstClick_LaysBombsAway_FloodsToTheNumbers_StartsTheTimer()
    {
        FirstClick(0, 0);
        Assert.False(Play.Active("Rules"));
        Assert.Equal("Face_Click", Face);
        Assert.Equal(20, Enumerable.Range(0, Width * Height).Count(Bomb));
        Assert.False(Covered(0));
        Assert.Equal(0, Block(0).numberhint);
        // The first clicked cell and all its neighbours are kept bomb-free, so it opens as a zero
        // and floods.
        Assert.All(Neighbours(0), n => Assert.False(Bomb(n) || Covered(n)));
        for (int c = 0; c < Width * Height; c++)
        {
            if (Covered(c)) continue;
            Assert.False(Bomb(c));
            if (Block(c).numberhint == 0) Assert.All(Neighbours(c), n => Assert.False(Covered(n)));
            Assert.Equal(Neighbours(c).Count(Bomb), Block(c).numberhint);
        }
        Assert.DoesNotContain("Exception", Play.Output);
        Play.Do("wait 0.3");
        Assert.Equal("Face_Normal", Face);
        Play.Do("wait 0.8");
        Assert.Equal("1s", Play.Get<SuperTextMesh>("Text_Timer").text);
    }

    [Fact]
    public void Mine_RightClickFlagsAndUnflags_LeftClicksWaitHalfASecond()
    {
        FirstClick(0, 1350);
        int[] bombs = Enumerable.Range(0, Width * Height).Where(Bomb).ToArray();
        Play.Do("rclick " + Cell(bombs[0]));
        Assert.True(Button(bombs[0]).isFlagged);
        Assert.Equal("20/21", Bombs);
        // This click comes less than half a second after the last input and is ignored, so the
        // bomb stays covered.
        Play.Do("click " + Cell(bombs[1]));
        Assert.True(Covered(bombs[1]));
        // After the half-second gap, a left click on a flagged cover still opens nothing.
        Play.Do("wait 0.6; click " + Cell(bombs[0]));
        Assert.True(Covered(bombs[0]));
        Assert.False(Manager.isGameOver);
        Play.Do("rclick " + Cell(bombs[0]));
        Assert.False(Button(bombs[0]).isFlagged);
        Assert.Equal("21/21", Bombs);
    }

    [Fact]
    public void Mine_ClickOnABomb_ShowsTheUnflaggedBombs_MarksTheHitOne_Stops()
    {
        FirstClick(0, 1350);
        int[] bombs = Enumerable.Range(0, Width * Height).Where(Bomb).ToArray();
        Play.Do($"rclick {Cell(bombs[0])}; wait 0.6; click {Cell(bombs[1])}");
        Assert.True(Covered(bombs[0]));
        // The flagged bomb stays covered, and every unflagged bomb is shown.
        Assert.All(bombs.Skip(1), b => Assert.False(Covered(b)));
        Assert.Equal(Color.red, Block(bombs[1]).GetComponent<Image>().color);
        Assert.Equal("Face_Dead", Face);
        string time = Play.Get<SuperTextMesh>("Text_Timer").text;
        Play.Do("wait 1.5");
        Assert.Equal(time, Play.Get<SuperTextMesh>("Text_Timer").text);
        Assert.Equal("Face_Dead", Face);
    }

    [Fact]
    public void Mine_Chord_PressesTheCovers_UnflaggedBombAloneDoesNothing_RightFlagsOpen()
    {
        FirstClick(0, 1350);
        (int number, int bomb, int safe) = Chord();
        // Holding both buttons over the number shades its covered neighbours to 0.5 red; releasing
        // restores 0.75.
        Play.Do($"wait 0.6; hover MineBlock(Clone) {number}; hold Fire1; hold Fire2");
        Assert.Equal(0.5f, Button(safe).GetComponent<Image>().color.r, 2);
        // A bomb neighbour is still unflagged, so the chord opens nothing and the round goes on.
        Play.Do("release Fire2; release Fire1");
        Assert.Equal(0.75f, Button(safe).GetComponent<Image>().color.r, 2);
        Assert.True(Covered(safe));
        Assert.False(Manager.isGameOver);

        // Flagging every bomb around the number makes the flags match it, so the chord opens the
        // safe cell.
        foreach (int b in Neighbours(number).Where(Bomb)) Play.Do("rclick " + Cell(b));
        Play.Do($"wait 0.6; hover MineBlock(Clone) {number}; hold Fire1; hold Fire2; release Fire1; release Fire2");
        Assert.False(Covered(safe));
        Assert.True(Covered(bomb));
        Assert.False(Manager.isGameOver);
    }

    [Fact]
    public void Mine_Chord_AWrongFlagWithAnUnflaggedBombLoses()
    {
        FirstClick(0, 1350);
        (int number, int bomb, int safe) = Chord();
        // The safe cell carries the only flag while the bomb is unflagged, so the chord hits the
        // bomb.
        Play.Do($"rclick {Cell(safe)}; wait 0.6; hover MineBlock(Clone) {number}; hold Fire1; hold Fire2; release Fire1");
        Assert.True(Manager.isGameOver);
        Assert.Equal("Face_Dead", Face);
        Assert.False(Covered(bomb));
    }

    [Fact]
    public void Mine_OpeningEverySafeCell_FlagsTheBombs_Wins_RunsTheSpecialTimer()
    {
        FirstClick(0, 1350);
        // The cells are listed up front because each click changes which cells are covered and so
        // the cover names.
        foreach (int c in Enumerable.Range(0, Width * Height).Where(c => Covered(c) && !Bomb(c)).ToList()) Play.Do("click " + Cell(c));
        Assert.All(Enumerable.Range(0, Width * Height).Where(Bomb), b => Assert.True(Button(b).isFlagged));
        // Winning flags all 20 bombs, leaving 21 - 20 = 1 on the counter.
        Assert.Equal("1/21", Bombs);
        Assert.Equal("Face_Win", Face);
        Assert.True(Manager.isGameOver);
        float special = Manager.specialValue;
        Play.Do("wait 1");
        Assert.Equal(special + 1f, Manager.specialValue, 1);
    }

    [Fact]
    public void Mine_FlaggingTheFace_Wins_NextSendsLevelEnd_AndOpensTetris()
    {
        Play.Start("GameState");
        // Right-clicking the face wins the round outright.
        Play.Do("wait 0.5; rclick Face");
        Assert.Equal("YOU WIN!!", Play.Get<SuperTextMesh>("Text_Ending").text);
        Assert.True(Play.Active("Button_Next"));
        Assert.False(Play.Active("Button_Restart"));
        Assert.Contains("\"Level\":1,", Play.Do("click Button_Next"));
        Assert.Contains("\"RestartTimes\":0,\"SpecialValue\":0,\"Completed\":true", Play.Output);
        Play.Loading("GameState_Tetris");
    }

    [Fact]
    public void Mine_Pause_EscapeAndContinueResume_BackToMenuSendsLevelEnd()
    {
        Play.Start("GameState");
        Play.Do("wait 0.1; key Escape");
        Assert.True(Play.Active("PausePanel"));
        // Pause slows time to 0.0001 rather than stopping it.
        Assert.Equal(0.0001f, Time.timeScale);
        Play.Do("key Escape");
        Assert.False(Play.Active("PausePanel"));
        Assert.Equal(1f, Time.timeScale);
        Play.Do("key Escape; click Button_Continue");
        Assert.False(Play.Active("PausePanel"));
        Assert.Equal(1f, Time.timeScale);
        Play.Do("key Escape; click Button_BackToMenu");
        Assert.Contains("\"Completed\":false", Play.Output);
        // Once Back To Menu is pressed, Escape no more opens the pause panel. The scene changes
        // between 2.8 and 3.1 seconds.
        Play.Do("key Escape; wait 2.8");
        Assert.False(Play.Active("PausePanel"));
        Assert.Equal("GameState", Engine.SceneName);
        Play.Do("wait 0.3");
        Assert.Equal("MenuState", Engine.SceneName);
    }
}
