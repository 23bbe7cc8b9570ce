/*
 * Button handlers for an in-game menu panel; restarting, resuming and loading another scene each
 * reset Time.timeScale to 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class IngameMenu : MonoBehaviour
{
    public GameObject IngameMenuObj;
    void Awake()
    {
       
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void RestartScene()
    {
        // SceneManager.LoadScene finishes after the current frame, so the timeScale reset below
        // still runs first.
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        Time.timeScale = 1f;
    }
    public void DeactivateObj()
    {
        IngameMenuObj.SetActive(false);
    }
    public void PlayGame()
    {
        Time.timeScale = 1f;
        DeactivateObj();
    }
    public void LoadMap()
    {
        SceneManager.LoadScene("Map_Screen");
        Time.timeScale = 1f;
    }
    
    public void LoadMainMenu()
    {
        SceneManager.LoadScene("MainMenu");
        Time.timeScale = 1f;
    }
}
