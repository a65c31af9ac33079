/*
 * Fires one spinning cluster bullet, marked type 4, every few physics steps while
 * standardWeaponBehaviour reports the weapon active. The clusterbullet component on that bullet
 * later splits it.
 */
using UnityEngine;

public class clusterbombweapon : MonoBehaviour {
    standardWeaponBehaviour weaponBehaviour;
    public float bulletFrequency;
    float bulletTimer;
    float speed;
    int bulletType;

    

	// Use this for initialization
	void Start () {
        weaponBehaviour = gameObject.GetComponent<standardWeaponBehaviour>();
        // Zero counts as unset and becomes 20 steps between shots. The first shot comes after 10
        // steps because the timer starts at 10.
        if (bulletFrequency == 0) { bulletFrequency = 20; }
        bulletTimer = 10;
        speed = 250;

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

        bulletTimer -= 1;
        if (bulletTimer < 1)
        {
            Vector3 bulletPos = new Vector3(weaponBehaviour.weaponHolder.transform.position.x, weaponBehaviour.weaponHolder.transform.position.y);
            if (weaponBehaviour.friendly)
            {
                bulletPos = new Vector3(weaponBehaviour.weaponHolder.transform.position.x + (weaponBehaviour.weaponHolder.transform.GetChild(0).GetComponent<SpriteRenderer>().bounds.size.x * weaponBehaviour.bulletStartingPos()), weaponBehaviour.weaponHolder.transform.position.y, transform.position.z);
            }
           
            GameObject bullet = weaponBehaviour.bulletpool.getActiveBulletAtLocation(bulletPos, 4);
            // Setting type 4 makes a hit call clusterbullet.explode and return the bullet to the
            // pool as type 4.
            bullet.GetComponent<bulletbehaviour>().type = 4;
            bullet.GetComponent<bulletbehaviour>().friendly = weaponBehaviour.friendly;
            
            bullet.GetComponent<Rigidbody2D>().AddForce( weaponBehaviour.bulletDirection(bullet.transform) * speed);
            bullet.GetComponent<Rigidbody2D>().AddTorque(200);
            bullet.GetComponent<SpriteRenderer>().color = weaponBehaviour.bulletColor();
            GetComponent<AudioSource>().Play();
            bulletTimer = bulletFrequency;
        }
    }
}
