/*
 * Drives a four-item vertical menu from the "Vertical" input axis. Update turns stick or key
 * presses into a selection index kept between 1 and 4. MainMenu then marks only the matching
 * button as selected, every frame. Only the first item acts on confirm, by loading the map scene.
 */
using UnityEngine;


public class A_UI_MainMenu : MonoBehaviour
{
    private enum MenuStates { MainMenu, Options, Credits, Exit};

    public A_UI_Button B_StartGame;
    public A_UI_Button B_Options;
    public A_UI_Button B_Credits;
    public A_UI_Button B_Exit;

    /// <summary>
    /// Starts at 0, but it is clamped to 1 before the first MainMenu call, so the first item is
    /// selected at start.
    /// </summary>
    public int currentState= 0;
    private float nextInput;
    /// <summary>
    /// This is the minimum gap between steps: holding the stick moves the selection once every 0.1
    /// seconds rather than every frame.
    /// </summary>
    private float nextInputInSeconds = 0.1f;
    private float Threshhold = 0.5f;
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        float axisVertical = Input.GetAxis("Vertical");

       

        if (Time.time > nextInput)
        {
            // Pushing up (above 0.5) moves toward item 1, and pushing down (below -0.5) moves
            // toward item 4. Smaller axis values are ignored.
            if (axisVertical > Threshhold)
            {
                currentState--;
                nextInput = Time.time + nextInputInSeconds;
            }

            if (axisVertical < -Threshhold)
            {
                currentState++;
                nextInput = Time.time + nextInputInSeconds;
            }
        }
        Debug.Log(currentState);

        // Clamping after the step stops the selection at the ends: pressing up on item 1 gives 0,
        // which is clamped back to 1.
        currentState = Mathf.Clamp(currentState, 1, 4);
        MainMenu();
    }

    bool InputConfirm()
    {
        return Input.GetButton("A");
    }

    void MainMenu()
    {
           if (currentState == 1)
            {
                B_StartGame.isSelected = true;
                B_Options.isSelected = false;
                B_Credits.isSelected = false;
                B_Exit.isSelected = false;
                // GetButton is true on every frame the button is held, so the load starts as soon
                // as it is down while item 1 is selected.
                if (InputConfirm())
                {
                    Application.LoadLevel("Map_Screen");
                }
            }
            if (currentState == 2)
            {
                B_StartGame.isSelected = false;
                B_Options.isSelected = true;
                B_Credits.isSelected = false;
                B_Exit.isSelected = false;
            }
            if (currentState == 3)
            {
                B_StartGame.isSelected = false;
                B_Options.isSelected = false;
                B_Credits.isSelected = true;
                B_Exit.isSelected = false;
            }
            if (currentState == 4)
            {
                B_StartGame.isSelected = false;
                B_Options.isSelected = false;
                B_Credits.isSelected = false;
                B_Exit.isSelected = true;
            }
    }
}
