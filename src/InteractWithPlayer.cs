using UnityEngine;

/// <summary>
/// Expects an object named "Player_1" with a SaveViaCheckpoint in its children at Start.
/// </summary>
public class InteractWithPlayer : MonoBehaviour
{
    GameObject Player1;
    SaveViaCheckpoint saveViaCheckpoint;
    // Start is called before the first frame update
    void Start()
    {
        Player1 = GameObject.Find("Player_1");
        saveViaCheckpoint = Player1.GetComponentInChildren<SaveViaCheckpoint>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void PlayerControlsAfterSaving()
    {
        saveViaCheckpoint.DeactivateSaveMenu();
    }
}
