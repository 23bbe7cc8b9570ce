/*
 * Drives a body's vertical motion by hand. Each frame it checks for ground under GroundChecker,
 * adds gravity while airborne, and adds upward speed while a jump window opened by Jump lasts. The
 * result is written as the rigidbody's velocity in FixedUpdate, replacing it at every physics
 * step.
 */
using UnityEngine;

public class Enemy_GravityAndJump : MonoBehaviour
{
    [SerializeField] private LayerMask m_WhatIsGround;
    private bool jump;
    private float jumpTimer;
    public float gravity;
    private float gravityOriginal;
    private bool isGrounded;
    public Transform GroundChecker;

    private Rigidbody2D rb2D;
    private Animator animator;

    [Header("Jump & Fall ")]
    public float jumpEnergy = 1;

    public float jumpTime = 1;
    private Vector2 newVelocity = Vector2.zero;

    // Use this for initialization
    private void Start()
    {
        animator = GetComponent<Animator>();
        rb2D = GetComponent<Rigidbody2D>();
    }

    private void Update()
    {
        CheckGround();
        Gravity();
        // The order matters: on ground, Gravity zeroes the vertical speed before JumpCalculation
        // adds the jump, so a jump from the ground starts from zero.
        JumpCalculation();
    }

    private void FixedUpdate()
    {
        rb2D.velocity = newVelocity;
    }

    private void Gravity()
    {
        if (!isGrounded)
        {
            // gravity is the speed gained per second, whatever the frame rate.
            newVelocity += Vector2.down*gravity*Time.deltaTime;
        }

        else
        {
            // On ground, vertical speed resets to zero and the current horizontal speed is kept.
            newVelocity = new Vector2(rb2D.velocity.x, 0);
        }
    }

    private void CheckGround()
    {
        isGrounded = false;

        // Any collider on the ground layers within 0.2 units, other than this object's own, counts
        // as ground.
        Collider2D[] colliders = Physics2D.OverlapCircleAll(GroundChecker.position, 0.2f, m_WhatIsGround);
        foreach (Collider2D c in colliders)
        {
            if (c.gameObject != gameObject)
                isGrounded = true;
        }

        animator.SetBool("IsGrounded", isGrounded);
    }

    public void Jump()
    {
        // Adds jumpEnergy upward per second for jumpTime seconds. Calling it again restarts the
        // window.
        jumpTimer = Time.time + jumpTime;
        jump = true;
        Debug.Log("Jump");
    }

    private void JumpCalculation()
    {
        if (jump)
        {
            if (Time.time < jumpTimer)
            {
                // Jump speed builds up over the window. With jumpEnergy 10 and jumpTime 0.5, the
                // body gains about 5 units per second upward, less the gravity added over the same
                // time.
                newVelocity += Vector2.up*jumpEnergy*Time.deltaTime;
            }
            else
            {
                jump = false;
            }
        }
    }
}
