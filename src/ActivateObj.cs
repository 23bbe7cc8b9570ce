/*
 * Reveals a set of objects when the player walks into this trigger. Start hides everything in
 * objs. A 2D trigger entry by a collider tagged "Player" shows them again and hides
 * DeactivateObjs, skipping null array entries.
 */
using UnityEngine;

public class ActivateObj : MonoBehaviour
{

    public GameObject[] objs;
    public GameObject[] DeactivateObjs;
    // Start is called before the first frame update
    void Start()
    {
        for(int i=0;i<objs.Length;i++)
        {
            if(objs[i]!=null)
            {
                objs[i].SetActive(false);
            }
        }
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        // Other colliders are ignored, and a repeated entry repeats the same SetActive calls.
        if(collision.tag=="Player")
        {
            for (int i = 0; i < objs.Length; i++)
            {
                if (objs[i] != null)
                {
                    objs[i].SetActive(true);
                }
                
            }
            for(int i=0; i<DeactivateObjs.Length; i++)
            {
                if (DeactivateObjs[i] != null)
                {
                    DeactivateObjs[i].SetActive(false);
                }
            }
        }
    }

}
