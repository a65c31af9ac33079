/*
 * A time-slowing special that runs once when created. A coroutine holds the timestop flag, and
 * Update eases Time.timeScale down toward 0.6 while it is set, then back up to 1. The slowdown
 * lasts a duration chosen from the unlocked level, and the object destroys itself afterwards. The
 * player's death clears the flag at once, so time starts recovering.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class timestopspecial : MonoBehaviour {

    bool timestop;
    playershipbehaviour shipScript;
    GameObject particles;
    SpriteRenderer spriteRend;
    unlockmanager unlocker;

	// Use this for initialization
	void Start () {
        unlocker = GameObject.FindGameObjectWithTag("unlockmanager").GetComponent<unlockmanager>();
        shipScript = GameObject.FindGameObjectWithTag("player").GetComponent<playershipbehaviour>();
        StartCoroutine(timestopRoutine());
        particles = transform.GetChild(0).gameObject;
        spriteRend = GetComponent<SpriteRenderer>();
    }
	
	// Update is called once per frame
	void Update () {
        if (shipScript.dead)
        {
            timestop = false;
        }
		if (timestop) {
            // Down 0.01 each frame, so going from 1 to about 0.6 takes some 40 frames.
            if (Time.timeScale > 0.6f)
            {
                Time.timeScale -= 0.01f;
            }
        }
        else
        {
            if (Time.timeScale < 1)
            {
                Time.timeScale += 0.01f;
            }
            else {
                // Once the ramp passes 1, it is set to exactly 1 so float steps do not leave it
                // slightly off.
                Time.timeScale = 1;
            }
        }

    }

    IEnumerator timestopRoutine() {
        timestop = true;
        // WaitForSeconds counts scaled time, so these waits stretch in real time while the game is
        // slowed.
        yield return new WaitForSeconds(0.9f);
        Destroy(particles);
        spriteRend.enabled = false;
        yield return new WaitForSeconds(duration());
        timestop = false;
        // Keeps this object, and so its Update, alive while timeScale climbs back toward 1.
        yield return new WaitForSeconds(2f);

        Destroy(gameObject);
    }

    private float duration() {
        // Level 1 gives 3 seconds, 2 gives 3.5, 3 gives 4, and any other value falls back to 3.
        int level = unlocker.unlockedTimeLevel();
        switch (level)
        {
            case 1:
                return 3;

            case 2:
                return 3.5f;

            case 3:
                return 4;

            default:
                return 3;

        }
            
    }

}
