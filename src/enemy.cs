/*
 * Runs one enemy's life cycle. Once life reaches zero it explodes, pushes nearby enemies away and
 * takes a little of their life, so deaths can chain. It also removes itself after leaving the view
 * to the left, top or bottom. Score is given only if killedByBullet was set before life ran out.
 */
using UnityEngine;

public class enemy : MonoBehaviour {

	public GameObject explosionObject;
	private bool exploding;
	public bool killedByBullet;
	private Transform child;
	private AudioSource explodeAudio;
	public AudioSource hitAudio;
	private playershipbehaviour playerScript;
	private float speed = 100f;
	public float life = 4f;
	public int pointsForKill = 10;
	private float radius = 2f;
	private float power = 400f;

	// Use this for initialization
	void Start () {
		life = 4f;
		child = transform.GetChild(0);
		setupAudio ();
		playerScript = GameObject.FindGameObjectWithTag ("player").GetComponent<playershipbehaviour> ();
	}

	void setupAudio() {
		AudioSource[] childSources = GetComponents<AudioSource> ();
		foreach(AudioSource audioSource in childSources) {
			// Any source whose clip is not named explode becomes hitAudio, so if there are
			// several, the last one wins.
			if (audioSource.clip.name == "explode") {
				explodeAudio = audioSource;
			}
			else {
				hitAudio = audioSource;
			}
		}
	}

	// Update is called once per frame
	void Update () {
		if(transform.position.x < -3.9) {
			gameObject.GetComponent<Rigidbody2D>().AddForce(-Vector2.right* 10f);
		}
		if (life <= 0) {
			// explode calls Destroy, which takes effect only at the end of the frame, so the blast
			// below still runs from this position.
			explode();
			Vector3 position = transform.position;
			Collider2D[] colliders = Physics2D.OverlapCircleAll(position, radius);
			foreach (Collider2D hit in colliders)
			{
				if (hit && hit.GetComponent<Rigidbody2D>()) {
					if(hit.gameObject.tag == "enemy" || hit.gameObject.tag == "explode") {
						Vector3 dir = hit.transform.position - position;
						// Force falls off linearly with distance. At 1 unit of the 2-unit radius,
						// wearoff is 0.5 and the push is 200. At the edge it is 0.
						float wearoff = 1 - (dir.magnitude / radius);
						hit.GetComponent<Rigidbody2D>().AddForce(dir.normalized * power * wearoff);
						if(hit.gameObject.tag == "enemy") {
							enemy enemyScript = (enemy)hit.gameObject.GetComponent(typeof(enemy));
							// Losing 0.3 life per blast lets an enemy already near zero die on its
							// own next Update and blast in turn.
							enemyScript.life -= .3f;
						}

					}

				}
			}
		}

		//if it moves our of range it means its missed so delete
		Vector3 viewLeft = Camera.main.ViewportToWorldPoint(new Vector3(-0.1f, 0, 0));
		Vector3 viewTop = Camera.main.ViewportToWorldPoint(new Vector3(-0.1f, 1.1f, 0f));
		Vector3 viewRight = Camera.main.ViewportToWorldPoint(new Vector3(-0.1f, -0.1f, 0f));
		
		// There is no right-side check, because enemies spawn beyond the right edge.
		if (transform.position.x < viewLeft.x || transform.position.y > viewTop.y || transform.position.y < viewRight.y) {
			Destroy (transform.gameObject);
		}
	}

	void explode() {
		GameObject player = GameObject.FindWithTag("player");
		if (killedByBullet == true && player) {
			playershipbehaviour playerMoveScript = player.GetComponent<playershipbehaviour>();
			playerMoveScript.addScore(pointsForKill);
			killedByBullet = false;
		}
		Destroy (transform.gameObject);
		//spawn explosion
		GameObject explosion = (GameObject)Instantiate(explosionObject, transform.position, Quaternion.identity);
		explosion.GetComponent<ParticleSystem> ().GetComponent<Renderer>().sortingLayerName = "ships";
		explosion.GetComponent<ParticleSystem> ().GetComponent<Renderer> ().sortingOrder = 3;
		explosion.GetComponent<ParticleSystem> ().startColor = child.gameObject.GetComponent<SpriteRenderer>().color;
		Camera.main.GetComponent<moveCamera> ().DoShake (0.01f);
		playerScript.explodeAudio.Play ();
	}
}
