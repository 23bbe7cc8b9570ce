/*
 * Ends a cutscene early: releasing Player1_Jump zeroes the timer of LoadLevelAutomaticByTimer and
 * calls ChangeLevel.
 */
using UnityEngine;

public class SkipCutscene : MonoBehaviour {

	// Use this for initialization
    LoadLevelAutomaticByTimer loadLevelAutomaticByTimer;
    /// <summary>
    /// Latches after the first skip so that ChangeLevel runs only once.
    /// </summary>
    bool skipIsSet;
	void Start () {
        loadLevelAutomaticByTimer = GetComponent<LoadLevelAutomaticByTimer>();
	}
	
	// Update is called once per frame
	void Update () {
        if (Input.GetButtonUp("Player1_Jump")&& skipIsSet == false)
        {
            loadLevelAutomaticByTimer.secondsToChange = 0;

            loadLevelAutomaticByTimer.ChangeLevel();

            skipIsSet = true;
        }

	}
}
