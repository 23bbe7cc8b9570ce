using UnityEngine;

public class Boss_SpawnGhosts : MonoBehaviour
{
    public Vector3 SpawnDirection;
    public ShootBullet shootBullet;
    public Rigidbody2D Ghost;

    public void SpawnOneGhost()
    {
        // Spawns one Ghost from shootBullet's position, heading SpawnDirection, with the values 1
        // and 2.
        shootBullet.CreateBulletDirection(shootBullet.transform.position, 1, 2f, SpawnDirection, Ghost);
    }

    public void SpawnTwoGhosts()
    {

    }

    public void SpawnThreeGhosts()
    {

    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
