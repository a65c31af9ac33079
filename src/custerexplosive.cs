/*
 * Makes a bullet burst after a frame countdown, or when bulletbehaviour reports a hit. The burst
 * takes 1 life from each enemy with a Rigidbody2D within radius 2 and pushes it outward.
 */
using UnityEngine;

public class custerexplosive : MonoBehaviour {
    bulletbehaviour bulletScript;
    public GameObject explosionObject;
    float radius = 2.0f;
    float power = 200f;
    public int countDown;

	// Use this for initialization
	void Start () {
        // Zero counts as unset and becomes 30 frames; bombSpray supplies its own random value.
        if (countDown == 0) { countDown = 30; }
        bulletScript = GetComponent<bulletbehaviour>();
	}
	
	// Update is called once per frame
	void Update () {
        countDownToExplode();
	}

    void countDownToExplode() {
        countDown--;
        if (countDown < 0)
        {
            explode();
            // The countdown is reset before the bullet returns to the pool, so a reused bullet
            // given no new countdown waits 30 frames.
            countDown = 30;
            bulletScript.bulletpool.deActivateBullet(this.gameObject, bulletScript.type);
        }
    }

    public void explode(){
        GameObject player = GameObject.FindWithTag("player");
        GameObject particle = (GameObject)Instantiate(explosionObject, transform.position, Quaternion.identity);
        particle.GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingLayerName = "ships";
        particle.GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingOrder = 3;
        particle.GetComponent<ParticleSystem>().startColor = GetComponent<SpriteRenderer>().color;
        Vector3 explosionPos = transform.position;
            Collider2D[] colliders = Physics2D.OverlapCircleAll(explosionPos, radius);
            foreach (Collider2D hit in colliders) {
				if (hit && hit.GetComponent<Rigidbody2D>() && hit.gameObject.tag == "enemy") {
                    Vector3 dir = hit.transform.position - explosionPos;
                    hit.gameObject.GetComponent<enemy>().life -= 1;
					// The push falls off linearly. An enemy 0.5 units away gets 1 - 0.5 / 2 =
					// 0.75, so a force of 150.
					float calc = 1 - (dir.magnitude / radius);
                    hit.GetComponent<Rigidbody2D>().AddForce(dir.normalized * power * calc);
                }
            }
        Camera.main.GetComponent<moveCamera>().DoShake(.01f);
        player.GetComponent<playershipbehaviour>().explodeAudio.Play();
    }
}
