/*
 * Fires one downward shot through ShootBullet at start. While F is held, it fires downward from a
 * random horizontal offset of up to 10 units, at most once per second, because CoRoutineStarted
 * stays set through the coroutine's one-second wait.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ProjectileFromTop : MonoBehaviour
{
    private ShootBullet shootBullet;
    bool CoRoutineStarted;
    // Start is called before the first frame update
    void Start()
    {
        shootBullet = GetComponent<ShootBullet>();
        shootBullet.ShootToDirection(transform.position, Vector3.down, 1);
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKey(KeyCode.F) && CoRoutineStarted==false)
        {
            StartCoroutine(ProjectileFly());
        }


    }

    IEnumerator ProjectileFly()
    {
        CoRoutineStarted = true;
        float X_Value = Random.Range(-10f, 10f);
        shootBullet.ShootToDirection(transform.position+new Vector3(X_Value,0,0), Vector3.down, 0);
        yield return new WaitForSeconds(1);
        CoRoutineStarted = false;
    }

}
