/*
 * A floating boss that responds to fallen enemies. Every 3 seconds it scans the objects tagged
 * Enemy at Start for one retagged Flesh. When it finds one, it flies to a point 2 units above it,
 * shows a phantom there for 2 seconds and drops a HealthPill. While idle it circles around the
 * point where its last scan ran. A hit cancels scanning, moves it 5 units above the player with a
 * random sideways shift, fires bullets up and down, and restarts scanning after 10 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MoonKingGhost : MonoBehaviour
{
    Vector3 Disposition = Vector3.up*2;
    float Radius = 2;

    public GameObject MoonKingPhantom;

    public ShootBullet shootBullet;

    public float amplitude = 10.0f;
    public float period = 5.0f;
    public Enemy_FindPlayer findPlayer;

   

    public Rigidbody2D HealthPill;
    GameObject[] Enemies;
    
    int localDeadEnemy;
    bool isActivatingEnemy;
    bool moveToPosition;
    bool breathAndCircle;

    Vector3 Destination;

    int LastDeadOne = -1;


    public ParticleSystem particleSystem;
    public ParticleSystem particleSystemBlood;

    AudioSource audioSource;
    public AudioClip MoveToHealingSound;
    public AudioClip HealSound;

    float _angle;
    float speed;
    Vector3 PivotPunkt;

    Animator animator;

    // Start is called before the first frame update
    void Start()
    {
        // The enemy list is fixed at Start. Enemies tagged later are never scanned, and destroyed
        // ones become null entries that the checks skip.
        Enemies = GameObject.FindGameObjectsWithTag("Enemy");

        audioSource = GetComponent<AudioSource>();

        animator = GetComponent<Animator>();

        InvokeRepeating("SearchForDeadEnemies", 1.0f, 3.0f);
        
    }

    // Update is called once per frame
    void Update()
    {
        if(moveToPosition)
        {
            if (Enemies[localDeadEnemy]!=null)
            {
                
                moveToNewPosition(Destination);
               
            }
            
        }

        if (phantomAktivated)
        {
            
            MoonKingPhantom.transform.position = Destination;
            if (Time.time >= showMoonKingPhantom)
            {
                MoonKingPhantom.SetActive(false);
                phantomAktivated = false;
            }

        }
       
        if(breathAndCircle)
        {
            breath();

        }
    }

    void moveToNewPosition(Vector3 _destination)
    {
        
        // The step length is speed times deltaTime passed through the smootherstep polynomial 6T^5
        // - 15T^4 + 10T^3. At speed 30 and a deltaTime of 0.01, T is 0.3 and the step is about
        // 0.163 units.
        float T = speed * Time.deltaTime;
        T = T * T * T * (T * (6 * T - 15) + 10);
        transform.position = Vector3.MoveTowards(transform.position, _destination, T);
        if (Vector3.Distance(transform.position, _destination) < 0.2f)
        {
            moveToPosition = false;
            animator.SetTrigger("LookFront");
        }
    }

   
    public void ApplyDamage(Vector3 _posDamage)
    {
        Debug.Log("HitMe");
            
            // CancelInvoke stops the repeating scan and StopAllCoroutines stops a running
            // ActivateEnemy, so isActivatingEnemy has to be cleared here or every later scan would
            // stay blocked.
            CancelInvoke();
            StopAllCoroutines();
            isActivatingEnemy = false;
            particleSystemBlood.transform.position = transform.position;
            particleSystemBlood.Play();

            breathAndCircle = false;
            float rightORleftX = Random.Range(-5f, 5f);
            Vector3 newPos = findPlayer.GetPlayerPos() + new Vector3(rightORleftX, 5, 0);
            transform.position = newPos;
            // The position already equals newPos, so this call only reaches the arrival check,
            // which clears moveToPosition and triggers LookFront.
            moveToNewPosition(newPos);
            shootBullet.ShootToDirection(transform.position + Vector3.up,90,0);
            shootBullet.ShootToDirection(transform.position + Vector3.down, -90,0);

            
            InvokeRepeating("SearchForDeadEnemies", 10.0f, 3.0f);
        

    }

    bool phantomAktivated;
    float showMoonKingPhantom;

    IEnumerator ActivateEnemy()
    {
        audioSource.PlayOneShot(MoveToHealingSound);

        moveToPosition = true;
        MoonKingPhantom.SetActive(true);
        // Until Time.time passes this mark, Update keeps the phantom pinned to Destination; after
        // that it hides the phantom.
        showMoonKingPhantom = Time.time + 2.0f;
        phantomAktivated = true;
        speed = 30;
        yield return new WaitForSeconds(1.8f);

        particleSystem.Play();
        yield return new WaitForSeconds(0.2f);

        // The target may have been destroyed during the wait, so the jump is skipped when its
        // entry is null.
        if (Enemies[localDeadEnemy] != null)
        {
            transform.position = Enemies[localDeadEnemy].transform.position + Disposition;
        }
        particleSystem.Play();
        yield return new WaitForSeconds(1.0f);
        
        yield return new WaitForSeconds(0.5f);
        audioSource.PlayOneShot(HealSound);
        Instantiate(HealthPill,transform.position,transform.rotation);
       

        isActivatingEnemy = false;
    }

    void breath()
    {
        // The angle grows by 0.1 radian per second, so one full circle takes about 63 seconds, and
        // the ghost moves toward that point by at most 5 units per second.
        _angle += 0.1f * Time.deltaTime;
        Vector3 offset = new Vector2(Mathf.Sin(_angle), Mathf.Cos(_angle)) * Radius; ;
        float T = 5 * Time.deltaTime;
        transform.position = Vector3.MoveTowards(transform.position, PivotPunkt + offset, T);

    }

    void breakActivation()
    {
      
      
    }

    void SearchForDeadEnemies()
    {
        if(!isActivatingEnemy)
        {
            for (int i = 0; i < Enemies.Length; i++)
            {
                if (Enemies[i] != null)
                {
                    // LastDeadOne keeps the same corpse from being chosen twice in a row.
                    if (Enemies[i].gameObject.tag == "Flesh" && i != LastDeadOne)
                    {

                        breathAndCircle = false;

                        LastDeadOne = i;
                        localDeadEnemy = i;
                        Destination = Enemies[localDeadEnemy].transform.position + Disposition;
                        MoonKingPhantom.transform.position = Destination;
                        StartCoroutine("ActivateEnemy");
                        isActivatingEnemy = true;
                        break;

                    }
                }

                // This runs for every entry passed without a match, so circling ends up on unless
                // the break fires right after the flag is cleared.
                breathAndCircle = true;
            }
            // Each scan that is not blocked resets the pivot, so the circling centre follows where
            // the ghost was at that scan.
            PivotPunkt = transform.position;
            particleSystem.Play();
        }
    }
}
