/*
 * Fires fans of four spinning type 2 bullets on a timed loop rather than on every physics step.
 * Start fills in defaults for zero Inspector values and starts the fireCycle coroutine. That
 * coroutine waits, fires if standardWeaponBehaviour reports the weapon active, waits again, and
 * restarts itself only while the weapon is still active.
 */
using UnityEngine;
using System.Collections;

public class bigbulletSpray : MonoBehaviour {
    standardWeaponBehaviour weaponBehaviour;
    public float bulletFrequency;
    float bulletTimer;
    public float speed;
    int bulletType;
    public float startingSprayRotation;
    public bool manualControl;
    public float fireRate;

	// Use this for initialization
	void Start () {
        // Zero counts as unset, so a starting angle of exactly 0 can't be chosen; it becomes -30.
        if(startingSprayRotation == 0){
            startingSprayRotation = -30;
        }
        weaponBehaviour = gameObject.GetComponent<standardWeaponBehaviour>();
        if (speed == 0 ) { speed = 400; }
        bulletTimer = 0;
        if (bulletFrequency == 0) { bulletFrequency = 22; }
        if (fireRate == 0) { fireRate = .09f; }
        StartCoroutine(fireCycle());
    }
	
	// Update is called once per frame
	void Update () {
        
	}

    IEnumerator fireCycle()
    {
        
        // Each cycle waits 0.5 s and then fireRate, so with the default .09 volleys come about
        // 0.59 s apart.
        yield return new WaitForSeconds(0.5f);


        if (weaponBehaviour.weaponActive)
        {
            FireBullet();
        }

        yield return new WaitForSeconds(fireRate);

        // Once the weapon is found inactive here, the chain ends, and nothing in this class starts
        // it again.
        if (weaponBehaviour.weaponActive)
        {
            StartCoroutine(fireCycle());
        }
    }

    void FixedUpdate()
    {
        
    }

    void FireBullet()
    {

        bulletTimer -= 1;

        float currentAngle = startingSprayRotation;
        // currentAngle steps by 20, so the default fan is -30, -10, 10 and 30 degrees. Each bullet
        // is rotated before bulletDirection reads its transform.
        for (int i = 0; i < 4; i++)
        {
           
            Vector3 bulletPos = new Vector3(weaponBehaviour.weaponHolder.transform.position.x, weaponBehaviour.weaponHolder.transform.position.y);
            // Only friendly weapons get the muzzle offset. It reads the holder's first child's
            // sprite, so that child must exist.
            if (weaponBehaviour.friendly)
            {
                bulletPos = new Vector3(weaponBehaviour.weaponHolder.transform.position.x + (weaponBehaviour.weaponHolder.transform.GetChild(0).GetComponent<SpriteRenderer>().bounds.size.x * weaponBehaviour.bulletStartingPos()), weaponBehaviour.weaponHolder.transform.position.y, transform.position.z);
            }

            GameObject bullet = weaponBehaviour.bulletpool.getActiveBulletAtLocation(bulletPos,2);
            bullet.transform.Rotate(bullet.transform.rotation.x, bullet.transform.rotation.y, currentAngle);
            currentAngle += 20;
            bullet.GetComponent<SpriteRenderer>().color = weaponBehaviour.bulletColor();
            bullet.GetComponent<bulletbehaviour>().friendly = weaponBehaviour.friendly;
            bullet.GetComponent<Rigidbody2D>().AddForce( weaponBehaviour.bulletDirection(bullet.transform) * speed);
            bullet.GetComponent<Rigidbody2D>().AddTorque(200);

        }

        bulletTimer = bulletFrequency;
        
    }
}
