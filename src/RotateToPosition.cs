/*
 * Turns this object toward target every frame, optionally adding a random offset between
 * Randomness.x and Randomness.y, then clamps it to a cone on the side the parent character faces.
 * The final z angle and the facing stay readable through the getters.
 */
using UnityEngine;

public class RotateToPosition : MonoBehaviour
{
    public bool random;
    public Vector2 Randomness;
    public Transform target;
    bool isRight;
    public UnityStandardAssets._2D.PlatformerCharacter2D character;
    private float eulerTemp;
    void Start()
    {
        character = GetComponentInParent<UnityStandardAssets._2D.PlatformerCharacter2D>();
    }

    public float GetEulerAngle()
    {
        return eulerTemp;
    }
    public bool GetIsRight()
    {
        return isRight;
    }

    float rotationZ;
    float sensitivityZ = 2;
    void lockedRotation()
    {

        rotationZ = transform.localEulerAngles.z;

        if (rotationZ < -90)
        {
            rotationZ = -90f;
        }

        transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, rotationZ);
    }

    void Update()
    {
        isRight = character.M_FacingRight();
        Vector3 differance = target.position - transform.position;
        float rotationZ = Mathf.Atan2(differance.y, differance.x) * Mathf.Rad2Deg;
        if (random)
        {
            float rand = Random.Range(Randomness.x, Randomness.y);
            transform.rotation = Quaternion.AngleAxis(rotationZ + rand, Vector3.forward);
        }
        else
        {
            transform.rotation = Quaternion.AngleAxis(rotationZ, Vector3.forward);
        }
        
        
        // Facing right, angles above 180 become negative so the clamp holds ±40 around horizontal;
        // aiming straight up at 90 ends at 40.
        if (isRight)
        {
            Vector3 v = transform.eulerAngles;

            if (v.z > 180) v.z -= 360;

            v.z = Mathf.Clamp(v.z, -40, 40);

            transform.eulerAngles = v;
        }
        else
        {
            Vector3 v = transform.eulerAngles;


            // Facing left, z stays between 140 and 220, so an angle of 350 becomes 220.
            v.z = Mathf.Clamp(v.z, 140, 220);
            transform.eulerAngles = v;
        }

        eulerTemp = transform.eulerAngles.z;

    }
}
