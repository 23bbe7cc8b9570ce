/*
 * Tests enemy behaviour: walking and attacking, attack boxes, spawners with masters, gravity and
 * jumps, patrols and shooters, flyers, explosives and canons, regrowing blocks, background ships,
 * falling projectiles and hidden-enemy activation. O places an object at (x, y) with a tag and
 * layer. Prefab makes a tagged Rigidbody2D prefab, so fired or spawned copies can be found with
 * All. Sound adds the CentralSoundEffects object whose AudioSource records spawn clips. Spawner
 * and Trigger set up EnemySpawn and SpawnTrigger, and Walker assembles a full infected enemy. Each
 * test starts with Scene.New.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyAiTests
{
    internal static Rigidbody2D Prefab(string name, string tag = "Shot")
    {
        var go = Host.Prefab(name);
        go.tag = tag;
        return go.Add<Rigidbody2D>();
    }

    static GameObject[] All(string tag) => GameObject.FindGameObjectsWithTag(tag);

    /// <summary>
    /// The x positions come back sorted, so tests can compare them with fixed arrays whatever order
    /// the tag search returns.
    /// </summary>
    static float[] Xs(string tag) => All(tag).Select(e => e.transform.position.x).OrderBy(x => x).ToArray();

    static GameObject O(string name, float x, float y = 1, string tag = "Untagged", int layer = 0) => Scene.Obj(name, new Vector3(x, y, 0), null, tag, layer);

    static Player Level() => Scene.Level(new Vector3(0, 1, 0)).P1;

    /// <summary>
    /// Point activates its object before returning the transform.
    /// </summary>
    static Transform Point(float x, float y) => O("Point", x, y).On().transform;

    internal static AudioSource Sound()
    {
        var go = O("Sound", 0);
        var a = go.Add<AudioSource>();
        go.Add<CentralSoundEffects>(c => c.spawnEnemySound = new AudioClip("spawn"));
        go.On();
        return a;
    }

    internal static EnemySpawn Spawner(float x, Rigidbody2D enemy, int max, System.Action<EnemySpawn> set)
    {
        var go = O("Spawner", x, 1);
        go.Add<SpriteRenderer>();
        // spawnRate is always 0.5, and set runs last, so each caller can override it.
        go.Add<EnemySpawn>(e => { e.Enemy = enemy; e.Max_Enemies = max; e.spawnRate = 0.5f; set(e); });
        return go.On().GetComponent<EnemySpawn>();
    }

    static SpawnTrigger Trigger(float x, TriggerEnemyActivator activator = null)
    {
        var z = Scene.Zone("SpawnZone", new Vector3(x, 1, 0), new Vector2(4, 4), "Untagged");
        // Each trigger zone is 4 by 4, centred at height 1.
        z.Add<SpawnTrigger>(s => s.activator = activator);
        return z.On().GetComponent<SpawnTrigger>();
    }

    static Enemy_Manager Walker(float x)
    {
        var e = O("Infected", x, 1, "Enemy", Scene.EnemyLayer);
        e.Add<SpriteRenderer>();
        e.Add<Animator>();
        e.Add<BoxCollider2D>(c => c.size = new Vector2(1, 2));
        e.Add<Rigidbody2D>();
        e.Add<LivingThing>(l => l.Health = 2);
        e.Add<AI_Sensors>(a =>
        {
            // The scans start 0.6 ahead of centre, half a unit up and down. The environment scan
            // reaches 1 against ground and the enemy scan reaches 4 against the player layer.
            a.ScanLengthEnvironment = 1; a.ScanLengthEnemy = 4;
            a.ScanPosUp = Scene.Obj("Up", new Vector3(0.6f, 0.5f, 0), e.transform).transform;
            a.ScanPosDown = Scene.Obj("Down", new Vector3(0.6f, -0.5f, 0), e.transform).transform;
            // All three debug TextMesh fields share one component.
            a.textMeshDebug = a.textMeshDebugEnemy = a.textMeshState = e.Add<TextMesh>();
            Scene.Set(a, "WhatIsGround", (LayerMask)(1 << Scene.GroundLayer));
            Scene.Set(a, "WhatIsEnemy", (LayerMask)(1 << Scene.PlayerLayer));
        });
        e.Add<Enemy_Manager>(m => { m.Speed = 2; m.AttackRate = 2; m.Damage = 1; });
        AttackBox Box(float x)
        {
            GameObject box = Scene.Obj("AttackBox", new Vector3(x, 0, 0), e.transform);
            box.Add<SpriteRenderer>();
            box.Add<BoxCollider2D>(c => { c.size = new Vector2(2, 1); c.isTrigger = true; });
            // isRight follows the sign of the offset, so Box(1) is the right box and Box(-1) the
            // left. Each box is a 2 by 1 trigger.
            return box.Add<AttackBox>(b => b.isRight = x > 0);
        }
        e.Add<AI_Enemy_Infected>(a => (a.attackBoxRight, a.attackBoxLeft) = (Box(1), Box(-1)));
        return e.On().GetComponent<Enemy_Manager>();
    }

    [Fact]
    public void Job18_WalkingEnemies()
    {
        Scene.New();
        var p = Level();
        var m = Walker(12);
        var body = m.GetComponent<Rigidbody2D>();
        var anim = m.GetComponent<Animator>();
        Host.Run(0.1f);
        // At x = 12 the enemy stays still.
        Assert.Equal(Vector2.zero, body.velocity);
        m.transform.position = new Vector3(4, 1, 0);
        Host.Run(0.1f);
        // At x = 4 it walks right at its Speed of 2.
        Assert.Equal(new Vector2(2, 0), body.velocity);
        Scene.Block("Wall", new Vector3(5.4f, 1, 0), new Vector2(1, 2));
        Host.Run(0.1f);
        // A wall at 5.4 turns it round within 0.1 seconds: velocity -2 with the sprite flipped.
        Assert.Equal(new Vector2(-2, 0), body.velocity);
        Assert.True(m.GetComponent<SpriteRenderer>().flipX);
        m.transform.position = new Vector3(2, 1, 0);
        Host.Run(0.1f);
        // At x = 2, with the player at 0 inside the left box's span, it stops and telegraphs.
        Assert.Equal("Attack_Anticipation", m.GetState());
        Assert.True(anim.GetBool("IsTelegraphing"));
        Assert.Equal(Vector2.zero, body.velocity);
        Host.Run(0.8f);
        Assert.Equal("Attack", m.GetState());
        Assert.Contains("Attack", anim.triggers);
        Host.Run(0.9f);
        Assert.Equal("Movement", m.GetState());
        // The attack cycle takes 1.7 seconds: anticipation, then Attack, then back to Movement
        // with the player down from 3 to 2. The next hit lands within 2 more seconds.
        Assert.Equal(2, p.Health.Health);
        Host.Run(2);
        Assert.Equal(1, p.Health.Health);
    }

    [Fact]
    public void AttackBox_HurtsThePlayerOncePerAttack()
    {
        Scene.New();
        var p = Level();
        var go = Scene.Zone("AttackBoxRight", new Vector3(0.5f, 1, 0), Vector2.one, "Untagged");
        go.Add<SpriteRenderer>();
        var box = go.Add<AttackBox>(b => b.isRight = true);
        go.On();
        Host.Run(0.1f);
        box.DealDamage(1);
        Host.Step();
        // The box half a unit right of the player hurts it from 3 to 2 and pushes it right.
        Assert.Equal(2, p.Health.Health);
        Assert.True(p.Body.velocity.x > 0);
        Host.Run(1.2f);
        // A later DealDamage without InitNewDamage does nothing. InitNewDamage re-arms the box for
        // one more hit.
        box.DealDamage(1);
        Host.Run(0.1f);
        Assert.Equal(2, p.Health.Health);
        box.InitNewDamage();
        box.DealDamage(1);
        Host.Step();
        Assert.Equal(1, p.Health.Health);
        Player p2 = Scene.BuildPlayer("Player_2", new Vector3(10, 1, 0), "Player2_");
        go.transform.position = new Vector3(10.5f, 1, 0);
        Host.Run(0.1f);
        box.InitNewDamage();
        box.DealDamage(1);
        Host.Step();
        // Moved beside the second player, the box hurts only that player.
        Assert.Equal((1, 2), (p.Health.Health, p2.Health.Health));
    }

    [Fact]
    public void Master_DeathEndsItsSpawnersSlaves()
    {
        Scene.New();
        Sound();
        var spawner = Spawner(0, Prefab("Slave", "Enemy"), 2, s => { s.HaveAMaster = true; s.myOptions = EnemySpawn.Options.Spawnpoints; s.spawnPoints = new[] { Point(2, 0), Point(4, 0) }; });
        var master = O("Master", 0);
        master.Add<LivingThing_Master>(l => { l.Health = 1; l.enemySpawn = spawner; });
        master.On();
        Host.Step();
        spawner.CreateEnemy();
        spawner.CreateEnemy();
        Host.Run(3f);
        var slaves = All("Enemy");
        // The two slaves stand at the spawn points x = 2 and x = 4.
        Assert.Equal(new[] { 2f, 4f }, Xs("Enemy"));
        // The damage vector's z of 1 is enough to kill the master with 1 health. Its slaves and
        // spawner are then inactive.
        master.SendMessage("ApplyDamage", new Vector3(0, 0, 1));
        Host.Step();
        Assert.True(!master);
        Assert.All(slaves, s => Assert.False(s.activeSelf));
        Assert.False(spawner.gameObject.activeSelf);
    }

    [Fact]
    public void GravityAndJump_FallsInTheAir_StopsOnGround_Jumps()
    {
        Scene.New();
        Scene.Block("Ground", new Vector3(0, -0.5f, 0), new Vector2(20, 1));
        var go = O("Jumper", 0, 5);
        go.Add<Animator>();
        var body = go.Add<Rigidbody2D>();
        var g = go.Add<Enemy_GravityAndJump>(j =>
        {
            j.gravity = 25; j.jumpEnergy = 150; j.jumpTime = 0.2f;
            j.GroundChecker = Scene.Obj("Feet", new Vector3(0, -1, 0), go.transform).transform;
            Scene.Set(j, "m_WhatIsGround", (LayerMask)(1 << Scene.GroundLayer));
        });
        go.On();
        Host.Run(0.1f);
        Assert.Equal(-2f, body.velocity.y, 4);
        Host.Run(0.2f, 0.01f);
        Assert.Equal(-7.25f, body.velocity.y, 4);
        go.transform.position = new Vector3(0, 1, 0);
        Host.Run(0.06f);
        // Placed at y = 1, the feet checker at -1 meets the ground top at 0, so the vertical
        // velocity becomes 0.
        Assert.Equal(0f, body.velocity.y);
        g.Jump();
        Host.Run(0.06f);
        Assert.Equal(3f, body.velocity.y);
        Host.Run(0.3f);
        // Jump gives an upward velocity of 3, and it is back to 0 within 0.3 seconds.
        Assert.Equal(0f, body.velocity.y);
    }

    [Fact]
    public void Job19_SimpleMoversAndShooters()
    {
        Scene.New();
        var player = Level();
        var go = O("Patrol", 9, 9);
        go.Add<AI_Patrol>(p => { p.WayPoints = new[] { Point(0, 2), Point(4, 2) }; p.speed = 2; });
        go.On();
        var gun = O("Shooter", 4, 1);
        gun.Add<Enemy_ShootAtPlayer>(s => { s.PlayerPos = player.Character.transform; s.projectile = Prefab("Shot"); s.fireRate = 0.5f; });
        gun.On();
        Host.Step();
        // The first step fires one shot left at unit speed toward the player at 0.
        Assert.True(All("Shot").Single().GetComponent<Rigidbody2D>().velocity == Vector2.left);
        player.Character.transform.position = new Vector3(8, 1, 0);
        Host.Run(0.98f);
        Assert.Equal(2f, go.transform.position.x, 3);
        // After the player moves to x = 8, the shots move at -1 and 1, and the patrol has reached
        // x = 2.
        Assert.Equal(new[] { -1f, 1f }, All("Shot").Select(b => System.MathF.Round(b.GetComponent<Rigidbody2D>().velocity.x, 3)).OrderBy(x => x));
        Host.Run(1f);
        Assert.Equal(3.04f, go.transform.position.x, 3);
    }

    [Fact]
    public void Flyer_FliesToTargetBobbing_AndPausesNearIt()
    {
        Scene.New();
        Scene.MainCamera(new Vector3(0, 0, -10));
        var target = Point(5, 0);
        var fly = O("Flyer", 0, 3);
        fly.Add<SpriteRenderer>();
        var body = fly.Add<Rigidbody2D>();
        fly.Add<AI_FlyAttackAbovePlayer>(f => { f.Target = target; f.speed = 2; });
        fly.On();
        Host.Run(0.1f);
        // Flying toward the target at (5, 0), it moves right at close to its speed of 2 while
        // bobbing down and then up.
        Assert.True(body.velocity.x > 1.9f && body.velocity.y < 0);
        Host.Run(0.92f);
        Assert.True(body.velocity.y > 0);
        fly.transform.position = new Vector3(4.5f, 3, 0);
        Host.Run(0.1f);
        // Within half a unit of the target horizontally it pauses with zero velocity.
        Assert.Equal(Vector2.zero, body.velocity);
    }

    [Fact]
    public void Job20_DestructibleAndFiringObjects()
    {
        Scene.New();
        var p = Level();
        var blasts = new Explosion[2];
        for (int i = 0; i < 2; i++)
        {
            // Both explosions are 8 by 8 zones at the origin with 1 damage, covering the player.
            var b = Scene.Zone("Blast", Vector3.zero, new Vector2(8, 8), "Untagged");
            blasts[i] = b.Add<Explosion>(e => e.Damage = 1);
            b.On();
        }
        var keg = O("Pulverfass", 2, 1, "Enemy");
        var kegAnim = keg.Add<Animator>();
        keg.Add<Pulverfass>(k => k.explosions = blasts);
        keg.On();
        var c = O("Canon", 3, 1, "Enemy");
        c.Add<BoxCollider2D>();
        c.Add<Rigidbody2D>();
        c.Add<SpriteRenderer>();
        var crew = c.Add<Animator>();
        var fuse = Scene.Obj("Zuender", Vector3.zero, c.transform);
        var gun = c.Add<ShootBullet>(b =>
        {
            b.dontDisplayMusket = b.InfiniteAmmo = true; b.Bulletspawn = c.transform;
            b.guns = new[] { new Gun { ProjectileOfGun = Prefab("Ball"), bulletSpeed = 6 } };
        });
        c.Add<TriggerCanon>(t => { t.shootBullet = gun; t.reloadTime = 1; t.Zünder = fuse; t.animatorForArtillerist = crew; });
        c.On();
        Host.Step();
        keg.SendMessage("ApplyDamage", new Vector3(2, 1, 1));
        Assert.True(kegAnim.GetBool("Explode"));
        Host.Run(0.1f);
        Assert.False(blasts[1].gameObject.activeSelf);
        // The first blast takes the player from 3 to 2. At the same time the canon fires a ball at
        // (6, 0), triggers Reload and hides the fuse.
        Assert.Equal(2, p.Health.Health);
        Assert.Equal(new Vector2(6, 0), All("Shot").Single().GetComponent<Rigidbody2D>().velocity);
        Assert.Contains("Reload", crew.triggers);
        Assert.False(fuse.activeSelf);
        Host.Run(0.3f);
        Assert.True(blasts[1].gameObject.activeSelf);
        // The second blast turns on later but leaves the player at 2.
        Assert.Equal(2, p.Health.Health);
        Assert.Single(All("Shot"));
        Host.Run(1f);
        // After the reload time of 1, the fuse is back. Damaging the canon then fires a second
        // shot.
        Assert.True(fuse.activeSelf);
        c.SendMessage("ApplyDamage", Vector3.zero);
        Assert.Equal(2, All("Shot").Length);
    }

    [Fact]
    public void Nachwachser_BreaksByHealthSteps_AndRegrows()
    {
        Scene.New();
        var go = O("Nachwachser", 0);
        var sr = go.Add<SpriteRenderer>();
        var col = go.Add<BoxCollider2D>();
        var s = Enumerable.Range(0, 5).Select(i => new Sprite("step" + i)).ToArray();
        go.Add<Nachwachser>(n => { n.Tot = s[0]; n.Viertel = s[1]; n.Halb = s[2]; n.DreiViertel = s[3]; n.Voll = s[4]; n.GhostColor = Color.blue; });
        go.On();
        Host.Step();
        go.SendMessage("ApplyDamage", new Vector3(0, 0, 1.9f));
        // A damage z of 1.9 shows the DreiViertel sprite, and a further 3 shows Tot with the
        // collider off.
        Assert.Same(s[3], sr.sprite);
        go.SendMessage("ApplyDamage", new Vector3(0, 0, 3));
        Assert.Same(s[0], sr.sprite);
        Assert.False(col.enabled);
        Host.Run(10.1f);
        // After 10.1 seconds it shows Voll in GhostColor, and the collider returns 0.5 seconds
        // later.
        Assert.Same(s[4], sr.sprite);
        Assert.Equal(Color.blue, sr.color);
        Host.Run(0.5f);
        Assert.True(col.enabled);
    }

    static ShootBullet Launcher(float x, float y)
    {
        var go = O("Launcher", x, y);
        go.Add<Animator>();
        go.Add<SpriteRenderer>();
        go.Add<ShootBullet>(b => { b.dontDisplayMusket = true; b.projectileType0 = Prefab("Ball"); });
        // The launcher is not activated, so callers call On once they have added their own
        // components.
        return go.GetComponent<ShootBullet>();
    }

    [Fact]
    public void Ship_FiresItsBackgroundCannonsInTurn()
    {
        Scene.New();
        var sound = Sound();
        var canons = new[] { Launcher(0, 10), Launcher(30, 10) }
            .Select(g => g.gameObject.Add<BackgroundCanon>(b => b.shootBullet = g)).ToArray();
        Animator first = canons[0].gameObject.On().GetComponent<Animator>(), second = canons[1].gameObject.On().GetComponent<Animator>();
        var ship = O("Schiff", 0);
        ship.Add<SchiffImHintergrund>(s => { s.minTime = s.maxTime = 1; s.backgroundCanons = canons; });
        ship.On();
        Host.Run(1.1f);
        // With minTime and maxTime at 1, nothing is fired by 1.1 seconds.
        Assert.Empty(All("Shot"));
        Host.Run(1f);
        Assert.Contains("ShootCanon", second.triggers);
        // The single shot comes from the second canon, at y = 10 and x within 10 of zero.
        var pos = All("Shot").Single().transform.position;
        Assert.Equal(10f, pos.y);
        Assert.InRange(pos.x, -10f, 10f);
        // first's triggers are cleared so the check that follows sees only the new shot.
        first.triggers.Clear();
        Host.Run(1f);
        Assert.Contains("ShootCanon", first.triggers);
        // Three clips have played by this point.
        Assert.Equal(3, sound.played.Count);
    }

    [Fact]
    public void ProjectileFromTop_AndChainExplosion()
    {
        Scene.New();
        var sky = Launcher(0, 8).gameObject;
        sky.Add<ProjectileFromTop>();
        sky.On();
        var chain = O("Chain", 2, 3);
        var audio = chain.Add<AudioSource>();
        chain.Add<Animator>();
        chain.Add<ChainExplosion>(c => { c.Time = 0.5f; c.XPos = 0.5f; c.Explosions = 3; });
        chain.On();
        Host.Step();
        // The sky launcher fires one shot straight down at (0, -1).
        Assert.Equal(new Vector2(0, -1), All("Shot").Single().GetComponent<Rigidbody2D>().velocity);
        Host.Run(0.5f);
        Assert.Equal(2.5f, chain.transform.position.x);
        Host.Run(0.5f);
        // Each 0.5-second step moves the chain 0.5 in x, from 2 to 2.5 to 3, with one clip per
        // explosion.
        Assert.Equal(3f, chain.transform.position.x);
        Assert.Equal(3, audio.played.Count);
        Host.Run(0.5f);
        Assert.False(chain.activeSelf);
        // After its 3 explosions the chain turns itself off and plays nothing more.
        Assert.Equal(3, audio.played.Count);
    }

    [Fact]
    public void Job21_Spawning()
    {
        Scene.New();
        var p = Level();
        var sound = Sound();
        var ghoul = Prefab("Ghoul", "Enemy");
        ghoul.gameObject.Add<LivingThing>(l => l.Health = 1);
        var spawner = Spawner(10, ghoul, 2, s => { s.infiniteSpawning = true; s.myOptions = EnemySpawn.Options.Spawnpoints; s.spawnPoints = new[] { Point(8, 1), Point(12, 1) }; s.spawnTrigger = Trigger(10); });
        var sign = spawner.GetComponent<SpriteRenderer>();
        Host.Run(1f);
        // With the player at 0, outside the trigger at x = 10, nothing spawns and no clip plays.
        Assert.Empty(sound.played);
        p.Character.transform.position = new Vector3(10, 1, 0);
        Host.Run(0.1f);
        Assert.True(sign.enabled);
        // Entering the trigger turns on the spawner's sign and plays the spawn clip once.
        Assert.Single(sound.played);
        Host.Run(5f);
        Assert.Equal(new[] { 8f, 12f }, Xs("Enemy"));
        GameObject dead = All("Enemy")[0];
        dead.SendMessage("ApplyDamage", new Vector3(0, 0, 1));
        Host.Run(3f);
        // After one enemy is killed, infiniteSpawning replaces it within 3 seconds, keeping 2
        // alive.
        Assert.True(!dead && All("Enemy").Length == 2);
    }

    [Fact]
    public void TriggerEnemyActivator_WakesHiddenEnemiesOnce()
    {
        Scene.New();
        Level();
        var sound = Sound();
        var puff = Host.Prefab("Puff");
        puff.tag = "Effect";
        var hidden = new[] { O("Ghost", 3, 1), O("Ghost", 6, 1) };
        var a = O("Activator", 0);
        var activator = a.Add<TriggerEnemyActivator>(t => { t.allEnemies = hidden; t.EffectOfSpawn = puff; });
        a.On();
        // The trigger at 0 covers the player, so it hands off to the activator at once.
        var first = Trigger(0, activator);
        Host.Run(0.1f);
        Assert.All(hidden, h => Assert.True(h.activeSelf));
        Assert.Equal(new[] { 3f, 6f }, Xs("Effect"));
        Assert.Single(sound.played);
        // Both ghosts are woken, each with a puff at its x, one clip plays and the trigger is
        // destroyed.
        Assert.True(first == null);
    }
}
