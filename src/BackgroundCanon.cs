/*
 * Fires a background cannon on request. ShootCanon starts a coroutine that plays the shoot
 * animation and, if a CentralSoundEffects exists in the scene, an explosion sound. After one
 * second it has shootBullet fire straight down from a random horizontal offset.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BackgroundCanon : MonoBehaviour
{

    GameObject Kugel;
    SpriteRenderer Mundungsfeuer;
    CentralSoundEffects centralSoundEffects;
    public ShootBullet shootBullet;
    private bool CoRoutineStarted;
    private Animator animator;
    // Start is called before the first frame update
    void Start()
    {
        centralSoundEffects = FindObjectOfType<CentralSoundEffects>();
        animator = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }


    public void ShootCanon()
    {
        // Each call starts its own coroutine, so calls less than two seconds apart run overlapping
        // sequences.
        StartCoroutine(ProjectileFly());
    }

    IEnumerator ProjectileFly()
    {
        animator.SetTrigger("ShootCanon");
        CoRoutineStarted = true;
        
        if(centralSoundEffects != null)
        {
            centralSoundEffects.PlayExplosionSound();
        }

        yield return new WaitForSeconds(1f);
        // This is the float Random.Range, so the shot starts anywhere from 10 units left to 10
        // units right of the gun.
        float X_Value = Random.Range(-10f, 10f);
        shootBullet.ShootToDirection(shootBullet.transform.position + new Vector3(X_Value, 0, 0), Vector3.down, 0);
        
        yield return new WaitForSeconds(1f);

        CoRoutineStarted = false;
    }
}
