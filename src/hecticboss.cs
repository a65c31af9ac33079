using UnityEngine;

/// <summary>
/// The third boss: walks between random points as its siblings do, firing its two eye weapons, and
/// loses one life each time one of its pieces dies, until life reaches zero.
/// </summary>
public class hecticboss : MonoBehaviour {

	private Vector2 destination;

	public int life;
	private int startingLife;
	private uicontroller userInterface;
	public GameObject topEye;
	public GameObject bottomEye;
	public GameObject prefabBossExplosion;
	public GameObject prefabBossDestroyed;
	private GameObject topWeapon;
	private GameObject bottomWeapon;
	private weaponpooler weapons;
	private bool hardMode;

	private void Start() {

		playershipbehaviour shipScript = GameObject.FindGameObjectWithTag("player").GetComponent<playershipbehaviour>();
		shipScript.beenHit = false;

		enemySpawner enemySpawnerScript = GameObject.FindGameObjectWithTag("enemyspawner").GetComponent<enemySpawner>();
		startingLife = 185;
		// Above spawn level 9 the boss has more life and its eye weapons fire twice as often.
		if(enemySpawnerScript.spawnLevel > 9) {
			startingLife = 215;
			hardMode = true;
		}

		life = startingLife;
		userInterface = GameObject.FindGameObjectWithTag("canvas").GetComponent<uicontroller>();
		userInterface.addBossHealthBar();

		destination = new Vector2(Random.Range(1.85f,4.77f),Random.Range(-2f,2f));

		weapons = GameObject.FindWithTag("weaponmanager").GetComponent<weaponpooler>();
		topWeapon = weapons.activateWeaponTypeOnHolderWithDuration(8,topEye,0f,false);
		bottomWeapon = weapons.activateWeaponTypeOnHolderWithDuration(5,bottomEye,0f,false);
		topWeapon.GetComponent<twoshotweapon>().bulletFrequency = 30f;
		bottomWeapon.GetComponent<threeshotweapon>().bulletFrequency = 30f;

		if(hardMode) {
			topWeapon.GetComponent<twoshotweapon>().bulletFrequency = 15f;
			bottomWeapon.GetComponent<threeshotweapon>().bulletFrequency = 15f;
		}
	}

	private void Update() {

		if(transform.position.x != destination.x && transform.position.y != destination.y) {
			float step = (7) * Time.deltaTime;
			transform.position = Vector2.MoveTowards(transform.position, destination, step);
		} else {
			Vector3 bossPosition = Camera.main.ViewportToWorldPoint(new Vector3(Random.Range(0.6f,0.9f),0));
			destination = new Vector2(bossPosition.x,Random.Range(-2f,2f));
		}
	}

	/// <summary>
	/// Called once per destroyed piece; a dead boss ignores later calls.
	/// </summary>
	public void removeLife() {

		if(this.life <= 0) {
			return;
		}

		this.life -= 1;
		float nowLife = this.life;
		float totalLife = this.startingLife;
		userInterface.setBossHealthPercentage(nowLife/totalLife);

		if(this.life <= 0) {
			topWeapon.GetComponent<standardWeaponBehaviour>().deActivateWeapon();
			bottomWeapon.GetComponent<standardWeaponBehaviour>().deActivateWeapon();

			Instantiate(prefabBossExplosion,this.gameObject.transform.position,Quaternion.identity);
			Instantiate(prefabBossDestroyed,Vector3.zero,Quaternion.identity);

			Camera.main.GetComponent<moveCamera>().DoShake(0.07f);
			Destroy(this.gameObject);
		}
	}
}
