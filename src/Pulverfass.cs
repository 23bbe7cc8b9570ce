/*
 * Exploding barrel: its explosion objects start hidden, and ApplyDamage sets the Explode
 * animation, clears the tag and activates them one by one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Pulverfass : MonoBehaviour
{
    public Explosion[] explosions;
    private Animator animator;
    // Start is called before the first frame update
    void Start()
    {
        animator = GetComponent<Animator>();

        for (var i = 0; i < explosions.Length; i++)
        {
            explosions[i].gameObject.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void ApplyDamage(Vector3 _PosDamage)
    {
        animator.SetBool("Explode", true);
        gameObject.tag = "Untagged";
        StartCoroutine(CreateExplosions());
    }

    IEnumerator CreateExplosions()
    {
        for (var i = 0; i < explosions.Length; i++)
        {
            explosions[i].gameObject.SetActive(true);
            // Each appears within 1.2 units of the barrel, 0.25 s apart, so with four the last
            // shows 0.75 s after the first.
            explosions[i].transform.position = transform.position + (Vector3)Random.insideUnitCircle*1.2f;
            yield return new WaitForSeconds(0.25f);
        }
    }
}
