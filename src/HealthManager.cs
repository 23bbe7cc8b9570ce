/*
 * Tracks a player's hearts, blighted hearts, death and invincibility after a hit. Damage arrives
 * as a Vector3 whose z is the amount, and it is ignored while the player is invincible or dead. An
 * accepted hit first adds any held blighted hearts to Health, then starts an invincibility window
 * of InvincibleSecond seconds, during which Update tints the sprite red. Falling to zero or less
 * sets the Animator's isDead flag and marks the player dead through InActiveTimer until SetAlive
 * restores them. F9 turns on god mode, which keeps every other effect of a hit but skips the
 * health loss.
 */
using UnityEngine;
using UnityStandardAssets._2D;

public class HealthManager : MonoBehaviour
{
    public int Health;
    public int MaxHealth;
    /// <summary>
    /// Blighted hearts held; on the next accepted hit they are added to Health and the count
    /// returns to 0.
    /// </summary>
    public int KrankesHerz;
    public bool isDead;
    public DeadMenu deadMenu;
    public ParticleSystem particleBlood;
    public bool InvincibleFrame;
    public MessageOnScreen messageOnScreen;
    private InActiveTimer inActiveTimer;
    private Animator animator;
    public float InvincibleSecond;
    private float timer;
    private bool GodMode;
    public GameObject KrankesHerzObj;
    private SpriteRenderer spriteRen; 
    private PlayerSoundContainer playerSoundContainer;

    void Awake()
    {
        playerSoundContainer = GetComponent<PlayerSoundContainer>(); 
        inActiveTimer = GetComponent<InActiveTimer>();
        animator = GetComponent<Animator>();
        spriteRen = GetComponent<SpriteRenderer>(); 
        // Requires an object tagged "Message" in the scene; without one, FindGameObjectWithTag
        // returns null and the GetComponent call throws.
        messageOnScreen = GameObject.FindGameObjectWithTag("Message").GetComponent<MessageOnScreen>(); 
        KrankesHerz = 0; 
    }

	
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.F9))
        {
            SetGodMode(true);
            if (messageOnScreen != null)
            messageOnScreen.DisplayText("God Mode"); 
        }

        if (InvincibleFrame)
        {
            Debug.Log("Yeah");
            spriteRen.color = Color.red; 

            // The window ends on the first frame after timer, and the tint returns to white on the
            // frame after that.
            if (Time.time > timer)
            {
                InvincibleFrame = false;


            }
        }
        else
        {
            spriteRen.color = Color.white;
        }
    }

    public void ApplyHealth(int _HP)
    {
        Health += _HP;
        playerSoundContainer.Sound_GrapHeart(); 
        // Overflow is clamped: 4 health of a MaxHealth of 5, plus 2, gives 6, which shows "Max
        // Health" and is cut back to 5.
        if (Health > MaxHealth)
        {
            if (messageOnScreen != null)
            messageOnScreen.DisplayText("Max Health"); 
            LimitHealth();
        }
        else
        {
            if (messageOnScreen != null)
            messageOnScreen.DisplayText("+ " + _HP + " Hearts"); 
        }
    }

    public void MessageFullHealth()
    {
        if (messageOnScreen != null)
            messageOnScreen.DisplayText("Max Health");
    }

    public void LimitHealth()
    {
        if (Health > MaxHealth)
        {
            Health = MaxHealth; 
        }
    }

    public void ApplyKrankesHerz()
    {
        KrankesHerz++; 
        playerSoundContainer.Sound_GrapKrankesHerz(); 
        if (messageOnScreen != null)
        messageOnScreen.DisplayText("Blighted Heart!");

        // Damage runs once the count reaches 2; z is 5, so 5 damage minus the 2 held hearts, a net
        // loss of 3. A second heart taken while invincible counts, and the next one hurts.
        if (KrankesHerz >= 2)
        {
            ApplyDamage(new Vector3(1, 1, 5));
        }
    }

    public void ApplyDamage(Vector3 _PosDamage)
    {       
        if(!InvincibleFrame && !isDead)
        {
            // Example: with 3 health, 1 blighted heart and a z of 1, health goes from 3 to 4 and
            // then to 3, and a KrankesHerzObj appears one unit above.
            Health += KrankesHerz;
            if(KrankesHerz > 0)
            {
                Instantiate(KrankesHerzObj, transform.position + Vector3.up, transform.rotation);
            }
            KrankesHerz = 0;
            if (!GodMode)
            { 
            // The cast truncates toward zero, so a z of 1.9 deals 1.
            Health -= (int)_PosDamage.z;
            }
            particleBlood.Play();               
            // Invincibility starts on every accepted hit, including hits in god mode.
            timer = Time.time + InvincibleSecond;
            InvincibleFrame = true; 
            if (Health <= 0 && !isDead)
            {
                animator.SetBool("isDead", true);
                inActiveTimer.SetDead();
                inActiveTimer.readyForAction = false;
                isDead = true;
                // Cleared on death so Update drops the red tint.
                InvincibleFrame = false;
            }
        }
    }

    /// <summary>
    /// Revives with exactly _health, whatever MaxHealth is, and lets the player act again through
    /// InActiveTimer.
    /// </summary>
    public void SetAlive(int _health)
    {
        inActiveTimer.SetAlive();
        inActiveTimer.readyForAction = true;
        Debug.Log("1"); 
        isDead = false;
        InvincibleFrame = false;
        Debug.Log("2");
        Health = _health;
    }
    
    public void SetGodMode(bool mode)
    {
        GodMode = mode; 

    }

    public bool GetGodMode()
    {
        return GodMode;
    }

    /// <summary>
    /// deadMenu must be assigned in the Inspector for this to work.
    /// </summary>
    public void ShowDeadMenu()
    {
        deadMenu.gameObject.SetActive(true);
        deadMenu.isDead = true; 
    }
}
