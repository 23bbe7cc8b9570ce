/*
 * Builds enemy soldiers in a fresh level and steps simulated time to check musketeer and pikeman
 * behaviour: aiming, firing, reloading, taking damage, dying, reviving, squad position swaps and
 * the Aggro and Trombon AI modes. Soldier assembles the body parts both enemy kinds share.
 * Musketeer and Pikeman add their own script, wire its fields to those parts, and only then
 * activate the object. Each test calls NewLevel first, so a player exists before any enemy looks
 * for one. Timing checks use Host.Run and Host.Step, and the Until and Walk loops are capped so a
 * behaviour that never happens ends the loop instead of hanging.
 */
using UnityEngine;
using UnityStandardAssets._2D;
using Xunit;

public class EnemyTests
{
    /// <summary>
    /// Resets the scene before building the level so objects from an earlier test cannot leak in.
    /// The default y of 1 matches the height at which Musketeer and Pikeman place their soldiers.
    /// </summary>
    internal static Level NewLevel(float y = 1)
    {
        Scene.New();
        return Scene.Level(new Vector3(0, y, 0));
    }

    // The parts an enemy prefab holds and its scripts look up.
    internal static GameObject Soldier(string name, Vector3 pos)
    {
        // The root gets the Enemy tag and Scene.EnemyLayer. The revival test expects tag Flesh and
        // layer 21 while the body lies dead, and tag Enemy and layer 9 once it is back up.
        GameObject s = Scene.Obj(name, pos, null, "Enemy", Scene.EnemyLayer);
        Scene.Obj("GroundCheck", Vector3.down, s.transform);
        // Attacks reads this child's activeSelf, and the death tests expect it to be switched off.
        Scene.Obj("AttackOnContact", Vector3.zero, s.transform);
        s.Add<Rigidbody2D>(); s.Add<SpriteRenderer>(); s.Add<Animator>(); s.Add<ParticleSystem>();
        // The ScoreValue of 10 is the score a kill adds; the revival test checks that the total
        // stays at 10 after the second death.
        s.Add<PlatformerCharacter2D>(); s.Add<Enemy_FindPlayer>(); s.Add<Flesh>(f => f.ScoreValue = 10);
        var a = s.Add<AudioSource>();
        // The Scream component gets a single clip and the same AudioSource the test later
        // inspects, so Job11 can assert that exactly one sound played on death.
        s.Add<Scream>(c => { c.screams = new[] { new AudioClip("Scream") }; c.audioSource = a; });
        return s;
    }

    internal static Enemy_Musketeer Musketeer(string name, float x, string ai = "")
    {
        GameObject m = Soldier(name, new Vector3(x, 1, 0));
        GameObject gun = Scene.Obj("Gun", new Vector3(0.5f, 0.5f, 0), m.transform);
        gun.Add<SpriteRenderer>();
        gun.Add<RotateToPosition>();
        Rigidbody2D b = Scene.BulletPrefab();
        var e = m.Add<Enemy_Musketeer>(e =>
        {
            // With Health 2, one hit leaves 1 and a second kills. The musketeer at x 4 is well
            // inside the activation distance of 10 from the player near x 0. The test timeline
            // fits AimTime 0.5 and ReloadTime 1: Aim by 1.6 s, a shot by 2.4 s, Reload by 2.8 s.
            e.AI = ai; e.Health = 2; e.DistanceToPlayerForActivation = 10; e.AimTime = 0.5f; e.ReloadTime = 1;
            e.particelBlood = m.GetComponent<ParticleSystem>();
            e.findPlayer = m.GetComponent<Enemy_FindPlayer>();
            // With InfiniteAmmo set, the musketeer keeps firing across long tests. bulletSpeed 10
            // is why Job11 expects a shot moving left faster than 9.
            e.Gun = gun.Add<ShootBullet>(s => { s.Bulletspawn = gun.transform; s.InfiniteAmmo = true; s.guns = new[] { new Gun { ProjectileOfGun = b, bulletSpeed = 10 } }; });
            // These are the standing hit-box values. The revival test checks that death changes
            // them to a 1 by 0.5 box at offset (0, -0.75), and that revival restores them.
            e.HitBox = m.Add<BoxCollider2D>(c => { c.size = new Vector2(0.5f, 1); c.offset = new Vector2(0, 0.25f); });
        });
        // The object is activated only after every field has been assigned in the Add callback.
        m.On();
        return e;
    }

    static Enemy_Pikinier Pikeman(float x, string ai = "")
    {
        GameObject p = Soldier("Pikeman", new Vector3(x, 1, 0));
        var e = p.Add<Enemy_Pikinier>(e =>
        {
            // PikeDownTime 1 fits Job13, which expects PikeUp within 2.6 s and then PikeDown again
            // within 0.6 s.
            e.AI = ai; e.Health = 2; e.PikeDownTime = 1; e.animator = p.GetComponent<Animator>();
            e.particelBlood = p.GetComponent<ParticleSystem>(); e.findPlayer = p.GetComponent<Enemy_FindPlayer>(); e.flesh = p.GetComponent<Flesh>();
        });
        p.On();
        return e;
    }

    /// <summary>
    /// Finds objects by the Bullet tag, so the count includes every live bullet, both fired shots
    /// and those spawned by Hit.
    /// </summary>
    internal static GameObject[] Shots() => GameObject.FindGameObjectsWithTag("Bullet");
    /// <summary>
    /// Simulates being shot by dropping a bullet at a point. Damage then comes from the bullet's
    /// own collision during the next steps, not from a direct call.
    /// </summary>
    internal static void Hit(Vector3 at) => Object.Instantiate(Scene.BulletPrefab(), at, Quaternion.identity);
    internal static Animator Anim(Component c) => c.GetComponent<Animator>();
    internal static Vector2 Velocity(Component c) => c.GetComponent<Rigidbody2D>().velocity;
    /// <summary>
    /// transform.Find returns null for a missing child, so this throws if a soldier lacks an
    /// AttackOnContact child.
    /// </summary>
    static bool Attacks(Component c) => c.transform.Find("AttackOnContact").gameObject.activeSelf;

    /// <summary>
    /// Creates a trigger box as a child at a local offset, to be assigned as sensorBox by the
    /// Trombon and Aggro tests. An x of 0.6 or 0.8 puts it in front of the body.
    /// </summary>
    internal static SensorBox Sensor(Component parent, float x, float y, Vector2 size)
    {
        GameObject s = Scene.Obj("Sensor", new Vector3(x, y, 0), parent.transform);
        s.Add<BoxCollider2D>(c => { c.isTrigger = true; c.size = size; });
        return s.Add<SensorBox>();
    }

    /// <summary>
    /// Checks done before every step and stops at the first true result, or after about seconds /
    /// 0.02 steps. For example, 4 seconds allows at most 200 steps. The final call to done is
    /// returned so the caller can assert on it.
    /// </summary>
    internal static bool Until(System.Func<bool> done, float seconds)
    {
        for (float t = 0; t < seconds && !done(); t += 0.02f) Host.Step();
        return done();
    }

    // Stands for the engine's motion: the shots have flown off, the musketeer steps until it halts.
    static void Walk(Enemy_Musketeer m, float dx)
    {
        foreach (GameObject s in Shots()) Object.Destroy(s);
        // Moves 0.1 per step while the Move flag stays set. The 100-step cap limits travel to 10
        // units if the musketeer never halts.
        for (int i = 0; i < 100 && Anim(m).GetBool("Move"); i++)
        {
            m.transform.position += new Vector3(dx, 0, 0);
            Host.Step();
        }
    }

    [Fact]
    public void Job11_Musketeer()
    {
        NewLevel();
        var m = Musketeer("Musketeer", 4);
        Animator anim = Anim(m);
        // 1.6 s covers the activation delay plus the 0.5 s aim.
        Host.Run(1.6f);
        Assert.Contains("Aim", anim.triggers);
        Host.Run(0.8f);
        Assert.True(Velocity(Assert.Single(Shots()).transform).x < -9);
        Host.Run(0.4f);
        Assert.Contains("Reload", anim.triggers);

        // A bullet at the musketeer's own position hits it and takes Health from 2 to 1.
        Hit(m.transform.position);
        Host.Run(0.1f);
        Assert.Equal(1, m.Health);
        Assert.Contains("GetDamage", anim.triggers);
        m.ApplyDamage(new Vector3(3, 1, 1));
        Assert.True(anim.GetBool("Death"));
        Assert.False(Attacks(m));
        Assert.Single(m.GetComponent<AudioSource>().played);

        // The bullet is placed 0.75 below, at the lying body's hit-box offset. After one step the
        // corpse is destroyed, and Unity's overloaded == then makes m compare equal to null.
        Hit(m.transform.position + new Vector3(0, -0.75f, 0));
        Host.Step();
        Assert.True(m == null);
    }

    [Fact]
    public void Musketeer_BodyLiesDownRevivesAndScoresOnlyOnce()
    {
        Level level = NewLevel();
        var m = Musketeer("Musketeer", 4);
        Host.Step();
        m.ApplyDamage(new Vector3(3, 1, 2));
        Assert.Equal("Flesh", m.tag);
        Assert.Equal(21, m.gameObject.layer);
        Assert.Equal(new Vector2(1, 0.5f), m.HitBox.size);
        Assert.Equal(new Vector2(0, -0.75f), m.HitBox.offset);
        // The first death adds the Flesh ScoreValue of 10.
        Assert.Equal(10, level.Progress.GetScore());
        m.AwakeFromTheDead();
        Assert.Equal("Enemy", m.tag);
        Assert.Equal(9, m.gameObject.layer);
        Assert.Equal(new Vector2(0.5f, 1), m.HitBox.size);
        Assert.Equal(new Vector2(0, 0.25f), m.HitBox.offset);
        Assert.Equal("Aggro", m.AI);
        Assert.True(Attacks(m));
        m.ApplyDamage(new Vector3(3, 1, 1));
        Assert.True(Anim(m).GetBool("Death"));
        // Dying a second time after revival adds no score, but the combo still counts it and rises
        // to 2.
        Assert.Equal(10, level.Progress.GetScore());
        Assert.Equal(2, level.Progress.GetCombo());
    }

    [Fact]
    public void Musketeer_HoldsFireWhenThePlayerLeavesRange()
    {
        Level level = NewLevel();
        var m = Musketeer("Musketeer", 4);
        Host.Run(1.7f);
        // Moves the player to x -20, which is 24 units from the musketeer and beyond its
        // activation distance of 10, just after aiming has begun.
        level.P1.Character.transform.position = new Vector3(-20, 1, 0);
        Host.Run(1.5f);
        Assert.Empty(Shots());
        Assert.DoesNotContain("Reload", Anim(m).triggers);
    }

    [Fact]
    public void Musketeer_AggroAdvancesAndReturnsTrombonMarchesToAWall()
    {
        Level level = NewLevel();
        var a = Musketeer("Aggro", 4, "Aggro");
        var t = Musketeer("Trombon", 8, "Trombon");
        // The Trombon musketeer starts at x 8 with a sensor and must march left until it finds the
        // wall at x 6.
        t.sensorBox = Sensor(t, 0.6f, 0.5f, new Vector2(0.4f, 0.4f));
        Scene.Block("Wall", new Vector3(6, 1.5f, 0), new Vector2(0.4f, 3));
        Host.Step();
        Assert.Equal(-10, Velocity(t).x);
        Walk(t, -0.1f);
        // An untagged trigger is placed over the sensor, and WallDetected must stay true while it
        // overlaps.
        Scene.Zone("Leaf", t.sensorBox.transform.position, Vector2.one, "Untagged").On();
        Host.Run(0.04f);
        Assert.True(t.sensorBox.WallDetected);
        Assert.InRange(t.transform.position.x, 6.9f, 7.1f);

        // The Aggro musketeer first advances left at speed 10 toward the player, halts between x
        // 1.9 and 3.7, then walks right again and stops near its start at x 4.
        Assert.True(Until(() => Anim(a).GetBool("Move"), 4));
        Assert.Equal(-10, Velocity(a).x);
        Walk(a, -0.1f);
        Assert.InRange(a.transform.position.x, 1.9f, 3.7f);
        Assert.True(Until(() => Anim(a).GetBool("Move"), 4));
        Assert.Equal(10, Velocity(a).x);
        Assert.True(a.GetComponent<PlatformerCharacter2D>().M_FacingRight());
        Walk(a, 0.1f);
        Assert.InRange(a.transform.position.x, 3.8f, 4.2f);
        a.sensorBox = Sensor(a, 0.6f, 0.5f, new Vector2(0.4f, 0.4f));
        Assert.True(Until(() => Anim(a).GetBool("Move"), 4));
        // The player is put 0.8 to the left of the Aggro musketeer; its sensor must report the
        // player and stop it moving.
        level.P1.Character.transform.position = a.transform.position + new Vector3(-0.8f, 0, 0);
        Host.Run(0.04f);
        Assert.True(a.sensorBox.PlayerDetected);
        Assert.False(Anim(a).GetBool("Move"));
    }

    [Fact]
    public void Job12_MusketeerSquadAndFollowers()
    {
        NewLevel();
        var m1 = Musketeer("M1", 5);
        var m2 = Musketeer("M2", 7);
        GameObject squad = Scene.Obj("Squad", new Vector3(6, 1, 0));
        // Left and Right are local offsets of ±1 from the squad at x 6, so they sit at x 5 and x
        // 7, where m1 and m2 start.
        squad.Add<MusketeerSquad>(s =>
        {
            s.TimeToChangePos = 3; s.Musketeer_1 = m1; s.Musketeer_2 = m2; s.findPlayer = squad.Add<Enemy_FindPlayer>();
            s.Pos_Left = Scene.Obj("Left", Vector3.left, squad.transform).transform;
            s.Pos_Right = Scene.Obj("Right", Vector3.right, squad.transform).transform;
        });
        squad.On();
        // After 1 s only m2 has fired, which shows that the squad lets one musketeer shoot at a
        // time.
        Host.Run(1);
        Assert.Single(Shots());
        Assert.Contains("Reload", Anim(m2).triggers);
        // After 3.1 s in total, past TimeToChangePos 3, the two swap places: m2 moves left at
        // speed 10 and m1 moves right.
        Host.Run(2.1f);
        Assert.Equal(-10, Velocity(m2).x);
        Assert.Equal(10, Velocity(m1).x);
        // The swap is finished by teleporting them, so the next volley comes from m1, now at x 7.
        m1.transform.position = new Vector3(7, 1, 0);
        m2.transform.position = new Vector3(5, 1, 0);
        Host.Run(2.5f);
        Assert.Equal(2, Shots().Length);
        Assert.Contains("Reload", Anim(m1).triggers);

        m1.ApplyDamage(new Vector3(6, 1, 5));
        // After m1 dies, a third shot must appear within 3 s, and by then m2 has lost one health.
        Assert.True(Until(() => Shots().Length == 3, 3));
        Assert.Equal(1, m2.Health);

        GameObject f = Scene.Obj("Follower", new Vector3(5, 9, 0));
        // A separate Musketeer follower targets m2; after 4 s it must be between 0.5 and about 2
        // units from m2.
        var follower = f.Add<Musketeer>(x => { x.Target = m2.transform; x.projectile = Scene.BulletPrefab(); });
        f.On();
        Host.Run(4);
        Assert.InRange(Vector3.Distance(f.transform.position, m2.transform.position), 0.5f, 2.01f);
        // ShootMusket fires the fourth shot, which must fly straight left at unit speed.
        follower.ShootMusket();
        Vector2 v = Velocity(Shots()[3].transform);
        Assert.Equal(-1, v.x, 3);
        Assert.Equal(0, v.y, 3);
    }

    [Fact]
    public void Job13_Pikeman()
    {
        NewLevel();
        var p = Pikeman(4);
        // A pikeman at x 30 never lowers its pike, while the one at x 4 does so within 1.6 s and
        // turns to face left toward the player.
        var far = Pikeman(30);
        var aggro = Pikeman(-3, "Aggro");
        aggro.sensorBox = Sensor(aggro, 0.8f, 0, new Vector2(0.5f, 0.5f));
        Animator anim = p.animator;
        Host.Run(1.6f);
        Assert.True(anim.GetBool("PikeDown"));
        Assert.False(p.GetComponent<PlatformerCharacter2D>().M_FacingRight());
        Assert.False(far.animator.GetBool("PikeDown"));
        Assert.Equal(10, Velocity(aggro).x);
        Assert.False(aggro.animator.GetBool("PikeDown"));
        // Moving the Aggro pikeman to x -1.2 puts its sensor centre at x -0.4, next to the player,
        // so the pike goes down on the next step.
        aggro.transform.position = new Vector3(-1.2f, 1, 0);
        Host.Step();
        Assert.True(aggro.animator.GetBool("PikeDown"));
        Assert.True(Until(() => anim.GetBool("PikeUp"), 2.6f));
        Assert.True(Until(() => anim.GetBool("PikeDown"), 0.6f));

        // The first call leaves Health at 1; the second triggers Die, disables the attack child,
        // and the object is gone after one more step.
        p.ApplyDamage(new Vector3(3, 1, 5));
        Assert.Equal(1, p.Health);
        p.ApplyDamage(new Vector3(3, 1, 1));
        Assert.Contains("Die", anim.triggers);
        Assert.False(Attacks(p));
        Host.Step();
        Assert.True(p == null);
    }
}
