/*
 * Drives a plant enemy that strikes at the player's position from below. While the plant is
 * visible, idle in state 0 and the player is grounded, Update starts an attack coroutine. The
 * attack marks the spot with Earth for one second, then shows Tentacle there and swaps the plant's
 * sprite to _AttackPlant for another second, then restores everything and rests for
 * DownTimeAfterShoot. A hit cancels the attack through StopParallelFunctions, and at zero health
 * the body goes to Flesh.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Enemy_Plant_Tentacle : MonoBehaviour
{
    public GameObject Tentacle;
    public GameObject Earth;
    public Sprite _NormalPlant;
    public Sprite _AttackPlant;

    public Rigidbody2D Projectile;
    public Transform ProjectilePosUp;
    public float DownTimeAfterShoot;
    public Enemy_FindPlayer FindPlayer;
    public int Health;
    public Animator animator;
    public float PikeDownTime;
    public float ReloadTime;
    public ParticleSystem particelBlood;
    public GameObject attackPlayerOnContact;
    public SensorBox sensorBox;
    Renderer spriteRenderer;
    SpriteRenderer SpriteR;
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
        spriteRenderer = GetComponent<Renderer>();
        SpriteR = GetComponent<SpriteRenderer>();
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
        // The attack starts only while the player stands on the ground.
        if (spriteRenderer.isVisible && States == 0 && !CoroutineStarted && FindPlayer.GetPlayerIsGrounded())
        {
            StartCoroutine(TentacleRape(DownTimeAfterShoot));
        }
    }
    /// <summary>
    /// One attack cycle lasts about 2 s plus _time; with DownTimeAfterShoot at 3, a strike comes
    /// every 5 s while the start conditions hold.
    /// </summary>
    IEnumerator TentacleRape(float _time)
    {
        CoroutineStarted = true;
        // The target is captured once, so the player can step off the marked spot during the
        // one-second warning.
        Vector3 PlayerPos = FindPlayer.GetPlayerPos();
        Earth.SetActive(true);
        Earth.transform.position = PlayerPos;
        yield return new WaitForSeconds(1f);
        Earth.SetActive(false);

        Tentacle.SetActive(true);
        Tentacle.transform.position = PlayerPos;
        SpriteR.sprite = _AttackPlant;
        yield return new WaitForSeconds(1f);
        Tentacle.SetActive(false);
        SpriteR.sprite = _NormalPlant;

        yield return new WaitForSeconds(_time);
        CoroutineStarted = false;
    }

    /// <summary>
    /// Stopping the attack mid-way would leave Earth, Tentacle or the attack sprite showing, so all
    /// three are reset here.
    /// </summary>
    void StopParallelFunctions()
    {
        StopAllCoroutines();
        CoroutineStarted = false;
        Earth.SetActive(false);
        Tentacle.SetActive(false);
        SpriteR.sprite = _NormalPlant;
    }
    public void ApplyDamage(Vector3 _PosDamage)
    {
        if (!isDead)
        {
            Health--;
            particelBlood.Play();
            // A hit stops the attack mid-way and hides Earth and Tentacle again.
            StopParallelFunctions();
            if (Health <= 0)
            {
                // Leaving state 0 is what ends attacks after death, since Update requires state 0.
                States = 666;
                animator.SetTrigger("Die");
                scream.PlayScream();
                attackPlayerOnContact.SetActive(false);
                flesh.DestroyBody();
            }
        }
    }
    /// <summary>
    /// Returning to state 0 lets Update start attacks again.
    /// </summary>
    public void AwakeFromTheDead()
    {
        States = 0;

        gameObject.tag = "Enemy";
        attackPlayerOnContact.SetActive(true);
        isDead = false;
        HitBox.size = new Vector2(0.5f, 1f);
        HitBox.offset = new Vector2(0f, 0.25f);
    }

    IEnumerator ShootUP(float _timer)
    {
        CoroutineStarted = true;

        // Ten shots: x runs from -1 to 0.8 in steps of 0.2, with y fixed at 1 and no direction
        // skipped.
        for (int i = 0; i < 10; i++)
        {
            Vector3 Direction = new Vector3(-1f + i * 0.2f, 1f, 0);
            CreateBulletDirection(ProjectilePosUp.position, 1, 5f, Direction.normalized, Projectile);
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


    public void CreateBulletDirection(Vector3 Pos, int _damage, float _speed, Vector3 _direction, Rigidbody2D _projectile)
    {
        // Unlike the spray plant, projectiles spawn with this plant's rotation before the impulse
        // is applied.
        Rigidbody2D bullet = Instantiate(_projectile, Pos, transform.rotation);
        bullet.AddForce(_direction * _speed, ForceMode2D.Impulse);
    }
}
