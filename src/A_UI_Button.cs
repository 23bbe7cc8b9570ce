/*
 * Each frame, sets this object's SpriteRenderer from isSelected: the selected sprite tinted red
 * when true, the unselected sprite tinted white when false.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class A_UI_Button : MonoBehaviour
{
    SpriteRenderer spriteRenderer;
    [SerializeField]
    private Sprite selectedButton;
    [SerializeField]
    private Sprite unSelectedButton;

    public bool isSelected;

    // Start is called before the first frame update
    void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        if (isSelected)
        {
            // If a sprite is left unassigned, the current sprite stays, but the tint still
            // changes.
            if(selectedButton != null)
            {
                spriteRenderer.sprite = selectedButton;
            }
            spriteRenderer.color = Color.red;
        }
        else
        {
            if(unSelectedButton != null)
            {
                spriteRenderer.sprite = unSelectedButton;
            }
            spriteRenderer.color = Color.white;
        }
    }
}
