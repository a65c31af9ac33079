/*
 * Moves a bullet in a zigzag. Each leg clears its velocity and rotation, turns it 40 degrees one
 * way, pushes it with force 100 and flips goingUp, then waits and starts the next leg as a new
 * coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class zigzagbullet : MonoBehaviour {

    public bool goingUp;

    Coroutine zigzagrountine;

    public float waitTime = 0.25f;

	// Use this for initialization
	void Start () {
		
	}

    public void startZigZagging() {
        // The handle is kept so stopZigZagging can end the chain.
        zigzagrountine = StartCoroutine(doZigZag());
    }

    public void stopZigZagging() {
        StopCoroutine(zigzagrountine);
    }
	
	// Update is called once per frame
	void Update () {
		
	}


    public IEnumerator doZigZag() {

        GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        gameObject.transform.rotation = Quaternion.identity;

        float sprayRotation = 40;

        if (goingUp) {
            // goingUp turns the bullet to -40 degrees, otherwise +40.
            sprayRotation = -40;
        }

        gameObject.transform.Rotate(gameObject.transform.rotation.x, gameObject.transform.rotation.y, sprayRotation);
        GetComponent<Rigidbody2D>().AddForce(transform.right * 100);

        if (goingUp)
        {
            goingUp = false;
        }
        else{
            goingUp = true;
        }

        yield return new WaitForSeconds(waitTime);
        // The first leg lasts 0.25 and each later one 0.5, so the first crossing is half as long
        // and the path stays centred.
        waitTime = 0.5f;

        // Each leg starts the next and replaces the handle, so stopping it always stops the
        // current leg.
        zigzagrountine = StartCoroutine(doZigZag());


    }
}
