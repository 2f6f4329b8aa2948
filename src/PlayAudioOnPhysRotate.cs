/*
 * Same wake-then-play pattern, tested on angular velocity: after sleep ends, the first frame
 * spinning above the threshold while the source is idle plays it once.
 */
using UnityEngine;

public class PlayAudioOnPhysRotate : MonoBehaviour {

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
		
		float threshHoldSqr = magnitudeThreshold * magnitudeThreshold;
		
		if (_canPlayAu && !audioSource.isPlaying) {
			if (rigidBody.angularVelocity.sqrMagnitude > threshHoldSqr) {
				audioSource.Play ();
				_canPlayAu = false;
			}
		}
		
		// Stored last so the next frame can spot the sleep-to-awake edge; it starts false, so the
		// body must sleep once before it can be armed.
		_prevIsSleeping = _currIsSleeping;
	}
}
