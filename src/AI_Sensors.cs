/*
 * Casts horizontal 2D rays each frame from two points on the enemy, in the direction Enemy_Manager
 * reports it facing. The results are published as two flags: DetectCollision for a
 * "Platform"-tagged hit on the ground layers, and DetectPlayer for a "Player"-tagged hit on the
 * enemy layers. AI_Enemy_Infected reads these flags. Update refreshes the facing first, so the
 * drawing and both scans use this frame's direction. It also writes the state and scan results to
 * TextMesh labels.
 */
using UnityEngine;

public class AI_Sensors : MonoBehaviour
{

    /// <summary>
    /// Ray lengths in world units: the first for platforms, the second for the player.
    /// </summary>
    public float ScanLengthEnvironment, ScanLengthEnemy;
    [SerializeField]
    LayerMask WhatIsGround, WhatIsEnemy;

    Enemy_Manager enemyManager;

    public TextMesh textMeshDebug, textMeshDebugEnemy, textMeshState;
    public Transform ScanPosUp, ScanPosDown;

    /// <summary>
    /// Copied from Enemy_Manager at the top of each Update; every ray in this class reads it.
    /// </summary>
    bool LookRight;
    public bool DetectCollision, DetectPlayer;

    // Use this for initialization
    void Start()
    {
        enemyManager = GetComponent<Enemy_Manager>(); 
    }

    // Update is called once per frame
    void Update()
    {
        textMeshState.text = "State: " + enemyManager.GetState(); 
        LookRight = enemyManager.GetLookRight();
        DrawDebugRays();
        ScanEnvironment();
        ScanForPlayer(); 
    }

    /// <summary>
    /// Draws Scene-view lines matching the environment rays only; the player rays, which use
    /// ScanLengthEnemy, are not drawn.
    /// </summary>
    private void DrawDebugRays()
    {
        // Scan UP Ray
        if (LookRight)
        {
            Debug.DrawRay(ScanPosUp.position, new Vector2(ScanLengthEnvironment, 0), Color.green);
        }
        else
        {
            Debug.DrawRay(ScanPosUp.position, new Vector2(-ScanLengthEnvironment, 0), Color.green);
        }

        if (LookRight)
        {         
            Debug.DrawRay(ScanPosDown.position, new Vector2(ScanLengthEnvironment, 0), Color.yellow);
        }
        else
        {        
            Debug.DrawRay(ScanPosDown.position, new Vector2(-ScanLengthEnvironment, 0), Color.yellow);
        }
    }

    private void ScanEnvironment()
    {

        bool platformDetectUp = ScanProcess(ScanPosUp, WhatIsGround, "Platform", ScanLengthEnvironment);
        bool platformDetectDown = ScanProcess(ScanPosDown, WhatIsGround, "Platform", ScanLengthEnvironment);
        textMeshDebug.text = "Env(U/D): " + platformDetectUp + " / " + platformDetectDown;

        // Either ray is enough, so an obstacle that only reaches the lower ray still counts.
        if (platformDetectUp || platformDetectDown)
        {
            DetectCollision = true;
        }
        else
        {
            DetectCollision = false;
        }
    }

    /// <summary>
    /// Returns true only when the first collider hit within _scanLenght on _layerMask has the tag
    /// _checkFor. A nearer hit with another tag on the same layers hides anything behind it, and no
    /// hit at all returns false.
    /// </summary>
    bool ScanProcess (Transform _position, LayerMask _layerMask, string _checkFor, float _scanLenght)
    {

        RaycastHit2D hit;
        if (LookRight)
           hit = Physics2D.Raycast(_position.position, Vector2.right, _scanLenght, _layerMask);
         else
           hit = Physics2D.Raycast(_position.position, Vector2.left, _scanLenght, _layerMask);


        if (hit.collider != null)
        {
            if (hit.collider.tag == _checkFor)
            {
                return true; 
            }
        }
        else
        {
            return false; 
        }

        return false; 
    }

    private void ScanForPlayer()
    {

        bool DetectPlayerUp = ScanProcess(ScanPosUp, WhatIsEnemy, "Player", ScanLengthEnemy);
        bool DetectPlayerDown = ScanProcess(ScanPosDown, WhatIsEnemy, "Player", ScanLengthEnemy);
        textMeshDebugEnemy.text = "Player(U/D): " + DetectPlayerUp + " / " + DetectPlayerDown;

        if(DetectPlayerUp || DetectPlayerDown)
        {
            DetectPlayer = true; 
        }
        else
        {
            DetectPlayer = false; 
        }
    }
}
