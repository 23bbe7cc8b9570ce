/*
 * Makes falls faster than rises by switching the Rigidbody2D's gravity scale every physics step:
 * fallMultiplier (2.5 by default) while moving down, normalgravityScale otherwise.
 */
using UnityEngine;

public class BetterJump : MonoBehaviour
{
    Rigidbody2D rb;
    public float normalgravityScale = 1;
    public float fallMultiplier = 2.5f;
    public float lowJumpMultiplier = 2f;
    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
    }

    void FixedUpdate()
    {
        if(rb.velocity.y <0)
        {
            rb.gravityScale = fallMultiplier;
        }
        else
        {
            rb.gravityScale = normalgravityScale;
        }
    }
}
