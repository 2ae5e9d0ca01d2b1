/*
 * Drives the player's attacks through the game scripts and checks what they do: animator flags,
 * hit boxes, sounds, stamina, spawned clones, enemy health and scene loads. Each test begins with
 * Start() from the Play helpers and moves time only with Frames and Seconds, so input set between
 * those calls is read during the frames that follow. Animation events are fired by hand as
 * SendMessage calls on Sam with the event's method name, in the order the animation would fire
 * them. Most tests press P first, which the last test shows turns every attack on.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Play;

public class AttackTests
{
    [Fact]
    public void AttackComboTriggersLocksAndDrivesHitBoxesAndSound()
    {
        Start();
        // One press of P turns every attack on, so the second swing of the combo is available
        // later.
        Input.PressKey(KeyCode.P);
        Input.PressButton("Attack");
        Frames(1);
        Assert.True(Anim.GetBool("AttackTrigger"));
        Input.SetAxis("Horizontal", 1);
        // Half a second of holding right must leave Sam at x 0 to three decimals, because a swing
        // locks movement.
        Seconds(0.5f);
        Assert.Equal(0, Sam.transform.position.x, 3);
        Input.PressButton("Attack");
        Frames(1);
        // Atk1 fires as the first swing ends; with a second press already counted, it must chain
        // into AttackTrigger2.
        Sam.SendMessage("Atk1");
        Assert.True(Anim.GetBool("AttackTrigger2"));
        // Each Enable/Disable event pair must switch exactly its own box object on and then off.
        foreach (var (box, number) in new[] { (Player.hitBox1, "1"), (Player.hitBox2, "2") })
        {
            Sam.SendMessage("EnableHitBox" + number);
            Assert.True(box.activeInHierarchy);
            Sam.SendMessage("DisableHitBox" + number);
            Assert.False(box.activeInHierarchy);
        }
        Sam.SendMessage("PlayAttackSound");
        Assert.True(UI.playerAtkAudio.isPlaying);
        Sam.SendMessage("Atk2");
        Input.SetAxis("Horizontal", 0);
        // The press 0.8 s after Atk2 is ignored (count 0), but the one about 1.1 s after counts as
        // 1, so the lock after a full combo ends between those two times.
        Seconds(0.8f);
        Input.PressButton("Attack");
        Frames(1);
        Assert.Equal(0, Player.numbOfButPress);
        Seconds(0.3f);
        Input.PressButton("Attack");
        Frames(1);
        Assert.Equal(1, Player.numbOfButPress);
    }

    [Fact]
    public void ComboCountRestartsWhenPressesAreMoreThanASecondApart()
    {
        Start();
        Input.PressKey(KeyCode.P);
        Input.PressButton("Attack");
        // With presses 1.1 s apart the first count lapses, the second press starts over at 1, and
        // Atk1 no longer chains.
        Seconds(1.1f);
        Input.PressButton("Attack");
        Frames(1);
        Sam.SendMessage("Atk1");
        Assert.Equal(1, Player.numbOfButPress);
        Assert.False(Anim.GetBool("AttackTrigger2"));
    }

    [Fact]
    public void ActiveHitBoxHurtsAnEnemyWithEffectSoundAndShakeAndHitsTheDummy()
    {
        Start();
        // At x 18.5 Sam stands next to the enemy, so the hit boxes reach it.
        Put("Sam", 18.5f);
        var enemy = Get<EnemyHealth>("Enemy");
        Sam.SendMessage("EnableHitBox1");
        Frames(1);
        // The first box takes 15 health and then turns itself off, so one swing lands only once.
        Assert.Equal(85, enemy.current_EHealth);
        Assert.NotNull(Find("HitFX(Clone)"));
        Assert.False(Player.hitBox1.activeInHierarchy);
        Assert.True(UI.enemyGetHit.isPlaying);
        // The camera rests at y 1 (the boss test asserts this), so any other value means it is
        // shaking.
        Assert.NotEqual(1f, Find("Main Camera").transform.position.y);
        Sam.SendMessage("EnableHitBox2");
        Frames(1);
        // The second box takes 30 more (85 to 55), and the enemy flinches from the front.
        Assert.Equal(55, enemy.current_EHealth);
        Assert.True(Get<Animator>("Enemy").GetBool("FlinchTriggerFront"));

        // Facing left from x -2.5 aims the first box at the dummy instead.
        Put("Sam", -2.5f);
        Sam.transform.localScale = new Vector3(-1, 1, 1);
        Sam.SendMessage("EnableHitBox1");
        Frames(1);
        Assert.True(Get<Animator>("Dummy").GetBool("Hit"));
    }

    [Fact]
    public void JumpAttackCostsStaminaHoldsSamThenSlamsAndLands()
    {
        Start();
        Input.PressKey(KeyCode.P);
        Input.PressButton("Jump");
        // Ten frames into the jump Sam is still in the air when he attacks.
        Frames(10);
        Input.PressButton("Attack");
        Frames(1);
        Assert.True(Anim.GetBool("JumpAttackTrigger"));
        // A range rather than one value allows for stamina changing over the frames that pass.
        Assert.InRange(StaminaBar.currentStamina, 30f, 31f);
        Sam.SendMessage("JumpAttackAnimationEvent");
        // After this event Sam hangs still: y stays unchanged to three decimals over ten frames.
        float y = Sam.transform.position.y;
        Frames(10);
        Assert.Equal(y, Sam.transform.position.y, 3);
        // FinishJA lets him fall; ten frames later he stands at y 1 and the landing plays the hit
        // sound.
        Sam.SendMessage("FinishJA");
        Frames(10);
        Assert.Equal(1, Sam.transform.position.y, 3);
        Assert.True(UI.enemyGetHit.isPlaying);
        // JAR is not yet set on landing, but it is set 0.3 s later.
        Assert.False(Anim.GetBool("JAR"));
        Seconds(0.3f);
        Assert.True(Anim.GetBool("JAR"));
    }

    [Fact]
    public void BatThrowSpawnsABatThatFliesAndHurtsAnEnemy()
    {
        Start();
        // At x 23 facing left, Sam has the enemy in front of him.
        Put("Sam", 23);
        Sam.transform.localScale = new Vector3(-1, 1, 1);
        Input.PressKey(KeyCode.P);
        Frames(1);
        Input.PressButton("ThrowAttack");
        Frames(1);
        Assert.True(Anim.GetBool("BatThrowTrigger"));
        Assert.InRange(StaminaBar.currentStamina, 50f, 51f);
        Assert.True(Player.disableControls);
        Sam.SendMessage("ThrowAtk");
        var bat = Find("Bat(Clone)");
        // The bat appears one unit ahead of Sam (23 - 1 = 22) and keeps his left-facing x scale of
        // -1.
        Assert.Equal(22, bat.transform.position.x, 3);
        Assert.Equal(-1, bat.transform.localScale.x);
        Seconds(0.5f);
        // Within half a second it hits the enemy for 50 and is then destroyed, which makes the
        // bool test on it false.
        Assert.Equal(50, Get<EnemyHealth>("Enemy").current_EHealth);
        Assert.NotNull(Find("HitFX(Clone)"));
        Assert.False(bat);
    }

    [Fact]
    public void CheatKeysUnlockOrLockAllAttacksAndLoadTheStories()
    {
        Start();
        // With one attack already on, P turns all three on instead of flipping each flag; the
        // second press turns them all off.
        Player.jumpAtkBought = true;
        Input.PressKey(KeyCode.P);
        Frames(1);
        Assert.True(Player.combo2Bought && Player.jumpAtkBought && Player.throwAtkBought);
        Input.PressKey(KeyCode.P);
        Frames(1);
        Assert.False(Player.combo2Bought || Player.jumpAtkBought || Player.throwAtkBought);
        // Keys 1 to 3 each load the matching story scene, each from a fresh Start().
        foreach (var (key, story) in new[] { (KeyCode.Alpha1, "Story1"), (KeyCode.Alpha2, "Story2"), (KeyCode.Alpha3, "Story3") })
        {
            Start();
            Input.PressKey(key);
            Frames(1);
            Assert.Equal(story, SceneManager.GetActiveScene().name);
        }
    }
}
