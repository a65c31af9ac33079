/*
 * A bullet that is also a turret: on every physics step it counts down, and each 20 steps it fires
 * a fan of five pooled bullets from its own position. Each bullet copies this one's colour and
 * friendly flag, and the firing does not depend on any active flag. explode works like the
 * missile's: a tinted particle burst, damage and falloff push on enemy rigidbodies within radius
 * 2, a camera shake and the player's explosion sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class starshooterbullet : MonoBehaviour {
    public GameObject explosionObject;

    float bulletFrequency;
    float bulletTimer;
    float speed;

    bulletpooler thePooler;

    private float radius = 2F;
    private float power = 200F;
    // Use this for initialization
    void Start () {
        bulletFrequency = 20;
        // Starting at 0 makes the first fan go out on the very first physics step.
        bulletTimer = 0;
        speed = 100;
        // The pool comes from this object's own bulletbehaviour, which must hold it by the time
        // Start runs.
        thePooler = GetComponent<bulletbehaviour>().bulletpool;
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    void FixedUpdate()
    {
        FireBullet();
    }

    void FireBullet(){
        bulletTimer--;
        if (bulletTimer < 1)
        {
            // The angles run -90, -54, -18, 18, 54 in steps of 36, so the fan spans 144 degrees.
            float rotationAngle = -90;
            for (int i = 0; i< 5; i++) {
                Vector3 aimLocation = new Vector3(transform.position.x, transform.position.y);

                GameObject b = thePooler.getActiveBulletAtLocation(aimLocation, 1);
                b.transform.Rotate(b.transform.rotation.x, b.transform.rotation.y, rotationAngle);
                rotationAngle += 36;
                b.GetComponent<SpriteRenderer>().color = GetComponent<SpriteRenderer>().color;
                b.GetComponent<bulletbehaviour>().friendly = GetComponent<bulletbehaviour>().friendly;
                // Force is applied along each bullet's own right vector after its rotation, so
                // each one flies along its fan angle.
                b.GetComponent<Rigidbody2D>().AddForce(b.transform.right * speed);
            }
            GetComponent<AudioSource>().Play();
            bulletTimer = bulletFrequency;
        }
    }


    public void explode()
    {

        GameObject thePlayer = GameObject.FindWithTag("player");

        GameObject explosion = (GameObject)Instantiate(explosionObject, transform.position, Quaternion.identity);
        explosion.GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingLayerName = "ships";
        explosion.GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingOrder = 3;
        explosion.GetComponent<ParticleSystem>().startColor = GetComponent<SpriteRenderer>().color;


        //make the explosion affect things
        Vector3 explosionPos = transform.position;
        // Every enemy-tagged Rigidbody2D collider in the circle loses one life. Its push is power
        // times 1 minus distance over radius, so at 1 unit it gets 100.
        Collider2D[] colliders = Physics2D.OverlapCircleAll(explosionPos, radius);
        foreach (Collider2D hit in colliders)
        {
            if (hit && hit.GetComponent<Rigidbody2D>() && hit.gameObject.tag == "enemy")
            {
                Vector3 dir = hit.transform.position - explosionPos;
                hit.gameObject.GetComponent<enemy>().life--;
                float wearoff = 1 - (dir.magnitude / radius);
                hit.GetComponent<Rigidbody2D>().AddForce(dir.normalized * power * wearoff);

            }
        }
        //camera shake

        Camera.main.GetComponent<moveCamera>().DoShake(0.01f);
        //player explosion sound
        thePlayer.GetComponent<playershipbehaviour>().explodeAudio.Play();
    }
}
