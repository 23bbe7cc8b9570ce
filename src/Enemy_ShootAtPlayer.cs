using UnityEngine;

public class Enemy_ShootAtPlayer : MonoBehaviour
{
    public Transform PlayerPos;
    public Rigidbody2D projectile;
    public float angle;

    public float fireRate;
    private float nextFire;
    private LivingThing livingThing;

    // Use this for initialization
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
        // nextFire starts at 0, so the first shot comes on the first frame, then one every
        // fireRate seconds.
        if (Time.time > nextFire)

        {
            nextFire = Time.time + fireRate;
            GetShootDir();
            CreateBullet(transform.position, 1, 1f, angle);
        }
    }

    private void CreateBullet(Vector3 Pos, int _damage, float _speed, float _degree)
    {
        // Euler z is counterclockwise; the bullet is pushed along its rotated local up axis.
        float degreeZ = _degree*(-1);
        Rigidbody2D bullet = Instantiate(projectile, Pos, Quaternion.Euler(new Vector3(0f, 0f, degreeZ)));
        // An impulse of _speed, so the change in velocity is _speed divided by the bullet's mass.
        bullet.AddForce(bullet.transform.up*_speed, ForceMode2D.Impulse);
    }

    private void GetShootDir()
    {
        Vector3 vectorToTarget = PlayerPos.position;

        vectorToTarget = vectorToTarget - transform.position;

        // Clockwise from up, the axis the bullet is pushed along, to the target.
        angle = Mathf.Atan2(vectorToTarget.x, vectorToTarget.y) * Mathf.Rad2Deg;
    }
}
