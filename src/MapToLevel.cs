/*
 * Ends a level while the player stands in this trigger. It shows ActivationScreen, starts a fade
 * and turns on god mode, then half a second later records the entry point in the shared
 * TemporaryData asset, saves player values and loads the linked scene. Leaving the trigger hides
 * the screen.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MapToLevel : MonoBehaviour
{
    public GameObject ActivationScreen;
    public LevelLink levelLink;
    /// <summary>
    /// Loaded from Resources in Start, and LoadNextScene writes into it, so the asset must exist at
    /// that path.
    /// </summary>
    private TemporaryData tmp_Data;
    private Blende blende;
    private bool LevelEndisSet;
    private HealthManager healthManager;
    private InitPlayerValues initPlayerValues;

    // Start is called before the first frame update
    void Start()
    {
        blende = FindObjectOfType<Blende>();
        healthManager = FindObjectOfType<HealthManager>();
        initPlayerValues = FindObjectOfType<InitPlayerValues>();
        ActivationScreen.SetActive(false);
        tmp_Data = Resources.Load<TemporaryData>("ScriptableObjects/TemporaryData");
        if (tmp_Data != null) Debug.Log("FoundPath");
    }

 

    void OnTriggerStay2D(Collider2D _other)
    {
        if(_other.gameObject.tag == "Player")
        {
            // LevelEndisSet latches after the first pass with a levelLink, so the fade and delayed
            // load start once even though this runs every physics step.
            if (!LevelEndisSet)
            {
                ActivationScreen.SetActive(true);
                if (levelLink != null)
                {
                    if (blende != null)
                    {
                        blende.FadeOut();
                    }
                    healthManager.SetGodMode(true);
                    Invoke("LoadNextScene", 0.5f);
                    LevelEndisSet = true;
                }
               
            }
          

        }
    }

    void LoadNextScene()
    {
        tmp_Data.EntryPoint = (int)levelLink.stageEnter;
        initPlayerValues.SaveTemporaryData();
        SceneManager.LoadScene(levelLink.NextLevelName);
    }


    void OnTriggerExit2D(Collider2D _other)
    {
        if (_other.gameObject.tag == "Player")
        {
            ActivationScreen.SetActive(false);
        }
    }
}
