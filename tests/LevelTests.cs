/*
 * Plays level 1 and checks its rules from the ball's position, the text Game.Run returns and
 * component state. Each test enters through Game.Level, so settings start from defaults. Game.Put
 * teleports the ball with zero velocity so a test can reach a spot without playing the route.
 */
using UnityEngine;
using Xunit;

public class LevelTests
{
    /// <summary>
    /// Looked up each time because a reload destroys the Ball and makes a new one.
    /// </summary>
    static Vector3 BallAt => Game.Find("Ball").transform.position;

    [Fact]
    public void KeysPushTheBallWhichSpeedsUpAndComesToRest()
    {
        Game.Level("1");
        Game.Run("hold W 25");
        float early = BallAt.z;
        Game.Run("hold W 25");
        // The second hold covers more z than the first, so W accelerates the ball.
        Assert.True(BallAt.z - early > early);
        Game.Run("hold D 20", "wait 250");
        float rest = BallAt.z;
        Assert.True(BallAt.x > 0.2f);
        Game.Run("wait 20");
        // Equal to one decimal place after 20 more steps, so the ball is at rest.
        Assert.Equal(rest, BallAt.z, 1);
    }

    [Fact]
    public void ArrowsTurnTheCameraAroundTheBallAndWFollowsIt()
    {
        Game.Level("1");
        Game.Run("hold RightArrow 38");
        Assert.True(Game.Find("Camera").transform.position.x < -5.9f);
        // The camera now sits on the ball's negative-x side, so W drives the ball along +x with z
        // almost unchanged.
        Game.Run("hold W 50");
        Assert.True(BallAt.x > 1f && System.Math.Abs(BallAt.z) < 0.2f);
    }

    [Fact]
    public void RAndFallingOffTheEdgeReloadTheLevel()
    {
        Game.Level("1");
        GameObject ball = Game.Find("Ball");
        Assert.Contains("ball (0.00, 0.50, 0.00)", Game.Run("hold W 50", "press R"));
        // A destroyed Unity object tests false, so this shows the reload replaced the old ball.
        Assert.False(ball);
        ball = Game.Find("Ball");
        Game.Run("hold S 110");
        Assert.True(BallAt.y < 0f);
        Assert.Contains("ball (0.00, 0.50, 0.00)", Game.Run("wait 100"));
        Assert.False(ball);
    }

    [Fact]
    public void PadsColourTheBallWhichPassesSolidsOfItsColour()
    {
        Game.Level("1");
        Assert.Matches("blue .*ColorChange", Game.Run("hold W 60"));
        Game.Run("hold W 120");
        Assert.True(BallAt.z > 6.5f);
    }

    [Fact]
    public void SolidsOfAnotherColourStopTheBall()
    {
        Game.Level("1");
        // With no colour yet, a solid holds the ball short of z 5.3. After turning blue on the pad
        // near z 2, a solid of another colour beyond z 9 still stops it.
        Game.Put(0f, 5f);
        Game.Run("hold W 60");
        Assert.True(BallAt.z < 5.3f);
        Game.Put(0f, 2f);
        Game.Run("wait 2");
        Game.Put(0f, 9f);
        Assert.Contains("blue", Game.Run("hold W 100"));
        Assert.True(BallAt.z < 11.3f);
    }

    [Fact]
    public void TakingEveryPickUpUnlocksSavesAndLoadsTheNextLevel()
    {
        Game.Level("1");
        // The route gives 2 of 3 pick-ups by 280 steps; the last one loads scene 2 and saves
        // levelReached 2.
        Assert.Contains("COLLECTED: 2/3", Game.Run("hold W 280"));
        Assert.Contains("| 2 |", Game.Run("hold W 100"));
        Assert.Equal(2, LevelNavigator.levelReached);
        Assert.Contains("\"levelReached\":2", System.IO.File.ReadAllText(Application.persistentDataPath + "/player.data"));
    }

    [Fact]
    public void APickUpOfAnotherColourStays()
    {
        Game.Level("1");
        Game.Put(0f, 4f);
        Assert.Contains("COLLECTED: 0/3", Game.Run("wait 5"));
        Assert.True(Game.Find("BluePickUp").activeSelf);
    }

    [Fact]
    public void RedStopsTheBallAndReloadsWhileBounceThrowsItUp()
    {
        Game.Level("1");
        Game.Put(-6f, 3f);
        Assert.Contains("Bounce", Game.Run("wait 10"));
        Assert.True(BallAt.y > 1f);
        GameObject ball = Game.Put(-6f, 7f);
        Assert.Contains("Death", Game.Run("hold W 30"));
        Assert.False(PlayerBehavior.canMove);
        Game.Run("wait 40");
        Assert.False(ball);
    }

    [Fact]
    public void TouchingTheSwitchMovesItsObject()
    {
        Game.Level("1");
        Game.Put(6f, 3f);
        Assert.Contains("SwitchEngage", Game.Run("wait 2"));
        Assert.Equal("Animating", Game.Find("Switch").GetComponent<Animator>().state);
        Game.Run("wait 60");
        Assert.Equal(3.5f, Game.Find("Gate").transform.position.y, 2);
    }

    [Fact]
    public void TheSwitchWaitsOutItsCooldownThenWrapsBackToTheFirstState()
    {
        Game.Level("1");
        SwitchScript lever = Game.Find("Switch").GetComponent<SwitchScript>();
        // Two touches, each followed by leaving the switch, bring currentState to 2. After a
        // 70-step cooldown the next touch wraps it to 1 and the gate returns to y 1.
        Game.Put(6f, 3f);
        Game.Run("wait 2");
        Game.Put(6f, 0f);
        Game.Run("wait 2");
        Game.Put(6f, 3f);
        Game.Run("wait 2");
        Assert.Equal(2, lever.currentState);
        Game.Put(6f, 0f);
        Game.Run("wait 70");
        Game.Put(6f, 3f);
        Game.Run("wait 60");
        Assert.Equal(1, lever.currentState);
        Assert.Equal(1f, Game.Find("Gate").transform.position.y, 2);
    }

    [Fact]
    public void PlatformsCarryTheBallAndTheOrbiterSpeedsUpAtHalfThePickUps()
    {
        Game.Level("1");
        Transform platform = Game.Find("Platform").transform;
        Game.Put(platform.position.x, 23f);
        Game.Run("wait 200");
        Assert.True(platform.position.x > 12f);
        Assert.Equal(platform.position.x, BallAt.x, 1);
        Game.Run("wait 300");
        Assert.True(platform.position.x < 14f);
        Assert.Equal(platform.position.x, BallAt.x, 1);
        Assert.NotEqual(0f, Game.Find("BluePickUp").transform.forward.x);
        // Walking the route from the origin takes 2 of 3 pick-ups, at least half, which sets the
        // orbiter's rotateSpeed to 180.
        Game.Put(0f, 0f);
        Game.Run("hold W 280");
        Assert.Equal(180f, Game.Find("Orbiter").GetComponent<MovingObject>().rotateSpeed);
    }

    [Fact]
    public void LasersEndOnWhatTheyHitAndTheCannonsBeamReloadsTheLevel()
    {
        Game.Level("1");
        Game.Put(-6f, 20f);
        Game.Run("wait 2");
        // The ball's centre is at x -6, so the beam ends half a unit short of it, where it hits.
        Assert.Equal(-6.5f, Game.Find("Laser").GetComponent<LineRenderer>().GetPosition(1).x, 2);
        GameObject ball = Game.Put(6f, 10f);
        HedronCannon cannon = Game.Find("Cannon").GetComponent<HedronCannon>();
        // The cannon is still in state 0 at 60 steps and fires by 110. Its beam ends at x 5.5,
        // before the ball at x 6, and control freezes before the reload.
        Game.Run("wait 60");
        Assert.Equal(0, cannon.state);
        Game.Run("wait 50");
        Assert.Equal(1, cannon.state);
        Assert.Equal(5.5f, cannon.lineRenderer.GetPosition(1).x, 2);
        Assert.False(PlayerBehavior.canMove);
        Game.Run("wait 40");
        Assert.False(ball);
    }

    [Fact]
    public void TheCannonClosesAfterFiringAndCoolsDown()
    {
        Game.Level("1");
        HedronCannon cannon = Game.Find("Cannon").GetComponent<HedronCannon>();
        // Left alone, it is in state 2 with the beam hidden by 160 steps and back in state 0 fifty
        // steps later.
        Game.Run("wait 160");
        Assert.Equal(2, cannon.state);
        Assert.False(cannon.lineRenderer.enabled);
        Game.Run("wait 50");
        Assert.Equal(0, cannon.state);
    }

    [Fact]
    public void TheTimerCountsDownAndReloadsTheLevel()
    {
        Game.Level("1");
        GameObject ball = Game.Find("Ball");
        Game.Run("click ToggleTimer");
        // With the timer on, 28 shows after 50 steps; the ball outlasts 1430 steps and is gone by
        // 1530.
        Assert.Contains("| Time: 28 |", Game.Run("wait 50"));
        Game.Run("wait 1380");
        Assert.True(ball);
        Game.Run("wait 100");
        Assert.False(ball);
    }
}
