/*
 * Runs the player ship. Start reads starting continues and hearts from unlockmanager, loads touch
 * sensitivity, fills the UI hearts and equips weapon type 1 through weaponpooler. Update, which is
 * skipped while the pause interface exists, reads touches to drag the ship vertically and to fire
 * the stored special from the right side of the screen. FixedUpdate ticks the combo timer that
 * addScore refills. Bullet, enemy and boss-piece hits go through reduceLifeByAmount, which either
 * grants two seconds of invincibility or calls died; died pauses weapons and powerups and tells
 * the UI the game ended, and continueGame reverses those steps.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Analytics;
using UnityEngine.EventSystems; //Needed for event system.

//Attach this script to the player ship object.
public class playershipbehaviour : MonoBehaviour
{
    public bool shipIsMoving = false;
    private GameObject mainWeapon;
    public List<GameObject> currentWeapons = new List<GameObject>();
    public GameObject prefabDied;
    public GameObject explosionObject;
    public GameObject spriteObject;
    public GameObject shieldPrefab;
    public GameObject bulletChangerPrefab;
    public GameObject bombPrefab;
    public GameObject helperPrefab;
    public GameObject timeStopPrefab;
    public GameObject deflectorPrefab;
    public GameObject powerUpSpawner;
    private weaponpooler weapons;
    private float shipStartingY;
    private float mouseStartingY;
    public int life;
    public bool invicible;
    private Animator shipAnimator;
    public bool dead = false;
    public GameObject canvasObject;
    private uicontroller userInterface;
    public int score;
    public AudioSource explodeAudio;
    public AudioSource powerupAudio;
    public AudioSource playerHurtAudio;
    /// <summary>
    /// Number of FixedUpdate ticks a combo survives after a scoring hit; Start sets it to 100.
    /// </summary>
    private int comboRate;
    private int comboCountDown = 0;
    /// <summary>
    /// Score multiplier used by addScore; it rises by one per addScore and drops back to 1 whenever
    /// the combo countdown runs out.
    /// </summary>
    public int comboModifier;
    public bool stopComboCountDown = false;
    public int stageDiedOn;
    public int diedSpawnLevel;
    public int currentSpecialPowerup;
    public int continues;
    private unlockmanager unlocker;
    public bool beenHit = false;
    /// <summary>
    /// Scales vertical drag distance; it is stored in the "touch" pref by this class and by the
    /// pause screen.
    /// </summary>
    public float touchSensitivity;

    // Use this for initialization
    void Start()
    {
        beenHit = false;
        unlocker = GameObject.FindGameObjectWithTag("unlockmanager").GetComponent<unlockmanager>();

        continues = unlocker.numberOfStartingContinues();
        currentSpecialPowerup = 1;
        stopComboCountDown = false;
        life = unlocker.numberOfStartingHearts();

        setupAudio();

        userInterface = canvasObject.GetComponent<uicontroller>();
        userInterface.specialChanged(currentSpecialPowerup);

        touchSensitivity = PlayerPrefs.GetFloat("touch");
        // PlayerPrefs.GetFloat returns 0 for a missing key, so 0 is treated as unset and replaced
        // with a default of 1.
        if(touchSensitivity == 0.0f)
        {
            touchSensitivity = 1.0f;
            PlayerPrefs.SetFloat("touch", 1.0f);
        }

		// One UI heart is added per starting life; addHeart and removeHeart keep the display in
		// step with life afterwards.
		for (int i = 0; i < life; ++i)
		{
            userInterface.addHeart();
		}

        dead = false;
        comboRate = 100;
        comboCountDown = 0;
        Application.targetFrameRate = 60;
        shipAnimator = spriteObject.GetComponent<Animator>();

        //activates starting weapon.
        GameObject weaponManager = GameObject.FindWithTag("weaponmanager");
        weapons = weaponManager.GetComponent<weaponpooler>();
        // The starting weapon is kept apart from currentWeapons, so died and continueGame pause
        // and resume it separately.
        mainWeapon = weapons.activateWeaponTypeOnHolderWithDuration(1, this.gameObject, 0.0f, true);
    }

    void setupAudio()
    {
        //setup sound effects
        AudioSource[] srcs = GetComponents<AudioSource>();
        foreach (AudioSource audioSrc in srcs)
        {
            // Sources are matched by clip name with three independent checks. A source matching
            // none of them leaves the inspector-assigned field as it was.
            if (audioSrc.clip.name == "explode")
            {
                explodeAudio = audioSrc;
            }

            if (audioSrc.clip.name == "playerhurt")
            {
                playerHurtAudio = audioSrc;
            }

            //overlapping
            if (audioSrc.clip.name == "powerup")
            {
                powerupAudio = audioSrc;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        //Stop and do nothing if paused is on screen.
        if (userInterface.pausedInterface != null)
        {
            return;
        }

        shipMovementTVOS();
    }

    //Used for physics calculations.
    void FixedUpdate()
    {
        comboCountTick();
    }

    //the game center score needs to never be touched by other badies.
    public void addScore(int scoreToAdd)
    {
        // The multiplier is applied before it is increased. For example, with a modifier of 3,
        // adding 10 gives +30 and the modifier becomes 4.
        score += (scoreToAdd * comboModifier);
        userInterface.scoreChanged(score);
        comboModifier += 1;

        // The modifier rises by exactly one per call, so each threshold is hit once per unbroken
        // streak.
        if (comboModifier == 500)
        {
            GameCenterContoller gcc = GameObject.FindGameObjectWithTag("unlockmanager").GetComponent<GameCenterContoller>();
            gcc.submitAchievement("500combo");
        }

        if (comboModifier == 1000)
        {
            GameCenterContoller gcc = GameObject.FindGameObjectWithTag("unlockmanager").GetComponent<GameCenterContoller>();
            gcc.submitAchievement("1000combo");
        }

        userInterface.comboChanged(comboModifier);
        // Refilling the countdown lets the streak survive another comboRate fixed ticks without
        // scoring.
        comboCountDown = comboRate;
    }

    //for the extra live powerups that award points
    public void addScoreWithNoMultiplier(int scoreToAdd)
    {
        // Neither the multiplier nor the combo timer is touched here.
        this.score += scoreToAdd;
        userInterface.scoreChanged(score);
    }

    public void changeSpecial(int newSpecial)
    {
        currentSpecialPowerup = newSpecial;
        userInterface.specialChanged(currentSpecialPowerup);
    }

    public void comboCountTick()
    {
        // While this flag is set the timer is frozen and the current multiplier is kept.
        if (stopComboCountDown == true)
        {
            return;
        }

        comboCountDown -= 1;

        // The countdown keeps decreasing below zero, so after a streak ends this branch resets the
        // modifier to 1 on every tick until addScore refills it.
        if (comboCountDown < 1)
        {
            comboModifier = 1;
            userInterface.comboCountDown(0.0f); //this modifies the special meter.
            userInterface.comboChanged(comboModifier);
        }
        else
        {
            float countDown = comboCountDown;
            float rate = comboRate;
            // Fraction for the UI meter. Right after addScore the first tick leaves 99, and 99/99
            // gives 1.0; at 50 it gives about 0.505.
            userInterface.comboCountDown(countDown / (rate - 1.0f));
        }
    }

    public void addWeapon(int type, float duration)
    {
        // The pooled weapon is stored so died and continueGame can pause and resume it.
        currentWeapons.Add(weapons.activateWeaponTypeOnHolderWithDuration(type, this.gameObject, duration, true));
    }

    public void hitByBullet(bulletbehaviour bulletScript)
    {
        //return if invincible or dead
        if (invicible == true || dead == true)
        {
            return;
        }

        playerHurtAudio.Play();

        // The bullet goes back to its pool only when damage is taken; while the ship is invincible
        // or dead it keeps flying.
        bulletScript.bulletpool.deActivateBullet(bulletScript.gameObject, bulletScript.type);
        reduceLifeByAmount(1);
    }

    /// <summary>
    /// WaitForSeconds uses scaled time, so the two invincible seconds are stretched while timeScale
    /// is 0.
    /// </summary>
    IEnumerator invicibiltyFrames()
    {
        invicible = true;
        shipAnimator.Play("invincibleflash");
        yield return new WaitForSeconds(2);
        shipAnimator.Play("Idle");
        invicible = false;
    }

    void reduceLifeByAmount(int amount)
    {
        beenHit = true;
        // One heart is removed per call whatever the amount; every caller in this class passes 1.
        life -= amount;
		userInterface.removeHeart();

        //if dead
        if (life <= 0)
        {
            // Death skips the invincibility frames; continueGame starts them instead.
            died();
        }
        else
        {
            StartCoroutine(invicibiltyFrames());
        }
    }

    public void addLife(int amount)
    {
        life += amount;
        userInterface.addHeart();
    }

    public void activateCurrentSpecial()
    {
        if (dead)
        {
            return;
        }

        // Values 1 to 6 each spawn or start one special, and 0 means none is held.
        switch (currentSpecialPowerup)
        {
            case 0:
                //don't activate anything
                break;

            case 1:
                activateShield();
                break;

            case 2:
                activateBulletChanger();
                break;

            case 3:
                activateBomb();
                break;

            case 4:
                activateHelper();
                break;

            case 5:
                activateTimeStop();
                break;

            case 6:
                activateDeflector();
                break;

            default:
                break;
        }

        // The slot is cleared after any value, including unknown ones, so each pickup fires once.
        currentSpecialPowerup = 0;
        userInterface.specialChanged(currentSpecialPowerup);
    }

    public void activateShield()
    {
        GameObject.Instantiate(shieldPrefab, this.transform.position, Quaternion.identity);
    }

    public void activateBulletChanger()
    {
        // The bullet changer is placed at y 0 on the ship's x, not at the ship's height.
        GameObject.Instantiate(bulletChangerPrefab, new Vector3(this.transform.position.x, 0, this.transform.position.z), Quaternion.identity);
    }

    public void activateBomb()
    {
        GameObject.Instantiate(bombPrefab, transform.position, Quaternion.identity);
    }

    public void activateHelper()
    {
        // The helper spawns 1 unit behind and 0.6 below the ship.
        GameObject.Instantiate(helperPrefab, new Vector3(transform.position.x - 1.0f, transform.position.y - 0.60f, transform.position.z), Quaternion.identity);
    }

    public void activateTimeStop()
    {
        GameObject.Instantiate(timeStopPrefab, transform.position, Quaternion.identity);
    }

    public void activateDeflector()
    {
        StartCoroutine(fireDeflectors());
    }

    IEnumerator fireDeflectors()
    {
        // Three deflectors are fired 0.7 seconds apart. A shot is skipped if the ship has died by
        // then, but the waits still run.
        for (int i = 0; i < 3; ++i)
        {
            if (!dead)
            {
                GameObject.Instantiate(deflectorPrefab, transform.position, Quaternion.identity);
            }
            yield return new WaitForSeconds(0.7f);
        }
    }

    //use touch
    private void shipMovementTVOS()
    {
        // Quick 2-finger touch test for the special ability
        if (Input.touchCount > 0)
        {
            // Only the first touch in the Began phase this frame is checked; the break stops the
            // loop after it. It fires the special when it lands right of viewport x 0.65, the
            // rightmost 35% of the screen.
            foreach (Touch t in Input.touches)
            {
                // Note: with the Siri remote you normally don't ever leave
                // the .Began state, which is detected as a .Stationary
                // state here (i.e. the finger is always touching the original
                // pad spot)
                if (t.phase == TouchPhase.Began)
                {
                    //Slight update to use screen points instead of coordinates
                    Vector3 pointX = Camera.main.ScreenToWorldPoint(t.position);
                    Vector3 mid
                            = Camera.main.ViewportToWorldPoint(
                                    new Vector3(0.65f, 0, 0));
                    if (pointX.x > mid.x)
                    {
                        // Fire off any special ability
                        activateCurrentSpecial();
                    }

                    break;
                }
            }
        }

        if (Input.touchCount > 0)
        {
            // A new first touch records the finger's and the ship's starting y as anchors for a
            // relative drag.
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                //sets up the starting mouse point.
                //gets the object position.
                Vector3 point = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
                mouseStartingY = point.y;

                shipStartingY = transform.position.y;

                shipIsMoving = true; //makes the ship start following the touch
            }
        }

        //while touching
        if (shipIsMoving == true)
        {
            //gets the object position.
            Vector3 point = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
            // The ship's y becomes its start y plus the finger's movement times sensitivity. For
            // example, a start of 1.0, a finger moved 0.5 and a sensitivity of 2 give y 2.0.
            float changeInY = point.y - mouseStartingY; //how much has changed from where we first clicked the object.

            //now change it by the sensitivity
            changeInY = changeInY * touchSensitivity;

            point = new Vector3(transform.position.x, shipStartingY + changeInY, transform.position.z);
            Vector3 pointX = Camera.main.WorldToViewportPoint(point);

            // A target outside the open 0 to 1 viewport range is dropped for that frame rather
            // than clamped, so the ship stays where it was.
            if (pointX.y < 1.0f && pointX.y > 0.0f)
            {
                this.transform.position = point;
            }
        }

        //User Input Control
        if (Input.touchCount > 0)
        {
            //if let go
            if (Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(0).phase == TouchPhase.Canceled)
            {
                // Lifting or cancelling the first touch stops the drag until a new touch begins.
                shipIsMoving = false; //leave
            }
        }
    }

    // use mouse
    private void shipMovement()
    {
        //DRAGGING
        if (Input.GetMouseButtonDown(0))
        {
            //sets up the starting mouse point.
            //gets the object position.
            Vector3 point = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            mouseStartingY = point.y;

            //Slight update to use screen points instead of coordinates
            Vector3 mid
                    = Camera.main.ViewportToWorldPoint(
                            new Vector3(0.65f, 0, 0));
            // On a mouse press, a click right of viewport x 0.65 fires the special and still
            // starts a drag from the same press.
            if (point.x > mid.x)
            {
                activateCurrentSpecial();
            }
            shipStartingY = transform.position.y;

            shipIsMoving = true; //makes the ship start following the touch
        }

        //while touching
        if (shipIsMoving == true)
        {
            //gets the object position.
            Vector3 point = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            float changeInY = point.y - mouseStartingY; //how much has changed from where we first clicked the object.

            //now change it by the sensitivity
            changeInY = changeInY * touchSensitivity;

            point = new Vector3(transform.position.x, shipStartingY + changeInY, transform.position.z);
            Vector3 pointX = Camera.main.WorldToViewportPoint(point);

            if (pointX.y < 1.0f && pointX.y > 0.0f)
            {
                this.transform.position = point;
            }
        }

        //User Input Control
        if (Input.GetMouseButtonUp(0))
        {
            shipIsMoving = false; //leave
        }
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        //stop code if dead.
        if (dead == true)
        {
            return;
        }

        // The three boss-piece component types are tried in order. Each one kills the piece and
        // costs one life, unless the piece is already dead or the ship is invincible.
        if (col.gameObject.tag == "bosspiece")
        {
            bosspiece bp = col.gameObject.GetComponent<bosspiece>();

            if (bp != null)
            {
                if (!bp.dead && invicible == false)
                {
                    bp.life = 0;
                    reduceLifeByAmount(1);
                }
            }
            else if (col.gameObject.GetComponent<spiderbosspiece>() != null)
            {
                spiderbosspiece spider = col.gameObject.GetComponent<spiderbosspiece>();
                if (!spider.dead && invicible == false)
                {
                    spider.life = 0;
                    reduceLifeByAmount(1);
                }
            }
            else if (col.gameObject.GetComponent<hecticbosspiece>() != null)
            {
                hecticbosspiece hSpider = col.gameObject.GetComponent<hecticbosspiece>();
                if (!hSpider.dead && invicible == false)
                {
                    hSpider.life = 0;
                    reduceLifeByAmount(1);
                }
            }
        }

        if (col.gameObject.tag == "enemy")
        {
            //the force going away from the ship will kill the enemy.
            enemy en = col.gameObject.GetComponent<enemy>();
            if (invicible == false)
            {
                // Setting the enemy's life to 0 kills it even though the ship takes the damage.
                en.life = 0;
                reduceLifeByAmount(1);
            }
        }
    }

    private void died()
    {
        dead = true;
        enemySpawner spawner = GameObject.FindGameObjectWithTag("enemyspawner").GetComponent<enemySpawner>();
        // The spawner's stage and level at death are saved in public fields.
        stageDiedOn = spawner.roundStage;
        diedSpawnLevel = spawner.spawnLevel;

        //pause powerups
        powerupspawner power = powerUpSpawner.GetComponent<powerupspawner>();
        power.pausePowerupSpawning();

        //Stop shooting
        foreach (GameObject weap in currentWeapons)
        {
            weap.GetComponent<standardWeaponBehaviour>().pauseWeapon();
        }
        mainWeapon.GetComponent<standardWeaponBehaviour>().pauseWeapon();

        GameObject.Instantiate(prefabDied, Vector3.zero, Quaternion.identity);
        explode();
        // The sprite is hidden rather than the object destroyed, so this script keeps running and
        // continueGame can show it again.
        spriteObject.GetComponent<SpriteRenderer>().enabled = false;
        string tag = "died";

        //Get the arguments in a dictionary
        var arguments = new Dictionary<string, object> {
            { "spawnlevel", spawner.spawnLevel },
            { "continues", continues }
        };

        // Sends a "died" analytics event with the spawn level and remaining continues.
        Analytics.CustomEvent(tag, arguments);
        userInterface.gameEnded();
    }

    public void continueGame()
    {
        GameObject diedLabel = GameObject.FindGameObjectWithTag("diedlabel");
        if (diedLabel != null)
        {
            print("removed");
            Destroy(diedLabel);
        }

        spriteObject.GetComponent<SpriteRenderer>().enabled = true;

        //reset hearts
        life = 0;

        // Life was zeroed just above, so addLife refills it to the starting count and adds a UI
        // heart for each life.
        for (int i = 0; i < unlocker.numberOfStartingHearts(); ++i)
        {
            addLife(1);
        }

        // Invincibility starts before dead is cleared, so the respawned ship cannot be hit at
        // once.
        StartCoroutine(invicibiltyFrames());

        dead = false;

        //begin shooting agains
        foreach (GameObject weap in currentWeapons)
        {
            weap.GetComponent<standardWeaponBehaviour>().resumeWeapon();
        }
        mainWeapon.GetComponent<standardWeaponBehaviour>().resumeWeapon();

        //resume powerups
        powerupspawner powerups = powerUpSpawner.GetComponent<powerupspawner>();
        powerups.resumePowerupSpawning();

        //tell the spawner to respawn where it left off.
        enemySpawner spawner = GameObject.FindGameObjectWithTag("enemyspawner").GetComponent<enemySpawner>();
        spawner.startContinue();
        // The explosion is reused on continue to push nearby enemies away from the respawn point.
        explode();
    }

    private void explode()
    {
        GameObject particleCopy = (GameObject)GameObject.Instantiate(explosionObject, this.transform.position, Quaternion.identity);
        // The particles are drawn on the "ships" layer at order 3 and tinted with the sprite's
        // current color.
        particleCopy.GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingLayerName = "ships";
        particleCopy.GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingOrder = 3;
        particleCopy.GetComponent<ParticleSystem>().startColor = spriteObject.GetComponent<SpriteRenderer>().color;

        // At moveCamera's decay of 0.005, an intensity of 0.05 shakes for about 10 frames.
        Camera.main.GetComponent<moveCamera>().DoShake(0.05f);
        explodeAudio.Play();

        //knock back enemies
        Vector3 explosionPos = transform.position;
        float radiusBlast = 10.0f;
        float forceBlast = 800.0f;
        Collider2D[] colliders = Physics2D.OverlapCircleAll(explosionPos, radiusBlast);
        foreach (Collider2D hit in colliders)
        {
            // Only enemy-tagged colliders that have a Rigidbody2D are pushed.
            if (hit && hit.GetComponent<Rigidbody2D>())
            {
                if (hit.gameObject.tag == "enemy")
                {
                    Vector3 delta = hit.transform.position - explosionPos;
                    // Force falls off linearly with distance. An enemy 5 units away gets a factor
                    // of 0.5, so 400 force away from the ship; at 10 units it gets nothing.
                    float distance = 1 - (delta.magnitude / radiusBlast);
                    hit.GetComponent<Rigidbody2D>().AddForce(delta.normalized * forceBlast * distance);
                }
            }
        }
    }
}
