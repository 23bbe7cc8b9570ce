using UnityEngine;

/// <summary>
/// Forwards calls to the Attack and CallTroops triggers on the linked animator.
/// </summary>
public class Boss_LocalSpriteAnimTrigger : MonoBehaviour
{
    public Animator animator;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void AttackAnim()
    {
        animator.SetTrigger("Attack");
    }

    public void CallTroopsAnim()
    {
        animator.SetTrigger("CallTroops");
    }

    public void DeathAnim()
    {

    }
}
