/*
 * Plays a random clip from screams on audioSource; Random.Range excludes the upper bound, so every
 * index is valid.
 */
using UnityEngine;

public class Scream : MonoBehaviour
{
    public AudioClip[] screams;

    public AudioSource audioSource;

    public void PlayScream()
    {
        int Rand = 0;

        if (screams[0] != null)
        {
            Rand = Random.Range(0, screams.Length);
        }
        if (audioSource != null)
        {
            audioSource.PlayOneShot(screams[Rand]);
        }

    }
}
