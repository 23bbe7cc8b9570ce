using TMPro;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Owns boss health and the health bar; at zero health it loads the next level and makes the player
/// invulnerable.
/// </summary>
public class Boss_RootManger : MonoBehaviour
{
    //Find the object to manage the boss Healthbar
    BossHealthBar bossHealthBar;

    GameObject HealthBar;
    public HealthManager playerHealthManager;
    //Siehe Variable bei Tilly
    public string NameOfBoss;
    public int Health;
    int MaxHealth;

    LoadLevelAutomaticByTimer levelLoader;

    bool isDead;

    //Helthbar with real name is tagged with Bossname; only works with one Boss!!!
    TextMeshPro BossName;
    // Start is called before the first frame update
    void Awake()
    {
        bossHealthBar = FindObjectOfType<BossHealthBar>();
        // Needs an object tagged "BossName" with a TextMeshPro, or Awake fails.
        BossName = GameObject.FindGameObjectWithTag("BossName").GetComponent<TextMeshPro>();
        levelLoader = GetComponent<LoadLevelAutomaticByTimer>();
        //get in healthbar the maxHealth and start value
        bossHealthBar.maxHP = Health; //at the start Health is the full health, so no more information is needed
        bossHealthBar.HP = Health;
        BossName.text = NameOfBoss;
        MaxHealth = Health;     //sicher ist sicher, at the beginning Health und MaxHealth are equal
    }

    public float GetHealthPercentage()
    {
        // MaxHealth 0 gives a division by zero; e.g. 30 of 120 returns 25.
        float value = (float)Health / (float)MaxHealth; //healthvalue after Damage /MaxHealth (cast in float);
        return value * 100;     //100% is good for a lot of use cases
    }

    public void SetHealth(int _newHealthValue)
    {
        Health = _newHealthValue;
        if(bossHealthBar != null)
        {
            bossHealthBar.HP = Health;
            bossHealthBar.UpdateHealthBarPos();
        }
       
        //if the boss is dead, load new Level and enable God Mode for the player
        if (Health <=0 && !isDead)
        {
            if (levelLoader != null)
            {
                levelLoader.ChangeLevel();
            }
            
            if(playerHealthManager != null)
            {
                playerHealthManager.SetGodMode(true);
            }
            isDead = true;
        }
    }
}
