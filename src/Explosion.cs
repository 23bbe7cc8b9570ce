using UnityEngine;

/// <summary>
/// One blast of Pulverfass. While shown it damages players and enemies that enter it, with its
/// position and the damage in z, as SwordSlash does.
/// </summary>
public class Explosion : MonoBehaviour
{
    public int Damage;

    void OnTriggerEnter2D(Collider2D _other)
    {
        if (_other.gameObject.tag == "Player" || _other.gameObject.tag == "Enemy")
        {
            Vector3 DamageThings = transform.position;
            DamageThings.z = Damage;
            _other.SendMessage("ApplyDamage", DamageThings);
        }
    }
}
