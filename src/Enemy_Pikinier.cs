/*
 * Drives a pikeman enemy that, while its renderer is visible and it isn't marching, alternates
 * between a 1.5 s Stand and a PikeDown coroutine that lowers and raises its pike. CoroutineStarted
 * stops Update from starting a second coroutine until the current one ends. Marching works much as
 * for the musketeer, except that any sensor hit switches straight to state 1, so the pike comes
 * down. Each hit costs one health, and at zero the body is handed to Flesh.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Enemy_Pikinier : MonoBehaviour
{
    /// <summary>
    /// Only "Aggro" is checked, and only in Start, where it makes the pikeman march at the player's
    /// spawn-time position.
    /// </summary>
    public string AI;
    public bool FightInSquad;
    public int Health;
    public Animator animator;
    public float PikeDownTime;
    public float ReloadTime;
    public ParticleSystem particelBlood;
    public Enemy_FindPlayer findPlayer;
    public GameObject attackPlayerOnContact;
    public SensorBox sensorBox;
    Renderer SpriteRenderer;
    /// <summary>
    /// 0 stand, 1 pike, 3 set after a survivable hit, 4 surrender, 666 dead.
    /// </summary>
    int States;
    bool CoroutineStarted;
    bool isDead;
    public Flesh flesh;
    Scream scream;
    bool moveToPosition;
    Vector3 DestinationOfMarch;
    GameProgress gameProgress;
    public BoxCollider2D HitBox;
    UnityStandardAssets._2D.PlatformerCharacter2D platformerCharacter2D;
    void Start()
    {
        scream = GetComponent<Scream>();
        platformerCharacter2D = GetComponent<UnityStandardAssets._2D.PlatformerCharacter2D>();
        attackPlayerOnContact = transform.Find("AttackOnContact").gameObject;

        SpriteRenderer = GetComponent<Renderer>();
        States = 0;
        CoroutineStarted = false;
        if (AI == "Aggro") SetMarchDestination(findPlayer.GetPlayerPos());
    }
    public void SetState(int _state)
    {
        States = _state;
    }
    public void SetMarchDestination(Vector3 _destination)
    {
        moveToPosition = true;
        DestinationOfMarch = _destination;
    }
    void moveToNewPosition(Vector3 _destination)
    {
        if (sensorBox != null)
        {
            if (sensorBox.PlayerDetected || sensorBox.WallDetected)
            {
                // Meeting the player or a wall ends the march and goes straight to lowering the
                // pike, not to standing.
                States = 1;
                StopAllCoroutines();
                moveToPosition = false;
            }
        }
        // As for the musketeer, the target is flattened to the pikeman's own height.
        _destination.y = transform.position.y;
        Vector2 direction = _destination - transform.position;
        direction.Normalize();
        platformerCharacter2D.SimpleMove(direction.x);

        // Arrival within 0.2 units ends the march, and the visible-state logic in Update takes
        // over.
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
            moveToNewPosition(DestinationOfMarch);
        }
        // State logic runs only while a camera can see the sprite and no march is in progress.
        if (SpriteRenderer.isVisible && !moveToPosition)
        {
            if (States == 0)
            {
                findPlayer.FlipTowardsPlayer = true;
                if (!CoroutineStarted) StartCoroutine(Stand(1.5f));
            }
            if (States == 1)
            {
                findPlayer.FlipTowardsPlayer = false;
                if (!CoroutineStarted) StartCoroutine(PikeDown(PikeDownTime));
            }
            // State 4 is only entered through SetState; every frame it holds, it stops coroutines
            // and sets the Surrender trigger again.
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
    /// The position argument isn't read; each hit removes exactly one health and cancels the
    /// running coroutine.
    /// </summary>
    public void ApplyDamage(Vector3 _PosDamage)
    {
        if (!isDead)
        {
            Health--;
            particelBlood.Play();
            StopParallelFunctions();
            if (Health <= 0)
            {
                States = 666;
                animator.SetTrigger("Die");
                scream.PlayScream();
                findPlayer.FlipTowardsPlayer = false;
                attackPlayerOnContact.SetActive(false);
                // Flesh takes over the remains once the Die trigger and scream have been issued.
                flesh.DestroyBody();
            }
            else
            {
                States = 3;
            }
        }
    }
    /// <summary>
    /// Revives the pikeman as a solo Aggro unit in state 0, with contact damage and the standing
    /// hitbox restored.
    /// </summary>
    public void AwakeFromTheDead()
    {
        States = 0;
        FightInSquad = false;
        findPlayer.FlipTowardsPlayer = true;
        gameObject.tag = "Enemy";
        AI = "Aggro";
        attackPlayerOnContact.SetActive(true);
        isDead = false;
        HitBox.size = new Vector2(0.5f, 1f);
        HitBox.offset = new Vector2(0f, 0.25f);
    }
    /// <summary>
    /// Waits _timer seconds, then moves to pike-down unless the unit fights in a squad.
    /// </summary>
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
    /// The pike stays down for PikeDownTime times a random 0.5 to 2.5, then stays up for half of
    /// PikeDownTime. For example, 2 s gives 1 to 5 s down and 1 s up. States stays 1, so Update
    /// restarts the coroutine and the cycle loops.
    /// </summary>
    IEnumerator PikeDown(float _timer)
    {
        CoroutineStarted = true;
        float rndFactor = Random.Range(0.5f, 2.5f);
        animator.SetBool("PikeUp", false);
        animator.SetBool("PikeDown", true);
        yield return new WaitForSeconds(_timer * rndFactor);
        animator.SetBool("PikeUp", true);
        animator.SetBool("PikeDown", false);
        yield return new WaitForSeconds(_timer/2);
        CoroutineStarted = false;
    }
}
