using UnityEngine;

/// <summary>
/// Base for living enemies: activated once its Renderer is visible, destroyed when Health runs
/// out.
/// </summary>
public class LivingThing : MonoBehaviour
{
    public int Health;
    public bool isActivated;
    private Renderer rend;

    public virtual void Update()
    {
        // Stays activated once seen, even after leaving the screen.
        if (!isActivated)
        {
            if (rend == null)
            {
                rend = GetComponent<Renderer>();
            }
            if (rend != null && rend.isVisible)
            {
                isActivated = true;
            }
        }
    }

    /// <summary>
    /// The damage amount travels in z.
    /// </summary>
    public virtual void ApplyDamage(Vector3 _PosDamage)
    {
        Health -= (int)_PosDamage.z;
        if (Health <= 0)
        {
            Destroy(gameObject);
        }
    }
}
