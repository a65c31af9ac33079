/*
 * Drives the wave structure. After a 1.5-second pause, SpawnController runs three timed rounds,
 * each raising spawnLevel and resetting the rates, then switches to boss mode and spawns a boss.
 * Meanwhile Update calls doSpawns every frame, which counts down per-type frame counters and
 * spawns enemies past the right edge whenever one drops below zero. bossDestroyed restarts the
 * controller for the next three rounds and swaps the nebula. playerDied stops it, and
 * startContinue restarts it at the stage stored on the player script.
 */
using UnityEngine;
using System.Collections;

public class enemySpawner : MonoBehaviour {
	
	public GameObject normalEnemyPrefab;
	/// <summary>
	/// Countdowns drop by one per frame and reset to their rate after a spawn, so rates are
	/// measured in frames: a rate of 50 spawns every 51 frames.
	/// </summary>
	private int enemySpawnCountDown;
	private int enemySpawnRate;
	
	public GameObject skullEnemyPrefab;
	private int skullEnemySpawnCountDown;
	private int skullEnemySpawnRate;
	
	public GameObject tieFighterPrefab;
	private int tieFighterSpawnCountDown;
	private int tieFighterSpawnRate;
	
	public GameObject bracketPrefab;
	private int bracketSpawnCountDown;
	private int bracketSpawnRate;
	
	public GameObject sprayShipPrefab;
	private int sprayShipSpawnCountDown;
	private int sprayShipSpawnRate;
	
	public GameObject skullBossPrefab;
	public GameObject spiderBossPrefab;
	public GameObject hecticBossPrefab;
	
	public int spawnLevel;
	private playershipbehaviour shipScript;
	public int roundStage;
	/// <summary>
	/// Kept so the running controller can be stopped before a new one starts; two running at once
	/// would both advance spawnLevel.
	/// </summary>
	private Coroutine enemyCoroutine;
	public bool bossMode;
	/// <summary>
	/// Set by startContinue and cleared by whichever stage of SpawnController matches the player's
	/// stageDiedOn.
	/// </summary>
	private bool resumingFromContinue;
	
	public GameObject normalNebulaPrefab;
	public GameObject greenNebulaPrefab;
	public GameObject blueNebulaPrefab;
	public GameObject redNebulaPrefab;

	public bool pauseSpawning;

	private GameObject currentNebula;
	/// <summary>
	/// Index of the next boss in the cycle used after level 9: 0 is skull, 1 is spider, 2 is
	/// hectic.
	/// </summary>
	private int lastBoss;

	// Use this for initialization
	void Start () {
		pauseSpawning = false;
		lastBoss = 0;
		shipScript = GameObject.FindGameObjectWithTag("player").GetComponent<playershipbehaviour>();
		spawnLevel = 0;
		roundStage = 0;
		bossMode = false;
		resumingFromContinue = false;
		enemySpawnCountDown = enemySpawnRate;
		StartCoroutine (waitForInitialStart ());
		currentNebula = Instantiate(greenNebulaPrefab, new Vector3(25, 0, 0), Quaternion.identity) as GameObject;
	}

	IEnumerator waitForInitialStart() {
		pauseSpawning = true;
		yield return new WaitForSeconds(1.5f);
		pauseSpawning = false;
		enemyCoroutine = StartCoroutine(SpawnController());
	}
	
	/// <summary>
	/// StartCoroutine runs the controller up to its first wait before it returns, and no spawnLevel
	/// increment comes before that wait. So spawnNextNebula still sees the boss's level: 3 after
	/// the first boss, which picks the blue nebula.
	/// </summary>
	public void bossDestroyed() {
		StopCoroutine (enemyCoroutine);
		enemyCoroutine = StartCoroutine(SpawnController());
		bossMode = false;
		spawnNextNebula ();
	}

	public void spawnNextNebula() {
		if(currentNebula != null)
			currentNebula.GetComponent<nebula> ().dissapear = true;
		switch(spawnLevel) {
		case 3: currentNebula = Instantiate(blueNebulaPrefab, new Vector3(25, 0, 0), Quaternion.identity) as GameObject;
			break;
		case 6: currentNebula = Instantiate(normalNebulaPrefab, new Vector3(25, 0, 0), Quaternion.identity) as GameObject;
			break;
		case 9: currentNebula = Instantiate(redNebulaPrefab, new Vector3(25, 0, 0), Quaternion.identity) as GameObject;
			break;
		default:
			currentNebula = Instantiate(normalNebulaPrefab, new Vector3(25, 0, 0), Quaternion.identity) as GameObject;
			break;

		}
	}
						  
	public void playerDied() {
		StopCoroutine (enemyCoroutine);
	}
	
	// Update is called once per frame
	void Update () {
		if(!pauseSpawning)
			doSpawns ();
	}
	
	public void startContinue() {
		if (bossMode) {
			return;
		}
		StopCoroutine (enemyCoroutine);
		resumingFromContinue = true;
		roundStage = 0;
		enemyCoroutine = StartCoroutine(SpawnController());
		print ("stage died on " + shipScript.stageDiedOn);
	}
	
	IEnumerator SpawnController() {
		print ("started spawning");
		// On a continue, each stage before stageDiedOn is skipped without waiting, though
		// spawnLevel still rises. At the matching stage, spawnLevel is set to diedSpawnLevel and
		// the flag clears. For example, with stageDiedOn 2, stages 0 and 1 pass at once and the
		// third round runs its 10 seconds.
		if (resumingFromContinue && shipScript.stageDiedOn != 0) {
			print ("not stage died on " + shipScript.stageDiedOn + " 0");
		}
		else {
			if (resumingFromContinue) {
				spawnLevel = shipScript.diedSpawnLevel;
			}
			setRates ();
			resumingFromContinue = false;
			yield return new WaitForSeconds (waitTimeForLevel ());
			
		}
		//start round 2
		spawnLevel += 1;
		roundStage = 1;		
		if (resumingFromContinue && shipScript.stageDiedOn != 1) {
			print ("not stage died on " + shipScript.stageDiedOn + " 1");
		}
		else {
			if (resumingFromContinue) {
				spawnLevel = shipScript.diedSpawnLevel;
			}
			setRates ();
			resumingFromContinue = false;
			yield return new WaitForSeconds (waitTimeForLevel ());
		}
		//start round 3
		spawnLevel += 1;
		roundStage = 2;
		if (resumingFromContinue && shipScript.stageDiedOn != 2) {
			print ("not stage died on " + shipScript.stageDiedOn + " 2");
		}
		else {
			if (resumingFromContinue) {
				spawnLevel = shipScript.diedSpawnLevel;
			}
			setRates ();
			resumingFromContinue = false;
			yield return new WaitForSeconds (waitTimeForLevel ());
		}
		//start Boss
		if (!shipScript.dead) {
			resumingFromContinue = false;
			roundStage = 0;
			bossMode = true;
			spawnLevel += 1;
			triggerBossMusic ();
			shipScript.stopComboCountDown = true;
			// The player's combo countdown is held for the 5-second lead-in before the boss
			// appears.
			yield return new WaitForSeconds (5);
			shipScript.stopComboCountDown = false;
			spawnBossForLevel ();
		}
	}
	
	private void setRates() {
		// Base rates are set first, so each case overrides only what differs. Level 8 brings only
		// brackets, one every 6 frames, and every level from 9 up uses the default rates.
		enemySpawnRate = 50;
		tieFighterSpawnRate = 300;
		skullEnemySpawnRate = 300;
		bracketSpawnRate = 180;
		sprayShipSpawnRate = 270;
		switch(spawnLevel) {
		case 0: enemySpawnRate = 50;
			break;
		case 1: enemySpawnRate = 25;
			break;
		case 2: enemySpawnRate = 15;
			break;
		case 3: enemySpawnRate = 15;
			skullEnemySpawnRate = 250;
			break;
		case 4: enemySpawnRate = 13;
			skullEnemySpawnRate = 250;
			break;
		case 5: enemySpawnRate = 13;
			skullEnemySpawnRate = 250;
			break;
		case 6: case 7: enemySpawnRate = 15;
			skullEnemySpawnRate = 250;
			break;
		case 8:
			bracketSpawnRate = 5; //only bracket spawn
			break;
		default: enemySpawnRate = 13;
			skullEnemySpawnRate = 200;
			sprayShipSpawnRate = 210;
			bracketSpawnRate = 150;
			break;
		}
	}
	
	private void spawnBossForLevel() {
		switch (spawnLevel) {
		case 3: spawnSkullBoss();
			break;
		case 6: spawnSpiderBoss();
			break;
		case 9: spawnhecticBoss ();
			break;
		// Levels past 9 cycle through the three bosses in turn using lastBoss.
		default: spawn2ndRoundBosses();
			break;
		}
	}
	
	private void spawn2ndRoundBosses() {
		switch (lastBoss) {
		case 0: spawnSkullBoss ();
			lastBoss = 1;
			break;
		case 1: spawnSpiderBoss ();
			lastBoss = 2;
			break;
		case 2: spawnhecticBoss ();
			lastBoss = 0;
			break;
		default:
			break;
		}
	}
	
	private float waitTimeForLevel() {
		int spawnLevelCopy = spawnLevel;
		// Round length depends only on roundStage: the middle round lasts 30 seconds, the first
		// and last 10.
		switch(roundStage) {
		case 0: return 10f;
		case 1: return 30f;
		case 2: return 10f;
		default: return 10f;
		}
	}
	
	private void triggerBossMusic() {
		int mute = PlayerPrefs.GetInt("mute");
		if(mute == 1) {
			return;
		}
		
		moveCamera cameraMoveScript = Camera.main.GetComponent<moveCamera>();
		cameraMoveScript.driveSong.Stop();
		// The boss song starts 76 seconds in. When the mute preference is 1, nothing happens and
		// the drive song keeps playing.
		cameraMoveScript.bossSong.time = 76;
		cameraMoveScript.bossSong.Play();
	}
	
	private void doSpawns() {
		// No regular enemies spawn in boss mode. Each level adds enemy types, level 8 is brackets
		// only, and levels 6, 7 and 9 up use all five.
		if (bossMode) {
			return;
		}
		switch (spawnLevel) {
		case 0: 
			standardEnemySpawn ();
			break;
		case 1:
			standardEnemySpawn();
			bracketEnemySpawn ();
			break;
		case 2: 
			standardEnemySpawn();
			skullEnemySpawn ();
			bracketEnemySpawn();
			break;
		case 3: case 4: case 5:
			standardEnemySpawn();
			tieFighterEnemySpawn();
			skullEnemySpawn ();
			bracketEnemySpawn();
			break;
		case 8: bracketEnemySpawn();
			break;
		default: 
			standardEnemySpawn();
			tieFighterEnemySpawn();
			skullEnemySpawn ();
			bracketEnemySpawn();
			sprayshipEnemySpawn();
			break;
		}
	}

	private void standardEnemySpawn() {
		enemySpawnCountDown -= 1;
		if (enemySpawnCountDown < 0) {
			GameObject enemy = spawnEnemyOfType (0, Random.Range (100f, 300f));
			float weaponCheck = Random.Range(0f, 100f);
			float beamRate = 50f;
			// A standard enemy gets a weapon with a 50% chance, or about two in three above level
			// 9.
			if(spawnLevel > 9) {
				beamRate = 66f;
			}
			if(weaponCheck < beamRate) {
				enemy.GetComponent<standardenemybehavour>().addWeapon();
			}
			enemySpawnCountDown = enemySpawnRate;
		}
	}
	
	private void skullEnemySpawn() {
		skullEnemySpawnCountDown -= 1;
		if (skullEnemySpawnCountDown < 0) {
			GameObject enemy = spawnEnemyOfType (1, 300f);
			float weaponCheck = Random.Range(0f, 100f); 
			skullEnemySpawnCountDown = skullEnemySpawnRate;
		}
	}
	
	private void tieFighterEnemySpawn() {
		tieFighterSpawnCountDown -= 1;
		if (tieFighterSpawnCountDown < 0) {
			GameObject enemy = spawnEnemyOfType (2, 200f);
			tieFighterSpawnCountDown = tieFighterSpawnRate;
		}
	}

	private void bracketEnemySpawn() {
		bracketSpawnCountDown -= 1;
		if (bracketSpawnCountDown < 0) {
			GameObject enemy = spawnEnemyOfType (3, 650f);
			bracketSpawnCountDown = bracketSpawnRate;
		}
	}

	private void sprayshipEnemySpawn() {
		sprayShipSpawnCountDown -= 1;
		if (sprayShipSpawnCountDown < 0) {
			GameObject enemy = spawnEnemyOfType (4, 80f);
			sprayShipSpawnCountDown = sprayShipSpawnRate;
		}
	}
	
	private GameObject spawnEnemyOfType(int enemyType, float speed)  {
		// Spawns sit a tenth of the view past the right edge, at a random height between 10% and
		// 90%. The push uses the spawner's own right axis.
		Vector3 viewTop = Camera.main.ViewportToWorldPoint(new Vector3(1.1f, Random.Range(0.1f, 0.9f), 0));
		Vector3 spawnPosition = new Vector3(viewTop.x, viewTop.y, 0f);
		GameObject enemy = (GameObject)Instantiate(prefabForEnemyType(enemyType), spawnPosition, Quaternion.identity);
		enemy.GetComponent<Rigidbody2D>().AddForce(-transform.right * speed);
		return enemy;
	}
	
	private void spawnSkullBoss() {
		Vector3 viewTop = Camera.main.ViewportToWorldPoint(new Vector3(1.1f, Random.Range(0.1f, 0.9f), 0));
		Vector3 spawnPosition = new Vector3(viewTop.x, viewTop.y, 0f);
		GameObject boss = (GameObject)Instantiate(skullBossPrefab, spawnPosition, Quaternion.identity);
	}

	private void spawnSpiderBoss() {
		Vector3 viewTop = Camera.main.ViewportToWorldPoint(new Vector3(1.1f, Random.Range(0.1f, 0.9f), 0));
		Vector3 spawnPosition = new Vector3(viewTop.x, viewTop.y, 0f);
		GameObject boss = (GameObject)Instantiate(spiderBossPrefab, spawnPosition, Quaternion.identity);
	}

	private void spawnhecticBoss() {
		Vector3 viewTop = Camera.main.ViewportToWorldPoint(new Vector3(1.1f, Random.Range(0.1f, 0.9f), 0));
		Vector3 spawnPosition = new Vector3(viewTop.x, viewTop.y, 0f);
		GameObject boss = (GameObject)Instantiate(hecticBossPrefab, spawnPosition, Quaternion.identity);
	}

	private GameObject prefabForEnemyType(int enemyType) {
		switch (enemyType) {
		case 0: return normalEnemyPrefab;
		case 1: return skullEnemyPrefab;
		case 2: return tieFighterPrefab;
		case 3: return bracketPrefab;
		case 4: return sprayShipPrefab;
		default: return normalEnemyPrefab;
		}
	}
	
}
