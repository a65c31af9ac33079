/*
 * Puts the star particle system on the background sorting layer at order 3.
 */
using UnityEngine;

public class stars : MonoBehaviour {
	
	private void Start() {
		
		ParticleSystem system = GetComponent<ParticleSystem>();
		system.GetComponent<Renderer>().sortingLayerName = "background";
		system.GetComponent<Renderer>().sortingOrder = 3;
	}
	
	private void Update() {
		
	}
}
