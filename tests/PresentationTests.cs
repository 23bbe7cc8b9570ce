using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityStandardAssets._2D;
using Xunit;

public class PresentationTests
{
    static void Near(Vector3 e, Vector3 a) => Assert.True((e - a).magnitude < 0.01f, e + " " + a);
    static string Names(AudioSource s) => string.Join(",", s.played.Select(c => c?.name));
    static Vector2 Offset(Renderer r) => r.material.GetTextureOffset("_MainTex");

    [Fact]
    public void Job31_Camera()
    {
        Scene.New();
        Level l = Scene.Level(new Vector3(0, 1, 0));
        l.CameraMan.GetComponent<Camera2DFollow>().damping = 0.0001f;
        Transform t = l.P1.Character.transform, c = l.CameraMan.transform;
        Host.Step();
        for (int i = 1; i <= 5; i++) { t.position = new Vector3(i * 0.5f, 1, 0); Host.Step(); }
        Near(new Vector3(5.5f, 1, -10), c.position);
        Host.Run(1);
        Assert.Equal(5f, c.position.x, 2);
        t.position = new Vector3(1, 3, 0);
        Host.Step();
        Near(new Vector3(-2, 3, -10), c.position);
    }

    [Fact]
    public void Camera2DFollow_CornerLimitsAndKeptHeight()
    {
        Scene.New();
        Transform t = Scene.Obj("T", new Vector3(0, 3, 0)).On().transform, r = Scene.Obj("R", Vector3.zero).On().transform;
        var f = Scene.Obj("Cam", new Vector3(0, 3, -10)).Add<Camera2DFollow>(c =>
        { c.target = t; c.damping = 0.0001f; c.keepYPos = true; c.leftCorner = Scene.Obj("L", Vector3.zero).On().transform; c.rightCorner = r; });
        f.gameObject.On();
        Host.Step();
        foreach ((float tx, float rx, float x) in new[] { (-5f, 30f, 10f), (50f, 30f, 20f), (-5f, 15f, 5f) })
        {
            t.position = new Vector3(tx, tx, 0);
            r.position = new Vector3(rx, 0, 0);
            Host.Run(0.2f);
            Near(new Vector3(x, 3, -10), f.transform.position);
        }
    }

    [Fact]
    public void CameraParts_LeadFixedObjectFlickerShakeAndPixels()
    {
        Scene.New();
        Level l = Scene.Level(new Vector3(0, 1, 0));
        Light li = l.Camera.Add<Light>();
        l.Camera.Add<CameraLightEffect>();
        PixelBoy pb = l.Camera.Add<PixelBoy>();
        GameObject lead = Scene.Obj("Lead", Vector3.zero), hud = Scene.Obj("Hud", Vector3.one);
        lead.Add<CameraPosOnPlayer>(c => { c.factor = 4; c.characterController = l.P1.Platformer; });
        hud.Add<AppendToCamera>();
        var s = Scene.Obj("Shake", Vector3.one).Add<CameraShake>(k => { k.shakeDuration = 1; k.shakeAmount = 0.5f; k.decreaseFactor = 2; });
        lead.On(); hud.On(); s.gameObject.On();
        Host.Step();
        Assert.InRange((s.transform.position - Vector3.one).magnitude, 1e-4f, 0.5f);
        Near(new Vector3(4, 1, 0), lead.transform.position);
        Near(new Vector3(0, 1, 10), hud.transform.position);
        Assert.Equal(405, Scene.Get<int>(pb, "h"));
        l.Camera.GetComponent<Camera>().pixelHeight = 720;
        float i1 = li.intensity;
        Input.SetAxis("Player1_Horizontal", -1);
        Host.Run(0.1f);
        Near(new Vector3(-4, 1, 0), lead.transform.position);
        Assert.InRange(i1, 2.5f, 3);
        Assert.NotEqual(i1, li.intensity);
        Assert.Equal(270, Scene.Get<int>(pb, "h"));
        var rt = new RenderTexture(1920, 720, 0);
        typeof(PixelBoy).GetMethod("OnRenderImage", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(pb, new[] { rt, rt });
        Assert.Equal(FilterMode.Point, rt.filterMode);
        Host.Run(0.42f);
        Assert.Equal(Vector3.one, s.transform.position);
    }

    [Fact]
    public void Job32_BackgroundsAndSpriteEffects()
    {
        Scene.New();
        GameObject cam = Scene.MainCamera(new Vector3(0, 0, -10));
        Transform far = Scene.Obj("Far", new Vector3(0, 0, 5)).On().transform, near = Scene.Obj("Near", new Vector3(3, 1, -2)).On().transform;
        cam.Add<Parallax>(p => p.backgrounds = new[] { far, near });
        GameObject tile = Scene.Obj("Tile", new Vector3(-10.98f, 5, 0));
        tile.Add<SpriteRenderer>(r => r.sprite = new Sprite("Sky", 10, 5));
        tile.Add<ParallaxLoop>();
        tile.On();
        Host.Step();
        Assert.Equal(8.98f, tile.transform.position.x, 3);
        cam.transform.position = new Vector3(1, 0, -10);
        Host.Step();
        Near(new Vector3(5, 0, 5), far.position);
        Near(new Vector3(1, 1, -2), near.position);
    }

    [Fact]
    public void ParallaxViaOffset_ScrollsByCameraOrAutomatically()
    {
        Scene.New();
        GameObject man = Scene.Obj("CameraMan", new Vector3(0, 0, -10)), bg = Scene.Obj("Bg", Vector3.zero);
        man.Add<Camera2DFollow>();
        man.On();
        Renderer a = bg.Add<SpriteRenderer>(), b = bg.Add<SpriteRenderer>();
        var p = bg.Add<ParallaxViaOffset>(v => { v.YAxis = true; v.parallaxLayers = new[] { new ParallaxLayer { Renderer = a, ScrollSpeed = 2 }, new ParallaxLayer { Renderer = b, ScrollSpeed = 2, AutoScoll = true } }; });
        bg.On();
        Host.Step();
        man.transform.position = new Vector3(1, 1, -10);
        Host.Step();
        Assert.True(Offset(a) == new Vector2(-0.04f, 0.04f) && Offset(b) == new Vector2(-0.008f, 0.008f));
        p.YAxis = false;
        Host.Step();
        Assert.Equal(0, Offset(a).y);
    }

    [Fact]
    public void SimpleAnimation_PausesOffScreenStopsOrLoopsAndSoundsOnFrame()
    {
        Scene.New();
        Scene.MainCamera(new Vector3(0, 0, -10));
        Sprite[] s = { new Sprite("a"), new Sprite("b"), new Sprite("c") };
        GameObject go = Scene.Obj("Anim", Vector3.zero);
        SpriteRenderer r = go.Add<SpriteRenderer>();
        var anim = go.Add<SimpleAnimation>(a => { a.sprites = s; a.animationRate = 0.1f; });
        AudioSource au = go.Add<AudioSource>();
        go.Add<playSoundOnFrame>(p => { p.Frame = 2; p.simpleAnimation = anim; p.audioSource = au; p.audioClip = new AudioClip("Clang"); });
        go.On();
        Host.Run(0.15f);
        Assert.Same(s[0], r.sprite);
        go.transform.position = new Vector3(50, 0, 0);
        Host.Run(0.3f);
        Assert.Same(s[0], r.sprite);
        go.transform.position = Vector3.zero;
        Host.Step();
        Assert.Same(s[1], r.sprite);
        Assert.Equal("Clang", Names(au));
        Host.Run(0.4f);
        Assert.Same(s[2], r.sprite);
        anim.PlayAnimation(true, 1);
        Host.Step();
        Assert.Same(s[1], r.sprite);
        Assert.Equal("Clang,Clang", Names(au));
        Host.Run(0.25f);
        Assert.Same(s[0], r.sprite);
    }

    [Fact]
    public void SpriteEffects_BlinkFadeAndThunderFlash()
    {
        Scene.New();
        GameObject[] go = { Scene.Obj("Blink", Vector3.zero), Scene.Obj("Fade", Vector3.zero), Scene.Obj("Flash", Vector3.zero) };
        SpriteRenderer[] r = go.Select(g => g.Add<SpriteRenderer>(x => x.color = Color.blue)).ToArray();
        go[0].Add<SpriteBlinking>();
        var fade = go[1].Add<SpriteFadeOut>(f => f.FadeOutRate = 0.25f);
        go[2].Add<Thunder>(t => t.blazeColor = Color.white);
        foreach (GameObject g in go) g.On();
        Host.Step();
        Assert.False(r[0].enabled);
        Host.Run(0.2f);
        Assert.False(r[0].enabled);
        fade.DoFadeOut = true;
        Input.SetKey(KeyCode.B, true);
        Host.Run(0.1f);
        Assert.True(r[0].enabled);
        Assert.Equal(Color.white, r[2].color);
        Input.SetKey(KeyCode.B, false);
        Host.Run(0.6f);
        Assert.Equal(Color.blue, r[2].color);
        Assert.Equal(new Color(0, 0, 1, -0.5f), r[1].color);
    }

    [Fact]
    public void FlipsAndSorting()
    {
        Scene.New();
        Level l = Scene.Level(new Vector3(0, 1, 0));
        GameObject hat = Scene.Obj("Hat", Vector3.zero);
        SpriteRenderer sr = hat.Add<SpriteRenderer>(r => r.flipX = true);
        hat.Add<SetLayer>(x => { x.sortingLayerName = "Front"; x.sortingOrder = 3; });
        hat.Add<FlipBasedOnCharacterOrientation>(f => f.platformerCharacter2D = l.P1.Platformer);
        Transform shadow = Scene.Obj("Shadow", Vector3.zero, hat.transform).transform;
        shadow.gameObject.Add<ScaleBasedOnParentSprite>(x => x.parentSprite = sr);
        hat.On();
        Assert.Equal("Front3", sr.sortingLayerName + sr.sortingOrder);
        Host.Step();
        Near(Vector3.one, hat.transform.localScale);
        Near(new Vector3(-1, 1, 1), shadow.localScale);
        Input.SetAxis("Player1_Horizontal", -1);
        sr.flipX = false;
        Host.Run(0.1f);
        Near(-Vector3.one, hat.transform.localScale);
        Near(Vector3.one, shadow.localScale);
    }

    [Fact]
    public void Job33_Sound()
    {
        Scene.New();
        var built = new List<string>();
        var copies = new List<CentralSoundEffects>();
        foreach (string n in new[] { "Demo_1", "Demo_2", "Demo_Bossfight" })
            Host.AddScene(n, () =>
            {
                built.Add(n);
                GameObject go = Scene.Obj("Sound", Vector3.zero);
                go.Add<AudioSource>();
                copies.Add(go.Add<CentralSoundEffects>(s => { s.explosionSound = new AudioClip("Boom"); s.spawnEnemySound = new AudioClip("Spawn"); s.DeathOfLenkschädelSound = new AudioClip("Skull"); }));
                go.On();
            });
        Host.LoadScene("Demo_2");
        for (KeyCode k = KeyCode.F5; k <= KeyCode.F8; k++) { Input.SetKey(k, true); Host.Step(); Input.SetKey(k, false); Host.Step(); }
        Assert.Equal("Demo_2,Demo_1,Demo_2,Demo_Bossfight,Demo_Bossfight", string.Join(",", built));
        CentralSoundEffects a = CentralSoundEffects.centralSoundEffects_Instance;
        Assert.True(a == copies[0] && a != null && copies.Skip(1).All(c => c == null));
        a.PlayExplosionSound();
        a.PlaySpawnSound();
        a.DeathOfLenkSchädelSound();
        Assert.Equal("Boom,Spawn,Skull", Names(a.GetComponent<AudioSource>()));
    }

    [Fact]
    public void SoundContainers_PlayerBossAndScreamClips()
    {
        Scene.New();
        GameObject go = Scene.Obj("Player", Vector3.zero);
        AudioSource feet = go.Add<AudioSource>(), hand = go.Add<AudioSource>(), au = go.Add<AudioSource>();
        var c = go.Add<PlayerSoundContainer>(p => { p.Sound_feet = feet; p.Sound_Sword = hand; p.Sound_Gun = hand; });
        foreach (FieldInfo f in typeof(PlayerSoundContainer).GetFields())
            if (f.FieldType == typeof(AudioClip)) f.SetValue(c, new AudioClip(f.Name));
        Scream sc = go.Add<Scream>(s => { s.audioSource = au; s.screams = new[] { new AudioClip("A"), new AudioClip("B"), new AudioClip("C") }; });
        var boss = go.Add<Boss_SoundContainer>(s => { s.TheOneAudioSourceOnBoss = au; s.Clips = new[] { null, new AudioClip("Roar") }; });
        go.On();
        foreach (MethodInfo m in typeof(PlayerSoundContainer).GetMethods())
            if (m.Name.StartsWith("Sound_")) go.SendMessage(m.Name);
        Assert.Equal("FootStep,Landing,ClimbEdge", Names(feet));
        Assert.Equal("SwordAttack_0,AimWithGun,ReloadGun,GrapAmmo,GrapHeart,GrapKrankesHerz", Names(hand));
        for (int i = 0; i < 20; i++) sc.PlayScream();
        Assert.Equal(3, au.played.Distinct().Count());
        au.played.Clear();
        sc.screams[0] = null;
        sc.PlayScream();
        boss.PlaySounds(0);
        boss.PlaySounds(1);
        Assert.Equal(",Roar", Names(au));
    }

    [Fact]
    public void Job34_HighScoreRow()
    {
        Scene.New();
        foreach (var e in new[] { new HighScoreEntry("Anna", 4, 12, 3400, true, 1), new HighScoreEntry("Bot", 1, 0, 0, false, 2) })
        {
            GameObject row = Scene.Obj("Row", Vector3.zero);
            var t = new[] { 0, 1, 2, 3 }.Select(_ => row.Add<TMPro.TextMeshProUGUI>()).ToArray();
            var ui = row.Add<HighScoreEntrie_UIHandle>(u => { u.Name = t[0]; u.Multi = t[1]; u.Kills = t[2]; u.Score = t[3]; });
            row.On();
            ui.EnterValues(e.name, e.highestMulti, e.kills, e.score);
            Assert.Equal(new[] { e.name, "" + e.highestMulti, "" + e.kills, "" + e.score }, t.Select(x => x.text));
        }
    }

    [Fact]
    public void Job35_FungusMouseEvent()
    {
        Scene.New();
        GameObject[] go = { Scene.Obj("S1", Vector3.zero), Scene.Obj("S2", Vector3.zero) };
        foreach (GameObject g in go) { g.Add<SpriteRenderer>(); g.Add<Fungus.Examples.SpriteColorChangeFromFungusMouseEvent>(); g.On(); }
        Host.Step();
        var seen = new List<Color> { Color.white };
        foreach (GameObject g in go)
        {
            g.SendMessage("OnMouseEventFromFungus");
            Color c = g.GetComponent<SpriteRenderer>().color;
            Assert.InRange(System.Math.Max(c.r, System.Math.Max(c.g, c.b)), 0.7f, 0.9f);
            seen.Add(c);
        }
        Assert.Equal(3, seen.Distinct().Count());
    }
}
