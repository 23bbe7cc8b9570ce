using UnityEngine;

public class IngameMenuAppear : MonoBehaviour
{
    private GameObject menu;
    private bool isShowing;
    private GameObject saveMenu;
	// Use this for initialization
	void Start ()
    {
        // FindGameObjectWithTag skips inactive objects, so the menu must be active in the scene
        // and is hidden here.
        menu = GameObject.FindGameObjectWithTag("IngameMenu");
        menu.SetActive(false);
	}
	
	// Update is called once per frame
	void Update ()
    {
        if(Input.GetButtonDown("Menu"))        
        {
            menu.SetActive(true);
            // timeScale 0 freezes Time.time timers and FixedUpdate; Update still runs, so input
            // keeps being read.
            Time.timeScale = 0;
        }
    }
}
