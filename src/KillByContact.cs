using UnityEngine;

public class KillByContact : MonoBehaviour
{
    public int Damage;

    // Use this for initialization
    void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    /// <summary>
    /// Sends Damage to a player as an int, and to an enemy as this position with the damage in z,
    /// as Bullet does. SendMessage requires a receiver, so a target without ApplyDamage logs an
    /// error.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D _other)
    {
        if(_other.gameObject.tag == "Player")
        {
            _other.SendMessage("ApplyDamage", Damage);
        }

        if (_other.gameObject.tag == "Enemy")
        {
            Debug.Log("Bla");
            _other.SendMessage("ApplyDamage", new Vector3(transform.position.x, transform.position.y, Damage));
        }

        Debug.Log(_other.name);
    }
}
