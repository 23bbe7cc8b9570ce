/*
 * Drives player 1 through movement cases by setting input axes, teleporting the character and
 * stepping the simulation, then reading velocity, gravity scale, animator triggers and controller
 * flags. Each test starts from Ready, which builds a fresh level and lets the player settle.
 * Blocks and zones are placed with centre and size, so a ledge's top edge is its centre y plus
 * half its height.
 */
using UnityEngine;
using Xunit;

public class PlayerMovementTests
{
    const string H = "Player1_Horizontal", V = "Player1_Vertical", Jump = "Player1_Jump";

    /// <summary>
    /// The 0.1 s run lets the player land and settle before the test acts.
    /// </summary>
    static Player Ready()
    {
        Scene.New();
        Player p = Scene.Level(new Vector3(0, 1, 0)).P1;
        Host.Run(0.1f);
        return p;
    }

    static void MoveTo(Player p, float x, float y) { p.Character.transform.position = new Vector3(x, y, 0); }

    /// <summary>
    /// Compares both axes within a tolerance and prints the actual position on failure.
    /// </summary>
    static void Near(float x, float y, Player p, float tolerance = 0.01f)
    {
        Vector3 at = p.Character.transform.position;
        Assert.True(Mathf.Abs(at.x - x) <= tolerance && Mathf.Abs(at.y - y) <= tolerance, "at " + at.x + ", " + at.y);
    }

    /// <summary>
    /// Centred at half the height, so the ladder spans y 0 up to height, 0.6 wide around x=3.
    /// </summary>
    static GameObject Ladder(float height) =>
        Scene.Zone("Ladder", new Vector3(3, height / 2, 0), new Vector2(0.6f, height), "Ladder", Scene.LadderLayer).On();

    [Fact]
    public void Job01_RunJumpAndCrouch()
    {
        Player p = Ready();
        Input.SetAxis(H, 1);
        Host.Run(0.04f);
        // Full right input gives 0.2 horizontal velocity after 0.04 s.
        Assert.Equal(0.2f, p.Body.velocity.x, 3);
        Input.SetAxis(H, -1);
        Host.Run(0.04f);
        Assert.Equal(-0.2f, p.Body.velocity.x, 3);
        Assert.False(p.Platformer.M_FacingRight());
        // Turning left flips the character by setting localScale.x to -1.
        Assert.Equal(-1, p.Character.transform.localScale.x);
        Input.SetAxis(V, -1);
        Host.Run(0.04f);
        Assert.True(p.Control.m_Crouch);
        Assert.True(p.Animator.GetBool("Crouch"));
        // Crouching stops horizontal motion even with left still held.
        Assert.Equal(0, p.Body.velocity.x);
        Input.SetAxis(V, 0);
        Input.SetAxis(H, 0);
        Scene.Press(Jump);
        Host.Step();
        // A jump sets vertical velocity to 8 and fires the Jump trigger and effect.
        Assert.Equal(8, p.Body.velocity.y, 3);
        Assert.Contains("Jump", p.Animator.triggers);
        Assert.True(p.JumpEffect.activeSelf);
    }

    [Fact]
    public void Landing_LocksOutAJumpAndWalkAskedForMeanwhile()
    {
        Player p = Ready();
        Scene.Press(Jump);
        Host.Step();
        MoveTo(p, 0, 3);
        Host.Run(0.4f);
        // No Landing trigger while in the air, even after 0.4 s.
        Assert.DoesNotContain("Landing", p.Animator.triggers);
        MoveTo(p, 0, 1);
        // Placed on the ground with zero velocity, the player lands on the next step.
        p.Body.velocity = Vector2.zero;
        Host.Step();
        Assert.Contains("Landing", p.Animator.triggers);
        Assert.DoesNotContain("Jump", p.Animator.triggers);
        Input.SetAxis(H, 1);
        Scene.Press(Jump);
        Host.Run(0.1f);
        // Walk and jump asked for during the first 0.1 s after landing are ignored.
        Assert.Equal(0, p.Body.velocity.x);
        Assert.Equal(0, p.Body.velocity.y);
        Assert.DoesNotContain("Jump", p.Animator.triggers);
        Host.Run(0.1f);
        // After another 0.1 s the held walk input takes effect again.
        Assert.Equal(0.2f, p.Body.velocity.x, 3);
        Scene.Press(Jump);
        Host.Step();
        Assert.Equal(8, p.Body.velocity.y, 3);
    }

    [Fact]
    public void GhostJump_OpensFor0_2sAfterWalkingOffAnEdge_NotAfterAJump()
    {
        // Teleporting to y=3 stands in for walking off an edge; a jump 0.1 s later still works
        // (8), one 0.3 s later does not (0).
        foreach ((float wait, float jump) in new[] { (0.1f, 8f), (0.3f, 0f) })
        {
            // Each case needs a fresh scene, so Ready runs inside the loop.
            Player p = Ready();
            MoveTo(p, 0, 3);
            Host.Run(wait);
            Scene.Press(Jump);
            Host.Step();
            Assert.Equal(jump, p.Body.velocity.y, 3);
        }
        Player q = Ready();
        Scene.Press(Jump);
        Host.Run(0.1f);
        MoveTo(q, 0, 3);
        Host.Run(0.16f);
        Scene.Press(Jump);
        Host.Step();
        Assert.Equal(8, q.Body.velocity.y, 3);
    }

    [Fact]
    public void BetterJump_FallingUsesTheFallMultiplier()
    {
        Player p = Ready();
        p.Character.Add<BetterJump>();
        Scene.Press(Jump);
        Host.Step();
        // Gravity scale is 1 while rising and becomes 2.5 once vertical velocity turns negative.
        Assert.Equal(1, p.Body.gravityScale);
        p.Body.velocity = new Vector2(0, -3);
        Host.Step();
        Assert.Equal(2.5f, p.Body.gravityScale);
    }

    [Fact]
    public void Job02_Ledges()
    {
        Player p = Ready();
        // The ledge spans x 1 to 3 and y 0 to 4, so its top is at 4.
        Scene.Block("Ledge", new Vector3(2, 2, 0), new Vector2(2, 4));
        MoveTo(p, 0.7f, 2.5f);
        Host.Step();
        Assert.True(p.Control.GetHighEdge());
        // Grabbing snaps the player to x 0.75 at the same height, with gravity off and attacks
        // forbidden.
        Near(0.75f, 2.5f, p);
        Assert.Equal(0, p.Body.gravityScale);
        Assert.True(p.Shoot.ForbidAttack);
        // The half-second wait comes before pressing up, which starts the climb.
        Host.Run(0.5f);
        Input.SetAxis(V, 1);
        Host.Step();
        Input.SetAxis(V, 0);
        Host.Run(2);
        // After the climb the player stands on top near x 1.35, y 5 with gravity 0.3 and attacks
        // allowed.
        Near(1.35f, 5, p, 0.1f);
        Assert.False(p.Control.GetHighEdge());
        Assert.True(p.Platformer.m_Grounded);
        Assert.Equal(0.3f, p.Body.gravityScale);
        Assert.False(p.Shoot.ForbidAttack);
    }

    [Fact]
    public void Ledge_HangFacingLeftThenLetGo()
    {
        Player p = Ready();
        // A short walk left turns the player to face the ledge on the left.
        Input.SetAxis(H, -1);
        Host.Run(0.04f);
        Input.SetAxis(H, 0);
        Scene.Block("Ledge", new Vector3(-2, 2, 0), new Vector2(2, 4));
        MoveTo(p, -0.7f, 2.5f);
        Host.Step();
        Near(-0.75f, 2.5f, p);
        Host.Run(0.5f);
        // Down while hanging lets go, restoring gravity, attacks and the Idle animation.
        Input.SetAxis(V, -1);
        Host.Step();
        Assert.False(p.Control.GetHighEdge());
        Assert.Equal(0.3f, p.Body.gravityScale);
        Assert.False(p.Shoot.ForbidAttack);
        Assert.Equal("Idle", p.Animator.playing);
    }

    [Fact]
    public void SmallEdge_ClimbedOnlyWithUp()
    {
        Player p = Ready();
        // A one-unit step whose top is at y 1 is not climbed by standing against it for 0.2 s.
        Scene.Block("Step", new Vector3(2, 0.5f, 0), new Vector2(2, 1));
        MoveTo(p, 0.7f, 1);
        Host.Run(0.2f);
        Near(0.7f, 1, p);
        Input.SetAxis(V, 1);
        Host.Step();
        Input.SetAxis(V, 0);
        Host.Run(1);
        // Pressing up once climbs it, ending on top near x 1.3, y 2.
        Near(1.3f, 2, p, 0.1f);
        Assert.True(p.Platformer.m_Grounded);
    }

    [Fact]
    public void Job03_LaddersAndDropThroughPlatforms()
    {
        Player p = Ready();
        // The plank on the permeable layer spans x 7 to 9 with its top at 4.
        GameObject plank = Scene.Block("Plank", new Vector3(8, 3.5f, 0), new Vector2(2, 1), Scene.PermeableLayer);
        MoveTo(p, 8, 5);
        Input.SetAxis(V, -1);
        Host.Run(0.04f);
        // Down while standing on the plank disables it so the player drops through.
        Assert.False(plank.activeSelf);
        MoveTo(p, 8, 1);
        Host.Step();
        // Back at ground level the plank is active again.
        Assert.True(plank.activeSelf);
        Ladder(5);
        MoveTo(p, 3.2f, 1);
        Input.SetAxis(V, 1);
        Host.Run(0.04f);
        // Up at x 3.2 snaps the player to the ladder centre x 3, climbing at 1.5 with no
        // horizontal speed and no gravity.
        Near(3, 1.5f, p);
        Assert.Equal(0, p.Body.velocity.x);
        Assert.Equal(1.5f, p.Body.velocity.y);
        Assert.Equal(0, p.Body.gravityScale);
        MoveTo(p, 3, 5.3f);
        Host.Step();
        // Reaching the ladder top at 5.3 fires LadderToUp and carries the player up to about y 7.3
        // with gravity back to 0.3.
        Assert.Contains("LadderToUp", p.Animator.triggers);
        Host.Run(0.6f);
        Near(3, 7.3f, p, 0.1f);
        Assert.Equal(0.3f, p.Body.gravityScale);
    }

    [Fact]
    public void Ladder_DownToTheGroundLeavesIt()
    {
        Player p = Ready();
        Ladder(5);
        MoveTo(p, 3.2f, 1);
        Input.SetAxis(V, 1);
        Host.Step();
        Input.SetAxis(V, -1);
        Host.Run(0.04f);
        // Down on the ladder moves at -10.
        Assert.Equal(-10, p.Body.velocity.y);
        MoveTo(p, 3, 1);
        Host.Step();
        Assert.True(p.Animator.GetBool("LadderToGround"));
        Input.SetAxis(V, 0);
        Input.SetAxis(H, 1);
        Host.Run(0.04f);
        Assert.Equal(0.2f, p.Body.velocity.x, 3);
        // At the ladder's foot the player can walk, but gravity stays off while still in the
        // ladder zone.
        Assert.Equal(0, p.Body.gravityScale);
        MoveTo(p, 5, 1);
        Host.Step();
        // At x=5, past the ladder's 0.6 width, gravity returns to 0.3.
        Assert.Equal(0.3f, p.Body.gravityScale);
    }

    [Fact]
    public void DropThrough_PlatformStaysOffWhileALadderIsAbove()
    {
        Player p = Ready();
        GameObject plank = Scene.Block("Plank", new Vector3(3, 3.5f, 0), new Vector2(4, 1), Scene.PermeableLayer);
        // The six-high ladder covers the plank, which spans x 1 to 5.
        Ladder(6);
        MoveTo(p, 3, 5);
        Host.Step();
        Assert.True(p.Platformer.m_Grounded);
        Input.SetAxis(V, -1);
        Host.Step();
        Assert.False(plank.activeSelf);
        MoveTo(p, 3, 1);
        Host.Step();
        // The plank stays off while the player is still inside the ladder zone, even back on the
        // ground.
        Assert.False(plank.activeSelf);
        MoveTo(p, 6, 1);
        Host.Step();
        Assert.True(plank.activeSelf);
    }

    [Fact]
    public void LadderUp_KeepsItsGroundOffAndASensedPlayerTurnsItOff()
    {
        Player p = Ready();
        // Top block at y 5.5, lower sensor at y 1 and upper at y 7.
        GameObject top = Scene.Block("LadderTop", new Vector3(3, 5.5f, 0), new Vector2(2, 0.5f), Scene.PermeableLayer);
        SensorBox Sensor(float y)
        {
            GameObject zone = Scene.Zone("Sensor", new Vector3(3, y, 0), Vector2.one, "Untagged");
            SensorBox s = zone.Add<SensorBox>();
            zone.On();
            return s;
        }
        SensorBox down = Sensor(1), up = Sensor(7);
        GameObject go = Scene.Obj("LadderUp", Vector3.zero);
        LadderUp ladder = go.Add<LadderUp>(l => { l.Ground = top; l.SensorUp = up; l.SensorDown = down; });
        go.On();
        Host.Step();
        // LadderUp turns its ground off on the first step.
        Assert.False(top.activeSelf);
        ladder.groundActivated = true;
        top.SetActive(true);
        // With groundActivated set, the ground stays active.
        Host.Step();
        Assert.True(top.activeSelf);
        MoveTo(p, 3, 1);
        Host.Step();
        Assert.True(down.PlayerDetected);
        // A player sensed by the lower sensor turns the ground off and clears groundActivated.
        Assert.False(top.activeSelf);
        Assert.False(ladder.groundActivated);
        MoveTo(p, 0, 1);
        Host.Step();
        // Leaving the sensor area clears its detection.
        Assert.False(down.PlayerDetected);
    }
}
