/*
 * Drives the rider's aim and attack animations by polling keys every frame: K fires through
 * shootBullet, D or A sets the AimRight and AimLeft animator bools, and S triggers the sword
 * attack. The ground height is recorded once at start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerOnHorse : MonoBehaviour
{
    public bool CanJump;
    public GameObject ShoottingArm;
    public ShootBullet shootBullet;
    public Animator animator;
    bool AimRight;
    bool AimLeft;
    float Y_Ground;
    bool MoveUp;
    string _attackInput;
    string _aimInput;
    // Start is called before the first frame update
    void Start()
    {
        Y_Ground = transform.position.y;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.K))
        {
            shootBullet.ShootBasedOnType();
        }
        // The else-if chain gives D priority over A. S fires the sword trigger only on a frame
        // when neither is held, and with none pressed both aim bools are cleared.
        if (Input.GetKey(KeyCode.D))
        {
            animator.SetBool("AimRight", true);
            animator.SetBool("AimLeft",false);
        }

        else if (Input.GetKey(KeyCode.A))
        {
            animator.SetBool("AimRight", false);
            animator.SetBool("AimLeft", true);
        }
        else if(Input.GetKeyDown(KeyCode.S))
        {
            animator.SetTrigger("SwordAttack");
        }
        else
        {
            animator.SetBool("AimRight", false);
            animator.SetBool("AimLeft", false);
        }
    }

    IEnumerator JumpWithHorse()
    {
        
        yield return new WaitForSeconds(1f);
    }
}
