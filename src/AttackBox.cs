/*
 * A trigger hit box that lands at most one hit per attack. DealDamage arms it with an amount, and
 * the first "Player"-tagged collider staying inside while it is armed gets a direction and the
 * damage. The box then stays disarmed until InitNewDamage resets it. FixedUpdate tints the sprite
 * red while armed and green otherwise.
 */
using UnityEngine;

public class AttackBox : MonoBehaviour
{
    public bool isRight;
    SpriteRenderer spriteRenderer;
    bool isAttacking, hasAttacked;
    int Damage;
    Player_Movement playerMovement; 

    // Use this for initialization
    void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        InitNewDamage();
    }

    public void InitNewDamage()
    {
        hasAttacked = false;
        isAttacking = false;
    }

    public void DealDamage(int _damage)
    {
        isAttacking = true;
        Damage = _damage;
    }

    public void StopDamage()
    {
        isAttacking = false; 
    }
	
    void FixedUpdate()
    {
        if (isAttacking)
        {
            spriteRenderer.color = Color.red;
        }
        else
        {
            spriteRenderer.color = Color.green;
        }
    }

    void OnTriggerStay2D (Collider2D _other)
    {
        if (isAttacking && !hasAttacked)
        { 
            if (_other.gameObject.tag == "Player")
            {
            // The hit goes to the Player_Movement of the player that touches the box.
            playerMovement = _other.GetComponentInParent<Player_Movement>();
                
                playerMovement.SetDamageDirection(!isRight);
                playerMovement.ApplyDamage(Damage);
                // Setting both flags blocks any further hit from this attack, even while the
                // player stays inside the box.
                hasAttacked = true;
                isAttacking = false;
            }
        }
    }

    void OnTriggerExit2D(Collider2D _other)
    {

    }
}
