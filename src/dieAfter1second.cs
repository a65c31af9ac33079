using UnityEngine;
using System.Collections;

/// <summary>
/// Removes its object after the given number of seconds, whatever the class name says.
/// </summary>
public class dieAfter1second : MonoBehaviour {
	public float seconds;
	// Use this for initialization
	void Start () {
		StartCoroutine(die());
		
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	IEnumerator die() {
		// A seconds value of zero or less still waits one frame before destroying.
		yield return new WaitForSeconds (seconds);
		Destroy (gameObject);
	}
}
