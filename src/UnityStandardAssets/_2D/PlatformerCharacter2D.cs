using System;
using UnityEngine;

namespace UnityStandardAssets._2D
{
    /// <summary>
    /// Physics body for the player: ground and ceiling checks, ladder velocity, impulses,
    /// horizontal movement, coyote-time jumps and facing.
    /// </summary>
    public class PlatformerCharacter2D : MonoBehaviour
    {
        [SerializeField] private float m_MaxSpeed = 10f;                    // The fastest the player can travel in the x axis.
        [SerializeField] private float m_JumpForce = 400f;                  // Amount of force added when the player jumps.
        [Range(0, 1.5f)] [SerializeField] private float m_AirSpeed = 0.36f;              // Amount of maxSpeed applied to air Movement.
        [SerializeField] private bool m_AirControl = false;                 // Whether or not a player can steer while jumping;
        [SerializeField] private LayerMask m_WhatIsGround;                  // A mask determining what is ground to the character

        private Transform m_GroundCheck;    // A position marking where to check if the player is grounded.
        const float k_GroundedRadius = .2f; // Radius of the overlap circle to determine if grounded
        public bool m_Grounded;
        private Transform m_CeilingCheck;   // A position marking where to check for ceilings
        const float k_CeilingRadius = .2f; // Radius of the overlap circle to determine if the player can stand up
        private Animator m_Anim;            // Reference to the player's animator component.
        private Rigidbody2D m_Rigidbody2D;
        private bool m_FacingRight = true;  // For determining which way the player is currently facing.

        public bool WalkSlopes = false;

        public bool ghostJump;
        private bool lastFrame;

        public bool allowMiroorPlayer = true;

        private SpriteRenderer spriteRenderer;
      
        private void Awake()
        {
            // Setting up references.
            m_GroundCheck = transform.Find("GroundCheck");
            m_CeilingCheck = transform.Find("CeilingCheck");
            m_Anim = GetComponent<Animator>();
            m_Rigidbody2D = GetComponent<Rigidbody2D>();
        }


        private void Update()
        {

            // The player is grounded if a circlecast to the groundcheck position hits anything designated as ground
            // This can be done using layers instead but Sample Assets will not overwrite your project settings.
            m_Grounded = false;
            // m_Grounded is recomputed every Update from any ground-layer collider in the circle
            // other than this object's own.
            Collider2D[] colliders = Physics2D.OverlapCircleAll(m_GroundCheck.position, k_GroundedRadius, m_WhatIsGround);
            foreach (Collider2D c in colliders)
            {
                if (c.gameObject != gameObject)
                {
                    m_Grounded = true;
                }

            }


            // Set the grounded animation
            if(m_Anim != null)
            m_Anim.SetBool("Ground", m_Grounded);
        }

        /// <summary>
        /// Called from Move on each physics step. When the previous call was grounded and this one
        /// is not, no jump was asked for and the body is not rising from one, ghostJump opens for
        /// 0.2 s.
        /// </summary>
        public void CheckForGhostJump(bool _jump)
        {
            if(!m_Grounded)
            {
                if(lastFrame && !_jump && m_Rigidbody2D.velocity.y <= 0)
                {
                    Debug.Log("GhostJump");
                    ghostJump = true;
                    Invoke("GhostJumpFalse", 0.2f);
                }
            }
            lastFrame = m_Grounded;
           
        }

        public void GhostJumpFalse()
        {
            ghostJump = false;
        }

        public bool CheckCeiling()
        {
            // This uses a 0.1 by 1 box, unlike the 0.2 radius circle Move uses to keep a crouch.
            if (Physics2D.OverlapBox(m_CeilingCheck.position, new Vector2(0.1f, 1f), 0f, m_WhatIsGround))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        private void FixedUpdate()
        {

        }

        public void MoveLadder(float move)
        {
            Debug.Log("MoveValue" + move);

            // Climbing starts at a quarter tilt and rises at 1.5, while descending needs half a
            // tilt and drops at 10.
            if (move >= 0.25f)
            {
                
                m_Rigidbody2D.velocity = new Vector2(0, 1.5f);
            }
            else if (move < -0.5f)
            {
                m_Rigidbody2D.velocity = new Vector2(0, -10);
            }
            else
            {
                m_Rigidbody2D.velocity = new Vector2(0, 0);
            }
        }


        public void Jump(Vector2 Direction)
        {
            m_Rigidbody2D.AddForce((Direction * m_JumpForce), ForceMode2D.Impulse);
        }

        public void Jump2(Vector2 Direction, float _jumpForce)
        {
            // Jump2 uses continuous force scaled by deltaTime, unlike the impulses of Jump and
            // Jump3.
            m_Rigidbody2D.AddForce((Direction * _jumpForce * Time.deltaTime));
        }

        public void Jump3(Vector2 Direction, float _jumpForce)
        {
            m_Rigidbody2D.AddForce((Direction * _jumpForce), ForceMode2D.Impulse);
        }

        /// <summary>
        /// The move value arrives already scaled by fixedDeltaTime. For example, full input gives 1
        /// × 0.02 = 0.02, a velocity of 0.2 on the ground and 0.072 in the air with air control.
        /// </summary>
        public void Move(float move, bool crouch, bool jump)
        {

            // If crouching, check to see if the character can stand up
            CheckForGhostJump(jump);
            if (!crouch && m_Anim.GetBool("Crouch"))
            {
                // If the character has a ceiling preventing them from standing up, keep them crouching
                if (Physics2D.OverlapCircle(m_CeilingCheck.position, k_CeilingRadius, m_WhatIsGround))
                {
                    crouch = true;
                }
            }

            // Set whether or not the character is crouching in the animator
            m_Anim.SetBool("Crouch", crouch);

            //only control the player if grounded or airControl is turned on
            if (m_Grounded || m_AirControl)
            {
                // Reduce the speed in the air by the airSpeed multiplier
                move = (m_Grounded ? move : move * m_AirSpeed);


                if (crouch)
                    move = 0;

                // Move the character
                
                m_Rigidbody2D.velocity = new Vector2(move * m_MaxSpeed, m_Rigidbody2D.velocity.y);
                // If the input is moving the player right and the player is facing left...
                if (move > 0 && !m_FacingRight && allowMiroorPlayer)
                {
                    // ... flip the player.
                    Flip();
                }
                // Otherwise if the input is moving the player left and the player is facing right...
                else if (move < 0 && m_FacingRight && allowMiroorPlayer)
                {
                    // ... flip the player.
                    Flip();
                }
            }
            // If the player should jump...
            if (m_Grounded || ghostJump)
            {
                if (jump)
                {
                
                    // Add a vertical force to the player.
                    m_Grounded = false;
                    m_Anim.SetBool("Ground", false);
                    // The jump adds move × 1000 sideways next to m_JumpForce up, for example 20
                    // beside 400 at full input.
                    m_Rigidbody2D.AddForce(new Vector2(move * 1000, m_JumpForce));
                    CancelInvoke("GhostJumpFalse");
                    // The coyote window closes as soon as it is used, so it cannot give a second
                    // jump.
                    GhostJumpFalse();
                }
             
            }
        }


        public void SimpleMove(float move)
        {
            m_Rigidbody2D.velocity = new Vector2(move * m_MaxSpeed, m_Rigidbody2D.velocity.y);
        }

        public void StopMovement()
        {
            m_Rigidbody2D.velocity = new Vector2(0, m_Rigidbody2D.velocity.y);
        }

        public void Flip()
        {
            // Switch the way the player is labelled as facing.
            m_FacingRight = !m_FacingRight;

            // Multiply the player's x local scale by -1.
            Vector3 theScale = transform.localScale;
            // Negating the local x scale also mirrors every child object.
            theScale.x *= -1;
            transform.localScale = theScale;
        }

        public bool M_FacingRight()
        {
            return m_FacingRight;
        }


    }
}
