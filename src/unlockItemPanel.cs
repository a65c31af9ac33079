/*
 * Fills one unlockable's info panel from the manager found under the "unlockmanager" tag: title,
 * description, image and tint come from the item key, and the lock state decides the label colour
 * and the buy button. Unlocked items lose the button and show the "new" marker only if they are in
 * newlyUnlocked. Locked items keep the button, registering it for navigation, only when
 * purchasable. Buy presses are forwarded to unlockInterface, which must be assigned in the
 * Inspector before Start runs.
 */
using UnityEngine;
using UnityEngine.UI;
//info panel to tell you what this unlockable does..
public class unlockItemPanel : MonoBehaviour {
	private unlockmanager unlocker;
	public GameObject titleTextGameObject;
	public GameObject descriptionTextGameObject;
	public GameObject unlockImageObject;
	public GameObject lockText;
	public GameObject unlockButton;
	public GameObject newTextObject;
	public string item;

	Text newText;

	public unlockprogressinterface unlockInterface;
	// Use this for initialization
	void Start () {
		unlocker = GameObject.FindGameObjectWithTag ("unlockmanager").GetComponent<unlockmanager> ();
		newText = newTextObject.GetComponent<Text> ();
		titleTextGameObject.GetComponent<Text> ().text = unlocker.shortTextForItem (item);
		unlockImageObject.GetComponent<Image> ().sprite = unlocker.imageForItem (item);
		unlockImageObject.GetComponent<Image> ().color = unlocker.colorForItem (item);
		descriptionTextGameObject.GetComponent<Text> ().text = unlocker.longTextForItem (item);
		// The button label is cleared, so any text the prefab carried is not shown.
		unlockButton.GetComponentInChildren<Text> ().text = "";
		if (unlocker.isKeyUnlocked(item)) {
			lockText.GetComponent<Text> ().text = "unlocked";
			lockText.GetComponent<Text> ().color = Color.green;
			if (unlocker.newlyUnlocked.Contains (item)) {
				newText.color = new Color (newText.color.r, newText.color.g, newText.color.b, 1);
			} else {
				newText.color = new Color (newText.color.r, newText.color.g, newText.color.b, 0);
			}
			Destroy (unlockButton);
		} else {
			newText.color = new Color (newText.color.r, newText.color.g, newText.color.b, 0);
			lockText.GetComponent<Text> ().text = "locked";
			lockText.GetComponent<Text> ().color = Color.red;
			if (unlocker.purchasableUnlockables ().Contains (item)) {
				//purchasable item, keep its unlock button selectable
				unlockInterface.selectableButtons.Add (unlockButton);
			} else {
				Destroy (unlockButton);
			}
		}
	}

	/// <summary>
	/// Switches to the unlocked state after a purchase; the "new" marker is not shown here.
	/// </summary>
	public void itemUnlocked(){
		lockText.GetComponent<Text> ().text = "unlocked";
		lockText.GetComponent<Text> ().color = Color.green;
		Destroy (unlockButton);
	}

	// Update is called once per frame
	void Update () {
		
	}
	public void buyButtonPushed(){
		// Passes this panel along so the interface can call itemUnlocked on it once the purchase
		// succeeds.
		unlockInterface.buyButtonPushedForItem (this);
	}

}
