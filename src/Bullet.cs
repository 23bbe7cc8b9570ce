/*
 * Decides what a projectile does when its trigger touches another collider, based on that
 * collider's tag. Hits on players, enemies, cover and ghosts send ApplyDamage up the hierarchy
 * with the damage packed into the position's z, may spawn a hit effect once, then either bounce or
 * destroy the bullet. Armor always bounces it. Other bullets destroy or bounce it depending on
 * flags. Flesh is told to DestroyBody. Platforms stop it unless ThroughWalls is set. Movement is
 * left to the Rigidbody2D, since Update and FixedUpdate are empty.
 */
using System;
using UnityEngine;

public class Bullet : MonoBehaviour
{
    public int Damage = 1;

    //Instantiate Object after impact
    public Rigidbody2D spawnOnContact;

    //Spawn something on player hit = spawnOnContact_Enemy GAME OBJECT VAR NEEDED
    public Rigidbody2D spawnOnContact_Enemy;
    public bool IgnoreGhosts;

    //wont bounce
    public bool DontReflect;

    public bool ThroughWalls;
    public bool ReflectOnEnemyAndSurface;
    public bool GetDestroyedByBulletContact;

    public bool IgnoreFlesh;

    public string Enemy;

    public float Speed;
    public Vector2 Direction;

    bool justOneTime;
    bool ExplosionSet;
    private Rigidbody2D rb2D;
    Renderer rendererBullet;

    // Use this for initialization
    private void Start()
    {
        // Reflect reads and writes this body's velocity and gravity scale, so the bullet needs a
        // Rigidbody2D for any bounce.
        rb2D = GetComponent<Rigidbody2D>();
        rendererBullet = GetComponent<Renderer>();
    }

    // Update is called once per frame
    private void Update()
    {
    }

    private void FixedUpdate()
    {
    }

    private void Reflect()
    {
        float randX = UnityEngine.Random.Range(-1f, 1f);
        float randY = UnityEngine.Random.Range(-1f, 1f);
        Vector2 randVector = new Vector2(randX, randY);
        // Mirrors the velocity across a random normal and keeps 80% of the speed, so a speed of 10
        // leaves at 8. Setting gravity scale to 1 then lets the bounced bullet fall.
        rb2D.velocity = Vector2.Reflect(rb2D.velocity, randVector.normalized) * 0.8f;
        rb2D.gravityScale = 1f;
        Debug.Log("REFLECT");
    }

    /// <summary>
    /// Because &amp;&amp; binds tighter than ||, IgnoreGhosts filters only the Enemy_Ghost tag and
    /// leaves the other tags in the first check unaffected.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D _other)
    {
        //Contact with all active zones
        if (_other.CompareTag("Player") ||
            _other.CompareTag("Enemy") ||
        _other.CompareTag("Enemy_HeartEater") ||
        _other.CompareTag("Enemy_OnlyBullet") ||
        _other.CompareTag("Cover") ||
        _other.CompareTag("Enemy_Ghost") && !IgnoreGhosts
        )
        {
            //Set position of enemy target
            var positionAndDamage = transform.position;
            // The z component carries the damage, so the receiver gets the hit position and the
            // damage in one Vector3. For example, damage 3 at (2,5) is sent as (2,5,3).
            positionAndDamage.z = Damage;

            //Send message up to enemy parent
            _other.SendMessageUpwards("ApplyDamage", positionAndDamage);

            //Impact or blood FX after contact
            if (spawnOnContact_Enemy != null)
                if (ExplosionSet == false)
                {
                    // ExplosionSet limits the enemy hit effect to one per bullet, which matters
                    // when ReflectOnEnemyAndSurface keeps the bullet alive for more hits. The same
                    // flag also guards the flesh effect.
                    Rigidbody2D explosion = Instantiate(spawnOnContact_Enemy, transform.position, transform.rotation) as Rigidbody2D;
                    ExplosionSet = true;
                }

            // With ReflectOnEnemyAndSurface set, the bullet survives and bounces. Otherwise it is
            // removed at the end of the frame.
            if (ReflectOnEnemyAndSurface == true)
            {
                Reflect();
            }
            else Destroy(gameObject);
        }
        if (_other.CompareTag("Enemy_Armor"))
        {
            //Impact or blood FX after contact
            if (spawnOnContact != null)
            {
                Rigidbody2D explosion = Instantiate(spawnOnContact, transform.position, transform.rotation) as Rigidbody2D;
            }
            // Armor bounces the bullet whatever its flags are and sends no damage.
            Reflect();
        }
        // This takes precedence over bouncing, because the block below requires
        // GetDestroyedByBulletContact to be false.
        if (_other.CompareTag("Bullet") && GetDestroyedByBulletContact)
        {
            if (spawnOnContact != null)
            {
                Rigidbody2D explosion = Instantiate(spawnOnContact, transform.position, transform.rotation) as Rigidbody2D;
            }
            Destroy(gameObject);
        }
        if (_other.CompareTag("Bullet") && !DontReflect && !GetDestroyedByBulletContact)
        {
            if (!DontReflect)
            {
                Reflect();
            }
            else if (spawnOnContact != null)
            {
                Rigidbody2D explosion = Instantiate(spawnOnContact, transform.position, transform.rotation) as Rigidbody2D;
            }
        }
        // justOneTime lets a bullet destroy at most one body, even if it enters more flesh
        // triggers before its deferred Destroy takes effect.
        if (_other.CompareTag("Flesh") && !justOneTime && !IgnoreFlesh)
        {
            justOneTime = true;

            //Impact or blood FX after contact
            if (spawnOnContact_Enemy != null)
                if (ExplosionSet == false)
                {
                    Rigidbody2D explosion = Instantiate(spawnOnContact_Enemy, transform.position, transform.rotation) as Rigidbody2D;
                    ExplosionSet = true;
                }

            // SendMessage looks for DestroyBody only on the touched object, not on its parents.
            _other.SendMessage("DestroyBody");
            Destroy(gameObject);
        }
        // With ThroughWalls set, platforms are passed with no effect or bounce.
        if (_other.CompareTag("Platform") && !ThroughWalls)
        {
            //Impact or blood FX after contact
            if (spawnOnContact != null)
            {
                Rigidbody2D explosion = Instantiate(spawnOnContact, transform.position, transform.rotation) as Rigidbody2D;
            }
            if (ReflectOnEnemyAndSurface == true)
            {
                Reflect();
            }
            else Destroy(gameObject);
        }
    }
}
