using UnityEngine;

public class standardenemybehavour : MonoBehaviour {

	private GameObject mainWeapon;
	
	// Use this for initialization
	private void Start() {
		
	}

	/// <summary>
	/// Attaches a pooled weapon of type 8 with duration 0, the same call the boss uses for its
	/// permanent eye weapon.
	/// </summary>
	public void addWeapon() {

		weaponpooler weapons = GameObject.FindGameObjectWithTag("weaponmanager").GetComponent<weaponpooler>();
		mainWeapon = weapons.activateWeaponTypeOnHolderWithDuration(8,this.gameObject,0.0f,false);
	}

	// Update is called once per frame
	private void Update() {
		
	}
}
