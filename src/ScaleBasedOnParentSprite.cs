using UnityEngine;

public class ScaleBasedOnParentSprite : MonoBehaviour
{
    public SpriteRenderer parentSprite;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Mirrors this child with the parent's flipX. Any other scale is overwritten every frame.
        if (parentSprite.flipX)
        {
            transform.localScale = new Vector3(-1, 1, 1);
        }
        else
        {
            transform.localScale = new Vector3(1, 1, 1);
        }
    }
}
