/*
 * Moves an enemy and times its attacks, gated by the LivingThing's isActivated flag and by a
 * starting phase lasting StartingPhaseLenght seconds. Each Update rebuilds the velocity from a
 * timed push and from walking in the facing direction, and FixedUpdate applies it. Attacks move
 * through the state field: StartAttack, accepted only from Movement, switches to
 * Attack_Anticipation. DealDamage then fires after the telegraph time and switches to Attack, and
 * ReturnToMove returns to Movement 0.4 seconds later. Getters expose the state, the facing and the
 * attack readiness.
 */
using UnityEngine;


public class Enemy_Manager : MonoBehaviour
{
    /// <summary>
    /// Movement is the default value, so a new enemy can start an attack without any state being
    /// set first.
    /// </summary>
    private enum EnemyStates
    {
        Movement = 0,
        GetHit = 1,
        Attack = 2,
        Locked = 3,
        Attack_Anticipation = 4,
        Dead = 5,
        Ready = 6
    }

    private EnemyStates enemyStates;
    [Header("Player ")] public Transform PlayerPos;

    private Vector3 StartPos;

    [Header("Facing Direction ")] public bool LookRight;

    [Header("Attributes ")] public int Health;
    public float Speed;

    [Header("Attack ")] public float AttackRate;

    private float AttackTimer;
    private bool readyToAttack;
    public int Damage;

    private Vector2 newVelocity;
    public bool DoWalk;
    public bool DoAttack;

    public bool IsDead;
    public bool IsStunned;

    [Header("Push When Attacked ")] private bool DoPushByForce;
    private float PushRate;
    private float PushTimer;
    private Vector2 PushDirection;
    public float PushStrength = 1f;

    private float IsStunnedRate;
    private float StunnedTimer;

    private Rigidbody2D rb2D;
    private Animator animator;
    private BoxCollider2D collider;
    private SpriteRenderer spriteRenderer;
    private AI_Sensors aiSensors;
    [Header("Childs ")] private AI_Enemy AI;

    private bool StopAttack;

    private bool DamageDirection;

    public bool StartingPhase;
    public float StartingPhaseLenght;
    
    private float StartingPhaseEnd;

    private LivingThing livingThing;

    // Use this for initialization
    private void Start()
    {
        LookRight = true;
        IsDead = false;
        DoPushByForce = false;
        spriteRenderer = GetComponent<SpriteRenderer>();
        animator = GetComponent<Animator>();
        collider = GetComponent<BoxCollider2D>();
        rb2D = GetComponent<Rigidbody2D>();
        aiSensors = GetComponent<AI_Sensors>();
        livingThing = GetComponent<LivingThing>();
        AI = GetComponent<AI_Enemy>();
        rb2D.sleepMode = RigidbodySleepMode2D.NeverSleep;
        // The starting phase is timed from Start. While StartingPhase is true, Update skips
        // pushing, walking, flipping and attack readiness.
        StartingPhaseEnd = Time.time + StartingPhaseLenght;
    }

    // Update is called once per frame
    private void Update()
    {
        // Rebuilding the velocity from zero each frame means walking and pushing stop as soon as
        // their flags clear.
        newVelocity = Vector2.zero;

        //End of Starting Phase
        if (StartingPhase && Time.time > StartingPhaseEnd)
        {
            animator.SetBool("StartingPhase", false);
            StartingPhase = false;
        }

        if (livingThing.isActivated && !StartingPhase)
        {
            if (DoPushByForce)
            {
                // The push adds PushDirection times PushStrength every frame until PushTimer
                // passes, on top of any walking speed.
                newVelocity += PushDirection*PushStrength;
                if (Time.time > PushTimer)
                {
                    DoPushByForce = false;
                }
            }

            // readyToAttack becomes true once AttackRate seconds have passed since the last
            // StartAttack, and stays true until the next one.
            if (Time.time > AttackTimer)
            {
                readyToAttack = true;
            }

            if (DoWalk)
            {
                Walk();
            }

            FlipSprite();
        }
    }

    private void FixedUpdate()
    {
        rb2D.velocity = newVelocity;
    }

    public bool GetReadyToAttack()
    {
        return readyToAttack;
    }

    /// <summary>
    /// _rate is a duration in seconds: the push lasts from now until now plus _rate.
    /// </summary>
    private void SetPush(Vector2 _direction, float _rate)
    {
        PushDirection = _direction;
        PushTimer = Time.time + _rate;
        DoPushByForce = true;
    }

    private void ChangeState()
    {
        enemyStates = EnemyStates.Movement;
        DoWalk = true;
    }

    public string GetState()
    {
        string state = enemyStates.ToString();
        return state;
    }

    //LookRight
    private void FlipSprite()
    {
        if (LookRight)
        {
            spriteRenderer.flipX = false;
        }
        else
        {
            spriteRenderer.flipX = true;
        }
    }

    public bool GetLookRight()
    {
        return LookRight;
    }

    private void DealDamage()
    {
        enemyStates = EnemyStates.Attack;
        // Invoke calls by method name, so renaming ReturnToMove breaks this return to Movement.
        Invoke("ReturnToMove", 0.4f);
        animator.SetTrigger("Attack");
        animator.SetBool("IsTelegraphing", false);
    }

    /// <summary>
    /// Ignored unless the state is Movement, so repeated calls during anticipation or attack don't
    /// stack Invokes. Walking stops here, and ReturnToMove restores the state but leaves DoWalk
    /// false.
    /// </summary>
    public void StartAttack(float telegraphTime)
    {
        if (enemyStates == EnemyStates.Movement)
        {
            readyToAttack = false;
            AttackTimer = Time.time + AttackRate;
            DoWalk = false;
            // Invoke by name as well, so renaming DealDamage breaks the attack.
            Invoke("DealDamage", telegraphTime);
            animator.SetBool("IsTelegraphing", true);
            enemyStates = EnemyStates.Attack_Anticipation;
        }
    }

    public void Walk()
    {
        animator.SetBool("IsWalking", true);


        if (LookRight)
        {
            newVelocity += Vector2.right*Speed;
        }
        else
        {
            newVelocity += Vector2.left*Speed;
        }
    }

    private void ReturnToMove()
    {
        enemyStates = EnemyStates.Movement;
    }

    private void StopActivity()
    {
        DoWalk = false;
        DoAttack = false;
    }

    public void SetDamageDirection(bool _lookRight)
    {
        DamageDirection = _lookRight;
    }

    public void ApplyDamage(int _damage)
    {
        if (Health > 0)
        {
        }
    }

    /// <summary>
    /// _time is a duration. While the state is Locked, StartAttack does nothing, because it starts
    /// only from Movement.
    /// </summary>
    private void SetStunned(float _time)
    {
        enemyStates = EnemyStates.Locked;
        StunnedTimer = Time.time + _time;
        IsStunned = true;
    }
}
