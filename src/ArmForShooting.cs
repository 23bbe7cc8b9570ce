/*
 * Each frame, reads the gun's Euler angle and facing side from the RotateToPosition and picks one
 * of five arm sprites by angle band. Right-facing bands lie around 0/360 degrees and left-facing
 * bands around 180. An angle outside every band, or exactly on a band bound, keeps the previous
 * sprite.
 */
using UnityEngine;

public class ArmForShooting : MonoBehaviour
{
    SpriteRenderer spriteRenderer;

    public Sprite Arm_HighUp;
    public Sprite Arm_Up;
    public Sprite Arm_Mid;
    public Sprite Arm_Down;
    public Sprite Arm_VeryDown;

    public RotateToPosition rotator;
    private float EulerAngleOfGun;
    // Start is called before the first frame update
    void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        EulerAngleOfGun = rotator.GetEulerAngle();
        Debug.Log(EulerAngleOfGun);
        // right side
        if (rotator.GetIsRight())
        {
            if (this.isBetween(320, 330, EulerAngleOfGun))
            {
                spriteRenderer.sprite = Arm_HighUp;
            }
            if (this.isBetween(330, 350, EulerAngleOfGun))
            {
                spriteRenderer.sprite = Arm_Up;
            }
            if (this.isBetween(20, 40, EulerAngleOfGun))
            {
                spriteRenderer.sprite = Arm_VeryDown;
            }
            if (this.isBetween(10, 20, EulerAngleOfGun))
            {
                spriteRenderer.sprite = Arm_Down;
            }
            // Arm_Mid spans the wrap-around at 360, so both 355 and 5 select it.
            if (this.isBetween(0, 10, EulerAngleOfGun) || this.isBetween(350, 360, EulerAngleOfGun))
            {
                spriteRenderer.sprite = Arm_Mid;
            }
        } // left side
        else
        {
            // Here larger angles give higher poses: 215 selects Arm_HighUp and 145 selects
            // Arm_VeryDown.
            if (this.isBetween(210, 220, EulerAngleOfGun))
            {
                spriteRenderer.sprite = Arm_HighUp;
            }
            if (this.isBetween(190, 210, EulerAngleOfGun))
            {
                spriteRenderer.sprite = Arm_Up;
            }
            if (this.isBetween(160, 190, EulerAngleOfGun))
            {
                spriteRenderer.sprite = Arm_Mid;
            }
            if (this.isBetween(150, 160, EulerAngleOfGun))
            {
                spriteRenderer.sprite = Arm_Down;
            }
            if (this.isBetween(140, 150, EulerAngleOfGun))
            {
                spriteRenderer.sprite = Arm_VeryDown;
            }
        }
    }

    /// <summary>
    /// Both bounds are exclusive: isBetween(10, 20, 20) is false, so an angle of exactly 20 matches
    /// no band.
    /// </summary>
    private bool isBetween(float valueMin, float ValueMax, float ValueToCheck)
    {
        if (ValueToCheck > valueMin && ValueToCheck < ValueMax)
        {
            return true;
        }
        return false;
    }
}
