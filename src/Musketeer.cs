/*
 * Moves a musketeer each frame according to an integer state: it either trails Target until within
 * its own random distance or walks toward DestinationPos at a fixed speed. It also fires
 * Rigidbody2D projectiles. Other scripts steer it through ChangeState and SetDestinationPos, and
 * each bullet is spawned rotated and pushed along its own up axis.
 */
using UnityEngine;

public class Musketeer : MonoBehaviour
{
    public Transform Target;
    public Vector3 DestinationPos;
    public Transform PlayerPos;
    public Rigidbody2D projectile;
    public float angle;
    public float fireRate;
    private float nextFire;
    private float speed = 2f;
    private float distanceToPlayer = 1;
    /// <summary>
    /// Compared against aiMusketeerState values cast to int; any other value leaves the musketeer
    /// standing still.
    /// </summary>
    private int State = (int)aiMusketeerState.PassiveFollow;

    // Start is called before the first frame update
    void Start()
    {
        // Each instance draws its own stopping distance between 0.5 and 2 units.
        distanceToPlayer = Random.Range(0.5f, 2f);
    }

    // Update is called once per frame
    void Update()
    {
        if(State == (int)aiMusketeerState.PassiveFollow)
        {
            FollowCommander();
        }

        if(State == (int)aiMusketeerState.MoveToPos)
        {
            MoveTowardPosition();
        }

        if (Input.GetButtonUp("A"))
        {
            // The integer overload excludes the upper bound, so the spread runs from -3 to 2
            // degrees.
            int _spread = Random.Range(-3, 3);

            CreateBullet(transform.position, 1, 1, -90 + _spread);
        }


    }

    public void ShootMusket()
    {
        CreateBullet(transform.position, 1, 1, -90);
    }

    public void ChangeState(int _newState)
    {
        State = _newState;
    }

    public void SetDestinationPos(Vector3 newDestinationPos)
    {
        DestinationPos = newDestinationPos;
    }


    void MoveTowardPosition()
    {
        transform.position = Vector2.MoveTowards(transform.position, DestinationPos, speed * Time.deltaTime);
    }

    void FollowCommander()
    {
        if (Vector2.Distance(transform.position, Target.position) > distanceToPlayer)
        {
            transform.position = Vector2.MoveTowards(transform.position, Target.position, speed * Time.deltaTime);
        }
    }

    void CreateBullet(Vector3 Pos, int _damage, float _speed, float _degree)
    {
       // The angle is negated: for _degree -90 the Euler z is 90, which turns transform.up toward
       // world -x, so the impulse sends the bullet left.
       Rigidbody2D newBullet = Instantiate(projectile, Pos, Quaternion.Euler(new Vector3(0, 0, _degree * -1)));
       newBullet.AddForce(newBullet.transform.up * _speed, ForceMode2D.Impulse);
    }

    void GetShootDir()
    {
        Vector3 Pos = PlayerPos.position;
        Vector3 diff = Pos - transform.position;
        angle = Vector3.Angle(transform.right, diff);
    }


}
