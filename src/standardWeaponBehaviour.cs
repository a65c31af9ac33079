/*
 * Shared state for a weapon object: the bullet pool, the holder it is attached to, its friendly
 * side and the weaponActive flag that the firing components poll each physics step. A
 * weaponDuration of zero means the weapon stays on with no time limit. Otherwise activateWeapon
 * starts a countdown coroutine that switches the weapon on and destroys it when the time runs out.
 * The colour, direction and offset helpers let every firing script mirror its shots by side.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class standardWeaponBehaviour : MonoBehaviour {

    public float weaponDuration;
    public bulletpooler bulletpool;
    weaponpooler weaponpool;
    public GameObject weaponHolder;
    public bool friendly;
    public bool weaponActive;

    public playershipbehaviour playerScript;

    public int weaponType;

    IEnumerator lifeTime;
	// Use this for initialization
	void Start () {
        GameObject bulletpooler = GameObject.FindWithTag("weaponmanager");
        bulletpool = bulletpooler.GetComponent<bulletpooler>();
        playerScript = GameObject.FindWithTag("player").GetComponent<playershipbehaviour>();

    }

    public void pauseWeapon() {

        weaponActive = false;
        if (weaponDuration != 0)
        {
            // Stopping the countdown means a paused weapon is not destroyed while paused.
            StopCoroutine(lifeTime);
        }
    }

    public void resumeWeapon() {

        weaponActive = true;
        if (weaponDuration != 0)
        {
            // A fresh enumerator starts the countdown again from the full weaponDuration, not from
            // the time that was left.
            lifeTime = lifeTimeCountDown();
            StartCoroutine(lifeTime);
        }
    }

    public void activateWeapon() {
        if (weaponDuration == 0)
        {
            weaponActive = true;
        }
        else
        {
            // The coroutine sets weaponActive on its first step, which runs inside StartCoroutine,
            // so the weapon fires from the next physics step.
            lifeTime = lifeTimeCountDown();
            StartCoroutine(lifeTime);
        }
    }
    public void deActivateWeapon() {

        weaponActive = false;
        // Only friendly weapons are kept in the player's currentWeapons list, so only they are
        // removed from it.
        if (friendly)
        {
            if (playerScript.currentWeapons.Contains(gameObject))
            {
                playerScript.currentWeapons.Remove(gameObject);
            }
        }
        Destroy(gameObject);

    }  

IEnumerator lifeTimeCountDown() {

        weaponActive = true;
        yield return new WaitForSeconds(weaponDuration);
        // If the weapon was switched off by another path in the meantime, the timeout does not
        // destroy it.
        if (weaponActive)
        {
            deActivateWeapon();
        }
    }
        // Update is called once per frame
    void Update () {
		
        // Unity's null check is also true for a destroyed holder, so the weapon removes itself
        // once its carrier is gone.
        if (weaponHolder == null)
        {
            deActivateWeapon();
        }

	}

    public Color bulletColor()
    {
        if (friendly)
        {
            return Color.green;
        }
        else
        {
            return Color.red;
        }
    }

    public Vector3 bulletDirection(Transform bullet)
    {
        if (friendly)
        {
            return bullet.right;
        }
        else
        {
            return -bullet.right;
        }
    }

    /// <summary>
    /// Multiplier of the holder's child sprite width used by the firing scripts: friendly shots
    /// start 1.1 widths along +x, enemy shots 0.1 widths toward -x.
    /// </summary>
    public float bulletStartingPos()
    {
        if (friendly)
        {
            return 1.1f;
        }
        else
        {
            return -0.1f;
        }
    }
}
