/*
 * When explode is called, spawns the explosion prefab tinted with this sprite's colour on the
 * "ships" sorting layer. It then pushes and damages every enemy-tagged Rigidbody2D collider within
 * radius, shakes the main camera and plays the player's explosion sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class normalmissle : MonoBehaviour {

    public GameObject explosionObject;

    private float radius = 2F;
    private float power = 200F;
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

  
	}

    public void explode() {

        // Looked up by tag on each call. The player object must exist, or the sound call at the
        // end fails.
        GameObject thePlayer = GameObject.FindWithTag("player");

        GameObject explosion = (GameObject)Instantiate(explosionObject, transform.position, Quaternion.identity);
        explosion.GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingLayerName = "ships";
        explosion.GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingOrder = 3;
        explosion.GetComponent<ParticleSystem>().startColor = GetComponent<SpriteRenderer>().color;


        //make the explosion affect things
        Vector3 explosionPos = transform.position;
        Collider2D[] colliders = Physics2D.OverlapCircleAll(explosionPos, radius);
        foreach (Collider2D hit in colliders)
        {
            // Each qualifying collider costs its enemy one life, whatever its distance from the
            // centre.
            if (hit && hit.GetComponent<Rigidbody2D>() && hit.gameObject.tag == "enemy")
            {
                Vector3 dir = hit.transform.position - explosionPos;
                hit.gameObject.GetComponent<enemy>().life--;
                // Force falls off linearly with distance: an enemy 0.5 units away with radius 2
                // gets wearoff 0.75, so 150 of the 200 power.
                float wearoff = 1 - (dir.magnitude / radius);
                hit.GetComponent<Rigidbody2D>().AddForce(dir.normalized * power * wearoff);

            }
        }
        //camera shake

        Camera.main.GetComponent<moveCamera>().DoShake(0.01f);
        //player explosion sound
        thePlayer.GetComponent<playershipbehaviour>().explodeAudio.Play(); 
    }

    

}
