/*
 * Enemy pushed left once at start, given life 9, and firing from its own position for one second
 * in every two.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class sprayenemy : MonoBehaviour {

	private enemy enemyScript;
	private GameObject weapon;
	private weaponpooler weapons;

	// Use this for initialization
	private void Start() {
		
		GetComponent<Rigidbody2D>().AddForce(-Vector2.right*100f);
		this.weapons = GameObject.FindWithTag("weaponmanager").GetComponent<weaponpooler>();
		this.enemyScript = this.GetComponent<enemy>();

		enemyScript.life = 9;

		StartCoroutine(shootsequence());
	}

	// Update is called once per frame
	private void Update() {
	}

	private IEnumerator shootsequence() {

		weapon = weapons.activateWeaponTypeOnHolderWithDuration(7,this.gameObject,1.0f,false);

		yield return new WaitForSeconds(2f);

		// Each pass starts a new coroutine and lets the current one end, which repeats the cycle
		// until the object is destroyed.
		StartCoroutine(shootsequence());
	}
}
