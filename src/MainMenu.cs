/*
 * Main-menu button handlers that rely on a LoadAndSave component on the same GameObject. Start
 * makes sure all five save slots exist. LoadSlot reads a slot and loads its saved build index
 * together with its entry point. The other methods change scene or quit.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{
    LoadAndSave loadAndSave;
    GameData currentGameData;
    // Start is called before the first frame update
    void Start()
    {
        loadAndSave = GetComponent<LoadAndSave>();
        loadAndSave.CreateAndCheckSaveGames();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void RestartScene()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
    public void LoadScene(string _name)
    {        
        SceneManager.LoadScene(_name);
    }
    
    /// <summary>
    /// Stores the entry position in TemporaryData, then loads by build index.
    /// </summary>
    public void LoadScene(int _number, int _enterPos)
    {
        Resources.Load<TemporaryData>("ScriptableObjects/TemporaryData").EntryPoint = _enterPos;
        SceneManager.LoadScene(_number);
    }

    public void SaveSlot(int _slotNumber)
    {        
        // Writes fixed values: level 8, entry point 0, score 9, time 4 and game state 5.
        loadAndSave.SaveFile(_slotNumber, 8, 0, 9, 4, 5);
    }

    public void LoadSlot(int _slotNumber)
    {
        currentGameData = loadAndSave.LoadFile(_slotNumber);
        Debug.Log("currentGameData LoadLevel: " + currentGameData.levelNumber);
        Debug.Log("currentGameData Score: " + currentGameData.score);
        // A missing slot file gives a zeroed record, so this case loads build index 0 with entry
        // point 0.
        LoadScene(currentGameData.levelNumber, currentGameData.entryPoint);
    }

    public void ExitProgram()
    {
        Application.Quit();
    }

    public void LoadMap()
    {
        SceneManager.LoadScene("Map_Screen");
    }

    public void LoadMainMenu()
    {
        SceneManager.LoadScene("MainMenu");
    }



}
