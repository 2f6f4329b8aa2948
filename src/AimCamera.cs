using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Orbits the player from mouse input, pulling the camera in when geometry blocks the view.
/// </summary>
[RequireComponent(typeof(CameraController))]
public class AimCamera : MonoBehaviour {

	public CameraController controller;
	
	// Assign Player transform 
	public Transform aimTarget;
	private Transform aimPivot;
	
	public float camDistance = 1f;
	private float currCamDistance;
	public float camHeight = 0.6f;
	public float camRightOffset = 0.3f;
	
	public List<string> collisionIgnoreTags = new List<string>();
	
	public LookSensitivity sensitivity = new LookSensitivity();
	public LookLimits limits = new LookLimits();
	
	private float xInput;
	private float yInput;
	
	private Vector3 camRelativeOffset = new Vector3(0,0,0);
	private Vector3 camWorldOffset = new Vector3(0,0,0);
	private Vector3 targetPos = new Vector3(0,0,0);
	private Quaternion targetRotation = new Quaternion(0,0,0,0);
	
	
	// Use this for initialization
	void Start() {
		// get starting angles
		Vector3 angles = this.transform.eulerAngles;
		xInput = angles.y;
		// The same signed pitch as OnEnable, which has already run.
		if (angles.x > 180)
			angles.x -= 360;
		yInput = angles.x;
		
		// set camRelativeOffset to 0, add back distance and right offset to position
		camRelativeOffset.z = -camDistance;
		camRelativeOffset.y = 0;
		camRelativeOffset.x = camRightOffset;
		currCamDistance = camDistance;
		
		// set aimPivot - point around which the camera moves
		aimPivot = GameObject.FindWithTag("Player").transform;
	}
	
	
	void OnEnable() {
		Vector3 angles = controller.gameObject.transform.rotation.eulerAngles;
		xInput = angles.y;
		// Euler angles come back as 0–360; pitch above 180 is shifted to negative so the clamp to
		// yMin..yMax sees, for example, 350 as -10.
		if (angles.x > 180)
			angles.x -= 360;
		yInput = angles.x;
		
		targetPos = controller.gameObject.transform.position;
		targetRotation = controller.gameObject.transform.rotation;
		
		// Enabling and disabling both use the same ease settings.
		controller.SetCameraInterp(sensitivity.ease, sensitivity.ease/3);
	}
	
	
	void OnDisable() {
		controller.SetCameraInterp(sensitivity.ease, sensitivity.ease/3);
	}
	
	
	void Update() {
		// gather input
		xInput += Input.GetAxis("Mouse X") * sensitivity.x;
		// Subtracting makes upward mouse movement pitch the camera up.
		yInput -= Input.GetAxis("Mouse Y") * sensitivity.y;
		
		// clamp to limits
		yInput = Mathf.Clamp(yInput, (float)limits.yMin, (float)limits.yMax);
		
		// set position and rotation values
		targetRotation = Quaternion.Euler(yInput, xInput, 0);
		
		// if anything is between the camera and the target, bring the camera forward to the front of the obstacle
		AvoidClipping();
		
		// add world and relative offsets
		camWorldOffset = targetRotation * camRelativeOffset;
		// Height is added after rotating, so it stays vertical in world space whatever the pitch.
		camWorldOffset.y += camHeight;
		
		// apply position and rotation values to the controller
		targetPos = aimPivot.position + camWorldOffset;
		
		controller.MoveCamera(targetPos);		
		
		controller.RotateCamera(targetRotation);
	}
	
	
	// get the camera a little bit closer to the player when it is
	// colliding with stuff like walls, trees and bushes
	public void AvoidClipping() {
		// put the camera in front of the player when they collide with an object
		Vector3 center = aimPivot.position;
		center.y += camHeight;
		
		// point from player to the camera
		Vector3 toCamera = transform.position - center;
		// Normalized and rescaled so the ray reaches only the full distance, not the current,
		// shortened one.
		toCamera.Normalize();
		toCamera *= camDistance;
		
		// raycast from the player to the original camera position to see if something is between them
		RaycastHit hit = new RaycastHit();
		// A hit on an ignored tag acts like no hit, so tagged objects never pull the camera in.
		if(Physics.Raycast(center, toCamera, out hit, camDistance) && !CheckIgnore(hit)) {
			// The camera snaps in at once to the hit distance, but further down it eases back out.
			currCamDistance = hit.distance;
		}
		else {
			// reinterpolate to the starting distance if nothing is in the way
			currCamDistance = Mathf.Lerp(currCamDistance, camDistance, 0.1f);
		}
		
		// cam z always changes
		camRelativeOffset.z = -currCamDistance;
	}
	
	
	// test to see if we can ignore the gameobject the raycast hit
	public bool CheckIgnore(RaycastHit hit) {
		bool result = false;
		GameObject hitObj = hit.collider.gameObject;
		
		for (int i = 0; i < collisionIgnoreTags.Count; i++) {
			if (hitObj.CompareTag(collisionIgnoreTags[i])) {
				result = true;
				break;
			}
		}
		
		return result;
	}
}
