/*
 * Runs every pooled bullet: it returns the bullet to the shared bulletpooler when it leaves the
 * screen, lets type 6 bullets shed side bullets as they fly, and applies hits on trigger contact.
 * Friendly bullets damage enemies and boss pieces, while the others damage the player and helper
 * ships. On a hit against an enemy or boss piece, customEndBehavouir first runs the bullet's
 * type-specific explode or stop, and then the bullet goes back to the pool under its type.
 */
using UnityEngine;

public class bulletbehaviour : MonoBehaviour {
    public bool friendly;
    public bulletpooler bulletpool;
    /// <summary>
    /// The type both selects the end behaviour below and is the key the pool receives on
    /// deactivation.
    /// </summary>
    public int type;
    public int damage;

    /// <summary>
    /// Counted in frames, so a type 6 bullet sprays every 10 frames.
    /// </summary>
    private float sprayTimer = 10;
    private float sprayFreq = 10;

	// Use this for initialization
	void Start () {
        // Zero counts as unset and becomes 1 point of damage.
        if (damage == 0) {
            damage = 1;
        }

        // The pool is looked up from the object tagged weaponmanager, so that object must exist
        // when a bullet starts.
        GameObject weaponManager = GameObject.FindWithTag("weaponmanager");
        bulletpool = weaponManager.GetComponent<bulletpooler>();
    }

    // Update is called once per frame
    void Update () {
        // The bounds sit 10% outside each viewport edge. Only x is compared for the side points,
        // and only y for the top and bottom points.
        Vector3 screenPos = Camera.main.ViewportToWorldPoint(new Vector3(1.1f, 0f, 0));
        Vector3 screenPosLeft = Camera.main.ViewportToWorldPoint(new Vector3(-0.1f, 0f, 0));

        Vector3 screenPosTop = Camera.main.ViewportToWorldPoint(new Vector3(0f, 1.1f, 0));
        Vector3 screenPosBottom = Camera.main.ViewportToWorldPoint(new Vector3(0f, -0.1f, 0));

        if (transform.position.x > screenPos.x)
        {
            removeFromPlay();
        }
        else if (transform.position.x < screenPosLeft.x)
        {
            removeFromPlay();

        }
        else if (transform.position.y > screenPosTop.y)
        {
            removeFromPlay();

        }
        else if (transform.position.y < screenPosBottom.y)
        {
            removeFromPlay();
        }

        // If the bullet was just removed, removeFromPlay has already turned type 6 into 1, so it
        // doesn't spray in the same frame.
        if (type == 6)
        {
            FireSprayBullet();
        }
       
	}

    void removeFromPlay()
    {
        if (type == 6)
        {
            // A type 6 bullet is handed back to the pool as type 1.
            type = 1;
        }
        bulletpool.deActivateBullet(this.gameObject, type);
    }

    void FireSprayBullet()
    {
        sprayTimer -= 1;
        if (sprayTimer < 1)
        {
            // The two side bullets are rotated by -90 and then 90 degrees and pushed along their
            // own right axis with force 80. They inherit this bullet's colour and side.
            float currentAngle = -90;
            for (int i = 0; i < 2; i++)
            {
                Vector3 bulletPos = new Vector3(transform.position.x, transform.position.y, transform.position.z);
                GameObject bullet = bulletpool.getActiveBulletAtLocation(bulletPos, 1);
                bullet.GetComponent<bulletbehaviour>().type = 1;
                bullet.GetComponent<bulletbehaviour>().friendly = friendly;
                bullet.transform.Rotate(bullet.transform.rotation.x, bullet.transform.rotation.y, currentAngle);
                currentAngle += 180;
                bullet.GetComponent<SpriteRenderer>().color = GetComponent<SpriteRenderer>().color;
                bullet.GetComponent<Rigidbody2D>().AddForce(bullet.transform.right * 80);

            }

            sprayTimer = sprayFreq;
        }
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.tag == "bosspiece" && friendly)
        {
            bosspiece bossPiece = col.gameObject.GetComponent<bosspiece>();
            spiderbosspiece spiderBossPiece = col.gameObject.GetComponent<spiderbosspiece>();
            hecticbosspiece hecticBossPeice = col.gameObject.GetComponent<hecticbosspiece>();

            // Only the first boss component found is hit. A piece marked dead lets the bullet pass
            // through untouched.
            if (bossPiece != null)
            {
                if (bossPiece.dead == false)
                {
                    bossPiece.hitByBulletOfType(type);
                    customEndBehavouir();
                    bulletpool.deActivateBullet(this.gameObject, type);
                }
            }
            else if(spiderBossPiece)
            {
                if (spiderBossPiece.dead == false)
                {
                    spiderBossPiece.hitByBulletOfType(type);
                    customEndBehavouir();
                    bulletpool.deActivateBullet(this.gameObject, type);
                }
            }
            else if(hecticBossPeice)
            {
                if (hecticBossPeice.dead == false)
                {
                    hecticBossPeice.hitByBulletOfType(type);
                    customEndBehavouir();
                    bulletpool.deActivateBullet(this.gameObject, type);
                }
            }

        }
        if (col.gameObject.tag == "enemy" && friendly)
        {
            enemy e = col.gameObject.GetComponent<enemy>();
            // At zero life or below the enemy is only flagged killedByBullet; otherwise its hit
            // sound plays. The bullet is removed either way.
            e.life -= damage;
            if (e.life <= 0)
            {
                e.killedByBullet = true;
            }
            else
            {
                e.hitAudio.Play();
            }
            customEndBehavouir();
            bulletpool.deActivateBullet(this.gameObject, type);
        }
        if (col.gameObject.tag == "player" && !friendly)
        {
            playershipbehaviour player = col.gameObject.GetComponent<playershipbehaviour>();
            // The player handles the hit itself, and this bullet is not returned to the pool here.
            player.hitByBullet(this);
        }
        if (col.gameObject.tag == "helpership" && !friendly)
        {
            helpership help = col.gameObject.GetComponent<helpership>();
            // Helper ships lose one life per bullet, regardless of damage.
            help.life -= 1;
            bulletpool.deActivateBullet(this.gameObject, type);
            
        }
    }

    void customEndBehavouir()
    {
        // Types without a case, such as 1, 2 and 6, end with no extra effect.
        switch (type)
        {
            case 3:
                GetComponent<homingmissle>().explode();
                break;
            case 4:
                GetComponent<clusterbullet>().explode();
                break;
            case 5:
                GetComponent<custerexplosive>().explode();
                break;
            case 7:
                GetComponent<zigzagbullet>().stopZigZagging();
                break;
            case 8:
                GetComponent<starshooterbullet>().explode();
                break;
            case 9:
                GetComponent<normalmissle>().explode();
                break;
        }
    }
}
