/*
 * Drives an infected enemy each frame from the state name that Enemy_Manager reports. While
 * moving, it stops when AI_Sensors sees the player and starts an attack once Enemy_Manager says it
 * is ready. It turns around whenever the sensors report a platform ahead. During anticipation both
 * attack boxes are reset, and during the attack only the box on the facing side is armed. Start
 * must run before Update, because Update uses the cached Enemy_Manager and AI_Sensors.
 */
using UnityEngine;

public class AI_Enemy_Infected : AI_Enemy 
{
    public AttackBox attackBoxRight, attackBoxLeft;

    /// <summary>
    /// Taken from the Enemy_Manager at Start and passed to the attack boxes.
    /// </summary>
    int Damage;
    Enemy_Manager eM;
    AI_Sensors aiSensors; 

    /// <summary>
    /// Follows the Enemy_Manager's state by name each frame (StartAttack, DealDamage,
    /// ReturnToMove).
    /// </summary>
    enum EnemyStates { Movement, GetHit, Attack, Locked, Attack_Anticipation, Dead, Ready}
    EnemyStates enemyStates;


	// Use this for initialization
	void Start () {    
        eM = GetComponent<Enemy_Manager>();
        aiSensors = GetComponent<AI_Sensors>();
        Damage = eM.Damage;
	}

    public void GetBla()
    {
        
    }

	// Update is called once per frame
    void Update()
    {
        // The state string must match an EnemyStates member name exactly; Enum.Parse throws for a
        // name that matches no member.
        enemyStates = (EnemyStates)System.Enum.Parse(typeof(EnemyStates), eM.GetState());
        switch (enemyStates)
        {
            case EnemyStates.Movement:         

                if (aiSensors.DetectPlayer)
                {
                eM.DoWalk = false; 
                    // Walking stops as soon as the player is seen, but the attack begins only when
                    // Enemy_Manager reports readiness, so the enemy can stand in place until then.
                    if (eM.GetReadyToAttack())
                    {
                        eM.StartAttack(0.8f);                     

                    }
                }
                else
                {
                    eM.DoWalk = true;
                }

                // This check is independent of player detection, so the facing flips on every
                // frame a platform is in front, even while standing still.
                if(aiSensors.DetectCollision)
                {
                    eM.LookRight = !eM.LookRight; 
                }
                break;

            case EnemyStates.GetHit:



                break;

            case EnemyStates.Attack_Anticipation:
                // Clearing hasAttacked on both boxes lets the coming attack land one hit again.
                attackBoxRight.InitNewDamage();
                attackBoxLeft.InitNewDamage();
                eM.DoWalk = false;
                break;

            case EnemyStates.Attack:

                if (eM.LookRight)
                {
                    attackBoxRight.DealDamage(Damage);
                }
                else
                {
                    attackBoxLeft.DealDamage(Damage);
                }

                Invoke("ReturnToMove", 0.4f);
                break;

            case EnemyStates.Locked:

                break;
        }
    }

    void ReturnToMove()
    {
        enemyStates = EnemyStates.Movement; 
    }

    void ChangeState()
    {
        
    }
}
