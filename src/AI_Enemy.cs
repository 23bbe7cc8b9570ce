using UnityEngine;

/// <summary>
/// Base class with no behaviour of its own; AI_Enemy_Infected derives from it.
/// </summary>
public class AI_Enemy : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

}
