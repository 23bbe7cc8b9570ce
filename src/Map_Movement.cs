/*
 * Moves a body freely in two dimensions from the Horizontal and Vertical axes, reading input in
 * Update and applying it as velocity in FixedUpdate.
 */
using UnityEngine;

public class Map_Movement : MonoBehaviour
{
    private Vector2 newVelocity;
    private Rigidbody2D rigidbody2D;

    public float speed;
    private float X;
    private float Y;

	// Use this for initialization
	void Start ()
    {
        rigidbody2D = GetComponent<Rigidbody2D>();
	}
	
	// Update is called once per frame
	void Update ()
    {
        X = Input.GetAxis("Horizontal");
        Y = Input.GetAxis("Vertical");

        newVelocity = new Vector2(X, Y)*speed;
    }

    private void FixedUpdate()
    {
        rigidbody2D.velocity = newVelocity;
    }
}
