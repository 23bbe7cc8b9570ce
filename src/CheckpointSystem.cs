using UnityEngine;

/// <summary>
/// Teleports the player to a checkpoint. F1–F3 use indices 0–2, so Checkpoints needs at least three
/// entries.
/// </summary>
public class CheckpointSystem : MonoBehaviour
{
    public Transform PlayerPos;
    public Transform[] Checkpoints;
    public int CurrentActivatedCheckpoint;
    // Use this for initialization

    private void Start()
    {
        // Needs an object at "Player_1/Character" at Start; otherwise Find returns null and this
        // line throws.
        PlayerPos = GameObject.Find("Player_1/Character").GetComponent<Transform>();
    }

    // Update is called once per frame
    private void Update()
    {
        // GetKey is true every frame the key is held, so the teleport repeats while held.
        if (Input.GetKey(KeyCode.F1))
        {
            SetToCheckpoint(0);
        }

        if (Input.GetKey(KeyCode.F2))
        {
            SetToCheckpoint(1);
        }

        if (Input.GetKey(KeyCode.F3))
        {
            SetToCheckpoint(2);
        }
    }

    public void SetToCheckpoint(int _number)
    {
        PlayerPos.position = Checkpoints[_number].position;
    }

    public void SetToCurrentActivatetCheckpoint()
    {
        PlayerPos.position = Checkpoints[CurrentActivatedCheckpoint].position;
    }
}
