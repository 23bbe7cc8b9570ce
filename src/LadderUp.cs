using UnityEngine;

/// <summary>
/// Keeps the Ground platform off from Start; groundActivated is public, so the platform only
/// changes when something else sets it true.
/// </summary>
public class LadderUp : MonoBehaviour
{
    public SensorBox SensorUp;
    public SensorBox SensorDown;
    public GameObject Ground;
    public bool groundActivated;
    // Start is called before the first frame update
    void Start()
    {
        groundActivated = false;
        Ground.SetActive(groundActivated);
    }

    // Update is called once per frame
    void Update()
    {
        if(SensorUp.PlayerDetected && groundActivated)
        {
            Ground.SetActive(false);
            groundActivated = false;
        }
        if (SensorDown.PlayerDetected && groundActivated)
        {
            Ground.SetActive(false);
            groundActivated = false;
        }
    }
}
