using UnityEngine;

public class WaterWheelSFX : MonoBehaviour {

	public Rigidbody rigidBody;
	public AudioSource audioSource;
	
	public float magnitudeThreshold = 0.1f;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		float threshHoldSqr = magnitudeThreshold * magnitudeThreshold;
		// Unlike the wake-triggered variants, this runs continuously: playing while spinning at or
		// above the threshold, stopped below it.
		if (rigidBody.angularVelocity.sqrMagnitude >= threshHoldSqr) {
			if (!audioSource.isPlaying) { 
				audioSource.Play();
			}
		} else {
			audioSource.Stop();
		}
	}
}
