/*
 * Runs level-wide progress for one or two players. It places player 1 at the entry point stored in
 * the TemporaryData asset and tracks score with a combo multiplier that decays on a 0.1-second
 * clock. On a one-player death it spends a life and reloads the scene. Start looks up the players,
 * camera and on-screen message by scene names and tags, then saves slot 1, so those objects must
 * already be in the scene. A second player joins on the Player2_Jump button, after which the
 * camera follows the midpoint of both players or the survivor.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityStandardAssets._2D;
public class GameProgress : MonoBehaviour 
{
    /// <summary>
    /// Multiplier used by ApplyScore; it starts at 1 and ResetCombo returns it to 1.
    /// </summary>
    private int Combo = 1;
    public int PlayerHealthAfterDeath;
    public int PlayerBulletsAfterDeath;
	private int Lives;
	private int ComboTimer;	
	private int Score;
    private CheckpointSystem checkpointSystem;
	private HealthManager healthManagerP1,healthManagerP2;
	private PlatformerCharacter2D characterControlerP1,characterControlerP2;
	public Camera2DFollow cameraFollow;
    private MessageOnScreen messageOnScreen;
	/// <summary>
	/// Makes the death reactions run once instead of every frame; nothing here clears it, and
	/// reloading the scene creates a fresh component.
	/// </summary>
	private bool CommandSet;
	private Transform p1_Pos,p2_Pos;
	/// <summary>
	/// An empty object placed at the midpoint between the players so the camera can frame both.
	/// </summary>
	private GameObject twoPlayerCameraFollowTarget;

    private int howManyPlayers = 1;

    private GameObject UIPlayer2; 
    private LevelEnter levelEnter;
    private Transform cameraPos;
    /// <summary>
    /// Time.time at which the combo clock next ticks.
    /// </summary>
    private float NextClockCounterForCombo = 0;
    private TemporaryData tmp_Data;
    private LoadAndSave loadAndSave;

	// Use this for initialization
	void Start () {

        //Makes it possile to load the betweenData
        loadAndSave = GetComponent<LoadAndSave>(); 

        // Schneller Zugriff auf die EntryPoints
		tmp_Data = Resources.Load<TemporaryData>("ScriptableObjects/TemporaryData");
        cameraPos = GameObject.Find("CameraPos").GetComponent<Transform>(); 
        levelEnter = GameObject.FindObjectOfType<LevelEnter>();

        // Interface controls the message on the Display
     messageOnScreen = GameObject.FindObjectOfType<MessageOnScreen>(); 

        //Versuch dir den HealthP1 zu grapen
        healthManagerP1 = GameObject.Find("Player_1").GetComponentInChildren<HealthManager>();

        //Den CharacterController holen
        characterControlerP1 = GameObject.Find("Player_1").GetComponentInChildren<PlatformerCharacter2D>();  

        //Die Kamera vom CameraMan greppen
        cameraFollow = GameObject.FindGameObjectWithTag("CameraMan").GetComponent<Camera2DFollow>(); 
        p1_Pos = healthManagerP1.GetComponent<Transform>();


        // Created even in one-player games so it is ready when player 2 joins.
        twoPlayerCameraFollowTarget = new GameObject("twoPlayerCameraFollowTarget");
        cameraFollow.target = p1_Pos;



		// Player 2 and its interface are found when the scene has them, and hidden until player 2
		// joins; a scene without them stays one-player.
		GameObject player2 = GameObject.Find("Player_2");
		if (player2 != null)
		{
			healthManagerP2 = player2.GetComponentInChildren<HealthManager>();
			p2_Pos = healthManagerP2.GetComponent<Transform>();
		}
		UIPlayer2 = GameObject.Find("UIPlayer2");
		if (healthManagerP2 != null)
			healthManagerP2.gameObject.SetActive (false);

		if (UIPlayer2 != null)
			UIPlayer2.SetActive (false);

        // LevelEnter maps the entry point ID chosen before loading to player 1's start position.
        int EntryPosID = tmp_Data.EntryPoint;
        healthManagerP1.transform.position = levelEnter.EnterLevel(EntryPosID);

        // Lives carry across reloads through the TemporaryData asset, which Update writes back
        // after each death.
        Lives = tmp_Data.Leben; 

        loadAndSave.SaveSlot(1);    


	}
	
    public int GetComboTimer()
    {
        return ComboTimer;
    }

    public int GetLives()
    {
        return Lives;
    }

    public int GetCombo()
    {
        return Combo;
    }

    public void ResetCombo()
    {
        Combo = 1;
    }
    
    public int GetScore()
    {
        return Score;
    }

    public void ApplyScore(int _scoreValue)
    {
        // Example: with Combo 3, a 50-point award adds 150. The total is mirrored into
        // TemporaryData so it outlives the scene.
        Score += _scoreValue* Combo; 
        tmp_Data.Score = Score;
    }

    public void ApplyCombo()
    {
        Combo++; 
        // 200 ticks of 0.1 s each, about 20 seconds, before the timer runs out; Update resets the
        // combo when it reaches zero.
        ComboTimer = 200;
    }

    public void LevelExit(string _nextLevel, int _entryPos)
    {
        
    }

    public void EnterLevel(string _levelname, int _entryPos)
    {

    }

    public void CameraFollowObject(Transform _objectToFollow, float _seconds)
    {
        StartCoroutine(FollowObjectForSeconds(_objectToFollow, _seconds));
    }

    /// <summary>
    /// Damping is 0.5 while the camera follows the object and during the pan back to player 1. It
    /// returns to 0.1 a tenth of a second after that pan begins.
    /// </summary>
    IEnumerator FollowObjectForSeconds (Transform ObjectToFollow, float Seconds)
    {
        cameraFollow.damping = 0.5f;
    cameraFollow.target = ObjectToFollow;
    yield return new WaitForSeconds(Seconds);
        cameraFollow.target = p1_Pos;
        yield return new WaitForSeconds(0.1f);
        cameraFollow.damping = 0.1f;
    }
    
	// Update is called once per frame
	void Update ()
	{

        // Ticks every 0.1 s. The combo resets only on the tick where ComboTimer lands exactly on
        // 0; after ApplyCombo sets it to 200, that takes 200 ticks.
        if (Time.time > NextClockCounterForCombo)
        {
            ComboTimer--;
            if (ComboTimer == 0)
                ResetCombo();
            NextClockCounterForCombo = Time.time + 0.1f; 
        }
        
        // One-player death: a life is spent, and the health and bullets stored for the reloaded
        // scene come from PlayerHealthAfterDeath and PlayerBulletsAfterDeath.
        if (howManyPlayers == 1 && healthManagerP1.isDead && !CommandSet)
        {
            Lives--; 
            tmp_Data.Leben = Lives;

            tmp_Data.Bullets = PlayerBulletsAfterDeath;
            tmp_Data.Health = PlayerHealthAfterDeath; 

            messageOnScreen.DisplayText("Dead");
            Invoke("ReloadLevel", 1f);
            CommandSet = true;
        }

        // In two-player mode the midpoint object tracks both players, and the camera switches to
        // whichever player is still alive when one dies.
        if (howManyPlayers == 2)
        {
            Debug.Log("P1 "+p1_Pos.position);
            Debug.Log("P2 " + p2_Pos.position);
            twoPlayerCameraFollowTarget.transform.position = Vector3.Lerp(p1_Pos.position, p2_Pos.position, 0.5f); 

            if (healthManagerP1.isDead && !healthManagerP2.isDead && !CommandSet)
            {
                cameraFollow.target = p2_Pos;
                CommandSet = true;
            }

            if (!healthManagerP1.isDead && healthManagerP2.isDead && !CommandSet)
            {
                cameraFollow.target = p1_Pos;
                CommandSet = true;
            }

            if (healthManagerP1.isDead && healthManagerP2.isDead)
            {
                Invoke("ReloadLevel", 0.75f);
            }

        }

        // Player 2 can join only from one-player mode and only if the scene had a Player_2. They
        // appear at player 1's position.
        if (Input.GetButtonDown("Player2_Jump") && howManyPlayers == 1 && healthManagerP2 != null)
        {
            twoPlayerCameraFollowTarget.transform.position = Vector3.Lerp(p1_Pos.position, p2_Pos.position, 0.5f);
            cameraFollow.target = twoPlayerCameraFollowTarget.transform;
            messageOnScreen.DisplayText("Player 2 joins the battle");
            healthManagerP2.gameObject.SetActive (true);
            healthManagerP2.transform.position = healthManagerP1.transform.position;
            UIPlayer2.SetActive (true);
            howManyPlayers = 2;
        }
    }

    private void ReloadLevel()
    {
        // Reloads the current scene by build index, so every component starts over; Lives, Score
        // and the stored stats survive through TemporaryData.
        SceneManager.LoadScene(Application.loadedLevel);
    }
}
