/*
 * Seeds the shared TemporaryData asset with the Health and Bullets values set in the Inspector, in
 * Awake so this runs before other scripts' Start.
 */
using UnityEngine;

public class InitGame : MonoBehaviour
{
    TemporaryData tmp_Data;
   public int Health;
   public int Bullets;

    void Awake()
    {
        tmp_Data = Resources.Load<TemporaryData>("ScriptableObjects/TemporaryData");
        tmp_Data.Health = Health;
        tmp_Data.Bullets = Bullets;
      
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
