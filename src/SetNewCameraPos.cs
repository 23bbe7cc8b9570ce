using UnityEngine;
using UnityStandardAssets._2D;

public class SetNewCameraPos : MonoBehaviour {

    public Transform newTarget; 
    public Camera2DFollow camera2DFollow;
   
    
    // Start is called before the first frame update
    void Start()
    {
        
    }


    // Update is called once per frame
    void Update()
    {
        
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        // Only retargets the camera; leaving the trigger does not restore the previous target.
        if(collision.tag == "Player")
        {
            camera2DFollow.target = newTarget;
        }
    }
}
