/*
 * Drives a musketeer enemy as a state machine. While moveToPosition is set, Update marches it
 * toward DestinationOfMarch. Otherwise, once the player is closer than
 * DistanceToPlayerForActivation, Update starts the coroutine for the current state: 0 Stand, 1
 * Aim, 2 Reload, 3 GetDamage. Each coroutine sets CoroutineStarted while it runs and picks the
 * next state when it ends, so Update never stacks a second one on top. ApplyDamage and SetState
 * change the state from outside, and StopParallelFunctions cancels the running coroutine and
 * clears the flag so the next state can start. After a reload, AI decides whether the unit marches
 * again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

public class Enemy_Musketeer : MonoBehaviour
{
    /// <summary>
    /// Only "Aggro" and "Trombon" are compared against; any other value never marches after
    /// reloading.
    /// </summary>
    public string AI;
    /// <summary>
    /// The player must be closer than this for Update to run any state logic; a coroutine already
    /// running keeps going after the player leaves range.
    /// </summary>
    public float DistanceToPlayerForActivation;
    /// <summary>
    /// When true, Stand never moves on to Aim by itself, and Aim returns to 0 instead of Reload, so
    /// aiming has to be triggered through SetState.
    /// </summary>
    public bool FightInSquad;
    public int Health;
    public float AimTime;
    public float ReloadTime;
    public ParticleSystem particelBlood;
    public Enemy_FindPlayer findPlayer;
    public ShootBullet Gun;
    RotateToPosition GunRotator;
    public GameObject attackPlayerOnContact;
    public SensorBox sensorBox;
    Renderer SpriteRenderer;
    /// <summary>
    /// 0 stand, 1 aim, 2 reload, 3 hurt, 4 surrender; 666 marks death and matches no branch in
    /// Update.
    /// </summary>
    int States;
    Animator animator;
    bool CoroutineStarted;
    bool isDead;
    Scream scream;
    bool moveToPosition;
    Vector3 DestinationOfMarch;
    GameProgress gameProgress;
    public BoxCollider2D HitBox;
    UnityStandardAssets._2D.PlatformerCharacter2D platformerCharacter2D;
    Vector3 StartPos;
    /// <summary>
    /// Flipped after every Aggro reload; true means the next march advances toward the player,
    /// false means it returns to StartPos.
    /// </summary>
    bool PingPongStartPosEnemyPos;
    Flesh flesh;
    bool CloseToPlayer;
    void Start()
    {
        scream = GetComponent<Scream>();
        StartPos = transform.position;
        platformerCharacter2D = GetComponent<UnityStandardAssets._2D.PlatformerCharacter2D>();
        attackPlayerOnContact = transform.Find("AttackOnContact").gameObject;
        GunRotator = Gun.GetComponent<RotateToPosition>();
        SpriteRenderer = GetComponent<Renderer>();
        animator = GetComponent<Animator>();
        States = 0;
        CoroutineStarted = false;
        // GameObject.Find returns null when no object exists at this path, and calling
        // GetComponent on null would throw here.
        GunRotator.target = GameObject.Find("Player_1/Character").GetComponent<Transform>();
        PingPongStartPosEnemyPos = true;
        flesh = GetComponent<Flesh>();
        // A Trombon starts marching at once, toward where the player stands at spawn.
        if (AI == "Trombon") SetMarchDestination(findPlayer.GetPlayerPos());
        // The gun stays hidden until the Aim state shows it.
        Gun.gameObject.SetActive(false);
    }
    public void SetState(int _state)
    {
        States = _state;
    }
    /// <summary>
    /// Movement happens in Update from the next frame; state logic pauses until the march ends.
    /// </summary>
    public void SetMarchDestination(Vector3 _destination)
    {
        moveToPosition = true;
        DestinationOfMarch = _destination;
    }
    void moveToNewPosition(Vector3 _destination)
    {
        // Without a sensor, a march ends only when the unit reaches its destination.
        if (sensorBox != null)
        {
            if (sensorBox.PlayerDetected || sensorBox.WallDetected)
            {
                // Stops on a detected player only on the outward leg; on the way back to StartPos
                // only a wall stops the march. Reload toggles the flag as an Aggro march starts, so
                // false marks the outward leg; other marches keep it true and always stop.
                if (AI != "Aggro" || !PingPongStartPosEnemyPos)
                {
                    States = 0;
                    StopAllCoroutines();
                    moveToPosition = false;
                }
            }
            // A wall ends any march, whatever the AI or leg.
            if (sensorBox.WallDetected)
            {
                States = 0;
                StopAllCoroutines();
                moveToPosition = false;
            }
        }
        // Flattening the target to the unit's own height keeps the step horizontal and makes the
        // arrival check ignore height differences.
        _destination.y = transform.position.y;
        Vector2 direction = _destination - transform.position;


        // Turns the sprite to face the march; when direction.x is 0 the facing is left unchanged.
        if (direction.x < 0 && platformerCharacter2D.M_FacingRight()) platformerCharacter2D.Flip();
        if (direction.x > 0 && !platformerCharacter2D.M_FacingRight()) platformerCharacter2D.Flip();

        direction.Normalize();
        // Because y is 0, the normalized x is 1, -1, or 0 at the exact target, so SimpleMove gets
        // a full-speed step in one direction.
        platformerCharacter2D.SimpleMove(direction.x);

        // Arriving within 0.2 units ends the march, and Update resumes the state logic on the next
        // frame.
        if (Vector3.Distance(transform.position, _destination) < 0.2f)
        {
            moveToPosition = false;
        }
    }
    // Update is called once per frame
    void Update()
    {
        if (moveToPosition)
        {
            // While marching, findPlayer must not turn the sprite, so the march direction alone
            // sets facing.
            findPlayer.FlipTowardsPlayer = false;
            moveToNewPosition(DestinationOfMarch);
        }
        // The "Move" animation follows the march flag every frame.
        animator.SetBool("Move", moveToPosition);
        float _distance = Vector3.Distance(transform.position, findPlayer.GetPlayerPos());
        if (_distance < DistanceToPlayerForActivation)
        {
            CloseToPlayer = true;
        }
        else
        {
            CloseToPlayer = false;
        }
        if (CloseToPlayer && !moveToPosition)
        {
            if (States == 0)
            {
                findPlayer.FlipTowardsPlayer = true;
                if (!CoroutineStarted) StartCoroutine(Stand(1.5f));
                Gun.gameObject.SetActive(false);
            }
            if (States == 1)
            {
                findPlayer.FlipTowardsPlayer = false;
                if (!CoroutineStarted) StartCoroutine(Aim(AimTime));
                Gun.gameObject.SetActive(true);
            }
            if (States == 2)
            {
                findPlayer.FlipTowardsPlayer = false;
                if (!CoroutineStarted) StartCoroutine(Reload(ReloadTime));
                Gun.gameObject.SetActive(false);
            }
            if (States == 3)
            {
                if (!CoroutineStarted) StartCoroutine(GetDamage(1f));
                Gun.gameObject.SetActive(false);
            }
            // State 4 has no coroutine and is only entered through SetState. On every frame it
            // holds, it disables contact damage, stops coroutines and sets the Surrender trigger
            // again.
            if (States == 4)
            {
                attackPlayerOnContact.SetActive(false);
                StopParallelFunctions();
                animator.SetTrigger("Surrender");
            }
        }
    }
    void StopParallelFunctions()
    {
        StopAllCoroutines();
        CoroutineStarted = false;
    }
    /// <summary>
    /// The damage amount travels in the z component of _PosDamage and is truncated: z = 2.7 removes
    /// 2 health. Every hit hides the gun and cancels the running coroutine; a survivor goes to
    /// state 3.
    /// </summary>
    public void ApplyDamage(Vector3 _PosDamage)
    {
        if (!isDead)
        {
            Health -= (int)_PosDamage.z;
            particelBlood.Play();
            Gun.gameObject.SetActive(false);
            StopParallelFunctions();
            if (Health <= 0)
            {
                moveToPosition = false;
                flesh.SetFirstKill();
                // 666 matches no branch in Update, so no further state coroutines start.
                States = 666;
                animator.SetTrigger("Die");
                animator.SetBool("Death", true);
                scream.PlayScream();
                findPlayer.FlipTowardsPlayer = false;
                // The Flesh tag and layer 21 mark the body; AwakeFromTheDead restores "Enemy" and
                // layer 9.
                gameObject.tag = "Flesh";
                gameObject.layer = 21;
                attackPlayerOnContact.SetActive(false);
                isDead = true;
                // The hitbox becomes a low, wide box for the lying body; AwakeFromTheDead restores
                // the standing 0.5 x 1 box.
                HitBox.size = new Vector2(1f, 0.5f);
                HitBox.offset = new Vector2(0f, -0.75f);
            }
            else
            {
                States = 3;
            }
        }
    }
    /// <summary>
    /// Revives the unit as a solo Aggro fighter in state 0. Health is left as it is here.
    /// </summary>
    public void AwakeFromTheDead()
    {
        animator.SetBool("Death", false);
        States = 0;
        FightInSquad = false;
        findPlayer.FlipTowardsPlayer = true;
        gameObject.tag = "Enemy";
        gameObject.layer = 9;
        attackPlayerOnContact.SetActive(true);
        isDead = false;
        AI = "Aggro";
        // Jumps layer 0 straight to "Stand" instead of waiting for a transition out of the death
        // animation.
        animator.Play("Stand", 0);
        HitBox.size = new Vector2(0.5f, 1f);
        HitBox.offset = new Vector2(0f, 0.25f);
    }
    /// <summary>
    /// Holds the hurt animation for _timer seconds (1 from Update), then returns to state 0.
    /// </summary>
    IEnumerator GetDamage(float _timer)
    {
        CoroutineStarted = true;
        animator.SetTrigger("GetDamage");
        yield return new WaitForSeconds(_timer);
        States = 0;
        CoroutineStarted = false;
    }
    IEnumerator Stand(float _timer)
    {
        CoroutineStarted = true;
        yield return new WaitForSeconds(_timer);
        if (!FightInSquad)
        {
            States = 1;
        }
        CoroutineStarted = false;
    }
    /// <summary>
    /// The gun starts tracking the player 0.1 s after the Aim trigger and follows for _timer
    /// seconds. It then freezes 0.2 s before the shot, so the aim is locked. A full cycle lasts
    /// about AimTime + 0.6 s.
    /// </summary>
    IEnumerator Aim(float _timer)
    {
        CoroutineStarted = true;
        animator.SetTrigger("Aim");
        bool notShot = false;
        yield return new WaitForSeconds(0.1f);
        if (GunRotator != null) GunRotator.enabled = true;
        yield return new WaitForSeconds(_timer);
        if (GunRotator != null) GunRotator.enabled = false;
        yield return new WaitForSeconds(0.2f);
        // The shot fires only if the player is still in range at this moment.
        if (CloseToPlayer)
        {
            Gun.Shoot();
        }
        else
        {
            notShot = true;
        }
        yield return new WaitForSeconds(0.3f);

        if (FightInSquad)
        {
            States = 0;
        }
        else
        {
            States = 2;
        }
        // A shot that wasn't fired overrides both the squad and reload choices: the unit returns
        // to 0 with the gun hidden.
        if (notShot)
        {
            States = 0;
            Gun.gameObject.SetActive(false);
        }
        CoroutineStarted = false;
    }
    IEnumerator Reload(float _timer)
    {
        CoroutineStarted = true;
        animator.SetTrigger("Reload");
        yield return new WaitForSeconds(_timer);

        if (AI == "Aggro")
        {
            States = 0;
            findPlayer.FlipTowardsPlayer = true;
            if (PingPongStartPosEnemyPos)
            {
                // An Aggro advance covers a random 10% to 50% of the gap. For example, with the
                // enemy at x = 0, the player at x = 10 and a roll of 0.3, the destination is x =
                // 3.
                float _distPercent = Random.Range(0.1f, 0.5f);
                Vector3 _newDestination = Vector3.Lerp(transform.position, findPlayer.GetPlayerPos(), _distPercent);
                SetMarchDestination(_newDestination);
            }
            if (!PingPongStartPosEnemyPos)
            {
                SetMarchDestination(StartPos);
                // Turns around to head back; moveToNewPosition also corrects facing on each march
                // step.
                platformerCharacter2D.Flip();
            }
            PingPongStartPosEnemyPos = !PingPongStartPosEnemyPos;
        }
        // A Trombon chases the player's current position after every reload.
        if (AI == "Trombon") SetMarchDestination(findPlayer.GetPlayerPos());

        // Whatever branch ran, the next cycle starts from Stand.
        States = 0;
        CoroutineStarted = false;
    }
}
