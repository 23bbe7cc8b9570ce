/*
 * Checks bullet contact rules, homing and blood-spray projectiles, player damage and death, cursed
 * hearts, god mode and pickups, each test starting from a fresh scene. New resets the scene and
 * builds the tagged Fx prefab. Fire sets that prefab as every bullet's contact effect, so counting
 * Fx objects counts the contacts that spawned an effect. Hero adds the first player at (0, 1).
 * Thing places tagged targets, and Put drops a one-unit trigger carrying a chosen component onto
 * the player, then steps once. The tests compare health, velocities, messages and counts.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class DamageAndPickupTests
{
    /// <summary>
    /// Shared across tests and replaced by each call to New. Fire reads it, so New must run before
    /// Fire.
    /// </summary>
    static Rigidbody2D fx;

    static void New()
    {
        Scene.New();
        GameObject f = Host.Prefab("Fx");
        f.tag = "Fx";
        fx = f.Add<Rigidbody2D>();
    }

    static Player Hero()
    {
        New();
        Player p = Scene.Level(new Vector3(0, 1, 0)).P1;
        // The single step lets the new player's components run once before a test acts on it.
        Host.Step();
        return p;
    }

    /// <summary>
    /// y defaults to 5, the height Fire uses, so targets sit in the bullets' path. Flesh targets
    /// get a Flesh component, and every other tag gets a LivingThing with 5 health.
    /// </summary>
    static GameObject Thing(string tag, float x, float y = 5)
    {
        GameObject go = Scene.Obj(tag, new Vector3(x, y, 0), null, tag);
        go.Add<BoxCollider2D>();
        if (tag == "Flesh") go.Add<Flesh>();
        else go.Add<LivingThing>(l => l.Health = 5);
        return go.On();
    }

    static int Hp(GameObject go) => go.GetComponent<LivingThing>().Health;
    static int Count(string tag) => GameObject.FindGameObjectsWithTag(tag).Length;
    static Rigidbody2D Rb(Component c) => c.GetComponent<Rigidbody2D>();

    static Bullet Fire(float x, float y = 5, Action<Bullet> set = null)
    {
        // Each bullet is a fresh instance of the Bullet prefab moving right at 10. Targets with 5
        // health drop to 3 after a hit.
        Rigidbody2D rb = UnityEngine.Object.Instantiate(Scene.BulletPrefab("Bullet", 2), new Vector3(x, y, 0), Quaternion.identity);
        rb.velocity = new Vector2(10, 0);
        Bullet b = rb.GetComponent<Bullet>();
        b.spawnOnContact = b.spawnOnContact_Enemy = fx;
        // set runs after the defaults, so a test's flags are in place before the first step.
        set?.Invoke(b);
        return b;
    }

    // A trigger at the player's spot, activated and given one frame.
    static GameObject Put<T>(Action<T> set, float x = 0) where T : Component
    {
        // The zone is named after the component type and left Untagged. The step after On gives
        // its contact with the player one frame to happen.
        GameObject z = Scene.Zone(typeof(T).Name, new Vector3(x, 1, 0), Vector2.one, "Untagged");
        z.Add(set);
        z.On();
        Host.Step();
        return z;
    }

    static string Msg(Player p) => p.Health.messageOnScreen.textObj.text;

    [Fact]
    public void Job06_Projectiles()
    {
        New();
        GameObject foe = Thing("Enemy", 0);
        Thing("Enemy_Armor", 5);
        Bullet hit = Fire(0), bounce = Fire(5);
        Host.Step();
        // The plain Enemy loses 2 of its 5 health and the bullet is gone. The bullet at
        // Enemy_Armor survives, changes course and gets a gravity scale of 1. Both contacts spawn
        // an Fx.
        Assert.Equal(3, Hp(foe));
        Assert.True(!hit);
        Assert.True(bounce);
        Assert.True(Rb(bounce).velocity != new Vector2(10, 0));
        Assert.Equal(1f, Rb(bounce).gravityScale);
        Assert.Equal(2, Count("Fx"));
    }

    [Fact]
    public void Bullet_DamagesCoverAndGhosts_UnlessIgnoreGhosts()
    {
        New();
        GameObject[] t = { Thing("Cover", 0), Thing("Enemy_Ghost", 3), Thing("Enemy_Ghost", 6), Thing("Untagged", 9) };
        Bullet[] b = { Fire(0), Fire(3), Fire(6, 5, x => x.IgnoreGhosts = true), Fire(9) };
        Host.Step();
        // Cover and the first ghost drop from 5 to 3, and the bullets that hit them are gone. The
        // IgnoreGhosts bullet leaves its ghost at 5 and survives, as does the bullet that met the
        // untagged object.
        Assert.Equal(new[] { 3, 3, 5, 5 }, t.Select(Hp));
        Assert.Equal(new[] { false, false, true, true }, b.Select(x => (bool)x));
    }

    [Fact]
    public void Bullet_ReflectingBullet_HitsTwoEnemiesWithOneEffect()
    {
        New();
        GameObject a = Thing("Enemy", 0), c = Thing("Enemy", 3);
        Bullet r = Fire(0, 5, x => x.ReflectOnEnemyAndSurface = true);
        Host.Step();
        // After its first hit the reflecting bullet is moved onto the second enemy. Both drop to
        // 3, yet only one Fx exists.
        r.transform.position = new Vector3(3, 5, 0);
        Host.Step();
        Assert.Equal(3, Hp(a));
        Assert.Equal(3, Hp(c));
        Assert.True(r);
        Assert.Equal(1, Count("Fx"));
    }

    [Fact]
    public void Bullet_Platforms_StopReflectOrLetThrough()
    {
        New();
        // The wall spans x from -0.5 to 0.5 and y from 2 to 8, so all three bullets start inside
        // it.
        Scene.Block("Wall", new Vector3(0, 5, 0), new Vector2(1, 6));
        Bullet stop = Fire(0, 3), through = Fire(0, 5, x => x.ThroughWalls = true), back = Fire(0, 7, x => x.ReflectOnEnemyAndSurface = true);
        Host.Step();
        Assert.True(!stop);
        Assert.True(through && Rb(through).velocity == new Vector2(10, 0));
        Assert.True(back);
        Assert.Equal(1f, Rb(back).gravityScale);
        // Only stop and back spawn an effect. The ThroughWalls bullet keeps its (10, 0) velocity.
        Assert.Equal(2, Count("Fx"));
    }

    [Fact]
    public void Bullet_AgainstBullets_DestroyedReflectedOrUntouched()
    {
        New();
        // gone and hit overlap 0.1 apart. gone is destroyed with one Fx, and hit survives with a
        // gravity scale of 1.
        Bullet gone = Fire(0, 5, x => x.GetDestroyedByBulletContact = true), hit = Fire(0, 5.1f);
        Bullet c = Fire(5, 5, x => x.DontReflect = true), d = Fire(5, 5.1f, x => x.DontReflect = true);
        Host.Step();
        Assert.True(!gone);
        Assert.Equal(1, Count("Fx"));
        Assert.Equal(1f, Rb(hit).gravityScale);
        // The DontReflect pair also overlap, but both keep their velocity and a gravity scale of
        // 0.
        Assert.True(c && d && Rb(c).velocity == new Vector2(10, 0) && Rb(d).gravityScale == 0);
    }

    [Fact]
    public void Bullet_BurstsOneFleshBody_UnlessIgnoreFlesh()
    {
        New();
        // The two near Flesh bodies are 0.3 apart, inside one bullet's reach.
        GameObject[] near = { Thing("Flesh", 0), Thing("Flesh", 0.3f) };
        GameObject far = Thing("Flesh", 5);
        Bullet b = Fire(0), ign = Fire(5, 5, x => x.IgnoreFlesh = true);
        Host.Step();
        // Exactly one near body remains, so a bullet bursts one Flesh body and is used up. The
        // IgnoreFlesh bullet passes the far body untouched.
        Assert.Single(near, f => f);
        Assert.True(!b && ign && far);
        Assert.Equal(1, Count("Fx"));
    }

    [Fact]
    public void HomingMissile_TurnsTowardThePlayer_FliesAlongItsUp()
    {
        New();
        GameObject root = Scene.Obj("Player_1", Vector3.zero);
        // The target is the child Character of Player_1 at x = 5, between the missiles at x = 0
        // and x = 10.
        Scene.Obj("Character", new Vector3(5, 0, 0), root.transform);
        root.On();
        Rigidbody2D[] m = new[] { 0f, 10f }.Select(x =>
        {
            GameObject go = Scene.Obj("Missile", new Vector3(x, 0, 0));
            Rigidbody2D rb = go.Add<Rigidbody2D>();
            go.Add<Bullet_HomingMissile>(h => { h.findPlayer = go.Add<Enemy_FindPlayer>(); h.rigidBody = rb; h.angleChangingSpeed = 100; h.movementSpeed = 5; });
            go.On();
            return rb;
        }).ToArray();
        Host.Step();
        // With the player to its right, the missile at 0 turns with an angular velocity between
        // -120 and -100. The missile at 10 turns the other way.
        Assert.InRange(m[0].angularVelocity, -120f, -100f);
        Assert.InRange(m[1].angularVelocity, 100f, 120f);
        Assert.Equal(0f, m[0].velocity.x, 4);
        // The first missile moves along its up axis: x velocity 0 and y velocity between 5 and 8.
        Assert.InRange(m[0].velocity.y, 5f, 8f);
    }

    [Fact]
    public void SprayBlood_FansDropsClockwiseThenGoes()
    {
        New();
        GameObject drop = Host.Prefab("Drop");
        drop.tag = "Drop";
        GameObject spray = Scene.Obj("Spray", Vector3.zero);
        SprayBlood s = spray.Add<SprayBlood>();
        Scene.Set(s, "projectile", drop.Add<Rigidbody2D>());
        Scene.Set(s, "Winkel", 30f);
        Scene.Set(s, "Anzahl", 2.5f);
        Scene.Set(s, "Speed", 5f);
        Scene.Set(s, "Time", 0.1f);
        spray.On();
        Host.Run(0.06f);
        // Time is 0.1, so no drop exists after 0.06 seconds.
        Assert.Equal(0, Count("Drop"));
        Host.Run(0.4f);
        float[] vx = GameObject.FindGameObjectsWithTag("Drop").Select(d => Rb(d.transform).velocity.x).OrderBy(v => v).ToArray();
        // The three sorted x velocities round to 0, 2.5 and 4.33, which are 5 times the sines of
        // 0°, 30° and 60°. After that the spray object is gone.
        Assert.Equal(new[] { 0f, 2.5f, 4.33f }, vx.Select(v => (float)Math.Round(v, 2)));
        Assert.True(!spray);
    }

    [Fact]
    public void Job07_TakingDamageAndDying()
    {
        Player p = Hero();
        // Contact damage 2 from half a unit to the player's left takes health from 3 to 1 and
        // knocks the player right and up.
        Put<AttackPlayerByContact>(a => { a.Damage = 2; a._AttackPlayer = true; }, -0.5f);
        Assert.Equal(1, p.Health.Health);
        Assert.True(p.Body.velocity.x > 0 && p.Body.velocity.y > 0);
        Host.Run(0.5f);
        Assert.Equal(1, p.Health.Health);
        Assert.Equal(Color.red, p.Character.GetComponent<SpriteRenderer>().color);
        // After 1.1 seconds the same zone hurts again, taking health to -1 and setting all three
        // dead flags.
        Host.Run(0.6f);
        Assert.Equal(-1, p.Health.Health);
        Assert.True(p.Health.isDead && p.Animator.GetBool("isDead") && p.Timer.IsDead);
        Input.SetAxis("Player1_Horizontal", 1);
        // Horizontal input is ignored once dead: the velocity stays 0.
        Host.Run(0.2f);
        Assert.Equal(0f, p.Body.velocity.x);
        Assert.Equal(-1, p.Health.Health);
        p.Health.ShowDeadMenu();
        DeadMenu menu = p.Health.deadMenu;
        Assert.True(menu.gameObject.activeSelf && menu.isDead);
    }

    [Fact]
    public void CursedHearts_SecondOneHurts_AndIsDropped()
    {
        Player p = Hero();
        p.Health.Health = 5;
        Put<HealthBullet>(null);
        // A HealthBullet without justHEalth adds one KrankesHerz and leaves health at 5.
        Assert.Equal(1, p.Health.KrankesHerz);
        Assert.Equal(5, p.Health.Health);
        Assert.Equal("Blighted Heart!", Msg(p));
        Put<HealthBullet>(null);
        // The second one clears the KrankesHerz, costs 3 health and spawns a KrankesHerz clone.
        Assert.Equal(0, p.Health.KrankesHerz);
        Assert.Equal(2, p.Health.Health);
        Assert.NotNull(GameObject.Find("KrankesHerz(Clone)"));
        p.Health.Health = 5;
        Put<HealthBullet>(null);
        Put<HealthBullet>(null);
        // Right after that hurt, two more stack to a KrankesHerz of 2 without costing health.
        // After 1.2 seconds the next one clears them and costs 2.
        Assert.Equal((2, 5), (p.Health.KrankesHerz, p.Health.Health));
        Host.Run(1.2f);
        Put<HealthBullet>(null);
        Assert.Equal((0, 3), (p.Health.KrankesHerz, p.Health.Health));
    }

    [Fact]
    public void IntDamage_FromContactAndCorpse_GoesThroughPlayerMovement_EnemiesTakeAPosition()
    {
        Player p = Hero();
        p.Health.ApplyKrankesHerz();
        // With a KrankesHerz already applied, the contact leaves 2 health, spawns a KrankesHerz
        // clone and pushes the player right.
        Put<KillByContact>(k => k.Damage = 2);
        Assert.Equal(2, p.Health.Health);
        Assert.NotNull(GameObject.Find("KrankesHerz(Clone)"));
        Assert.True(p.Body.velocity.x > 0);
        Host.Run(1.2f);
        GameObject body = Scene.Obj("Corpse", new Vector3(30, 5, 0));
        Rigidbody2D rb = body.Add<Rigidbody2D>();
        Leiche corpse = body.Add<Leiche>(l =>
        {
            l.col2D = body.Add<BoxCollider2D>(c => c.isTrigger = true);
            l.GroundCheck = Scene.Obj("Check", new Vector3(0, -0.5f, 0), body.transform).transform;
            l.GroundcheckRadius = 0.1f;
            Scene.Set(l, "m_WhatIsGround", (LayerMask)(1 << Scene.GroundLayer));
        });
        body.On();
        Host.Step();
        // SetDamageDirection(true) is set before the corpse flies. Its hit costs 1 and pushes the
        // player left.
        p.Character.GetComponent<Player_Movement>().SetDamageDirection(true);
        corpse.StartFly(new Vector3(0, 1, 0), false);
        Host.Step();
        Assert.Equal(1, p.Health.Health);
        Assert.True(p.Body.velocity.x < 0);
        // Landing at (5, 0.5) turns off the corpse's collider and simulation and zeroes its
        // velocity.
        corpse.transform.position = new Vector3(5, 0.5f, 0);
        Host.Step();
        Assert.False(corpse.col2D.enabled || rb.simulated);
        Assert.True(rb.velocity == Vector2.zero);
        GameObject enemy = Thing("Enemy", 20, 1);
        enemy.Add<Rigidbody2D>();
        Put<KillByContact>(k => k.Damage = 2, 20);
        // The same KillByContact placed on an enemy at x = 20 takes its health from 5 to 3.
        Assert.Equal(3, Hp(enemy));
    }

    [Fact]
    public void GodMode_OnF9_BulletsNoLongerHurtOrKnockBack()
    {
        Player p = Hero();
        Bullet b = Fire(0, 1);
        Host.Step();
        // Without god mode a bullet at the player's height costs 2, from 3 to 1.
        Assert.Equal(1, p.Health.Health);
        Host.Run(1.2f);
        // F9 is pressed after 1.2 seconds, so the earlier hit no longer shapes the next result.
        Input.SetKey(KeyCode.F9, true);
        Host.Step();
        Assert.Equal("God Mode", Msg(p));
        b = Fire(0, 1);
        p.Body.velocity = Vector2.zero;
        Host.Step();
        Assert.True(!b);
        Assert.Equal(1, p.Health.Health);
        // In god mode the bullet is still used up, but health and velocity are unchanged.
        Assert.True(p.Body.velocity == Vector2.zero);
    }

    [Fact]
    public void Job08_PickUps()
    {
        Player p = Hero();
        PlayerSoundContainer snd = p.Character.GetComponent<PlayerSoundContainer>();
        snd.GrapHeart = new AudioClip("heart");
        snd.GrapAmmo = new AudioClip("ammo");
        p.Ammo.normalBullets = 4;
        Action<HealthBullet> heart = h => h.justHEalth = true;
        // A justHEalth heart is consumed and adds one, so two of them take health from 3 to 5.
        Assert.True(!Put(heart));
        Assert.Equal("+ 1 Hearts", Msg(p));
        Assert.True(!Put(heart));
        Assert.Equal(5, p.Health.Health);
        GameObject left = Put(heart);
        // At maximum health a third heart stays in place with the Max Health message.
        Assert.True(left);
        Assert.Equal("Max Health", Msg(p));
        Assert.True(!Put<PowerUpAmmo>(a => a.Bullets = 1));
        Assert.Equal("+ 1 Powder Charge", Msg(p));
        Assert.True(!Put<PowerUpAmmo>(a => a.Bullets = 2));
        Assert.Equal("Max Powder Charges", Msg(p));
        // Ammo goes from 4 to 5 to the cap of 6, and the +2 pickup is still consumed at the cap.
        Assert.Equal(6, p.Ammo.normalBullets);
        p.Health.messageOnScreen.textObj.text = "";
        // With the text cleared, the full pickup stays and shows Max Powder Charges again.
        GameObject full = Put<PowerUpAmmo>(a => a.Bullets = 1);
        Assert.True(full);
        Assert.Equal("Max Powder Charges", Msg(p));
        Assert.Equal(6, p.Ammo.normalBullets);
        // Only the four consumed pickups played a clip. Null entries in played are filtered out.
        Assert.Equal(new[] { "heart", "heart", "ammo", "ammo" }, p.Character.GetComponent<AudioSource>().played.Where(c => c).Select(c => c.name));
        Player p2 = Scene.BuildPlayer("Player_2", new Vector3(10, 1, 0), "Player2_");
        Host.Step();
        // The second player at x = 10 consumes pickups placed there and leaves the first player's
        // values unchanged.
        Assert.True(!Put(heart, 10) && !Put<PowerUpAmmo>(a => a.Bullets = 1, 10));
        Assert.Equal((4, 4, 5, 6), (p2.Health.Health, p2.Ammo.normalBullets, p.Health.Health, p.Ammo.normalBullets));
    }
}
