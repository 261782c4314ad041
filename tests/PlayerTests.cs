/*
 * Drives the player through walking, dashing, aiming, damage and healing, footsteps and the
 * interact text. Play feeds input lines frame by frame, and positions are read back in world
 * units. By the speed checks, 50 frames make 1 s, so a frame is 0.02 s. X reads the tagged
 * player's world x each time.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class PlayerTests : LevelTest
{
    private static float X => Player.transform.position.x;

    [Fact]
    public void WalkMovesBySpeedTimesTimeAndNoFasterAcross()
    {
        // The first frame starts the walk, so the 50 measured frames, 1 s, cover PlayerSpeed to
        // three decimals.
        Play("Horizontal=1");
        float start = X;
        Play("Horizontal=1 frames=50");
        Assert.Equal(Level.PlayerSpeed, X - start, 3);

        Vector2 before = Player.transform.position;
        Play("Horizontal=1 Vertical=1 frames=50");
        // Diagonal input still moves at most PlayerSpeed in 1 s, not that times the square root of
        // 2; the bound allows up to 0.1 less.
        Assert.InRange(((Vector2)Player.transform.position - before).magnitude, Level.PlayerSpeed - 0.1f, Level.PlayerSpeed + 1e-3f);
    }

    [Fact]
    public void DashRunsAtDashSpeedLeavesGhostsAndCoolsDown()
    {
        Assert.Contains("[sound] dash", Heard(() => Play("Horizontal=1 Dash=1")));
        // After 3 frames, the next 5, 0.1 s, cover DashSpeed times 0.1.
        Play("Horizontal=1 frames=3");
        float start = X;
        Play("Horizontal=1 frames=5");
        Assert.Equal(Level.DashSpeed * 0.1f, X - start, 3);
        Play("Horizontal=1 frames=12");
        Assert.True(Count("Ghost(Clone)") > 0);

        // The dash is over after 0.3 s, and for 1 s Dash only walks.
        start = X;
        // Twenty-one frames after the dash began, Dash only walks: 10 frames, 0.2 s, at
        // PlayerSpeed.
        Play("Horizontal=1 Dash=1 frames=10");
        Assert.Equal(Level.PlayerSpeed * 0.2f, X - start, 3);
        Play("frames=50");
        Assert.Equal(0, Count("Ghost(Clone)"));
        start = X;
        // About 81 frames, 1.62 s, after the first dash, more than 0.3 s plus 1 s, Dash moves
        // faster than a walk again.
        Play("Horizontal=1 Dash=1 frames=5");
        Assert.True(X - start > Level.PlayerSpeed * 0.1f);
    }

    [Fact]
    public void MouseMovesTheCrosshairAndAimsTheGun()
    {
        // By AimAt's mapping, (100-400)/60 = -5 and (480-300)/60 = 3; the angle is near 149
        // degrees and the gun sprite flips on y.
        Play("mouse=100,480");
        Vector3 crosshair = GameObject.Find("Crosshair").transform.position;
        Assert.Equal(-5, crosshair.x, 3);
        Assert.Equal(3, crosshair.y, 3);
        Assert.Equal(Mathf.Atan2(3, -5) * Mathf.Rad2Deg, Find<AimControl>("Gun").AimAngle, 2);
        Assert.True(Find<SpriteRenderer>("Sprite").flipY);

        // The bullet flies toward the crosshair.
        Play("Fire");
        Play("frames=10");
        Vector2 flight = GameObject.Find("Bullet(Clone)").transform.position;
        // The bullet's angle from the origin matches the crosshair's to three decimals.
        Assert.Equal(Mathf.Atan2(3, -5), Mathf.Atan2(flight.y, flight.x), 3);

        // Mouse (700, 300) is world point (5, 0): angle 0 and no flip.
        Play("mouse=700,300");
        Assert.Equal(0, Find<AimControl>("Gun").AimAngle, 3);
        Assert.False(Find<SpriteRenderer>("Sprite").flipY);
    }

    [Fact]
    public void DamageMovesTheHealthBarAndDeathLoadsGameOver()
    {
        Player.SendMessage("TakeDamage", 30f);
        Play("");
        Assert.Equal(70, PlayerData.currentHealth);
        // At 70 of 100 the bar sits at x -108.6; at full health it sits at 0.
        Assert.Equal(-108.6f, Find<RectTransform>("/HUD/HealthBar").localPosition.x, 2);

        // Reaching 0 sets LastScene at once, while the stub's LoadScene makes GameOver active only
        // at the frame's end.
        Player.SendMessage("TakeDamage", 70f);
        Assert.Equal("Level", SceneInfo.LastScene);
        Play("");
        Assert.Equal("GameOver", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void HealingStopsAtTheCapAndRaisingTheCapRefills()
    {
        PlayerHealth health = Player.GetComponent<PlayerHealth>();
        // Healing 50 after 30 damage stops at 100; raising the cap by 20 fills health to 120 after
        // a frame.
        health.TakeDamage(30);
        health.AddCurrentHealth(50);
        Assert.Equal(100, PlayerData.currentHealth);

        health.IncreaseMaxHealth(20);
        Play("");
        Assert.Equal(120, PlayerData.currentHealth);
        Assert.Equal(0, Find<RectTransform>("/HUD/HealthBar").localPosition.x, 2);
    }

    [Fact]
    public void FootstepPlaysOneOfThePlayersClips()
    {
        // Thirty-one walking frames print exactly two footstep lines, each footstep1 or footstep2.
        Assert.Matches(@"^(\[sound\] footstep[12]\r?\n){2}$", Heard(() => Play("Horizontal=1 frames=31")));
    }

    [Fact]
    public void NpcShowsTheInteractTextAndEodLoadsItsScene()
    {
        // Transform.Find reaches Interact while it is inactive; GameObject.Find in this stub would
        // not.
        GameObject interact = GameObject.Find("HUD").transform.Find("Interact").gameObject;
        Play("Horizontal=-1 frames=51");
        Assert.False(interact.activeSelf);
        Play("Vertical=1 frames=20");
        Assert.True(interact.activeSelf);
        // Forty frames down hide the text again, and 20 more end with EOD the active scene.
        Play("Vertical=-1 frames=40");
        Assert.False(interact.activeSelf);

        Play("Vertical=-1 frames=20");
        Assert.Equal("EOD", SceneManager.GetActiveScene().name);
    }
}
