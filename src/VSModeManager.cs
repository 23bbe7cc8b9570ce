/*
 * Runs a two-player versus match as a state machine in Update: state 0 shows setup, 1 plays the
 * match, and 2 waits after a victory. StartBattle moves to state 1 and resets players, lives and
 * ammo. When one player runs out of lives, the other player's victory screen appears, and
 * ReturnToSetup runs five seconds later to call InitGame and return to state 0. During play, a
 * zombie pool made once in Start is reused: one inactive zombie is enabled per SpawnRate_Zombies
 * seconds and disabled, dropping an ammo pickup, once its Health reaches zero.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityStandardAssets.CrossPlatformInput;
using UnityStandardAssets._2D;


public class VSModeManager : MonoBehaviour
{
    /// <summary>
    /// State 2 has no branch in Update, so nothing runs until the invoked ReturnToSetup.
    /// </summary>
    private int State;
    public MessageOnScreen messageOnScreen;

    public int LivesP1;
    public int LivesP2;

    [Header("Text Output P1")]
    //OTHER UI STUFF
    public TextMeshProUGUI Lives_P1;
    public TextMeshProUGUI HP_P1;
    public TextMeshProUGUI AMMO_P1;
    public TextMeshProUGUI BOMBS_P1;

    [Header("Text Output P2")]
    public TextMeshProUGUI Lives_P2;
    public TextMeshProUGUI HP_P2;
    public TextMeshProUGUI AMMO_P2;
    public TextMeshProUGUI BOMBS_P2;

    [Header("Menus")]
    //Menus
    public UnityEngine.UI.Image SetUpMenu;
    public UnityEngine.UI.Image OptionsMenu;
    public UnityEngine.UI.Image VictoryScreen_P1;
    public UnityEngine.UI.Image VictoryScreen_P2;

    [Header("StarPos Of Player")]
    public Transform StartPosP1;
    public Transform StartPosP2;

    [Header("ManagerOfPlayer")]
    public HealthManager healthManagerP1;
    public HealthManager healthManagerP2;
    public BulletManager bulletManagerP1;
    public BulletManager bulletManagerP2;
    //Gamestats
    private bool DeathSet_P1;
    private bool DeathSet_P2;


     [Header("Spawn Enemies")]
    //Enemyspawn
    public Transform ZombieSpawn;
    public Rigidbody2D zombiePrefab;
    public int Zombies_NR;
    private Enemy_Zombie[] zombies;
    public float SpawnRate_Zombies;
    private float NextZombieSpawn;
    /// <summary>
    /// Health given to each zombie as it is enabled. InitGame takes it from the slider.
    /// </summary>
    private int ZombieHealth;

    //Options
    public Slider EnemyHealthSlider;
    public Slider EnemyRateSlider;

    //DroppableAmmo
    public GameObject PowerUp_Ammo;

    int howManyPlayers = 1;
    // Use this for initialization
    void Start()
    {
        InitGame();

        

        //Create Zombies
        zombies = new Enemy_Zombie [Zombies_NR];
        // Zombies are made once and kept inactive, so Zombies_NR caps how many can be on stage at
        // once.
        for (int i = 0; i < Zombies_NR; i++)
        {
            Rigidbody2D zombieBody;
            zombieBody = Instantiate(zombiePrefab, ZombieSpawn.position, transform.rotation) as Rigidbody2D;
            zombies[i] = zombieBody.gameObject.GetComponent<Enemy_Zombie>();
            zombies[i].gameObject.SetActive(false);

             
        }

        // This runs after InitGame, so the first match uses health 2 instead of the slider value.
        // ReturnToSetup later reloads the slider value.
        SetZombieHealth(2);
    }

	void CheckZombieHealth()
	{
		for(int i = 0; i < Zombies_NR; i++){

			// Only active zombies are checked, so each death drops one pickup before the zombie is
			// disabled.
			if(zombies[i].gameObject.activeSelf)
            { 
                if(zombies[i].Health <= 0)
                {
				//Give Monster AMMUNITION
				    Instantiate(PowerUp_Ammo, zombies[i].transform.position, transform.rotation);

				    zombies[i].gameObject.SetActive(false);
                }

            }
		}


	}
    public void SetZombieHealth(int _health)
    {   
        ZombieHealth = _health;
    }

    public void SetZombieSpawnRate(float _spawnRate)
    {

        SpawnRate_Zombies = _spawnRate;

    }
    void CreateZombieOnStage()
    {
       
        for (int i = 0; i < Zombies_NR; i++)
        {
            // Takes the first inactive zombie and stops. When all are active, nothing spawns,
            // though the caller still advances the timer.
            if (zombies[i].gameObject.activeSelf == false)
            {
                zombies[i].gameObject.SetActive(true);
                zombies[i].Health = ZombieHealth;
                zombies[i].InitZombie();
                zombies[i].transform.position = ZombieSpawn.position;
                // The int overload of Random.Range excludes the upper bound, so rnd is 0 or 1 and
                // about half of the spawns are flipped.
                int rnd = Random.Range(0, 2);
                if (rnd == 0)
                {
                    zombies[i].SetFlip();
                }
                break;
                
            }
        }
    }

    void DisplayPlayerStats()
    {
        
        HP_P1.text = healthManagerP1.Health.ToString();
        Lives_P1.text = LivesP1.ToString();
        AMMO_P1.text = bulletManagerP1.normalBullets.ToString();
        BOMBS_P1.text = bulletManagerP1.Bombs.ToString();

        HP_P2.text = healthManagerP2.Health.ToString();
        Lives_P2.text = LivesP2.ToString();
        AMMO_P2.text = bulletManagerP2.normalBullets.ToString();
        BOMBS_P2.text = bulletManagerP2.Bombs.ToString();

       
    }

    // Update is called once per frame
    void Update()
    {
        //State 0 = Setup
        if (State == 0)
        {
            SetUpMenu.gameObject.SetActive(true);
		
        }
        //State 1 = During Play
        if (State == 1)
        {
            //Spawn Zombies
            if (Time.time > NextZombieSpawn)
            {
                // With NextZombieSpawn at its initial zero, the first play frame spawns a zombie
                // at once.
                CreateZombieOnStage();
                NextZombieSpawn = Time.time + SpawnRate_Zombies;
            }
            CheckZombieHealth();

            // Menus are hidden and stats are redrawn on every play frame.
            OptionsMenu.gameObject.SetActive(false);
            SetUpMenu.gameObject.SetActive(false);
            DisplayPlayerStats();


           
            //Wenn Player Tot respawnen durch tastendruck
            if(healthManagerP1.gameObject.activeSelf == false && LivesP1 >0 && CrossPlatformInputManager.GetButtonDown("Player1_Jump"))
            {
                 healthManagerP1.gameObject.SetActive(true);
                healthManagerP1.SetAlive(2);
                SetPlayerToPosition(1,1);
				bulletManagerP1.normalBullets = 5;
				DeathSet_P1 = false;
            }

            if(healthManagerP2.gameObject.activeSelf == false && LivesP2 > 0 &&  CrossPlatformInputManager.GetButtonDown("Player2_Jump"))
            {
                healthManagerP2.gameObject.SetActive(true);
                healthManagerP2.SetAlive(2);
                SetPlayerToPosition(2,2);
				bulletManagerP2.normalBullets = 5;
				DeathSet_P2 = false;
            }

            //Check ob Leben auf 0 stehen
            if(LivesP1 <=0)
            {
                // Zero lives ends the match. Setting state 2 stops this branch on later frames, so
                // the return is scheduled once per loser.
                VictoryScreen_P2.gameObject.SetActive(true);
                Invoke("ReturnToSetup", 5f);
                State = 2;
            }
            if(LivesP2 <=0)
            {
                VictoryScreen_P1.gameObject.SetActive(true);
                Invoke("ReturnToSetup", 5f);
                State = 2;
            }
            

            // Lives drop after the victory check, so the last death shows the victory screen on
            // the next frame. For example, LivesP1 goes from 1 to 0 here, and the next Update
            // takes the LivesP1 <= 0 branch.
            if(healthManagerP1.isDead && DeathSet_P1 == false){
                messageOnScreen.DisplayText("Player 1 killed");
                
                LivesP1 = LivesP1 -1;
                healthManagerP1.gameObject.SetActive(false);
                DeathSet_P1 = true;
            }

             if(healthManagerP2.isDead && DeathSet_P2 == false){
                messageOnScreen.DisplayText("Player 2 killed");
               
                LivesP2 = LivesP2 -1;
                healthManagerP2.gameObject.SetActive(false);
                DeathSet_P2 = true;
            }

        }

    }
    /// <summary>
    /// Resets both players for a battle. Lives are fixed at 3 here, overwriting any value from
    /// SetPlayerLives, and each player goes to its own start point.
    /// </summary>
    public void StartBattle()
    {
        messageOnScreen.DisplayText("Fight!");
        healthManagerP1.gameObject.SetActive(true);
        healthManagerP2.gameObject.SetActive(true);

        healthManagerP1.SetAlive(2);
        healthManagerP2.SetAlive(2);

        LivesP1 = 3;
        LivesP2 = 3;

        bulletManagerP1.normalBullets = 5;
        bulletManagerP2.normalBullets = 5;

        SetPlayerToPosition(1,1);
        SetPlayerToPosition(2,2);
        
        DeathSet_P1 = false;
        DeathSet_P2 = false;
        State = 1;

       



        
    }
    public void ReturnToSetup()
    {
        InitGame();
        State = 0;
    }
    /// <summary>
    /// Disables both players and victory screens and restores the 4-second spawn interval. The
    /// slider value is truncated, so 3.7 gives zombie health 3.
    /// </summary>
    void InitGame()
    {
        healthManagerP1.gameObject.SetActive(false);
        healthManagerP2.gameObject.SetActive(false);


        VictoryScreen_P1.gameObject.SetActive(false);
        VictoryScreen_P2.gameObject.SetActive(false);
        //StandartWerte
        SpawnRate_Zombies = 4f;
        
        ZombieHealth = (int) EnemyHealthSlider.value;
    }

    /// <summary>
    /// Maps player 1 or 2 to start point 1 or 2. Any other number leaves the player where it is.
    /// </summary>
    public void SetPlayerToPosition(int _playerNumber, int _startPosition)
    {
        if(_playerNumber == 1){
            if(_startPosition == 1){
                healthManagerP1.gameObject.transform.position = StartPosP1.position;
            }
            if(_startPosition == 2){
                healthManagerP1.gameObject.transform.position = StartPosP2.position;
            }
        }
        if(_playerNumber == 2){
            if(_startPosition == 1){
                healthManagerP2.gameObject.transform.position = StartPosP1.position;
            }
            if(_startPosition == 2){
                healthManagerP2.gameObject.transform.position = StartPosP2.position;
            }
        }
    }

	public void SetPlayerLives(int _lives){

		LivesP1 = _lives;
		LivesP2 = _lives;



	}
}
