// The start: does the engine's part for one level. It builds the level as its scene would (with the
// same builder the tests use), feeds scripted input for six seconds and prints, every 0.24 s, what
// the game's own scripts computed. Bodies are not moved: the stand-in simulates no physics.
using System;
using System.Globalization;
using UnityEngine;
using UnityStandardAssets._2D;

public static class Program
{
    /// <summary>
    /// Runs 300 frames of 0.02 s (six seconds) through Host.Step, applying every scripted input due
    /// by the end of a frame before that frame runs, so the change at 0.2 s is already set during
    /// frame 10, whose Time.time comes out as 0.2.
    /// </summary>
    public static void Main()
    {
        // The invariant culture makes the F1 and F2 formats and the vector text print a dot as the
        // decimal mark, whatever the machine's locale.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        Scene.New();
        Level level = Scene.Level(new Vector3(0, 1, 0));
        Player p = level.P1;
        Enemy_Wolf wolf = BuildWolf(new Vector3(1.6f, 1, 0));
        // The ammo pickup sits on the same point that was passed to Scene.Level, and it carries 2
        // bullets.
        GameObject ammo = Scene.Zone("PowerUpAmmo", new Vector3(0, 1, 0), new Vector2(0.5f, 0.5f), "Untagged");
        ammo.Add<PowerUpAmmo>(a => a.Bullets = 2);
        ammo.On();

        // Time in seconds, then the input that changes at that time.
        var script = new (float time, Action change)[]
        {
            (0.2f, () => Input.SetAxis("Player1_Horizontal", 1)),
            (1.0f, () => Input.SetAxis("Player1_Horizontal", -1)),
            (1.4f, () => Input.SetAxis("Player1_Horizontal", 0)),
            (1.6f, () => Input.SetButton("Player1_Jump", true)),
            (1.7f, () => Input.SetButton("Player1_Jump", false)),
            (2.5f, () => Input.SetAxis("Player1_Horizontal", 1)),
            (2.6f, () => Input.SetAxis("Player1_Horizontal", 0)),
            (3.0f, () => Input.SetButton("Player1_Attack", true)),
            (3.1f, () => Input.SetButton("Player1_Attack", false)),
            (4.0f, () => Input.SetButton("Player1_Aim", true)),
            (4.5f, () => Input.SetButton("Player1_Attack", true)),
            (4.6f, () => { Input.SetButton("Player1_Attack", false); Input.SetButton("Player1_Aim", false); }),
        };
        // Index of the next entry in script; the while loop stops at the first entry not yet due,
        // so the entries must stay sorted by time.
        int next = 0;
        Console.WriteLine("  time  velocity        facing  grounded  health  ammo  stamina  sword  bullets  message              wolf");
        for (int frame = 1; frame <= 300; frame++)
        {
            // The time this frame ends at; the 1e-4 tolerance keeps float rounding of frame * 0.02
            // from pushing a change one frame late.
            float now = frame * 0.02f;
            while (next < script.Length && script[next].time <= now + 1e-4f) script[next++].change();
            Host.Step(0.02f);
            // A row is printed every 12 frames, that is every 12 * 0.02 = 0.24 s, which gives 25
            // rows over the 300 frames.
            if (frame % 12 != 0) continue;
            // The message column stays blank unless its text object is enabled.
            string message = level.Message.textObj.enabled ? level.Message.textObj.text : "";
            // Shows "gone" once the wolf compares equal to null; the tag "Flesh" is read as the
            // wolf being dead.
            string wolfState = wolf == null ? "gone" : "health " + wolf.Health + ", vx " + wolf.GetComponent<Rigidbody2D>().velocity.x.ToString("F1") + (wolf.tag == "Flesh" ? ", dead" : "");
            // The widths here match the header columns printed above the loop.
            Console.WriteLine("{0,6:F2}  {1,-14}  {2,-6}  {3,-8}  {4,6}  {5,4}  {6,7}  {7,5}  {8,7}  {9,-19}  {10}",
                Time.time, p.Body.velocity.ToString(), p.Platformer.M_FacingRight() ? "right" : "left", p.Platformer.m_Grounded,
                p.Health.Health, p.Ammo.normalBullets, p.Stamina.CurrentStamina, p.Shoot.StateOfSword,
                GameObject.FindGameObjectsWithTag("Bullet").Length, message, wolfState);
        }
    }

    /// <summary>A wolf as its prefab holds it: a body that runs with a sensor ahead and a contact that bites.</summary>
    static Enemy_Wolf BuildWolf(Vector3 position)
    {
        // Tagged "Enemy" and put on the enemy layer.
        GameObject wolf = Scene.Obj("Wolf", position, null, "Enemy", Scene.EnemyLayer);
        Scene.Obj("GroundCheck", new Vector3(0, -1, 0), wolf.transform);
        Scene.Obj("CeilingCheck", new Vector3(0, 1, 0), wolf.transform);
        GameObject sensor = Scene.Obj("Sensor", new Vector3(1, 0, 0), wolf.transform);
        sensor.Add<BoxCollider2D>(c => { c.isTrigger = true; c.size = new Vector2(1, 1); });
        SensorBox sensorBox = sensor.Add<SensorBox>();
        GameObject bite = Scene.Obj("AttackOnContact", Vector3.zero, wolf.transform);
        bite.Add<BoxCollider2D>(c => { c.isTrigger = true; c.size = new Vector2(1, 1); });
        bite.Add<AttackPlayerByContact>(a => { a.Damage = 1; a._AttackPlayer = true; });
        wolf.Add<Rigidbody2D>();
        wolf.Add<BoxCollider2D>(c => c.size = new Vector2(1, 1));
        wolf.Add<SpriteRenderer>();
        wolf.Add<Animator>();
        // The ground mask has only the ground layer's bit set.
        PlatformerCharacter2D body = wolf.Add<PlatformerCharacter2D>(pc => Scene.Set(pc, "m_WhatIsGround", (LayerMask)(1 << Scene.GroundLayer)));
        // Two running frames alternate every 0.1 s, looping.
        SimpleAnimation run = wolf.Add<SimpleAnimation>(a => { a.sprites = new[] { new Sprite("run1"), new Sprite("run2") }; a.animationRate = 0.1f; a.Loop = true; });
        Enemy_Wolf w = wolf.Add<Enemy_Wolf>(e =>
        {
            e.Health = 3;
            e.speed = 0.3f;
            // The blood particles and the player finder are added to the wolf itself inside this
            // setup, so they exist before the wolf is activated.
            e.particelBlood = wolf.Add<ParticleSystem>();
            e.findPlayer = wolf.Add<Enemy_FindPlayer>();
            e.attackPlayerOnContact = bite;
            e.simpleAnimation = run;
            e.sensorBox = sensorBox;
            e.sprite_Death = new Sprite("dead");
            e.sprite_Jump = new Sprite("jump");
        });
        // Turned before activation, so the wolf at x 1.6 starts out facing the other way from its
        // default.
        body.Flip();
        // Activated only after every part and field above is set.
        wolf.On();
        return w;
    }
}
