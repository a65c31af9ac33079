using UnityEngine;

public class tiefigherenemy : MonoBehaviour {

  private GameObject mainWeapon;

	// Use this for initialization
	void Start () {
    weaponpooler weaponManager = GameObject.FindGameObjectWithTag("weaponmanager").GetComponent<weaponpooler>();
    // Weapon type 10 is used here with a duration of 0.
    mainWeapon = weaponManager.activateWeaponTypeOnHolderWithDuration(10, gameObject, 0.0f, false);
    // Sets the fire interval on the clusterbombweapon component, which the returned weapon must
    // have.
    mainWeapon.GetComponent<clusterbombweapon>().bulletFrequency = 130.0f;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
