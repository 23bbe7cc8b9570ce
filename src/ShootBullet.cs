/*
 * Spawns projectile rigidbodies with an impulse and plays the effects of a shot: particles, smoke
 * and fire bodies, a flash animation and a sound. Shoot plays the effects, then fires the pattern
 * of the gun that guntype picks from guns. It spends one of bulletManager.normalBullets unless
 * InfiniteAmmo is set. The ShootToDirection overloads let other scripts fire projectileType0 from
 * any position. Every bullet is made by CreateBullet or CreateBulletDirection, and with
 * FollowBullet set, CreateBullet hands each bullet to the GameProgress found in Start.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using UnityStandardAssets._2D;

public class ShootBullet : MonoBehaviour {

    
          

    public bool FollowBullet;
    private GameProgress gameProgress;
    public bool dontDisplayMusket;

    /// <summary>
    /// Index into guns that selects the sprite, firing pattern, speed, projectile and reload time.
    /// It must lie within the array.
    /// </summary>
    public int guntype;
   
    public Rigidbody2D SmokeElement;
    public Rigidbody2D FireElement;
    public bool InfiniteAmmo;
    public BulletManager bulletManager;
    public ParticleSystem particelSmoke;
    
    
    public Transform Bulletspawn;
    public Transform BulletspawnDown;
    public Transform BulletspawnUp;
    
    
    [SerializeField]
    public Gun[] guns;

    public AudioClip gunShotSound;
    public AudioSource audioSource;
    public SimpleAnimation GunFire;
    private SpriteRenderer spriteRenderer;

    //ReadyMade Bullets
    public Rigidbody2D projectileType0;
    

   

    
    // Start is called before the first frame update
    void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();

        if(!dontDisplayMusket){
            if (guns[guntype].ImageOfGun != null)
            {
                spriteRenderer.sprite = guns[guntype].ImageOfGun;
            }
        }

        if(FollowBullet){
            gameProgress = FindObjectOfType<GameProgress>();
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Shoot()
    {
        if(particelSmoke != null){
        particelSmoke.Play();
        }

        // Five smoke bodies are scattered around the gun, each at a random point within one unit
        // of its position.
        for (int i = 0; i < 5; i++)
        {
            if (SmokeElement != null)
            {
                Instantiate(SmokeElement, transform.position + (Vector3)Random.insideUnitCircle, Quaternion.identity);
            }  
        }
            if (FireElement != null)
            {
                Instantiate(FireElement, Bulletspawn.position, Quaternion.identity);
            }

        if(audioSource != null && gunShotSound != null){

            audioSource.PlayOneShot(gunShotSound);
        }

        if (GunFire != null)
        {
            // The flash sits two units ahead of the spawn point along its right axis and takes the
            // gun's rotation.
            GunFire.transform.position = Bulletspawn.position + (Bulletspawn.transform.right * 2f);
            GunFire.transform.rotation = transform.rotation;
            GunFire.PlayAnimation(false, 0);
        }

        // The effects above play even when no ammo is left. Without InfiniteAmmo, a shot spends
        // one bullet only after it has been fired.
        if(InfiniteAmmo){
            ShootBasedOnType();
        }
        else{
            if(bulletManager.normalBullets > 0){
                ShootBasedOnType();
                bulletManager.normalBullets--;
            }
        }
    }

    public int GetReloadTime(){
        return guns[guntype].reloadTime;
    }

    //Shooting
    public void ShootBasedOnType(){
       
            // Line takes precedence over spray, and a gun with neither flag fires a single bullet.
            if(guns[guntype].line){
                //Lineshoot
                for(int i = 0; i < guns[guntype].lineElements; i++){
                    // Line bullets are spaced one unit apart along the gun's right axis. For
                    // example, lineElements 3 places them at offsets 0, 1 and 2.
                    CreateBullet(Bulletspawn.position + (transform.right * i),1,guns[guntype].bulletSpeed,0,guns[guntype].ProjectileOfGun);
                    }
            }
            else if(guns[guntype].spray){
                //Shot
                
                
                CreateBullet(Bulletspawn.position,1,guns[guntype].bulletSpeed,0,guns[guntype].ProjectileOfGun);
                CreateBullet(Bulletspawn.position,1,guns[guntype].bulletSpeed,20,guns[guntype].ProjectileOfGun);
                CreateBullet(Bulletspawn.position,1,guns[guntype].bulletSpeed,-20,guns[guntype].ProjectileOfGun);
            }
            else{
                //singleshot
                CreateBullet(Bulletspawn.position,1,guns[guntype].bulletSpeed,0,guns[guntype].ProjectileOfGun);
            }
           
    }


    //ShootFromOtherPlace
    public void ShootToDirection(Vector3 _Pos, Vector3 _direction, float _bulletSpeed){
      
            // Fires projectileType0 whatever guntype is and spends no ammo. It plays only the
            // particles and the sound, not the smoke bodies, fire or flash.
            CreateBulletDirection (_Pos,1,_bulletSpeed, _direction, projectileType0);
        
        if(particelSmoke != null){
        particelSmoke.Play();
        }

        if(audioSource != null && gunShotSound != null){

            audioSource.PlayOneShot(gunShotSound);
        }
    }

    public void ShootToDirection(Vector3 _Pos, float _degree, float _bulletSpeed){
      
            CreateBullet (_Pos,1,_bulletSpeed, _degree, projectileType0);
        
        if(particelSmoke != null){
        particelSmoke.Play();
        }

        if(audioSource != null && gunShotSound != null){

            audioSource.PlayOneShot(gunShotSound);
        }
    }

    //CreateBullets
    public void CreateBullet(Vector3 Pos, int _damage, float _speed, float _degree, Rigidbody2D _projectile)
    {
        

        Rigidbody2D bullet;
        bullet = Instantiate(_projectile, Pos , transform.rotation) as Rigidbody2D;
        if(FollowBullet){
            gameProgress.CameraFollowObject(bullet.transform,0.5f);
        }
        // Bullets start with the gun's rotation, so turning about z makes the angle relative to
        // it, and the impulse below follows the turned right axis. For example, 20 tilts the shot
        // 20 degrees counterclockwise, which is how spray makes its side bullets.
        bullet.transform.Rotate(new Vector3(0, 0, _degree));
        
        // An impulse changes the velocity at once by speed divided by the bullet's mass.
        bullet.AddForce(bullet.transform.right * _speed, ForceMode2D.Impulse);
    }

    public void CreateBulletDirection(Vector3 Pos, int _damage, float _speed, Vector3 _direction, Rigidbody2D _projectile)
    {

        

        Rigidbody2D bullet;
        bullet = Instantiate(_projectile, Pos , transform.rotation) as Rigidbody2D;
        
        // The direction is not normalized, so its length scales the launch speed.
        bullet.AddForce(_direction * _speed, ForceMode2D.Impulse);
      
    }


}
