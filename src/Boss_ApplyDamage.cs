using UnityEngine;

/// <summary>
/// Keeps its own Health copy, taken from Boss_RootManger at Start, and passes each new value back
/// to it.
/// </summary>
public class Boss_ApplyDamage : MonoBehaviour
{
    [Header("Takes Damage")]
    int Health;

    [Space (10)]
    [Header("Spray Blood After Hit")]
    [SerializeField]
    private ParticleSystem particelBlood;
    //Manage all Information over the boss           
    [Space(10)]
    [Header("Link The BossManager")]
    [SerializeField]
    private Boss_RootManger boss_RootManager;

    [Space(10)]
    [Header("Triggers Death Animation")]
    public Animator animator;

    public bool isDead;

    [Header ("Sound - Only when linked")]
    public AudioSource audioSource;
    public AudioClip playWhenDeath, playWhenGetDamage;

    [Header("Set Inactive When Enemy Is Dead")]
    public GameObject [] SetInactiveWhenDead;
    // Start is called before the first frame update
    void Start()
    {
        if(boss_RootManager == null)
        {
            boss_RootManager = GetComponent<Boss_RootManger>();
        }

        // The root manager must be linked or on this object, or Start fails here.
        Health = boss_RootManager.Health;
        isDead = false;
    }
    /// <summary>
    /// The damage amount travels in the z of the vector, truncated to int; x and y are not used.
    /// </summary>
    public void ApplyDamage(Vector3 _posDamage)
    {
        Health -= (int)_posDamage.z;
        if (particelBlood != null)
        {
            particelBlood.Play();
        }
        // Sent on every hit, even after death, so the health bar can go below zero.
        boss_RootManager.SetHealth(Health);

        if(audioSource != null && playWhenGetDamage != null)
        {
            audioSource.PlayOneShot(playWhenGetDamage);
        }

        // isDead makes the death effects run once even if more hits follow.
        if (Health <= 0 && !isDead)
        {
            //Trigger Death When Animator linked
            if (animator != null)
            {
                animator.SetTrigger("Die");
            }
            //Same if SoundSource and AudioClip are linked to play sound
            if (audioSource != null && playWhenDeath != null)
            {
                audioSource.PlayOneShot(playWhenDeath);
            }
            //All Gameobjects in the array will hide after death
            for(int i=0; i< SetInactiveWhenDead.Length; i++)
            {
                // Array entries must not be null.
                SetInactiveWhenDead[i].SetActive(false);
            }

            //No more Damages - this bool manager Animation calls too
            isDead = true;
        }
    }
}
