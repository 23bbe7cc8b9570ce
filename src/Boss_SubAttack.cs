using UnityEngine;

public class Boss_SubAttack : MonoBehaviour
{
    public AudioClip audioForSubAttack;
   public Animator animator;
    public AudioSource audioSource;

  
    /// <summary>
    /// Play the AttackAnimation and the hit SoundEffect 
    /// </summary>

    public void SubAttackAnimation()
    {
        // Runs even when audioSource is null; only the sound is optional.
        animator.SetTrigger("SubAttack");


        if(audioSource!= null)
        {
            audioSource.PlayOneShot(audioForSubAttack);
        }      
    }
}
