/*
 * Runs the same timed boss loop as Tilly's, with a damage path added. ApplyDamage takes one health
 * point per call, plays blood particles and passes the new value to the Boss_RootManger. At zero
 * it stops the loop and plays a burst of explosions. isDead, set when the death sequence starts,
 * blocks both a second death sequence and further looping.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Boss_Tree : MonoBehaviour
{
    public int Health; //Siehe Variable bei Tilly
    bool isDead;
    public ParticleSystem particelBlood;
    public Enemy_FindPlayer findPlayer;
    public ShootBullet Gun;
    Renderer SpriteRenderer;
    int States;
    Animator animator;
    bool CoroutineStarted;

    public GameObject DeathExplosion;

    private Boss_RootManger rootManager;


    // Start is called before the first frame update
    void Awake()
    {
        rootManager = GetComponent<Boss_RootManger>();
        SpriteRenderer = GetComponent<SpriteRenderer>();
        animator = GetComponent<Animator>();
        States = 0;
        CoroutineStarted = false;
        DeathExplosion.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        // Off screen the state loop pauses, but ApplyDamage still works; after death it stays
        // stopped.
        if (SpriteRenderer.isVisible && !isDead)
        {
            if (States == 0 && !CoroutineStarted)
            {
                StartCoroutine(Stand(3f));
            }
            if (States == 1 && !CoroutineStarted)
            {
                StartCoroutine(Aim(3f));
            }
            if (States == 2 && !CoroutineStarted)
            {
                StartCoroutine(Reload(3f));
            }
            if (States == 3 && !CoroutineStarted)
            {
                StartCoroutine(GetDamage(1f));
            }
        
            if (Input.GetKey(KeyCode.T))
            {
               
            }
            
        }
    }


    void StopParallelFunctions()
    {
        StopAllCoroutines();
        CoroutineStarted = false;
    }

    public void ApplyDamage()
    {
        // Health keeps dropping on hits after death, so SetHealth can receive negative values.
        Health -= 1;
        particelBlood.Play();
        rootManager.SetHealth(Health);
        if (Health <= 0 && !isDead)
        {
            // The state coroutine is stopped before the death sequence starts, because a
            // StopAllCoroutines call made afterwards would also end the death sequence.
            StopParallelFunctions();
            // The coroutine runs up to its first yield right away, so isDead is true before
            // ApplyDamage returns and later hits skip this block.
            StartCoroutine("DeathAnimation");
        }
    }

    IEnumerator DeathAnimation()
    {
        isDead = true;
        // Ten bursts, 0.25 seconds apart: the explosion jumps to a new offset around the boss each
        // time, so the sequence lasts 2.5 seconds before the explosion is hidden.
        for(int i=0; i< 10; i++)
        {

        // The integer Random.Range excludes its upper bound, so each offset is -3 to 2 units on x
        // and on y.
        Vector3 RndPos = new Vector3(Random.Range(-3, 3), Random.Range(-3,3 ), 0);
        
        yield return new WaitForSeconds(.25f);
        DeathExplosion.SetActive(true);
        DeathExplosion.transform.position = transform.position + RndPos;

        }
        DeathExplosion.SetActive(false);
    }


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
        States = 1;
        CoroutineStarted = false;
    }
    IEnumerator Aim(float _timer)
    {
        CoroutineStarted = true;
        yield return new WaitForSeconds(.5f);
      
        yield return new WaitForSeconds(1f);
        
        yield return new WaitForSeconds(.3f);


        States = 2;
        CoroutineStarted = false;
    }
    IEnumerator Reload(float _timer)
    {
        CoroutineStarted = true;
        animator.SetTrigger("Reload");
        yield return new WaitForSeconds(_timer);

        States = 0;
        CoroutineStarted = false;
    }
}
