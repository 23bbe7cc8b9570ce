/*
 * Pressing B sets the sprite to blazeColor for 0.2 seconds, then restores the color captured in
 * Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Thunder : MonoBehaviour {

    private SpriteRenderer spriteRenderer;
    public Color blazeColor;
    private Color oldColor;
	// Use this for initialization
	void Start () {
        spriteRenderer = GetComponent<SpriteRenderer>();
        oldColor = spriteRenderer.color;
	}
	
	// Update is called once per frame
	void Update () {
        if (Input.GetKeyDown(KeyCode.B))
        {
            StartCoroutine(Blaze());
        }

	}

    IEnumerator Blaze(){

        spriteRenderer.color = blazeColor;
        yield return new WaitForSeconds(0.2f);
        // Restores the Start color rather than the color before the flash, so overlapping flashes
        // all end on it.
        spriteRenderer.color = oldColor;

    }
}
