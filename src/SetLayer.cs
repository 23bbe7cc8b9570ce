using UnityEngine;

public class SetLayer : MonoBehaviour
{
    public string sortingLayerName;
    public int sortingOrder;

    private Renderer renderer;

    // Use this for initialization
    void Awake()
    {
        // Runs in Awake so the sorting layer and order are set before any Start or first render.
        renderer = GetComponent<Renderer>();
        renderer.sortingLayerName = sortingLayerName;
        renderer.sortingOrder = sortingOrder;
    }

  
    // Update is called once per frame
    void Update()
    {

    }
}
