/*
 * A thrown body that flies in an arc, damages the player on contact and freezes where it lands.
 * StartFly activates and launches it and sets state 1. In that state Update checks a ground circle
 * each frame and moves to state 2 on any overlap with another object. State 2 stops the body,
 * turns off its physics and collider, and returns to idle state 0.
 */
using UnityEngine;

public class Leiche : MonoBehaviour
{
    public Transform GroundCheck;
    public float GroundcheckRadius;
    [SerializeField] LayerMask m_WhatIsGround;

    public bool Grounded;
    public bool CheckforGround;

    Rigidbody2D rb2D;
    bool VelocitySet;

    public Collider2D col2D;

    int States;
    
    // Start is called before the first frame update
    void Start()
    {
        rb2D = GetComponent<Rigidbody2D>();
        // The body starts hidden. rb2D is cached before that because StartFly reuses it when it
        // reactivates the object.
        gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        if(States == 1)
        {
            Grounded = false;
            Collider2D[] colliders = Physics2D.OverlapCircleAll(GroundCheck.position, GroundcheckRadius, m_WhatIsGround);
            for (int i = 0; i < colliders.Length; i++)
            {
                if (colliders[i].gameObject != gameObject)
                {
                    Debug.Log(colliders[i].name);
                    Grounded = true;
                    States = 2;
                }
            }
        }
        if(States == 2)
        {
            rb2D.velocity = Vector2.zero;
            rb2D.simulated = false;
            col2D.enabled = false;
            States = 0;
        }
    }

    public void StartFly(Vector3 _startPos, bool _isRight)
    {
        gameObject.SetActive(true);
        transform.position = _startPos;

        // The impulse is 4 to 6 sideways and 8 to 10 upward, so a left throw with x 5 and y 9
        // pushes by (-5, 9).
        float x = Random.Range(4.0f, 6.0f);
        float y = Random.Range(8.0f, 10.0f);

        rb2D.velocity = Vector2.zero;
        rb2D.simulated = true;

        if (_isRight)
        {
            rb2D.AddForce(new Vector2(x, y), ForceMode2D.Impulse);
        }
        else
        {
            rb2D.AddForce(new Vector2(-x, y), ForceMode2D.Impulse);
        }
        col2D.enabled = true;
        States = 1;
    }
    void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.tag == "Player")
        {
            collision.SendMessage("ApplyDamage", 1);
        }
    }
}
