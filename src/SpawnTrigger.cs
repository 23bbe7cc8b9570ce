/*
 * A trigger zone that activates a TriggerEnemyActivator's enemies when a Player-tagged collider
 * enters while the activator is not yet Activated, and then destroys itself. PlayerIsTrigger
 * follows the overlap through enter, stay and exit.
 */
using UnityEngine;

public class SpawnTrigger : MonoBehaviour {

	// Use this for initialization
	public bool PlayerIsTrigger;
    public TriggerEnemyActivator activator;
	void Start () {
		
	}

	// Update is called once per frame
	void Update () {
		
	}

	private void OnTriggerEnter2D(Collider2D _other)
    {
		if (_other.gameObject.tag == "Player")
        {
            PlayerIsTrigger = true;
            if(activator != null && activator.Activated == false){
                activator.ActivateEnemies();
                // The zone is removed only after it activated enemies. With no activator, or one
                // already activated, it stays.
                Destroy(transform.gameObject);
            }
        }

    }

    private void OnTriggerStay2D(Collider2D _other)
    {
		if (_other.gameObject.tag == "Player")
        {
            PlayerIsTrigger = true;
        }
    }

    private void OnTriggerExit2D(Collider2D _other)
    {
        if (_other.gameObject.tag == "Player")
        {
            PlayerIsTrigger = false;
        }
    }
}
