/*
 * The gate starts fully dissolved at value 0. After 15 seconds it plays its audio and raises
 * _DissolveVal to 1 over revealTime_ seconds. Once the gate is fully visible its box collider
 * becomes a trigger, and any Player-tagged object entering it is moved to playerTargetPos.
 */
using UnityEngine;
using System.Collections;

public class MoongateDissolve : MonoBehaviour {

	public float revealTime_ = 5;
	private float visibility_;
	private MeshRenderer renderer_;
	private BoxCollider boxCollider;
	public GameObject playerTargetPos;
	public CharController charController;
	
	// Use this for initialization
	IEnumerator Start () {
		renderer_ = (MeshRenderer)gameObject.GetComponent(typeof(MeshRenderer));
		renderer_.material.SetFloat("_DissolveVal", visibility_);
		boxCollider = (BoxCollider)gameObject.GetComponent(typeof(BoxCollider));
		yield return new WaitForSeconds(15);
		StartCoroutine(Reveal());
	}
	
	// Update is called once per frame
	void Update () {
		// The collider turns into a trigger only after the reveal completes, so it cannot send
		// OnTriggerEnter earlier.
		if (visibility_ >= 1) boxCollider.isTrigger = true;
	}
	
	void OnCollisionEnter() {

	}

	
	void OnTriggerEnter(Collider col) {
		// Only the position is moved, and rotation is left as it was.
		if (col.gameObject.tag == "Player") col.gameObject.transform.position = playerTargetPos.transform.position;
			
	}
	
	IEnumerator Reveal() {
		
		AudioSource audio = (AudioSource)gameObject.GetComponent(typeof(AudioSource));
		audio.Play();
		while (visibility_ < 1) {
			// With revealTime_ 5 each second adds 0.2, so the reveal takes about 5 seconds. The
			// last step can overshoot 1 slightly.
			visibility_ += Time.deltaTime*(1/revealTime_);
			renderer_.material.SetFloat("_DissolveVal", visibility_);
			yield return null;
		}
		
	}
}
