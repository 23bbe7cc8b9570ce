/*
 * Tests entered triggers against edge tags: a left edge while pM.LookRight is true, or a right
 * edge while it is false.
 */
using UnityEngine;

public class EdgeDetector : MonoBehaviour
{
    public Player_Movement pM;

	private void Start ()
    {
		
	}
	
	private void Update ()
    {
		
	}

    private void OnTriggerEnter2D(Collider2D _other)
    {
        if(_other.gameObject.tag == "Edge_Left" && pM.LookRight == true)
        {

        }

        if(_other.gameObject.tag == "Edge_Right" && pM.LookRight == false)
        {

        }
    }    
}
