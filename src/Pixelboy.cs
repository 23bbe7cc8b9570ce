/*
 * Pixelates a camera's image each frame. It copies the image into a temporary texture w pixels
 * wide, with a height that follows the camera's aspect and point filtering on both textures, then
 * stretches that back to the screen.
 */
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("Image Effects/PixelBoy")]
public class PixelBoy : MonoBehaviour 
{
    int h;
	public Camera cam;
	public int w = 720;
	// Use this for initialization
	protected void Start () 
	{
		cam = GetComponent<Camera>();
		if (!SystemInfo.supportsImageEffects) 
		{
			enabled = false;
			return;
		}
	}
    void Update()
    {
        float r = (float)cam.pixelHeight / (float)cam.pixelWidth;
        // e.g. a 1920x1080 camera with w 720 gives a height of 405.
        h = Mathf.RoundToInt(w * r);
    }
	void OnRenderImage(RenderTexture source, RenderTexture destination)
	{
		source.filterMode = FilterMode.Point;
		RenderTexture buffer = RenderTexture.GetTemporary(w, h, -1);
		buffer.filterMode = FilterMode.Point;
		Graphics.Blit(source, buffer);
		Graphics.Blit(buffer, destination);
		RenderTexture.ReleaseTemporary(buffer);
	}
}
