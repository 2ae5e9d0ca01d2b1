/*
 * Checks running, jumping, dodging and stamina by feeding simulated axis and button input into a
 * loaded level and stepping frames. Stamina is read and set directly through
 * StaminaBar.currentStamina. This lets tests force low values before pressing a button.
 */
using UnityEngine;
using Xunit;
using static Play;

public class MovementTests
{
    [Fact]
    public void RunMovesAtMoveSpeedFlipsAndStopsAtWalls()
    {
        Start();
        Put("Sam", -5);
        Input.SetAxis("Horizontal", -1);
        Frames(12);
        Assert.Equal(-5, Body.velocity.x, 3);
        Assert.Equal(-1, Sam.transform.localScale.x);
        // Holding left gives an x velocity of -5 and mirrors the sprite to scale -1. MoveX still
        // reads 1, a magnitude rather than a direction.
        Assert.Equal(1, Anim.GetFloat("MoveX"));
        Seconds(1);
        Assert.InRange(Sam.transform.position.x, -7f, -6.9f);
        // Stopped by the wall just left of -7, MoveX falls to 0 even though the axis is still
        // held.
        Assert.Equal(0, Anim.GetFloat("MoveX"));

        Start("BossLevel");
        Input.SetAxis("Horizontal", -1);
        Seconds(2);
        // In BossLevel, the left wall stops Sam near x -5.
        Assert.InRange(Sam.transform.position.x, -5f, -4.8f);
    }

    [Fact]
    public void JumpRisesAtJumpForceFallsAndLandsOnlyFromTheGround()
    {
        Start();
        Input.PressButton("Jump");
        Frames(1);
        // On its first frame, a jump sets the upward velocity to exactly 5.
        Assert.Equal(5, Body.velocity.y, 3);
        Frames(20);
        Assert.True(Sam.transform.position.y > 2);
        // While Sam is airborne, the animator's State is 2.
        Assert.Equal(2, Anim.GetInteger("State"));
        Input.PressButton("Jump");
        Frames(1);
        // A second press in mid-air adds no new lift, so the upward speed stays below 2.
        Assert.True(Body.velocity.y < 2);
        Seconds(1);
        Assert.Equal(1, Sam.transform.position.y, 3);
        // Sam lands back at y 1 and State returns to 0.
        Assert.Equal(0, Anim.GetInteger("State"));
    }

    [Fact]
    public void DodgeCostsStaminaDashesOnLayer11ThenCoolsDown()
    {
        Start();
        Input.PressButton("Dodge");
        Frames(2);
        // A dodge costs 30. After two frames of refill, 100 becomes just over 70.
        Assert.InRange(StaminaBar.currentStamina, 70f, 71f);
        Assert.Equal(11, Sam.layer);
        Assert.Equal(10, Body.velocity.x, 3);
        Seconds(0.4f);
        // By 0.4 s the dash has ended and Sam is back on layer 8.
        Assert.Equal(8, Sam.layer);
        float stamina = StaminaBar.currentStamina;
        Input.PressButton("Dodge");
        Frames(1);
        // A press during the cooldown costs nothing, so stamina keeps refilling.
        Assert.True(StaminaBar.currentStamina > stamina);
        Seconds(0.5f);
        Input.PressButton("Dodge");
        Frames(1);
        // Half a second later, a dodge spends stamina again.
        Assert.True(StaminaBar.currentStamina < stamina);

        Start();
        Input.SetAxis("Dodge", 1);
        Frames(1);
        Input.SetAxis("Dodge", 0);
        Seconds(2);
        // The Dodge axis also triggers a dodge. The value goes 100 - 30 = 70, then +10 per second
        // for 2 s = 90.
        Assert.Equal(90, StaminaBar.currentStamina, 0);
    }

    [Fact]
    public void TooLittleStaminaStopsDodgeThrowAndJumpAttackAndShowsParticles()
    {
        Start();
        var noStamina = Sam.transform.GetChild(3).GetComponent<ParticleSystem>();
        Input.PressKey(KeyCode.P);
        // 29 is below the dodge cost, so Sam stays on layer 8 and child 3's system emits 100
        // particles.
        StaminaBar.currentStamina = 29;
        Input.PressButton("Dodge");
        Frames(1);
        Assert.Equal(8, Sam.layer);
        Assert.Equal(100, noStamina.particleCount);
        StaminaBar.currentStamina = 49;
        Input.PressButton("ThrowAttack");
        Frames(1);
        // 49 is too little for the bat throw, so its trigger stays unset and another 100 particles
        // are emitted.
        Assert.False(Anim.GetBool("BatThrowTrigger"));
        Assert.Equal(200, noStamina.particleCount);
        Input.PressButton("Jump");
        Frames(10);
        StaminaBar.currentStamina = 70;
        Input.PressButton("Attack");
        Frames(1);
        // Ten frames into a jump, even 70 stamina is refused for the jump attack.
        Assert.False(Anim.GetBool("JumpAttackTrigger"));
        Assert.Equal(300, noStamina.particleCount);
    }

    [Fact]
    public void StaminaStartsFullRefillsToItsMaximumAndShowsAsScale()
    {
        Start();
        Assert.Equal(100, StaminaBar.currentStamina);
        StaminaBar.currentStamina = 50;
        Seconds(1);
        // The refill rate is 10 per second, so 50 becomes 60. The bar's x scale is stamina over
        // 100.
        Assert.Equal(60, StaminaBar.currentStamina, 0);
        Assert.Equal(StaminaBar.currentStamina / 100, Find("StaminaBar").transform.localScale.x, 3);
        Seconds(5);
        // Five more seconds would pass 100, but stamina stops at exactly 100.
        Assert.Equal(100, StaminaBar.currentStamina);
    }
}
