/*
 * Tracks hit points for an object that collapses and then regrows. Each hit steps the sprite
 * through four health stages. Reaching zero starts a coroutine that disables the collider, waits
 * 10 seconds, restores full health, tints the sprite GhostColor for half a second and then makes
 * it hittable again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets._2D;

public class Nachwachser : MonoBehaviour
{
    public Color GhostColor;

    private int Health = 4;

    private int MaxHealth;
    private SpriteRenderer spriteRenderer;
    private Collider2D coll;

    public Sprite Tot;
    public Sprite Viertel;
    public Sprite Halb;
    public Sprite DreiViertel;
    public Sprite Voll;

    private bool isDead;

    // Start is called before the first frame update
    void Start()
    {
        MaxHealth = Health;
        coll = GetComponent<Collider2D>();
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        if (Health < MaxHealth && !isDead)
        {

        }
    }

    void DisplaySprite()
    {
        // Only health 4 down to 1, or zero and below, has a sprite; any other value leaves the
        // current sprite in place.
        if(Health == 4)
        {
            spriteRenderer.sprite = Voll;
        }

        if (Health == 3)
        {
            spriteRenderer.sprite = DreiViertel;
        }

        if (Health == 2)
        {
            spriteRenderer.sprite = Halb;
        }

        if (Health == 1)
        {
            spriteRenderer.sprite = Viertel;
        }

        if(Health <= 0)
        {
            spriteRenderer.sprite = Tot;
        }
    }

    //to be called by Player_Attack.cs
    public virtual void ApplyDamage(Vector3 _PosDamage)
    {
        // isDead stays true for the whole respawn, so hits during that time are ignored and a
        // second DeadTimer is never started.
        if (!isDead)
        {
            // The z component carries the damage amount; e.g. Health 4 hit with z = 3 drops to 1
            // and shows the Viertel sprite.
            Health -= (int)_PosDamage.z;

            DisplaySprite();

            if (Health <= 0)
            {
                StartCoroutine(DeadTimer());
            }
        }
    }

    IEnumerator DeadTimer()
    {
        isDead = true;
        coll.enabled = false;
        yield return new WaitForSeconds(10);

        Health = MaxHealth;
        spriteRenderer.sprite = Voll;

        spriteRenderer.color = GhostColor;

        yield return new WaitForSeconds(.5f);

        spriteRenderer.color = Color.white;
        coll.enabled = true;

        isDead = false;
        Health = MaxHealth;
    }
}
