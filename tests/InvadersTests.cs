/*
 * Tests the invaders round through the Play and Engine harness. Each test calls Play.Start,
 * advances simulated time with Play.Do scripts or capped Engine.Frame loops, and then checks the
 * formation, the ship, the bullets and the ending text. The static helpers are expression-bodied,
 * so each read does a fresh lookup and sees the state of the current frame, including objects
 * rebuilt by a restart. ShootAt and Until run frames only up to a cap, so a stalled game fails an
 * assertion instead of hanging the run. The last test plays the whole game from the logo through
 * four won rounds.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class InvadersTests
{
    /// <summary>
    /// Every read repeats the Play.Get lookup by name, so after a restart it returns whatever
    /// component carries that name then.
    /// </summary>
    static GameManager_Invasions Manager => Play.Get<GameManager_Invasions>("GameManager");
    /// <summary>
    /// Enumerating a Transform yields its direct children. The filter keeps those with an
    /// Invaders_Enemy that is not flagged isDead, and the null check uses UnityEngine.Object's ==,
    /// which also drops destroyed components. A killed enemy therefore stops counting at once, even
    /// before its object is destroyed (200 becomes 199).
    /// </summary>
    static List<Invaders_Enemy> Enemies => Play.Find("Enemies").transform.Cast<Transform>()
        .Select(t => t.GetComponent<Invaders_Enemy>()).Where(e => e != null && !e.isDead).ToList();
    static RectTransform Ship => Play.Get<RectTransform>("Player");
    /// <summary>
    /// Only exact names match, so instantiated copies are counted under their "(Clone)" names.
    /// </summary>
    static int Count(string name) => Engine.ActiveObjects().Count(o => o.name == name);
    static string Ending => Play.Get<SuperTextMesh>("Text_Ending").text;

    /// <summary>Drags the ship under an enemy, following it until it dies.</summary>
    static void ShootAt(Invaders_Enemy enemy)
    {
        // Each pass recomputes the drag x from the enemy's current x, because the formation keeps
        // moving. An enemy at x -285 gives -285 * 2.4 + 960 = 276. At most 100 passes of 0.05 s
        // run, which is 5 simulated seconds, and the loop ends as soon as the enemy is flagged
        // dead.
        for (int i = 0; i < 100 && !enemy.isDead; i++) Play.Do($"drag Player {enemy.transform.position.x * 2.4f + 960} 84; wait 0.05");
        // Releasing the drag after the loop leaves the ship idle for whatever the caller scripts
        // next.
        Play.Do("drop");
    }

    [Fact]
    public void Invaders_FormationStepsTurnsDropsAndSpeedsUp_ARandomEnemyFires5sIn()
    {
        Play.Start("GameState_Invasions");
        Play.Do("wait 5.4");
        Assert.Equal(200, Enemies.Count);
        // The first formation position is checked at 5.4 s. The next check 0.05 s later expects
        // one 10-unit step left, from -285 to -295.
        Assert.Equal(new Vector2(-285, 150), Enemies[0].rectTrans.anchoredPosition);
        Play.Do("wait 0.05");
        Assert.Equal(-295f, Enemies[0].rectTrans.anchoredPosition.x);
        while (Enemies[0].rectTrans.anchoredPosition.y == 150) Engine.Frame();
        // Frames run until the first enemy's y leaves 150. At that moment it should sit one
        // 10-unit row lower at 140, and its x of -365 shows the formation had stepped 8 more times
        // left (-285 - 80) before turning Right.
        Assert.Equal(new Vector2(-365, 140), Enemies[0].rectTrans.anchoredPosition);
        Assert.Equal("Right", Manager.enemyDirection);
        Assert.Equal(0.32f, Play.Field<float>(Manager, "movingTimerTotal"), 3);
        Assert.Equal(0, Count("EnemyBullet(Clone)"));
        Play.Do("wait 1.7");
        // The enemy shot is counted only after 1.7 more seconds, because none exists at the
        // earlier check.
        Assert.Equal(1, Count("EnemyBullet(Clone)"));
        Assert.Equal(2f, Play.Field<float>(Manager, "shootingTimerTotal"));
    }

    [Fact]
    public void Invaders_DraggingMovesTheShipInBounds_FiresEvery0_8s_TheSpecialTimerStops()
    {
        Play.Start("GameState_Invasions");
        Play.Do("wait 6");
        Assert.Equal(1f, Manager.specialValue, 1);
        // The three drags end at 1910, but the ship is expected at x 100. The test name reads this
        // as the ship being held in bounds.
        Play.Do("drag Player 960 84; drag Player 1200 84; drag Player 1910 84");
        Assert.Equal(100f, Ship.anchoredPosition.x, 3);
        Assert.Equal(-190f, Ship.anchoredPosition.y, 3);
        float special = Manager.specialValue;
        Play.Do("wait 0.7");
        // The 0.7 s and 0.9 s checks bracket the first shot, which the test expects 0.8 s into the
        // drag.
        Assert.Equal(0, Count("PlayerBullet(Clone)"));
        Play.Do("wait 0.2");
        Assert.Equal(1, Count("PlayerBullet(Clone)"));
        Assert.Contains("sound Player_Shoot", Play.Output);
        Assert.Equal(special, Manager.specialValue);
        Play.Do("drop; wait 1");
        // Output lines carry the time of each sound (see the Logo_BGM regex in LogoLoadingTests),
        // so this checks that no Player_Shoot is logged at a time starting with 7.7 once the drag
        // has been dropped.
        Assert.DoesNotContain(Play.Output.Split('\n'), l => l.StartsWith("sound Player_Shoot at 7.7"));
    }

    [Fact]
    public void Invaders_APlayerBulletKillsTheEnemyItHits_AndEndsAtTheTopWall()
    {
        Play.Start("GameState_Invasions");
        Play.Do("wait 5.2");
        Invaders_Enemy target = Enemies.Last();
        ShootAt(target);
        Assert.True(target.GetComponent<Animator>().GetBool("Death"));
        Assert.Contains("sound Enemy_Death", Play.Output);
        // The count drops to 199 as soon as the enemy dies, while its object still exists.
        Assert.Equal(199, Enemies.Count);
        Play.Do("wait 1.1");
        // The implicit bool operator is false for a destroyed object, so this passes only once the
        // dead enemy has been removed after the 1.1 s wait.
        Assert.False(target);
        // Holding the drag for 0.85 s covers one 0.8 s firing interval, so exactly one bullet is
        // expected. The 1.5 s wait then gives it time to reach the top wall and disappear.
        Play.Do("drag Player 1850 84; wait 0.85; drop");
        Assert.Equal(1, Count("PlayerBullet(Clone)"));
        Play.Do("wait 1.5");
        Assert.Equal(0, Count("PlayerBullet(Clone)"));
    }

    [Fact]
    public void Invaders_AnEnemyBulletKillsTheShip_Lose_RestartBuildsANewFormation()
    {
        Play.Start("GameState_Invasions");
        // By 10.1 s an enemy bullet is expected to exist. The ship is moved under its x with the
        // same x * 2.4 + 960 mapping as ShootAt.
        Play.Do("wait 10.1");
        Transform bullet = Play.Find("EnemyBullet(Clone)").transform;
        Play.Do($"drag Player {bullet.position.x * 2.4f + 960} 84; drop");
        // Up to 300 frames are allowed for the bullet to reach the ship.
        for (int i = 0; i < 300 && !Manager.isGameOver; i++) Engine.Frame();
        Assert.Equal("Game Over！", Ending);
        Assert.Equal("Player_Death", Play.Get<UnityEngine.UI.Image>("Body").sprite.name);
        // A loss is expected to clear every enemy bullet.
        Assert.Null(Play.Find("EnemyBullet(Clone)"));
        Play.Do("click Button_Restart; wait 0.1");
        // The restart must rebuild all 200 enemies, put the ship back at (0, -190) and restore its
        // normal sprite.
        Assert.Equal(200, Enemies.Count);
        Assert.Equal(new Vector2(0, -190), Ship.anchoredPosition);
        Assert.Equal("Body", Play.Get<UnityEngine.UI.Image>("Body").sprite.name);
        Assert.False(Manager.isGameOver);
    }

    [Fact]
    public void Invaders_TheFormationDroppingBelowMinus200Loses_ARestartThenPlaysOn()
    {
        Play.Start("GameState_Invasions");
        // The random state is seeded after Play.Start, so the enemy fire in this long run repeats
        // from one run to the next.
        Random.InitState(3);
        Play.Do("wait 5; drag Player 960 84; drag Player 1860 11; drop");
        // A cap of 12000 frames leaves room for the formation to step all the way down.
        for (int i = 0; i < 12000 && !Manager.isGameOver; i++) Engine.Frame();
        Assert.Equal("Game Over！", Ending);
        Assert.Equal(-210f, Enemies.Min(e => e.rectTrans.anchoredPosition.y));
        // Play.Do returns the output of its script. A restart after a loss by descent must not log
        // the ship's death sprite.
        Assert.DoesNotContain("Player_Death", Play.Do("click Button_Restart; wait 0.1"));
        Assert.False(Manager.isGameOver);
        ShootAt(Enemies.Last());
        Assert.Equal(199, Enemies.Count);
    }

    [Fact]
    public void Invaders_KillingTheLastEnemy_Wins_NextSendsLevelEnd_AndOpensTheMenu()
    {
        Play.Start("GameState_Invasions");
        Play.Do("wait 5.2");
        // Calling Death directly on 199 enemies leaves a single enemy, so that killing it with a
        // real shot is what triggers the win.
        foreach (Invaders_Enemy enemy in Enemies.Take(199)) enemy.Death();
        Assert.False(Manager.isGameOver);
        ShootAt(Enemies.Single());
        Assert.Equal("YOU WIN!!", Ending);
        // The Next button's output must report Level 4 for this round.
        Assert.Contains("\"Level\":4,", Play.Do("click Button_Next"));
        Play.Loading("MenuState");
        Play.Do("wait 5.2");
        Assert.Equal("MenuState", Engine.SceneName);
    }

    /// <summary>
    /// The loop runs at most 1200 frames. The assertion after it turns a scene that never opens
    /// into a clear mismatch.
    /// </summary>
    static void Until(string scene)
    {
        for (int i = 0; i < 1200 && Engine.SceneName != scene; i++) Engine.Frame();
        Assert.Equal(scene, Engine.SceneName);
    }

    [Fact]
    public void TheWholeWay_LogoMenuAndFourRoundsWon_BackToTheMenu_WithLevelEnds1To4()
    {
        Play.Start();
        Until("MenuState");
        Play.Do("wait 0.1; click Button_StartGame");
        Until("GameState");
        Play.Do("wait 0.1; rclick Face; click Button_Next");
        Until("GameState_Tetris");
        Play.Do("wait 5; hold Vertical -1");
        // Up to 1800 frames are run while Vertical is held at -1, stopping when Button_Next
        // becomes active.
        for (int i = 0; i < 1800 && !Play.Active("Button_Next"); i++) Engine.Frame();
        Play.Do("release Vertical; click Button_Next");
        Until("GameState_Pac");
        Play.Do("wait 5; hold Horizontal 1; wait 4.5; release Horizontal; click Button_Next");
        Until("GameState_Invasions");
        Play.Do("wait 5.2");
        // Every remaining enemy is killed directly to win the fourth round quickly.
        foreach (Invaders_Enemy enemy in Enemies) enemy.Death();
        Play.Do("click Button_Next");
        Until("LoadingState");
        Until("MenuState");
        // The regex captures the single level digit of each level_end line whose payload continues
        // to "Completed":true. The dot does not cross a line break, so both parts must be on the
        // same line. Matches come out in output order.
        var levels = System.Text.RegularExpressions.Regex.Matches(Play.Output, "level_end \\{\"Level\":(\\d),.*\"Completed\":true")
            .Select(m => m.Groups[1].Value);
        Assert.Equal(new[] { "1", "2", "3", "4" }, levels);
        // No exception text may appear anywhere in the run's output.
        Assert.DoesNotContain("Exception", Play.Output);
    }
}
