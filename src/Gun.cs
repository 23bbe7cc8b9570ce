using UnityEngine;

/// <summary>
/// One gun type in ShootBullet.guns.
/// </summary>
[System.Serializable]
public class Gun
{
    public Sprite ImageOfGun;
    public Rigidbody2D ProjectileOfGun;
    public float bulletSpeed;
    /// <summary>
    /// In steps of 0.1 s, so 15 is a 1.5 s reload.
    /// </summary>
    public int reloadTime;
    /// <summary>
    /// Three bullets, straight and 20 degrees either way; line wins if both are set.
    /// </summary>
    public bool spray;
    /// <summary>
    /// lineElements bullets one unit apart along the gun's right axis.
    /// </summary>
    public bool line;
    public int lineElements;
}
