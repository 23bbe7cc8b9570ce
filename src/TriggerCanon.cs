/*
 * Fires a cannon when it receives ApplyDamage, then refuses further shots for reloadTime seconds.
 * Each accepted hit plays the hit effect and the animator triggers, calls shootBullet.Shoot and
 * hides Zünder until the reload ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TriggerCanon : MonoBehaviour
{
    public ShootBullet shootBullet;
    public Animator animatorForCanon;
    public Animator animatorForArtillerist;

    public float reloadTime;
    public GameObject Zünder;
    public SimpleAnimation HitEffect;

    private bool CanShoot = true;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ApplyDamage(Vector3 _PosDamage)
    {
        if (shootBullet != null)
        {
            if (CanShoot)
            {
                if (animatorForCanon != null)
                {
                    // HitEffect plays only when animatorForCanon is assigned.
                    HitEffect.PlayAnimation(false,0);

                    animatorForCanon.SetTrigger("Shoot");
                }
                if (animatorForArtillerist != null)
                {
                    animatorForArtillerist.SetTrigger("Reload");
                }

                shootBullet.Shoot();
                StartCoroutine(CalculateReload());
            }
        }
    }

    IEnumerator CalculateReload()
    {
        // This runs in the coroutine's synchronous start, before the first yield. A second
        // ApplyDamage in the same frame is therefore already refused.
        CanShoot = false;
        Zünder.SetActive(false);
        yield return new WaitForSeconds(reloadTime);
        Zünder.SetActive(true);
        CanShoot = true;
    }
}
