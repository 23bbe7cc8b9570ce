/*
 * Copies health and bullet counts from the shared TemporaryData asset into this scene's managers
 * on Awake; SaveTemporaryData copies them back so a later scene can read them.
 */
using UnityEngine;

public class InitPlayerValues : MonoBehaviour
{
    TemporaryData tmp_Data;
    public HealthManager healthManager;
    public BulletManager bulletManager;
  
    void Awake()
    {
        tmp_Data = Resources.Load<TemporaryData>("ScriptableObjects/TemporaryData");
        healthManager.Health = tmp_Data.Health;
        bulletManager.normalBullets = tmp_Data.Bullets;
    }

    public void SaveTemporaryData()
    {
        tmp_Data.Health = healthManager.Health;
        tmp_Data.Bullets = bulletManager.normalBullets;
    }
    
}
