/*
 * Moves this object right by 0.2 units per frame until it is half a view width past the right
 * edge, then destroys it. Any hostile bullet it touches becomes friendly, turns green and has its
 * velocity reversed.
 */
using UnityEngine;

public class bulletchanger : MonoBehaviour {

	// Use this for initialization
	void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
        // World x of the point 1.5 view widths from the left edge of the camera view.
        Vector3 screenPos = Camera.main.ViewportToWorldPoint(new Vector3(1.5f, 0, 0));
        if (gameObject.transform.position.x < screenPos.x)
        {
            gameObject.transform.position = new Vector3(gameObject.transform.position.x + 0.2f, gameObject.transform.position.y, gameObject.transform.position.z);
        } else
        {
            Destroy(gameObject);
        }
	}

    void OnTriggerEnter2D(Collider2D col)
    {
        if(col.gameObject.tag=="bullet")
        {
            bulletbehaviour bulletScript = col.gameObject.GetComponent<bulletbehaviour>();
            // The friendly flag makes each bullet flip only once, so repeated OnTriggerStay2D
            // calls do not reverse it back again.
            if (bulletScript.friendly == false)
            {
                bulletScript.friendly = true;
                col.gameObject.GetComponent<SpriteRenderer>().color = Color.green;
                col.gameObject.GetComponent<Rigidbody2D>().velocity = -col.gameObject.GetComponent<Rigidbody2D>().velocity;
            }
        }
    }

    void OnTriggerStay2D(Collider2D col)
    {
        if (col.gameObject.tag == "bullet")
        {
            bulletbehaviour bulletScript = col.gameObject.GetComponent<bulletbehaviour>();
            if(bulletScript.friendly==false)
            {
                bulletScript.friendly = true;
                col.gameObject.GetComponent<SpriteRenderer>().color = Color.green;
                col.gameObject.GetComponent<Rigidbody2D>().velocity = -col.gameObject.GetComponent<Rigidbody2D>().velocity;
            }
        }
    }

}
