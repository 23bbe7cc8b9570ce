/*
 * Spawns copies of an enemy prefab while the player is inside the linked SpawnTrigger, with one
 * attempt every spawnRate seconds. Each spawn takes its position either from spawnPoints, in turn
 * or at random, or from a random point within SpawnRadius. It then shows this object's sprite
 * there for two seconds with a sound and instantiates the enemy into the first free slot of an
 * array sized Max_Enemies. A slot stays taken until its enemy is destroyed, so the array caps how
 * many are alive. With HaveAMaster set, Update never spawns, and KillSlaves deactivates every
 * tracked enemy and the spawner.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemySpawn : MonoBehaviour
{
    public enum Options
    {
        Radius,
        Spawnpoints,
    }

    public Options myOptions;

    public bool HaveAMaster;

    public Animator animator;
    [Header("Type Of Enemy ")] public Rigidbody2D Enemy;

    [Header("Infinite Amount in Spawner ")] public bool infiniteSpawning;

    [Header("Enemies On Screen ")] public int Max_Enemies;

    [Header("Enemies in Spawn ")] public int All_Enemies;

    public float spawnRate;
    public bool X_Axis;
    public bool Y_Axis;

    private Rigidbody2D[] AllEnemies;
    private float nextSpawn;
    private int countEnemeies;

    [Header("Spawnpoints ")] public Transform[] spawnPoints;
    private int spawnpointCounter;
    public bool RandomSpawnPoint;

    public SpawnTrigger spawnTrigger;

    private SpriteRenderer spriteRenderer;
    [Header("Radius and Rate ")] public float SpawnRadius = 1f;

    private CentralSoundEffects centralSoundEffects;
    // Use this for initialization

    private void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        spriteRenderer.enabled = false;
        spawnpointCounter = 0;
        // The array length caps how many enemies can be alive at once. With Max_Enemies at 0,
        // CreateEnemy always stops at its count check.
        AllEnemies = new Rigidbody2D[Max_Enemies];

        for (int i = 0; i < AllEnemies.Length; i++)

        {
            AllEnemies[i] = null;
            Debug.Log("Lenght: " + AllEnemies.Length);
        }
    }

    // Update is called once per frame
    private void Update()
    {
        // The delay restarts after every attempt, even one that spawns nothing because the cap has
        // been reached.
        if (Time.time > nextSpawn && !HaveAMaster
            && spawnTrigger.PlayerIsTrigger == true
            )
        {
            // countEnemeies holds the total from the last recount in CreateEnemy plus any spawns
            // since then. infiniteSpawning only skips this check, because CreateEnemy and the slot
            // array still cap the number alive.
            if (countEnemeies < Max_Enemies || infiniteSpawning)

            {
                CreateEnemy();
            }
            nextSpawn = Time.time + spawnRate;
        }
    }

    private void SetPosition()
    {
    }

    public void KillSlaves()
    {
        for (int i = 0; i < AllEnemies.Length; i++)
        {
            if (AllEnemies[i] != null)
            {
                // Enemies are deactivated, not destroyed, so their slots stay filled.
                AllEnemies[i].gameObject.SetActive(false);
            }
        }

        gameObject.SetActive(false);
    }

    private IEnumerator TheCreationOfEnemy(Vector3 _spawnPos)
    {
        // The spawner moves to the spawn position and shows its sprite as a two-second warning
        // before the enemy appears.
        spriteRenderer.enabled = true;
        transform.position = _spawnPos;
        CentralSoundEffects.centralSoundEffects_Instance.PlaySpawnSound();

        yield return new WaitForSeconds(2);

        spriteRenderer.enabled = false;

        for (int i = 0; i < AllEnemies.Length; i++)
        {
            //Spawn new Enemies
            if (AllEnemies[i] == null)
            {
                // Fills the first empty slot. If every slot is filled by then, for example by two
                // spawns started within the same two seconds, nothing is created.
                AllEnemies[i] = Instantiate(Enemy, _spawnPos, transform.rotation) as Rigidbody2D;
                countEnemeies++;
                break;
            }
        }
    }

    public void CreateEnemy()
    {
        if (animator != null)
            animator.Play(0);

        //Stop Spawning if 15 (Max_Enemies) enemies are spawned
        //Stop
        countEnemeies = 0;
        // Recounts live enemies from scratch. Destroyed enemies compare equal to null under
        // Unity's check, which frees their slots.
        for (int i = 0; i < AllEnemies.Length; i++)
        {
            if (AllEnemies[i] != null)
            {
                //Counts alive Enemies
                countEnemeies++;
            }
        }

        if (countEnemeies == Max_Enemies)
        {
            //Stop Spawning new EnemyS
            return;
        }

        Vector3 SpawnPos = Vector3.zero;

        if (myOptions == Options.Spawnpoints)
        {
            if (RandomSpawnPoint)
            {
                spawnpointCounter = UnityEngine.Random.Range(0, spawnPoints.Length);
            }

            // Walks the points in order and wraps after the last one, so three points give the
            // sequence 0, 1, 2, 0.
            SpawnPos = spawnPoints[spawnpointCounter].position;

            if (spawnpointCounter == spawnPoints.Length - 1)
            {
                spawnpointCounter = 0;
            }
            else spawnpointCounter++;

            Debug.Log("NR: " + spawnpointCounter);
        }

        if (myOptions == Options.Radius)
        {
            // Picks a random point in a circle of SpawnRadius around the spawner. Clearing Y_Axis
            // pins it to the spawner's height and clearing X_Axis pins it to the spawner's x, so
            // with both cleared the enemy spawns at the spawner itself.
            SpawnPos = (Vector3) UnityEngine.Random.insideUnitCircle*SpawnRadius + transform.position;

            if (!Y_Axis)
            {
                SpawnPos = new Vector3(SpawnPos.x, transform.position.y, 0);
            }

            if (!X_Axis)
            {
                SpawnPos = new Vector3(transform.position.x, SpawnPos.y, 0);
            }
        }

        // The enemy is created two seconds later, inside the coroutine.
        StartCoroutine(TheCreationOfEnemy(SpawnPos));
    }
}
