using UnityEngine;
using Xunit;

public class SmokeTests
{
    [Fact]
    public void Smoke()
    {
        Scene.New();
        Level level = Scene.Level(new Vector3(0, 1, 0));
        Player p = level.P1;
        Host.Run(0.1f);
        Assert.True(p.Platformer.m_Grounded);
        Input.SetAxis("Player1_Horizontal", 1);
        Host.Run(0.1f);
        Assert.Equal(0.2f, p.Body.velocity.x, 3);
        Input.SetAxis("Player1_Horizontal", -1);
        Host.Run(0.1f);
        Assert.False(p.Platformer.M_FacingRight());
        Input.SetAxis("Player1_Horizontal", 0);
        Input.SetButton("Player1_Jump", true);
        Host.Step();
        Host.Step();
        Assert.True(p.Body.velocity.y > 0, "vy " + p.Body.velocity.y);
    }
}
