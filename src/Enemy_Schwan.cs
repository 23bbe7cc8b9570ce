/*
 * Drives a stationary enemy that, in state 1, fires a bullet whenever its sensor sees the player,
 * at most once per second, and is destroyed after Health hits.
 */
using UnityEngine;

public class Enemy_Schwan : MonoBehaviour
{
    public int Health;
    public SensorBox sensorBox;
    public ShootBullet shootBullet;
    SpriteRenderer spriteRenderer;

    int LastState;
    public bool isRight = true;
    int States = 1;
    Animator animator;
    bool readyToShoot = true;

    // Start is called before the first frame update
    void Start()
    {
        animator = GetComponent<Animator>();
        spriteRenderer = GetComponent<SpriteRenderer>();
    }
    void Update()
    {
        // The sign of the x scale mirrors the whole object every frame, according to isRight.
        if (!isRight) transform.localScale = new Vector3(-1, 1, 1);
        else transform.localScale = new Vector3(1, 1, 1);

        if (States == 1 && sensorBox.PlayerDetected && readyToShoot)
        {
            animator.SetTrigger("Attack");
            shootBullet.ShootToDirection(transform.position, Vector3.left, 5f);
            // readyToShoot stays false until FireRate runs 1 s later, which caps firing at one
            // shot per second.
            Invoke("FireRate", 1f);
            readyToShoot = false;
        }

    }
    void FireRate()
    {
        readyToShoot = true;
    }
    void ToWalk()
    {
        if (States != 666)
        {
            States = LastState;
        }
    }

    /// <summary>
    /// Takes no argument; each call removes one health, and at zero the whole object is destroyed.
    /// </summary>
    public void ApplyDamage()
    {
        Health--;
        if (Health <= 0)
        {
            Destroy(gameObject);
        }
    }
}
