/*
 * Saves and loads GameData records as UTF-8 JSON in slot files save1.txt to save5.txt under
 * Application.persistentDataPath. SaveFile truncates and rewrites a slot. LoadFile overwrites a
 * zeroed GameData with the file's JSON, or returns the zeroed record when the file is missing.
 * CreateAndCheckSaveGames fills any missing slot with default values. SaveSlot writes the current
 * TemporaryData fields, then asks a ShowSaveStates panel, if there is one, to refresh.
 */
using UnityEngine;
// For dealing with streams
using System.IO;
using System;
using System.Text;
using UnityEngine.SceneManagement;


/// <summary>
/// Marked serializable so JsonUtility can write and read its public fields.
/// </summary>
[System.Serializable]
public class GameData
{
    public int score;
    public int levelNumber;
    public int entryPoint;
    public float timePlayed;
    public int gameState;

    public GameData(int _levelNumber, int _entryPoint,int _currentScore, float _timePlayed, int _gameState)
    {
        levelNumber = _levelNumber;
        entryPoint = _entryPoint;
        score = _currentScore;
        timePlayed = _timePlayed;
        gameState = _gameState;
    }           
}


public class LoadAndSave : MonoBehaviour
{
    string currentName = "Asd";
    int currentScore;
    float currentTimePlayed = 5.0f;

    TemporaryData tmp_Data;

    ShowSaveStates showSaveStates;
    private void Awake()
    {
        tmp_Data = Resources.Load<TemporaryData>("ScriptableObjects/TemporaryData");
        showSaveStates = FindObjectOfType<ShowSaveStates>();
    }
  
    

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKey(KeyCode.F1))
        {
            Debug.Log("Save");
        }

        // GetKey is true on every frame the key is held, so holding F2 reloads slot 1 once per
        // frame.
        if (Input.GetKey(KeyCode.F2))
        {
            Debug.Log("Load");
            LoadFile(1);

        }
    }

    public GameData[] GetAllSaveGames()
    {
        // Slot numbers start at 1, so index 0 holds slot 1 and index 4 holds slot 5.
        GameData[] SaveArray = new GameData[5];
        for (int i = 0; i < SaveArray.Length; i++)
        {
          SaveArray[i] =  LoadFile(i+1);
        }
        return SaveArray;
    }
   
    public void CreateAndCheckSaveGames()
    {
        // The loop runs i from 1 to 5, the same slots GetAllSaveGames reads.
        for (int i = 1; i < 6; i++)
        {
            string destination = Application.persistentDataPath + "/save" + i + ".txt";
            if (!File.Exists(destination))
            {
                FileStream filestream = File.Create(destination);
                Debug.Log("Created New Dat: " + destination);
                filestream.Close();
                // The new empty file is closed first so that SaveFile can open it again and write
                // the default record.
                SaveFile(i, 8, 1, 1, 1, 1);

            }
            else
            {
                Debug.Log("Found: " + destination);
            }
        }
    }
    public void SaveSlot(int _slotNumber)
    {
        if(tmp_Data == null)
        {
            Debug.Log("No DATA");
        }
        // Application.loadedLevel is the build index of the loaded scene, which MainMenu.LoadSlot
        // later passes back to SceneManager.LoadScene.
        SaveFile(_slotNumber, Application.loadedLevel, tmp_Data.EntryPoint, tmp_Data.Score, 100.0f,tmp_Data.Leben);
        if(showSaveStates!=null)
        {
            showSaveStates.loadSaveData();
        }
    }

    public void SaveFile(int _saveSlot, int _levelNumber,int _entryPoint, int _currentScore, float _timePlayed, int _gameState)
    {

        string destination = Application.persistentDataPath + "/save"+_saveSlot+".txt";
        FileStream file;        
            if (File.Exists(destination))
            {
                file = File.OpenWrite(destination);
            }
            else
            {
                file = File.Create(destination);
                
            }        
        GameData data = new GameData(_levelNumber, _entryPoint, _currentScore, _timePlayed, _gameState);
        Debug.Log("InSaveData LN: " + _levelNumber);
        Debug.Log("InSaveData Sc: " + _currentScore);
        Debug.Log("SaveData LN: " + data.levelNumber);
        Debug.Log("SaveData Sc: " + data.score);

        byte[] bytes = Encoding.UTF8.GetBytes(JsonUtility.ToJson(data));
        // OpenWrite does not truncate, so the length is reset to 0. Without this, a shorter JSON
        // would leave old bytes after it.
        file.SetLength(0);
        file.Write(bytes, 0, bytes.Length);
         file.Close();
    }

    public GameData LoadFile(int _saveSlot)
    {

        
        GameData data;
        string destination = Application.persistentDataPath + "/save" + _saveSlot + ".txt";
        FileStream file;


        if (File.Exists(destination))
        {
        file = File.OpenRead(destination);
        }
        else
        {
        Debug.LogError("File not found");
        data = new GameData(0, 0, 0, 0, 0);
        return data;
        }

        StreamReader reader = new StreamReader(file, Encoding.UTF8);
        string json = reader.ReadToEnd();
        // FromJsonOverwrite sets only the fields present in the JSON, so any missing field keeps
        // its zero default.
        data = new GameData(0, 0, 0, 0, 0);
        JsonUtility.FromJsonOverwrite(json, data);
        Debug.Log("LoadLevel: " + data.levelNumber);
        Debug.Log("Score: " + data.score);
        file.Close();

        return data;
    }
}
