/*
 * Throws a fan of four type 5 bullets every ten physics steps while standardWeaponBehaviour
 * reports the weapon active. Each bullet gets a random countdown, read by its custerexplosive
 * component, so the bombs burst at different times.
 */
using UnityEngine;

public class bombSpray : MonoBehaviour {
    standardWeaponBehaviour weaponBehaviour;
    public float bulletFrequency;
    float bulletTimer;
    public float speed;
    int bulletType;


    // Use this for initialization
    void Start()
    {

        weaponBehaviour = gameObject.GetComponent<standardWeaponBehaviour>();
        // These assignments override any Inspector values, fixing frequency, first delay and speed
        // at 10, 10 and 300.
        bulletFrequency = 10;
        bulletTimer = 10;
        speed = 300;

    }

    // Update is called once per frame
    void Update()
    {

    }

    void FixedUpdate()
    {
        if (weaponBehaviour.weaponActive)
        {
            FireBullet();
        }
    }

    void FireBullet()
    {

        bulletTimer -= 1;
        if (bulletTimer < 1)
        {
            // Angles run -40, -20, 0 and 20 degrees, and each is applied before bulletDirection
            // reads the transform.
            float currentAngle = -40;

            for (int i = 0; i < 4; i++ )
            {
                Vector3 bulletPos = new Vector3(weaponBehaviour.weaponHolder.transform.position.x, weaponBehaviour.weaponHolder.transform.position.y);
                if (weaponBehaviour.friendly)
                {
                    bulletPos = new Vector3(weaponBehaviour.weaponHolder.transform.position.x + (weaponBehaviour.weaponHolder.transform.GetChild(0).GetComponent<SpriteRenderer>().bounds.size.x * weaponBehaviour.bulletStartingPos()), weaponBehaviour.weaponHolder.transform.position.y, transform.position.z);
                }

                GameObject bullet = weaponBehaviour.bulletpool.getActiveBulletAtLocation(bulletPos, 5);
                bullet.transform.Rotate(bullet.transform.rotation.x, bullet.transform.rotation.y, currentAngle);
                currentAngle += 20;
                bullet.GetComponent<SpriteRenderer>().color = weaponBehaviour.bulletColor();
                bullet.GetComponent<bulletbehaviour>().friendly = weaponBehaviour.friendly;
                bullet.GetComponent<Rigidbody2D>().AddForce(weaponBehaviour.bulletDirection(bullet.transform) * speed);
                // The integer overload excludes the upper bound, so each bomb waits 15 to 64
                // frames before bursting.
                int bulletExplodeTimer = UnityEngine.Random.Range(15,65);

                bullet.GetComponent<custerexplosive>().countDown = bulletExplodeTimer;
                
            }
            GetComponent<AudioSource>().Play();
            bulletTimer = bulletFrequency;
        }
    }
}
