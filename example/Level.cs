/*
 * Creates every object of a scene at run time. Load resets the engine, registers Build as the
 * handler for later scene loads and builds the first scene at once. Build sets the layer collision
 * rules and gives FinalStory its script object. For Level1 and BossLevel it then adds the shared
 * hero, camera, UI, level manager and coin and potion templates, and passes those templates to the
 * scene's own layout method. The helpers below build on one another: Make creates and places an
 * object, Solid adds a sized box collider, and the rest add what a hit box, enemy, effect, bullet
 * or shock wave needs.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Builds each scene in code, as the engine would load it from its scene file: the real scripts on
/// blank placeholder objects (no sprites), with the children, tags, layers and prefabs they look up.
/// </summary>
public static class Level
{
    /// <summary>
    /// Layer indices set on the objects below. The collision rules in Build use the same numbers,
    /// so changing one here changes which objects ignore each other.
    /// </summary>
    public const int Hero = 8, Environment = 9, Enemy = 10, Invulnerable = 11, BossTrigger = 12;

    // Starts a new world on the named scene; scenes loaded later are built the same way.
    public static void Load(string scene)
    {
        Engine.Reset(scene);
        Engine.SceneLoaded = Build;
        Build(scene);
    }

    static void Build(string scene)
    {
        // The project's layer collisions: enemies and what they shoot pass through each other, and
        // layer 11 (a dodging hero, a dead enemy) is not hit by the hero's or the enemies' attacks.
        Physics2D.IgnoreLayerCollision(Enemy, Enemy);
        Physics2D.IgnoreLayerCollision(Invulnerable, Enemy);
        Physics2D.IgnoreLayerCollision(Invulnerable, Hero);
        if (scene == "FinalStory")
            Make("FinalStory", 0, 0, null, typeof(FinalStoryScript));
        // Any other scene, FinalStory included, stops here with only the collision rules and what
        // was made above.
        if (scene != "Level1" && scene != "BossLevel")
            return;

        // Centred at x 50 and 140 wide, the ground spans x -20 to 120. Its top is at y 0, the
        // height the other objects are placed to stand on.
        Solid("Ground", 50, -0.5f, 140, 1).layer = Environment;
        var sam = Make("Sam", 0, 1, null, typeof(Rigidbody2D), typeof(CapsuleCollider2D), typeof(Animator), typeof(PlayerBehaviour));
        sam.tag = "Player";
        sam.layer = Hero;
        sam.GetComponent<CapsuleCollider2D>().size = new Vector2(1, 2);
        var player = sam.GetComponent<PlayerBehaviour>();
        player.hitBox1 = HitBox("hitBox1", "Atk", sam);
        player.hitBox2 = HitBox("hitBox2", "StunAtk", sam);
        Make("Sprite", 0, 1, sam.transform, typeof(SpriteRenderer));
        Make("NoStamina", 0, 1, sam.transform, typeof(ParticleSystem));
        // The bat is built as a scene object and passed to Engine.MakePrefab. The player keeps the
        // returned object, not the built one.
        var bat = Solid("Bat", 0, 0, 0.5f, 0.5f);
        bat.layer = Hero;
        bat.AddComponent<Rigidbody2D>().gravityScale = 0;
        bat.AddComponent<BatBehaviour>();
        player.bat = Engine.MakePrefab(bat);
        player.splashFX = Fx("Splash");

        var cam = Make("Main Camera", 0, 1, null, typeof(Camera), typeof(CameraController), typeof(CameraShake));
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(0, 1, -10);
        cam.GetComponent<CameraController>().player = sam;
        Make("PauseScreen", 0, 1, cam.transform).SetActive(false);

        var es = Make("EventSystem", 0, 0, null, typeof(EventSystem), typeof(UIManager));
        var ui = es.GetComponent<UIManager>();
        // Reflection gives each public AudioSource field of UIManager its own AudioSource on this
        // object, so a sound field added to UIManager is filled with no change here.
        foreach (var field in typeof(UIManager).GetFields().Where(f => f.FieldType == typeof(AudioSource)))
            field.SetValue(ui, es.AddComponent<AudioSource>());

        var lm = Make("LevelManager", 0, 0, null, typeof(LevelManager)).GetComponent<LevelManager>();
        lm.scoreText = Make("Score", 0, 0, null, typeof(Text)).GetComponent<Text>();
        lm.currentCheckpoint = Make("Start", 0, 1);
        lm.DeathParticle = Fx("Death");
        lm.RespawnParticle = Fx("Respawn");
        lm.hitFx = Fx("HitFX");
        lm.enHitFx = Fx("EnemyHitFX");
        lm.returnDelay = 0.5f;
        // StatManager keeps itself across scene loads, so a level loaded a second time reuses the
        // one present rather than adding another.
        if (!UnityEngine.Object.FindObjectOfType<StatManager>())
            Make("StatManager", 0, 0, null, typeof(StatManager));
        // The health bar has no field on the level manager. Other code finds it by this tag, and
        // the host prints its x scale as hp.
        Make("hpBar", 0, 0).tag = "hpBar";
        Make("StaminaBar", 0, 0, null, typeof(StaminaBar));

        var coin = Solid("Coin", 0, 0, 0.5f, 0.5f);
        coin.AddComponent<Rigidbody2D>();
        coin.AddComponent<CoinScript>().coinParticle = Fx("CoinFX").GetComponent<ParticleSystem>();
        coin.tag = "Coin";
        Engine.MakePrefab(coin);
        var pot = Solid("HealthPot", 0, 0, 0.5f, 0.5f, true);
        pot.tag = "Potion";
        pot.AddComponent<HealthPot>().potionParticle = Fx("PotionFX").GetComponent<ParticleSystem>();
        Engine.MakePrefab(pot);

        if (scene == "Level1")
            Level1(coin, pot);
        else
            BossLevel(coin, pot);
    }

    /// <summary>
    /// Lays Level1 out from left to right: wall and dummy, pickups, checkpoint, water, a melee
    /// enemy at x 20, an archer at x 30, spikes, platforms, then the camera lock, story trigger and
    /// the exits at x 74 and 84.
    /// </summary>
    static void Level1(GameObject coin, GameObject pot)
    {
        Solid("Wall", -8, 2, 1, 6).layer = Environment;
        var dummy = Solid("Dummy", -4, 1, 1, 2);
        dummy.tag = "Dummy";
        dummy.AddComponent<Animator>();
        for (int i = 0; i < 3; i++)
            UnityEngine.Object.Instantiate(coin, new Vector3(3 + i, 0.25f), Quaternion.identity);
        UnityEngine.Object.Instantiate(pot, new Vector3(6, 0.5f), Quaternion.identity);
        Solid("Checkpoint", 8, 1, 1, 2, true).AddComponent<Checkpoint>();
        Solid("Water", 12, 0.5f, 2, 1, true).tag = "Water";
        Solid("Spikes", 40, 0.25f, 1, 0.5f).tag = "spikes";
        Solid("DeathSpike", 41.5f, 0.25f, 1, 0.5f).tag = "DeathSpike";

        var melee = EnemyBody("Enemy", 20, 1, 2, coin);
        melee.AddComponent<EnemyController>();
        // At world x 19.2, the hit box sits 0.8 to the left of the enemy's body at x 20 and moves
        // with it as a child. On the Enemy layer, it passes through other enemies.
        Solid("HitBox", 19.2f, 1, 0.8f, 1.5f, true, melee.transform).AddComponent<HitBoxCollision>().gameObject.layer = Enemy;

        var archer = EnemyBody("Archer", 30, 1, 2, coin);
        archer.GetComponent<EnemyHealth>().archer = true;
        Make("Bow", 30, 1, archer.transform, typeof(Animator), typeof(SpriteRenderer));
        Make("Arm", 30, 1, archer.transform, typeof(Animator), typeof(SpriteRenderer));
        // The range zone is a trigger 16 wide and 6 tall centred at (30, 2). It covers x 22 to 38
        // and y -1 to 5 around the archer.
        Solid("Range", 30, 2, 16, 6, true, archer.transform).AddComponent<FindPlayerPos>().gameObject.layer = Enemy;
        var shooter = archer.AddComponent<EnemyArcher>();
        shooter.bullet = Bullet("Bullet", typeof(BulletBehaviour));
        shooter.bullet.GetComponent<BulletBehaviour>().arrowHitFX = Fx("ArrowHitFX");
        shooter.dumbBullet = Bullet("DumbBullet", typeof(DumbBulletBehaviour));

        var moving = Solid("MovingPlatform", 48, 2, 3, 0.5f);
        moving.layer = Environment;
        var mover = moving.AddComponent<MovingPlatformBehaviour>();
        mover.startDirection = MovingPlatformBehaviour.Direction.Right;
        mover.moveDistance = 4;
        var breaking = Solid("BreakingPlatform", 56, 2, 3, 0.5f);
        breaking.layer = Environment;
        breaking.AddComponent<CameraShake>();
        var crumbling = breaking.AddComponent<BreakingPlatformBehaviour>();
        crumbling.crumble = breaking.AddComponent<AudioSource>();
        crumbling.drop = breaking.AddComponent<AudioSource>();
        Make("Sprite", 56, 2, breaking.transform, typeof(SpriteRenderer));
        Make("Dust", 56, 2, breaking.transform, typeof(ParticleSystem));

        Solid("CameraLock", 62, 2, 4, 4, true).AddComponent<CameraLock>();
        Solid("FirstTrigger", 66, 2, 1, 4, true).AddComponent<FirstTrigger>().adjustY = 2;
        Make("Torch", 68, 2, null, typeof(SpriteRenderer), typeof(FadingTorch));
        var proceed = Solid("Proceed", 74, 1, 2, 2, true).AddComponent<LoadLevel2>();
        foreach (var button in new[] { "Story2Button", "Story3Button" })
            Make(button, 74, 3, null, typeof(RectTransform), typeof(ButtonExpander)).tag = "ShowOnProceed";
        // Find only sees the buttons once they exist, so this must come after the loop above.
        // Placed earlier, it would find nothing.
        proceed.firstSelectedGameObject = GameObject.Find("Story2Button");
        Solid("BossLevelZone", 84, 1, 2, 2, true).AddComponent<LoadBossLevel>();
    }

    /// <summary>
    /// The boss starts at x 20. With arenaX 12 and BossTest's default walk speed of 2, it walks 8
    /// units left for 4 seconds before it attacks.
    /// </summary>
    static void BossLevel(GameObject coin, GameObject pot)
    {
        Solid("BossTrigger", -6, 2, 1, 6, true).layer = BossTrigger;
        var boss = EnemyBody("Boss", 20, 2, 3, coin, true);
        boss.GetComponent<EnemyHealth>().max_EHealth = 300;
        // Made right after EnemyBody, these two effects are the boss's first children, because the
        // boss's health bar is not parented to it.
        Make("DeathFX", 20, 1.5f, boss.transform, typeof(ParticleSystem));
        Make("Dust", 20, 0, boss.transform, typeof(ParticleSystem));
        var walk = boss.AddComponent<BossTest>();
        walk.arenaX = 12;
        walk.waveRight = Wave("WaveRight");
        walk.waveLeft = Wave("WaveLeft");
        boss.AddComponent<ClimaticEntrance>();
        boss.AddComponent<ClimaticDeath>();

        var spawner = Make("PotionSpawner", 0, 0, null, typeof(PotionSpawner)).GetComponent<PotionSpawner>();
        spawner.potion = pot;
        spawner.spawnFX = Fx("SpawnFX", typeof(DestroyThisParticleAfterSomeTime));
        spawner.potionPosition1 = new Vector2(-2, 0.5f);
        spawner.potionPosition2 = new Vector2(2, 0.5f);
        spawner.potionPosition3 = new Vector2(6, 0.5f);

        var jar = Solid("HoneyJar", 30, 0.5f, 1, 1);
        jar.AddComponent<SpriteRenderer>();
        jar.AddComponent<HoneyJar>().honeyMusic = jar.AddComponent<AudioSource>();
    }

    /// <summary>
    /// The parent is set before the position, so x and y are world coordinates even for a child.
    /// For example, a child at (0.8, 1) under Sam at (0, 1) sits 0.8 to Sam's right.
    /// </summary>
    static GameObject Make(string name, float x, float y, Transform parent = null, params Type[] components)
    {
        var go = new GameObject(name, components);
        go.transform.parent = parent;
        go.transform.position = new Vector3(x, y);
        return go;
    }

    static GameObject Solid(string name, float x, float y, float width, float height, bool trigger = false, Transform parent = null)
    {
        var box = Make(name, x, y, parent, typeof(BoxCollider2D)).GetComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        return box.gameObject;
    }

    // A blank particle effect that plays once and removes itself.
    static GameObject Fx(string name, Type remover = null)
    {
        // Without a remover type, the effect gets DestroyParticle; the boss level's spawn effect
        // passes its own. With looping off and a one-second duration, the system stops a second
        // after it plays.
        var fx = Make(name, 0, 0, null, typeof(ParticleSystem), remover ?? typeof(DestroyParticle));
        var main = fx.GetComponent<ParticleSystem>().main;
        main.loop = false;
        main.duration = 1;
        return Engine.MakePrefab(fx);
    }

    static GameObject HitBox(string name, string tag, GameObject sam)
    {
        // Sam is still at (0, 1) here, so the box sits 0.8 in front of him at his height, 1 wide
        // and 1.5 tall.
        var box = Solid(name, 0.8f, 1, 1, 1.5f, false, sam.transform);
        box.tag = tag;
        box.layer = Hero;
        box.AddComponent<HitBoxCollision>();
        box.SetActive(false);
        return box;
    }

    // An enemy standing on the ground with its health bar; the boss's bar stands apart, so that its
    // first children are its effects.
    static GameObject EnemyBody(string name, float x, float width, float height, GameObject coin, bool boss = false)
    {
        // Centring the body at half its height puts its bottom on the ground top: a 2-tall enemy
        // sits at y 1, the 3-tall boss at y 1.5.
        var body = Solid(name, x, height / 2, width, height);
        body.tag = "Enemy01";
        body.layer = Enemy;
        body.AddComponent<Rigidbody2D>();
        body.AddComponent<Animator>();
        var health = body.AddComponent<EnemyHealth>();
        health.max_EHealth = 100;
        health.coin = coin;
        health.bloodParticle = Fx("Blood");
        // A regular enemy gets a HealthBar child half a unit above its head, with a Fill child
        // inside. The boss gets one free-standing object, BossHealth, that serves as both bar and
        // fill.
        health.healthBar = boss ? Make(name + "Health", 0, 0) : Make("HealthBar", x, height + 0.5f, body.transform);
        health.EhealthBar = boss ? health.healthBar : Make("Fill", x, height + 0.5f, health.healthBar.transform);
        health.boss = boss ? body : null;
        return body;
    }

    static GameObject Bullet(string name, Type behaviour)
    {
        var bullet = Solid(name, 0, 0, 0.5f, 0.2f, true);
        bullet.layer = Enemy;
        bullet.AddComponent<Rigidbody2D>().gravityScale = 0;
        bullet.AddComponent<SpriteRenderer>();
        Make("Trail", 0, 0, bullet.transform, typeof(ParticleSystem));
        bullet.AddComponent(behaviour);
        return Engine.MakePrefab(bullet);
    }

    static GameObject Wave(string tag)
    {
        var wave = Solid(tag, 0, 0, 1, 1, true);
        wave.tag = tag;
        wave.layer = Enemy;
        wave.AddComponent<Rigidbody2D>().gravityScale = 0;
        wave.AddComponent<ShockWaveBehaviour>();
        wave.AddComponent<HitBoxCollision>();
        return Engine.MakePrefab(wave);
    }
}
