/*
 * Makes an enemy fire a volley every maxShootCooldown seconds, aimed by its EnemyMovementScript
 * state. Start picks one projectile prefab from projectileArsenal at random and finds the
 * ScreenShaker by tag. Each Fire spawns numberOfBullets copies, with an optional light sprite at
 * the muzzle. Each copy is rotated 180 degrees about z on the negative x side, pushed along angle
 * plus a random signed spread and along x by movementBaseForce, and has its AudioSource turned
 * off. The screen shakes once per volley.
 */
using UnityEngine;

public class MiniSoldierWeapon : MonoBehaviour
{
    public Rigidbody[] projectileArsenal;
    public Rigidbody projectile;
    public Transform bulletSpawn;
    public GameObject bulletSpawnLightSprite;


    public float projectileForce = 250f;
    public float hitForceSelf = 250f;

    public float screenShakeTime = 1f;
    public float screenShakeAmount = 0.2f;

    public float angle;
    public float minSpreadAngle;
    public float maxSpreadAngle = 6;
    public float movementBaseForce = 200f;
    public float shootCooldown;

    public int numberOfBullets = 1;

    public float maxShootCooldown = 0.2f;

    ScreenShaker screenShakerObj;
    EnemyMovementScript moveScript;

    // Use this for initialization
    void Start()
    {
        // Chosen once, so every shot of this instance uses the same prefab.
        projectile = projectileArsenal[Random.Range(0, projectileArsenal.Length)];

        screenShakerObj = GameObject.FindWithTag("ScreenShaker").GetComponent<ScreenShaker>();

        moveScript = GetComponent<EnemyMovementScript>();


    }

    // Update is called once per frame
    void Update()
    {
        shootCooldown -= Time.deltaTime;

        // With shootCooldown left at 0, the first frame already fires.
        if (shootCooldown < 0)
        {
            Fire();
            shootCooldown = maxShootCooldown;
        }


    }

    public void Fire()
    {

        Vector3 _tempDirection = new Vector3(0, 0, 0);

        bool moveBack = true;

        // The Right state sets moveBack, which sends shots toward negative x. Every other state
        // shoots toward positive x.
        if (moveScript.currentMoveDirection == EnemyMovementScript.MoveState.Right)
        {
            moveBack = true;
        }
        else
        {
            moveBack = false;
        }

        Quaternion _tempQ = Quaternion.Euler(new Vector3(_tempDirection.x, _tempDirection.y, _tempDirection.z));

        if (moveBack == true)
        {
            _tempQ = Quaternion.Euler(new Vector3(_tempDirection.x, _tempDirection.y, _tempDirection.z + 180));
        }


        for (int i = 0; i < numberOfBullets; i++)
        {

            Rigidbody _tempBullet = Instantiate(projectile, bulletSpawn.transform.position, _tempQ);

            if (bulletSpawnLightSprite)
            {
                Instantiate(bulletSpawnLightSprite, bulletSpawn.position, Quaternion.identity);
            }

            // The magnitude is drawn between min and max and then given a random sign, so a 4
            // becomes -4 about half the time and shots fan out on both sides of angle.
            float _tempSpreadAngle = Random.Range(minSpreadAngle, maxSpreadAngle);

            if (Random.Range(-1f, 1f) < 0)
            {
                _tempSpreadAngle *= -1;
            }

            Vector3 _tempShootDirection;

            if (!moveBack)
            {
                _tempShootDirection = Quaternion.Euler(0, 0, angle + _tempSpreadAngle) * new Vector3(1, 0, 0);
            }
            else
            {
                // Angle is negated here so a positive angle still tilts shots upward: rotating
                // (-1,0,0) by -angle about z gives (-cos angle, sin angle).
                _tempShootDirection = Quaternion.Euler(0, 0, -angle + _tempSpreadAngle) * new Vector3(-1, 0, 0);
            }

            _tempBullet.AddForce(_tempShootDirection * projectileForce);

            if (moveBack)
            {
                // Added on top of the aimed force, so a bullet gets an extra push of
                // movementBaseForce along x on its firing side.
                _tempBullet.AddForce(new Vector3(-movementBaseForce, 0f, 0));
            }

            if (!moveBack)
            {
                _tempBullet.AddForce(new Vector3(movementBaseForce, 0f, 0));
            }

            if (_tempBullet.GetComponent<AudioSource>())
            {
                _tempBullet.GetComponent<AudioSource>().enabled = false;
            }

        }


        screenShakerObj.ShakeScreen(screenShakeTime, screenShakeAmount);


    }
}
