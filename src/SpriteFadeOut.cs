/*
 * While DoFadeOut is set, lowers the sprite's alpha by FadeOutRate once every tick seconds and
 * keeps the RGB read at Start. With FadeOutRate 0.1 and tick 0.1, alpha goes 1, 0.9, 0.8 and on,
 * about ten steps per second.
 */
using UnityEngine;

public class SpriteFadeOut : MonoBehaviour
{
    public bool DoFadeOut;
    SpriteRenderer spriteRenderer;
    public float FadeOutRate;
    float nextTick;
   public float tick = 0.1f;
    Color newColor;
    Color oldColor;
    float alphaValue = 1f;

    // Start is called before the first frame update
    void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        oldColor = spriteRenderer.color;
    }

    // Update is called once per frame
    void Update()
    {
        if (DoFadeOut)
        {
            if (Time.time >= nextTick)
            {
                newColor = new Color(oldColor.r,oldColor.g,oldColor.b,alphaValue);

            spriteRenderer.color = newColor;
            alphaValue -= FadeOutRate;
            nextTick = Time.time + tick;
            }
        }
    }
}
