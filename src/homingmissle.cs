/*
 * Steers a missile each frame toward a target within 3 units and, on explode, pushes nearby bodies
 * away. Friendly missiles seek objects tagged enemy or bosspiece, and others seek the player.
 * explode is called by bulletbehaviour on a hit and deals no damage itself.
 */
using UnityEngine;

public class homingmissle : MonoBehaviour {
    bulletbehaviour bulletScript;
    public GameObject explosionObject;
    float radius = 2.0f;
    float power = 200f;

	// Use this for initialization
	void Start () {
        bulletScript = GetComponent<bulletbehaviour>();
	}
	
	// Update is called once per frame
	void Update () {
	    homing();
	}

    void homing()
    {
        string enemyType;
        string enemyType2;

        if (bulletScript.friendly)
        {
            enemyType = "enemy";
            enemyType2 = "bosspiece";
        }
        else
        {
            enemyType = "player";
            enemyType2 = "player";
        }

        // The first matching collider in the array is chased, which need not be the nearest. With
        // no match, the missile keeps its current velocity.
        Collider2D[] colliders = Physics2D.OverlapCircleAll(transform.position, 3f);

        foreach (Collider2D hit in colliders) {
			if (hit && hit.GetComponent<Rigidbody2D>()) {
                if (hit.gameObject.tag == enemyType || hit.gameObject.tag == enemyType2) {
					// Velocity is cleared before each push, so speed doesn't build up across
					// frames.
					transform.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
                    Quaternion newRotation = Quaternion.LookRotation(hit.transform.position - transform.position, transform.TransformDirection(Vector3.up));
                    // Only the z and w parts of the look rotation are kept, limiting it to a turn
                    // about the z axis before the missile is pushed along its right axis.
                    transform.rotation = new Quaternion(0, 0, newRotation.z, newRotation.w);
					transform.GetComponent<Rigidbody2D>().AddForce( transform.right *  100);
					break;
				}
			}
		}
    }

    public void explode()
    {
        GameObject player = GameObject.FindWithTag("player");
        GameObject particle = (GameObject)Instantiate(explosionObject, transform.position, Quaternion.identity);
        particle.GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingLayerName = "ships";
        particle.GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingOrder = 3;
        particle.GetComponent<ParticleSystem>().startColor = GetComponent<SpriteRenderer>().color;
        Vector3 explosionPos = transform.position;
        Collider2D[] colliders = Physics2D.OverlapCircleAll(explosionPos, radius);
        foreach (Collider2D hit in colliders) {
            if (hit && hit.GetComponent<Rigidbody2D>() && ( hit.gameObject.tag == "enemy" || hit.gameObject.tag == "explode")) {
                Vector3 dir = hit.transform.position - explosionPos;
                // Force falls off linearly from 200 at the centre to 0 at radius 2. Bodies tagged
                // explode are pushed as well as enemies.
                float calc = 1 - (dir.magnitude / radius);
                hit.GetComponent<Rigidbody2D>().AddForce(dir.normalized * power * calc);
                
            }
        }
        Camera.main.GetComponent<moveCamera>().DoShake(.01f);
        player.GetComponent<playershipbehaviour>().explodeAudio.Play();
    }
}
