/*
 * Loads the level named in a LevelLink after secondsToChange seconds, either at Start when
 * startLevelChange is set or whenever ChangeLevel is called. Just before loading, the coroutine
 * stores the link's entry stage as an int in the shared TemporaryData, so the next scene finds it
 * there.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadLevelAutomaticByTimer : MonoBehaviour
{
    [Header("Next Level")]
    public LevelLink levelLink;
    
    [Header("Controls")]
    public bool startLevelChange;
    public float secondsToChange;

    TemporaryData tmp_Data;
    // Start is called before the first frame update
    void Start()
    {
        tmp_Data = Resources.Load<TemporaryData>("ScriptableObjects/TemporaryData");
        if(startLevelChange)
        {
            ChangeLevel();
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void ChangeLevel()
    {
        StartCoroutine(LevelChangeMachine());
    }
    IEnumerator LevelChangeMachine()
    {
        yield return new WaitForSeconds(secondsToChange);
        tmp_Data.EntryPoint = (int)levelLink.stageEnter;
        SceneManager.LoadScene(levelLink.NextLevelName);
    }
}
