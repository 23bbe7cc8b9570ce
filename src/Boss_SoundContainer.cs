using UnityEngine;

public class Boss_SoundContainer : MonoBehaviour
{
    public AudioSource TheOneAudioSourceOnBoss;
    public AudioClip[] Clips;

    /// <summary>
    /// _nr must be within Clips, or the index throws before the null check.
    /// </summary>
    public void PlaySounds(int _nr)
    {
        if (Clips[_nr] != null && TheOneAudioSourceOnBoss != null)
        {
            TheOneAudioSourceOnBoss.PlayOneShot(Clips[_nr]);
        }       
    }
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
