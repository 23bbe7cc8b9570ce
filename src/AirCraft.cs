/*
 * Gives a 2D character flap-style flight. Update reads the horizontal axis to face the sprite left
 * or right and records a jump press. FixedUpdate turns that press into one upward impulse on the
 * Rigidbody2D.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class AirCraft : MonoBehaviour
{

    Rigidbody2D rb2D;
    float horizontal;
    Animator animator;
    SpriteRenderer spriteRenderer;
    /// <summary>
    /// Carries a jump press from Update to the next FixedUpdate, because GetButtonDown is true for
    /// one rendered frame only, and that frame may have no physics step.
    /// </summary>
    bool doFlap;

    public float FlapForce = 10;
    // Start is called before the first frame update
    void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        rb2D = GetComponent<Rigidbody2D>();
        doFlap = false;
        animator = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        horizontal = CrossPlatformInputManager.GetAxis("Horizontal");
        // Zero input keeps the sprite unflipped, so it faces right when idle.
        if (horizontal < 0)
        {
            spriteRenderer.flipX = true;
        }
        else
        {
            spriteRenderer.flipX = false;
        }

    if (CrossPlatformInputManager.GetButtonDown("Player1_Jump"))
        {
            doFlap = true;
        }
    }

    void FixedUpdate()
    {
        if(doFlap)
        {
            Flap();
            doFlap = false;
        }
    }
void Flap()
    {
        animator.SetTrigger("Flap");
        // The push is mostly vertical with a small sideways part: with horizontal 1, FlapForce 10
        // and a fixed step of 0.02 s, the impulse is (0.02, 0.2).
        rb2D.AddForce(new Vector2(horizontal * 0.1f, 1) * FlapForce * Time.fixedDeltaTime, ForceMode2D.Impulse);
    }
}
