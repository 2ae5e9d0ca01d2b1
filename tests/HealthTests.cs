/*
 * Checks Sam's health, death, respawn, coin and potion behaviour. Each test loads a level with
 * Start, then acts through PlayerBehaviour or moves objects with Put. It then steps frames and
 * reads back bar scales, animator flags, layers and stats. Forty damage from full gives a bar
 * scale of 0.6, so the hpBar's x scale is health over a hundred.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Play;

public class HealthTests
{
    [Fact]
    public void DamageLowersTheBarFlinchesAndZeroHealthKills()
    {
        Start();
        // Forty damage from full health leaves the bar at 0.6. The hit also sets Flinch and
        // disables controls.
        Player.DecreaseHealth(40);
        Assert.Equal(0.6f, Hp, 3);
        Assert.True(Anim.GetBool("Flinch"));
        Assert.True(Player.disableControls);
        // This waits past the window in which, as the second test shows, a repeated hit is
        // ignored.
        Seconds(1.1f);
        Player.DecreaseHealth(60);
        Assert.Equal(0, Hp);
        Assert.True(Anim.GetBool("Death"));
        Assert.Equal(1, Stats.deathCnt);
        // A dead Sam moves to layer 11, the layer a dodge also uses, and his PlayerBehaviour is
        // disabled.
        Assert.Equal(11, Sam.layer);
        Assert.False(Player.enabled);
    }

    [Fact]
    public void DamageIsIgnoredWhileInvulnerableAndHealingStopsAtAHundred()
    {
        Start();
        Player.DecreaseHealth(40);
        // This second hit lands inside the window and is ignored, so the bar stays at 0.6.
        Player.DecreaseHealth(40);
        Assert.Equal(0.6f, Hp, 3);
        // Negative damage heals. Sixty plus fifty is capped, so the bar reads exactly 1.
        Player.DecreaseHealth(-50);
        Assert.Equal(1, Hp, 3);
        Seconds(1.1f);
        // Once the window has passed, damage applies again.
        Player.DecreaseHealth(40);
        Assert.Equal(0.6f, Hp, 3);
    }

    [Fact]
    public void TouchedCheckpointIsWhereSamRespawnsAfterTheDelay()
    {
        Start();
        // Touching the checkpoint at x 8 makes it LevelManager's currentCheckpoint after one
        // frame.
        Put("Sam", 8);
        Frames(1);
        Assert.Equal(Find("Checkpoint"), Get<LevelManager>("LevelManager").currentCheckpoint);
        // Sam dies at x 5, away from the checkpoint, so the respawn position can be told apart
        // from the death spot.
        Put("Sam", 5);
        Player.DecreaseHealth(100);
        // At 1.6 s Sam is still disabled where he died, and a tenth of a second later he has
        // respawned. The delay therefore falls between these two checks.
        Seconds(1.6f);
        Assert.False(Player.enabled);
        Assert.Equal(5, Sam.transform.position.x, 3);
        Seconds(0.1f);
        Assert.True(Player.enabled);
        Assert.Equal(8, Sam.transform.position.x, 3);
        // A respawn restores full health and the normal layer 8, sets Revive and spawns a Respawn
        // effect.
        Assert.Equal(1, Hp);
        Assert.Equal(8, Sam.layer);
        Assert.True(Anim.GetBool("Revive"));
        Assert.NotNull(Find("Respawn(Clone)"));
    }

    [Fact]
    public void DeathInTheBossLevelReloadsTheScene()
    {
        Start("BossLevel");
        var sam = Sam;
        Player.DecreaseHealth(100);
        Seconds(1.2f);
        // In BossLevel, death reloads the scene instead of respawning. The old Sam object reads
        // false through Unity's destroyed-object check, and a new Sam exists.
        Assert.False(sam);
        Assert.Equal("BossLevel", SceneManager.GetActiveScene().name);
        Assert.True(Sam);
    }

    [Fact]
    public void SpikesKillAndWaterSinksSamSlowlyAndRespawnsHim()
    {
        // Sam is dropped at height 2 onto each of these spike positions, and both kill him within
        // 30 frames.
        foreach (float spike in new[] { 40f, 41.5f })
        {
            Start();
            Put("Sam", spike, 2);
            Frames(30);
            Assert.True(Anim.GetBool("Death"));
        }
        Start();
        // The enemy is disabled so that only the water acts on Sam.
        Find("Enemy").SetActive(false);
        Put("Sam", 12, 2.2f);
        Player.DecreaseHealth(10);
        Frames(14);
        // In the water, gravity is switched off, controls are locked and a Splash effect appears.
        Assert.Equal(0, Body.gravityScale);
        Assert.True(Player.disableControls);
        Assert.NotNull(Find("Splash(Clone)"));
        float sinking = Body.velocity.y;
        Frames(5);
        // Sinking slows down. If the speed was -2, five frames later it must lie between -1 and 0.
        Assert.InRange(Body.velocity.y, sinking / 2, 0);
        Seconds(0.5f);
        Assert.True(Player.disableControls);
        Seconds(1.5f);
        // The water death is counted by about 2.1 s after entry.
        Assert.Equal(1, Stats.deathCnt);
        Seconds(1.7f);
        // With no checkpoint touched in this run, Sam comes back at x 0 and Revive stays unset.
        Assert.Equal(0, Sam.transform.position.x, 3);
        Assert.False(Anim.GetBool("Revive"));
    }

    [Fact]
    public void CoinsPopUpAndSamCollectsThemIntoBothScores()
    {
        Start();
        var coin = GameObject.FindGameObjectWithTag("Coin");
        Frames(10);
        // The coin rises above y 1 within ten frames of loading.
        Assert.True(coin.transform.position.y > 1);
        Seconds(1.5f);
        // Running right for a second collects all three coins.
        Input.SetAxis("Horizontal", 1);
        Seconds(1);
        Assert.Null(GameObject.FindGameObjectWithTag("Coin"));
        // The label shows the count after a colon, and both the level score and the total reach 3.
        Assert.Equal(": 3", Get<Text>("Score").text);
        Assert.Equal(3, Stats.score);
        Assert.Equal(3, Stats.TotalCoinsCollected);
        Assert.True(UI.coinAudio.isPlaying);
        Assert.NotNull(Find("CoinFX(Clone)"));
        SceneManager.LoadScene("Level1");
        Frames(2);
        // After Level1 is reloaded, the label still shows 3.
        Assert.Equal(": 3", Get<Text>("Score").text);
    }

    [Fact]
    public void HealthPotHealsFiftyWithSoundAndEffectAndGoes()
    {
        Start();
        Player.DecreaseHealth(60);
        Put("Sam", 6);
        Frames(1);
        // Sixty damage leaves 0.4, and the pot at x 6 adds fifty, giving 0.9.
        Assert.Equal(0.9f, Hp, 3);
        Assert.True(UI.potionSound.isPlaying);
        Assert.NotNull(Find("PotionFX(Clone)"));
        Frames(1);
        // The pot is removed one frame after pickup, not in the same frame.
        Assert.Null(GameObject.FindGameObjectWithTag("Potion"));
    }

    [Fact]
    public void PotionSpawnerWaitsWhileItsPotionLivesAndCyclesPositions()
    {
        Start("BossLevel");
        Find("Boss").SetActive(false);
        Seconds(15);
        // With the boss disabled, the first potion appears at x -2 after fifteen seconds.
        Assert.Equal(-2, GameObject.FindGameObjectWithTag("Potion").transform.position.x);
        Assert.NotNull(Find("SpawnFX(Clone)"));
        Seconds(15.1f);
        // While that potion exists, no second one spawns.
        Assert.Single(GameObject.FindGameObjectsWithTag("Potion"));
        foreach (float x in new[] { 2f, 6f, -2f })
        {
            Object.Destroy(GameObject.FindGameObjectWithTag("Potion"));
            Seconds(15.1f);
            // Each time the potion is destroyed, the next one appears at the following position,
            // cycling 2, 6, then back to -2.
            Assert.Equal(x, GameObject.FindGameObjectWithTag("Potion").transform.position.x);
        }
    }
}
