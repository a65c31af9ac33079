/*
 * Controls one destructible piece of the skull boss. It takes hits, explodes and tells the boss
 * when its life runs out, then comes back a second later with full life. Pieces are held in place
 * until moveOut launches them towards the player as physics bodies, and resetToOriginalPosition
 * glides them back to their start. Update pins or bounds the body's motion each frame and then
 * checks life.
 */
using UnityEngine;
using System.Collections;

public class bosspiece : MonoBehaviour {

    public Vector3 originalPosition;
    public Rigidbody2D rigidBody;
    private PolygonCollider2D polygon;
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
    private skullboss boss;

	// Use this for initialization
	void Start ()
    {
        life = 4;
        dead = false;
        boss = bossObject.GetComponent<skullboss>();
        movingPhysics = false;
        playerShip = GameObject.FindGameObjectWithTag("player");
        // The local position is stored so moveBack returns the piece to the same spot relative to
        // its parent.
        originalPosition = transform.localPosition;
        rigidBody = GetComponent<Rigidbody2D>();
        polygon = GetComponent<PolygonCollider2D>();
        lookPosition = new Vector3(-transform.right.x, Random.Range(-10, 10), 0);
        GameObject child = transform.GetChild(0).gameObject;
        childSprite = child.GetComponent<SpriteRenderer>();
        animController = child.GetComponent<Animator>();
        setupAudio();
    }

    private AudioSource explodeAudio;
    public AudioSource hitAudio;

    private void setupAudio()
    {
        AudioSource[] audios = GetComponents<AudioSource>();
        foreach (AudioSource audio in audios)
        {
            // The source whose clip is named explode becomes the explosion sound; any other
            // becomes the hit sound, with the last one found winning if there are several.
            if(audio.clip.name=="explode")
            {
                explodeAudio = audio;
            } else
            { 
                hitAudio = audio;
            }
        }
    }
	// Update is called once per frame
	void Update ()
    {
        // While the piece is not launched, velocity is cleared every frame, so collisions cannot
        // move it.
        if(movingPhysics==false)
        {
            rigidBody.velocity = Vector2.zero;
        } else {
            stopPiece();
        }
        checkLife();

    }

    private void stopPiece()
    {
        Vector3 topRight = Camera.main.ViewportToWorldPoint(new Vector3(1.1f, 0, 0));
        Vector3 bottomLeft = Camera.main.ViewportToWorldPoint(new Vector3(-0.3f, 0, 0));
        Vector3 topLeft = Camera.main.ViewportToWorldPoint(new Vector3(0, 1.3f, 0));
        Vector3 bottomRight = Camera.main.ViewportToWorldPoint(new Vector3(0, -0.3f, 0));
        // Stops the piece once it leaves a margin around the view: right of 110% of its width,
        // left of -30%, above 130% of its height or below -30%.
        if (transform.position.x > topRight.x || transform.position.x < bottomLeft.x || transform.position.y > topLeft.y || transform.position.y < bottomRight.y)
        {
            rigidBody.velocity = Vector2.zero;
            transform.rotation = Quaternion.identity;
        }
    }

    public void hitByBulletOfType(int type)
    {
        if (dead)
        {
            return;
        }
        hitAudio.Play();
        life--;
    }

    private void checkLife()
    {
        if (dead)
        {
            return;
        }
        // The dead flag makes this run once per death; hits are ignored until relive resets life
        // to 4, and four more hits then kill the piece again.
        if (life < 1)
        {
            dead = true;
            boss.removeLife();
            particleExplosion();
            StartCoroutine(relive());
            playerShip.GetComponent<playershipbehaviour>().addScore(10);
        }
    }

    public void resetToOriginalPosition()
    {
        StartCoroutine("moveBack");
    }

    IEnumerator moveBack()
    {
        movingPhysics= false;
        rigidBody.velocity = Vector2.zero;
        polygon.isTrigger = true;
        // Steps 0.4 units per frame, and MoveTowards lands exactly on the target, so the loop
        // ends: a piece 1.0 away arrives after three steps (0.4, 0.8, 1.0). The collider stays a
        // trigger meanwhile, so the piece passes through other bodies.
        while (transform.localPosition.x != originalPosition.x || transform.localPosition.y != originalPosition.y)
        {
            yield return null;
            transform.localPosition = Vector3.MoveTowards(transform.localPosition, originalPosition, 0.4f);
        }
        rigidBody.velocity = Vector2.zero;
        polygon.isTrigger = false;
    }

    IEnumerator relive()
    {
        yield return new WaitForSeconds(1);
        childSprite.color = oldColor;
        life = 4;
        dead = false;
        animController.Play("relive");
    }

   

    void particleExplosion()
    {
        GameObject explode = (GameObject)Instantiate(prefabExplosion, transform.position, Quaternion.identity);
        explode.GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingLayerName = "ships";
        explode.GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingOrder = 3;
        explode.GetComponent<ParticleSystem>().startColor = childSprite.color;
        // The colour is saved before it is cleared, so relive can restore it.
        oldColor = childSprite.color;
        childSprite.color = Color.clear;
        explodeAudio.Play();
    }

    public void moveOut()
    {
        movingPhysics = true;
        rigidBody.velocity = Vector2.zero;
        Quaternion targetRotation = Quaternion.LookRotation(playerShip.transform.position - transform.position, transform.TransformDirection(Vector3.up));
        // Keeping only the z and w parts of the look rotation turns the piece in the 2D plane. It
        // is then pushed along its negative right axis with a force of 500 to 649.
        transform.rotation = new Quaternion(0, 0, targetRotation.z, targetRotation.w);
        rigidBody.AddForce(-transform.right * Random.Range(500, 650));
    }

   
}
