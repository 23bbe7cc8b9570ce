/*
 * Runs a boss's timed behaviour loop while it is on screen: Stand waits 3 seconds, Aim waits 1.8
 * seconds, and Reload plays its animation and waits 3 seconds before the cycle returns to Stand.
 * Update starts the coroutine for the current States value. CoroutineStarted keeps a second one
 * from starting until the running one has set the next state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Boss_Tilly : MonoBehaviour
{


    public int Health; //Siehe Variable bei Tilly
    bool isDead;
    public Enemy_FindPlayer findPlayer;
    public ShootBullet Gun;
    Renderer SpriteRenderer;
    /// <summary>
    /// 0 is Stand, 1 is Aim, 2 is Reload and 3 is GetDamage. Each coroutine writes the next value
    /// just before clearing CoroutineStarted.
    /// </summary>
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
        // DeathExplosion must be assigned, since it is used here without a null check.
        DeathExplosion.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        // Visibility only gates starting a new step. A coroutine already running keeps going off
        // screen and still sets the next state.
        if (SpriteRenderer.isVisible)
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
        // Stopping every coroutine would leave CoroutineStarted true, so it is reset here, or
        // Update would never start another step.
        StopAllCoroutines();
        CoroutineStarted = false;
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
        // The three waits add up to 1.8 seconds, and _timer does not enter the delay.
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
