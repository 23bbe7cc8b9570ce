/*
 * Enables each GameObject in allEnemies, spawning EffectOfSpawn at each one when it is set. It
 * then plays the shared spawn sound and sets Activated, which SpawnTrigger checks.
 */
using UnityEngine;

public class TriggerEnemyActivator : MonoBehaviour {

    public GameObject EffectOfSpawn;
    public GameObject[] allEnemies;
    public bool Activated;
	
    public void ActivateEnemies(){

        for (int i = 0; i < allEnemies.Length; i++){

            allEnemies[i].SetActive(true);

            if(EffectOfSpawn != null){
                Instantiate(EffectOfSpawn, allEnemies[i].transform.position, transform.rotation);
            }
        }

        CentralSoundEffects.centralSoundEffects_Instance.PlaySpawnSound();
        Activated = true;
    }

}
