/*
 * Checks the in-game pause menu and versus mode: pausing freezes Time.timeScale, restart reloads
 * the level, and map loading resets the time scale. Versus builds two players, a zombie prefab and
 * a VSModeManager wired to texts, menus and spawn points, and each test then drives lives,
 * respawns, victory and the zombie pool through it. The fields hold the current versus setup, so
 * every versus test starts with Versus, which rebuilds the scene from scratch.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets._2D;
using Xunit;

public class PauseAndVersusTests
{
    static string Active => SceneManager.GetActiveScene().name;

    /// <summary>
    /// Holds a button for one step and releases it for the next, so code that waits for a press
    /// edge sees exactly one press.
    /// </summary>
    static void Press(string button)
    {
        Input.SetButton(button, true);
        Host.Step();
        Input.SetButton(button, false);
        Host.Step();
    }

    [Fact]
    public void Job29_Pause()
    {
        Scene.New();
        int loads = 0;
        GameObject menu = null;
        IngameMenu Menu() => menu.GetComponent<IngameMenu>();
        Host.AddScene("Level_1", () =>
        {
            // Counts builder runs, so a restart shows up as a second load.
            loads++;
            Scene.Level(new Vector3(0, 1, 0), false);
            Scene.Obj("Pause", Vector3.zero).Add<IngameMenuAppear>().gameObject.On();
            menu = Scene.Obj("IngameMenu", Vector3.zero, null, "IngameMenu");
            menu.Add<IngameMenu>(m => m.IngameMenuObj = menu);
            menu.On();
        });
        Host.AddScene("Map_Screen", () => { });
        Host.LoadScene("Level_1");
        Host.Step();
        Assert.False(menu.activeSelf);
        Press("Menu");
        // Opening the menu pauses by setting timeScale to 0, and the following second of
        // simulation leaves Time.time unchanged.
        Assert.Equal((true, 0f), (menu.activeSelf, Time.timeScale));
        float t = Time.time;
        Host.Run(1);
        Assert.Equal(t, Time.time);

        Menu().PlayGame();
        Assert.Equal((false, 1f), (menu.activeSelf, Time.timeScale));
        Host.Run(0.1f);
        Assert.True(Time.time > t);

        Press("Menu");
        // RestartScene is called while paused; after the reload the builder has replaced menu,
        // which starts hidden with timeScale back at 1.
        Menu().RestartScene();
        Host.Run(0.04f);
        Assert.Equal(("Level_1", 2, false, 1f), (Active, loads, menu.activeSelf, Time.timeScale));
        Press("Menu");
        Assert.True(menu.activeSelf);
        // LoadMap is called while paused and must also restore timeScale 1.
        Menu().LoadMap();
        Host.Step();
        Assert.Equal(("Map_Screen", 1f), (Active, Time.timeScale));
    }

    VSModeManager vs;
    Player p1, p2;
    MessageOnScreen msg;
    TextMeshProUGUI[] texts = new TextMeshProUGUI[5];
    GameObject[] menus = new GameObject[4];
    /// <summary>
    /// Reads the manager's private zombie pool by field name.
    /// </summary>
    Enemy_Zombie[] Zombies => Scene.Get<Enemy_Zombie[]>(vs, "zombies");

    void Versus(int pool)
    {
        Scene.New();
        Level lv = Scene.Level(new Vector3(-5, 1, 0), false);
        (msg, p1) = (lv.Message, lv.P1);
        // Player 2 uses its own input prefix, so Player2_ axes and buttons steer it apart from
        // player 1.
        p2 = Scene.BuildPlayer("Player_2", new Vector3(5, 1, 0), "Player2_");
        GameObject z = Host.Prefab("Zombie");
        Scene.Obj("GroundCheck", Vector3.down, z.transform);
        // Sensor child sits 0.6 in front of the zombie body as a trigger, which the wall-turn test
        // relies on.
        GameObject sensor = Scene.Obj("Sensor", new Vector3(0.6f, 0, 0), z.transform);
        sensor.Add<BoxCollider2D>(c => { c.size = new Vector2(0.3f, 0.5f); c.isTrigger = true; });
        sensor.Add<SensorBox>();
        z.Add<BoxCollider2D>(c => c.size = new Vector2(0.5f, 2));
        Rigidbody2D body = z.Add<Rigidbody2D>();
        z.Add<PlatformerCharacter2D>();
        z.Add<Enemy_Zombie>(e => e.speed = 0.5f);

        GameObject ui = Scene.Obj("VS", Vector3.zero);
        for (int i = 0; i < 5; i++) texts[i] = Scene.Obj("Text", Vector3.zero, ui.transform).Add<TextMeshProUGUI>();
        Image Img(int i) => (menus[i] = Scene.Obj("Menu", Vector3.zero, ui.transform)).Add<Image>();
        Transform Pos(float x) => Scene.Obj("Pos", new Vector3(x, 1, 0), ui.transform).transform;
        vs = ui.Add<VSModeManager>(m =>
        {
            m.messageOnScreen = msg;
            (m.Lives_P1, m.HP_P1, m.AMMO_P1, m.BOMBS_P1, m.Lives_P2, m.HP_P2, m.AMMO_P2, m.BOMBS_P2) = (texts[0], texts[1], texts[2], texts[3], texts[4], texts[4], texts[4], texts[4]);
            (m.SetUpMenu, m.OptionsMenu, m.VictoryScreen_P1, m.VictoryScreen_P2) = (Img(0), Img(1), Img(2), Img(3));
            (m.StartPosP1, m.StartPosP2, m.ZombieSpawn) = (Pos(-5), Pos(5), Pos(0));
            (m.healthManagerP1, m.healthManagerP2, m.bulletManagerP1, m.bulletManagerP2) = (p1.Health, p2.Health, p1.Ammo, p2.Ammo);
            (m.zombiePrefab, m.Zombies_NR, m.PowerUp_Ammo) = (body, pool, Host.Prefab("AmmoDrop"));
            m.EnemyHealthSlider = ui.Add<Slider>(s => s.value = 4);
        });
        ui.On();
        Host.Step();
    }

    static void Kill(Player p)
    {
        // The damage amount travels in the z component; 9 is enough to kill a player with 2
        // health.
        p.Health.ApplyDamage(new Vector3(0, 0, 9));
        Host.Step();
    }

    /// <summary>
    /// Velocity signed by facing, so a positive result means the zombie moves forward whichever way
    /// it looks.
    /// </summary>
    static float Vx(Enemy_Zombie z) => z.GetComponent<Rigidbody2D>().velocity.x * (z.GetComponent<PlatformerCharacter2D>().M_FacingRight() ? 1 : -1);

    [Fact]
    public void Job30_VersusMode()
    {
        Versus(2);
        // Before StartBattle both players and the first zombie are inactive and only the setup
        // menu shows.
        Assert.False(p1.Character.activeSelf || p2.Character.activeSelf || Zombies[0].gameObject.activeSelf);
        Assert.True(menus[0].activeSelf);

        p1.Character.transform.position = new Vector3(-20, 1, 0);
        vs.StartBattle();
        // StartBattle moves player 1 back to its start position even from x=-20 and shows Fight!.
        Assert.Equal(("Fight!", new Vector3(-5, 1, 0)), (msg.textObj.text, p1.Character.transform.position));
        Host.Run(0.04f);
        Assert.False(menus[0].activeSelf);
        // Player 1 starts with 3 lives, 2 health, 5 bullets and 0 bombs.
        Assert.Equal(("3", "2", "5", "0"), (texts[0].text, texts[1].text, texts[2].text, texts[3].text));
        Enemy_Zombie zombie = Zombies[0];
        Assert.True(zombie.gameObject.activeSelf && !Zombies[1].gameObject.activeSelf);
        Assert.Equal((2, 5f), (zombie.Health, Vx(zombie)));

        zombie.transform.position = new Vector3(2, 1, 0);
        zombie.gameObject.SendMessage("ApplyDamage", new Vector3(0, 0, 2));
        Host.Step();
        // A killed zombie is deactivated and drops an ammo pickup where it died.
        Assert.Equal((false, new Vector3(2, 1, 0)), (zombie.gameObject.activeSelf, GameObject.Find("AmmoDrop(Clone)").transform.position));

        p1.Character.transform.position = new Vector3(-20, 1, 0);
        Kill(p1);
        Assert.Equal(("Player 1 killed", false), (msg.textObj.text, p1.Character.activeSelf));
        Host.Step();
        // The life counter drops to 2 one step after the death message.
        Assert.Equal("2", texts[0].text);
        p1.Ammo.normalBullets = 0;
        // Ammo is emptied first, so the respawn on jump is seen to refill bullets to 5 and health
        // to 2 at the start position.
        Press("Player1_Jump");
        Assert.Equal((true, new Vector3(-5, 1, 0)), (p1.Character.activeSelf, p1.Character.transform.position));
        Assert.Equal((2, 5, false, 2), (p1.Health.Health, p1.Ammo.normalBullets, p1.Health.isDead, vs.LivesP1));
        Object.Instantiate(p2.BulletPrefab, new Vector3(-4.8f, 1, 0), Quaternion.identity);
        Host.Step();
        // A player-2 bullet just ahead of player 1 takes one health and pushes player 1 left.
        Assert.True(p1.Health.Health == 1 && p1.Body.velocity.x < 0);
    }

    [Fact]
    public void Versus_ThirdDeathGivesVictory_NoRespawnWithoutLives_BackToSetup()
    {
        Versus(1);
        vs.StartBattle();
        Host.Step();
        // Each round kills player 2 and presses jump to respawn; the third jump finds no lives
        // left and does not respawn.
        for (int i = 0; i < 3; i++)
        {
            Kill(p2);
            Press("Player2_Jump");
        }
        Assert.Equal((0, false, "Player 2 killed"), (vs.LivesP2, p2.Character.activeSelf, msg.textObj.text));
        // Player 1's victory screen shows, not player 2's.
        Assert.True(menus[2].activeSelf && !menus[3].activeSelf);
        // After about five seconds the manager hides the victory screen and player 1 and returns
        // to setup.
        Host.Run(5.1f);
        Assert.False(p1.Character.activeSelf || menus[2].activeSelf);
        Assert.True(menus[0].activeSelf);
    }

    [Fact]
    public void Versus_ZombiePoolSpawnsEveryFourSeconds_ReusesDeadOnes_ZombieTurnsAtWall()
    {
        Versus(2);
        vs.StartBattle();
        Host.Step();
        Enemy_Zombie a = Zombies[0], b = Zombies[1];
        // Spawns come every four seconds: at 3.9 s the second zombie is still pooled, by 8.1 s
        // both are active.
        Host.Run(3.9f);
        Assert.False(b.gameObject.activeSelf);
        Host.Run(4.2f);
        Assert.True(a.gameObject.activeSelf && b.gameObject.activeSelf);

        a.transform.position = new Vector3(3, 1, 0);
        a.ApplyDamage(new Vector3(0, 0, 5));
        Host.Step();
        Assert.False(a.gameObject.activeSelf);
        Host.Run(4);
        // A dead zombie is reused four seconds later at the spawn point with health reset to 2.
        Assert.Equal((true, new Vector3(0, 1, 0), 2), (a.gameObject.activeSelf, a.transform.position, a.Health));

        // The other zombie is moved far off so only a meets the wall.
        b.transform.position = new Vector3(30, 1, 0);
        bool right = a.GetComponent<PlatformerCharacter2D>().M_FacingRight();
        // The wall is placed 0.7 ahead of a's facing side, within reach of its 0.6-offset sensor.
        Scene.Block("Wall", new Vector3(right ? 0.7f : -0.7f, 1, 0), new Vector2(0.2f, 0.4f));
        // Run with 0.01 s steps so the short turn happens within the 0.04 s window.
        Host.Run(0.04f, 0.01f);
        Assert.NotEqual(right, a.GetComponent<PlatformerCharacter2D>().M_FacingRight());
        Assert.Equal(5f, Vx(a));
    }
}
