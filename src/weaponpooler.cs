/*
 * Creates weapons on ship holders from a weapon type number and passes through the player's
 * unlocked weapon lists. activateWeaponTypeOnHolderWithDuration maps the type to a prefab,
 * instantiates a new copy at the holder, configures its standardWeaponBehaviour and tags it
 * weapon. The list methods read from the unlockmanager found at Start.
 */
using System.Collections.Generic;
using UnityEngine;

public class weaponpooler : MonoBehaviour
{
    public GameObject prefabStandardWeapon;
    public GameObject prefabRapidFireWeapon;
    public GameObject prefabthreeShotFireWeapon;
    public GameObject prefabtwoShotFireWeapon;
    public GameObject prefabbigBulletSpray;
    public GameObject prefabmissleWeapon;
    public GameObject prefabClusterWeapon;
    public GameObject prefabZigZagWeapon;
    public GameObject prefabStarShooterWeapon;
    public GameObject prefabBarrageWeapon;
    public GameObject prefabBombSprawWeapon;

    unlockmanager unlocker;

	// Use this for initialization
	void Start () {
        // The object tagged unlockmanager must exist at Start, and both list methods depend on
        // this lookup having run.
        unlocker = GameObject.FindGameObjectWithTag("unlockmanager").GetComponent<unlockmanager>();
    }

    public GameObject activateWeaponTypeOnHolderWithDuration(int weaponType, GameObject weaponHolder, float duration, bool friendly)
    {
        GameObject newWeapon = (GameObject)Instantiate(prefabForWeaponType(weaponType), weaponHolder.transform.position, Quaternion.identity);

        standardWeaponBehaviour weaponB = newWeapon.GetComponent<standardWeaponBehaviour>();
        weaponB.weaponHolder = weaponHolder;
        weaponB.friendly = friendly;
        weaponB.weaponDuration = duration;
        // weaponType is assigned only after activateWeapon returns, so activateWeapon sees the
        // prefab's own value.
        weaponB.activateWeapon();
        weaponB.weaponType = weaponType;
        newWeapon.tag = "weapon";

        return newWeapon;
    }

	// Update is called once per frame
	void Update () {
	
	}

    GameObject prefabForWeaponType(int Type)
    {
        // Several numbers share a prefab: 1, 2 and 6 give the standard weapon, and 4 and 5 give
        // the three-shot weapon. Any unknown number falls back to the standard weapon.
        switch (Type)
        {
            case 1:
                return prefabStandardWeapon;
            case 2:
                return prefabStandardWeapon;
            case 3:
                return prefabRapidFireWeapon;
            case 4:
                return prefabthreeShotFireWeapon;
            case 5:
                return prefabthreeShotFireWeapon;
            case 6:
                return prefabStandardWeapon;
            case 7:
                return prefabbigBulletSpray;
            case 8:
                return prefabtwoShotFireWeapon;
            case 9:
                return prefabmissleWeapon;
            case 10:
                return prefabClusterWeapon;

            case 11:
                return prefabZigZagWeapon;
            case 12:
                return prefabStarShooterWeapon;
            case 13:
                return prefabBarrageWeapon;
            case 14:
                return prefabBombSprawWeapon;

            default:
                return prefabStandardWeapon;
        }
    }

    public List<int> playerWeaponTypes()
    {
        return unlocker.unlockedPlayerWeaponTypes();
    }
    public List<List<int>> playerSuperWeaponTypes()
    {
        return unlocker.unlockedSuperWeapons();
    }
}
