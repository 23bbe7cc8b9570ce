/*
 * Fills five text fields with the level number of each save slot returned by a LoadAndSave
 * component on the same object. Awake loads and displays at once, and loadSaveData can be called
 * again to refresh.
 */
using UnityEngine;
using TMPro;

public class ShowSaveStates : MonoBehaviour
{
    public TextMeshProUGUI Location1;
    public TextMeshProUGUI Location2;
    public TextMeshProUGUI Location3;
    public TextMeshProUGUI Location4;
    public TextMeshProUGUI Location5;

    private LoadAndSave loadAndSave;
    private GameData[] saveStates = new GameData[5];

	// Use this for initialization
	void Awake()
	{
		loadAndSave = GetComponent<LoadAndSave>();
		 loadSaveData();
	}
	
  public void loadSaveData(){

        // Replaces the preallocated array with the returned one. The display reads indices 0 to 4,
        // so it needs at least five non-null entries.
        saveStates = loadAndSave.GetAllSaveGames();

        DisplayValuesOnGuiElement();

    }
    
    public void DisplayValuesOnGuiElement(){

        Location1.text = saveStates[0].levelNumber.ToString();
        Location2.text =  saveStates[1].levelNumber.ToString();
        Location3.text =  saveStates[2].levelNumber.ToString();
        Location4.text =  saveStates[3].levelNumber.ToString();
        Location5.text =  saveStates[4].levelNumber.ToString();
        
    }



}
