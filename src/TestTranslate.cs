/*
 * Flies this object toward targetTransform's position: height eases in each frame, and horizontal
 * speed ramps up to hmaxspeed.
 */
using UnityEngine;

public class TestTranslate : MonoBehaviour {

	public Transform targetTransform;
	Vector3 pos;
	Vector3 hdelta;
	Vector3 targetPos;
	public float descendFactor = 0.1f; 
	public float hmaxspeed = 50;
	public float hspeed = 1;
	public float timeToMaxSpeed = 2;

	// Use this for initialization
	void Start () {
		pos = transform.position;
		targetPos = targetTransform.position;

		hdelta = targetPos - pos;
		hdelta.y = 0;
	
	}
	
	// Update is called once per frame
	void Update () {
		
		// Closes descendFactor of the remaining height gap each frame, 10% by default, so the rate
		// depends on frame rate.
		pos.y = Mathf.Lerp (pos.y, targetPos.y, descendFactor);
		hdelta = hdelta.normalized * hspeed * Time.deltaTime;
		pos += hdelta;
		transform.position = pos;

		if (hspeed < hmaxspeed) {
			// The default 50 / 2 adds 25 units per second, so the top speed is reached in about
			// two seconds.
			hspeed += hmaxspeed / timeToMaxSpeed * Time.deltaTime;
		} else {
			hspeed = hmaxspeed;
		}

	}
}
