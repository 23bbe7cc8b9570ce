/*
 * Shows message through MessageOnScreen when the player enters while attack or the left mouse
 * button is held, and hides it when the player leaves.
 */
using UnityEngine;

public class TriggerMessage : MonoBehaviour {

    public MessageOnScreen messageOnScreen;
    [TextArea(15, 20)]
    public string message;

	
	void Start () {
		
	}

    // Update is called once per frame
    void Update () {
		
	}

    void OnTriggerEnter2D(Collider2D collision)
    {
        // The buttons are read only at the moment of entry, so pressing them later inside the zone
        // shows nothing.
        if(collision.tag == "Player" && (Input.GetButton("Player1_Attack") || Input.GetMouseButton(0)))
        {
            messageOnScreen.ActivateText();
            messageOnScreen.DisplayConstantText(message);

        }
    }
    void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            messageOnScreen.DeactivateText();
         

        }
    }
}
