/*
 * Shrinks a boss health bar horizontally to the fraction of HP remaining, then shifts it so its
 * left edge stays fixed.
 */
using UnityEngine;

public class BossHealthBar : MonoBehaviour
{
    public float Width;
    public int HP;
    public int maxHP;

    private SpriteRenderer spriteRenderer;
    private float maxSize = 100f;


    // Start is called before the first frame update
    void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    public void UpdateHealthBarPos()
    {
        Vector3 newScale = transform.localScale;
        // The bar scales to HP over maxHP; a maxHP of zero gives infinity or NaN.
        newScale.x = (float)HP / maxHP;
        transform.localScale = newScale;

        Vector3 newPos = transform.localPosition;
        // For a centred bar of full Width, this keeps the left edge at -Width/2; for example,
        // Width 4 and scale 0.5 give x = -1.
        newPos.x = Width / 2f * newScale.x - Width / 2f;
        transform.localPosition = newPos;
    }
}
