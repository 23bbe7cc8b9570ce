/*
 * Each frame, sets this object's scale to positive or negated unit values depending on whether the
 * referenced character faces right.
 */
using UnityEngine;
using UnityStandardAssets._2D;

public class FlipBasedOnCharacterOrientation : MonoBehaviour {

    public PlatformerCharacter2D platformerCharacter2D;
    private SpriteRenderer spriteRenderer;

    void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    void Update()
    {
        if (!platformerCharacter2D.M_FacingRight()) {
            // All three axes are negated, and any scale set elsewhere is overwritten every frame.
            transform.localScale = new Vector3(-1, -1, -1);
        }
        else
        {
            transform.localScale = new Vector3(1, 1, 1);
        }
    }
}
