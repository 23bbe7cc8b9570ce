using UnityEngine;

public class SaveViaCheckpoint : MonoBehaviour
{
    GameObject saveMenu;
    bool allowToSave;

    Platformer2DUserControl controls;
    ShowSaveStates showSaveStates;
    bool Bugfix;

    // Start is called before the first frame update
    void Start()
    {
        controls = GetComponent<Platformer2DUserControl>();
        // The save menu is the object that holds ShowSaveStates; it must be active in the scene
        // to be found and is hidden here.
        showSaveStates = FindObjectOfType<ShowSaveStates>();
        saveMenu = showSaveStates.gameObject;
        saveMenu.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        // Pressing up past 0.25 inside a checkpoint freezes player controls and opens the save
        // menu.
        if (allowToSave && Input.GetAxis("Player1_Vertical") > 0.25f)
        {
            controls.enabled = false;
            saveMenu.SetActive(true);
        }
    }


    public void DeactivateSaveMenu()
    {
        saveMenu.SetActive(false);
        controls.enabled = true;
    }




    /// <summary>
    /// Only objects tagged Checkpoint enable saving.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.tag == "Checkpoint")
        {
            allowToSave = true;
            Debug.Log("ATS" + allowToSave);
        }
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag == "Checkpoint")
        {
            allowToSave = false;
            // Leaving the checkpoint always closes the menu and restores controls.
            saveMenu.SetActive(false);
            controls.enabled = true;
            Debug.Log("ATS" + allowToSave);
        }
    }


}
