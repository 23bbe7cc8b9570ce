/*
 * Moves a player and a camera transform to a linked point when the player touches a trigger. A
 * plain portal teleports on entry. A door only marks the player as inside and shows its arrow
 * while they stay, then teleports on each frame the vertical axis is above 0.5.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class InLevelPortal : MonoBehaviour
{
    public bool IsDoor;
    bool isTriggered;
    public GameObject Arrow;

    public Transform PlayerPos;
    public Transform CameraPos;
    public Transform LinkedPosition;

    // Start is called before the first frame update
    void Start()
    {
        if(IsDoor)
        {
            Arrow.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if(IsDoor)
        {
            Arrow.SetActive(isTriggered);
            float input = Input.GetAxis("Vertical");
            if(isTriggered && input > 0.5f)
            {
                SetToNewPos();
            }
        }

    }
    /// <summary>
    /// The player and the camera both take the linked point's full position, z included.
    /// </summary>
    void SetToNewPos()
    {
        PlayerPos.position = LinkedPosition.position;
        CameraPos.position = LinkedPosition.position;
    }
    void OnTriggerEnter2D(Collider2D _other)
    {
        if (_other.gameObject.tag == "Player")
        {
            isTriggered = true;
            if (!IsDoor)
            {
                SetToNewPos();
            }
        }
    }
    void OnTriggerExit2D(Collider2D _other)
    {
        if (_other.gameObject.tag == "Player")
        {
            isTriggered = false;
        }
    }
}
