/*
 * Drifts a sprite at a constant velocity in physics steps and, once it is far enough left of the
 * camera, moves it two sprite widths to the right.
 */
using UnityEngine;

public class ParallaxLoop : MonoBehaviour
{
    public Vector2 velocity = new Vector2(-2, 0);

    private float spriteWidth;
    private Transform cameraTransform;
    private Rigidbody2D rb2D;

    // Start is called before the first frame update
    void Start()
    {
        rb2D = GetComponent<Rigidbody2D>();
        cameraTransform = Camera.main.transform;
        SpriteRenderer rend = GetComponent<SpriteRenderer>();
        spriteWidth = rend.sprite.bounds.size.x;
    }

    void FixedUpdate()
    {
        transform.position += (Vector3)velocity * Time.fixedDeltaTime;
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 pos = transform.position;

        // Triggers when the sprite's origin lies more than one width left of the camera; e.g.
        // width 10, camera x 0, sprite x -11 moves to 9.
        if (pos.x + spriteWidth < cameraTransform.position.x)
        {
            Vector3 newPos = transform.position;
            newPos.x += 2 * spriteWidth;
            transform.position = newPos;
        }

    }

    
}
