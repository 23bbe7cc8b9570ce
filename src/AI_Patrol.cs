/*
 * Moves the object around the WayPoints loop at speed units per second, after snapping it to the
 * first waypoint at Start. A waypoint counts as reached within 0.5 units; the index then advances
 * and wraps to 0 after the last one. WayPoints needs at least one entry, or the indexing throws.
 */
using UnityEngine;

public class AI_Patrol : MonoBehaviour
{
    public Transform[] WayPoints;
    private int currentWayPoint;
    public float speed;
    public bool isActive;
    private Rigidbody2D rb2D;
    private Vector2 newVelocity;
    private float waiting;
    private bool doWaiting;
    private float FlipFlopHeight;
    private Renderer rnd;

    // Use this for initialization
    void Start()
    {
        transform.position = WayPoints[currentWayPoint].position; 
    }

    // Update is called once per frame
    void Update()
    {
        float distance = Vector3.Distance(transform.position, WayPoints[currentWayPoint].position);

        if (distance <= 0.5f)
        {
            currentWayPoint++;
            if (currentWayPoint > WayPoints.Length -1)
            {
                currentWayPoint = 0;

                Debug.Log("YES"); 
            }

        }

        Debug.Log(currentWayPoint);
        transform.position = Vector3.MoveTowards(transform.position, WayPoints[currentWayPoint].position, speed * Time.deltaTime);
    }
}
