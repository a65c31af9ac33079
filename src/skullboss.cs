/*
 * Runs a skull boss fight in which the boss drifts toward random points on the right of the screen
 * while a coroutine chain picks one of three attack phases every two seconds. Each phase starts
 * the next pick when it ends. Weapons come from the weapon pool and are attached to the boss's
 * parts; the top and jaw guns fire between phases and are switched off for the bite and split
 * phases. removeLife takes the damage, updates the health bar and, at zero, switches off the
 * weapons, submits achievements and destroys the boss.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class skullboss : MonoBehaviour {

	public GameObject skullTop;
	public GameObject skullJaw;
	/// <summary>
	/// Filled by setupChildren with every top piece except the eyes and every jaw piece;
	/// splitUpPhase moves them through their bosspiece components.
	/// </summary>
	public List<GameObject> skullPieces = new List<GameObject>();
	public List<Vector3> originalPositions = new List<Vector3>();
	
	private Vector2 destination;
	
	private Vector3 originalPosition;
	
	/// <summary>
	/// Set during every attack phase, not only the split, so Update stops moving the boss while any
	/// phase runs.
	/// </summary>
	private bool splittingUp;
	
	public GameObject lefteye;
	public GameObject righteye;
	
	public GameObject leftWeapon;
	public GameObject rightWeapon;
	
	public GameObject topWeapon;
	public GameObject bottomWeapon;
	public GameObject extraWeapon;
	private GameObject mouthWeapon;
	private GameObject mouthWeapon2;
	
	public GameObject prefabBossExplosion;
	public GameObject prefabBossDestroyed;
	
	private Animator skullAnimator;
	
	private weaponpooler weapons;
	
	public GameObject skullprefab;
	
	public int life;
	private int startingLife;

	private uicontroller userInterface;

	private playershipbehaviour shipScript;
	
	private bool hardMode;

	private void Start () {

		enemySpawner spawner = GameObject.FindGameObjectWithTag("enemyspawner").GetComponent<enemySpawner>();
		shipScript = GameObject.FindGameObjectWithTag("player").GetComponent<playershipbehaviour>();
		// Cleared here so the perfect achievements in removeLife depend only on beenHit being set
		// during this fight.
		shipScript.beenHit = false;

		startingLife = 160;
		
		// Spawn level 10 and above gives 215 life instead of 160 and turns on the extra gun and
		// the second mouth spray.
		if(spawner.spawnLevel > 9)
		{
			startingLife = 215;
			hardMode = true;
		}

		life = startingLife;
		
		userInterface = GameObject.FindGameObjectWithTag("canvas").GetComponent<uicontroller>();
		userInterface.addBossHealthBar();

		originalPosition = transform.position;
		splittingUp = false;
		
		
		
		destination = new Vector2(Random.Range(1.85f, 4.77f), Random.Range(-2f,2f));
		
		setupChildren();
		
		skullAnimator = GetComponent<Animator>();
		
		skullAnimator.Play("skullbyte");
		
		StartCoroutine(phases());
		
		GameObject weaponManager = GameObject.FindWithTag("weaponmanager");
		
		weapons = weaponManager.GetComponent<weaponpooler>();
		
		topAndBottomWeapons(true);
	}
	
	private void setupChildren()
	{

		// Alternates grey shading piece by piece and carries the flag from the top loop into the
		// jaw loop, so the pattern continues across both; the eyes are skipped and get neither
		// shading nor a place in skullPieces.
		bool shouldGetShade = false;
		foreach (Transform child in skullTop.transform) {

			if(child.gameObject == lefteye || child.gameObject == righteye)
			{
				//leave alone
				continue;
			}
			
			skullPieces.Add(child.gameObject);
			

			GameObject childsChild = child.GetChild(0).gameObject;
			SpriteRenderer spriteRenderer = childsChild.GetComponent<SpriteRenderer>();
			
			if(shouldGetShade)
			{
				shouldGetShade = false;
				spriteRenderer.color = Color.grey;
			}
			else
			{
				shouldGetShade = true;
			}
			
		}

		foreach (Transform child in skullJaw.transform) {
						
			skullPieces.Add(child.gameObject);
			
			GameObject childsChild = child.GetChild(0).gameObject;
			SpriteRenderer spriteRenderer = childsChild.GetComponent<SpriteRenderer>();
			if(shouldGetShade)
			{
				shouldGetShade = false;
				spriteRenderer.color = Color.grey;
			}
			else
			{
				shouldGetShade = true;
			}
			
		}
	}

	private IEnumerator phases() {

		yield return new WaitForSeconds(2);
		
		
		// The int overload of Random.Range gives 0 to 99: 0 to 32 picks the split (33 values), 33
		// to 65 the eye laser (33 values) and 66 to 99 the bite (34 values).
		float rand = Random.Range(0,100);
		
		if(rand < 33)
		{
			StartCoroutine(splitUpPhase());
		}
		else if(rand > 32 && rand < 66)
		{
			StartCoroutine(eyeLaserPhase());
		}
		else
		{
			StartCoroutine(skullBitePhase());
		}
		
	}
	
	private IEnumerator eyeLaserPhase() {

		splittingUp = true;

		skullAnimator.Play("gaze");
		
		yield return new WaitForSeconds(0.3f);
		
		rightWeapon = weapons.activateWeaponTypeOnHolderWithDuration(3, righteye, 0,false);
		rightWeapon.GetComponent<rapidfireweapon>().bulletFrequency = 1f;
		rightWeapon.GetComponent<rapidfireweapon>().speed = 300f;
		
		leftWeapon = weapons.activateWeaponTypeOnHolderWithDuration(4, lefteye, 0,false);
		
		yield return new WaitForSeconds(3);
		
		rightWeapon.GetComponent<standardWeaponBehaviour>().deActivateWeapon();

		leftWeapon.GetComponent<standardWeaponBehaviour>().deActivateWeapon();
		
		skullAnimator.Play("skullbyte");
		
		
		splittingUp = false;
		// Hands control back to phases, so the chain begun in Start keeps cycling, with a 2 second
		// wait before each new phase.
		StartCoroutine(phases());
		
	}
	
	private IEnumerator skullBitePhase() {

		splittingUp = true;
		
		topAndBottomWeapons(false);
		
		skullAnimator.Play("bite");
		
		mouthWeapon = weapons.activateWeaponTypeOnHolderWithDuration(7, skullJaw, 0, false);
		
		bigbulletSpray weaponScript = mouthWeapon.GetComponent<bigbulletSpray>();
		
		weaponScript.startingSprayRotation = -50;
		
		mouthWeapon2 = null;
		
		if(hardMode)
		{
			// Hard mode adds a second spray on the jaw, starting at -40 next to the first one's
			// -50.
			mouthWeapon2 = weapons.activateWeaponTypeOnHolderWithDuration(7, skullJaw, 0,false);
			bigbulletSpray weaponScript2 = mouthWeapon2.GetComponent<bigbulletSpray>();
			weaponScript2.startingSprayRotation = -40;
		}
		
		// Five rounds of 0.5 + 0.09 seconds make about 2.95 seconds of biting, with a small camera
		// shake in each round.
		for(int index = 0; index < 5; index++) {
			yield return new WaitForSeconds(0.5f);
			Camera.main.GetComponent<moveCamera>().DoShake(0.05f);
			yield return new WaitForSeconds(0.09f);
		}
		
		mouthWeapon.GetComponent<standardWeaponBehaviour>().deActivateWeapon();
		
		if(mouthWeapon2 != null)
		{
			mouthWeapon2.GetComponent<standardWeaponBehaviour>().deActivateWeapon();
		}
		
		skullAnimator.Play("skullbyte");
		
		splittingUp = false;
		
		topAndBottomWeapons(true);
		
		StartCoroutine(phases());
	}
	
	private IEnumerator splitUpPhase() {

		splittingUp = true;
		
		topAndBottomWeapons(false);
		
		skullAnimator.Play("idle");
		
		// Columns 1 to 9 move out one after another, 0.1 seconds apart, by matching each piece's
		// gridx to the loop index; pieces with other gridx values stay in place but are still
		// reset below.
		for(int index = 1; index < 10; index++)
		{
			
			foreach(GameObject skullPiece in skullPieces)
			{
				bosspiece skullPieceScript = skullPiece.GetComponent<bosspiece>();
				if(skullPieceScript.gridx == index)
				{
					skullPieceScript.moveOut();
				}
			}
			
			yield return new WaitForSeconds(0.1f);
		}
		
		foreach(GameObject skullPiece in skullPieces)
		{
			
			bosspiece skullPieceScript = skullPiece.GetComponent<bosspiece>();
			skullPieceScript.resetToOriginalPosition();
			
			// Resets one piece per frame, so the skull reassembles over several frames rather than
			// all at once.
			yield return null;
		}
		
		yield return new WaitForSeconds(0.5f);

		skullAnimator.Play("skullbyte");
		
		splittingUp = false;
		
		topAndBottomWeapons(true);
		
		StartCoroutine(phases());
	}
	
	private void topAndBottomWeapons(bool activate)
	{
		
		if(activate)
		{
			topWeapon = weapons.activateWeaponTypeOnHolderWithDuration(5, skullTop, 0,false);
			bottomWeapon = weapons.activateWeaponTypeOnHolderWithDuration(5, skullJaw, 0,false);
			
			topWeapon.GetComponent<threeshotweapon>().bulletFrequency = 40f;
			bottomWeapon.GetComponent<threeshotweapon>().bulletFrequency = 40f;
			
			if(hardMode)
			{
				extraWeapon = weapons.activateWeaponTypeOnHolderWithDuration(5, gameObject, 0,false);
				extraWeapon.GetComponent<threeshotweapon>().bulletFrequency = 15f;
			}
			
		}
		else
		{
			topWeapon.GetComponent<standardWeaponBehaviour>().deActivateWeapon();
			bottomWeapon.GetComponent<standardWeaponBehaviour>().deActivateWeapon();
			
			// Only the extra gun is checked for null, because it exists only in hard mode; the top
			// and bottom guns were created by the activate call in Start, which runs before any
			// phase.
			if(extraWeapon != null)
			{
				extraWeapon.GetComponent<standardWeaponBehaviour>().deActivateWeapon();
			}
			
		}
		
	}

	public void removeLife() {

		// Hits after death are ignored, so the death sequence below runs only once.
		if(life <= 0)
		{
			return;
		}
		
		life -= 1;
		
		// Converted to float so the ratio is not integer division; for example, 160 life after one
		// hit gives 159/160 = 0.99375.
		float bossLife = life;
		float originalLife = startingLife;
		
		userInterface.setBossHealthPercentage(bossLife/originalLife);
		if(life <= 0) {

			if(topWeapon != null)
			{
				topWeapon.GetComponent<standardWeaponBehaviour>().deActivateWeapon();
			}

			if(bottomWeapon != null)
			{
				bottomWeapon.GetComponent<standardWeaponBehaviour>().deActivateWeapon();
			}
			
			if(rightWeapon != null)
			{
				rightWeapon.GetComponent<standardWeaponBehaviour>().deActivateWeapon();
			}

			if(leftWeapon != null)
			{
				leftWeapon.GetComponent<standardWeaponBehaviour>().deActivateWeapon();
			}

			if(extraWeapon != null)
			{
				extraWeapon.GetComponent<standardWeaponBehaviour>().deActivateWeapon();
			}

			if(mouthWeapon != null)
			{
				mouthWeapon.GetComponent<standardWeaponBehaviour>().deActivateWeapon();
			}

			if(mouthWeapon2 != null)
			{
				mouthWeapon2.GetComponent<standardWeaponBehaviour>().deActivateWeapon();
			}

			// The boss-down achievement is always sent; the perfect ones also need beenHit to be
			// unset, and the hard ones need hard mode.
			GameCenterContoller gContoller = GameObject.FindGameObjectWithTag("unlockmanager").GetComponent<GameCenterContoller>();
			gContoller.submitAchievement("giantskulldown");
			
			if(!shipScript.beenHit)
			{
				gContoller.submitAchievement("giantskullperfect");
			}

			if(hardMode)
			{
				gContoller.submitAchievement("giantskullhard");
				
				if(!shipScript.beenHit)
				{
					gContoller.submitAchievement("giantskullhardperfect");
				}
			}


			Instantiate(prefabBossExplosion, gameObject.transform.position, Quaternion.identity);
			// The destroyed prefab spawns at the world origin, while the explosion spawns at the
			// boss.
			Instantiate(prefabBossDestroyed, Vector3.zero, Quaternion.identity);
			Camera.main.GetComponent<moveCamera>().DoShake(0.07f);
			
			Destroy(gameObject);
			
		}
	}

	private void Update () {
		if(splittingUp)
		{
			return;
		}

		// Moves at 6 units per second while both x and y still differ from the destination; once
		// either coordinate matches, a new target is picked between 60 and 90 percent of the
		// screen width, with y from -2 to 2.
		if (transform.position.x != destination.x && transform.position.y != destination.y) {
			var step = 6 * Time.deltaTime;
			transform.position = Vector2.MoveTowards(transform.position, destination, step);
		}else{
			Vector3 somePoint = Camera.main.ViewportToWorldPoint(new Vector3(Random.Range(0.6f,0.9f),0,0));
			destination = new Vector2(somePoint.x, Random.Range(-2f,2f));
		}
	}
}
