using UnityEngine;
using UnityStandardAssets._2D;

/// <summary>
/// Versus-mode zombie, pooled by VSModeManager: walks forward and turns at walls, as Enemy_Wolf
/// does. VSModeManager retires it once Health reaches 0.
/// </summary>
public class Enemy_Zombie : MonoBehaviour
{
    public int Health;
    public float speed;
    public SensorBox sensorBox;
    private PlatformerCharacter2D platformerCharacter2D;

    void Awake()
    {
        GetReferences();
    }

    void Update()
    {
        if (platformerCharacter2D.M_FacingRight())
        {
            platformerCharacter2D.SimpleMove(speed);
        }
        else
        {
            platformerCharacter2D.SimpleMove(-speed);
        }
        if (sensorBox.WallDetected)
        {
            platformerCharacter2D.Flip();
            // Cleared so the turn happens once per wall; the sensor sets it again if a wall is
            // still there after turning.
            sensorBox.WallDetected = false;
        }
    }

    void GetReferences()
    {
        if (platformerCharacter2D == null)
        {
            platformerCharacter2D = GetComponent<PlatformerCharacter2D>();
        }
        if (sensorBox == null)
        {
            sensorBox = GetComponentInChildren<SensorBox>();
        }
    }

    /// <summary>
    /// The damage amount travels in z.
    /// </summary>
    public void ApplyDamage(Vector3 _PosDamage)
    {
        Health -= (int)_PosDamage.z;
    }

    /// <summary>
    /// Readies a reused zombie: a wall seen before it was retired is forgotten and old sideways
    /// speed is dropped.
    /// </summary>
    public void InitZombie()
    {
        GetReferences();
        if (sensorBox != null)
        {
            sensorBox.WallDetected = false;
        }
        platformerCharacter2D.StopMovement();
    }

    public void SetFlip()
    {
        GetReferences();
        platformerCharacter2D.Flip();
    }
}
