/*
 * Drives a wolf enemy that, in state 0, runs in its facing direction, turns around at walls and
 * leaps when its sensor sees the player. A cooldown of 2 s separates leaps. While it is airborne,
 * the looping animation pauses and a jump sprite is shown. Each hit flips the wolf around; on
 * death it shows a death sprite, stops moving and becomes Flesh.
 */
using UnityEngine;

public class Enemy_Wolf : MonoBehaviour
{
    [Header("The Wolf")]
    public int Health;
    public float speed;
    bool isDead;
    UnityStandardAssets._2D.PlatformerCharacter2D plattformerCharacter2D;
    public Sprite sprite_Death;
    public Sprite sprite_Jump;
    [Header("Linked")]
    public ParticleSystem particelBlood;
    public Enemy_FindPlayer findPlayer;
    public GameObject attackPlayerOnContact;
    public SimpleAnimation simpleAnimation;
    SpriteRenderer spriteRenderer;
    /// <summary>
    /// Starts at 0, so the wolf is active immediately; 666 after death ends all behaviour in
    /// Update.
    /// </summary>
    int States;
    Animator animator;
    bool CoroutineStarted;
    public SensorBox sensorBox;
    Scream scream;
    bool ReadyForDetectEnemy = true;

    void Start()
    {
        plattformerCharacter2D = GetComponent<UnityStandardAssets._2D.PlatformerCharacter2D>();
        spriteRenderer = GetComponent<SpriteRenderer>();
        scream = GetComponent<Scream>();
    }
    // Update is called once per frame
    void Update()
    {
        if (States == 0)
        {
            if (plattformerCharacter2D.m_Grounded)
            {
                simpleAnimation.Play = true;
            }
            else
            {
                simpleAnimation.Play = false;
                spriteRenderer.sprite = sprite_Jump;
            }

            bool dir = plattformerCharacter2D.M_FacingRight();
            // Facing is set only by walls and hits, never by the player's position.
            findPlayer.FlipTowardsPlayer = false;
            if (dir)
            {
                plattformerCharacter2D.SimpleMove(speed);
            }
            else
            {
                plattformerCharacter2D.SimpleMove(-speed);
            }
            if (sensorBox.PlayerDetected && ReadyForDetectEnemy) Jump();
            // Flips on every frame the sensor reports a wall.
            if (sensorBox.WallDetected) plattformerCharacter2D.Flip();
        }
    }
    void CheckAgainInSeconds()
    {
        ReadyForDetectEnemy = true;
    }
    void Jump()
    {
        float weite = 1;
        // A random strength between 80000 and 100000 is passed to Jump2 together with the
        // direction (1, 1).
        float Hight = Random.Range(80000f, 100000);
        plattformerCharacter2D.Jump2(new Vector2(weite, 1f), Hight);
        ReadyForDetectEnemy = false;
        // Player detection is switched off for 2 s, so leaps come at least 2 s apart.
        Invoke("CheckAgainInSeconds", 2);
    }

    public void ApplyDamage(Vector3 _posDamage)
    {
        Health--;
        particelBlood.Play();
        // Every hit, including the lethal one, turns the wolf to face the other way.
        plattformerCharacter2D.Flip();
        // isDead makes the death steps run once; later hits still lower Health and flip the wolf.
        if (Health <= 0 && !isDead)
        {
            States = 666;
            simpleAnimation.Play = false;
            spriteRenderer.sprite = sprite_Death;
            // Sends a zero move and also calls StopMovement, so the body stops where it fell.
            plattformerCharacter2D.SimpleMove(0);
            plattformerCharacter2D.StopMovement();
            findPlayer.FlipTowardsPlayer = false;
            gameObject.tag = "Flesh";
            // A wolf without a Scream component dies silently.
            if (scream != null)
            {
                scream.PlayScream();
            }
            attackPlayerOnContact.SetActive(false);
            isDead = true;

        }
    }
}
