/*
 * Plays a sound once each time the rigidbody wakes from sleep and then moves faster than the
 * threshold; it stays disarmed until the body sleeps and wakes again.
 */
using UnityEngine;

public class PlayAudioOnPhysMove : MonoBehaviour {

	public Rigidbody rigidBody;
	public AudioSource audioSource;

	public float magnitudeThreshold = 0.1f;

	private bool _currIsSleeping;
	private bool _prevIsSleeping;
	private bool _canPlayAu;

	// Use this for initialization
	void Start () {
		if (!rigidBody) {
			print ("Error: no Rigidbody");
		}

		if (!audioSource) {
			print ("Error: no audioSource");
		}
	}
	
	// Update is called once per frame
	void Update () {
		_currIsSleeping = rigidBody.IsSleeping ();

		if (_prevIsSleeping && !_currIsSleeping) {
			_canPlayAu = true;
		}

		// Squared values avoid a square root: a threshold of 0.1 is compared against 0.01.
		float threshHoldSqr = magnitudeThreshold * magnitudeThreshold;

		if (_canPlayAu && !audioSource.isPlaying) {
			if (rigidBody.velocity.sqrMagnitude > threshHoldSqr) {
				audioSource.Play ();
				_canPlayAu = false;
			}
		}

		_prevIsSleeping = _currIsSleeping;
	}
}
