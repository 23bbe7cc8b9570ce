using UnityEngine;

/// <summary>
/// Mirrors the local x of this object whenever the character faces left.
/// </summary>
public class BugFix_BulletSpawnMirror : MonoBehaviour
{
    Vector3 localPosition;
   public UnityStandardAssets._2D.PlatformerCharacter2D platformerCharacter2D;
    // Start is called before the first frame update
    void Start()
    {
        // The start position is taken as the right-facing offset.
        localPosition = transform.localPosition;
    }

    // Update is called once per frame
    void Update()
    {
        if(platformerCharacter2D.M_FacingRight())
        {
            transform.localPosition = localPosition;
        }
        else
        {
            // E.g. local (0.5, 0.2, 0) becomes (-0.5, 0.2, 0) while facing left.
            transform.localPosition = new Vector3(localPosition.x*-1, localPosition.y, localPosition.z);
        }

    }
}
