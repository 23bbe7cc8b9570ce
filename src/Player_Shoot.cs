/*
 * Runs the player's combat: a single-shot gun that must be reloaded, a grounded sword combo with
 * one airborne slash, and a thrown bomb. Update runs every frame to pose the arm and gun by state,
 * place the crosshair from stick or mouse, and read the left trigger into doAim. SwordMechanik,
 * ShootMechanik and SecondaryAttack take input names and act only when another script calls them
 * each frame. They share isAiming, HasShot, GunInHand, isReloading and doAim, and gate actions
 * through inActiveTimer. A shot sets HasShot, which only ReloadProgression clears.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandardAssets.CrossPlatformInput;
using TMPro;

public class Player_Shoot : MonoBehaviour
{
    /// <summary>
    /// When true, SwordMechanik, ShootMechanik and SecondaryAttack ignore input.
    /// </summary>
    public bool ForbidAttack;
    public ShootBullet shootBullet;
    public SwordSlash swordSlash;
    /// <summary>
    /// Pushed to the animator every Update; set when a reload starts, cleared by ReloadProgression
    /// or StopReloading.
    /// </summary>
    public bool isReloading;
    MessageOnScreen messageOnScreen;


    private float VerticalInput;
    private float HorizontalInput;
    /// <summary>
    /// Set once the trigger passes 0.5, so ShootMechanik reads a low trigger as an aim release only
    /// after a real pull.
    /// </summary>
    private bool LeftTriggerSet;
    /// <summary>
    /// Recomputed each Update from the left trigger (true at 0.5 or more) and counts as holding
    /// aim.
    /// </summary>
    bool doAim;
    SpriteRenderer GunSprite;
    SpriteRenderer CrossHairSprite;
    Platformer2DUserControl UserControler;

    public string Input_Vertical;
    public string Input_Horizontal;

    public Transform BulletSpawnRight;
    public Transform BulletSpawnLeft;
    public Transform CrossHair;
    public InActiveTimer inActiveTimer;
    private UnityStandardAssets._2D.PlatformerCharacter2D platformerCharacter2D;
    public ParticleSystem particleSystem;
    public Rigidbody2D projectile;
    private Animator animator;
    public float angle;
    private float angleForRotationGraphic;
    public float fireRate;
    private float nextFire;
    /// <summary>
    /// Own cooldown, separate from inActiveTimer; while false, Update restores it and drops aim
    /// once Time.time passes TimerReadyForAction.
    /// </summary>
    private bool readyForAction = true;
    /// <summary>
    /// Set by a shot; blocks aiming and firing and opens the reload block until ReloadProgression
    /// clears it.
    /// </summary>
    private bool HasShot;
    private float TimerReadyForAction;
    private Vector3 CrosshairPos = Vector3.zero;
    private bool isAiming;
    public GameObject Gun;
    public GameObject Arm;
    RotateToPosition gunRotateToPosition;

    /// <summary>
    /// True while aim is held after a shot; Update then shows the gun at a fixed tilt and
    /// SwordMechanik refuses to attack.
    /// </summary>
    bool GunInHand;
    private int ReloadProgress;
    private int ReloadTime = 1;
    public TextMeshPro ReloadText;
    private int SwordAirSlashes;
    /// <summary>
    /// Combo step sent to the animator; ground attacks advance it, and 100 marks a kneeling attack.
    /// </summary>
    public int StateOfSword;
    public TextMesh text;
    public CameraShake cameraShake;
    PlayerSoundContainer playerSoundContainer;
    public Rigidbody2D bomb;
    public StaminaManager staminaManager;
    public BulletManager bulletManager;

    /// <summary>
    /// Restored while aiming, because the reload and holding poses move the gun.
    /// </summary>
    Vector3 ShootPositionOfGun;
    Vector3 WalkPositionOfGun;
    bool AimSoundHasplayed;
    // Start is called before the first frame update
    void Start()
    {
        cameraShake = FindObjectOfType<CameraShake>();
        UserControler = GetComponent<Platformer2DUserControl>();
        platformerCharacter2D = GetComponent<UnityStandardAssets._2D.PlatformerCharacter2D>();
        animator = GetComponent<Animator>();
        CrossHairSprite = CrossHair.GetComponent<SpriteRenderer>();
        GunSprite = Gun.GetComponent<SpriteRenderer>();
        ShootPositionOfGun = Gun.transform.localPosition;
        gunRotateToPosition = Gun.GetComponent<RotateToPosition>();
        playerSoundContainer = GetComponent<PlayerSoundContainer>();
        messageOnScreen = FindObjectOfType<MessageOnScreen>();
    }
    void Update()
    {
        animator.SetBool("isReloading", isReloading);

        if (!readyForAction)
        {
            if (Time.time > TimerReadyForAction)
            {
                Debug.Log("RfA " + readyForAction);
                readyForAction = true;
                isAiming = false;
            }
        }

        // Poses in priority order: aiming, reloading, holding the spent gun, else hidden. Starting
        // a reload clears isAiming, and HasShot keeps aim from returning, so the reload pose shows
        // even while aim is held.
        if (isAiming)
        {
            Arm.SetActive(true);
            Gun.SetActive(true);
            gunRotateToPosition.enabled = true;
            Gun.transform.localPosition = ShootPositionOfGun;
            if (!AimSoundHasplayed)
            {
                playerSoundContainer.Sound_Aim();
                AimSoundHasplayed = true;
            }
           

            // No flip while aiming: facing left, RotateToPosition keeps the angle between 140 and
            // 220 degrees, which already turns the gun around.
            Gun.GetComponent<SpriteRenderer>().flipY = false;
            Gun.GetComponent<SpriteRenderer>().flipX = false; ;
            platformerCharacter2D.allowMiroorPlayer = false;
        }
        else if (isReloading)
        {
            // Flipping both axes mirrors the sprite like a half turn, so the upright gun faces the
            // other way when the player looks left.
            if (platformerCharacter2D.M_FacingRight() )
            {
                Gun.GetComponent<SpriteRenderer>().flipY = false;
                Gun.GetComponent<SpriteRenderer>().flipX = false; ;
            }
            else
            {
                Gun.GetComponent<SpriteRenderer>().flipY = true;
                Gun.GetComponent<SpriteRenderer>().flipX = true; ;
            }
            Arm.SetActive(false);
            Gun.SetActive(true);
            // RotateToPosition is turned off so its Update does not overwrite the fixed rotation
            // set below.
            gunRotateToPosition.enabled = false;
            Gun.transform.localPosition = new Vector3(0f,-0.3f,0);
            Gun.transform.localRotation = Quaternion.Euler(0, 0, 90);
        }
        else if (GunInHand && !isReloading)
        {


            Arm.SetActive(false);
            Gun.SetActive(true);
            gunRotateToPosition.enabled = false;
      
            Gun.transform.localPosition = new Vector3(0.4f, 0.6f, 0);
            Gun.transform.localRotation = Quaternion.Euler(0, 0,  45);
            if (platformerCharacter2D.M_FacingRight() )
            {
                Gun.GetComponent<SpriteRenderer>().flipY = false;
                Gun.GetComponent<SpriteRenderer>().flipX = false; 
            }
            else
            {
                Gun.GetComponent<SpriteRenderer>().flipY = true;
                Gun.GetComponent<SpriteRenderer>().flipX = true;
            }
        }
        
        else
        {
            Arm.SetActive(false);
            Gun.SetActive(false);
            AimSoundHasplayed = false;
        }

        VerticalInput = CrossPlatformInputManager.GetAxis(Input_Vertical);
        HorizontalInput = CrossPlatformInputManager.GetAxis(Input_Horizontal);

        animator.SetBool("Aim", isAiming);

        if (platformerCharacter2D.m_Grounded)
        {
            SwordAirSlashes = 0;
        }
        // Applies the position from the previous frame, or the one ShootMechanik set when aiming
        // began, before this frame recomputes it.
        CrossHair.localPosition = CrosshairPos;
        Vector3 movement = new Vector3(HorizontalInput, VerticalInput, 0f);


        if (platformerCharacter2D.M_FacingRight() )
        {
            // Three units ahead, 0.5 up, plus 1.6 times the stick: facing right at (0,0) with the
            // stick fully up gives (3, 2.1, 0).
            CrosshairPos = platformerCharacter2D.transform.localPosition + Vector3.right * 3f + movement * 1.6f + new Vector3(0, 0.5f, 0f);
        }

        else
        {
            CrosshairPos = platformerCharacter2D.transform.localPosition + Vector3.left * 3f + movement * 1.6f + new Vector3(0, 0.5f, 0f);
        }
        if (Input.GetMouseButton(1))
        {
            // This comes after the stick placement, so the mouse wins while the right button is
            // held.
            CrossHair.position = Camera.main.ScreenToWorldPoint(CrossPlatformInputManager.mousePosition);
        }
        if (isAiming && !HasShot)
        {
            // Unsigned angle, 0 to 180, between the character's left and the vector from crosshair
            // to spawn point; it is only written to the text.
            GetAngleForRotationGraphic(BulletSpawnRight, CrossHair);
            text.text = angleForRotationGraphic.ToString();
            animator.SetBool("Aim", true);
        }

        if (CrossPlatformInputManager.GetAxis("Left Trigger") >= 0.5f)
        {
            doAim = true;
            LeftTriggerSet = true;
        }

        else
        {
            doAim = false;
        }
    }

    /*This closes the gun after doing something, to be can no action available  */
    void SetTimer(float _time)
    {
        TimerReadyForAction = Time.time + _time;
        readyForAction = false;
    }

    void ApplyDamage()
    {
        animator.SetTrigger("QuitAim");
        animator.SetBool("Aim", false);
        isAiming = false;
        LeftTriggerSet = false;
        doAim = false;
    }




    /// <summary>
    /// Throws a bomb from BulletSpawnRight with an impulse of 10 toward the facing side, on the
    /// press frame, when not aiming, with the trigger released and attacks allowed.
    /// </summary>
    public void SecondaryAttack(string _secondaryAttackInput)
    {
        if (CrossPlatformInputManager.GetButtonDown(_secondaryAttackInput) && !isAiming && !doAim && !ForbidAttack)
        {
            Rigidbody2D BombsInstance = Instantiate(bomb, BulletSpawnRight.position, transform.rotation) as Rigidbody2D;
            BombsInstance.AddForce((platformerCharacter2D.M_FacingRight() ? Vector2.right : Vector2.left) * 10, ForceMode2D.Impulse);
        }
    }

    /// <summary>
    /// Invoked 0.15 s after a sword attack for a 0.05 s shake; skipped when no CameraShake was
    /// found.
    /// </summary>
    void SetCamerShakeDuration()
    {
        if (cameraShake != null)
        {
            cameraShake.shakeAmount = 0.1f;
            cameraShake.shakeDuration = 0.05f;
        }
    }
    //Sword Attack
    //Sword Attack
    public void SwordMechanik(string _attackInput, bool _isKneeling)
    {
        // && binds tighter than ||: the attack button alone triggers, and so does a left click
        // while the right mouse button is up.
        if (CrossPlatformInputManager.GetButtonDown(_attackInput) || Input.GetMouseButtonDown(0) && !Input.GetMouseButton(1))
        {

            // No sword attack while aiming or holding the spent gun, and only the first one while
            // airborne.
            if (SwordAirSlashes == 0 && !isAiming && !doAim && !ForbidAttack && !GunInHand)
            {
                Invoke("SetCamerShakeDuration", 0.15f);
                if (platformerCharacter2D.m_Grounded)
                {
                    // Kneeling: the animator receives 100 for this attack, then the combo restarts
                    // at 0; it locks for 0.4 s and costs 5 stamina.
                    if (_isKneeling)
                    {
                        StateOfSword = 100;
                        inActiveTimer.SetTimer(0.4f);
                        animator.SetTrigger("SwordAtk");
                        swordSlash.StartAttackFromKnees();
                        staminaManager.CurrentStamina -= 5;
                        animator.SetInteger("StateOfSword", StateOfSword);
                        StateOfSword = 0;

                    }
                    else
                    {
                        // Each step locks for 0.2 s and costs 5 stamina, and step 1 also lunges
                        // via Jump3 with (1,0) and 25. From 0, the stored step after each press
                        // runs 1, 2, 4, then 0, so four presses make a cycle.
                        float TimerbetweenAttacks = 0.2f;
                        if (StateOfSword == 0)
                        {
                            inActiveTimer.SetTimer(TimerbetweenAttacks);
                            animator.SetTrigger("SwordAtk");
                            swordSlash.StartAttack();
                            staminaManager.CurrentStamina -= 5;
                        }
                        if (StateOfSword == 1)
                        {
                            inActiveTimer.SetTimer(TimerbetweenAttacks);
                            platformerCharacter2D.Jump3(new Vector2(1, 0), 25);
                            animator.SetTrigger("SwordAtk");
                            swordSlash.StartAttack();
                            staminaManager.CurrentStamina -= 5;
                        }
                        if (StateOfSword == 2)
                        {
                            inActiveTimer.SetTimer(TimerbetweenAttacks);
                            animator.SetTrigger("SwordAtk");
                            swordSlash.StartAttack();
                            staminaManager.CurrentStamina -= 5;
                        }
                        if (StateOfSword == 3)
                        {
                            inActiveTimer.SetTimer(TimerbetweenAttacks);
                            animator.SetTrigger("SwordAtk");
                            swordSlash.StartAttack();
                            staminaManager.CurrentStamina -= 5;
                        }
                        if (StateOfSword == 4)
                        {
                            inActiveTimer.SetTimer(TimerbetweenAttacks);
                            animator.SetTrigger("SwordAtk");
                            swordSlash.StartAttack();
                            staminaManager.CurrentStamina -= 5;
                        }
                        StateOfSword++;
                    }

                }
                else
                if (!ForbidAttack)
                { inActiveTimer.SetTimer(0.2f, true);
                    animator.SetTrigger("SwordAtk");
                    swordSlash.StartAttack();
                    UserControler.ResetHigEdge();
                    platformerCharacter2D.Jump3(new Vector2(0, 1), 15);
                    animator.ResetTrigger("Jump");
                    SwordAirSlashes = 1;
                }

                if (StateOfSword >= 5)
                {
                    StateOfSword = 0;
                }
                if (StateOfSword == 3)
                {
                    StateOfSword = 4;
                }
                animator.SetInteger("StateOfSword", StateOfSword);
            }
        }
    }
    /// <summary>
    /// Two phases behind inActiveTimer: grounded with a loaded gun, aim and fire; after a shot,
    /// hold aim to raise the gun and press attack to reload.
    /// </summary>
    public void ShootMechanik(string _attackInput, string _aimInput)
    {
        if (inActiveTimer.readyForAction && !ForbidAttack)
        {
            if (!HasShot && platformerCharacter2D.m_Grounded)
            {
                //Aim and shoot
                if (CrossPlatformInputManager.GetButton(_aimInput) || doAim || Input.GetMouseButton(1))
                {
                    // Entering aim seeds the crosshair one unit beyond shootBullet's local offset,
                    // with that x offset mirrored when facing left.
                    if (!isAiming)
                    {
                        animator.ResetTrigger("QuitAim");
                        animator.ResetTrigger("Landing");
                        animator.SetBool("Aim", false);
                        if (platformerCharacter2D.M_FacingRight() )
                        {
                            CrosshairPos = transform.localPosition + shootBullet.transform.localPosition + Vector3.right;
                        }
                        else
                        {
                            CrosshairPos = transform.localPosition + new Vector3(-shootBullet.transform.localPosition.x, shootBullet.transform.localPosition.y, 0) + Vector3.left;
                        }
                        isAiming = true;
                    }
                }
                // Aim ends on aim button release, on the trigger falling to 0.5 or below after a
                // pull, or on right mouse release.
                if (CrossPlatformInputManager.GetButtonUp(_aimInput) || (CrossPlatformInputManager.GetAxis("Left Trigger") <= 0.5f && LeftTriggerSet == true || Input.GetMouseButtonUp(1)))
                {
                    animator.SetTrigger("QuitAim");
                    animator.SetBool("Aim", false);
                    isAiming = false;
                    LeftTriggerSet = false;
                    doAim = false;
                }

                // By precedence the attack button fires even when not aiming, while a left click
                // fires only during aim.
                if (CrossPlatformInputManager.GetButtonDown(_attackInput) || Input.GetMouseButtonDown(0) && isAiming == true)
                {
                    inActiveTimer.SetTimer(0.1f);
                    //Shoot

                    float push = 10f;
                    platformerCharacter2D.Jump3(new Vector2(-1, 0), push);
                    if (cameraShake != null)
                    {
                        cameraShake.shakeAmount = 0.1f;
                        cameraShake.shakeDuration = 0.5f;
                    }
                    // One shot per load: the gun is unloaded, and the return keeps the reload
                    // block from running in this same call.
                    shootBullet.Shoot();
                    staminaManager.CurrentStamina -= 2;
                    isAiming = false;
                    doAim = false;
                    HasShot = true;
                    GunInHand = true;
                    bulletManager.isLoaded = false;
                    return;
                }
            }
            //Reload
            if (HasShot && platformerCharacter2D.m_Grounded && inActiveTimer.readyForAction && !ForbidAttack)
            {
                // The spent gun is shown raised while aim is held and lowered when aim is
                // released.
                if (CrossPlatformInputManager.GetButton(_aimInput) || doAim || Input.GetMouseButton(1))
                {
                    animator.SetBool("GunInHand", true);
                    GunInHand = true;
                }

                else
                {
                    animator.SetBool("GunInHand", false);
                    GunInHand = false;
                }
                // Reload input: the attack button with aim held or the trigger pulled, or a left
                // click with the right button held.
                if (CrossPlatformInputManager.GetButtonDown(_attackInput) && (CrossPlatformInputManager.GetButton(_aimInput) || doAim) || (Input.GetMouseButtonDown(0) && Input.GetMouseButton(1)))
                {
                    // With no powder charges, only a message appears and HasShot stays set.
                    if (bulletManager.normalBullets <= 0)
                    {
                        messageOnScreen.DisplayText("No Powder Charge!");
                    }

                    else
                    {
                        animator.SetBool("GunInHand", false);
                        GunInHand = false;
                        animator.SetTrigger("Reload");

                        ReloadProgress = 0;
                        // Matches the coroutine's steps of 0.1 s: a ReloadTime of 15 locks for 1.5
                        // s.
                        ReloadTime = shootBullet.GetReloadTime();
                        inActiveTimer.SetTimer(ReloadTime / 10f);
                        if (!isReloading)
                        {
                            StartCoroutine(ReloadProgression());
                        }
                        isReloading = true;
                        isAiming = false;

                        // Keeps ShootMechanik's outer check closed until the coroutine restores
                        // these flags.
                        inActiveTimer.readyForAction = false;
                        inActiveTimer.ignoreTimer = true;

                    }


                }
            }
        }
    }

    /// <summary>
    /// Shows each step number before its 0.1 s wait, then marks the gun loaded and reopens
    /// inActiveTimer. A ReloadTime of 0 is raised to 1, and with 3 the text shows 0, 1, 2 over 0.3
    /// s.
    /// </summary>
    IEnumerator ReloadProgression()
    {
        Debug.Log("CorRoutine");
        ReloadText.enabled = true;
        if (ReloadTime == 0)
        {
            ReloadTime = 1;
        }
        for (var i = 0; i < ReloadTime; i++)
        {
          
            ReloadText.text = ReloadProgress.ToString();
            yield return new WaitForSeconds(0.1f);
            ReloadProgress++;

        }
        inActiveTimer.SetTimer(0);
        isReloading = false;
        HasShot = false;
        bulletManager.isLoaded = true;
        inActiveTimer.readyForAction = true;
        inActiveTimer.ignoreTimer = false;
        ReloadText.enabled = false;
    }

    /// <summary>
    /// Cancels a running reload but leaves HasShot and inActiveTimer.readyForAction as they are, so
    /// the gun stays spent. StopAllCoroutines stops every coroutine on this component.
    /// </summary>
    public void StopReloading()
    {
        Debug.Log("StopReloading");
        ReloadProgress = 0;
        inActiveTimer.ignoreTimer = false;
        StopAllCoroutines();
        isReloading = false;
        ReloadText.enabled = false;
    }

    void SetReloadingToFalse()
    {
        isReloading = false;
    }


    /// <summary>
    /// The bullet is rotated by the negated degree and pushed along its local up: 90 gives -90
    /// about z, so up points along +x.
    /// </summary>
    void CreateBullet(Vector3 Pos, int _damage, float _speed, float _degree)
    {
        Rigidbody2D BulletInstance = Instantiate(projectile, Pos, Quaternion.Euler(new Vector3(0, 0, _degree * -1))) as Rigidbody2D;
        BulletInstance.AddForce(BulletInstance.transform.up * _speed, ForceMode2D.Impulse);
    }

    void GetAngleForRotationGraphic(Transform _From, Transform _To)
    {
        Vector3 dir = _From.position - _To.position;

        angleForRotationGraphic = Vector3.Angle(transform.right*-1, dir);
    }
    /// <summary>
    /// Signed version: the angle to the character's right is negated when From is above To, so dir
    /// (1,1) gives -45.
    /// </summary>
    void GetShootDir(Transform _From, Transform _To)
    {
        Vector3 dir = _From.position - _To.position;

        angle = Vector3.Angle(transform.right, dir);
        if (dir.y > 0)
        {
            angle *= -1;
        }
    }

    public bool GetIsAiming()
    {
        return isAiming;
    }
    public bool GetReadyForAction()
    {
        return readyForAction;
    }
}
