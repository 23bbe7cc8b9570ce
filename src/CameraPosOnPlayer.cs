using UnityEngine;

/// <summary>
/// Keeps this object factor units ahead of the character in the direction it faces.
/// </summary>
public class CameraPosOnPlayer : MonoBehaviour
{
    public float factor;
    public UnityStandardAssets._2D.PlatformerCharacter2D characterController;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
        if (characterController.M_FacingRight())
        {
            // Sets the full world position, so this object's own z is overwritten by the
            // character's.
            this.transform.position = Vector3.right * factor + characterController.transform.position;
        }
        else
        {
            this.transform.position = Vector3.right * -factor + characterController.transform.position;
        }
    }
}
