/*
 * Pickup that hands its specialType to the player ship, plays the ship's powerup sound and removes
 * itself, unless the ship is dead.
 */
using UnityEngine;

public class specialpowerup : MonoBehaviour {

	public int specialType;

	private void Start() {}
	private void Update() {

		// The 0.1 viewport margins let it pass fully off the left, top or bottom edge; the right
		// edge is never checked.
		if(this.transform.position.x < Camera.main.ViewportToWorldPoint(new Vector3(-0.1f,0f)).x || this.transform.position.y > Camera.main.ViewportToWorldPoint(new Vector3(-0.1f,1.1f)).y || this.transform.position.y < Camera.main.ViewportToWorldPoint(new Vector3(-0.1f,-0.1f)).y) {
			Destroy(this.transform.gameObject);
		}
	}

	private void OnTriggerEnter2D (Collider2D col) {

		if(col.gameObject.tag == "player") {
			
			playershipbehaviour player = col.gameObject.GetComponent<playershipbehaviour>();

			if(player.dead) {
				return;
			}

			player.powerupAudio.Play();
			player.changeSpecial(this.specialType);
			// Deactivating first takes the pickup out of play at once, since Destroy only takes
			// effect later in the frame.
			this.gameObject.SetActive(false);
			Destroy(this.gameObject);
		}
	}

	private void OnTriggerStay2D (Collider2D col) {
		
		// Repeats the enter logic each physics step, so a pickup touched by a dead ship is still
		// collected once that ship is alive and overlapping.
		if(col.gameObject.tag == "player") {
			
			playershipbehaviour player = col.gameObject.GetComponent<playershipbehaviour>();

			if(player.dead) {
				return;
			}

			player.powerupAudio.Play();
			player.changeSpecial(this.specialType);
			this.gameObject.SetActive(false);
			Destroy(this.gameObject);
		}
	}
}
