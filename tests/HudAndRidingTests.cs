/*
 * Builds a HUD bound to a fresh level's player 1 and its progress, plus a horse rider and a
 * flapping aircraft. Each test sets player state or input and steps frames to check what is drawn
 * and how things move. Row creates the sprite rows for hearts and powder charges, and Shown turns
 * their enabled flags into arrays that can be compared in one assert. Input set through
 * Input.SetKey, SetAxis and SetButton stays in force until the test changes it, so the order of
 * those calls matters.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

public class HudAndRidingTests
{
    /// <summary>
    /// Every icon sits at local zero and is named R0 to Rn-1; the tests only read enabled and
    /// color.
    /// </summary>
    static SpriteRenderer[] Row(Transform t, int n) =>
        Enumerable.Range(0, n).Select(i => Scene.Obj("R" + i, Vector3.zero, t).Add<SpriteRenderer>()).ToArray();

    static bool[] Shown(SpriteRenderer[] r) => r.Select(x => x.enabled).ToArray();

    /// <summary>
    /// Host.Step after activation lets the HUD run one update before the caller reads it. The
    /// starting display then shows 3 hearts, 3 charges, "0P" and "1X".
    /// </summary>
    static Player_Ingame_UI Hud(out Level level)
    {
        Scene.New();
        level = Scene.Level(new Vector3(0, 1, 0));
        GameObject ui = Scene.Obj("UI", Vector3.zero);
        Transform t = ui.transform;
        Player_Ingame_UI hud = ui.Add<Player_Ingame_UI>(h =>
        {
            h.Herzen = Row(t, 5);
            h.PulverLadungen = Row(t, 6);
            h.KrankesHerz = Row(t, 1)[0];
            h.FaceOfHero = Row(t, 1)[0];
            h.Face_FullHealth = new Sprite("full");
            h.Face_MidHealth = new Sprite("mid");
            h.Face_Dead = new Sprite("dead");
            h.scoreText = Scene.Obj("Score", Vector3.zero, t).Add<TextMeshPro>();
            h.multiplierText = Scene.Obj("Combo", Vector3.zero, t).Add<TextMeshPro>();
            h.particleSystem = ui.Add<ParticleSystem>();
        });
        ui.On();
        Host.Step();
        return hud;
    }

    static PlayerOnHorse Horse()
    {
        GameObject horse = Scene.Obj("Horse", new Vector3(0, 1, 0));
        GameObject musket = Scene.Obj("Musket", Vector3.zero, horse.transform);
        musket.Add<SpriteRenderer>();
        PlayerOnHorse rider = horse.Add<PlayerOnHorse>(r =>
        {
            r.animator = horse.Add<Animator>();
            r.shootBullet = musket.Add<ShootBullet>(s =>
            {
                s.Bulletspawn = musket.transform;
                s.guns = new[] { new Gun { ProjectileOfGun = Scene.BulletPrefab(), bulletSpeed = 10 } };
            });
        });
        horse.On();
        return rider;
    }

    static AirCraft Craft()
    {
        GameObject go = Scene.Obj("AirCraft", new Vector3(0, 3, 0));
        go.Add<SpriteRenderer>();
        go.Add<Animator>();
        go.Add<Rigidbody2D>();
        AirCraft a = go.Add<AirCraft>();
        go.On();
        return a;
    }

    [Fact]
    public void Job09_Hud()
    {
        Player_Ingame_UI hud = Hud(out Level l);
        Player p = l.P1;
        Assert.Equal(new[] { true, true, true, false, false }, Shown(hud.Herzen));
        Assert.Equal(new[] { true, true, true, false, false, false }, Shown(hud.PulverLadungen));
        Assert.False(hud.KrankesHerz.enabled);
        Assert.Equal("0P", hud.scoreText.text);
        Assert.Equal("1X", hud.multiplierText.text);
        p.Ammo.isLoaded = true;
        // The score of 10 is applied after the combo is raised to 2, and the text shows "20P",
        // which is 10 times the 2X multiplier.
        p.Health.ApplyKrankesHerz();
        l.Progress.ApplyCombo();
        l.Progress.ApplyScore(10);
        p.Health.Health = 1;
        Host.Step();
        Assert.Equal(new[] { true, false, false, false, false }, Shown(hud.Herzen));
        // With a charge loaded, index 2 turns red and index 1 stays white.
        Assert.Equal(Color.red, hud.PulverLadungen[2].color);
        Assert.Equal(Color.white, hud.PulverLadungen[1].color);
        Assert.True(hud.KrankesHerz.enabled);
        Assert.Equal("20P", hud.scoreText.text);
        Assert.Equal("2X", hud.multiplierText.text);
        Assert.Same(hud.Face_MidHealth, hud.FaceOfHero.sprite);
    }

    [Fact]
    public void Hud_FaceChangesOnlyAtTwoOneAndZero_ParticlesOnChange()
    {
        Player_Ingame_UI hud = Hud(out Level l);
        HealthManager h = l.P1.Health;
        Assert.True(hud.particleSystem.isPlaying);
        // The particles play once after setup. After they are stopped by hand, a step with no
        // health change must not restart them.
        hud.particleSystem.isPlaying = false;
        Host.Step();
        Assert.False(hud.particleSystem.isPlaying);
        // The face changes only at health 2, 1 and 0. Health 7 keeps the dead face, and the
        // particles play again after these changes.
        foreach ((int hp, Sprite face) in new[] { (2, hud.Face_FullHealth), (1, hud.Face_MidHealth), (0, hud.Face_Dead), (7, hud.Face_Dead) })
        {
            h.Health = hp;
            Host.Step();
            Assert.Same(face, hud.FaceOfHero.sprite);
        }
        Assert.True(hud.particleSystem.isPlaying);
        // At health 7 all five hearts are shown, since the row only has five icons.
        Assert.All(hud.Herzen, r => Assert.True(r.enabled));
        h.KrankesHerz = 2;
        // Setting normalBullets to 0 must hide every charge, and a KrankesHerz value of 2 must
        // hide the sick-heart icon.
        l.P1.Ammo.normalBullets = 0;
        Host.Step();
        Assert.False(hud.KrankesHerz.enabled);
        Assert.All(hud.PulverLadungen, r => Assert.False(r.enabled));
    }

    [Fact]
    public void Job10_RidingAndFlying()
    {
        Scene.New();
        PlayerOnHorse horse = Horse();
        AirCraft craft = Craft();
        Input.SetKey(KeyCode.K, true);
        Input.SetKey(KeyCode.D, true);
        Input.SetAxis("Horizontal", -1);
        Input.SetButton("Player1_Jump", true);
        // Two steps are taken before checking: pressing K with D aimed fires exactly one shot
        // right at speed 10, while the aircraft gets one flap.
        Host.Step();
        Host.Step();
        GameObject[] shots = GameObject.FindGameObjectsWithTag("Bullet");
        Assert.Single(shots);
        Assert.True(shots[0].GetComponent<Rigidbody2D>().velocity == new Vector2(10, 0));
        Assert.True(horse.animator.GetBool("AimRight"));
        // Horizontal -1 gives the aircraft an x velocity of -0.02, the flap gives 0.2 upward, and
        // flipX turns it to face left.
        Assert.True(craft.GetComponent<Rigidbody2D>().velocity == new Vector2(-0.02f, 0.2f));
        Assert.Contains("Flap", craft.GetComponent<Animator>().triggers);
        Assert.True(craft.GetComponent<SpriteRenderer>().flipX);
    }

    [Fact]
    public void Horse_DBeatsA_SwordOnlyWithoutAim()
    {
        Scene.New();
        Animator a = Horse().animator;
        Input.SetKey(KeyCode.D, true);
        Input.SetKey(KeyCode.A, true);
        Input.SetKey(KeyCode.S, true);
        Host.Step();
        // With D and A both held, right aim wins. Holding S while aiming must not fire the
        // SwordAttack trigger.
        Assert.True(a.GetBool("AimRight") && !a.GetBool("AimLeft"));
        Assert.Empty(a.triggers);
        Input.SetKey(KeyCode.D, false);
        Host.Step();
        Assert.True(!a.GetBool("AimRight") && a.GetBool("AimLeft"));
        Input.SetKey(KeyCode.A, false);
        Input.SetKey(KeyCode.S, false);
        Host.Step();
        Assert.False(a.GetBool("AimLeft"));
        // S pressed with no aim key held triggers SwordAttack.
        Input.SetKey(KeyCode.S, true);
        Host.Step();
        Assert.Contains("SwordAttack", a.triggers);
    }

    [Fact]
    public void AirCraft_OneFlapPerPress_FacesRightAtZero()
    {
        Scene.New();
        AirCraft craft = Craft();
        Rigidbody2D rb = craft.GetComponent<Rigidbody2D>();
        Input.SetAxis("Horizontal", 1);
        Input.SetButton("Player1_Jump", true);
        Host.Step();
        // Jump is held across several steps, yet the velocity stays (0.02, 0.2), so holding the
        // button counts as only one flap.
        Host.Step(0.1f);
        Host.Run(0.2f);
        Assert.True(rb.velocity == new Vector2(0.02f, 0.2f));
        Assert.False(craft.GetComponent<SpriteRenderer>().flipX);
        Input.SetButton("Player1_Jump", false);
        Input.SetAxis("Horizontal", 0);
        Host.Step();
        // After a release step, a new press adds another 0.2, and Horizontal 0 keeps the aircraft
        // facing right.
        Input.SetButton("Player1_Jump", true);
        Host.Run(0.1f);
        Assert.True(rb.velocity == new Vector2(0.02f, 0.4f));
        Assert.False(craft.GetComponent<SpriteRenderer>().flipX);
    }
}
