/*
 * Twin-shot weapon: while the sibling standardWeaponBehaviour is active and its holder exists,
 * each cycle of bulletFrequency physics steps it fires two pooled bullets. They are angled -20 and
 * +20 degrees at force 50, with colour and facing from that behaviour.
 */
using UnityEngine;

public class twoshotweapon : MonoBehaviour {

    standardWeaponBehaviour weaponBehaviour;
    public float bulletFrequency;
    float bulletTimer;
    float speed;

    int bulletType;
    // Use this for initialization
    void Start () {
        weaponBehaviour = gameObject.GetComponent<standardWeaponBehaviour>();
        // A nonzero inspector frequency is kept, otherwise 100 steps. The first volley still comes
        // after 10 steps.
        if (bulletFrequency == 0) {
            bulletFrequency = 100;
        }
        bulletTimer = 10;
        speed = 50;
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    void FixedUpdate()
    {
        // Checking the holder here protects the position lookups in FireBullet, which have no
        // check of their own.
        if (weaponBehaviour.weaponActive && weaponBehaviour.weaponHolder != null)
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
            for (int i = 0; i < 2; i++)
            {
                Vector3 aimLocation = new Vector3(weaponBehaviour.weaponHolder.transform.position.x, weaponBehaviour.weaponHolder.transform.position.y);
                if (weaponBehaviour.friendly)
                {
                    aimLocation = new Vector3(weaponBehaviour.weaponHolder.transform.position.x + weaponBehaviour.weaponHolder.transform.GetChild(0).GetComponent<SpriteRenderer>().bounds.size.x * weaponBehaviour.bulletStartingPos(), weaponBehaviour.weaponHolder.transform.position.y, transform.position.z);
                }

                GameObject b = weaponBehaviour.bulletpool.getActiveBulletAtLocation(aimLocation, 1);
                b.transform.Rotate(b.transform.rotation.x, b.transform.rotation.y, rotationAngle);
                // A step of 40 from -20 gives exactly -20 and +20 for the two bullets.
                rotationAngle += 40;
                b.GetComponent<SpriteRenderer>().color = weaponBehaviour.bulletColor();
                b.GetComponent<bulletbehaviour>().friendly = weaponBehaviour.friendly;
                b.GetComponent<Rigidbody2D>().AddForce(weaponBehaviour.bulletDirection(b.transform) * speed);
            }
            GetComponent<AudioSource>().Play();
            bulletTimer = bulletFrequency;
        }
    }
}
