using UnityEngine;

/// <summary>
/// Turns toward the player at a rate that follows the cross product and always flies along its
/// local up.
/// </summary>
public class Bullet_HomingMissile : MonoBehaviour
{
   public Enemy_FindPlayer findPlayer;
        public Transform target;	// target to aim for
	public Rigidbody2D rigidBody;

	public float angleChangingSpeed;
	public float movementSpeed;
    // Start is called before the first frame update
    void Start()
    {
        // Each missile gets its own speed up to 3 higher and turn rate up to 20 higher than the
        // inspector values.
        movementSpeed = Random.Range(movementSpeed, movementSpeed + 3);
        angleChangingSpeed = Random.Range(angleChangingSpeed, angleChangingSpeed + 20);
    }

    void FixedUpdate()
    {
       
        
        // vector towards the target;
        Vector2 vectorToTarget = (Vector2)findPlayer.GetPlayerPos() - (Vector2)transform.position;
        vectorToTarget.Normalize();
        
        // calculate how much to turn per fixedFrame and turn into that direction using RigidBody AngularVelocity
        float rotateAmount = Vector3.Cross(vectorToTarget, transform.up).z;
        // Cross z is the sine of the angle, so turning slows as the missile lines up; the sign
        // sends it toward the target.
        rigidBody.angularVelocity = -angleChangingSpeed * rotateAmount;

        // move the rocket upawards all the time, in local space
        rigidBody.velocity = transform.up * movementSpeed;
    }
}
