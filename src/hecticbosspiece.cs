/*
 * Splits damage from death. hitByBulletOfType only lowers life while the piece is alive, and
 * Update's checkLife turns life below 1 into a death. It marks the piece dead first, so the boss
 * loses one life per death and not one per frame. The relive coroutine undoes the death a second
 * later, restoring the colour that particleExplosion saved before hiding the sprite. Start must
 * run before any hit, since it finds the boss, the player ship and the first child's sprite and
 * animator.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// One part of the hectic boss: takes four hits, explodes, costs the boss one life and revives after
/// a second, as the spider boss's pieces do.
/// </summary>
public class hecticbosspiece : MonoBehaviour {

	public GameObject bossObject;
	public GameObject prefabExplosion;

	public int life;
	public bool dead;
	private hecticboss boss;
	private GameObject playerShip;
	private Rigidbody2D rigidBody;
	private SpriteRenderer childSprite;
	private Color oldColor;
	private Animator animController;
	private AudioSource explodeAudio;
	public AudioSource hitAudio;

	private void Start() {

		this.life = 4;
		this.dead = false;
		this.boss = bossObject.GetComponent<hecticboss>();
		this.playerShip = GameObject.FindGameObjectWithTag("player");
		this.rigidBody = this.GetComponent<Rigidbody2D>();

		// The first child is the sprite object that the scene builder gives every piece.
		GameObject childGameObject = this.transform.GetChild(0).gameObject;
		this.childSprite = childGameObject.GetComponent<SpriteRenderer>();
		this.animController = childGameObject.GetComponent<Animator>();

		// Sources are told apart by clip name; any clip not named explode becomes hitAudio.
		foreach (AudioSource sound in this.GetComponents<AudioSource>()) {
			if(sound.clip.name == "explode") {
				explodeAudio = sound;
			} else {
				hitAudio = sound;
			}
		}
	}

	private void Update() {

		// The pieces stay pinned to the boss; only the boss itself walks.
		this.rigidBody.velocity = Vector2.zero;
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
			this.dead = true;

			boss.removeLife();
			this.particleExplosion();
			StartCoroutine(relive());

			playerShip.GetComponent<playershipbehaviour>().addScore(10);
		}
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
		// Saved here and restored by relive; until then the sprite stays fully transparent.
		this.oldColor = this.childSprite.color;
		this.childSprite.color = Color.clear;

		this.explodeAudio.Play();
	}
}
