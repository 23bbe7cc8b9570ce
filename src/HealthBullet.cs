/*
 * A pickup or projectile that reacts to triggers by tag. With justHEalth set, it heals a "Player"
 * by one heart unless that player's health is full. Otherwise it revives "Flesh" objects, is
 * destroyed by "Platform", and gives a "Player" a blighted heart. An optional spawnOnContact
 * prefab marks a hit.
 */
using UnityEngine;

public class HealthBullet : MonoBehaviour {
    public bool justHEalth;
    /// <summary>
    /// Stops a second Flesh contact from reviving again before Destroy takes effect at the end of
    /// the frame.
    /// </summary>
    private bool justOneTime;
    public GameObject spawnOnContact;
    public Vector3 Disposition;
    private HealthManager healthManager;

    // Use this for initialization
    void Start () 
    {
	}

	// Update is called once per frame
	void Update () {
	
	}

    void OnTriggerEnter2D(Collider2D _other)
    {
        if (_other.gameObject.tag == "Flesh" && !justHEalth && !justOneTime)
        {
            justOneTime = true;      
            if (spawnOnContact != null)
            Instantiate(spawnOnContact, transform.position + Disposition, transform.rotation);
            _other.SendMessage("AwakeFromTheDead");
            Destroy(this.gameObject); 


        }
        if (_other.gameObject.tag == "Platform" && !justHEalth)
        {
            Destroy(this.gameObject); 
        }

        if (_other.gameObject.tag == "Player")
        {
            if (justHEalth)
            {
                healthManager = _other.GetComponent<HealthManager>();
                // At full health the pickup stays in the scene and only shows a message, so it can
                // be taken later.
                if (healthManager.Health < healthManager.MaxHealth)
                {
                    healthManager.ApplyHealth(1);
                    if (spawnOnContact != null)
                        Instantiate(spawnOnContact, transform.position, transform.rotation);
                    Destroy(this.gameObject);
                }
                else
                {
                    healthManager.MessageFullHealth(); 
                }
            }
            else
            {
                _other.SendMessage("ApplyKrankesHerz");
                Destroy(this.gameObject); 
            }
        }
    }
}
