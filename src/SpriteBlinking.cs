using UnityEngine;

public class SpriteBlinking : MonoBehaviour {
	private SpriteRenderer spriteRenderer;
	private float nextTick;

	public float BlinkRate = 0.25f;
	// Use this for initialization
	void Start () {
		spriteRenderer = GetComponent<SpriteRenderer> ();
	}
	
	// Update is called once per frame
	void Update () {
		if (Time.time >= nextTick) {
			spriteRenderer.enabled = !spriteRenderer.enabled;
			// Each state holds at least BlinkRate seconds; a full cycle takes twice that.
			nextTick = Time.time + BlinkRate;
		}
	}
}
