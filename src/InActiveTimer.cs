/*
 * Keeps a ready flag that SetTimer clears for a given number of seconds. Once that time passes,
 * Update sets the flag and MovementAllowed back to true, unless the object is dead or ignoreTimer
 * is set. The second SetTimer overload chooses whether movement stays allowed during the wait.
 */
using UnityEngine;

public class InActiveTimer : MonoBehaviour
{
    public bool readyForAction;
    float TimerReadyForAction;
    public bool IsDead;

    public bool ignoreTimer;

    public bool MovementAllowed;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        //SetTimer
        if (readyForAction == false && !IsDead && !ignoreTimer)
        {
            if (Time.time > TimerReadyForAction)
            {
                readyForAction = true;
                MovementAllowed = true;
            }
        }
    }

    public void SetTimer(float _time)
    {
        MovementAllowed = false;

        TimerReadyForAction = Time.time + (_time);
        readyForAction = false;
    }
    public void SetTimer(float _time, bool _movementAllowed)
    {
        MovementAllowed = _movementAllowed;

        TimerReadyForAction = Time.time + (_time);
        readyForAction = false;
    }

    public void SetAlive()
    {
        readyForAction = true;
        IsDead = false;
    }

    public void SetDead()
    {
        IsDead = true;
    }
}
