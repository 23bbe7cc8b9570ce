using UnityEngine;
using UnityEngine.UI;

public class Enemy_Rider : MonoBehaviour
{
    public Rigidbody2D rigidBody;
    Animator animator;
    public ParticleSystem particleSystem;
    public Flesh flesh;

    // Start is called before the first frame update
    void Start()
    {
        animator = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.O))
        {
            ApplyDamage(Vector3.zero);
        }
    }

    void ApplyDamage(Vector3 _PosDamage)
    {
        particleSystem.Play();
        // Needs a "Die" trigger parameter in the Animator controller.
        animator.SetTrigger("Die");
        // insideUnitCircle has length at most 1, so the impulse is up to 20 in a random direction.
        rigidBody.AddForce(Random.insideUnitCircle * 20f, ForceMode2D.Impulse);
        flesh.DestroyBody();
    }
}
