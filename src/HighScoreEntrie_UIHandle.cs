using UnityEngine;
using TMPro;

/// <summary>
/// Fills one high-score row; numbers are shown with the default ToString formatting.
/// </summary>
public class HighScoreEntrie_UIHandle : MonoBehaviour
{
    public TextMeshProUGUI Name;
    public TextMeshProUGUI Multi;
    public TextMeshProUGUI Kills;
    public TextMeshProUGUI Score;
    
    public void EnterValues(string _name, int _multi, int _kills, int _score)
    {
        Name.text = _name;
        Multi.text = _multi.ToString();
        Kills.text = _kills.ToString();
        Score.text = _score.ToString();
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
