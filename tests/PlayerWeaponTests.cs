using System.Linq;
using UnityEngine;
using Xunit;

public class PlayerWeaponTests
{
    const string V = "Player1_Vertical", Attack = "Player1_Attack", Aim = "Player1_Aim", Bomb = "Player1_Secondary";

    static Player Ready(int gunType = 0, int charges = 3)
    {
        Scene.New();
        Player p = Scene.Level(new Vector3(0, 1, 0)).P1;
        p.Musket.guntype = gunType;
        p.Ammo.normalBullets = charges;
        p.BombPrefab.gameObject.tag = "Bomb";
        Host.Run(0.1f);
        return p;
    }

    static GameObject[] Bullets() => GameObject.FindGameObjectsWithTag("Bullet");

    static LivingThing Enemy(float x, float y, int health, bool body = false)
    {
        GameObject e = Scene.Obj("Enemy", new Vector3(x, y, 0), null, "Enemy", Scene.EnemyLayer);
        e.Add<BoxCollider2D>(c => c.size = new Vector2(0.4f, 0.4f));
        if (body) e.Add<Rigidbody2D>();
        LivingThing thing = e.Add<LivingThing>(t => t.Health = health);
        e.On();
        return thing;
    }

    static GameObject[] Bombs() => GameObject.FindGameObjectsWithTag("Bomb");

    static Player Fire(Player p)
    {
        Input.SetButton(Aim, true);
        Host.Step();
        Assert.True(p.Shoot.GetIsAiming());
        Assert.True(p.Gun.activeSelf);
        Scene.Press(Attack);
        return p;
    }

    [Fact]
    public void Job04_Sword()
    {
        Player p = Ready();
        LivingThing a = Enemy(1.2f, 1.2f, 3), b = Enemy(1.2f, 1.6f, 1), behind = Enemy(-1.2f, 1.2f, 3);
        Scene.Press(Attack);
        Assert.Contains("SwordAtk", p.Animator.triggers);
        Assert.Equal(95, p.Stamina.CurrentStamina);
        Host.Step();
        Assert.Equal(2, a.Health);
        Assert.True(!b);
        Assert.Equal(3, behind.Health);
        Host.Run(1.2f);
        Assert.Equal(2, a.Health);
        Assert.Equal(100, p.Stamina.CurrentStamina);
    }

    [Fact]
    public void Sword_ComboRunsZeroOneTwoFour()
    {
        Player p = Ready();
        var states = new int[5];
        var sent = new int[5];
        for (int i = 0; i < 5; i++)
        {
            states[i] = p.Shoot.StateOfSword;
            Scene.Press(Attack);
            sent[i] = p.Animator.GetInteger("StateOfSword");
            Host.Run(0.3f);
        }
        Assert.Equal(new[] { 0, 1, 2, 4, 0 }, states);
        Assert.Equal(new[] { 1, 2, 4, 0, 1 }, sent);
    }

    [Fact]
    public void Sword_KneelingAttackHitsLowAndRestartsTheCombo()
    {
        Player p = Ready();
        LivingThing low = Enemy(1.2f, 0.3f, 3);
        Scene.Press(Attack);
        Host.Run(0.4f);
        Assert.Equal(3, low.Health);
        Input.SetAxis(V, -1);
        Scene.Press(Attack);
        Assert.Equal(new Vector3(0.8f, -0.4f, 0), p.Sword.transform.localPosition);
        Assert.Equal(0, p.Shoot.StateOfSword);
        Host.Step();
        Assert.Equal(2, low.Health);
        Host.Run(0.3f);
        Assert.False(p.Timer.readyForAction);
    }

    [Fact]
    public void Sword_OneAirSlashUntilLanding()
    {
        Player p = Ready();
        p.Character.transform.position = new Vector3(0, 3, 0);
        Host.Step();
        Scene.Press(Attack);
        Assert.Equal(15, p.Body.velocity.y, 3);
        Assert.Contains("SwordAtk", p.Animator.triggers);
        p.Animator.ResetTrigger("SwordAtk");
        Host.Run(0.3f);
        Scene.Press(Attack);
        Assert.DoesNotContain("SwordAtk", p.Animator.triggers);
        Assert.Equal(15, p.Body.velocity.y, 3);
        p.Character.transform.position = new Vector3(0, 1, 0);
        Host.Step();
        Scene.Press(Attack);
        Assert.Contains("SwordAtk", p.Animator.triggers);
        Assert.Equal(1, p.Shoot.StateOfSword);
    }

    [Fact]
    public void Job05_MusketAndBombs()
    {
        Player p = Fire(Ready());
        GameObject shot = Assert.Single(Bullets());
        Assert.True(shot.transform.position == new Vector3(0.8f, 1.6f, 0));
        Assert.True(shot.GetComponent<Rigidbody2D>().velocity == new Vector2(10, 0));
        Assert.Equal(2, p.Ammo.normalBullets);
        Assert.False(p.Ammo.isLoaded);
        Assert.Equal(98, p.Stamina.CurrentStamina);
        Host.Run(0.2f);
        Scene.Press(Attack);
        Assert.True(p.Shoot.isReloading);
        Assert.True(p.Shoot.ReloadText.enabled);
        Host.Run(1.3f);
        Assert.True(p.Shoot.isReloading);
        Assert.False(p.Timer.readyForAction);
        Host.Run(0.4f);
        Assert.False(p.Shoot.isReloading);
        Assert.True(p.Ammo.isLoaded);
        Assert.False(p.Shoot.ReloadText.enabled);
        Host.Step();
        Scene.Press(Attack);
        Assert.Equal(2, Bullets().Length);
        Assert.Equal(1, p.Ammo.normalBullets);
        Input.SetButton(Aim, false);
        Host.Run(0.2f);
        Scene.Press(Bomb);
        Assert.True(Assert.Single(Bombs()).transform.position == new Vector3(0.8f, 1.6f, 0));
    }

    [Fact]
    public void Musket_ReloadWithoutAChargeShowsNoPowderCharge()
    {
        Player p = Fire(Ready(0, 1));
        MessageOnScreen message = Object.FindObjectOfType<MessageOnScreen>();
        Assert.Equal(0, p.Ammo.normalBullets);
        Host.Run(0.2f);
        Scene.Press(Attack);
        Assert.Equal("No Powder Charge!", message.textObj.text);
        Assert.True(message.textObj.enabled);
        Assert.False(p.Shoot.isReloading);
        Host.Run(0.2f);
        Scene.Press(Attack);
        Assert.Single(Bullets());
        Assert.False(p.Ammo.isLoaded);
    }

    [Fact]
    public void Musket_GunTypesSingleSprayAndLine()
    {
        Player spray = Fire(Ready(1));
        float[] angles = Bullets().Select(b => { Vector2 v = b.GetComponent<Rigidbody2D>().velocity; return System.MathF.Round(Mathf.Atan2(v.y, v.x) * Mathf.Rad2Deg); }).OrderBy(a => a).ToArray();
        Assert.Equal(new float[] { -20, 0, 20 }, angles);
        Assert.Equal(2, spray.Ammo.normalBullets);
        Player line = Fire(Ready(2));
        GameObject[] bullets = Bullets();
        Assert.Equal(new[] { 0.8f, 1.8f, 2.8f }, bullets.Select(b => System.MathF.Round(b.transform.position.x * 10) / 10).OrderBy(x => x));
        Assert.All(bullets, b => Assert.True(b.GetComponent<Rigidbody2D>().velocity == new Vector2(10, 0)));
        Assert.Equal(2, line.Ammo.normalBullets);
    }

    [Fact]
    public void Musket_ArmSpriteFollowsTheAim()
    {
        Player p = Ready();
        ArmForShooting arm = p.Shoot.Arm.GetComponent<ArmForShooting>();
        arm.Arm_Up = new Sprite("Up");
        arm.Arm_Mid = new Sprite("Mid");
        arm.Arm_Down = new Sprite("Down");
        arm.Arm_VeryDown = new Sprite("VeryDown");
        Input.SetMouseButton(1, true);
        foreach ((float degrees, Sprite sprite) in new[] { (5f, arm.Arm_Mid), (15f, arm.Arm_Down), (30f, arm.Arm_VeryDown), (-25f, arm.Arm_Up) })
        {
            // The camera sits at (0, 1) with 108 pixels a unit; the gun at (0.3, 1.6).
            float y = 0.6f + 3 * System.MathF.Tan(degrees / Mathf.Rad2Deg);
            Input.mousePosition = new Vector3(960 + 3.3f * 108, 540 + y * 108, 0);
            Host.Run(0.06f);
            Assert.Same(sprite, arm.GetComponent<SpriteRenderer>().sprite);
        }
        Input.mousePosition = new Vector3(1316, 1000, 0);
        Host.Run(0.06f);
        Assert.Equal(40, p.Gun.transform.eulerAngles.z, 2);
    }

    [Fact]
    public void BulletSpawnMirror_FlipsLocalXWhenFacingLeft()
    {
        Player p = Ready();
        GameObject spawn = Scene.Obj("Spawn", new Vector3(0.5f, 0.2f, 0), p.Character.transform);
        spawn.Add<BugFix_BulletSpawnMirror>(m => m.platformerCharacter2D = p.Platformer);
        Input.SetAxis("Player1_Horizontal", -1);
        Host.Run(0.06f);
        Assert.Equal(new Vector3(-0.5f, 0.2f, 0), spawn.transform.localPosition);
        Input.SetAxis("Player1_Horizontal", 1);
        Host.Run(0.06f);
        Assert.Equal(new Vector3(0.5f, 0.2f, 0), spawn.transform.localPosition);
    }

    [Fact]
    public void Bomb_ExplodesAfterItsTimeAndNoneWhileAiming()
    {
        Player p = Ready();
        LivingThing target = Enemy(1.5f, 1.6f, 5, body: true);
        Scene.Press(Bomb);
        Host.Run(0.1f);
        Scene.Press(Bomb);
        Assert.Equal(2, Bombs().Length);
        Assert.All(Bombs(), b => Assert.Equal(new Vector2(10, 0), b.GetComponent<Rigidbody2D>().velocity));
        p.Character.transform.position = new Vector3(-6, 1, 0);
        Host.Run(0.7f);
        Assert.Equal(2, Bombs().Length);
        Host.Run(0.5f);
        Assert.Empty(Bombs());
        Assert.NotNull(GameObject.Find("BombExplosion(Clone)"));
        Assert.Equal(1, target.Health);
        Input.SetButton(Aim, true);
        Host.Step();
        Scene.Press(Bomb);
        Assert.Empty(Bombs());
    }
}
