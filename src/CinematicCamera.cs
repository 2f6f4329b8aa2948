/*
 * Moves the camera toward a scripted pose each frame and shows cinematic letterboxes while
 * enabled; InitCameraProperties and InitCineSequence store the pose, eases, animation and state
 * list, which callers set before enabling.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(CameraController))]
public class CinematicCamera : MonoBehaviour {

	public CameraController controller;
	
	public Transform targetCameraXform;
	public float interpolationFactor = 1.0f;
	public float enterEase;
	public float exitEase;
	[System.NonSerialized]
	public Animation cineCamAnim; // pass this to the cinema camera
	[System.NonSerialized]
	public List<AnimationState> cineStateList;
	[System.NonSerialized]
	public int currSequence; // keep track of which sequence we get to (not including offscreen seq)
	[System.NonSerialized]
	public int sequenceTotal; // total onscreen seqs
	[System.NonSerialized]
	public CineLetterBoxes cineLB;
	
	
	void Start () {
		
	}
	
	
	void Update() {
		controller.MoveCamera(targetCameraXform.position);
		controller.RotateCamera(targetCameraXform.rotation);
	}
	
	
	void OnEnable() {
		// The letterbox component is looked up on every enable; if no object has the tag, cineLB
		// keeps whatever an earlier enable found.
		GameObject go = GameObject.FindGameObjectWithTag("CineLetterBoxes");
		if (go) cineLB = (CineLetterBoxes)go.GetComponent(typeof(CineLetterBoxes));
		
		controller.SetCameraInterp(interpolationFactor, enterEase);
		if (cineLB) cineLB.CineLetterBoxTranslate(true);
	}
	
	
	void OnDisable() {
		if (cineLB) cineLB.CineLetterBoxTranslate(false);
		// Leaving passes the exit ease as both interpolation arguments, unlike entering.
		controller.SetCameraInterp(exitEase, exitEase);
	}
	

	public void InitCameraProperties(Transform xform, float interpFactor, float easeIn, float easeOut) {
		targetCameraXform = xform;
		interpolationFactor = interpFactor;
		enterEase = easeIn;
		exitEase = easeOut;
	}
	
	
	public void InitCineSequence(Animation anim, List<AnimationState> stateList) {
		cineCamAnim = anim;
		cineStateList = stateList;
	}
}
