/*
 * Gives the sprite a random hue, with saturation and value between 0.7 and 0.9, whenever an
 * OnMouseEventFromFungus message reaches it.
 */
using UnityEngine;

namespace Fungus.Examples
{
    public class SpriteColorChangeFromFungusMouseEvent : MonoBehaviour
    {
        SpriteRenderer rend;

        void Start()
        {
            rend = GetComponent<SpriteRenderer>();
        }

        void OnMouseEventFromFungus()
        {
            rend.color = Color.HSVToRGB(Random.value, Random.Range(0.7f, 0.9f), Random.Range(0.7f, 0.9f));
        }
    }
}
