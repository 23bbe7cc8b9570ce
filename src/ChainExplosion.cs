/*
 * Plays a sound and the "Splash" animation, then every Time seconds moves XPos along x and plays
 * again, until the Explosions count runs out and the object deactivates itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChainExplosion : MonoBehaviour
{
    public float Time;
    public float XPos;
    public int Explosions;

    Vector3 OldPosition;

    Animator animator;
    SpriteRenderer spriteRenderer;
    AudioSource audioSource;

    void Start()
    {
        animator = GetComponent<Animator>();
        audioSource = GetComponent<AudioSource>();
        PlayExplosion();
    }

    public void SetPosition(Vector3 _newPos)
    {
        transform.position = _newPos;
    }

    public void PlayExplosion()
    {
        audioSource.Play();
        animator.SetTrigger("Splash");
        OldPosition = transform.position;
        StartCoroutine(Explode(Time));
    }

    IEnumerator Explode(float _timer)
    {
        yield return new WaitForSeconds(_timer);
        Explosions--;
        transform.position = new Vector3(XPos + OldPosition.x, OldPosition.y, OldPosition.z);
        // Explosions = 3 plays at x, x+XPos and x+2XPos, then deactivates. Zero or less still
        // plays once.
        if (Explosions >= 1)
        {
            PlayExplosion();
        }
        else
        {
            this.gameObject.SetActive(false);
        }
    }
}
