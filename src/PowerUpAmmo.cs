using UnityEngine;

public class PowerUpAmmo : MonoBehaviour
{
    public int Bullets;
    private BulletManager bulletManager;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Requires a BulletManager on the player that enters.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.tag == "Player")
        {
            bulletManager = collision.GetComponent<BulletManager>();
            // The pickup is consumed only below maxBullets. Otherwise it stays in place and shows
            // the full-ammo message.
            if (bulletManager.normalBullets < bulletManager.maxBullets)
            {
                bulletManager.AddAmmunition(Bullets);
                Destroy(gameObject);
            }
            else
            {
                bulletManager.MessageMaxAmmo();
            }

            
        }
    }
}
