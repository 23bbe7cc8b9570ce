/*
 * Tracks whether colliders tagged Player, Platform or Enemy overlap this trigger, with one public
 * flag per tag for other scripts to poll. Enter and stay set the matching flag, and exit clears
 * it.
 */
using UnityEngine;

public class SensorBox : MonoBehaviour {

    public bool PlayerDetected;
    public bool WallDetected;
    public bool EnemyDetected;




    /// <summary>
    /// An exit clears the flag even while another collider with the same tag still overlaps. That
    /// collider's next stay callback sets it again.
    /// </summary>
    private void OnTriggerExit2D(Collider2D _other)
    {
        if (_other.gameObject.tag == "Player"){PlayerDetected = false;}
        if (_other.gameObject.tag == "Platform"){WallDetected = false;}
        if (_other.gameObject.tag == "Enemy"){EnemyDetected = false;}
    }
    private void OnTriggerEnter2D(Collider2D _other)
    {
        if (_other.gameObject.tag == "Player"){PlayerDetected = true;}
        else if (_other.gameObject.tag == "Platform"){WallDetected = true;}
        else if (_other.gameObject.tag == "Enemy"){EnemyDetected = true;}
    }
    private void OnTriggerStay2D(Collider2D _other)
    {
        // Each stay callback sets only its own flag; a collider with another tag changes none.
        if (_other.gameObject.tag == "Player" ){PlayerDetected = true;}
        else if (_other.gameObject.tag == "Platform"){WallDetected = true;}
        else if (_other.gameObject.tag == "Enemy"){EnemyDetected = true;}
        
    }

  
}
