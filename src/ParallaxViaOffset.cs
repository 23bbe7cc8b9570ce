/*
 * Fakes parallax by sliding the main texture offset of each configured layer instead of moving
 * objects. Every physics step it measures how far the Camera2DFollow camera moved since the
 * previous step and scales that by each layer's speed. Auto-scrolling layers instead get a
 * constant step regardless of the camera. YAxis decides whether vertical movement is followed or
 * the vertical offset is held at zero.
 */
using UnityEngine;
using UnityStandardAssets._2D;

/// <summary>
/// Per-layer settings, exposed in the Inspector through the serialized private fields.
/// </summary>
[System.Serializable]
public class ParallaxLayer
{
    [SerializeField]
    private Renderer _renderer;

    [SerializeField]
    private float _scrollSpeed;

    [SerializeField]
    private bool _autoScroll;

    public Renderer Renderer { get => _renderer; set => _renderer = value; }
    public float ScrollSpeed { get => _scrollSpeed; set => _scrollSpeed = value; }
    public bool AutoScoll { get => _autoScroll; set => _autoScroll = value; }
}

public class ParallaxViaOffset : MonoBehaviour
{
    public bool YAxis;

    private Transform CameraMan;
    public ParallaxLayer[] parallaxLayers;

    // Start is called before the first frame update
    void Start()
    {
        CameraMan = FindObjectOfType<Camera2DFollow>().GetComponent<Transform>();
        // Seeding lastPosition here keeps the first FixedUpdate from measuring the camera's whole
        // distance from the origin.
        lastPosition = CameraMan.position;
    }

    [SerializeField]
    Vector3 Delta;

    int phase = 0;
    float nextCheck;
    bool CheckPos;

    public Renderer Layer1;
    public Renderer Layer2;
    public Renderer Layer3;

    void FixedUpdate()
    {
        Delta = CameraMan.position - lastPosition;

        for(int i = 0; i < parallaxLayers.Length; i++)
        {
            ParallaxLayer layer = parallaxLayers[i];
            // The speed is negated and scaled by the fixed step; e.g. ScrollSpeed 0.5 with a 0.02
            // s step gives -0.01, so a 2-unit camera move to the right shifts the offset by -0.02.
            NewOffset(layer.Renderer, layer.ScrollSpeed * -1 * Time.fixedDeltaTime , layer.AutoScoll);
        }


        lastPosition = CameraMan.position;
    }

    void NewOffset(Renderer _renderer, float _scrollSpeed, bool _autoScroll)
    {
        Vector2 Offset = _renderer.material.GetTextureOffset("_MainTex");

        if (_autoScroll == false)
        {
            if (YAxis)
            {
                // Vertical camera movement is applied with the opposite sign from horizontal.
                _renderer.material.SetTextureOffset("_MainTex", new Vector2(Offset.x + Delta.x * _scrollSpeed,
                    Offset.y + Delta.y * -_scrollSpeed));
            }
            else
            {
                _renderer.material.SetTextureOffset("_MainTex", new Vector2(Offset.x + Delta.x * _scrollSpeed, 0));
            }
        }
        else
        {
            if (YAxis)
            {
                _renderer.material.SetTextureOffset("_MainTex", new Vector2(Offset.x + 0.1f * _scrollSpeed,
                    Offset.y + 0.1f * -_scrollSpeed));
            }
            else
            {
                _renderer.material.SetTextureOffset("_MainTex", new Vector2(Offset.x + 0.1f * _scrollSpeed,
                    0));
            }
        }

        


    }

    



    [SerializeField]
    Vector3 EarlyPos = Vector3.zero;

    [SerializeField]
    Vector3 LatePos = Vector3.zero;

    float XDelta()
    {
        return LatePos.x - EarlyPos.x;
    }

    void LateUpdate()
    {
        LatePos = CameraMan.position;
    }


    float XOffset;
    float YOffset;
    Vector3 lastPosition;
    float scrollSpeed = 0.01f;




}
