using UnityEngine;

/// <summary>
/// A heart pickup that adds one life on contact and removes itself once it leaves the view.
/// </summary>
public class heartpowerup : MonoBehaviour {
		
		// Use this for initialization
		void Start () {
			
		}
		
		// Update is called once per frame
		void Update () {
		//if out of left view just delete it
		Vector3 viewLeft = Camera.main.ViewportToWorldPoint(new Vector3(-0.1f, 0, 0));
		// A margin of a tenth of the view lets it fully leave the screen before removal.
		Vector3 viewTop = Camera.main.ViewportToWorldPoint(new Vector3(-0.1f, 1.1f, 0f));
		Vector3 viewRight = Camera.main.ViewportToWorldPoint(new Vector3(-0.1f, -0.1f, 0f));
		
		if (transform.position.x < viewLeft.x || transform.position.y > viewTop.y || transform.position.y < viewRight.y) {
			Destroy (transform.gameObject);
		}
		}
		
		void OnTriggerEnter2D (Collider2D col) {
			if (col.gameObject.tag == "player") {
				playershipbehaviour shipScript = (playershipbehaviour)col.gameObject.GetComponent (typeof(playershipbehaviour));
				// A dead player cannot collect it, and it stays on screen until the player is
				// alive.
				if (shipScript.dead) {
					return;
				}
				
				shipScript.powerupAudio.Play ();
				shipScript.addLife (1);
				gameObject.SetActive(false);
				Destroy (gameObject);
			}
		}

		/// <summary>
		/// Also checked while touching, so a player respawning on top of the heart still picks it
		/// up.
		/// </summary>
		void OnTriggerStay2D (Collider2D col) {
			if (col.gameObject.tag == "player") {
				playershipbehaviour shipScript = (playershipbehaviour)col.gameObject.GetComponent (typeof(playershipbehaviour));
				if (shipScript.dead) {
					return;
				}
				
				shipScript.powerupAudio.Play ();
				shipScript.addLife (1);
				// Hiding it after the first pickup keeps the life from being added more than
				// once, as the destroy waits for the end of the frame.
				gameObject.SetActive(false);
				Destroy (gameObject);
			}
		}
}
