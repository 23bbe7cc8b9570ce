using UnityEngine;

public class Boss_RandomNumber : MonoBehaviour
{
    private Animator animator;
    // Start is called before the first frame update
    void Start()
    {
        animator = GetComponent<Animator>();
    }

    public int min;
    public int max;
    // Update is called once per frame
    void Update()
    {

        // Integer Range excludes its upper bound, so max+1 includes max: min 1, max 3 yields 1 to
        // 3.
        int randomNumber = UnityEngine.Random.Range(min, max+1);
        animator.SetInteger("RandomNumber", randomNumber);
    }
}
