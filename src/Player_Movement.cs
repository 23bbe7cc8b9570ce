using UnityEngine;
using UnityStandardAssets._2D;

/// <summary>
/// Sits on the player's Character and joins the int-damage callers to the player: facing comes
/// from PlatformerCharacter2D, health from HealthManager, and int damage goes on as a Vector3 hit.
/// </summary>
public class Player_Movement : MonoBehaviour
{
    private PlatformerCharacter2D platformerCharacter2D;
    private HealthManager healthManager;
    /// <summary>
    /// True when the hit comes from the right. Kept until the next SetDamageDirection, so an
    /// ApplyDamage without one uses the last side set.
    /// </summary>
    private bool damageFromRight;

    void Awake()
    {
        platformerCharacter2D = GetComponent<PlatformerCharacter2D>();
        healthManager = GetComponent<HealthManager>();
    }

    public bool LookRight
    {
        get { return platformerCharacter2D.M_FacingRight(); }
    }

    public int Health
    {
        get { return healthManager.Health; }
    }

    public void SetDamageDirection(bool _fromRight)
    {
        damageFromRight = _fromRight;
    }

    /// <summary>
    /// Sends the damage as a point one unit to the hit's side, damage in z, to this object's
    /// ApplyDamage(Vector3) receivers (HealthManager, Platformer2DUserControl), which knock the
    /// player away from that point. A Vector3 does not reach this ApplyDamage(int) again.
    /// </summary>
    public void ApplyDamage(int _damage)
    {
        float side = damageFromRight ? 1f : -1f;
        Vector3 damagePoint = new Vector3(transform.position.x + side, transform.position.y, _damage);
        gameObject.SendMessage("ApplyDamage", damagePoint);
    }
}
