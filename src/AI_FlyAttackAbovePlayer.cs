/*
 * Moves a flying enemy horizontally toward Target's x while bobbing up and down, only while its
 * renderer is visible to a camera. Update computes newVelocity and FixedUpdate applies it to the
 * Rigidbody2D, so that field is the state passed between them. Coming within one unit of the
 * target's x makes the enemy hold still for a second.
 */
using UnityEngine;

public class AI_FlyAttackAbovePlayer : MonoBehaviour {

    public Transform Target;
    public bool isActive;
    private Rigidbody2D rb2D;
    private Vector2 newVelocity;
    public float speed;
    private float waiting;
    private bool doWaiting;
    private float FlipFlopHeight;
    private Renderer rnd; 

	// Use this for initialization
	void Start () 
    {
        rb2D = GetComponent<Rigidbody2D>();
        rnd = GetComponent<Renderer>(); 
	}

    /// <summary>
    /// Maps Mathf.PingPong onto the range aMin to aMax. With -0.5 and 0.5, the value climbs from
    /// -0.5 to 0.5 over one second of Time.time and falls back over the next.
    /// </summary>
    float PingPong(float aValue, float aMin, float aMax)
    {
        return Mathf.PingPong(aValue, aMax - aMin) + aMin;
    }
	
	// Update is called once per frame
	void Update () 
    {
        isActive = rnd.isVisible; 

        FlipFlopHeight = PingPong(Time.time, -0.5f, 0.5f); 

        if (doWaiting)
        {
            newVelocity = Vector2.zero;
            if (Time.time > waiting)
            {
                doWaiting = false;
            }
        }

        if (isActive && !doWaiting)
        {
            Vector2 currentPos = new Vector2(transform.position.x, transform.position.y);
            // The target point keeps this object's own y, so the chase is purely horizontal before
            // the bob is added.
            Vector2 targetPos = new Vector2(Target.position.x, transform.position.y);
            newVelocity = targetPos - currentPos; 
            float sqrMagnitude = newVelocity.sqrMagnitude;
                // A squared distance below 1 means the enemy is within one unit of the target.
                if(sqrMagnitude < 1)
                {
                    SetWaiting(1f);
                }        
                Debug.Log(sqrMagnitude);
            // The bob is added before normalising, so it tilts the direction while the final
            // magnitude stays at speed whatever the distance.
            newVelocity += new Vector2 (0, FlipFlopHeight); 
            newVelocity.Normalize();
            newVelocity *= speed;
        }
	}

    void SetWaiting(float _time)
    {
        waiting = Time.time + _time;
        doWaiting = true;
    }

    void FixedUpdate()
    {
        if(isActive)
        {
            rb2D.velocity = newVelocity;               
        }
        else
        {
            // When not visible, it stops.
            rb2D.velocity = Vector2.zero;
        }
    }
}
