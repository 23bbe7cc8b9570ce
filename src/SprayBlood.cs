/*
 * Fires Anzahl projectiles from this object's position, one every Time seconds, each turned a
 * further Winkel degrees, and then destroys its own object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SprayBlood : MonoBehaviour
{

    [SerializeField]
    private Rigidbody2D projectile;
    [SerializeField]
    private float Winkel;
    [SerializeField]
    private float Anzahl;
    [SerializeField]
    private float Speed;
    [SerializeField]
    private float Time;

    // Use this for initialization
    void Start()
    {
        StartCoroutine(Spray());
    }

    // Update is called once per frame
    void Update()
    {

    }

    IEnumerator Spray()
    {
        for(int i = 0; i < Anzahl; i++){
        
            yield return new WaitForSeconds(Time);
            // Shot i is aimed at i times Winkel, so Winkel 30 gives 0, 30 and 60 degrees. The
            // angle is negated in the rotation, so the fan turns clockwise, and the impulse
            // follows each bullet's up axis.
            CreateBullet(transform.position, Speed, i * Winkel );
        }

        Destroy(gameObject);
    }

     private void CreateBullet(Vector3 Pos, float _speed, float _degree)
    {
        

        Rigidbody2D bullet;
        bullet = Instantiate(projectile, Pos,  Quaternion.Euler(new Vector3(0,0,_degree * (-1))));
        
        bullet.AddForce(bullet.transform.up * _speed, ForceMode2D.Impulse);
    }
}
