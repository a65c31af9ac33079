/*
 * Drives a small skull enemy that is pushed left once at spawn with 6 life, then repeats a
 * two-second cycle without end: one second firing a pooled weapon from its top with a shooting
 * animation, then one second idle.
 */
using UnityEngine;
using System.Collections;

public class skullenemy : MonoBehaviour {

	private enemy enemyScript;
	
	private GameObject weapon;

	public GameObject skulltop;
	public GameObject skullbottom;
	
	private Animator skullTopAnimator;
	
	private weaponpooler weapons;

	private void Start () {

		skullTopAnimator = skulltop.GetComponent<Animator>();

		gameObject.GetComponent<Rigidbody2D>().AddForce (-Vector2.right * 100);
		GameObject weaponManager = GameObject.FindWithTag("weaponmanager");
		weapons = weaponManager.GetComponent<weaponpooler>();
		enemyScript = GetComponent<enemy>();
		enemyScript.life = 6;

		StartCoroutine(shootsequence());
	}

	private void Update () {
	
	}

	private IEnumerator shootsequence() {

		skullTopAnimator.Play("smallskullshoot");
		weapon = weapons.activateWeaponTypeOnHolderWithDuration(1, skulltop,0,false);

		yield return new WaitForSeconds(1);

		skullTopAnimator.Play("idle");

		weapon.GetComponent<standardWeaponBehaviour>().deActivateWeapon();
		yield return new WaitForSeconds(1);
		// Starting itself again as a new coroutine keeps the cycle going until the object is
		// destroyed.
		StartCoroutine(shootsequence());
	}
}
