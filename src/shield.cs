/*
 * Makes the player's ship invincible for a time set by the unlocked shield level, follows the ship
 * each frame and spins two sprite children, then plays a finishing animation and removes itself.
 * While it exists, its trigger turns enemy bullets into friendly ones sent back the way they came.
 * It also sets to 0 the life of any enemy or live boss piece it touches.
 */
using UnityEngine;
using System.Collections;

public class shield : MonoBehaviour {

	private GameObject ship;
	private Animator shieldAnimator;
	private GameObject spriteChild;
	private GameObject spriteChild2;
	
	private Quaternion targetRotation;
	
	private unlockmanager unlocker;

	// Use this for initialization
	private void Start () {

		unlocker = GameObject.FindGameObjectWithTag("unlockmanager").GetComponent<unlockmanager>();

		ship = GameObject.FindGameObjectWithTag("player");
		shieldAnimator = gameObject.GetComponent<Animator>();
		// The coroutine runs up to its first yield inside this call, so ship must already be
		// assigned when it starts.
		StartCoroutine(DestroyShield());
		
		spriteChild = gameObject.transform.GetChild(0).gameObject;
		spriteChild2 = gameObject.transform.GetChild(1).gameObject;
		
		targetRotation = new Quaternion(0,0,1,0);
	}
	
	// Update is called once per frame
	private void Update () {

		if(ship != null) {
			transform.position = ship.transform.position;
		}
		
		spriteChild.transform.Rotate(0,500 * Time.deltaTime,250 * Time.deltaTime);
		spriteChild2.transform.Rotate(0,250 * Time.deltaTime,175 * Time.deltaTime);
		
	}
	
	private IEnumerator DestroyShield() {

		ship.GetComponent<playershipbehaviour>().invicible = true;
		yield return new WaitForSeconds(shieldDuration());
		shieldAnimator.Play("shieldfinish");
		// Invincibility lasts the level's duration plus this 1 second finish; at level 2 that is 5
		// + 1 = 6 seconds.
		yield return new WaitForSeconds(1);
		ship.GetComponent<playershipbehaviour>().invicible = false;
		Destroy(gameObject);
	}

	private float shieldDuration()
	{
		int unlockLevel = unlocker.unlockedShieldLevel();
		
		switch (unlockLevel)
		{
		case 1:
			return 4;
		case 2:
			return 5;
		case 3:
			return 6;
		// Levels other than 1 to 3 fall back to the level 1 duration of 4 seconds.
		default:
			return 4;
		}
	}
	
	private void OnTriggerEnter2D(Collider2D col) {

		if(col.gameObject.tag == "bullet") {
			var bulbehave = col.gameObject.GetComponent<bulletbehaviour>();
			// Bullets that are already friendly are left alone, so a bullet is reflected only on
			// its first contact.
			if(!bulbehave.friendly) {
				bulbehave.friendly = true;
				col.gameObject.GetComponent<SpriteRenderer>().color = Color.green;
				col.gameObject.GetComponent<Rigidbody2D>().velocity = -col.gameObject.GetComponent<Rigidbody2D>().velocity;
			}
		}
		
		if(col.gameObject.tag == "enemy") {
			enemy enemy = col.gameObject.GetComponent<enemy>();
			enemy.life = 0;
		}
		
		if(col.gameObject.tag == "bosspiece") {
			
			bosspiece bossp = col.gameObject.GetComponent<bosspiece>();

			// Boss pieces come as three component types, checked in turn; only a piece that is not
			// already dead has its life set to zero.
			if(bossp != null)
			{
				if(!bossp.dead) {
					bossp.life = 0;
				}
			}
			else if(col.gameObject.GetComponent<spiderbosspiece>())
			{
				spiderbosspiece spiderbossp = col.gameObject.GetComponent<spiderbosspiece>();
				if(!spiderbossp.dead) {
					spiderbossp.life = 0;
				}
			}
			else if(col.gameObject.GetComponent<hecticbosspiece>())
			{
				hecticbosspiece hecticbossp = col.gameObject.GetComponent<hecticbosspiece>();
				if(!hecticbossp.dead) {
					hecticbossp.life = 0;
				}
			}
			
		}

	}
}
