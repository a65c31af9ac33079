/*
 * Fires a five-bullet barrage while the standardWeaponBehaviour on the same object reports the
 * weapon active. FixedUpdate runs a step counter, and each time it runs out, FireBullet takes type
 * 9 bullets from the shared pool, stacks them vertically around the holder and launches them at a
 * spread of speeds. One sound plays for the whole volley.
 */
using UnityEngine;

public class barrageweapon : MonoBehaviour {
    standardWeaponBehaviour weaponBehaviour;
    public float bulletFrequency;
    public float bulletTimer;
    public float speed;
    int scatterCount;
    float height;

	// Use this for initialization
	void Start () {
        weaponBehaviour = gameObject.GetComponent<standardWeaponBehaviour>();
        // A zero from the Inspector counts as unset and becomes 30, so a volley follows every 30
        // physics steps.
        if (bulletFrequency == 0) { bulletFrequency = 30; }
        bulletTimer = 0;
        scatterCount = 1;
        speed = 100;
    }

    // Update is called once per frame
    void Update () {
	    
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

        // The timer counts physics steps, not seconds. It starts at 0, so the first active step
        // fires at once (0 - 1 = -1).
        bulletTimer -= 1;
        if (bulletTimer < 1)
        {
            for (int i = 0; i < 5; i++)
            {
                scatterCount = UnityEngine.Random.Range(0, 5);
                // Offsets run .6, .3, 0, -.3 and -.6, with speeds 90, 100, 110, 100 and 90, so the
                // middle bullet outruns the outer ones and the volley spreads into an arrow.
                switch (i)
                {
                    case 0:
                        height = .6f;
                        speed = 90;
                        break;
                    case 1:
                        height = .3f;
                        speed = 100;
                        break;
                    case 2:
                        height = 0;
                        speed = 110;
                        break;
                    case 3:
                        height = -.3f;
                        speed = 100;
                        break;
                    case 4:
                        height = -.6f;
                        speed = 90;
                        break;
                }
                Vector3 bulletPos = new Vector3(weaponBehaviour.weaponHolder.transform.position.x, weaponBehaviour.weaponHolder.transform.position.y + height);
                // If the holder has a first child, the muzzle moves along x by that child's sprite
                // width times bulletStartingPos(). Otherwise the holder's own position is used.
                if (weaponBehaviour.weaponHolder.transform.childCount > 0)
                {
                    bulletPos = new Vector3(weaponBehaviour.weaponHolder.transform.position.x + (weaponBehaviour.weaponHolder.transform.GetChild(0).GetComponent<SpriteRenderer>().bounds.size.x * weaponBehaviour.bulletStartingPos()), weaponBehaviour.weaponHolder.transform.position.y + height, transform.position.z);
                }

                GameObject bullet = weaponBehaviour.bulletpool.getActiveBulletAtLocation(bulletPos, 9);
                
                bullet.GetComponent<bulletbehaviour>().friendly = weaponBehaviour.friendly;
                bullet.GetComponent<Rigidbody2D>().AddForce (weaponBehaviour.bulletDirection(bullet.transform) * speed);
                bullet.GetComponent<SpriteRenderer>().color = weaponBehaviour.bulletColor();
                bulletTimer = bulletFrequency;

            }
            GetComponent<AudioSource>().Play();
        }
    }
}
