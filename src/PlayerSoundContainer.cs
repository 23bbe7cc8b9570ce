/*
 * Holds the player's audio sources and clips and offers one public method per sound, each playing
 * its clip as a one-shot, so repeated calls overlap instead of cutting each other off. Footstep,
 * landing and edge sounds go through Sound_feet; sword, aim, reload and pickup sounds all go
 * through Sound_Sword.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class PlayerSoundContainer : MonoBehaviour
{
    public AudioSource Sound_feet;
    public AudioSource Sound_Sword;
    public AudioSource Sound_Gun;
    
    public AudioClip FootStep;
    public AudioClip ClimbEdge;
    public AudioClip ClimbHighEdge;
    public AudioClip Landing;

    public AudioClip AimWithGun;
    public AudioClip SwordAttack_0;
    public AudioClip ReloadGun;
    public AudioClip GrapAmmo;
    public AudioClip GrapHeart;
    public AudioClip GrapKrankesHerz;
    
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public  void Sound_FootStep()
    {
        Sound_feet.PlayOneShot(FootStep);
    }

    public void Sound_Landing()
    {
        Sound_feet.PlayOneShot(Landing);
    }

    public void Sound_Sword_1()
    {
        Sound_Sword.PlayOneShot(SwordAttack_0);
    }

    public void Sound_ToEdge()
    {
        Sound_feet.PlayOneShot(ClimbEdge);
    }

    public void Sound_Aim()
    {
        // Player_Shoot calls this once per aiming spell, guarded by its own flag.
        Sound_Sword.PlayOneShot(AimWithGun);
    }
    public void Sound_Reload()
    {
        Sound_Sword.PlayOneShot(ReloadGun);
    }

    public void Sound_GrapAmmo()
    {
        Sound_Sword.PlayOneShot(GrapAmmo);
    }

    public void Sound_GrapHeart()
    {
        Sound_Sword.PlayOneShot(GrapHeart);
    }

    public void Sound_GrapKrankesHerz()
    {
        Sound_Sword.PlayOneShot(GrapKrankesHerz);
    }
}
