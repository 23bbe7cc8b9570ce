/*
 * Damages colliders that enter this trigger by sending them an ApplyDamage message. Targets are
 * filtered by tag, with a separate switch for "Player", "Cover" and "Enemy". When _AttackPlayer is
 * set, players are also hit on every physics step they stay inside, not only on entry.
 */
using UnityEngine;

public class AttackPlayerByContact : MonoBehaviour 
{

    public int Damage;
    private Player_Movement playerMovement; 
    public bool _AttackPlayer, _AttackCover, _AttackEnemy;

	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    void OnTriggerEnter2D(Collider2D _other)
    {
        if (_other.gameObject.tag == "Player" && _AttackPlayer)
        {
            Debug.Log("OnTriggerEnter");
            // Packs this object's x and y with Damage in z, the layout HealthManager.ApplyDamage
            // uses when it takes the damage from z.
            Vector3 disPos = new Vector3(transform.position.x, transform.position.y, Damage);
            // SendMessage is called with its default options, so a receiver with no ApplyDamage
            // method produces an error log.
            _other.SendMessage("ApplyDamage", disPos);
        }

        if (_other.gameObject.tag == "Cover" && _AttackCover)
        {
            Debug.Log("OnTriggerEnter");
            Vector3 disPos = new Vector3(transform.position.x, transform.position.y, Damage);
            _other.SendMessage("ApplyDamage", disPos);
        }

        if (_other.gameObject.tag == "Enemy" && _AttackEnemy)
        {
            Debug.Log("OnTriggerEnter");
            Vector3 disPos = new Vector3(transform.position.x, transform.position.y, Damage);
            _other.SendMessage("ApplyDamage", disPos);
        }
    }

    void OnTriggerStay2D(Collider2D _other)
    {
        if (_other.gameObject.tag == "Player" && _AttackPlayer)
        {
            Debug.Log("OnTriggerEnter");
            Vector3 disPos = new Vector3(transform.position.x, transform.position.y, Damage);
            _other.SendMessage("ApplyDamage", disPos);
        }
    }
}
