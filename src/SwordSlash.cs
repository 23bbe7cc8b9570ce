/*
 * Moves a sword hitbox into an attack position for 0.3 seconds and then back, damaging tagged
 * colliders it touches meanwhile. Start records the placed position as the attack position, then
 * parks the object ten units higher as the rest position with its BoxCollider2D off. A hit sends
 * ApplyDamage with this object's position in x and y and the damage in z.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SwordSlash : MonoBehaviour {

	// Use this for initialization
    public string Enemy;
    private int DifferenceScale = 10;
    public int Damage;
    private bool Attack;
    BoxCollider2D col;
    bool HasDamagedEnemy = false;
   
    Vector3 Attackposition;
    Vector3 RestPosition;

    public AudioSource audioSource;
    public AudioClip hitFlesh;
    public Transform Attackposition2;
    

	void Start () {

        // Start must run before any attack, since Slash uses col and these recorded positions.
        Attackposition = transform.localPosition;
        transform.localPosition += Vector3.up * DifferenceScale;

        RestPosition = transform.localPosition;
          
        col = GetComponent<BoxCollider2D>();
        col.enabled = false;
        HasDamagedEnemy = false;
    }
	
    void Update(){

            
    }

    public void StartAttack()
    {
        Debug.Log("Slash");
        StartCoroutine(Slash(Attackposition));


    }

    public void StartAttackFromKnees()
    {
        // The local position of Attackposition2 is copied directly as this object's local
        // position.
        StartCoroutine(Slash(Attackposition2.localPosition));
    }


    IEnumerator Slash( Vector3 _attackPosition)
    {
        
        col.enabled = true;
        transform.localPosition = _attackPosition;
        HasDamagedEnemy = false;
       
         
        yield return new WaitForSeconds(0.3f);
        transform.localPosition = RestPosition;
        col.enabled = false;
        
    }

    void OnTriggerEnter2D(Collider2D _other)
    {

        if (_other.gameObject.tag == "Player" || _other.gameObject.tag == "Enemy" || _other.gameObject.tag == "Enemy_Armor"|| _other.gameObject.tag == "Enemy_Ghost")
        {

            Vector3 DamageThings;
            DamageThings = transform.position;
            // Packs the damage into z: at (4, 2, 0) with Damage 3, the message carries (4, 2, 3).
            DamageThings.z = Damage;
            if(audioSource != null){
                audioSource.PlayOneShot(hitFlesh);
            }
           
            // SendMessage calls ApplyDamage on every component of the hit object that defines it.
            _other.SendMessage("ApplyDamage", DamageThings);
            HasDamagedEnemy = true;
        }
    }
}
