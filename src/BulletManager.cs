/*
 * Tracks the player's ammunition count. AddAmmunition plays a pickup sound, shows a message, adds
 * the amount and caps it at maxBullets. Start must have run first, since the sound container and
 * message display are looked up there.
 */
using UnityEngine;

public class BulletManager : MonoBehaviour
{
    
    /// <summary>
    /// Overwritten in Start by a scene search, so any value set in the inspector is replaced.
    /// </summary>
    public MessageOnScreen messageOnScreen;
    public int normalBullets;
    public int Bombs;
    public int maxBullets = 6;
    ShootBullet shootBullet;
    public bool isLoaded= false;

    PlayerSoundContainer playerSoundContainer;
    public void AddAmmunition(int _bullets)
    {
        playerSoundContainer.Sound_GrapAmmo();

        // A single unit is announced as "Powder Charge"; any other amount, including zero or
        // negative, is announced as "Bullets".
        if (_bullets == 1)
        {
            if (messageOnScreen != null)
            {
                messageOnScreen.DisplayText("+ " + _bullets + " Powder Charge");
            }
        }
        else
        {
            if (messageOnScreen != null)
            {
                messageOnScreen.DisplayText("+ " + _bullets + " Bullets");
            }
        }

        normalBullets += _bullets;

        // Example: 5 held plus 3 picked up is 8, which is capped to 6, and the max message is
        // shown after the pickup message.
        if (normalBullets > maxBullets)
        {
            LimitBullets();
            if (messageOnScreen != null)
            messageOnScreen.DisplayText("Max Powder Charges");
        }
     
    }

    public void MessageMaxAmmo()
    {    
        if (messageOnScreen != null)
        messageOnScreen.DisplayText("Max Powder Charges");
    }

    void LimitBullets()
    {
        if(normalBullets > maxBullets)
        {
            normalBullets = maxBullets;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        shootBullet = GetComponentInChildren<ShootBullet>();
        messageOnScreen = FindObjectOfType<MessageOnScreen>();
        playerSoundContainer = GetComponent<PlayerSoundContainer>();
    }
}
