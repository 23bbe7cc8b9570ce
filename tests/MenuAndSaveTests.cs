/*
 * Checks the main menu, the sprite-driven title menu and the save slots against real slot files
 * under the persistent data path. Scene builders passed to Host.AddScene run on every load and
 * reassign the menu and lv fields, so after a reload those fields point at the fresh instances.
 * The TemporaryData asset is shared state: a test writes EntryPoint before loading and reads it
 * back afterwards to see what a load or a menu action did to it.
 */
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuAndSaveTests
{
    /// <summary>
    /// Shared asset whose EntryPoint survives scene loads, so tests use it to carry and inspect the
    /// entry point across them.
    /// </summary>
    static TemporaryData T => Resources.Load<TemporaryData>("ScriptableObjects/TemporaryData");
    /// <summary>
    /// Slot numbers are 1-based here, so Slot(3) is save3.txt in the persistent data folder.
    /// </summary>
    static string Slot(int i) => Application.persistentDataPath + "/save" + i + ".txt";
    static string Active => SceneManager.GetActiveScene().name;

    MainMenu menu;
    Level lv;

    [Fact]
    public void Job24_MainMenus()
    {
        Scene.New();
        Host.AddScene("MainMenu", () =>
        {
            GameObject go = Scene.Obj("Menu", Vector3.zero);
            go.Add<LoadAndSave>();
            menu = go.Add<MainMenu>();
            go.On();
        });
        Host.AddScene("Level_1", () => lv = Scene.Level(new Vector3(0, 1, 0)));
        // Slot 3 is written by hand before the menu loads, to show that an existing file is read
        // as it is rather than replaced.
        File.WriteAllText(Slot(3), "{\"levelNumber\":1,\"entryPoint\":2,\"score\":6}");
        Host.LoadScene("MainMenu");
        Host.Step();
        LoadAndSave save = menu.GetComponent<LoadAndSave>();
        // After the menu's first step all five slot files exist, including those not written by
        // the test.
        for (int i = 1; i <= 5; i++) Assert.True(File.Exists(Slot(i)));
        // Slot 5 reads level 8, entry 1, while slot 3 still holds the hand-written level 1.
        Assert.Equal((8, 1, 1), (save.LoadFile(5).levelNumber, save.LoadFile(5).entryPoint, save.LoadFile(3).levelNumber));

        menu.SaveSlot(2);
        GameData two = save.LoadFile(2);
        // The saved slot holds level 8, entry 0, score 9, time 4 and state 5.
        Assert.Equal((8, 0, 9, 4f, 5), (two.levelNumber, two.entryPoint, two.score, two.timePlayed, two.gameState));

        T.EntryPoint = 2;
        MainMenu first = menu;
        // Slot 6 is past the five slots; the test expects the menu scene to reload and EntryPoint
        // to drop from 2 to 0.
        menu.LoadSlot(6);
        Host.Run(0.04f);
        Assert.Equal(("MainMenu", 0), (Active, T.EntryPoint));
        // The builder lambda reassigned menu on reload, so a different instance proves the scene
        // really reloaded.
        Assert.NotSame(first, menu);
        menu.ExitProgram();
        Assert.True(Host.QuitRequested);
        // Loading slot 3 needs two steps before Level_1 is active; EntryPoint then holds the
        // file's entry point, 2.
        menu.LoadSlot(3);
        Host.Step();
        Host.Step();
        Assert.Equal(("Level_1", 2), (Active, T.EntryPoint));
        // With entry point 2 the character is moved from its spawn at (0,1,0) to (10,1,0).
        Assert.Equal(new Vector3(10, 1, 0), lv.P1.Character.transform.position);
    }

    [Fact]
    public void SpriteMenu_MovesHighlightWithinFourButtons_OnlyStartConfirms()
    {
        Scene.New();
        Host.AddScene("Title", () => { });
        Host.AddScene("Map_Screen", () => { });
        Host.LoadScene("Title");
        Sprite on = new Sprite("on"), off = new Sprite("off");
        GameObject root = Scene.Obj("Menu", Vector3.zero);
        var b = new A_UI_Button[4];
        for (int i = 0; i < 4; i++)
        {
            GameObject go = Scene.Obj("B" + i, Vector3.zero, root.transform);
            go.Add<SpriteRenderer>();
            b[i] = go.Add<A_UI_Button>();
            // Only the first three buttons get sprites, so the exit button's sprite stays null,
            // which the assertion below relies on.
            if (i < 3) { Scene.Set(b[i], "selectedButton", on); Scene.Set(b[i], "unSelectedButton", off); }
        }
        A_UI_MainMenu m = root.Add<A_UI_MainMenu>(a => { a.B_StartGame = b[0]; a.B_Options = b[1]; a.B_Credits = b[2]; a.B_Exit = b[3]; });
        root.On();
        SpriteRenderer R(int i) => b[i].GetComponent<SpriteRenderer>();

        Host.Step();
        // After one step the start button (state 1) is highlighted: red tint and the selected
        // sprite, while the next button shows the unselected one.
        Assert.Equal((1, on, Color.red, off), (m.currentState, R(0).sprite, R(0).color, R(1).sprite));

        Input.SetAxis("Vertical", -1);
        Host.Step();
        Assert.Equal(2, m.currentState);
        // Holding down for a second moves the highlight one step at a time and stops at the fourth
        // button instead of wrapping.
        Host.Run(1);
        Assert.Equal((4, Color.red, null, Color.white), (m.currentState, R(3).color, R(3).sprite, R(0).color));

        // Confirming while the exit button is highlighted leaves the scene unchanged; only start
        // loads Map_Screen, as the run back up shows.
        Input.SetButton("A", true);
        Host.Step();
        Assert.Equal("Title", Active);
        Input.SetAxis("Vertical", 1);
        Host.Run(1);
        Assert.Equal("Map_Screen", Active);
    }

    [Fact]
    public void Job25_SaveGames()
    {
        Scene.New();
        GameObject saveMenu = null;
        var slots = new TextMeshProUGUI[5];
        // Teleports the character and steps once so trigger zones see the new position.
        void MoveTo(float x)
        {
            lv.P1.Character.transform.position = new Vector3(x, 1, 0);
            Host.Step();
        }
        Host.AddScene("Title", () => { });
        Host.AddScene("Level_1", () =>
        {
            saveMenu = Scene.Obj("SaveMenu", Vector3.zero);
            for (int i = 0; i < 5; i++) slots[i] = Scene.Obj("Slot" + i, Vector3.zero, saveMenu.transform).Add<TextMeshProUGUI>();
            saveMenu.Add<LoadAndSave>();
            saveMenu.Add<ShowSaveStates>(s => (s.Location1, s.Location2, s.Location3, s.Location4, s.Location5) = (slots[0], slots[1], slots[2], slots[3], slots[4]));
            saveMenu.Add<InteractWithPlayer>();
            saveMenu.On();
            lv = Scene.Level(new Vector3(0, 1, 0));
            lv.P1.Character.Add<SaveViaCheckpoint>();
            EnemyTests.Musketeer("Musketeer", 1.2f);
            // The checkpoint zone at x=5 opens the save menu; the Finish-tagged sign at x=-5 is
            // used to show that other zones do not.
            Scene.Zone("Checkpoint", new Vector3(5, 1, 0), new Vector2(2, 2), "Checkpoint").On();
            Scene.Zone("Sign", new Vector3(-5, 1, 0), new Vector2(2, 2), "Finish").On();
        });
        Host.LoadScene("Level_1");
        Host.Step();
        // The slot texts are filled from the slot files at start, so slot 1 shows level 1 and slot
        // 3 shows 0.
        Assert.Equal((false, "1", "0"), (saveMenu.activeSelf, slots[0].text, slots[2].text));
        Scene.Press("Player1_Attack");
        Host.Run(0.3f);
        Scene.Press("Player1_Attack");
        Host.Step();

        Input.SetAxis("Player1_Vertical", 1);
        MoveTo(-5);
        Assert.False(saveMenu.activeSelf);
        MoveTo(5);
        // Up inside the checkpoint opens the menu and disables player control until the menu is
        // closed again.
        Assert.Equal((true, false), (saveMenu.activeSelf, lv.P1.Control.enabled));

        Input.SetAxis("Player1_Vertical", 0);
        T.EntryPoint = 2;
        saveMenu.GetComponent<LoadAndSave>().SaveSlot(3);
        // Saving refreshes the slot text at once, without another step.
        Assert.Equal("1", slots[2].text);
        Assert.Contains("\"levelNumber\":1", File.ReadAllText(Slot(3)));
        GameData d = saveMenu.GetComponent<LoadAndSave>().LoadFile(3);
        // The saved data carries the entry point 2 set just before, score 10 and time 100 with
        // state 3.
        Assert.Equal((2, 10, 100f, 3), (d.entryPoint, d.score, d.timePlayed, d.gameState));

        saveMenu.GetComponent<InteractWithPlayer>().PlayerControlsAfterSaving();
        Assert.Equal((false, true), (saveMenu.activeSelf, lv.P1.Control.enabled));
        Input.SetAxis("Player1_Vertical", 1);
        Host.Step();
        Assert.True(saveMenu.activeSelf);
        // Walking back to x=0 closes the reopened menu and keeps control enabled.
        MoveTo(0);
        Assert.Equal((false, true), (saveMenu.activeSelf, lv.P1.Control.enabled));
    }

    [Fact]
    public void SaveFiles_ShorterSaveOverwritesAll_MissingSlotOrFieldReadsZero()
    {
        Scene.New();
        LoadAndSave save = Scene.Obj("Saves", Vector3.zero).On().Add<LoadAndSave>();
        // SaveFile takes the slot, then level, entry point, score, time and state; this first
        // write uses long values so its JSON is longer than the next.
        save.SaveFile(2, 123456, 2, 987654321, 12345.5f, 7);
        save.SaveFile(2, 1, 0, 5, 1, 0);
        File.WriteAllText(Slot(5), "{\"score\":7}");
        GameData[] all = save.GetAllSaveGames();
        // GetAllSaveGames is 0-based, so index 1 is slot 2; it reads only the shorter second
        // write, with no leftovers from the first.
        Assert.Equal((1, 5, 0), (all[1].levelNumber, all[1].score, all[1].gameState));
        Assert.Equal((0, 0, 0), (all[3].levelNumber, all[3].score, all[3].entryPoint));
        // A file holding only a score reads 0 for every other field.
        Assert.Equal((0, 7), (all[4].levelNumber, all[4].score));
    }
}
