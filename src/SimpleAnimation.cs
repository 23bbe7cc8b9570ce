/*
 * Steps a SpriteRenderer through sprites, one frame every animationRate seconds, while the
 * renderer is visible or PlayAlways is set. A non-looping run ends with Play false after the last
 * sprite, and PlayAnimation restarts it from a chosen index.
 */
using UnityEngine;

public class SimpleAnimation : MonoBehaviour
{

    public bool PlayAlways;
    public bool Play = true;
    
    public Sprite[] sprites;
    private int currentSprite;
    private SpriteRenderer spriteRenderer;

    public float animationRate;
    public bool Loop;
    private float nextframe;
    // Start is called before the first frame update
    void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        currentSprite = 0;
        // The first frame appears no earlier than animationRate seconds after Start.
        nextframe = Time.time + animationRate;
    }

    // Update is called once per frame 
    void Update()
    {
        if (spriteRenderer.isVisible || PlayAlways)
        {

            // The sprite shown is the one at currentSprite before the increment. With 3 sprites
            // and Loop set, the order is 0, 1, 2, 0. Without Loop, Play turns false right after
            // sprite 2 is shown.
            if (Play && Time.time > nextframe)
            {
                spriteRenderer.sprite = sprites[currentSprite];
                currentSprite++;
                if (currentSprite >= sprites.Length)
                {
                    if (Loop)
                    {
                        currentSprite = 0;

                    }
                    else
                    {
                        Play = false;
                    }


                }
                nextframe = Time.time + animationRate;
            }


        }
    }

    /// <summary>
    /// The index must be within sprites when the next frame is drawn.
    /// </summary>
    public void setCurrentSprite(int _spriteNumber)
    {

        currentSprite = _spriteNumber;

    }

    public int GetCurrentSprite()
    {

       return  currentSprite;

    }
    public void PlayAnimation(bool _loop, int _startSprite)
    {
        Loop = _loop;
        currentSprite = _startSprite;
        Play = true;
    }
}
