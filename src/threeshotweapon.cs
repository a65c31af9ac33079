/*
 * Spread weapon: while the sibling standardWeaponBehaviour is active, each cycle of
 * bulletFrequency physics steps it fires three pooled bullets from one spawn point. They are
 * fanned at -20, 0 and +20 degrees. Start chooses the rate and speed from weaponType.
 */
using UnityEngine;

public class threeshotweapon : MonoBehaviour {
    standardWeaponBehaviour weaponBehaviour;
    public float bulletFrequency;
    float bulletTimer;
    public float speed;

    int bulletType;

    // Use this for initialization
    void Start()
    {
        weaponBehaviour = gameObject.GetComponent<standardWeaponBehaviour>();
        switch (weaponBehaviour.weaponType)
        {
            case (4):
                // Type 4: first volley after 10 steps, then every 10, at force 100.
                bulletFrequency = 10;
                bulletTimer = 10;
                speed = 100;
                break;
            case (5):
                // Type 5 keeps nonzero inspector values for frequency and speed, falling back to
                // 100 and 50. Its timer of 0 fires a volley at once.
                if (bulletFrequency == 0) {
                    bulletFrequency = 100;
                }
                
                bulletTimer = 0;
                if (speed == 0)
                {
                    speed = 50;
                }
                break;
            default:
                // Any other weaponType uses the same settings as type 4.
                bulletFrequency = 10;
                bulletTimer = 10;
                speed = 100;
                break;

        }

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
        bulletTimer--;
        if (bulletTimer < 1)
        {
            float rotationAngle = -20;
            for (int i = 0; i < 3; i++)
            {
                // The spawn point is worked out again for each bullet, so all three of a volley
                // start at the same place.
                Vector3 aimLocation = new Vector3(weaponBehaviour.weaponHolder.transform.position.x, weaponBehaviour.weaponHolder.transform.position.y);
                if (weaponBehaviour.friendly)
                {
                    aimLocation = new Vector3(weaponBehaviour.weaponHolder.transform.position.x + weaponBehaviour.weaponHolder.transform.GetChild(0).GetComponent<SpriteRenderer>().bounds.size.x * weaponBehaviour.bulletStartingPos(), weaponBehaviour.weaponHolder.transform.position.y, transform.position.z);
                }

                GameObject b = weaponBehaviour.bulletpool.getActiveBulletAtLocation(aimLocation, 1);
                b.transform.Rotate(b.transform.rotation.x, b.transform.rotation.y, rotationAngle);
                rotationAngle += 20;
                b.GetComponent<SpriteRenderer>().color = weaponBehaviour.bulletColor();
                b.GetComponent<bulletbehaviour>().friendly = weaponBehaviour.friendly;
                // For enemy weapons bulletDirection is -right, so the fan is mirrored to the left.
                b.GetComponent<Rigidbody2D>().AddForce(weaponBehaviour.bulletDirection(b.transform) * speed);
            }
            GetComponent<AudioSource>().Play();
            bulletTimer = bulletFrequency;
        }
    }
}
