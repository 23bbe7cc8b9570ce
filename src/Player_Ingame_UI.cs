/*
 * Refreshes the player's HUD every frame from the HealthManager and BulletManager on the
 * Player_1/Character object and from the scene's GameProgress. It updates combo and score text,
 * heart and powder-charge icons, a sick-heart marker and a face sprite chosen by health. A
 * particle effect plays whenever health differs from the value seen on the last frame.
 */
using TMPro;
using UnityEngine;
using UnityStandardAssets._2D;

public class Player_Ingame_UI : MonoBehaviour
{
    HealthManager healthmanager;
    BulletManager bulletManager;
    GameProgress gameProgress;

    public SpriteRenderer FaceOfHero;
    public SpriteRenderer Bandelier;

    public SpriteRenderer[] Herzen;
    public SpriteRenderer[] PulverLadungen;
    public SpriteRenderer KrankesHerz;

    public Sprite Face_FullHealth;
    public Sprite Face_MidHealth;
    public Sprite Face_Dead;

    public TextMeshPro scoreText;
    public TextMeshPro multiplierText;

    public ParticleSystem particleSystem;

    private int lastHealth;

    // Start is called before the first frame update
    void Start()
    {
        // Both components are looked up once here, so that object must exist when this UI starts.
        healthmanager = GameObject.Find("Player_1/Character").GetComponent<HealthManager>();
        bulletManager = GameObject.Find("Player_1/Character").GetComponent<BulletManager>();
        gameProgress = FindObjectOfType<GameProgress>();
    }

    void DisplayHearts()
    {
        for (int i = 0; i < Herzen.Length; i++)
        {
            // Heart i is shown while i + 1 does not exceed health, so health 2 lights the first
            // two hearts.
            if (i + 1 <= healthmanager.Health)
                Herzen[i].enabled = true;
            else
                Herzen[i].enabled = false;
        }
    }

    void DisplayAmmo()
    {
        for (int i = 0; i < PulverLadungen.Length; i++)
        {
            if (i + 1 <= bulletManager.normalBullets)
            {
                PulverLadungen[i].enabled = true;
                PulverLadungen[i].color = Color.white;

                // Only the last visible charge can meet this, so when isLoaded is set that final
                // charge turns red; e.g. with 3 bullets index 2 is red.
                if(i + 2 > bulletManager.normalBullets && bulletManager.isLoaded)
                {
                    PulverLadungen[i].color = Color.red;
                }
            }
            else
            {
                PulverLadungen[i].enabled = false;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        multiplierText.text = gameProgress.GetCombo().ToString() + "X";
        scoreText.text = gameProgress.GetScore().ToString() + "P";

        // lastHealth starts at 0, so the effect also plays on the first frame if health is above
        // zero.
        if (lastHealth != healthmanager.Health) {
            if (particleSystem != null) {
                particleSystem.Play();
            }
            lastHealth = healthmanager.Health;
        }

        DisplayHearts();

        DisplayAmmo();

        if (healthmanager.KrankesHerz == 1)
            KrankesHerz.enabled = true;
        else
            KrankesHerz.enabled = false;

        // Health values not matched here, such as 3, keep whichever face was set before.
        if (healthmanager.Health == 2)
        {
            FaceOfHero.sprite = Face_FullHealth;
        }

        if (healthmanager.Health == 1)
        {
            FaceOfHero.sprite = Face_MidHealth;
        }

        if (healthmanager.Health <= 0)
        {
            FaceOfHero.sprite = Face_Dead;
        }
    }
}
