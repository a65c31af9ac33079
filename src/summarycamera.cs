/*
 * DoShake records the camera's resting position and rotation and sets an intensity, and Update
 * jitters the camera around that pose while shrinking the intensity, then restores the pose.
 */
using UnityEngine;

public class summarycamera : MonoBehaviour {

	public bool Shaking;
    float ShakeDecay;
    float ShakeIntensity;
    Vector3 OriginalPos;
    Quaternion OriginalRot;

	private Vector3 cameraVelocity = Vector3.zero;
	private float dampTime = 0.3f;

	// Use this for initialization
	private void Start() {
		
	}

	// Update is called once per frame
	private void Update() {

		if (ShakeIntensity > 0)  
        {
                transform.position = OriginalPos
                                     + Random.insideUnitSphere * ShakeIntensity;

		    transform.rotation = new Quaternion(
				OriginalRot.x + Random.Range(-ShakeIntensity, ShakeIntensity) * .2f,
				OriginalRot.y + Random.Range(-ShakeIntensity, ShakeIntensity) * .2f,
				OriginalRot.z, 
				OriginalRot.w);

			// Falls by 0.005 per frame, so an intensity of 0.06 lasts about 12 frames.
			ShakeIntensity -= ShakeDecay;
        }
        else if (Shaking)
        {
            transform.position = OriginalPos;
            transform.rotation = OriginalRot;
            Shaking = false;
            ShakeIntensity = 0;

		}
	}

	public void DoShake(float intensity) {

		// A running shake is not restarted, so the saved resting pose is never replaced by a
		// shaken one.
		if(!this.Shaking) {

			OriginalPos = transform.position;
			OriginalRot = transform.rotation;

			ShakeIntensity = intensity;
			ShakeDecay = 0.005f;
			Shaking = true;
		}
	}
}
