/*
 * Splits a cluster bullet into four type 5 fragments. Each frame it compares the bullet's x
 * position with a viewport threshold that depends on which side fired it, and on crossing it calls
 * explode and returns the bullet to the pool. bulletbehaviour also calls explode on a hit. explode
 * spawns a particle burst in the bullet's colour, launches the fragments, shakes the camera and
 * plays the player's explosion sound.
 */
using UnityEngine;

public class clusterbullet : MonoBehaviour {
    bulletbehaviour bulletScript;
    public GameObject explosionObject;

	// Use this for initialization
	void Start () {
        bulletScript = GetComponent<bulletbehaviour>();
	}
	
	// Update is called once per frame
	void Update () {
        Vector3 screenPos = Camera.main.ViewportToWorldPoint(new Vector3(0.7f, 0f, 0));
	    // Friendly bullets burst once past 70% of the screen width.
	    if(gameObject.transform.position.x > screenPos.x && bulletScript.friendly == true){
            explode();
            bulletScript.bulletpool.deActivateBullet(this.gameObject, bulletScript.type);

        }

        // Both arguments are integers, so Range returns 1, 2 or 3, and the threshold becomes 10%,
        // 20% or 30% of the width. It is drawn afresh every frame.
        float rand = UnityEngine.Random.Range(1, 4);
        rand /= 10;
        Vector3 screenPosLeft = Camera.main.ViewportToWorldPoint(new Vector3(rand, 0f, 0));
        if (gameObject.transform.position.x < screenPosLeft.x && bulletScript.friendly == false)
        {
            explode();
            bulletScript.bulletpool.deActivateBullet(this.gameObject, bulletScript.type);

        }
        
	}

    public void explode()
    {
        // An object tagged player must exist for the sound played at the end.
        GameObject player = GameObject.FindWithTag("player");
        GameObject particle = (GameObject)Instantiate(explosionObject, transform.position, Quaternion.identity);
        particle.GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingLayerName = "ships";
        particle.GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingOrder = 3;
        particle.GetComponent<ParticleSystem>().startColor = GetComponent<SpriteRenderer>().color;
        // Fragments start 0.1 units up, down, left and right of the bullet. They fly along (0.5,
        // 1), (-0.5, -1), (-1, 0.5) and (1, -0.5) times 120. With i running from 0 to 3, the
        // default case is never reached.
        for(int i = 0; i < 4; i ++){
            Vector3 location;
            Vector3 direction;
            switch(i){
                case 0:
                    location = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y + .1f, gameObject.transform.position.z);
                    direction = new Vector3(0.5f, 1f, 0);
                    break;
                case 1:
                    location = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y - .1f, gameObject.transform.position.z);
                    direction = new Vector3(-0.5f, -1f, 0);
                    break;
                case 2:
                    location = new Vector3(gameObject.transform.position.x - .1f, gameObject.transform.position.y, gameObject.transform.position.z);
                    direction = new Vector3(-1f, .5f, 0);
                    break;
                case 3:
                    location = new Vector3(gameObject.transform.position.x + 0.1f, gameObject.transform.position.y, gameObject.transform.position.z);
                    direction = new Vector3(1f, -.5f , 0);
                    break;
                default:
                    location = new Vector3(gameObject.transform.position.x + 0.1f, gameObject.transform.position.y, gameObject.transform.position.z);
                    direction = Vector3.right;
                    break;
            }
            
            GameObject bullet = bulletScript.bulletpool.getActiveBulletAtLocation(location, 5);
 		    // Type 5 makes each fragment count down and burst through custerexplosive.
 		    bullet.GetComponent<bulletbehaviour>().type = 5;
            bullet.GetComponent<SpriteRenderer>().color = GetComponent<SpriteRenderer>().color;
            bullet.GetComponent<bulletbehaviour>().friendly = bulletScript.friendly;
            bullet.GetComponent<Rigidbody2D>().AddForce( direction * 120);
        }

        Camera.main.GetComponent<moveCamera>().DoShake(0.02f);
        player.GetComponent<playershipbehaviour>().explodeAudio.Play();
    }
}
