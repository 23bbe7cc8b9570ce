/*
 * Drives a stationary plant that, whenever it is visible and in state 0, fires a fan of
 * projectiles upward and then rests. Update starts ShootUP only when no coroutine is running.
 * ShootUP spawns the fan over about a second, waits DownTimeAfterShoot and clears the flag so the
 * next volley can begin. Each hit costs one health and cancels the volley. At zero the plant is
 * tinted cyan, tagged Flesh and stops shooting, and AwakeFromTheDead restores it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Enemy_Plant_Spray : MonoBehaviour
{
    public Rigidbody2D Projectile;
    public Transform ProjectilePosUp;
    public float DownTimeAfterShoot;
    public int Health;
    public Animator animator;
    public float PikeDownTime;
    public float ReloadTime;
    public ParticleSystem particelBlood;
    public GameObject attackPlayerOnContact;
    public SensorBox sensorBox;
    Renderer SpriteRenderer;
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
    SpriteRenderer SpriteR;
    void Start()
    {
        scream = GetComponent<Scream>();
        platformerCharacter2D = GetComponent<UnityStandardAssets._2D.PlatformerCharacter2D>();
        attackPlayerOnContact = transform.Find("AttackOnContact").gameObject;
        SpriteR = GetComponent<SpriteRenderer>();
        SpriteRenderer = GetComponent<Renderer>();
        States = 0;
        CoroutineStarted = false;

    }
    public void SetState(int _state)
    {
        States = _state;
    }
    // Update is called once per frame
    void Update()
    {
        // Any state other than 0, such as 666 after death, stops new volleys.
        if (SpriteRenderer.isVisible && States == 0 && !CoroutineStarted)
        {
            StartCoroutine(ShootUP(DownTimeAfterShoot));
        }
    }
    void StopParallelFunctions()
    {
        StopAllCoroutines();
        CoroutineStarted = false;
    }
    public void ApplyDamage(Vector3 _PosDamage)
    {
        if (!isDead)
        {
            Health--;
            particelBlood.Play();
            // A surviving plant stays in state 0, so the next visible frame starts a fresh volley
            // from the first shot.
            StopParallelFunctions();
            if (Health <= 0)
            {
                States = 666;
                scream.PlayScream();
                gameObject.tag = "Flesh";
                attackPlayerOnContact.SetActive(false);
                // The cyan tint is the only visual sign of death here; AwakeFromTheDead sets it
                // back to white.
                SpriteR.color = Color.cyan;
                isDead = true;
            }
        }
    }
    public void AwakeFromTheDead()
    {
        States = 0;
        SpriteR.color = Color.white;
        gameObject.tag = "Enemy";
        attackPlayerOnContact.SetActive(true);
        isDead = false;
        HitBox.size = new Vector2(0.5f, 1f);
        HitBox.offset = new Vector2(0f, 0.25f);
    }

    /// <summary>
    /// For i from 0 to 10, x runs from -1 to +1 in steps of 0.2 with y fixed at 1, so the fan spans
    /// 45 degrees left to 45 degrees right. i = 5 (straight up) is skipped, leaving 10 shots. With
    /// 0.1 s between steps, a volley takes 1.1 s plus _timer.
    /// </summary>
    IEnumerator ShootUP(float _timer)
    {
        CoroutineStarted = true;

        for (int i = 0; i < 11; i++)
        {
            Vector3 Direction = new Vector3(-1f + i * 0.2f, 1f, 0);
            if (i != 5) CreateBulletDirection(ProjectilePosUp.position, 1, 5f, Direction.normalized, Projectile);
            yield return new WaitForSeconds(0.1f);
        }
        yield return new WaitForSeconds(_timer);
        CoroutineStarted = false;
    }
    IEnumerator Stand(float _timer)
    {
        CoroutineStarted = true;
        yield return new WaitForSeconds(_timer);

        CoroutineStarted = false;
    }
    IEnumerator PikeDown(float _timer)
    {
        CoroutineStarted = true;
        float rndFactor = Random.Range(0.5f, 2.5f);
        animator.SetBool("PikeUp", false);
        animator.SetBool("PikeDown", true);
        yield return new WaitForSeconds(_timer * rndFactor);
        animator.SetBool("PikeUp", true);
        animator.SetBool("PikeDown", false);
        yield return new WaitForSeconds(_timer / 2);
        CoroutineStarted = false;
    }


    /// <summary>
    /// The projectile spawns unrotated and gets a single impulse of _direction times _speed; since
    /// callers pass normalized directions, its size equals _speed.
    /// </summary>
    public void CreateBulletDirection(Vector3 Pos, int _damage, float _speed, Vector3 _direction, Rigidbody2D _projectile)
    {
        Rigidbody2D bullet = Instantiate(_projectile, Pos, Quaternion.identity);
        bullet.AddForce(_direction * _speed, ForceMode2D.Impulse);
    }
}
