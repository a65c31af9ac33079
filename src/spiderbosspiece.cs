/*
 * One breakable segment of the spider boss. Bullets lower its life through hitByBulletOfType, and
 * Update checks for death, which costs the boss one life, adds 10 to the player's score, hides the
 * sprite and revives the piece after one second. spreadOut and webShoot launch it with physics,
 * and resetToOriginalPosition glides it back to its starting local position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class spiderbosspiece : MonoBehaviour {

	public Vector3 originalPosition;
	public Rigidbody2D rigidBody;
	private BoxCollider2D polygon;

	public bool movingPhysics;
	private Vector3 lookPosition;

	public int gridx;

	public GameObject bossObject;
	private GameObject playerShip;
	public GameObject prefabExplosion;
	
	public int life;
	public bool dead;
	private SpriteRenderer childSprite;
	private Color oldColor;
	private Animator animController;
	private spiderboss boss;
	private AudioSource explodeAudio;
	public AudioSource hitAudio;
	public bool webShooter;

	public float resetSpeed;

	private void Start() {

		this.life = 4;
		this.dead = false;
		this.resetSpeed = 0.2f;

		this.boss = bossObject.GetComponent<spiderboss>();
		this.originalPosition = this.gameObject.transform.localPosition;

		this.movingPhysics = false;
		this.playerShip = GameObject.FindGameObjectWithTag("player");
		this.originalPosition = this.transform.localPosition;
		this.rigidBody = this.GetComponent<Rigidbody2D>();
		this.polygon = this.GetComponent<BoxCollider2D>();
		this.lookPosition = new Vector3(-this.transform.right.x,Random.Range(-10,10),0);

		GameObject childGameObject = this.transform.GetChild(0).gameObject;
		this.childSprite = childGameObject.GetComponent<SpriteRenderer>();
		this.animController = childGameObject.GetComponent<Animator>();

		this.setupAudio();
	}

	private void setupAudio() {

		// A clip named explode becomes explodeAudio; any other source becomes hitAudio, the last
		// one winning if there are several.
		AudioSource[] sounds = this.GetComponents<AudioSource>();
		foreach (AudioSource sound in sounds) {
			if(sound.clip.name == "explode") {
				explodeAudio = sound;
			} else {
				hitAudio = sound;
			}
		}
	}

	private void Update() {


		// Zeroing the velocity each frame keeps pieces in place between attacks; spreadOut and
		// webShoot set movingPhysics so their forces can act.
		if(!this.movingPhysics) {

			this.rigidBody.velocity = Vector2.zero;
		}

		this.checkLife();
	}


	public void hitByBulletOfType(int type) {

		if(this.dead) {
			return;
		}

		hitAudio.Play();
		this.life -= 1;
	}

	private void checkLife() {

		if(this.dead) {
			return;
		}

		if(this.life < 1) {
			// dead is set first, so later frames skip this block until relive clears it, which
			// gives one boss life point per knockout.
			this.dead = true;

			boss.removeLife();
			this.particleExplosion();
			StartCoroutine(relive());

			playerShip.GetComponent<playershipbehaviour>().addScore(10);
		}
	}

	public void resetToOriginalPosition() {

		StartCoroutine("moveBack");
	}

	private IEnumerator relive() {

		yield return new WaitForSeconds(1f);

		this.childSprite.color = oldColor;
		this.life = 4;
		this.dead = false;
		this.animController.Play("relive");
	}

	private void particleExplosion() {

		GameObject deathParticle = (GameObject)Instantiate(prefabExplosion, this.transform.position, Quaternion.identity);
		deathParticle.GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingLayerName = "ships";
        deathParticle.GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingOrder = 3;
		deathParticle.GetComponent<ParticleSystem>().startColor = this.childSprite.color;
		// The color is saved before the sprite is made clear because relive restores oldColor;
		// swapping these steps would revive the piece invisible.
		this.oldColor = this.childSprite.color;
		this.childSprite.color = Color.clear;

		this.explodeAudio.Play();
	}

	public void spreadOut() {

		this.movingPhysics = true;
		rigidBody.velocity = Vector2.zero;
		
		Quaternion look = Quaternion.LookRotation(boss.gameObject.transform.position - this.transform.position, this.transform.TransformDirection(Vector3.up)); 
		// Only the z and w parts of the look rotation are kept, so the piece turns only in the 2D
		// plane.
		this.transform.rotation = new Quaternion(0,0,look.z,look.w);

		// The integer Range gives a force of 400 to 549 along the piece's local negative x axis.
		rigidBody.AddForce(-this.transform.right * Random.Range(400,550));
	}

	public void webShoot() {

		this.movingPhysics = true;
		// The collider stays a trigger while launched, and moveBack clears the flag only once the
		// piece is home.
		this.polygon.isTrigger = true;
		this.transform.rotation = Quaternion.identity;

		rigidBody.AddForce(-this.transform.right * Random.Range(900,1000));
	}

	private IEnumerator moveBack() {

		this.movingPhysics = false;
		rigidBody.velocity = Vector2.zero;
		this.polygon.isTrigger = true;

		// Moves resetSpeed units per frame, so the return speed depends on frame rate.
		while(this.transform.localPosition.x != this.originalPosition.x || this.transform.localPosition.y != this.originalPosition.y) {

			yield return null;

			// The yield comes before the step, so the first move is on the next frame; MoveTowards
			// lands exactly on originalPosition, which ends the exact comparison.
			this.transform.localPosition = Vector3.MoveTowards(this.transform.localPosition,originalPosition, this.resetSpeed);	
		}

		rigidBody.velocity = Vector2.zero;
		this.polygon.isTrigger = false;
	}
}
