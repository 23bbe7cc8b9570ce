using UnityEngine;
using TMPro;

public class MessageOnScreen : MonoBehaviour
{
    public TextMeshPro textObj;

    // Start is called before the first frame update
    void Start()
    {
        textObj.enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Shows text for two seconds; a second call within that time is still hidden by the first
    /// call's timer.
    /// </summary>
    public void DisplayText(string _text)
    {
        textObj.enabled = true;
        textObj.text = _text;
        Invoke("DeactivateText", 2.0f);
    }
    /// <summary>
    /// Changes text without enabling it; pair with ActivateText.
    /// </summary>
    public void DisplayConstantText(string _text)
    {
        textObj.text = _text;
    }

    public void ActivateText()
    {
        textObj.enabled = true;
    }

    public void DeactivateText()
    {
        textObj.enabled = false;
    }
}
