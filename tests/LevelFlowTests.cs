/*
 * Registers scene builders with Host.AddScene, loads them, and steps time to check level changes,
 * carried-over progress, two-player joining and in-level triggers. The TemporaryData asset read
 * through T carries values between loads, such as entry point, health, bullets, score and lives.
 * Tests read it after a load to check what was carried over. Builders reassign lv and increment
 * loads, so after a reload lv always points at the newest level and loads counts how often it was
 * built. xUnit creates a new instance for each test, so these two fields start fresh every time.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandardAssets._2D;
using Xunit;

public class LevelFlowTests
{
    static TemporaryData T => Resources.Load<TemporaryData>("ScriptableObjects/TemporaryData");
    static string Active => SceneManager.GetActiveScene().name;
    static readonly Vector3 Start = new Vector3(0, 1, 0);

    Level lv;
    int loads;
    /// <summary>
    /// Reads the current lv on every access, so after a scene change it reports the new level's
    /// player.
    /// </summary>
    Vector3 P1 => lv.P1.Character.transform.position;

    /// <summary>
    /// Adds InitPlayerValues wired to player 1's health and ammo, which Job27 expects to take their
    /// values from T when Level_1 loads.
    /// </summary>
    static Level Lvl(bool progress = true)
    {
        Level l = Scene.Level(Start, progress);
        Scene.Obj("Init", Vector3.zero).Add<InitPlayerValues>(i => { i.healthManager = l.P1.Health; i.bulletManager = l.P1.Ammo; }).gameObject.On();
        return l;
    }

    /// <summary>
    /// Every link leads to Level_1, and only the entry side differs.
    /// </summary>
    static LevelLink Link(LevelLink.StageEnter enter)
    {
        LevelLink link = ScriptableObject.CreateInstance<LevelLink>();
        link.NextLevelName = "Level_1";
        link.stageEnter = enter;
        return link;
    }

    /// <summary>
    /// Teleports player 1 and then steps once so trigger zones can react to the new position.
    /// </summary>
    void MoveTo(float x)
    {
        lv.P1.Character.transform.position = new Vector3(x, 1, 0);
        Host.Step();
    }

    [Fact]
    public void Job26_WorldMapAndLevelChanges()
    {
        Scene.New();
        GameObject walker = null, screen = null;
        Animator fade = null;
        Host.AddScene("Map_Screen", () =>
        {
            // InitGame sets up 4 health and 5 bullets, which the test checks after the first step.
            Scene.Obj("Start", Vector3.zero).Add<InitGame>(g => { g.Health = 4; g.Bullets = 5; }).gameObject.On();
            lv = Lvl(false);
            GameObject blende = Scene.Obj("Blende", Vector3.zero);
            fade = blende.Add<Animator>();
            blende.Add<Blende>();
            blende.On();
            walker = Scene.Obj("MapPlayer", new Vector3(-5, 3, 0), null, "Player");
            walker.Add<Rigidbody2D>();
            walker.Add<BoxCollider2D>();
            walker.Add<Map_Movement>(m => m.speed = 5);
            walker.On();
            screen = Scene.Obj("Screen", Vector3.zero).On();
            Transform exit = Scene.Zone("Exit", new Vector3(5, 3, 0), Vector2.one, "Untagged")
                .Add<MapToLevel>(m => { m.ActivationScreen = screen; m.levelLink = Link(LevelLink.StageEnter.Extra); }).gameObject.On().transform;
            Scene.Zone("Portal", new Vector3(-3, 3, 0), Vector2.one, "Untagged").Add<MapPortal>(p =>
            {
                p.PlayerPos = walker.transform; p.CameraPos = lv.Camera.transform; p.NewCameraPos = new Vector3(60, 0, -10); p.LinkedPosition = exit;
            }).gameObject.On();
        });
        Host.AddScene("Level_1", () => lv = Lvl());
        Host.LoadScene("Map_Screen");
        Host.Step();
        Assert.Equal((4, 5), (lv.P1.Health.Health, lv.P1.Ammo.normalBullets));
        Assert.False(screen.activeSelf);
        Input.SetAxis("Horizontal", 1);
        Input.SetAxis("Vertical", 1);
        Host.Run(0.04f);
        // Both axes at 1 with speed 5 give a velocity of (5, 5).
        Assert.Equal(new Vector2(5, 5), walker.GetComponent<Rigidbody2D>().velocity);

        // Two damage is taken on the map and shows up as health 2 in Level_1, while the 5 bullets
        // carry over unchanged.
        lv.P1.Health.ApplyDamage(new Vector3(0, 0, 2));
        // Stepping onto the portal at x -3 moves the walker to the exit at x 5 and the camera to
        // the portal's new position.
        walker.transform.position = new Vector3(-3, 3, 0);
        Host.Step();
        Assert.Equal(new Vector3(5, 3, 0), walker.transform.position);
        Assert.Equal(new Vector3(60, 0, -10), lv.Camera.transform.position);
        Host.Run(0.04f);
        // Reaching the exit shows the activation screen, starts FadeOut and sets GodMode. The
        // scene then changes between 0.48 and 0.58 s later.
        Assert.Equal((true, true, true), (screen.activeSelf, fade.triggers.Contains("FadeOut"), Scene.Get<bool>(lv.P1.Health, "GodMode")));
        Host.Run(0.44f);
        Assert.Equal("Map_Screen", Active);
        Host.Run(0.1f);
        // StageEnter Extra stores entry point 2 and places player 1 at (10, 1, 0), that is, 10 to
        // the right of Start.
        Assert.Equal(("Level_1", 2, new Vector3(10, 1, 0), 2, 5), (Active, T.EntryPoint, P1, lv.P1.Health.Health, lv.P1.Ammo.normalBullets));
    }

    [Fact]
    public void LevelChanges_ByTimer_ByContactAtExtraEntry_BySkippingTheCutscene()
    {
        Scene.New();
        Host.AddScene("Cutscene", () => Scene.Obj("Cut", Vector3.zero)
            .Add<LoadLevelAutomaticByTimer>(t => { t.levelLink = Link(LevelLink.StageEnter.Right); t.startLevelChange = true; t.secondsToChange = 3; })
            .gameObject.Add<SkipCutscene>().gameObject.On());
        Host.AddScene("Level_1", () =>
        {
            lv = Scene.Level(Start);
            Scene.Zone("Exit", new Vector3(30, 1, 0), new Vector2(1, 2), "Untagged")
                .Add<LoadLevelByContact>(c => { c.CollideWithTag = "Player"; c.LevelName = "Level_2"; c.EnterPos = 2; }).gameObject.On();
            // A crate sits inside the exit zone; since only the Player tag triggers the zone, the
            // crate must not start the change.
            Scene.Obj("Crate", new Vector3(30, 1, 0)).Add<Rigidbody2D>().gameObject.Add<BoxCollider2D>().gameObject.On();
        });
        Host.AddScene("Level_2", () => lv = Scene.Level(new Vector3(-50, 1, 0)));
        Host.LoadScene("Cutscene");
        // The cutscene timer is 3 s, so the scene is still Cutscene at 2.9 s and becomes Level_1
        // by 3.1 s. Entering from the Right stores entry 1 and places player 1 at (20, 1, 0).
        Host.Run(2.9f);
        Assert.Equal("Cutscene", Active);
        Host.Run(0.2f);
        Assert.Equal(("Level_1", 1), (Active, T.EntryPoint));
        Assert.Equal(new Vector3(20, 1, 0), P1);

        Host.Run(1.5f);
        // The contact exit changes scene between 0.9 and 1.1 s after the player arrives. Entry 2
        // in Level_2 puts player 1 at -50 + 10 = -40.
        MoveTo(30);
        Host.Run(0.9f);
        Assert.Equal("Level_1", Active);
        Host.Run(0.2f);
        Assert.Equal(("Level_2", 2), (Active, T.EntryPoint));
        Assert.Equal(new Vector3(-40, 1, 0), P1);

        Host.LoadScene("Cutscene");
        // The scene stays Cutscene while jump is held and only changes once the button has been
        // released.
        Input.SetButton("Player1_Jump", true);
        Host.Run(0.04f);
        Assert.Equal("Cutscene", Active);
        Input.SetButton("Player1_Jump", false);
        Host.Run(0.04f);
        Assert.Equal("Level_1", Active);
    }

    [Fact]
    public void Job27_Progress()
    {
        Scene.New();
        (T.Health, T.Bullets, T.EntryPoint) = (3, 1, 2);
        Host.AddScene("Level_1", () => { loads++; lv = Lvl(); });
        Host.LoadScene("Level_1");
        Host.Step();
        GameProgress g = lv.Progress;

        Flesh a = Scene.Obj("A", Vector3.zero).Add<Flesh>(f => f.ScoreValue = 10), b = Scene.Obj("B", Vector3.zero).Add<Flesh>(f => f.ScoreValue = 5);
        a.SetFirstKill();
        b.SetFirstKill();
        // Three SetFirstKill calls, including a second one on A, give combo 3, score 20 and a
        // combo timer of 200; T.Score mirrors the score.
        a.SetFirstKill();
        Assert.Equal((20, 3, 200, 20), (g.GetScore(), g.GetCombo(), g.GetComboTimer(), T.Score));
        Host.Run(1);
        // The timer falls by about 8 to 10 per second, and the combo returns to 1 within the next
        // 24 s.
        Assert.InRange(g.GetComboTimer(), 190, 192);
        Host.Run(24);
        Assert.Equal(1, g.GetCombo());

        Transform shot = Scene.Obj("Shot", new Vector3(5, 5, 0)).On().transform;
        g.CameraFollowObject(shot, 0.5f);
        Assert.Equal((shot, 0.5f), (g.cameraFollow.target, g.cameraFollow.damping));
        // Following the shot lasts less than 0.7 s; after that the camera goes back to player 1
        // with damping 0.1.
        Host.Run(0.7f);
        Assert.Equal((lv.P1.Character.transform, 0.1f), (g.cameraFollow.target, g.cameraFollow.damping));

        lv.P1.Health.ApplyDamage(new Vector3(0, 0, 9));
        Host.Step();
        // Death shows "Dead" and lowers T.Leben to 2. The level reloads between 0.9 and 1.1 s
        // later, and player 1 then has 3 health, 2 bullets and the entry-2 position.
        Assert.Equal(("Dead", 2, 3, 2), (lv.Message.textObj.text, T.Leben, T.Health, T.Bullets));
        Host.Run(0.9f);
        Assert.Equal(1, loads);
        Host.Run(0.2f);
        Assert.Equal((2, 2, 3, 2, new Vector3(10, 1, 0)), (loads, lv.Progress.GetLives(), lv.P1.Health.Health, lv.P1.Ammo.normalBullets, P1));
    }

    [Fact]
    public void Player2_JoinsOnPlayer1Spot_CameraOnMidpoint_ReloadOnlyWhenBothDie()
    {
        Scene.New();
        T.EntryPoint = 5;
        Player p2 = null;
        GameObject ui = null;
        Host.AddScene("Level_1", () =>
        {
            loads++;
            lv = Scene.Level(Start);
            p2 = Scene.BuildPlayer("Player_2", new Vector3(-5, 1, 0), "Player2_");
            ui = Scene.Obj("UIPlayer2", Vector3.zero).On();
        });
        Host.LoadScene("Level_1");
        // Player 1 is moved away from Start, yet one step later it is back at Start, which is the
        // spawn used for entry point 5.
        lv.P1.Character.transform.position = Vector3.zero;
        Host.Step();
        Assert.Equal(Start, P1);
        Assert.False(p2.Character.activeSelf || ui.activeSelf);

        MoveTo(4);
        // Pressing Player2_Jump turns on player 2 and its UI at player 1's current spot and shows
        // the join message.
        Input.SetButton("Player2_Jump", true);
        Host.Step();
        Assert.True(p2.Character.activeSelf && ui.activeSelf);
        Assert.Equal((new Vector3(4, 1, 0), "Player 2 joins the battle"), (p2.Character.transform.position, lv.Message.textObj.text));
        Transform mid = lv.Progress.cameraFollow.target;
        p2.Character.transform.position = new Vector3(8, 1, 0);
        Host.Step();
        // With the players at x 4 and 8, the camera's midpoint target sits at x 6.
        Assert.Equal(new Vector3(6, 1, 0), mid.position);

        // After player 1 dies, the camera follows player 2 and the level does not reload. It
        // reloads only after player 2 dies too.
        lv.P1.Health.ApplyDamage(new Vector3(0, 0, 9));
        Host.Run(1.5f);
        Assert.Same(p2.Character.transform, lv.Progress.cameraFollow.target);
        Assert.Equal((1, 3), (loads, lv.Progress.GetLives()));
        p2.Health.ApplyDamage(new Vector3(0, 0, 9));
        Host.Run(0.8f);
        Assert.Equal(2, loads);
    }

    [Fact]
    public void GameStart_ReloadsOneSecondAfterHealthReachesZero()
    {
        Scene.New();
        Host.AddScene("Old", () =>
        {
            loads++;
            lv = Scene.Level(Start, false);
            Scene.Obj("GameStart", Vector3.zero).Add<GameStart>(g => g.playerMovement = lv.P1.Character.GetComponent<Player_Movement>()).gameObject.On();
        });
        Host.LoadScene("Old");
        Host.Run(1.5f);
        // After 3 damage, GameStart reloads the scene between 0.9 and 1.1 s later.
        lv.P1.Health.ApplyDamage(new Vector3(0, 0, 3));
        Host.Run(0.9f);
        Assert.Equal(1, loads);
        Host.Run(0.2f);
        Assert.Equal(2, loads);
    }

    [Fact]
    public void Job28_InLevelNavigationAndTriggers()
    {
        Scene.New();
        lv = Scene.Level(Start, false);
        Transform camPos = GameObject.Find("CameraPos").transform;
        Camera2DFollow follow = lv.CameraMan.GetComponent<Camera2DFollow>();
        GameObject Zone(float x) => Scene.Zone("Zone", new Vector3(x, 1, 0), new Vector2(2, 2), "Untagged");
        GameObject bridge = Scene.Obj("Bridge", Vector3.up).On(), wall = Scene.Obj("Wall", Vector3.up).On();
        // The null entry in objs sits beside bridge; stepping into the zone must still show the
        // bridge and hide the wall.
        Zone(5).Add<ActivateObj>(a => { a.objs = new[] { bridge, null }; a.DeactivateObjs = new[] { wall }; }).gameObject.On();
        Zone(10).Add<TriggerMessage>(t => { t.messageOnScreen = lv.Message; t.message = "Go east"; }).gameObject.On();
        Zone(15).Add<SetNewCameraPos>(s => { s.newTarget = wall.transform; s.camera2DFollow = follow; }).gameObject.On();
        GameObject door = Zone(20), arrow = Scene.Obj("Arrow", Vector3.up, door.transform);
        InLevelPortal Portal(GameObject z, float to) => z.Add<InLevelPortal>(p =>
        {
            p.Arrow = arrow; p.PlayerPos = lv.P1.Character.transform; p.CameraPos = camPos; p.LinkedPosition = Scene.Obj("To", new Vector3(to, 1, 0)).On().transform;
        });
        Portal(door, 40).IsDoor = true;
        door.On();
        Portal(Zone(50), 70).gameObject.On();
        Host.Step();
        Assert.False(bridge.activeSelf || arrow.activeSelf);

        MoveTo(5);
        Assert.True(bridge.activeSelf && !wall.activeSelf);
        // The message zone shows its text only while Player1_Attack is held, so the first visit
        // shows nothing and the player must leave and re-enter.
        MoveTo(10);
        Assert.False(lv.Message.textObj.enabled);
        MoveTo(0);
        Input.SetButton("Player1_Attack", true);
        MoveTo(10);
        Assert.Equal((true, "Go east"), (lv.Message.textObj.enabled, lv.Message.textObj.text));
        // The camera zone switches the follow target to the wall, and the message is hidden by
        // then.
        MoveTo(15);
        Assert.Equal((false, wall.transform), (lv.Message.textObj.enabled, follow.target));

        // The door portal shows the arrow but keeps the player in place until Vertical is pushed
        // up. Then the player and camPos both jump to x 40, and the arrow is hidden one step
        // later.
        MoveTo(20);
        Assert.Equal((true, new Vector3(20, 1, 0)), (arrow.activeSelf, P1));
        Input.SetAxis("Vertical", 1);
        Host.Step();
        Input.SetAxis("Vertical", 0);
        Assert.Equal((new Vector3(40, 1, 0), P1), (P1, camPos.position));
        Host.Step();
        Assert.False(arrow.activeSelf);
        // A portal that is not a door teleports the player to x 70 as soon as the player enters.
        MoveTo(50);
        Assert.Equal((new Vector3(70, 1, 0), P1), (P1, camPos.position));
    }

    [Fact]
    public void Checkpoints_F1ToF3_MovePlayerToTheirPoints()
    {
        Scene.New();
        lv = Scene.Level(Start, false);
        var points = new Transform[3];
        // Checkpoints are placed at x 30, 60 and 90; F3 selects the last one and F1 the first.
        for (int i = 0; i < 3; i++) points[i] = Scene.Obj("Point", new Vector3(30 * i + 30, 1, 0)).On().transform;
        Scene.Obj("Checkpoints", Vector3.zero).Add<CheckpointSystem>(s => s.Checkpoints = points).gameObject.On();
        MoveTo(5);
        Input.SetKey(KeyCode.F3, true);
        Host.Step();
        Assert.Equal(new Vector3(90, 1, 0), P1);
        Input.SetKey(KeyCode.F3, false);
        Input.SetKey(KeyCode.F1, true);
        Host.Step();
        Assert.Equal(new Vector3(30, 1, 0), P1);
    }
}
