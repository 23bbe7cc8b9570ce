using UnityEngine;

/// <summary>
/// Spawns a projectile that is pushed toward AimFor with an impulse of speed.
/// </summary>
public class Boss_Shoot : MonoBehaviour
{
    public Rigidbody2D projectile;
    public Transform PositionForShooting, AimFor;
    public float speed;
    
    public void Shoot()
    {
        CreateBullet(PositionForShooting.position, 1, speed, 0);
    }

    Vector3 GetShootDirection(Transform startPos, Transform destination) 
    {
        Vector3 directionOfBullet = (destination.position - startPos.position).normalized;
        return directionOfBullet;
    }

    /// <summary>
    /// Pos = Position of the bullet; _damage = How much damage; _speed = speed; _degree = in witch degree Shoot; the bullet flies towards AimFor
    /// </summary>
    void CreateBullet(Vector3 Pos, int _damage, float _speed, float _degree)
    {

        // The angle is negated, so positive _degree turns clockwise.
        Rigidbody2D rb = Instantiate(projectile, Pos, Quaternion.Euler(new Vector3(0, 0, _degree * -1))) as Rigidbody2D;
                
        // Direction is from the spawned bullet to AimFor, so it holds wherever the bullet spawns.
        Vector2 direction = GetShootDirection(rb.transform, AimFor.transform);
        // _damage is not used here.
        rb.AddForce(direction * _speed, ForceMode2D.Impulse);
    }
}
