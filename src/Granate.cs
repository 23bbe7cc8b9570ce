using UnityEngine;

public class Granate : MonoBehaviour {

    public GameObject explosion;
    public float TimeToExplode;
    private float explodeTimer;

	// Use this for initialization
	void Start () {
        // Explosion time fixed at spawn: spawn time plus TimeToExplode seconds.
        explodeTimer = Time.time + TimeToExplode; 
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (Time.time > explodeTimer)
        {
            // The explosion is spawned before the grenade is destroyed, taking its position and
            // rotation.
            Instantiate(explosion, transform.position, transform.rotation);
            Destroy(gameObject); 
        }
	}
}
