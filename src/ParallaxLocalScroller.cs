using UnityEngine;

/// <summary>
/// Only holds the three sprites and has no behavior.
/// </summary>
public class ParallaxLocalScroller : MonoBehaviour
{
    public Sprite right, center, left;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
