/*
 * Runs the clean-up after a boss is destroyed. It records an analytics event with the spawner's
 * level, clears the bullets in play and grants a bonus if the ship was never hit. After a pause it
 * tells the spawner to continue, swaps the music and removes itself. The player's combo countdown
 * is held for the whole pause and released at the end.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Analytics;

public class bossdestroyed : MonoBehaviour {

    public GameObject prefabPerfection;
	// Use this for initialization
	void Start ()
    {
        enemySpawner spawner = GameObject.FindGameObjectWithTag("enemyspawner").GetComponent<enemySpawner>();
        Analytics.CustomEvent("bossDestroyed", new Dictionary<string, object>
          {
            { "spawnlevel", spawner.spawnLevel }
          });
        StartCoroutine(removeStuff()); 
	}

    IEnumerator removeStuff()
    {
        playershipbehaviour ship = GameObject.FindGameObjectWithTag("player").GetComponent<playershipbehaviour>();
        ship.stopComboCountDown = true;
        GameObject[] bullets = GameObject.FindGameObjectsWithTag("bullet");
        foreach(GameObject bullet in bullets)
        {
            if(bullet == null)
            {
                continue;
            }
            if(!bullet.activeSelf)
            {
                continue;
            }
            bulletbehaviour bulletScript = bullet.GetComponent<bulletbehaviour>();
            if (bulletScript == null)
            {
                continue;
            }
            // Each active bullet is handed back to its pool under its own type rather than being
            // destroyed.
            bulletScript.bulletpool.deActivateBullet(bullet,bulletScript.type);
        }
        float secondsToWait = 2.0f;
        GameObject perfection = null;
        // A hitless fight shows the bonus prefab, adds 500000 points without the multiplier and
        // doubles the wait from 2 to 4 seconds.
        if(!ship.beenHit)
        {
            perfection = Instantiate(prefabPerfection, new Vector3(0, 1.3f, transform.position.z), Quaternion.identity) as GameObject;
            secondsToWait = 4.0f;
            ship.addScoreWithNoMultiplier(500000);
        }
        yield return new WaitForSeconds(secondsToWait);
        GameObject spawner = GameObject.FindGameObjectWithTag("enemyspawner");
        spawner.GetComponent<enemySpawner>().bossDestroyed();
        var volume = PlayerPrefs.GetInt("mute");
        // The music switches only when the stored mute value is 0; any other value leaves both
        // songs untouched.
        if (volume == 0)
        {
            Camera.main.GetComponent<moveCamera>().bossSong.Stop();
            Camera.main.GetComponent<moveCamera>().driveSong.Play();
        }
        ship.stopComboCountDown = false;
        if (perfection != null)
        {
            Destroy(perfection);
        }
        Destroy(gameObject);
    }
	// Update is called once per frame
	void Update ()
    {
        
	}
}
