using UnityEngine;

public class Blende : MonoBehaviour
{
    private Animator animator;
    // Start is called before the first frame update
    void Start()
    {
        animator = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void FadeOut()
    {
        // The Animator needs a trigger parameter named exactly FadeOut.
        animator.SetTrigger("FadeOut"); 
    }
}
