using UnityEngine;

/// <summary>
/// Flies toward the first object tagged Enemy_HeartEater at 0.1 units per frame, so speed depends
/// on frame rate.
/// </summary>
public class KrankesHerz : MonoBehaviour
{
    Vector3 Target;
    // Start is called before the first frame update
    void Start()
    {
        Target = transform.position + new Vector3(0,100,0);
        // Overwrites the upward target set above; the target position is taken once and not
        // tracked afterwards.
        Target = GameObject.FindGameObjectWithTag("Enemy_HeartEater").GetComponent<Transform>().position;
    }

    // Update is called once per frame
    void Update()
    {
        transform.position = Vector3.MoveTowards(transform.position, Target,0.1f);
    }
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Enemy_HeartEater"))
        {
            collision.SendMessage("ApplyKrankesHerz");
            Destroy(gameObject);
        }
    }
}
