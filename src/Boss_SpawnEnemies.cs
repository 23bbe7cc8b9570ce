/*
 * Spawns helpers based on how hurt a boss is. CreateEnemySoldier reads the boss's health
 * percentage, and every listed spawner whose threshold is at or above it creates one enemy.
 * KillAllSlaves forwards to every spawner.
 */
using UnityEngine;

public class Boss_SpawnEnemies : MonoBehaviour
{

    [Header("Ein EnemySpawn Pro Gegner")]
        [SerializeField] public EnemySpawnBasedOnBossHealth[] spawner;
  
    //When creating a new enemyType you need a new index for the spawner(Boss_SpawnEnemies)
    [Header("Information Gesundheitszustand")]
    public Boss_RootManger boss_RootManager;

    public void CreateEnemySoldier()
    {   
        float lifebar = boss_RootManager.GetHealthPercentage();
        Debug.Log("lifebar: " + lifebar);
        for (int i = 0; i < spawner.Length; i++)
        {
            // Example: at 40% health, spawners set to 100 and 50 fire and one set to 30 does not,
            // so the more damage taken, the more spawners join.
            if (lifebar <= spawner[i].PercentageOfBossHealth)
            {
                spawner[i].enemySpawn.CreateEnemy();
                
            }
        }
    }

   public void KillAllSlaves()
    {   
        for(int i = 0; i < spawner.Length; i++)
        {
            spawner[i].enemySpawn.KillSlaves();
        }
    }
}

//Create a Serialize Class 
[System.Serializable]
public class EnemySpawnBasedOnBossHealth
{
    
    [Header("Der Spawner")]
    public EnemySpawn enemySpawn;
    
    [Header("100 = Erschaffe Immer Gegner")]
    public int PercentageOfBossHealth;
    public bool SpawnIsActive = true;
}
