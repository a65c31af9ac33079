/*
 * Fires one type 7 pooled bullet on each cycle of 3 physics steps while the sibling
 * standardWeaponBehaviour is active. The bullet's zigzagbullet gets a start direction that
 * alternates between shots, so each shot begins its zigzag the opposite way to the last. No force
 * is applied here: the zigzag script moves the bullet.
 */
using UnityEngine;

public class zigzagbulletweapon : MonoBehaviour {

    standardWeaponBehaviour weaponBehaviour;
    private float bulletFrequency;
    private float bulletTimer;

    bool goingUp;
	// Use this for initialization
	void Start () {
        weaponBehaviour = gameObject.GetComponent<standardWeaponBehaviour>();
        bulletFrequency = 3;
        bulletTimer = 3;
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
        bulletTimer--;
        if (bulletTimer < 1)
        {

            if (weaponBehaviour.weaponHolder == null)
            {
                // Returning before the reset keeps the shot pending until the holder exists.
                return;
            }

            Vector3 aimLocation = new Vector3(weaponBehaviour.weaponHolder.transform.position.x, weaponBehaviour.weaponHolder.transform.position.y);
            if (weaponBehaviour.friendly)
            {
                aimLocation = new Vector3(weaponBehaviour.weaponHolder.transform.position.x + weaponBehaviour.weaponHolder.transform.GetChild(0).GetComponent<SpriteRenderer>().bounds.size.x * weaponBehaviour.bulletStartingPos(), weaponBehaviour.weaponHolder.transform.position.y, transform.position.z);
            }
            // The type is requested from the pool and also written onto the bullet's
            // bulletbehaviour.
            GameObject b = weaponBehaviour.bulletpool.getActiveBulletAtLocation(aimLocation, 7);
            b.GetComponent<bulletbehaviour>().type = 7; 
            b.GetComponent<bulletbehaviour>().friendly = weaponBehaviour.friendly;
            b.GetComponent<SpriteRenderer>().color = weaponBehaviour.bulletColor();


            //initiate dodging stuff
            zigzagbullet zizagscript = b.GetComponent<zigzagbullet>();

            zizagscript.goingUp = goingUp;
            // Pooled bullets may still hold 0.5 from their last use, so the short first leg is set
            // again.
            zizagscript.waitTime = 0.25f;
           

            // Flipped after the bullet takes the current value, so the next shot starts the other
            // way.
            if (goingUp)
            {
                goingUp = false;
            }
            else
            {
                goingUp = true;
            }
            // Started only after goingUp and waitTime are set, because the first leg reads them
            // straight away.
            zizagscript.startZigZagging();


            GetComponent<AudioSource>().Play();
            bulletTimer = bulletFrequency;
        }
    }

   
}
