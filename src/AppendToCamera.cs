using UnityEngine;

/// <summary>
/// Parents this object to the MainCamera-tagged object and places it 20 units in front on local z.
/// </summary>
public class AppendToCamera : MonoBehaviour
{
    GameObject camera;
    // Start is called before the first frame update
    void Start()
    {
        camera = GameObject.FindGameObjectWithTag("MainCamera");
        transform.parent = camera.transform;
        transform.localPosition = new Vector3(0, 0, 20);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
