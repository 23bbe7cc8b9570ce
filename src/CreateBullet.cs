using UnityEngine;

/// <summary>
/// Both callbacks are empty; the component holds no state and does nothing at runtime.
/// </summary>
public class CreateBullet : MonoBehaviour
{
    // Use this for initialization
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
    }
}
