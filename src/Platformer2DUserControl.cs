/*
 * Turns player input into character actions: walking, jumping with a short grace window,
 * crouching, ladder climbing, dropping through platforms, grabbing and climbing ledges, attacks
 * and knockback on damage. Update reads the axes, runs any scripted climb, detects edges and
 * ladders and records the jump request. FixedUpdate then hands the stored horizontal input, crouch
 * and jump flags to PlatformerCharacter2D.Move or MoveLadder and clears m_Jump. Most input is
 * gated by inActiveTimer.readyForAction, and most state changes call SetTimer with a duration.
 * Scripted moves set gravityScale to 0, step the transform with MoveTowards and restore
 * gravityScaleNormal on arrival.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class Platformer2DUserControl : MonoBehaviour
{
    /// <summary>
    /// Copied from HealthManager.isDead at the start of each Update; while true, the jump, attack,
    /// ladder and movement branches are skipped.
    /// </summary>
    public bool isDead;

    /// <summary>
    /// Its readyForAction flag gates most input handling here; SetTimer is called with a duration
    /// in seconds after grabs, climbs, landings and hits.
    /// </summary>
    public InActiveTimer inActiveTimer;

    private UnityStandardAssets._2D.PlatformerCharacter2D m_Character;
    private Player_Shoot m_playerShoot;
    private BoxCollider2D boxCol2D;
    /// <summary>
    /// Set in Update, read by Jumping and by Move in FixedUpdate, then cleared at the end of
    /// FixedUpdate; the button is only polled while it is false, so a press is kept until the next
    /// physics step.
    /// </summary>
    private bool m_Jump;
    private bool m_Shoot;

    private float horizontalMovement;
    private float verticalMovement;

    private Rigidbody2D rb2D;

    private bool AtLadder;
    public LayerMask WhatIsLadder;
    public LayerMask WhatIsPermeableGround;
    public LayerMask WhatIsEdge;
    /// <summary>
    /// Platform found by the 1.25-unit downward ray; it is deactivated while down is held and
    /// reactivated in any ready frame whose upward ladder ray hits nothing.
    /// </summary>
    private GameObject lastPermeablePlatform;

    private Animator animator;

    public GameObject jumpEffect;
    public Transform jumpStartPos;


    public bool m_Crouch;


    //Edge 
    private Vector2 newPos;

   

    //Ladder 
    private Vector3 HangPosition = Vector3.zero;
    private Vector3 ClimbTarget;
    private bool hasJumped;

    /// <summary>
    /// True while hanging from a high ledge: horizontal input is zeroed, and flipping, jumping and
    /// attacks are blocked.
    /// </summary>
    private bool isAtHighEdge;
    /// <summary>
    /// Set once a climb-up or drop has started from the current hang, so that input acts only once;
    /// cleared when a new hang or step-up climb starts and by ResetHigEdge.
    /// </summary>
    private bool wasOnHighEdge;
    /// <summary>
    /// Set during climb state 3 so the low-edge check in EdgeHandling starts the step-up climb
    /// without the up key; cleared when state 1 runs.
    /// </summary>
    private bool ForcedClimbSmallEdge;
    /// <summary>
    /// Gravity restored after ladders, hangs and scripted climbs, which run with gravity 0.
    /// </summary>
    private float gravityScaleNormal = 0.3f;



    private SpriteRenderer spriteRenderer;
    private HealthManager healthManager;
    public CameraShake cameraShake;


    //Input 
    public string JumpInput;
    public string AttackInput;
    public string SecondaryAttackInput;
    public string ClimbInput;
    public string AimInput;
    public string HorizontalInput;
    public string VerticalInput;

    private bool GodMode;
    private GameProgress gameProgress;

    /// <summary>
    /// 1 from a jump until SetHasJumped runs 0.25 s later; a new jump is only read while it is 0.
    /// </summary>
    private int JumpNumber;

    /// <summary>
    /// While true, Update calls ClimbWall each frame; cleared when a climb arrives or on damage.
    /// </summary>
    private bool movetoPosition;
    private bool HorizontalForce;
    /// <summary>
    /// True for 0.5 s after a hit or until the next landing; ApplyDamage ignores hits while it is
    /// set.
    /// </summary>
    private bool DamageFly;

    /// <summary>
    /// State 3 is the high-ledge climb straight up to FirstPos; ClimbWall advances the states.
    /// </summary>
    private int ClimbWallState; // 0 = Not climb , 1 = Go Up 2 = Go Forward

    /// <summary>
    /// Waypoints of the scripted climbs: states 1 and 3 move to FirstPos, state 2 to SecondPos.
    /// </summary>
    private Vector3 FirstPos;
    private Vector3 SecondPos;

    /// <summary>
    /// Target 2 units above the point where the ladder ray stopped hitting; LadderToPlatform moves
    /// there while ClimbLadderUp is true.
    /// </summary>
    private Vector3 LadderToPlatformPosition;
    private bool ClimbLadderUp;

    /// <summary>
    /// Components come from this object; CameraShake and GameProgress are searched scene-wide, may
    /// be null and are checked before use.
    /// </summary>
    private void Awake()
    {
        // Setting up references.
        m_Character = GetComponent<UnityStandardAssets._2D.PlatformerCharacter2D>();
        m_playerShoot = GetComponent<Player_Shoot>();
        boxCol2D = GetComponent<BoxCollider2D>();
        rb2D = GetComponent<Rigidbody2D>();
        animator = GetComponent<Animator>();
        spriteRenderer = GetComponent<SpriteRenderer>();
        healthManager = GetComponent<HealthManager>();
        cameraShake = FindObjectOfType<CameraShake>();
        gameProgress = FindObjectOfType<GameProgress>();

    }


    public void SetNewPos()
    {
        transform.position = newPos;
    }

    public bool GetHighEdge()
    {
        return isAtHighEdge;
    }

    private void CheckIfPlayerCanShoot()
    {
        float _raylength = 0.35f;
        float _raylength2 = 0.7f;
     
        Vector3 rayPoint = transform.position + new Vector3(0, 1.8f, 0);
        Vector3 rayPoint2 = transform.position + new Vector3(_raylength , 1.8f, 0);
        RaycastHit2D ShootRay = Physics2D.Raycast(rayPoint, Vector2.right, _raylength, WhatIsEdge);
        Debug.DrawRay(rayPoint, new Vector2(_raylength, 0), Color.red);
    }


    /// <summary>
    /// Casts two ray pairs in the facing direction, each a forward ray plus a downward ray from its
    /// far end. An edge exists where the downward ray hits but the forward ray does not, meaning a
    /// surface top with open space above it. The low pair triggers the step-up climb and the high
    /// pair the ledge hang.
    /// </summary>
    private void EdgeHandling()
    {

        RaycastHit2D wallHit;
        RaycastHit2D topHit;

        // Example facing right at (0,0): the forward ray runs from (0,0.5) to (0.5,0.5) and the
        // downward ray from (0.5,0.5) to (0.5,-0.5); facing left mirrors the x offsets.
        if (m_Character.M_FacingRight())
        {
            float _raylength = 0.5f;
            float _raylength2 = 1;
            //wall
            Vector3 rayPoint = transform.position + new Vector3(0, _raylength2 / 2, 0);
            Vector3 rayPoint2 = transform.position + new Vector3(_raylength, _raylength2 / 2, 0);
            wallHit = Physics2D.Raycast(rayPoint, Vector2.right, _raylength, WhatIsEdge);
            topHit = Physics2D.Raycast(rayPoint2, new Vector2(0, -1), _raylength2, WhatIsEdge);
            Debug.DrawRay(rayPoint, new Vector2(_raylength, 0), Color.red);
            Debug.DrawRay(rayPoint2, new Vector2(0, -_raylength2), Color.blue);
        }
        else
        {
            float _raylength = 0.5f;
            float _raylength2 = 1;
            //wall
            Vector3 rayPoint = transform.position + new Vector3(0, _raylength2 / 2, 0);
            Vector3 rayPoint2 = transform.position + new Vector3(-_raylength, _raylength2 / 2, 0);
            wallHit = Physics2D.Raycast(rayPoint, Vector2.left, _raylength, WhatIsEdge);
            topHit = Physics2D.Raycast(rayPoint2, new Vector2(0, -1), _raylength2, WhatIsEdge);
            Debug.DrawRay(rayPoint, new Vector2(-_raylength, 0), Color.red);
            Debug.DrawRay(rayPoint2, new Vector2(0, -_raylength2), Color.blue);
        }

        //ledge


        RaycastHit2D highWallHit; //Hg
        RaycastHit2D highTopHit;//Hg
        // High pair facing right at (0,0): forward from (0,1.8) to (0.35,1.8), downward from
        // (0.35,1.8) to (0.35,1.1).
        if (m_Character.M_FacingRight())
        {
            float _raylength = 0.35f;
            float _raylength2 = 0.7f;
            //wall
            Vector3 rayPoint = transform.position + new Vector3(0, 1.8f, 0);
            Vector3 rayPoint2 = transform.position + new Vector3(_raylength , 1.8f, 0);
            highWallHit = Physics2D.Raycast(rayPoint, Vector2.right, _raylength, WhatIsEdge);
            highTopHit = Physics2D.Raycast(rayPoint2, new Vector2(0, -1), _raylength2, WhatIsEdge);
            Debug.DrawRay(rayPoint, new Vector2(_raylength, 0), Color.red);
            Debug.DrawRay(rayPoint2, new Vector2(0, -_raylength2), Color.green);

        }
        else
        {
            float _raylength = 0.35f;
            float _raylength2 = 0.7f;
            //wall
            Vector3 rayPoint = transform.position + new Vector3(0, 1.8f, 0);
            Vector3 rayPoint2 = transform.position + new Vector3(-_raylength, 1.8f, 0);
            highWallHit = Physics2D.Raycast(rayPoint, Vector2.left, _raylength, WhatIsEdge);
            highTopHit = Physics2D.Raycast(rayPoint2, new Vector2(0, -1), _raylength2, WhatIsEdge);
            Debug.DrawRay(rayPoint, new Vector2(-_raylength, 0), Color.red);
            Debug.DrawRay(rayPoint2, new Vector2(0, -_raylength2), Color.green);
        }


        //drop down 
        if (isAtHighEdge)
        {
            // While hanging, up or jump starts climb state 3 and down lets go with normal gravity;
            // wasOnHighEdge and readyForAction let only the first such input after the 0.4 s grab
            // timer act.
            if (PressUp() || Input.GetButtonDown(JumpInput))
            {
                if (!wasOnHighEdge && inActiveTimer.readyForAction)
                {
                    Debug.Log("Jap_1");
                    rb2D.constraints = RigidbodyConstraints2D.None;
                    rb2D.constraints = RigidbodyConstraints2D.FreezeRotation; ;
                    rb2D.simulated = true;
                    inActiveTimer.SetTimer(0.75f);
                    rb2D.gravityScale = 0;
                    // State 3 lifts the body 1.5 units; while it rises, ForcedClimbSmallEdge lets
                    // the low-edge check switch to the step-up climb as soon as its rays find the
                    // top.
                    FirstPos = transform.position + new Vector3(0, 1.5f, 0);
                    ClimbWallState = 3;
                    movetoPosition = true;
                    wasOnHighEdge = true;

                    animator.SetBool("ClimbHgEdge", true);
                }
            }
            if (PressDown())
            {
                if (!wasOnHighEdge && inActiveTimer.readyForAction)
                {
                    rb2D.constraints = RigidbodyConstraints2D.None;
                    rb2D.constraints = RigidbodyConstraints2D.FreezeRotation; ;
                    rb2D.simulated = true;
                    rb2D.gravityScale = gravityScaleNormal;
                    m_playerShoot.ForbidAttack = false;
                    inActiveTimer.SetTimer(0.5f);
                    isAtHighEdge = false;
                    wasOnHighEdge = true;
                    animator.Play("Idle");
                }
              
            }
            rb2D.constraints = RigidbodyConstraints2D.FreezePosition;
            rb2D.constraints = RigidbodyConstraints2D.FreezeRotation; ;
        }

        // A ledge is grabbed when the high downward ray hits and the high forward ray does not.
        // The timer must also be ready, the body not already hanging and no ceiling over it, and
        // it must not be on a ladder, reloading or holding the gun.
        if (highTopHit) // Hg
        {
            if (!highWallHit)
            {
                if(inActiveTimer.readyForAction)
                {
                    if (!isAtHighEdge)
                    {
                        if (!m_Character.CheckCeiling())
                        {
                            if (!AtLadder &&!m_playerShoot.isReloading && !animator.GetBool("GunInHand"))
                            {
                                inActiveTimer.SetTimer(0.4f);
                                isAtHighEdge = true;
                                m_playerShoot.ForbidAttack = true;
                                animator.SetTrigger("IsAtHighEdge");
                                rb2D.velocity = Vector2.zero;
                                rb2D.gravityScale = 0;
                                if (m_Character.M_FacingRight())
                                {
                                    // The hang point is 0.3 units back from the hit and 1.5 below
                                    // it; a hit at (2.35, 1.4) facing right gives (2.05, -0.1).
                                    HangPosition = highTopHit.point + new Vector2(-0.3f, -1.5f);
                                }
                                else
                                {
                                    HangPosition = highTopHit.point + new Vector2(0.3f, -1.5f);
                                }
                                transform.position = HangPosition;
                                wasOnHighEdge = false;
                                hasJumped = false;
                                // Returning skips the low-edge check in the grab frame.
                                return;
                            }
                        }

                    }
                
                }

            }
        }

        // Step-up climb: FirstPos is 1 unit above the hit point and 0.5 back, SecondPos 0.1 past
        // it, so the body rises first and then slides onto the top.
        if (topHit && !m_playerShoot.isReloading && !wallHit)
        {
            if (PressUp() || ForcedClimbSmallEdge)
            {
                animator.SetTrigger("ClimbSmEdge");
                wasOnHighEdge = false;
                animator.SetBool("ClimbHgEdge", false);
                rb2D.velocity = Vector2.zero;
                inActiveTimer.SetTimer(0.5f);
                rb2D.gravityScale = 0;
                if (m_Character.M_FacingRight())
                {
                    FirstPos = topHit.point + new Vector2(-0.5f, 1);
                    SecondPos = topHit.point + new Vector2(0.1f, 1);
                }
                else
                {
                    FirstPos = topHit.point + new Vector2(0.5f, 1);
                    SecondPos = topHit.point + new Vector2(-0.1f, 1);
                }

                ClimbWallState = 1;// Go_Up
                movetoPosition = true;
            }
        }
    }




    /// <summary>
    /// Steps the transform toward the current waypoint each frame, at 4.5 units/s in states 1 and 3
    /// and 2 units/s in state 2; being within 0.1 counts as arrival. The checks run in order, so
    /// state 1 can hand over to state 2 in the same frame. Example: at 60 fps state 1 moves 0.075
    /// per frame, so a 1-unit rise takes about 13 frames.
    /// </summary>
    private void ClimbWall()
    {
        float _climb_Speed = 4.5f;
        if (ClimbWallState == 1)
        {
            hasJumped = false;
            animator.ResetTrigger("Jump");
            ForcedClimbSmallEdge = false;
            isAtHighEdge = false;
            transform.position = Vector3.MoveTowards(transform.position, FirstPos, Time.deltaTime * _climb_Speed);
            if (Vector3.Distance(transform.position, FirstPos) < 0.1f)
            {
                ClimbWallState = 2;
            }
        }

        if (ClimbWallState == 2)
        {
            transform.position = Vector3.MoveTowards(transform.position, SecondPos, Time.deltaTime * 2);
            if (Vector3.Distance(transform.position, SecondPos) < 0.1f)
            {
                animator.ResetTrigger("ClimbSmEdge");
                rb2D.gravityScale = gravityScaleNormal;
                m_playerShoot.ForbidAttack = false;
                ClimbWallState = 0;
                movetoPosition = false;
                inActiveTimer.SetTimer(0.05f);
            }
        }

        if (ClimbWallState == 3)
        {
            ForcedClimbSmallEdge = true;
            transform.position = Vector3.MoveTowards(transform.position, FirstPos, Time.deltaTime * _climb_Speed);
            if (Vector3.Distance(transform.position, FirstPos) < 0.1f)
            {
                // State 3 leaves gravity at 0.5 rather than gravityScaleNormal; a following
                // step-up climb sets it to 0 and then to 0.3 on arrival.
                rb2D.gravityScale = 0.5f;
                ClimbWallState = 0;
                movetoPosition = false;
            }
        }


    }



    /// <summary>
    /// Runs each Update while ClimbLadderUp is true; with the 2-unit target at 4.5 units/s, arrival
    /// takes about 0.42 s, inside the 1 s timer set when it starts.
    /// </summary>
    private void LadderToPlatform()
    {
        float _climb_Speed = 4.5f;

            transform.position = Vector3.MoveTowards(transform.position, LadderToPlatformPosition, Time.deltaTime * _climb_Speed);
            if (Vector3.Distance(transform.position, LadderToPlatformPosition) < 0.1f)
            {
                rb2D.gravityScale = gravityScaleNormal;
                AtLadder = false;
                ClimbLadderUp = false;
            }

    }


    /// <summary>
    /// Ignored during the health manager's invincible frame, during god mode or while DamageFly is
    /// set. Otherwise it adds an upward impulse of 25, then 10 along (-1,1) or (1,1) away from the
    /// damage x, for a total push of 10 sideways and 35 up; a source at exactly the player's x
    /// pushes right. It also cancels climbs, ladder and hang, restores gravity and physics, and
    /// sets a 0.4 s timer.
    /// </summary>
    public void ApplyDamage(Vector3 _PosDamage)
    {
        if (!healthManager.InvincibleFrame && !healthManager.GetGodMode() && !DamageFly)
        {
            m_playerShoot.StopReloading();
            if (gameProgress != null)
                gameProgress.ResetCombo();
            if (cameraShake != null)
                cameraShake.shakeDuration = 0.4f;
            m_Character.StopMovement();
            m_Character.Jump3(new Vector2(0, 1), 25);
            float _knockForce = 10;
            if (_PosDamage.x > transform.position.x)
            {
                m_Character.Jump3(new Vector2(-1, 1), _knockForce);
            }
            else
            {
                m_Character.Jump3(new Vector2(1, 1), _knockForce);
            }

            DamageFly = true;
            Invoke("DamageFlyFalse", 0.5f);
            movetoPosition = false;
            ClimbLadderUp = false;
            AtLadder = false;
            isAtHighEdge = false;
            rb2D.gravityScale = gravityScaleNormal;
            rb2D.constraints = RigidbodyConstraints2D.None;
            rb2D.constraints = RigidbodyConstraints2D.FreezeRotation ;
            rb2D.simulated = true;
            animator.SetBool("Aim", false);
            animator.SetTrigger("GetDamage");
            m_playerShoot.ForbidAttack = false;
            inActiveTimer.SetTimer(0.4f);
        }

    }

    private void DamageFlyFalse()
    {
        DamageFly = false;
    }


    private void ShakeCamera()
    {
        if (cameraShake != null)
            cameraShake.shakeDuration = 0.2f;
    }

    private void Update()
    {

        // Death only stops horizontal velocity here; the ready-and-alive check further down skips
        // the remaining input.
        isDead = healthManager.isDead;
        if (isDead)
        {
            m_Character.StopMovement();
        }
        //Move
        if (!isAtHighEdge)
        {
            horizontalMovement = CrossPlatformInputManager.GetAxisRaw(HorizontalInput);
        }
          else
        {
            horizontalMovement = 0;
        }
        // The raw vertical axis feeds PressUp and PressDown (threshold 0.5) and MoveLadder.
        verticalMovement = CrossPlatformInputManager.GetAxisRaw(VerticalInput);

        animator.SetFloat("Speed", Mathf.Abs(horizontalMovement));
        animator.SetFloat("vSpeed", verticalMovement);

        //Climbing
        if (movetoPosition)
        {
            ClimbWall();
        }

        if (ClimbLadderUp)
        {
            LadderToPlatform();
        }
        // Grounded
        if (hasJumped)
        {
            if (m_Character.m_Grounded)
            {
                animator.ResetTrigger("Jump");
                animator.SetTrigger("Landing");
                inActiveTimer.SetTimer(0.15f);
                hasJumped = false;
                m_Character.StopMovement();
                DamageFly = false;
            }
         

        }

        //High Edge


        if (!m_playerShoot.GetIsAiming())
        {
            EdgeHandling();
        }





        //Crouching
        if (CrossPlatformInputManager.GetAxis(VerticalInput) < -0.4 && m_Character.m_Grounded)
        {
            if(inActiveTimer.readyForAction)
            {
                if(!m_playerShoot.GetIsAiming() && !animator.GetBool("GunInHand"))
                {
                    m_Crouch = true;
                }
                else
                {
                    m_Crouch = false;

                }
            }
            else
            {
                m_Crouch = false;
            }
          
        }
        else
        {
            m_Crouch = false;
        }

        if (inActiveTimer.readyForAction && !isDead)
        {

            //Jumping
            if (!m_Jump)
            {
                if (m_Character.m_Grounded || m_Character.ghostJump)
                {
                    
                    if (!m_playerShoot.GetIsAiming() && !animator.GetBool("GunInHand") && !isAtHighEdge)
                    {

                        if (JumpNumber == 0)
                        {

                            m_Jump = Input.GetButtonDown(JumpInput);
                        }

                     }
                }
            }
            // Jumping plays the effects; the jump force itself comes from Move in FixedUpdate.
            Jumping();



            //Attack , Shoot
            if (!AtLadder && !isAtHighEdge)
            {
                m_playerShoot.SwordMechanik(AttackInput, m_Crouch);
                m_playerShoot.ShootMechanik(AttackInput, AimInput);
                m_playerShoot.SecondaryAttack(SecondaryAttackInput);
            }

            // A 1-unit ray upward on WhatIsLadder tells whether a ladder is present; a 1.25-unit
            // ray downward finds a permeable platform.
            RaycastHit2D hitVertical = Physics2D.Raycast(transform.position, Vector2.up, 1f, WhatIsLadder);
            if (hitVertical.collider == null && lastPermeablePlatform != null)
                lastPermeablePlatform.SetActive(true);
            RaycastHit2D hitObstacleDown = Physics2D.Raycast(transform.position, Vector2.down, 1.25f, WhatIsPermeableGround);
            if (hitObstacleDown.collider != null)
            {
                lastPermeablePlatform = hitObstacleDown.collider.gameObject;
                if (PressDown())
                {
                    if(!m_playerShoot.GetIsAiming())
                    {
                        lastPermeablePlatform.SetActive(false);
                    }
                   
                }
            }
            // On the ladder with nothing above, the climb-off to 2 units up starts and input is
            // locked for 1 s.
            if(hitVertical.collider == null && AtLadder)
            {
                LadderToPlatformPosition = transform.position + new Vector3(0, 2,0 );
                ClimbLadderUp = true;
                inActiveTimer.SetTimer(1);
                animator.SetTrigger("LadderToUp");
                AtLadder = false;
            }
            //Ladder
            if (hitVertical.collider != null)
            {

                // Grabbing a ladder snaps x to the ladder object's x and z to 0; when grounded,
                // the body is also lifted 0.5 units.
                if (PressUp() && !AtLadder)
                {
                    animator.SetBool("LadderToGround", false);
                    if (m_Character.m_Grounded)
                    {
                        transform.position = new Vector3(hitVertical.transform.position.x, transform.position.y + 0.5f, 0);
                    }
                    else
                    {
                        transform.position = new Vector3(hitVertical.transform.position.x, transform.position.y, 0);
                    }
                    m_Character.m_Grounded = false;
                    animator.SetBool("Grounded", false);
                    animator.SetTrigger("AtLadder");
                    AtLadder = true;      
                }
            }
            // Touching ground while on the ladder ends ladder mode.
            if(AtLadder)
            {
                if(m_Character.m_Grounded)
                {
                    animator.SetBool("LadderToGround", true);
                    AtLadder = false;
                }
            }

        }
    }

    /// <summary>
    /// Clears both hang flags so a new grab can happen; gravity and constraints are left as they
    /// are.
    /// </summary>
    public void ResetHigEdge()
    {
        isAtHighEdge = false;
        wasOnHighEdge = false;
    }



    /// <summary>
    /// After these lines allowMiroorPlayer is true only when not aiming and not hanging; while
    /// aiming it stays false.
    /// </summary>
    private void FixedUpdate()
    {

        if(!inActiveTimer.readyForAction)
        {
            m_Character.allowMiroorPlayer = false;
        }

        m_Character.allowMiroorPlayer = false;

        // When the timer is not ready and MovementAllowed is false, horizontal velocity is zeroed.
        if (!inActiveTimer.readyForAction && !inActiveTimer.MovementAllowed)
        {
            m_Character.StopMovement();
        }

        if (!m_playerShoot.GetIsAiming())
            m_Character.allowMiroorPlayer = !isAtHighEdge;


        if (inActiveTimer.readyForAction && !isDead)
        {
            // On a ladder, gravity is held at 0 and MoveLadder sets velocity from the vertical
            // axis; pressing down while grounded leaves the ladder.
            if (AtLadder && !m_playerShoot.GetIsAiming())
            {
                m_Character.MoveLadder(verticalMovement);
                rb2D.gravityScale = 0;

                if (m_Character.m_Grounded && PressDown())
                {
                    rb2D.gravityScale = gravityScaleNormal;
                    AtLadder = false;
                }
           
            }
            else if (m_playerShoot.GetReadyForAction() && !animator.GetBool("GunInHand"))
            {
                if(!m_playerShoot.GetIsAiming())
                    m_Character.Move(horizontalMovement * Time.fixedDeltaTime, m_Crouch, m_Jump);
                else if (m_playerShoot.GetIsAiming() && m_Character.m_Grounded)
                {
                    m_Character.Move(horizontalMovement * Time.fixedDeltaTime /3, m_Crouch, m_Jump);
                }
            }
            else
            {
                m_Character.StopMovement();
            }
        }
        // Reset the Jump bool so the player can't keep jumping
       m_Jump = false;
       
    }


    /// <summary>
    /// Acts only in an Update where m_Jump is set: it restores normal gravity, shows the jump
    /// effect at jumpStartPos and sets JumpNumber to 1 until SetHasJumped runs 0.25 s later.
    /// </summary>
    private void Jumping()
    {
        if (m_Jump)
        {
            rb2D.gravityScale = gravityScaleNormal;
            animator.SetTrigger("Jump");
            jumpEffect.transform.position = jumpStartPos.position;
            jumpEffect.SetActive(true);
            JumpNumber = 1;
            Invoke("SetHasJumped", 0.25f);
        }
    }

    /// <summary>
    /// Re-enables jump polling and lets Update detect the landing.
    /// </summary>
    private void SetHasJumped()
    {
        hasJumped = true;
        JumpNumber = 0;
    }

    /// <summary>
    /// Down means a raw vertical axis below -0.5; PressUp mirrors it above 0.5.
    /// </summary>
    bool PressDown()
    {
        if (verticalMovement < -0.5f)
            return true;
        else
            return false;
    }

    private bool PressUp()
    {
        if (verticalMovement > 0.5f)
            return true;
        else
            return false;
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.tag == "LadderDown")
        {
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "LadderDown")
        {
        }
    }

    /// <summary>
    /// Leaving a Ladder-tagged trigger restores normal gravity.
    /// </summary>
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag == "Ladder")
        {
            rb2D.gravityScale = gravityScaleNormal;
        }
    }






}
