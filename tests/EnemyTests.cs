/*
 * Checks enemy behaviour in play: the melee enemy's health, flinching, death rewards and chasing,
 * the archer's aiming and its two kinds of shot, and the boss's entrance, shock waves and
 * slow-motion death. Tests start a level through the Play helpers, place Sam with Put, and advance
 * time with Frames or Seconds before asserting on animator values, spawned clones, positions,
 * health and counters. Animation events are fired by hand as SendMessage calls. Coin counts are
 * read before a kill and compared afterwards.
 */
using UnityEngine;
using Xunit;
using static Play;

public class EnemyTests
{
    /// <summary>
    /// Only active objects count, since FindGameObjectsWithTag skips inactive ones; comparing
    /// counts before and after a kill ignores coins already in the level.
    /// </summary>
    static int Coins => GameObject.FindGameObjectsWithTag("Coin").Length;

    [Fact]
    public void HitsBleedScaleTheBarFlinchAndDeathDropsCoinsAndRemovesTheEnemy()
    {
        Start();
        Put("Sam", 15);
        var enemy = Get<EnemyHealth>("Enemy");
        // With the second argument true the hit spawns Blood; 30 damage leaves the fill at x scale
        // 0.7, so the bar shows the share left of 100 health, which the 70 below then uses up.
        enemy.decreaseEnemyHealth(30, true);
        Assert.NotNull(Find("Blood(Clone)"));
        Assert.Equal(0.7f, Find("Fill").transform.localScale.x, 3);
        Assert.True(Get<Animator>("Enemy").GetBool("FlinchTriggerFront"));
        // The flinch stops the enemy moving for less than the following second.
        Assert.True(Get<EnemyController>("Enemy").unableToMove);
        Seconds(1);
        Assert.False(Get<EnemyController>("Enemy").unableToMove);
        int coins = Coins;
        enemy.decreaseEnemyHealth(70);
        // At zero health the enemy moves to layer 11 and animator State 2, counts one melee kill
        // and drops eight coins.
        Assert.Equal(11, enemy.gameObject.layer);
        Assert.Equal(2, Get<Animator>("Enemy").GetInteger("State"));
        Assert.Equal(1, Stats.meleeCnt);
        Assert.Equal(coins + 8, Coins);
        // The body is destroyed within 1.6 s, so the bool check on the destroyed object is false.
        Seconds(1.6f);
        Assert.False(enemy);
    }

    [Fact]
    public void DeadArcherIsCountedDropsFiveCoinsHidesBowAndArmAndStops()
    {
        Start();
        Put("Sam", 26);
        Frames(2);
        int coins = Coins;
        var archer = Find("Archer");
        archer.GetComponent<EnemyHealth>().decreaseEnemyHealth(100);
        Assert.Equal(1, Stats.archerCnt);
        Assert.Equal(coins + 5, Coins);
        // Find skips inactive objects, so null means Bow and Arm were hidden or removed.
        Assert.Null(Find("Bow"));
        Assert.Null(Find("Arm"));
        // A late animation event must not let the dead archer shoot.
        archer.SendMessage("EnableArmsAndBow");
        Frames(1);
        Assert.False(archer.GetComponent<Animator>().GetBool("Shoot"));
    }

    [Fact]
    public void MeleeEnemyWalksToSamFacingHimUnlessHeldAndItsHitBoxHurtsHim()
    {
        Start();
        Seconds(1);
        var enemy = Find("Enemy");
        // After a second the enemy has walked to x 18 to one decimal; State 1 goes with walking
        // and 0 with standing.
        Assert.Equal(18, enemy.transform.position.x, 1);
        Assert.Equal(1, enemy.GetComponent<Animator>().GetInteger("State"));
        Put("Sam", 22);
        Frames(2);
        // With Sam at x 22, to its right, the enemy flips to x scale -1 within two frames, and its
        // HealthBar's own x scale flips as well.
        Assert.Equal(-1, enemy.transform.localScale.x);
        Assert.Equal(-1, Find("HealthBar").transform.localScale.x);
        enemy.GetComponent<EnemyHealth>().decreaseEnemyHealth(1, true);
        Assert.True(enemy.GetComponent<Animator>().GetBool("FlinchTriggerBack"));
        Frames(1);
        // The position is taken one frame after the flinch starts; the enemy must then hold this x
        // for half a second.
        float x = enemy.transform.position.x;
        Seconds(0.5f);
        Assert.Equal(x, enemy.transform.position.x, 3);
        Assert.Equal(0, enemy.GetComponent<Animator>().GetInteger("State"));
        Seconds(2);
        // Two more seconds beside Sam let its hit box reach him, leaving Hp at 0.8 with EnemyHitFX
        // spawned.
        Assert.Equal(0.8f, Hp, 3);
        Assert.NotNull(Find("EnemyHitFX(Clone)"));
    }

    [Fact]
    public void ArcherAimsAtSamInRangeAndShootsAfterShowingItsBowOrOnItsTimer()
    {
        Start();
        // The melee enemy is switched off so that only the archer reacts to Sam.
        Find("Enemy").SetActive(false);
        Put("Sam", 26);
        Frames(30);
        var archer = Find("Archer");
        Assert.True(archer.GetComponent<Animator>().GetBool("Alert"));
        // A z angle between 1 and 30 degrees shows the bow has turned toward Sam.
        Assert.InRange(Find("Bow").transform.rotation.eulerAngles.z, 1f, 30f);
        // Aiming alone does not shoot; EnableArmsAndBow shows the bow and sets the arm's Shoot.
        Assert.False(Get<Animator>("Bow").GetBool("Shoot"));
        archer.SendMessage("EnableArmsAndBow");
        Frames(1);
        Assert.True(Get<SpriteRenderer>("Bow").enabled);
        Assert.True(Get<Animator>("Arm").GetBool("Shoot"));
        archer.SendMessage("ShootBullet");
        Assert.NotNull(Find("Bullet(Clone)"));
        Assert.True(UI.enemyShoot.isPlaying);
        // With lockRotation set, the archer fires an unaimed DumbBullet instead.
        archer.GetComponent<EnemyArcher>().lockRotation = true;
        archer.SendMessage("ShootBullet");
        Assert.NotNull(Find("DumbBullet(Clone)"));

        Level.Load("Level1");
        // In Level1 with constAtk 1, the archer alerts and shoots within a frame with no Put at
        // all.
        Get<EnemyArcher>("Archer").constAtk = 1;
        Frames(1);
        Assert.True(Get<Animator>("Archer").GetBool("Alert"));
        Assert.True(Get<Animator>("Bow").GetBool("Shoot"));
    }

    [Fact]
    public void BulletsFlyTowardSamHurtHimAndEnd()
    {
        Start();
        Find("Enemy").SetActive(false);
        Put("Sam", 26);
        Find("Archer").SendMessage("ShootBullet");
        Frames(1);
        var bullet = Find("Bullet(Clone)");
        // The bullet flies left toward Sam at more than 19 units a second.
        Assert.True(bullet.GetComponent<Rigidbody2D>().velocity.x < -19);
        Seconds(0.5f);
        // One arrow brings Hp to 0.9 and the dumb bullet below brings it to 0.8, so each shot
        // costs 0.1.
        Assert.Equal(0.9f, Hp, 3);
        Assert.NotNull(Find("ArrowHitFX(Clone)"));
        // After a hit the bullet is hidden and stops colliding, its particles stop looping, and
        // the object is destroyed within 3 seconds.
        Assert.False(bullet.GetComponent<SpriteRenderer>().enabled);
        Assert.False(bullet.GetComponent<BoxCollider2D>().enabled);
        Assert.False(bullet.GetComponentInChildren<ParticleSystem>().main.loop);
        Seconds(3);
        Assert.False(bullet);

        Get<EnemyArcher>("Archer").lockRotation = true;
        Seconds(1);
        Find("Archer").SendMessage("ShootBullet");
        Frames(1);
        // The dumb bullet flies left at exactly 10 units a second.
        Assert.Equal(-10, Find("DumbBullet(Clone)").GetComponent<Rigidbody2D>().velocity.x, 3);
        Seconds(0.5f);
        Assert.Equal(0.8f, Hp, 3);
    }

    [Fact]
    public void BossWalksInWithShakingFootstepsThenSendsShockWavesThatHurtSam()
    {
        Start("BossLevel");
        var boss = Find("Boss");
        var camera = Find("Main Camera").transform;
        Seconds(1);
        // The boss walks in from outside the arena and is near x 18 after a second.
        Assert.True(boss.GetComponent<BossTest>().outsideArena);
        Assert.Equal(18, boss.transform.position.x, 1);
        // Outside the arena a footstep plays the walk sound, emits 10 dust particles and shakes
        // the camera.
        boss.SendMessage("FootStep");
        Frames(1);
        Assert.True(UI.bossWalking2.isPlaying);
        Assert.Equal(10, Get<ParticleSystem>("Dust").particleCount);
        Assert.NotEqual(1f, camera.position.y);
        Seconds(3.5f);
        // 3.5 s later the boss is inside; a footstep there leaves the camera at y 1 and sends
        // waves out at 8 units a second each way.
        Assert.False(boss.GetComponent<BossTest>().outsideArena);
        Seconds(0.3f);
        boss.SendMessage("FootStep");
        Frames(1);
        Assert.Equal(1f, camera.position.y);
        Assert.Equal(8, Find("WaveRight(Clone)").GetComponent<Rigidbody2D>().velocity.x, 3);
        Assert.Equal(-8, Find("WaveLeft(Clone)").GetComponent<Rigidbody2D>().velocity.x, 3);
        Seconds(1.5f);
        // Within 1.5 s a wave hits Sam (Hp 0.8, EnemyHitFX spawned) and the left wave has been
        // removed.
        Assert.Equal(0.8f, Hp, 3);
        Assert.NotNull(Find("EnemyHitFX(Clone)"));
        Assert.Null(Find("WaveLeft(Clone)"));
    }

    [Fact]
    public void DeadBossSlowsTimeForASecondThenStaysWithoutCoins()
    {
        Start("BossLevel");
        var boss = Find("Boss");
        int coins = Coins;
        boss.GetComponent<EnemyHealth>().decreaseEnemyHealth(300);
        Frames(1);
        // A kill slows time to a quarter; after 250 frames it is back to 1 and the death particles
        // have stopped.
        Assert.Equal(0.25f, Time.timeScale);
        Frames(250);
        Assert.Equal(1, Time.timeScale);
        Assert.True(Get<ParticleSystem>("DeathFX").isStopped);
        // The dead boss moves to layer 11 but, unlike the melee enemy, is not destroyed and drops
        // no coins.
        Assert.Equal(11, boss.layer);
        Assert.True(boss);
        Assert.Equal(coins, Coins);
        // The PlayOnDeath event plays the special attack sound and shakes the camera.
        boss.SendMessage("PlayOnDeath");
        Frames(1);
        Assert.True(UI.bossSpAttkPt2.isPlaying);
        Assert.NotEqual(1f, Find("Main Camera").transform.position.y);
    }
}
