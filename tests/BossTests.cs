using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class BossTests
{
    /// <summary>
    /// Builds the name plate tagged BossName, whose text the boss sets (checked in
    /// Job22_BossFight), and a health bar with Width 10, the figure from which the bar's scale and
    /// position are worked out.
    /// </summary>
    static BossHealthBar Bar()
    {
        var plate = Scene.Obj("BossName", Vector3.zero, null, "BossName");
        plate.Add<TextMeshPro>();
        plate.On();
        var bar = Scene.Obj("BossHealthBar", Vector3.zero);
        bar.Add<SpriteRenderer>();
        bar.Add<BossHealthBar>(b => b.Width = 10);
        return bar.On().GetComponent<BossHealthBar>();
    }

    static GameObject Boss(string name, int health, System.Action<GameObject> add)
    {
        var boss = Scene.Obj(name, new Vector3(2, 1, 0), null, "Enemy", Scene.EnemyLayer);
        boss.Add<SpriteRenderer>();
        boss.Add<Animator>();
        boss.Add<BoxCollider2D>(c => c.size = new Vector2(2, 3));
        add(boss);
        boss.Add<Boss_RootManger>(r => { r.NameOfBoss = name; r.Health = health; });
        return boss.On();
    }

    static void Shoot(GameObject boss, int count, int damage = 3)
    {
        var bullet = Scene.BulletPrefab("Bullet", damage);
        // The bullets are placed at the boss's position so that they lie inside its 2 by 3
        // collider, and the single step lets all of them hit together.
        for (int i = 0; i < count; i++) Object.Instantiate(bullet, boss.transform.position, Quaternion.identity);
        Host.Step();
    }

    [Fact]
    public void Job22_BossFight()
    {
        Scene.New();
        Host.AddScene("Village", () => Scene.MainCamera(Vector3.zero));
        var p = Scene.Level(new Vector3(0, 1, 0)).P1;
        var bar = Bar();
        var link = ScriptableObject.CreateInstance<LevelLink>();
        link.NextLevelName = "Village";
        link.stageEnter = LevelLink.StageEnter.Extra;
        GameObject arm = null;
        var boss = Boss("Tilly", 10, b =>
        {
            arm = Scene.Obj("Arm", Vector3.zero, b.transform);
            b.Add<LoadLevelAutomaticByTimer>(l => { l.levelLink = link; l.secondsToChange = 1; });
            b.Add<Boss_ApplyDamage>(d => { d.animator = b.GetComponent<Animator>(); d.SetInactiveWhenDead = new[] { arm }; });
        });
        boss.GetComponent<Boss_RootManger>().playerHealthManager = p.Health;
        // One step starts the scripts, after which the name plate shows the boss's name.
        Host.Step();
        Assert.Equal("Tilly", GameObject.FindGameObjectWithTag("BossName").GetComponent<TextMeshPro>().text);
        Shoot(boss, 2);
        // Two shots of 3 from 10 leave 4. The bar scales to 4 / 10 = 0.4 of its width and moves
        // left by (10 - 4) / 2 = 3, so its left edge stays at -5.
        Assert.Equal(4, bar.HP);
        Assert.Equal(0.4f, bar.transform.localScale.x, 4);
        Assert.Equal(-3f, bar.transform.localPosition.x, 4);
        Shoot(boss, 2);
        // Two more shots reach 4 - 6 = -2, so the bar's HP is not clamped at zero. The boss dies,
        // which sets the Die trigger and switches off the arm listed in SetInactiveWhenDead.
        Assert.Equal(-2, bar.HP);
        Assert.Contains("Die", boss.GetComponent<Animator>().triggers);
        Assert.False(arm.activeSelf);
        p.Character.GetComponent<Player_Movement>().ApplyDamage(2);
        Assert.Equal(3, p.Health.Health);
        // Running 1.1 seconds passes the one-second timer, so the level link loads Village, and
        // the Extra stage entry is stored as EntryPoint 2 in the TemporaryData asset.
        Host.Run(1.1f);
        Assert.Equal("Village", SceneManager.GetActiveScene().name);
        Assert.Equal(2, Resources.Load<TemporaryData>("ScriptableObjects/TemporaryData").EntryPoint);
    }

    [Fact]
    public void Boss_SpawnsSoldiersByHealthPercentage()
    {
        Scene.New();
        EnemyAiTests.Sound();
        Bar();
        Boss_SpawnEnemies troops = null;
        var boss = Boss("Lord", 10, b => troops = b.Add<Boss_SpawnEnemies>());
        var manager = boss.GetComponent<Boss_RootManger>();
        troops.boss_RootManager = manager;
        // Spawners for 100, 50 and 30 percent of boss health place their soldiers at x = 0, 5 and
        // 10.
        troops.spawner = new[] { 100, 50, 30 }.Select((pct, i) => new EnemySpawnBasedOnBossHealth
        {
            PercentageOfBossHealth = pct,
            enemySpawn = EnemyAiTests.Spawner(i * 5, EnemyAiTests.Prefab("Soldier", "Soldier"), 2, s => s.HaveAMaster = true),
        }).ToArray();
        Host.Step();
        troops.CreateEnemySoldier();
        Host.Run(2.1f);
        // At full health, 10 of 10 is 100 percent, so only the first spawner fires.
        Assert.Equal(new[] { 0f }, Soldiers());
        manager.SetHealth(4);
        troops.CreateEnemySoldier();
        Host.Run(2.1f);
        // At 4 of 10, or 40 percent, the 100 and 50 percent spawners fire, adding soldiers at 0
        // and 5 to the one already at 0; 30 percent is not yet reached.
        Assert.Equal(new[] { 0f, 0f, 5f }, Soldiers());
        troops.KillAllSlaves();
        Assert.Empty(Soldiers());
    }

    static float[] Soldiers() => GameObject.FindGameObjectsWithTag("Soldier").Select(e => e.transform.position.x).OrderBy(x => x).ToArray();

    [Fact]
    public void Boss_ShootsAtAim_SendsGhosts_RollsNumbers_PlaysSounds()
    {
        Scene.New();
        var boss = Scene.Obj("Boss", Vector3.right);
        var anim = boss.Add<Animator>();
        var audio = boss.Add<AudioSource>();
        boss.Add<SpriteRenderer>();
        var gun = boss.Add<ShootBullet>(g => g.dontDisplayMusket = true);
        var shoot = boss.Add<Boss_Shoot>(s =>
        {
            s.projectile = EnemyAiTests.Prefab("Shot"); s.PositionForShooting = boss.transform; s.speed = 5;
            s.AimFor = Scene.Obj("Aim", new Vector3(4, 4, 0)).On().transform;
        });
        var ghosts = boss.Add<Boss_SpawnGhosts>(g => { g.shootBullet = gun; g.Ghost = EnemyAiTests.Prefab("Ghost"); g.SpawnDirection = new Vector3(-1, 0.5f, 0); });
        var roar = new AudioClip("roar");
        var sounds = boss.Add<Boss_SoundContainer>(s => { s.TheOneAudioSourceOnBoss = audio; s.Clips = new[] { null, roar }; });
        boss.Add<Boss_RandomNumber>(r => { r.min = 1; r.max = 3; });
        boss.On();
        // Select is lazy, so the 30 steps run only when Distinct enumerates it inside the
        // assertion. The rolls must cover both ends of the range from min 1 to max 3.
        var numbers = Enumerable.Range(0, 30).Select(i => { Host.Step(); return anim.GetInteger("RandomNumber"); });
        Assert.Equal(new[] { 1, 2, 3 }, numbers.Distinct().OrderBy(n => n));
        shoot.Shoot();
        ghosts.SpawnOneGhost();
        var v = GameObject.Find("Shot(Clone)").GetComponent<Rigidbody2D>().velocity;
        // From (1, 0) to the aim at (4, 4) is (3, 4), of length 5, so at speed 5 the shot's
        // velocity is (3, 4).
        Assert.Equal(3f, v.x, 4);
        Assert.Equal(4f, v.y, 4);
        // The ghost's velocity is SpawnDirection (-1, 0.5) doubled.
        Assert.Equal(new Vector2(-2, 1), GameObject.Find("Ghost(Clone)").GetComponent<Rigidbody2D>().velocity);
        sounds.PlaySounds(0);
        sounds.PlaySounds(1);
        // Clip 0 is null, so only the roar from PlaySounds(1) is recorded.
        Assert.Equal(new[] { roar }, audio.played);
    }

    /// <summary>
    /// Reads the boss's States value by name for the state assertions below.
    /// </summary>
    static int State(object boss) => Scene.Get<int>(boss, "States");

    [Fact]
    public void Job23_BossStateLoops()
    {
        Scene.New();
        var cam = Scene.MainCamera(new Vector3(0, 0, -10));
        var blast = Scene.Obj("Blast", Vector3.zero).On();
        var t = Scene.Obj("Tilly", new Vector3(2, 0, 0)).Add<Boss_Tilly>(b => b.DeathExplosion = blast);
        t.gameObject.Add<SpriteRenderer>();
        var anim = t.gameObject.Add<Animator>();
        t.gameObject.On();
        Assert.False(blast.activeSelf);
        // With the camera near the boss at x 2, it stays in state 0 through 2.9 seconds. Moving
        // the camera to x 100 brings state 1 within 3 seconds.
        Host.Run(2.9f);
        Assert.Equal(0, State(t));
        cam.transform.position = new Vector3(100, 0, -10);
        Host.Run(3f);
        Assert.Equal(1, State(t));
        cam.transform.position = new Vector3(0, 0, -10);
        // Back in view, state 1 holds through 1.7 seconds and turns to 2 by 1.9 seconds, setting
        // Reload. After 3 more seconds it is back at 0.
        Host.Run(1.7f);
        Assert.Equal(1, State(t));
        Host.Run(0.2f);
        Assert.Equal(2, State(t));
        Assert.Contains("Reload", anim.triggers);
        Host.Run(3f);
        Assert.Equal(0, State(t));
    }

    [Fact]
    public void BossTree_TakesHits_AndPlaysItsDeathSequence()
    {
        Scene.New();
        Scene.MainCamera(new Vector3(0, 0, -10));
        var bar = Bar();
        var blast = Scene.Obj("Blast", Vector3.zero).On();
        ParticleSystem blood = null;
        var tree = Boss("Tree", 2, b =>
        {
            blood = b.Add<ParticleSystem>();
            b.Add<Boss_Tree>(t => { t.Health = 2; t.particelBlood = blood; t.DeathExplosion = blast; });
        });
        Host.Step();
        // The bullets carry damage 3, yet each hit takes one point off the tree's health of 2, so
        // the bar reads 1 and then 0.
        Shoot(tree, 1);
        Assert.Equal(1, bar.HP);
        Assert.True(blood.isPlaying);
        Shoot(tree, 1);
        Assert.Equal(0, bar.HP);
        Assert.False(blast.activeSelf);
        // The explosion is off at death, on by 0.3 seconds within -3 to 2 of the tree's x, and off
        // again by 2.6 seconds. No Reload follows in the next 5 seconds.
        Host.Run(0.3f);
        Assert.True(blast.activeSelf);
        Assert.InRange(blast.transform.position.x - tree.transform.position.x, -3f, 2f);
        Host.Run(2.3f);
        Assert.False(blast.activeSelf);
        Host.Run(5f);
        Assert.DoesNotContain("Reload", tree.GetComponent<Animator>().triggers);
    }
}
