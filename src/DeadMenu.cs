using UnityEngine;

/// <summary>
/// Menu shown on death by HealthManager.ShowDeadMenu, which sets isDead.
/// </summary>
public class DeadMenu : MonoBehaviour
{
    public bool isDead;
}
