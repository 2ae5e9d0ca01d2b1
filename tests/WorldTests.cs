/*
 * Checks the level's scenery and flow: camera tracking, moving and breaking platforms, the proceed
 * menu, scene changes and effects that remove themselves. Tests move Sam with Put to reach trigger
 * zones at fixed x positions and step frames. They then read transforms, Time.timeScale, the
 * active scene name or the drawings recorded by Engine.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;
using static Play;

public class WorldTests
{
    [Fact]
    public void CameraFollowsSamsXAtFixedHeightUnlessLockedAndFirstTriggerRaisesIt()
    {
        Start();
        var camera = Find("Main Camera").transform;
        // The pause screen is active right after start.
        Assert.True(Find("PauseScreen").activeInHierarchy);
        Put("Sam", 10);
        Seconds(1);
        Assert.InRange(camera.position.x, 5f, 9f);
        // After a second the camera trails Sam at x 10, sitting between 5 and 9. It keeps y at 1
        // and z at -10.
        Assert.Equal(new Vector3(camera.position.x, 1, -10), camera.position);
        Put("Sam", 62);
        Frames(2);
        float x = camera.position.x;
        Frames(10);
        // At x 62 the camera is locked, and its x stays unchanged over ten frames.
        Assert.Equal(x, camera.position.x);
        Put("Sam", 66);
        Seconds(2);
        // Reaching x 66 raises the camera to about y 3.
        Assert.Equal(3, camera.position.y, 1);
        Put("Sam", 70);
        Seconds(3);
        // At x 70 the camera returns to about y 1.
        Assert.Equal(1, camera.position.y, 1);
    }

    [Fact]
    public void MovingPlatformGoesOutAndBackCarryingSamAndMarksItsFarEnd()
    {
        Start();
        var platform = Find("MovingPlatform").transform;
        Put("Sam", 48, 3.3f);
        Frames(10);
        // Landing on the platform at x 48 parents Sam to it, so he rides along with a fixed
        // offset.
        Assert.Equal(platform, Sam.transform.parent);
        float offset = Sam.transform.position.x - platform.position.x;
        Seconds(1);
        Assert.Equal(51.5f, platform.position.x, 1);
        Assert.Equal(offset, Sam.transform.position.x - platform.position.x, 3);
        Seconds(1);
        // The platform reaches about 51.5 after one second, then comes back to between 49 and 50 a
        // second later.
        Assert.InRange(platform.position.x, 49f, 50f);
        platform.gameObject.SendMessage("OnDrawGizmosSelected");
        // The gizmo hook records a drawing with full red that ends at (52, 2).
        Assert.Contains(Engine.Drawings, d => d.to == new Vector3(52, 2) && d.color.r == 1);
    }

    [Fact]
    public void BreakingPlatformShakesWhenLandedOnDropsAfterTimeAliveAndRespawns()
    {
        Start();
        var platform = Get<BreakingPlatformBehaviour>("BreakingPlatform");
        var sprite = platform.GetComponentInChildren<SpriteRenderer>();
        Put("Sam", 56, 3.3f);
        Frames(10);
        Assert.True(platform.crumble.isPlaying);
        // Landing starts crumble but not drop.
        Assert.False(platform.drop.isPlaying);
        Seconds(1);
        Assert.True(platform.drop.isPlaying);
        Assert.False(sprite.enabled);
        Assert.True(platform.GetComponent<BoxCollider2D>().enabled);
        Seconds(0.2f);
        // After a second, drop plays and the sprite hides. The collider lasts a further fraction
        // of a second before it switches off.
        Assert.False(platform.GetComponent<BoxCollider2D>().enabled);
        Seconds(5);
        Assert.True(sprite.enabled);
        Assert.True(platform.GetComponent<BoxCollider2D>().enabled);
        // Five seconds later the sprite and collider are back, with alpha only partly restored.
        Assert.InRange(sprite.color.a, 0.01f, 0.5f);
    }

    [Fact]
    public void ProceedMenuStopsTimeWhileSamIsInItsZone()
    {
        Level.Load("Level1");
        // FindGameObjectsWithTag skips inactive objects. The buttons are therefore collected
        // before the first frame, after which they are hidden.
        var buttons = GameObject.FindGameObjectsWithTag("ShowOnProceed");
        Frames(1);
        Assert.False(buttons[0].activeInHierarchy);
        Put("Sam", 74);
        Input.SetAxis("Horizontal", 1);
        Frames(10);
        Assert.Equal(0, Time.timeScale);
        Assert.True(buttons[1].activeInHierarchy);
        Assert.Equal(buttons[0], EventSystem.current.currentSelectedGameObject);
        // The zone at x 74 freezes time, shows the buttons and selects the first. With timeScale
        // at 0, Sam does not move although the axis is held.
        Assert.Equal(74, Sam.transform.position.x);
        Put("Sam", 70);
        Frames(1);
        Assert.Equal(1, Time.timeScale);
        // Leaving the zone restores timeScale 1 and hides the buttons again.
        Assert.False(buttons[1].activeInHierarchy);
    }

    [Fact]
    public void MenuButtonsZonesAndHoneyJarLoadTheStoriesAndTheEnd()
    {
        // Each pair is an action and the scene it must load: the two Proceed methods and the zone
        // at x 84.
        foreach (var (load, story) in new (System.Action, string)[] {
            (() => Get<LoadLevel2>("Proceed").LoadLevelTwo(), "Story2"),
            (() => Get<LoadLevel2>("Proceed").LoadBossLevel(), "Story3"),
            (() => Put("Sam", 84), "Story3") })
        {
            Start();
            load();
            Frames(1);
            Assert.Equal(story, SceneManager.GetActiveScene().name);
        }
        Start("BossLevel");
        Find("Boss").SetActive(false);
        Put("Sam", 29.3f);
        var jar = Find("HoneyJar");
        Frames(1);
        Assert.True(jar.GetComponent<AudioSource>().isPlaying);
        Assert.False(jar.GetComponent<SpriteRenderer>().enabled);
        // Touching the jar plays its sound, hides its sprite and moves it to layer 11.
        Assert.Equal(11, jar.layer);
        Seconds(1.1f);
        Assert.Equal("FinalStory", SceneManager.GetActiveScene().name);
        Seconds(7.8f);
        Assert.Equal("FinalStory", SceneManager.GetActiveScene().name);
        Seconds(0.3f);
        // FinalStory is still active 8.9 s after the touch, and WinScreen has replaced it by 9.2
        // s.
        Assert.Equal("WinScreen", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void TorchBreathesButtonsGrowOnHoverAndFinishedEffectsRemoveThemselves()
    {
        Level.Load("Level1");
        var button = Find("Story2Button").GetComponent<ButtonExpander>();
        var torch = Get<SpriteRenderer>("Torch");
        Seconds(3);
        float low = 1, high = 0;
        for (int i = 0; i < 600; i++)
        {
            Frames(1);
            low = Mathf.Min(low, torch.color.a);
            high = System.Math.Max(high, torch.color.a);
        }
        Assert.InRange(low, 0.44f, 0.46f);
        // After a three-second settle, ten seconds of sampling show the torch alpha swinging
        // between about 0.45 and 0.7.
        Assert.InRange(high, 0.69f, 0.71f);

        var hit = Object.Instantiate(Get<LevelManager>("LevelManager").hitFx, Vector3.zero, Quaternion.identity);
        Put("Sam", 74);
        Frames(2);
        // Sam is moved into the proceed zone so the button is checked while the menu is up. Expand
        // scales it to 1.3 and Shrink returns it to 1.
        button.Expand();
        Assert.Equal(1.3f, button.transform.localScale.x, 3);
        button.Shrink();
        Assert.Equal(1, button.transform.localScale.x, 3);
        Put("Sam", 70);
        Seconds(1.1f);
        // The hit effect spawned above has removed itself by 1.1 s.
        Assert.False(hit);

        Start("BossLevel");
        var spawnFx = Object.Instantiate(Get<PotionSpawner>("PotionSpawner").spawnFX, Vector3.zero, Quaternion.identity);
        Seconds(1.1f);
        // The potion spawner's effect likewise removes itself within 1.1 s.
        Assert.False(spawnFx);
    }
}
