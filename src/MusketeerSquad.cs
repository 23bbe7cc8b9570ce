/*
 * Runs a two-musketeer firing line. A coroutine started in Start swaps which musketeer walks to
 * the gun slot and which to the load slot every TimeToChangePos seconds, while Update re-picks
 * both slots each frame from the side the player stands on. The coroutine reads the slots only at
 * each swap, so a side change takes effect at the next swap. When either musketeer is null or out
 * of health, the line breaks up and any survivor switches to attack with its health set to 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MusketeerSquad : MonoBehaviour
{
    public float TimeToChangePos;

    public Enemy_Musketeer Musketeer_1;
    public Enemy_Musketeer Musketeer_2;

    public Transform Pos_Left;
    public Transform Pos_Right;
    private Transform GunPos;
    private Transform LoadPos;

    public Enemy_FindPlayer findPlayer;

    // Start is called before the first frame update
    void Start()
    {
        Musketeer_1.FightInSquad = true;
        Musketeer_2.FightInSquad = true;

        LoadPos = Pos_Right;
        GunPos = Pos_Left;

        StartCoroutine(FireLine());
    }

    // Update is called once per frame
    void Update()
    {
        // _distance.x is negative when the player is to the right of the squad; at exactly equal x
        // the else branch picks the left slot.
        Vector3 _PlayerPos = findPlayer.GetPlayerPos();
        Vector3 _distance = (transform.position - _PlayerPos);

        //if player stands right, musketeer shall step right
        if (_distance.x < 0)
        {
            GunPos = Pos_Right;
            LoadPos = Pos_Left;
        }
        else
        {
            GunPos = Pos_Left;
            LoadPos = Pos_Right;
        }
    }

    void SetMusketeer(Enemy_Musketeer _enemyMusketeer, int _state, Vector3 _destination)
    {
        // Musketeers with no health left are given no new destination or state.
        if (CheckMusketeerHasHealth(_enemyMusketeer))
        {
            _enemyMusketeer.SetMarchDestination(_destination);
            _enemyMusketeer.SetState(_state);
        }
    }

    bool CheckMusketeerHasHealth(Enemy_Musketeer _musketeer)
    {
        if (_musketeer.Health <= 0)
        {
            return false;
        }
        else
        {
            return true;
        }
    }


    IEnumerator FireLine()
    {
        // Both null checks come before the health checks, so a missing musketeer ends the loop
        // instead of having its Health read.
        while (Musketeer_1 != null && Musketeer_2 != null && CheckMusketeerHasHealth(Musketeer_1) && CheckMusketeerHasHealth(Musketeer_2))
        {
            //move to gun pos
            SetMusketeer(Musketeer_1, (int)StateOfSquad.GoToGun, GunPos.position);

            //move to load pos when in Load->Shoot->Load Done
            SetMusketeer(Musketeer_2, (int)StateOfSquad.GoToLoad, LoadPos.position);

            yield return new WaitForSeconds(TimeToChangePos);

            //move to gun
            SetMusketeer(Musketeer_2, (int)StateOfSquad.GoToGun, GunPos.position);

            //move to load pos
            SetMusketeer(Musketeer_1, (int)StateOfSquad.GoToLoad, LoadPos.position);


            yield return new WaitForSeconds(TimeToChangePos);
        }

        if (Musketeer_1 != null && CheckMusketeerHasHealth(Musketeer_1))
        {
            Musketeer_1.SetState((int)StateOfSquad.Attack);
            Musketeer_1.Health = 1;
        }

        if (Musketeer_2 != null && CheckMusketeerHasHealth(Musketeer_2))
        {
            Musketeer_2.Health = 1;
            Musketeer_2.SetState((int)StateOfSquad.Attack);
        }

    }
}
