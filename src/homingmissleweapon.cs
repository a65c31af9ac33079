/*
 * Launches pairs of type 3 homing missiles while standardWeaponBehaviour reports the weapon
 * active, counting physics steps between volleys.
 */
using UnityEngine;

public class homingmissleweapon : MonoBehaviour {
    standardWeaponBehaviour weaponBehaviour;
    public float bulletFrequency;
    float bulletTimer;
    public float speed;
    int bulletType;
	// Use this for initialization
	void Start () {
        weaponBehaviour = gameObject.GetComponent<standardWeaponBehaviour>();
        // Zero counts as unset for both fields, giving 30 steps between volleys and a speed of 50.
        // The first volley waits 10 steps.
        if (bulletFrequency == 0){bulletFrequency = 30;}
        bulletTimer = 10;
        if(speed == 0){speed = 50;}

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
            // Friendly volleys fly at -20 and 20 degrees. Enemy volleys overwrite the angle with
            // 180 + 40 * i, giving 180 and 220, so the += 40 below has no effect for them.
            float currentAngle = -20;
            for (int i = 0; i < 2; i++)
            {
                Vector3 bulletPos = new Vector3(weaponBehaviour.weaponHolder.transform.position.x, weaponBehaviour.weaponHolder.transform.position.y);
                if (weaponBehaviour.friendly)
                {
                    bulletPos = new Vector3(weaponBehaviour.weaponHolder.transform.position.x + (weaponBehaviour.weaponHolder.transform.GetChild(0).GetComponent<SpriteRenderer>().bounds.size.x * weaponBehaviour.bulletStartingPos()), weaponBehaviour.weaponHolder.transform.position.y, transform.position.z);
                }
                else
                {
                    currentAngle = 180 + 40 * i;

                }
                

                GameObject bullet = weaponBehaviour.bulletpool.getActiveBulletAtLocation(bulletPos, 3);
                bullet.transform.Rotate(bullet.transform.rotation.x, bullet.transform.rotation.y, currentAngle);
                currentAngle += 40;
                bullet.GetComponent<SpriteRenderer>().color = weaponBehaviour.bulletColor();
                bullet.GetComponent<bulletbehaviour>().friendly = weaponBehaviour.friendly;
                // Force goes straight along the rotated right axis rather than through
                // bulletDirection.
                bullet.GetComponent<Rigidbody2D>().AddForce( (bullet.transform.right * speed));

            }
            GetComponent<AudioSource>().Play();
            bulletTimer = bulletFrequency;
        }
    }
}
