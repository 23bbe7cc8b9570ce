/*
 * When an object tagged Player enters this trigger, the player is moved to LinkedPosition and the
 * camera jumps to the fixed world point NewCameraPos.
 */
using UnityEngine;

public class MapPortal : MonoBehaviour
{
    public Transform PlayerPos;
    public Transform CameraPos;
    public Vector3 NewCameraPos;
    public Transform LinkedPosition;


    // Start is called before the first frame update
    void Start()
    {
        
    }


    void SetToNewPos()
    {
        PlayerPos.position = LinkedPosition.position;
        CameraPos.position = NewCameraPos;
    }

    private void OnTriggerEnter2D(Collider2D _other)
    {
        if(_other.gameObject.tag == "Player")
        {
            SetToNewPos();
        } 
    }
}
