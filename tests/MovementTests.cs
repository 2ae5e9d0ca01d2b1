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
        Assert.Equal(1, Anim.GetFloat("MoveX"));
        Seconds(1);
        Assert.InRange(Sam.transform.position.x, -7f, -6.9f);
        Assert.Equal(0, Anim.GetFloat("MoveX"));

        Start("BossLevel");
        Input.SetAxis("Horizontal", -1);
        Seconds(2);
        Assert.InRange(Sam.transform.position.x, -5f, -4.8f);
    }

    [Fact]
    public void JumpRisesAtJumpForceFallsAndLandsOnlyFromTheGround()
    {
        Start();
        Input.PressButton("Jump");
        Frames(1);
        Assert.Equal(5, Body.velocity.y, 3);
        Frames(20);
        Assert.True(Sam.transform.position.y > 2);
        Assert.Equal(2, Anim.GetInteger("State"));
        Input.PressButton("Jump");
        Frames(1);
        Assert.True(Body.velocity.y < 2);
        Seconds(1);
        Assert.Equal(1, Sam.transform.position.y, 3);
        Assert.Equal(0, Anim.GetInteger("State"));
    }
}
