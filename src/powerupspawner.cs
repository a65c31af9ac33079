/*
 * Drops powerups in from just past the right edge of the screen on three separate timers: a weapon
 * powerup every 11 seconds, a special every 21 and a health one every 29, each pushed left by one
 * force. Start looks up the unlock manager, player ship and weapon pool by tag, which every spawn
 * method then uses. It keeps the three coroutine enumerators so that pause and resume stop and
 * restart the same loops. A weapon drop is sometimes replaced by a super powerup once super
 * powerups are unlocked.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class powerupspawner : MonoBehaviour {

	public GameObject standardPowerupPrefab;
	public GameObject superPowerupPrefab;
	public GameObject healthPowerupPrefab;
	public GameObject specialPowerupPrefab;

	private playershipbehaviour shipScript;
	private weaponpooler weapons;

	private IEnumerator weaponSpawnRountine;
	private IEnumerator healthSpawnRountine;
	private IEnumerator specialSpawnRountine;

	private unlockmanager unlocker;

	private void Start() {

		unlocker = GameObject.FindGameObjectWithTag("unlockmanager").GetComponent<unlockmanager>();
		
		shipScript = GameObject.FindGameObjectWithTag("player").GetComponent<playershipbehaviour>();
		weapons = GameObject.FindGameObjectWithTag("weaponmanager").GetComponent<weaponpooler>();

		weaponSpawnRountine = weaponspawning();
		healthSpawnRountine = healthspawning();
		specialSpawnRountine = specialSpawning();

		StartCoroutine(weaponSpawnRountine);
		// Spawns one weapon powerup at once, because the weapon loop waits 11 seconds before its
		// own first drop.
		spawnWeaponPowerup();
		StartCoroutine(healthSpawnRountine);
		StartCoroutine(specialSpawnRountine);

	}

	private void Update() {
	
	}

	public void pausePowerupSpawning() {
		StopCoroutine(weaponSpawnRountine);
		StopCoroutine(healthSpawnRountine);
		StopCoroutine(specialSpawnRountine);
	}

	/// <summary>
	/// Restarts the enumerators stored in Start instead of calling the spawning methods again, so
	/// no new loops are created next to the stopped ones.
	/// </summary>
	public void resumePowerupSpawning() {
		StartCoroutine(weaponSpawnRountine);
		StartCoroutine(healthSpawnRountine);
		StartCoroutine(specialSpawnRountine);
	}

	private IEnumerator weaponspawning() {
		while(true) {
			yield return new WaitForSeconds(11);
			spawnWeaponPowerup();
		}
	}

	private IEnumerator healthspawning() {
		while(true) {
			yield return new WaitForSeconds(29);
			spawnHealthPowerup();
		}
	}

	private IEnumerator specialSpawning() {
		while(true) {
			yield return new WaitForSeconds(21);
			spawnSpecialPowerup();
		}
	}

	private void spawnHealthPowerup() {

		// A viewport x of 1.1 places the drop just off the right edge, and a y between 0.1 and 0.9
		// keeps it within the middle 80 percent of the screen height; z is then forced to 0.
		Vector3 verticalPosition = Camera.main.ViewportToWorldPoint(new Vector3(1.1f,Random.Range(0.1f,0.9f),0));
		Vector3 healthPosition = new Vector3(verticalPosition.x,verticalPosition.y,0);

		GameObject healthObj = Instantiate(healthPowerupPrefab, healthPosition, Quaternion.identity) as GameObject;
		healthObj.GetComponent<Rigidbody2D>().AddForce(-transform.right * 100);

	}

	private void spawnSpecialPowerup() {
		
		Vector3 verticalPosition = Camera.main.ViewportToWorldPoint(new Vector3(1.1f,Random.Range(0.1f,0.9f),0));
		Vector3 specialPosition = new Vector3(verticalPosition.x,verticalPosition.y,0);
		
		GameObject specialObj = Instantiate(specialPowerupPrefab, specialPosition, Quaternion.identity) as GameObject;
		specialObj.GetComponent<Rigidbody2D>().AddForce(-transform.right * 100);

		// The special type is drawn uniformly from the unlocked list; int Random.Range excludes
		// its upper bound, so ran is a valid index whenever the list is non-empty.
		List<int> specialTypes = unlocker.unlockedPlayerSpecials();
		int ran = Random.Range(0,specialTypes.Count);
		specialObj.GetComponent<specialpowerup>().specialType = specialTypes[ran];
	}

	private void spawnWeaponPowerup()
	{

		if(unlocker.hasUnlockedSuperPowerups()) {
			// Int Random.Range(0,100) gives 0 to 99, so only 91 to 99 pass: a 9 in 100 chance of a
			// super powerup instead of a standard one.
			int spawnRate = Random.Range(0,100);
			if(spawnRate > 90) {
				spawnSuperPowerup();
				return;
			}
		}


		List<int> avaliableWeapons = weapons.playerWeaponTypes();
		int ran = Random.Range(0,avaliableWeapons.Count);
		int randomWeaponType = avaliableWeapons[ran];

		// While the ship holds fewer than 3 weapons, a roll that matches a held weapon type is
		// thrown away and the whole method runs again, including the super roll; with 3 or more
		// held, duplicates go through.
		foreach(GameObject currentWeapon in shipScript.currentWeapons) {
			if(currentWeapon.GetComponent<standardWeaponBehaviour>().weaponType == randomWeaponType && shipScript.currentWeapons.Count < 3) {
				spawnWeaponPowerup();
				return;
			}
		}

		Vector3 verticalPosition = Camera.main.ViewportToWorldPoint(new Vector3(1.1f,Random.Range(0.1f,0.9f),0));
		Vector3 weaponPosition = new Vector3(verticalPosition.x,verticalPosition.y,0);
		
		GameObject weaponObject = Instantiate(standardPowerupPrefab, weaponPosition, Quaternion.identity) as GameObject;
		weaponObject.GetComponent<Rigidbody2D>().AddForce(-transform.right * 100);

		weaponPowerup weaponPowerup = weaponObject.GetComponent<weaponPowerup>();
		weaponPowerup.weaponType = randomWeaponType;
		weaponPowerup.duration = 18;

	}

	private void spawnSuperPowerup() {

		List<List<int>> weaponCombos = weapons.playerSuperWeaponTypes();
		int ran = Random.Range(0,weaponCombos.Count);
		List<int> randomWeaponCombo = weaponCombos[ran];

		Vector3 verticalPosition = Camera.main.ViewportToWorldPoint(new Vector3(1.1f,Random.Range(0.1f,0.9f),0));
		Vector3 weaponPosition = new Vector3(verticalPosition.x,verticalPosition.y,0);
		
		GameObject weaponObject = Instantiate(superPowerupPrefab, weaponPosition, Quaternion.identity) as GameObject;
		weaponObject.GetComponent<Rigidbody2D>().AddForce(-transform.right * 100);
		
		superpowerup weaponPowerup = weaponObject.GetComponent<superpowerup>();
		weaponPowerup.weaponTypes = randomWeaponCombo;
		weaponPowerup.duration = 18;

	}


}
