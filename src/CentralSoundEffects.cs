using UnityEngine;
using UnityEngine.SceneManagement;

public class CentralSoundEffects : MonoBehaviour
{
    public static CentralSoundEffects centralSoundEffects_Instance;

   public AudioSource audioSource;


    public AudioClip explosionSound;
    public AudioClip spawnEnemySound;

    public AudioClip DeathOfLenkschädelSound;
    

    private void Awake()//Needed for creating a singleton out of a class instance. CAREFUL "awake" is called before "Start" so make sure to not have problems from that.
    {
        // The first instance becomes the shared player; any later copy, such as one in a reloaded
        // scene, destroys its own object.
        if (centralSoundEffects_Instance == null)
        {
            centralSoundEffects_Instance = this;

            Debug.Log("This");
        }
        else if (centralSoundEffects_Instance != null)
        {
            Debug.Log("Destroy");
            Destroy(this.gameObject);
        }
        DontDestroyOnLoad(this); //Needed for this instance to stay alive when swapping scenes.
    }


    // Start is called before the first frame update
    void Start()
    {
        // This replaces any AudioSource set in the Inspector, so the play methods need one on this
        // same object.
        audioSource = GetComponent<AudioSource>();
    }

    private void Update()
    {
        // GetKeyDown is true only on the frame the key goes down, so a held key loads once.
        if (Input.GetKeyDown(KeyCode.F5))
        {
            Application.LoadLevel("Demo_1");
        }
        if (Input.GetKeyDown(KeyCode.F6))
        {
            Application.LoadLevel("Demo_2");
        }
        if (Input.GetKeyDown(KeyCode.F7))
        {
            Application.LoadLevel("Demo_Bossfight");
        }
        if (Input.GetKeyDown(KeyCode.F8))
        {
            Application.LoadLevel(Application.loadedLevel);
        }
    }

    public void PlayExplosionSound()
    {
        audioSource.PlayOneShot(explosionSound);       
    }
    public void DeathOfLenkSchädelSound()
    {
        audioSource.PlayOneShot(DeathOfLenkschädelSound);
    }
   
    public void PlaySpawnSound()
    {
        audioSource.PlayOneShot(spawnEnemySound);
    }
}
