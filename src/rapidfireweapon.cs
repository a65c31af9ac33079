/*
 * Fires one bullet on each cycle of bulletFrequency physics steps while the sibling
 * standardWeaponBehaviour is active. Each bullet comes from the shared pool and is lifted or
 * lowered by a random small amount. Facing, colour and friendliness come from that behaviour.
 */
using UnityEngine;

public class rapidfireweapon : MonoBehaviour {
    private standardWeaponBehaviour weaponBehaviour;

    public float bulletFrequency;
    public float bulletTimer;
    public float speed;

    private int scatterCount;
    private float height;

    // Use this for initialization
    void Start()
    {
        // The sibling component must be on the same object. Start overwrites any inspector values
        // for frequency, timer and speed.
        weaponBehaviour = gameObject.GetComponent<standardWeaponBehaviour>();
        bulletFrequency = 2;
        bulletTimer = 2;
        scatterCount = 1;
        speed = 100;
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
        // With bulletFrequency 2 the timer goes 2, 1, 0, so a shot leaves on every second fixed
        // step.
        bulletTimer--;
        if (bulletTimer < 1)
        {
            // The integer overload excludes the upper bound, so each of the five cases 0 to 4 can
            // be chosen and height is always set.
            scatterCount = Random.Range(0, 5);

            switch (scatterCount)
            {

                case (0):
                    height = 0.2f;
                    break;
                case (1):
                    height = 0.3f;
                    break;
                case (2):
                    height = -0.2f;
                    break;
                case (3):
                    height = -0.3f;
                    break;
                case (4):
                    height = 0;
                    break;
            }
            Vector3 aimLocation = new Vector3(weaponBehaviour.weaponHolder.transform.position.x, weaponBehaviour.weaponHolder.transform.position.y + height);
            // With a child sprite present, the spawn x is shifted by the sprite's width times
            // bulletStartingPos: +1.1 widths for friendly, -0.1 for enemy.
            if (weaponBehaviour.weaponHolder.transform.childCount > 0)
            {
                aimLocation = new Vector3(weaponBehaviour.weaponHolder.transform.position.x + weaponBehaviour.weaponHolder.transform.GetChild(0).GetComponent<SpriteRenderer>().bounds.size.x * weaponBehaviour.bulletStartingPos(), weaponBehaviour.weaponHolder.transform.position.y + height, transform.position.z);
            }

            GameObject b = weaponBehaviour.bulletpool.getActiveBulletAtLocation(aimLocation, 1);
            b.GetComponent<bulletbehaviour>().friendly = weaponBehaviour.friendly;
            b.GetComponent<Rigidbody2D>().AddForce(weaponBehaviour.bulletDirection(b.transform) * speed);
            b.GetComponent<SpriteRenderer>().color = weaponBehaviour.bulletColor();
            bulletTimer = bulletFrequency;
            GetComponent<AudioSource>().Play();
        }
    }
}
