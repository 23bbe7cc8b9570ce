/*
 * An enemy that walks back and forth between two end points, stops to attack when its sensor
 * detects the player, and can throw a Leiche body. In state 0 it walks right, in state 1 it walks
 * left, in 555 it stands during an attack, and 666 means dead. ToWalk, invoked after the attack
 * delay, restores the saved walking state unless the enemy has died. ThrowCorpse launches the body
 * in the facing direction.
 */
using UnityEngine;

public class Leichenkarrer : MonoBehaviour
{
    public Leiche leiche;
    public Transform RightEnd;
    public Transform LeftEnd;
    public float speed;
    public Rigidbody2D Leiche;
    public Transform ThrowStartPos;
   
    SpriteRenderer spriteRenderer;
    int States;
    int LastState;

    Animator animator;

    public SensorBox sensorBox;
    bool isDead;
    bool isRight = true;
    // Start is called before the first frame update
    void Start()
    {
        animator = GetComponent<Animator>();
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        // Facing comes from the sign of the x scale, set every frame from isRight, which the
        // walking states update.
        if(!isRight)
        {
            transform.localScale = new Vector3(-1, 1, 1);
        }
        else
        {
            transform.localScale = new Vector3(1, 1, 1);
        }
        if(States==0)
        {
            isRight = true;
            transform.position = Vector3.MoveTowards(transform.position, RightEnd.position, Time.deltaTime * speed);
            animator.SetBool("Walk", true);
            // Within 0.2 units of an end point the walk reverses by switching state.
            if (Vector3.Distance(transform.position, RightEnd.position) < 0.2f)
            {
                States = 1;
            }
            if (sensorBox.PlayerDetected)
            {
                animator.SetTrigger("Attack");
                Invoke("ToWalk", 4.0f);
                // The walking state is saved so that ToWalk resumes the same direction after four
                // seconds.
                LastState = States;
                States = 555;
            }
        }
        if (States==1)
        {
            isRight = false;
            transform.position = Vector3.MoveTowards(transform.position, LeftEnd.position, Time.deltaTime * speed);
            animator.SetBool("Walk", true);
            if (Vector3.Distance(transform.position, LeftEnd.position) < 0.2f)
            {
                States = 0;
            }
            if (sensorBox.PlayerDetected)
            {
                animator.SetTrigger("Attack");
                Invoke("ToWalk", 4.0f);
                LastState = States;
                States = 555;
            }
        }

        if (States == 555)
        {
            animator.SetBool("Walk", false);
        }

        if(States == 5 && sensorBox.PlayerDetected)
        {
            animator.SetTrigger("Attack");
            Invoke("ToWalk", 2.0f);
            States = 555;
        }
    }

    void ToWalk()
    {
        // A death during the attack delay sets 666, so this check stops the pending Invoke from
        // restarting the walk.
        if (States != 666)
        {
            States = LastState;
        }
    }

   

    public void ApplyDamage(Vector3 _PosDamage)
    {
        if(!isDead)
        {
            States = 666;
            animator.SetTrigger("Die");
            // The Flesh tag is what MoonKingGhost's scan looks for among the Enemy objects it
            // found.
            gameObject.tag = "Flesh";
            isDead = true;
        }
    }

    public void ThrowCorpse()
    {
        if(States!=666)
        leiche.StartFly(ThrowStartPos.position, isRight);
    }
}
