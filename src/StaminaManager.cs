/*
 * While CurrentStamina is below FullStamina, FixedUpdate adds RegenerationValue at most once per
 * RegenerationRate seconds.
 */
using UnityEngine;

public class StaminaManager : MonoBehaviour {

	// Use this for initialization
	public int FullStamina;
	public int CurrentStamina;
	public int RegenerationValue;

	public float RegenerationRate;
	private float nextRegenration;

	void Start () {
		
	}
	
 	void FixedUpdate()
     {
         if (CurrentStamina < FullStamina && Time.time > nextRegenration)
         {
 			CurrentStamina += RegenerationValue;           
             nextRegenration = Time.time + RegenerationRate;
         }
 	}
}
