using UnityEngine;

/// <summary>
/// The helper special: follows the player ship at the offset it was made with and fires friendly
/// homing missiles. Higher helper levels give it more life and a faster rate of fire. Enemy
/// bullets take its life; at 0 it explodes.
/// </summary>
public class helpership : MonoBehaviour
{
    public int life;
    public GameObject explosionObject;

    private GameObject ship;
    private Vector3 offset;
    private GameObject weapon;
    private bool dead;

    void Start()
    {
        unlockmanager unlocker = GameObject.FindGameObjectWithTag("unlockmanager").GetComponent<unlockmanager>();
        int level = unlocker.unlockedHelperLevel();
        // Level 1, 2 and 3 give 5, 10 and 15 life, firing every 30, 15 and 10 physics steps.
        life = 5 * level;

        ship = GameObject.FindGameObjectWithTag("player");
        offset = transform.position - ship.transform.position;

        weaponpooler weapons = GameObject.FindGameObjectWithTag("weaponmanager").GetComponent<weaponpooler>();
        weapon = weapons.activateWeaponTypeOnHolderWithDuration(9, gameObject, 0.0f, true);
        weapon.GetComponent<homingmissleweapon>().bulletFrequency = 30 / level;
    }

    void Update()
    {
        if (ship != null)
        {
            transform.position = ship.transform.position + offset;
        }

        if (life <= 0 && !dead)
        {
            dead = true;
            GameObject particle = (GameObject)Instantiate(explosionObject, transform.position, Quaternion.identity);
            particle.GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingLayerName = "ships";
            particle.GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingOrder = 3;
            Camera.main.GetComponent<moveCamera>().DoShake(0.02f);
            ship.GetComponent<playershipbehaviour>().explodeAudio.Play();
            weapon.GetComponent<standardWeaponBehaviour>().deActivateWeapon();
            Destroy(gameObject);
        }
    }
}
