/*
 * Puts the level's enemies through fresh levels that LevelTest builds, with input lines fed to
 * Play, and checks enemy state, player health and which objects remain in the scene. The slime
 * test walks the player into reach, waits for the first hit, then switches to the Uzi and fires
 * until the slime is gone. The boss test sends TakeDamage messages directly and counts spike
 * toggles raised through GameEvents. The other tests move a slime, spawn a boss bullet over one,
 * and shoot the dummy three times.
 */
using UnityEngine;
using Xunit;

public class EnemyTests : LevelTest
{
    [Fact]
    public void SlimeIdlesChasesAttacksAndDiesOfHits()
    {
        SmallSlime slime = Find<SmallSlime>("Slime");
        Play("frames=10");
        Assert.Equal(State.IDLE, slime.State);
        // Ten frames without input leave the slime idle at the x of 12 it is built with.
        Assert.Equal(12, slime.transform.position.x);

        // Walking right for 31 frames brings the player close enough that the slime starts moving,
        // so its x drops below 12.
        Play("Horizontal=1 frames=31");
        Assert.Equal(State.MOVING, slime.State);
        Assert.True(slime.transform.position.x < 12);

        // Runs single frames, at most 200, until the first hit; health still at its starting 100
        // means no hit has landed yet.
        for (int i = 0; i < 200 && PlayerData.currentHealth == 100; i++)
        {
            Play("");
        }
        Assert.Equal(100 - slime.Damage, PlayerData.currentHealth);
        Assert.Equal(State.ATTACKING, slime.State);

        // One switch from the pistol selects the Uzi.
        SwitchGuns(1);
        for (int i = 0; i < 50 && GameObject.Find("Slime") != null; i++)
        {
            // Re-aiming each pass follows the slime as it moves; GameObject.Find sees only active
            // objects, so the loop ends once the slime is gone.
            AimAt(slime.transform.position);
            Play("Fire frames=5");
        }
        Assert.Null(GameObject.Find("Slime"));
    }

    [Fact]
    public void BossChangesPhaseWithDamageFlashesAndDies()
    {
        FinalBoss boss = Find<FinalBoss>("Boss");
        SpriteRenderer sprite = boss.GetComponent<SpriteRenderer>();
        int spikes = 0;
        GameEvents.Current.onSpikesToggle += () => spikes++;

        // At 30 damage the material turns WhiteFlash at once and the boss stands at its pos point;
        // 25 frames later Sprites-Default is back.
        boss.SendMessage("TakeDamage", 30f);
        Assert.Equal("WhiteFlash", sprite.material.name);
        Assert.Equal(boss.pos.position, boss.transform.position);
        Play("frames=25");
        Assert.Equal("Sprites-Default", sprite.material.name);

        // The hit that makes 80 damage in all toggles the spikes once, the next one does not
        // toggle them again, and the one that makes 100 removes the boss within a frame.
        boss.SendMessage("TakeDamage", 50f);
        Assert.Equal(1, spikes);
        Play("");
        boss.SendMessage("TakeDamage", 10f);
        Assert.Equal(1, spikes);
        Play("");
        boss.SendMessage("TakeDamage", 10f);
        Play("");
        Assert.Null(GameObject.Find("Boss"));
    }

    [Fact]
    public void SlimeHurtsAPlayerWhoStepsOutAndBackInBeforeItsBackUpEnds()
    {
        // After a step out and back, 4 frames each way, the player has lost exactly 10 health by
        // the end.
        GameObject.Find("Slime").transform.position = new Vector3(0.8f, 0, 0);
        Play("frames=10");
        Play("Horizontal=-1 frames=4");
        Play("frames=20");
        Play("Horizontal=1 frames=4");
        Play("frames=50");
        Assert.Equal(90, PlayerData.currentHealth);
    }

    [Fact]
    public void BossBulletsHurtThePlayerAndPassThroughEnemies()
    {
        SmallSlime slime = Find<SmallSlime>("Slime");
        // The boss bullet prefab, turned 90 degrees about z, starts on the slime; after 120 frames
        // the player has lost 5, the slime nothing, and no bullet is left.
        Object.Instantiate(Find<FinalBoss>("Boss").BulletInstance, slime.transform.position, Quaternion.Euler(0, 0, 90));
        Play("frames=120");
        Assert.Equal(95, PlayerData.currentHealth);
        Assert.Equal(slime.MaxHealth, slime.CurrentHealth);
        Assert.Equal(0, Count("BossBullet(Clone)"));
    }

    [Fact]
    public void DummyBlinksAtTheThirdBulletAndGoesAfterward()
    {
        SpriteRenderer dummy = Find<SpriteRenderer>("Dummy");
        // By AimAt's 60 pixels a unit around (400, 300), this aims at world point (0, -4).
        Play("mouse=400,60");
        for (int shot = 0; shot < 3; shot++)
        {
            Play("frames=40");
            Play("Fire");
        }
        // After the third shot the alpha must reach 0 within 30 frames; the dummy then lasts 80
        // frames and is gone within 10 more.
        for (int i = 0; i < 30 && dummy.color.a != 0; i++)
        {
            Play("");
        }
        Assert.Equal(0, dummy.color.a);
        Play("frames=80");
        Assert.NotNull(GameObject.Find("Dummy"));
        Play("frames=10");
        Assert.Null(GameObject.Find("Dummy"));
    }
}
