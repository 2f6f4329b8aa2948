/*
 * Holds the camera on a placed pose handed in by Init and can turn it to keep a look target in
 * view; enabling and disabling set the controller's interpolation to the stored enter or exit
 * ease.
 */
using UnityEngine;

[RequireComponent(typeof(CameraController))]
public class AreaCamera : MonoBehaviour {

	public CameraController controller;
	
	public Transform targetCameraXform;
	public float interpolationFactor;
	public float enterEase;
	public float exitEase;
	public Transform lookTarget;
	

	// Use this for initialization
	void Start () {
		
	}
	
	
	void Update() {
		controller.MoveCamera(targetCameraXform.position);
		controller.RotateCamera(targetCameraXform.rotation);
		
		// The look rotation is measured from the camera's current position and written back into
		// the shared pose transform, so it replaces the rotation sent just above.
		if (lookTarget) {
			Vector3 lookDir = lookTarget.position - controller.gameObject.transform.position;
			targetCameraXform.rotation = Quaternion.LookRotation(lookDir);
			controller.RotateCamera(targetCameraXform.rotation);
		}
	}
	
	
	void OnEnable() {
		controller.SetCameraInterp(interpolationFactor, enterEase);
	}
	
	
	void OnDisable() {
		// Cleared so a later activation starts with no look target.
		lookTarget = null;
		controller.SetCameraInterp(interpolationFactor, exitEase);
	}
	
	
	public void Init(Transform xform, float interpFactor, float easeIn, float easeOut) {
		targetCameraXform = xform;
		interpolationFactor = interpFactor;
		enterEase = easeIn;
		exitEase = easeOut;
	}
	
	
	public void SetCameraLookTarget(Transform target) {
		lookTarget = target;
	}
}
