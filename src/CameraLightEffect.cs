using UnityEngine;

/// <summary>
/// Sets a random intensity from 2.5 to 3 every frame for a flicker.
/// </summary>
public class CameraLightEffect : MonoBehaviour
{
    Light lightOfCam;
    // Start is called before the first frame update
    void Start()
    {
        lightOfCam = GetComponent<Light>();
    }

    // Update is called once per frame
    void Update()
    {
        lightOfCam.intensity = Random.Range(2.5f, 3);
    }
}
