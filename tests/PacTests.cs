using System.Linq;
using UnityEngine;
using Xunit;

public class PacTests
{
    static Transform Player => Play.Find("Player").transform;
    static Rigidbody Body => Play.Get<Rigidbody>("Player");
    static Transform Ghost(int i) => Play.Get<Transform>("Ghost", i);
    static int Dots => Engine.ActiveObjects().Count(o => o.name == "Dot");
    static string Ending => Play.Get<SuperTextMesh>("Text_Ending").text;
    static float Special => Play.Get<GameManager_Pacman>("GameManager").specialValue;

    [Fact]
    public void Pac_AxesPushAndTurnThePlayer_SpeedCappedAt3_StopsWhenLetGo_JumpOncePerLanding()
    {
        Play.Start("GameState_Pac");
        // The countdown holds the player until 5 seconds, so at 4.95 it is still at its start x of
        // -6.
        Play.Do("wait 4.9; hold Horizontal 1; wait 0.05");
        Assert.Equal(-6f, Player.position.x, 2);
        Play.Do("wait 1");
        Assert.True(Player.position.x > -5.5f);
        Assert.Equal(90f, Player.rotation.eulerAngles.y);
        float x = Player.position.x;
        Play.Do("wait 0.5");
        // 1.5 units in 0.5 seconds is the 3 units per second cap.
        Assert.Equal(1.5f, Player.position.x - x, 3);
        Play.Do("hold Horizontal -1; wait 0.1; release Horizontal");
        Assert.Equal(-90f, Player.rotation.eulerAngles.y);
        Play.Do("wait 1");
        Assert.Equal(0f, Body.velocity.x);
        float ground = Player.position.y, top = ground;
        Play.Do("hold Jump");
        // The peak of the jump is sampled over 50 frames and must rise between 0.9 and 1.3.
        for (int i = 0; i < 50; i++)
        {
            Engine.Frame();
            top = Mathf.Max(top, Player.position.y);
        }
        Assert.InRange(top - ground, 0.9f, 1.3f);
        // Jump is still held, and the player is expected to be off the ground again.
        Play.Do("wait 0.3");
        Assert.True(Player.position.y > ground + 0.3f);
    }

    [Fact]
    public void Pac_TouchingADotHidesItWithTheSound_NoDotLeftRunsTheSpecialTimer_UntilARestart()
    {
        Play.Start("GameState_Pac");
        Play.Do("wait 5; hold Horizontal 1; wait 0.9");
        // After 0.9 seconds to the right, one of the five dots is gone, with exactly one pickup
        // sound.
        Assert.Equal(4, Dots);
        Assert.Single(Play.Output.Split('\n'), l => l.StartsWith("sound Pac_Pickup"));
        Play.Do("wait 2.7; release Horizontal");
        Assert.Equal(0, Dots);
        float special = Special;
        Play.Do("wait 1");
        Assert.Equal(special + 1f, Special, 1);
        Play.Do("wait 10");
        // The ending text uses a full-width exclamation mark, so the string must match it exactly.
        Assert.Equal("Game Over！", Ending);
        Play.Do("click Button_Restart");
        special = Special;
        Play.Do("wait 1");
        // After a restart the special value stops counting.
        Assert.Equal(special, Special);
    }

    [Fact]
    public void Pac_GhostsChaseAfterTheCountdown_FlipByThePlayersSide_StopWhenTheRoundIsOver()
    {
        Play.Start("GameState_Pac");
        Play.Do("wait 4.9");
        Assert.Equal(9f, Ghost(0).position.z, 3);
        Play.Do("wait 1.1");
        // Ghosts start chasing only after the countdown, moving about one unit in the first
        // second.
        Assert.InRange(Ghost(0).position.z, 7.9f, 8.1f);
        // The second ghost's model is mirrored by the sign of its child's z scale, which follows
        // the player's side.
        Assert.Equal(-4.5f, Ghost(1).GetChild(0).localScale.z);
        Play.Do("hold Horizontal 1; wait 2.5");
        Assert.Equal(4.5f, Ghost(1).GetChild(0).localScale.z);
        Play.Do("wait 2");
        Assert.Equal("YOU WIN!!", Ending);
        Vector3 stopped = Ghost(0).position;
        Play.Do("wait 1");
        Assert.Equal(stopped, Ghost(0).position);
        Assert.False(Play.Get<UnityEngine.AI.NavMeshAgent>("Ghost").enabled);
    }

    [Fact]
    public void Pac_ReachingTheGoal_Wins_NextSendsLevelEnd_AndOpensInvaders()
    {
        Play.Start("GameState_Pac");
        Play.Do("wait 5; hold Horizontal 1; wait 4.5");
        Assert.Equal("YOU WIN!!", Ending);
        Assert.Contains("sound Pac_Goal", Play.Output);
        Assert.Contains("\"Level\":3,", Play.Do("click Button_Next"));
        Play.Loading("GameState_Invasions");
    }

    [Fact]
    public void Pac_AGhostTouchingThePlayer_Loses_RestartBringsBackDotsAndPlaces()
    {
        Play.Start("GameState_Pac");
        // The player eats one dot, then turns back and stops so a ghost catches it.
        Play.Do("wait 5; hold Horizontal 1; wait 0.9; hold Horizontal -1; wait 0.15; release Horizontal");
        Assert.Equal(4, Dots);
        Play.Do("wait 10");
        Assert.Equal("Game Over！", Ending);
        Assert.Contains("sound Pac_Hit", Play.Output);
        Play.Do("click Button_Restart");
        // A restart brings back all five dots and the starting places.
        Assert.Equal(5, Dots);
        Assert.Equal(new Vector3(-6, 0.5f, 0), Player.position);
        Assert.Equal(new Vector3(-6, 0.5f, 9), Ghost(0).position);
        Assert.Equal(new Vector3(6, 0.5f, 9), Ghost(1).position);
    }

    [Fact]
    public void Pac_TheCamerasRenderTextureIsSizedFromTheScreen()
    {
        Play.Start("GameState_Pac");
        Play.Do("wait 0.1");
        RenderTexture texture = Play.Get<Camera>("Camera").targetTexture;
        // The render texture takes the screen's 1920 by 1080 size.
        Assert.Equal(1920, texture.width);
        Assert.Equal(1080, texture.height);
    }
}
