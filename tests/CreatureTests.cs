/*
 * Builds one scene per test and checks how the plant, wolf, corpse-carrier, swan, rider and
 * moon-king-ghost enemies act over time. Each test sets up its level and actors with helpers from
 * the static EnemyTests import, such as NewLevel, Soldier, Sensor, Shots and Until. It fills the
 * enemy component's fields in an Add callback, advances time with Host.Run or Host.Step, and then
 * checks velocities, sprites, tags, animator triggers and played clips. Seed supplies the
 * projectile the shooters fire, and Ghost builds the setup that both MoonKingGhost tests share.
 */
using UnityEngine;
using UnityStandardAssets._2D;
using Xunit;
using static EnemyTests;

public class CreatureTests
{
    // A projectile without a collider, so a fan of them keeps its velocities.
    static Rigidbody2D Seed()
    {
        GameObject s = Host.Prefab("Seed");
        s.tag = "Bullet";
        // Only the Rigidbody2D is returned, because the Projectile, projectileType0 and HealthPill
        // fields that take it are typed Rigidbody2D.
        return s.Add<Rigidbody2D>();
    }

    static Enemy_Plant_Spray Spray(float x)
    {
        GameObject p = Soldier("Spray", new Vector3(x, 0.5f, 0));
        Transform up = Scene.Obj("Up", Vector3.up, p.transform).transform;
        // The spray gets a child Up marker one unit above it, one second of downtime between shots
        // and 2 health. All of these are set in the callback, before p.On() runs.
        var s = p.Add<Enemy_Plant_Spray>(s => { s.Projectile = Seed(); s.ProjectilePosUp = up; s.DownTimeAfterShoot = 1; s.Health = 2; s.particelBlood = p.GetComponent<ParticleSystem>(); });
        p.On();
        return s;
    }

    [Fact]
    public void Job14_Plants()
    {
        Level level = NewLevel(5);
        var spray = Spray(3);
        // A second spray far off at x = 30 is never damaged, so it keeps shooting and its shots
        // count in every later Shots() check.
        Spray(30);
        GameObject t = Soldier("Tentacle plant", new Vector3(-3, 0.5f, 0));
        GameObject earth = Scene.Obj("Earth", Vector3.zero, t.transform), tentacle = Scene.Obj("Tentacle", Vector3.zero, t.transform);
        // Earth and Tentacle start inactive, so any later activeSelf of true comes from the plant
        // itself.
        earth.SetActive(false);
        tentacle.SetActive(false);
        var plant = t.Add<Enemy_Plant_Tentacle>(x =>
        {
            x.Earth = earth; x.Tentacle = tentacle; x._NormalPlant = new Sprite("Normal"); x._AttackPlant = new Sprite("Attack");
            x.FindPlayer = t.GetComponent<Enemy_FindPlayer>(); x.DownTimeAfterShoot = 1; x.Health = 2;
            x.animator = t.GetComponent<Animator>(); x.particelBlood = t.GetComponent<ParticleSystem>(); x.flesh = t.GetComponent<Flesh>();
        });
        t.On();
        Host.Run(1.2f);
        // After 1.2 seconds every shot in the fan must move at speed 5 (to three decimals), with a
        // horizontal part above 0.9, so no shot goes straight up or down.
        Assert.All(Shots(), s => { Vector2 v = Velocity(s.transform); Assert.Equal(5, v.magnitude, 3); Assert.True(Mathf.Abs(v.x) > 0.9f); });
        Assert.False(earth.activeSelf);
        // Two hits use up the spray's 2 health. The test then expects the spray to stay in place,
        // tinted cyan and retagged Flesh.
        spray.ApplyDamage(Vector3.zero);
        spray.ApplyDamage(Vector3.zero);
        Assert.Equal(Color.cyan, spray.GetComponent<SpriteRenderer>().color);
        Assert.Equal("Flesh", spray.tag);

        Transform player = level.P1.Character.transform;
        // One step after the player is moved to (2, 1), Earth must be active at exactly the
        // player's position.
        player.position = new Vector3(2, 1, 0);
        Host.Step();
        Assert.True(earth.activeSelf);
        Assert.True(earth.transform.position == player.position);
        // The player then moves away, but the tentacle must appear at the old spot (2, 1). The
        // strike lands where Earth marked, not where the player now stands.
        player.position = new Vector3(-2, 1, 0);
        Host.Run(1);
        Assert.False(earth.activeSelf);
        Assert.True(tentacle.activeSelf);
        Assert.True(tentacle.transform.position == new Vector3(2, 1, 0));
        Assert.Equal("Attack", t.GetComponent<SpriteRenderer>().sprite.name);
        // One more second puts the sprite back to Normal. By then both sprays' fans total 10
        // shots.
        Host.Run(1);
        Assert.Equal("Normal", t.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal(10, Shots().Length);
        // Until waits up to 2.5 seconds for the next tentacle attack, so the hit below lands while
        // the tentacle is out.
        Assert.True(Until(() => tentacle.activeSelf, 2.5f));
        // A first hit during an attack must cancel it: the tentacle is hidden and the sprite is
        // back to Normal.
        plant.ApplyDamage(Vector3.zero);
        Assert.False(tentacle.activeSelf);
        Assert.Equal("Normal", t.GetComponent<SpriteRenderer>().sprite.name);
        // The second hit takes the last of the 2 health. After one step the destroyed component
        // compares equal to null.
        plant.ApplyDamage(Vector3.zero);
        Host.Step();
        Assert.True(plant == null);
    }

    [Fact]
    public void Job15_Wolf()
    {
        NewLevel();
        GameObject w = Soldier("Wolf", new Vector3(3, 0.5f, 0));
        // The ground mask is set by field name through Scene.Set, as a mask holding only the
        // ground layer bit.
        Scene.Set(w.GetComponent<PlatformerCharacter2D>(), "m_WhatIsGround", (LayerMask)(1 << Scene.GroundLayer));
        var wolf = w.Add<Enemy_Wolf>(x =>
        {
            x.Health = 2; x.speed = 0.5f; x.sprite_Death = new Sprite("Dead"); x.sprite_Jump = new Sprite("Jump");
            x.particelBlood = w.GetComponent<ParticleSystem>(); x.findPlayer = w.GetComponent<Enemy_FindPlayer>();
            x.attackPlayerOnContact = w.transform.Find("AttackOnContact").gameObject;
            x.simpleAnimation = w.Add<SimpleAnimation>(a => { a.sprites = new[] { new Sprite("Run0"), new Sprite("Run1") }; a.animationRate = 0.1f; a.Loop = true; });
            x.sensorBox = Sensor(w.transform, 1, 0.3f, new Vector2(0.5f, 0.4f));
        });
        w.On();
        SpriteRenderer sprite = wolf.GetComponent<SpriteRenderer>();
        PlatformerCharacter2D body = wolf.GetComponent<PlatformerCharacter2D>();
        Rigidbody2D rb = wolf.GetComponent<Rigidbody2D>();
        Host.Run(0.3f);
        // While the speed field holds 0.5, the run velocity is expected to be exactly 5 after 0.3
        // seconds, with a Run sprite showing.
        Assert.Equal(5, rb.velocity.x);
        Assert.StartsWith("Run", sprite.sprite.name);
        // The wall at x = 4.3 stands just ahead of the wolf running right from x = 3. Within 0.1
        // seconds it must face left and run at -5.
        Scene.Block("Wall", new Vector3(4.3f, 1, 0), new Vector2(0.4f, 2));
        Host.Run(0.1f);
        Assert.False(body.M_FacingRight());
        Assert.Equal(-5, rb.velocity.x);
        wolf.transform.position = new Vector3(1.3f, 0.5f, 0);
        Host.Step();
        // One step after the wolf is moved to x = 1.3, it must be jumping, with an upward velocity
        // between 32 and 40.
        Assert.InRange(rb.velocity.y, 32, 40);
        // Once the velocity is cleared, the wolf must stay at zero vertical velocity for 1.5
        // seconds and jump again within 0.6 more, so its jumps are spaced by a wait.
        rb.velocity = Vector2.zero;
        Host.Run(1.5f);
        Assert.Equal(0, rb.velocity.y);
        Host.Run(0.6f);
        Assert.True(rb.velocity.y > 30);
        // Lifting the wolf three units makes it airborne, and one step later the Jump sprite
        // shows.
        wolf.transform.position += Vector3.up * 3;
        Host.Step();
        Assert.Equal("Jump", sprite.sprite.name);

        wolf.ApplyDamage(Vector3.zero);
        // After the first hit the wolf is expected to face right again.
        Assert.True(body.M_FacingRight());
        // The second hit kills the wolf. After 0.5 seconds it has stopped, shows Dead, is tagged
        // Flesh, has its contact attack turned off and has played exactly one clip, Scream.
        wolf.ApplyDamage(Vector3.zero);
        Host.Run(0.5f);
        Assert.Equal(0, rb.velocity.x);
        Assert.Equal("Dead", sprite.sprite.name);
        Assert.Equal("Flesh", wolf.tag);
        Assert.False(wolf.attackPlayerOnContact.activeSelf);
        Assert.Equal("Scream", Assert.Single(wolf.GetComponent<AudioSource>().played).name);
    }

    [Fact]
    public void Job16_CorpseCarrier()
    {
        Level level = NewLevel();
        GameObject corpse = Scene.Obj("Corpse", new Vector3(5, 1, 0));
        // The corpse is a small trigger with a Rigidbody2D, so the carrier's throw can give it
        // velocity. Its ground check uses its own transform with a radius of 0.3.
        BoxCollider2D col = corpse.Add<BoxCollider2D>(c => { c.isTrigger = true; c.size = new Vector2(0.5f, 0.5f); });
        Rigidbody2D flight = corpse.Add<Rigidbody2D>();
        var leiche = corpse.Add<Leiche>(l => { l.GroundCheck = corpse.transform; l.GroundcheckRadius = 0.3f; l.col2D = col; });
        Scene.Set(leiche, "m_WhatIsGround", (LayerMask)(1 << Scene.GroundLayer));
        corpse.On();
        GameObject k = Soldier("Carrier", new Vector3(5, 1, 0));
        // The carrier walks at speed 2 between Left at x = 4 and Right at x = 8, starting from x =
        // 5.
        var carrier = k.Add<Leichenkarrer>(x =>
        {
            x.leiche = leiche; x.speed = 2; x.ThrowStartPos = k.transform;
            x.RightEnd = Scene.Obj("Right", new Vector3(8, 1, 0)).transform;
            x.LeftEnd = Scene.Obj("Left", new Vector3(4, 1, 0)).transform;
            x.sensorBox = Sensor(k.transform, 1.5f, 0, Vector2.one);
        });
        k.On();
        Animator anim = Anim(k.transform);
        Host.Run(1);
        // One second at speed 2 takes it from x = 5 to x = 7, with the Walk bool set.
        Assert.Equal(7, k.transform.position.x, 2);
        Assert.True(anim.GetBool("Walk"));
        Host.Run(1);
        // During the next second it must have turned back at the right end, which shows as a
        // localScale.x of -1.
        Assert.Equal(-1, k.transform.localScale.x);

        Transform player = level.P1.Character.transform;
        // With the player two units to the carrier's left, Attack triggers and walking stops
        // within one step. stop records where the carrier halts, and the death check compares
        // against it.
        player.position = k.transform.position + Vector3.left * 2;
        Host.Step();
        Vector3 stop = k.transform.position;
        Assert.Contains("Attack", anim.triggers);
        Assert.False(anim.GetBool("Walk"));
        // ThrowCorpse is called directly, and the corpse must leave toward the player with an x
        // velocity between -6 and -4.
        carrier.ThrowCorpse();
        Assert.InRange(flight.velocity.x, -6, -4);
        // Moving the flying corpse onto the player must leave the player with 2 health.
        corpse.transform.position = player.position;
        Host.Step();
        Assert.Equal(2, level.P1.Health.Health);
        // Placed just above the ground at (-6, 0.3), the corpse lands within one step. Both its
        // collider and its body simulation are turned off.
        corpse.transform.position = new Vector3(-6, 0.3f, 0);
        Host.Step();
        Assert.False(col.enabled);
        Assert.False(flight.simulated);
        Host.Run(1.1f);
        // After 1.1 seconds the player stands on the landed corpse and keeps 2 health, so a landed
        // corpse no longer hurts.
        player.position = new Vector3(-6, 1, 0);
        Host.Step();
        Assert.Equal(2, level.P1.Health.Health);

        // One hit kills the carrier. Within four seconds Die has triggered, it is tagged Flesh and
        // it still stands at stop.
        carrier.ApplyDamage(Vector3.zero);
        Host.Run(4);
        Assert.Contains("Die", anim.triggers);
        Assert.Equal("Flesh", k.tag);
        Assert.True(k.transform.position == stop);
    }

    [Fact]
    public void Swan_FiresLeftOnceASecondAndRiderBursts()
    {
        Level level = NewLevel();
        GameObject s = Soldier("Swan", new Vector3(3, 1, 0));
        s.Add<BoxCollider2D>();
        var swan = s.Add<Enemy_Schwan>(x =>
        {
            x.Health = 1; x.sensorBox = Sensor(s.transform, -2, 0, new Vector2(4, 1));
            x.shootBullet = s.Add<ShootBullet>(b => { b.dontDisplayMusket = true; b.projectileType0 = Seed(); });
        });
        s.On();
        GameObject r = Soldier("Rider", new Vector3(-4, 1, 0));
        r.Add<BoxCollider2D>();
        ParticleSystem burst = Scene.Obj("Burst", Vector3.zero).On().Add<ParticleSystem>();
        var rider = r.Add<Enemy_Rider>(x => { x.rigidBody = r.GetComponent<Rigidbody2D>(); x.particleSystem = burst; x.flesh = r.GetComponent<Flesh>(); });
        r.On();
        Host.Run(0.5f);
        // Within 0.5 seconds the swan has fired exactly one shot, moving straight left at (-5, 0),
        // and has triggered Attack.
        Assert.Equal(new Vector2(-5, 0), Velocity(Assert.Single(Shots()).transform));
        Assert.Contains("Attack", Anim(s.transform).triggers);
        Host.Run(0.6f);
        // After 1.1 seconds in total there are two shots, so a second shot follows the first
        // within that time.
        Assert.Equal(2, Shots().Length);
        // With the player moved to x = -6, the count stays at 2 for two seconds, so the swan no
        // longer fires.
        level.P1.Character.transform.position = new Vector3(-6, 1, 0);
        Host.Run(2);
        Assert.Equal(2, Shots().Length);
        // Hit at each position kills both enemies within one step. The rider's burst must then be
        // playing.
        Hit(swan.transform.position);
        Hit(rider.transform.position);
        Host.Step();
        Assert.True(swan == null);
        Assert.True(rider == null);
        Assert.True(burst.isPlaying);
        // The destroyed rider compares equal to null, yet its rigidBody reference can still be
        // read, and the test expects a speed between 0.01 and 20 there.
        Assert.InRange(rider.rigidBody.velocity.magnitude, 0.01f, 20);
    }

    /// <summary>
    /// Builds a level with a Musketeer body and a ghost at (0, 4). The ghost's HealthPill is a
    /// trigger prefab that carries HealthBullet. The method steps once and then damages the body,
    /// so each caller starts with a hit body.
    /// </summary>
    static MoonKingGhost Ghost(out Enemy_Musketeer body)
    {
        NewLevel();
        body = Musketeer("Body", 4);
        GameObject g = Scene.Obj("Ghost", new Vector3(0, 4, 0));
        GameObject pill = Host.Prefab("Pill");
        // The pill needs a trigger collider and HealthBullet, because the test later consumes it
        // by moving it onto the body.
        pill.Add<BoxCollider2D>(c => { c.isTrigger = true; c.size = new Vector2(0.3f, 0.3f); });
        pill.Add<HealthBullet>();
        g.Add<AudioSource>(); g.Add<Animator>();
        var ghost = g.Add<MoonKingGhost>(x =>
        {
            x.MoonKingPhantom = Scene.Obj("Phantom", Vector3.zero); x.findPlayer = g.Add<Enemy_FindPlayer>(); x.HealthPill = pill.Add<Rigidbody2D>();
            x.particleSystem = g.Add<ParticleSystem>();
            x.particleSystemBlood = Scene.Obj("Blood", Vector3.zero, g.transform).Add<ParticleSystem>();
            x.MoveToHealingSound = new AudioClip("Move"); x.HealSound = new AudioClip("Heal");
            x.shootBullet = g.Add<ShootBullet>(b => { b.dontDisplayMusket = true; b.projectileType0 = Seed(); });
        });
        g.On();
        Host.Step();
        body.ApplyDamage(new Vector3(4, 1, 2));
        return ghost;
    }

    [Fact]
    public void Job17_MoonKingGhost()
    {
        var ghost = Ghost(out var body);
        GameObject phantom = ghost.MoonKingPhantom;
        AudioSource audio = ghost.GetComponent<AudioSource>();
        // above is two units over the body. The phantom, then the ghost, then the pill are each
        // expected there.
        Vector3 above = body.transform.position + Vector3.up * 2;
        Host.Run(1.1f);
        Assert.True(phantom.activeSelf);
        // After 1.1 seconds the phantom must be active at above, and the Move clip must be the
        // only one played.
        Assert.True(phantom.transform.position == above);
        Assert.Equal("Move", Assert.Single(audio.played).name);
        Host.Run(1);
        // Another second brings the ghost to within 0.2 of above, where it triggers LookFront.
        Assert.True(Vector3.Distance(ghost.transform.position, above) < 0.2f);
        Assert.Contains("LookFront", Anim(ghost).triggers);
        Host.Run(1.1f);
        Assert.False(phantom.activeSelf);
        // Until polls for up to 2 seconds for the spawned pill, found by its clone name after the
        // phantom is gone.
        Assert.True(Until(() => GameObject.Find("Pill(Clone)") != null, 2));
        GameObject pill = GameObject.Find("Pill(Clone)");
        Assert.True(pill.transform.position == above);
        Assert.Equal("Heal", audio.played[1].name);
        // Moving the pill 0.75 below the body's position makes it reach the body within a step. It
        // is consumed, the body is tagged Enemy again and its hit box is 0.5 by 1.
        pill.transform.position = body.transform.position + new Vector3(0, -0.75f, 0);
        Host.Step();
        Assert.True(pill == null);
        Assert.Equal("Enemy", body.tag);
        Assert.Equal(new Vector2(0.5f, 1), body.HitBox.size);
    }

    [Fact]
    public void MoonKingGhost_HitSendsItAboveThePlayerShootingAndCancelsTheRevive()
    {
        var ghost = Ghost(out var body);
        Host.Run(1.1f);
        // A hit 1.1 seconds in sends the ghost to height 6, with x within 5 of zero. It fires two
        // shots at once, one unit above it and one unit below it.
        ghost.ApplyDamage(Vector3.zero);
        Vector3 p = ghost.transform.position;
        Assert.Equal(6, p.y, 3);
        Assert.InRange(p.x, -5, 5);
        GameObject[] shots = Shots();
        Assert.Equal(2, shots.Length);
        Assert.True(shots[0].transform.position == p + Vector3.up);
        Assert.True(shots[1].transform.position == p + Vector3.down);
        // Eight more seconds pass with no pill spawned and the body still tagged Flesh, so the hit
        // cancelled the revive.
        Host.Run(8);
        Assert.Null(GameObject.Find("Pill(Clone)"));
        Assert.Equal("Flesh", body.tag);
    }
}
