/*
 * Boss that wanders the right side of the screen, drives a health bar and cycles through three
 * attacks. Start gathers the player, spawner, canvas and weapon pool, arms the eye weapons and
 * starts phases. Each attack sets splittingUp to pause Update's movement and ends by starting
 * phases again, so the attacks chain until the boss is destroyed. Life is lost only through
 * removeLife, which the pieces call when one is knocked out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class spiderboss : MonoBehaviour {

	private Vector2 destination;

	private Vector3 originalPosition;

	public int life;
	private int startingLife;
	private uicontroller userInterface;
	public GameObject topFrontLeg;
	public GameObject topFrontMiddleLeg;
	public GameObject topBackMiddleLeg;
	public GameObject topBackLeg;
	public GameObject bottomFrontLeg;
	public GameObject bottomFrontMiddleLeg;
	public GameObject bottomBackMiddleLeg;
	public GameObject bottomBackLeg;
	public GameObject body;
	public GameObject prefabBossExplosion;
	public GameObject prefabBossDestroyed;
	public GameObject bottomEye;
	public GameObject topEye;
	public GameObject arseTopWeapon;
	public GameObject arseBottomWeapon;
	public GameObject topWeapon;
	public GameObject bottomWeapon;
	private List<GameObject> pieces = new List<GameObject>();
	private weaponpooler weapons;
	private Animator bossAnimator;
	private bool hardMode;
	private bool splittingUp;
	private playershipbehaviour shipScript;

	private void Start() {

		shipScript = GameObject.FindGameObjectWithTag("player").GetComponent<playershipbehaviour>();
		// removeLife grants the perfect achievements only while this flag is still false, so it is
		// cleared when the boss appears.
		shipScript.beenHit = false;

		enemySpawner enemySpawnerScript = GameObject.FindGameObjectWithTag("enemyspawner").GetComponent<enemySpawner>();
		startingLife = 185;
		// Spawn levels above 9 raise life from 185 to 215 and set hardMode, which lowers the eye
		// weapons' bulletFrequency to 15 and makes every piece fire during splitUp.
		if(enemySpawnerScript.spawnLevel > 9) {
			startingLife = 215;
			hardMode = true;
		}

		splittingUp = false;
		life = startingLife;
		userInterface = GameObject.FindGameObjectWithTag("canvas").GetComponent<uicontroller>();
		userInterface.addBossHealthBar();

		originalPosition = this.transform.position;
		bossAnimator = this.GetComponent<Animator>();
		bossAnimator.Play("spiderwalking2");

		setupChildren();

		destination = new Vector2(Random.Range(1.85f,4.77f),Random.Range(-2f,2f));

		GameObject weaponManager = GameObject.FindWithTag("weaponmanager");
		weapons = weaponManager.GetComponent<weaponpooler>();

		topAndBottomWeapons(true);

		StartCoroutine(phases());
	}

	/// <summary>
	/// Collects the direct children of the eight legs and the body, not those objects themselves;
	/// each child needs spiderbosspiece and Rigidbody2D, since the attacks fetch both from every
	/// entry.
	/// </summary>
	private void setupChildren() {

		List<GameObject> legs = new List<GameObject>();
		legs.Add(topFrontLeg);
		legs.Add(topFrontMiddleLeg);
		legs.Add(topBackMiddleLeg);
		legs.Add(topBackLeg);
		legs.Add(bottomFrontLeg);
		legs.Add(bottomFrontMiddleLeg);
		legs.Add(bottomBackMiddleLeg);
		legs.Add(bottomBackLeg);
		legs.Add(body);

		foreach (GameObject leg in legs) {
			foreach(Transform child in leg.transform) {
				GameObject leg_anchor = child.gameObject;
				pieces.Add(leg_anchor);
			}
		}
	}
	private void Update() {

		if(splittingUp) {
			return;
		}

	    // Moves at 7 units per second only while both x and y differ from the destination; once
	    // either coordinate matches, the next frame picks a new destination instead.
	    if(transform.position.x != destination.x && transform.position.y != destination.y) {
			float step = (7) * Time.deltaTime;
			transform.position = Vector2.MoveTowards(transform.position, destination, step);
		} else {
			// New x is 60% to 90% across the screen, and y is anywhere from -2 to 2.
			Vector3 bossPosition = Camera.main.ViewportToWorldPoint(new Vector3(Random.Range(0.6f,0.9f),0));
			destination = new Vector2(bossPosition.x,Random.Range(-2f,2f));
		}
	}

	private IEnumerator phases() {

		yield return new WaitForSeconds(2f);

		// The integer Range gives 0 to 99: 0 to 32 splits up, 33 to 65 shoots and 66 to 99 spins.
		float rand = Random.Range(0,100);
		if(rand < 33) {
			StartCoroutine(splitUp());
		} else if(rand > 32 && rand < 66) {
			StartCoroutine(shoot());
		} else {
			StartCoroutine(spin());
		}
	}

	private IEnumerator splitUp() {

		// Pauses Update's movement and switches off the eye weapons for the whole split; both are
		// restored at the end.
		splittingUp = true;
		topAndBottomWeapons(false);

		bossAnimator.Play("spidershake");
		yield return new WaitForSeconds(0.4f);

		bossAnimator.Play("idle");
		foreach (GameObject piece in this.pieces) {
			spiderbosspiece pieceScript = piece.GetComponent<spiderbosspiece>();
			pieceScript.spreadOut();
		}
		Camera.main.GetComponent<moveCamera>().DoShake(0.06f);

		yield return new WaitForSeconds(0.3f);

		// The pieces launched by spreadOut keep sliding until their velocity is zeroed here, 0.3
		// seconds later.
		foreach (GameObject piece in this.pieces) {
			piece.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
		}

		// With shooterPiece 3 the fourth piece fires and then every third one (indices 3, 6, 9),
		// because the reset to 0 is followed by an increment to 1; in hard mode the counter stays
		// 0, so every piece fires, one piece per frame.
		int counter = 0;
		int shooterPiece = 3;
		if(hardMode) {
			shooterPiece = 0; //every piece shoots in hard mode!
		}
		foreach (GameObject piece in this.pieces) {

				if(counter == shooterPiece) {
					counter = 0;
					GameObject weapon = weapons.activateWeaponTypeOnHolderWithDuration(2,piece,0.2f,false);
					weapon.GetComponent<standardbulletweapon>().speed = 70;
				}

				if(!hardMode) {
					counter += 1;
				}

            yield return null;
        }

        yield return new WaitForSeconds(0.5f);
        foreach (GameObject piece in this.pieces) {
        	spiderbosspiece pieceScript = piece.GetComponent<spiderbosspiece>();
			// moveBack moves this many units per frame, so the pieces regroup more slowly here
			// than after shoot, which uses 0.5.
			pieceScript.resetSpeed = 0.2f;
			pieceScript.resetToOriginalPosition();
		}

		yield return new WaitForSeconds(0.5f);
		topAndBottomWeapons(true);

		bossAnimator.Play("spiderwalking2");
		splittingUp = false;
		StartCoroutine(phases());
	}

	private IEnumerator spin() {

		splittingUp = true;
		topAndBottomWeapons(false);

		// This quaternion is a 180 degree turn about the z axis.
		Quaternion targetRotation = new Quaternion(0.0f,0.0f,1.0f,0.0f);
		// Each frame covers a Time.deltaTime times 10 fraction of the remaining angle until
		// Quaternion.Angle reports zero.
		while(Quaternion.Angle(this.transform.rotation,targetRotation) != 0.0f)
	    {
	        this.transform.rotation = Quaternion.Slerp(this.transform.rotation,targetRotation,Time.deltaTime * 10);
	        yield return null;
	    }

		print(string.Empty + this.gameObject.transform.rotation);

		GameObject arse1 = weapons.activateWeaponTypeOnHolderWithDuration(7,arseTopWeapon,2.0f,false);

		// In hard mode both rear holders fire at once, the bottom spray starting at -25; the
		// bottom holder fires again one second later in either mode.
		if(hardMode) {
			GameObject arse2 = weapons.activateWeaponTypeOnHolderWithDuration(7,arseBottomWeapon,2.0f,false);
			arse2.GetComponent<bigbulletSpray>().startingSprayRotation = -25f;
		}
		yield return new WaitForSeconds(1f);

		GameObject arse3 = weapons.activateWeaponTypeOnHolderWithDuration(7,arseBottomWeapon,2.0f,false);

		yield return new WaitForSeconds(2f);

		// Clearing splittingUp before turning back lets the boss resume moving while it rotates
		// upright.
		splittingUp = false;
		while(Quaternion.Angle(this.transform.rotation,Quaternion.identity) != 0.0f)
	    {
	        this.transform.rotation = Quaternion.Slerp(this.transform.rotation,Quaternion.identity,Time.deltaTime * 10);
	        yield return null;
	    }

		topAndBottomWeapons(true);
		StartCoroutine(phases());
	}

	private IEnumerator shoot() {

		splittingUp = true;

		yield return new WaitForSeconds(0.5f);

	    foreach (GameObject piece in this.pieces) {

	    	spiderbosspiece pieceScript = piece.GetComponent<spiderbosspiece>();
	    	if(pieceScript.webShooter) {
	    		pieceScript.webShoot();
	    	}
	    }

		yield return new WaitForSeconds(0.7f);

		foreach (GameObject piece in this.pieces) {

			spiderbosspiece pieceScript = piece.GetComponent<spiderbosspiece>();
			if(pieceScript.webShooter) {

				pieceScript.resetSpeed = 0.5f;
				pieceScript.resetToOriginalPosition();

			}
		}

		yield return new WaitForSeconds(0.5f);

		splittingUp = false;
		StartCoroutine(phases());
	}

	public void removeLife() {

		// After life reaches zero, later calls stop here, so the achievements, explosions and
		// Destroy run only once.
		if(this.life <= 0) {
			return;
		}

		this.life -= 1;
		float nowLife = this.life;
		float totalLife = this.startingLife;
		// Both values are floats before the division, so 184 of 185 gives about 0.995 rather than
		// integer 0.
		userInterface.setBossHealthPercentage(nowLife/totalLife);

		if(this.life <= 0) {
			GameCenterContoller achievements = GameObject.FindGameObjectWithTag("unlockmanager").GetComponent<GameCenterContoller>();
			achievements.submitAchievement("giantspiderdown");

			if(!shipScript.beenHit) {
				achievements.submitAchievement("giantspiderperfect");	
			}

			if(hardMode) {
				achievements.submitAchievement("giantspiderhard");

				if(!shipScript.beenHit) {
					achievements.submitAchievement("giantspiderhardperfect");	
				}
			}

			Instantiate(prefabBossExplosion,this.gameObject.transform.position,Quaternion.identity);
			Instantiate(prefabBossDestroyed,Vector3.zero,Quaternion.identity);

			Camera.main.GetComponent<moveCamera>().DoShake(0.07f);
			Destroy(this.gameObject);
		}
	}

	private void topAndBottomWeapons(bool activate) {

		if(activate) {

			// The activated weapons are stored so that a later call with false deactivates these
			// exact objects; bulletFrequency is 30, or 15 in hard mode.
			this.topWeapon = weapons.activateWeaponTypeOnHolderWithDuration(8,topEye,0f,false);
			this.bottomWeapon = weapons.activateWeaponTypeOnHolderWithDuration(5,bottomEye,0f,false);
			this.topWeapon.GetComponent<twoshotweapon>().bulletFrequency = 30f;
			this.bottomWeapon.GetComponent<threeshotweapon>().bulletFrequency = 30f;

			if(hardMode) {
				this.topWeapon.GetComponent<twoshotweapon>().bulletFrequency = 15f;
				this.bottomWeapon.GetComponent<threeshotweapon>().bulletFrequency = 15f;
			}
		} else {

			standardWeaponBehaviour topWeaponScript = this.topWeapon.GetComponent<standardWeaponBehaviour>();
			topWeaponScript.deActivateWeapon();

			standardWeaponBehaviour bottomWeaponScript = this.bottomWeapon.GetComponent<standardWeaponBehaviour>();
			bottomWeaponScript.deActivateWeapon();
		}
	}
}
