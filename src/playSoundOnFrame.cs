using UnityEngine;

public class playSoundOnFrame : MonoBehaviour
{
    public int Frame;
    public SimpleAnimation simpleAnimation;
    public AudioSource audioSource;
    public AudioClip audioClip;
    bool hasPlayed;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Plays once each time the animation reaches Frame. Leaving the frame re-arms the sound,
        // so a held frame does not repeat it.
        if (simpleAnimation.GetCurrentSprite() == Frame && hasPlayed == false)
        {
            audioSource.PlayOneShot(audioClip);
            hasPlayed = true;
        }

        if(simpleAnimation.GetCurrentSprite() != Frame)
        {
            hasPlayed = false;
        }
    }
}
