/*
 * Plain single-shot weapon. Start looks up the sibling standardWeaponBehaviour and chooses fire
 * rate, speed and bullet type from its weaponType. Each physics step while the weapon is active
 * counts the timer down, and on zero it takes one pooled bullet, sets its type, side and colour,
 * and pushes it the way the weapon faces.
 */
using UnityEngine;

public class standardbulletweapon : MonoBehaviour {

    standardWeaponBehaviour weaponBehaviour;
    private float bulletFrequency;
    private float bulletTimer;
    public float speed;

    private int bulletType;

	// Use this for initialization
	void Start () {
        weaponBehaviour = gameObject.GetComponent<standardWeaponBehaviour>();
        switch (weaponBehaviour.weaponType) {

            // Type 1: first shot after 10 steps, then every 10, at force 100.
            case (1):
                bulletFrequency = 10;
                bulletTimer = 10;
                speed = 100;
                bulletType = 0;
                break;
            case (2):
                // Type 2 fires every 100 steps but first after 10. Its speed keeps any nonzero
                // inspector value and falls back to 50.
                bulletFrequency = 100;
                bulletTimer = 10;
                if (speed == 0)
                {
                    speed = 50;
                }
                bulletType = 0;
                break;

            case (6):
                bulletFrequency = 30;
                bulletTimer = 30;
                speed = 80;
                bulletType = 6;
                break;
            // Any other type leaves frequency and timer at 0, so the timer ends at 0 after each
            // shot and the weapon fires on every active step.
            default:
                break;
        }
        
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    void FixedUpdate() {

        if (weaponBehaviour.weaponActive)
        {
            FireBullet();
        }


    }

    void FireBullet() {
        bulletTimer--;
        if (bulletTimer < 1)
        {
            if (weaponBehaviour.weaponHolder == null)
            {
                // Returning before the reset leaves the timer below 1, so the shot goes out on the
                // first step a holder exists.
                return;
            }

            Vector3 aimLocation = new Vector3(weaponBehaviour.weaponHolder.transform.position.x, weaponBehaviour.weaponHolder.transform.position.y);
            // Only friendly shots get the sprite-width offset. Enemy shots start at the holder's
            // centre.
            if (weaponBehaviour.friendly) {
                aimLocation = new Vector3(weaponBehaviour.weaponHolder.transform.position.x + weaponBehaviour.weaponHolder.transform.GetChild(0).GetComponent<SpriteRenderer>().bounds.size.x * weaponBehaviour.bulletStartingPos(), weaponBehaviour.weaponHolder.transform.position.y, transform.position.z);
            }

                GameObject b = weaponBehaviour.bulletpool.getActiveBulletAtLocation(aimLocation, 1);
            b.GetComponent<bulletbehaviour>().type = bulletType; 
            b.GetComponent<bulletbehaviour>().friendly = weaponBehaviour.friendly;
           
            b.GetComponent<Rigidbody2D>().AddForce(weaponBehaviour.bulletDirection(b.transform) * speed);
            b.GetComponent<SpriteRenderer>().color = weaponBehaviour.bulletColor();
            GetComponent<AudioSource>().Play();
            bulletTimer = bulletFrequency;
        }
    }

    
}
