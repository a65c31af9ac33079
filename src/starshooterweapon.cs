/*
 * Fires one type 8 pooled bullet at force 250 on each cycle of bulletFrequency physics steps while
 * the sibling standardWeaponBehaviour is active. Colour, facing and spawn offset come from that
 * behaviour.
 */
using UnityEngine;

public class starshooterweapon : MonoBehaviour {
    standardWeaponBehaviour weaponBehaviour;
    public float bulletFrequency;
    float bulletTimer;
    float speed;

    bool goingUp;
    // Use this for initialization
    void Start()
    {
        weaponBehaviour = gameObject.GetComponent<standardWeaponBehaviour>();
        // Whatever the inspector sets, bulletFrequency ends Start at 50, because the assignment
        // below runs unconditionally.
        if (bulletFrequency == 0)
        {
            bulletFrequency = 30;
        }
        bulletFrequency = 50;
        // A timer of 0 makes the first shot leave on the first active physics step.
        bulletTimer = 0;
        speed = 250;
    }

    // Update is called once per frame
    void Update()
    {

    }

    void FixedUpdate()
    {
        if (weaponBehaviour.weaponActive) {
            FireBullet();
        }
        


    }

    void FireBullet()
    {
        bulletTimer--;
        if (bulletTimer < 1)
        {
            if (weaponBehaviour.weaponHolder == null)
            {
                // Leaving without resetting the timer keeps the shot pending until a holder
                // exists.
                return;
            }

            Vector3 aimLocation = new Vector3(weaponBehaviour.weaponHolder.transform.position.x, weaponBehaviour.weaponHolder.transform.position.y);
            if (weaponBehaviour.friendly)
            {
                aimLocation = new Vector3(weaponBehaviour.weaponHolder.transform.position.x + weaponBehaviour.weaponHolder.transform.GetChild(0).GetComponent<SpriteRenderer>().bounds.size.x * weaponBehaviour.bulletStartingPos(), weaponBehaviour.weaponHolder.transform.position.y, transform.position.z);
            }

            // The type is requested from the pool and also written onto the bullet's
            // bulletbehaviour.
            GameObject b = weaponBehaviour.bulletpool.getActiveBulletAtLocation(aimLocation, 8);
            b.GetComponent<bulletbehaviour>().type = 8;
            b.GetComponent<bulletbehaviour>().friendly = weaponBehaviour.friendly;
            b.GetComponent<SpriteRenderer>().color = weaponBehaviour.bulletColor();
            b.GetComponent<Rigidbody2D>().AddForce(weaponBehaviour.bulletDirection(b.transform)*speed);
            GetComponent<AudioSource>().Play();
            bulletTimer = bulletFrequency;
        }
    }
}
