/*
 * Fires the background cannons in turn, one after each random wait between minTime and maxTime.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SchiffImHintergrund : MonoBehaviour
{
    public float minTime;
    public float maxTime;
    public AI_Sensors sensor;
    public BackgroundCanon[] backgroundCanons;
    int index;
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(SearchAndShootPhase());
    }

    IEnumerator SearchAndShootPhase()
    {
        float randomTime = Random.Range(minTime, maxTime);
        yield return new WaitForSeconds(randomTime);
        backgroundCanons[index].ShootCanon();
        index++;
        Debug.Log("Blubb");
        if(index> backgroundCanons.Length-1)
        {
            index = 0;
        }
        // Calling Start again launches a fresh coroutine, so the cycle repeats, with index
        // wrapping to 0 after the last cannon.
        Start();
    }


    // Update is called once per frame
    void Update()
    {
        
    }
}
