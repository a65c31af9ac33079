/*
 * Acts as a projectile that reflects enemy fire. It gets one push along its facing at start,
 * removes itself once it drifts past the view, and on trigger contact zeroes the life of boss
 * pieces and enemies and turns hostile bullets into friendly ones.
 */
using UnityEngine;

public class deflector : MonoBehaviour {
	// Use this for initialization
	void Start () {
		GetComponent<Rigidbody2D>().AddForce(transform.right * 400f);
	}
	
	// Update is called once per frame
	void Update () {
		// Viewport x of 1.1 and -0.1 lie a tenth of the view past the right and left edges, and y
		// of 1.1 and -0.1 past the top and bottom. Each check reads only the axis it needs.
		Vector3 viewTop = Camera.main.ViewportToWorldPoint(new Vector3(1.1f, 0, 0));
		
		Vector3 viewBottom = Camera.main.ViewportToWorldPoint(new Vector3(-0.1f, 0f, 0f));
		
		Vector3 viewLeft = Camera.main.ViewportToWorldPoint (new Vector3 (0f, 1.1f, 0f));
		Vector3 viewRight = Camera.main.ViewportToWorldPoint (new Vector3 (0f, -0.1f, 0f));
		
		if (transform.position.x > viewTop.x || transform.position.x < viewBottom.x || transform.position.y > viewLeft.y || transform.position.y < viewRight.y) {
			Destroy (gameObject);
		}
	}
	
	void OnTriggerEnter2D (Collider2D col) {
		if (col.gameObject.tag == "bosspiece") {
			bosspiece bossPiece = col.gameObject.GetComponent<bosspiece>();
			spiderbosspiece spiderBossPiece = col.gameObject.GetComponent<spiderbosspiece>();
			hecticbosspiece hecticBossPiece = col.gameObject.GetComponent<hecticbosspiece>();
			// The first of the three boss piece scripts that is found is used. Pieces already
			// marked dead are left alone.
			if (bossPiece != null) {
				if(!bossPiece.dead){
					bossPiece.life = 0;
				}
			}
			else if (spiderBossPiece != null) {
				if(!spiderBossPiece.dead){
					spiderBossPiece.life = 0;
				}
			}
			else if (hecticBossPiece != null) {
				if(!hecticBossPiece.dead){
					hecticBossPiece.life = 0;
				}
			}

		}
		if (col.gameObject.tag == "enemy") {
			enemy enemyScript = col.gameObject.GetComponent<enemy>();
			enemyScript.life = 0;
			// This flag is what makes enemy.explode award points for the kill.
			enemyScript.killedByBullet = true;
		}
		if (col.gameObject.tag == "bullet") {
			bulletbehaviour bullet = col.gameObject.GetComponent<bulletbehaviour>();
			// Checking friendly first means a bullet is flipped only once, even though
			// OnTriggerStay2D repeats this every frame of overlap.
			if(!bullet.friendly){
				bullet.friendly = true;
				col.gameObject.GetComponent<SpriteRenderer>().color = Color.green;
				col.gameObject.GetComponent<Rigidbody2D>().velocity = -col.gameObject.GetComponent<Rigidbody2D>().velocity;

			}
		}
	}

	void OnTriggerStay2D (Collider2D col) {
		if (col.gameObject.tag == "bullet") {
			bulletbehaviour bullet = col.gameObject.GetComponent<bulletbehaviour>();
			if(!bullet.friendly){
				bullet.friendly = true;
				col.gameObject.GetComponent<SpriteRenderer>().color = Color.green;
				col.gameObject.GetComponent<Rigidbody2D>().velocity = -col.gameObject.GetComponent<Rigidbody2D>().velocity;
			}
		}
	}
}
