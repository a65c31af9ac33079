/*
 * Pickup that, when a live player touches it, deactivates all of the player's current weapons and
 * grants each type in weaponTypes for duration; it removes itself once it drifts off the screen to
 * the left, top or bottom.
 */
using UnityEngine;
using System.Collections.Generic;

public class superpowerup : MonoBehaviour {

  public List<int> weaponTypes;
  public float duration;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
    // The bounds lie 10% of the viewport beyond the left, top and bottom edges; the right edge
    // isn't checked.
    Vector3 screenLeft = Camera.main.ViewportToWorldPoint(new Vector3(-0.1f, 0.0f, 0.0f));
    Vector3 screenTop = Camera.main.ViewportToWorldPoint(new Vector3(-0.1f, 1.1f, 0.0f));
    Vector3 screenBottom = Camera.main.ViewportToWorldPoint(new Vector3(-0.1f, -0.1f, 0.0f));
    if (transform.position.x < screenLeft.x || transform.position.y > screenTop.y || transform.position.y < screenBottom.y) {
      Destroy(transform.gameObject);
    }
	}

  void OnTriggerEnter2D(Collider2D col) {
    if (col.gameObject.tag == "player") {
      playershipbehaviour player = col.gameObject.GetComponent<playershipbehaviour>();
      if (player.dead) {
        return;
      }
      // Loops over a copy of the player's weapon list, so the loop is unaffected if deactivating a
      // weapon changes that list.
      List<GameObject> currentWeapons = new List<GameObject>(player.currentWeapons);
      foreach (GameObject theWeapon in currentWeapons) {
        theWeapon.GetComponent<standardWeaponBehaviour>().deActivateWeapon();
      }
      foreach (int theType in weaponTypes) {
        player.addWeapon(theType, duration);
      }

      player.powerupAudio.Play();
      // Deactivating first stops further trigger calls this frame, since Destroy takes effect only
      // at the end of the frame.
      gameObject.SetActive(false);
      Destroy(gameObject);
    }
  }

  /// <summary>
  /// Repeats the enter handler, so a player already overlapping the pickup, such as one that was
  /// dead on entry, can still collect it.
  /// </summary>
  void OnTriggerStay2D(Collider2D col) {
    if (col.gameObject.tag == "player") {
      playershipbehaviour player = col.gameObject.GetComponent<playershipbehaviour>();
      if (player.dead) {
        return;
      }
      List<GameObject> currentWeapons = new List<GameObject>(player.currentWeapons);
      foreach (GameObject theWeapon in currentWeapons) {
        theWeapon.GetComponent<standardWeaponBehaviour>().deActivateWeapon();
      }
      foreach (int theType in weaponTypes) {
        player.addWeapon(theType, duration);
      }

      player.powerupAudio.Play();
      gameObject.SetActive(false);
      Destroy(gameObject);
    }
  }

}
