/*
 * Destroys the pickup once it drifts slightly past the left, top or bottom of the main camera's
 * view. When a living player ship touches it, the pickup plays the ship's powerup sound, gives the
 * ship weaponType for duration, and removes itself.
 */
using UnityEngine;

public class weaponPowerup : MonoBehaviour {
    public int weaponType;
    public float duration;

    // Use this for initialization
    void Start () {
	}
	
	// Update is called once per frame
	void Update () {
        // Viewport x of -0.1 lies a tenth of the screen width beyond the left edge, so the pickup
        // is fully off screen before it is removed.
        Vector3 screenPoint = Camera.main.ViewportToWorldPoint(new Vector3(-0.1f, 0, 0));
        Vector3 topPoint = Camera.main.ViewportToWorldPoint(new Vector3(-0.1f, 1.1f, 0));
        Vector3 bottomPoint = Camera.main.ViewportToWorldPoint(new Vector3(-0.1f, -0.1f, 0));
        if (transform.position.x < screenPoint.x || transform.position.y > topPoint.y || transform.position.y < bottomPoint.y)
            Destroy(transform.gameObject);
    }


    void OnTriggerEnter2D(Collider2D col)
    {
        
        if (col.gameObject.tag == "player")
        {
            playershipbehaviour ship = col.gameObject.GetComponent<playershipbehaviour>();
            if (ship.dead)
                return;

            ship.powerupAudio.Play();
            ship.addWeapon(weaponType, duration);
            gameObject.SetActive(false);
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Repeats the enter logic so that a pickup still overlapping the ship, such as one touched
    /// while the ship was dead, is collected once the ship is alive.
    /// </summary>
    void OnTriggerStay2D(Collider2D col)
    {

        if (col.gameObject.tag == "player")
        {
            playershipbehaviour ship = col.gameObject.GetComponent<playershipbehaviour>();
            if (ship.dead)
                return;

            ship.powerupAudio.Play();
            ship.addWeapon(weaponType, duration);
            gameObject.SetActive(false);
            Destroy(gameObject);
        }
    }
}
