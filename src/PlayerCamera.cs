using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
[RequireComponent(typeof(CameraController))]
public class PlayerCamera : MonoBehaviour
{
	/* Camera Parameters */
	[NonSerialized]
	public Camera cam;
	public CameraController controller;
	public float camDistance = 2.0f;
	public Transform camTarget;
	public float camHeight = 1.0f;
	public float camRightOffset = 0.3f;
	
	/* Automatic Camera Repositioning */
	public bool autoZoom = true;	// Should Level Collision move the camera position?
	public List<string> collisionIgnoreTags = new List<string>(); // Tags that level collision ignore (objects such as spells, npc bodies)
	
	/* Node & Camera Movement Parameters */
	public bool enabled_ = true; // Is the Camera & Node System controlling the camera?
	[NonSerialized]
	public bool isPlayerControlled = true; // Is the user controlling the camera movement?
	public LookSensitivity sensitivity;
	public LookLimits limits;
	
	/* Private Variables */
	private float xInput_;
	private float yInput_;
	
	private Vector3 camRelativeOffset_ = new Vector3(0, 0, 0);
	private Vector3 camWorldOffset_ = new Vector3(0, 0, 0);
	
	private Vector3 targetPos_ = new Vector3(0, 0, 0);
	private Quaternion targetRotation_ = new Quaternion(0, 0, 0, 0);
	
	private float camDistanceCollided = 0;
	private float camVerticalLookHeightOffset_ = 0;
	
	private bool isAiming_ = false;

	/* Standard Functions */
	
	public virtual void Start()
	{
		// Resolved once here; later reads of cam assume a main camera exists when this starts.
		cam = Camera.main;
		
		Vector3 tempEulerAngles = this.transform.eulerAngles;
		xInput_ = tempEulerAngles.y;
		// The same signed pitch as OnEnable, which has already run.
		if (tempEulerAngles.x > 180)
			tempEulerAngles.x -= 360;
		yInput_ = tempEulerAngles.x;
		
		// The camera sits behind the target along local -z, camDistance away, shifted
		// camRightOffset to the right (over-the-shoulder).
		camRelativeOffset_.z = -camDistance;
		camRelativeOffset_.y = 0;
		camRelativeOffset_.x = camRightOffset;
		
		camDistanceCollided = camDistance;
		
		// Assigns the camera to an initial player target
		camTarget = GameObject.FindWithTag("Player").transform;
		
		// With maxEase 1 and ease starting at its current value, InterpSensitivity ramps ease
		// toward 1 at 2 per second, so about half a second from 0.
		sensitivity.maxEase = 1;
		StartCoroutine(InterpSensitivity());
	}
	
	/*
	 * Interpolates the sensitivity so that the first frames when the camera is active and
	 * returning from idle is much smoother. One of my first versions of a smooth interpolation
	 * function and just enabled a quick interpolation from 0 - 1 regardless if it was in a
	 * square.
	 */
	public virtual void OnEnable()
	{
		Vector3 tempEulerAngles = controller.transform.rotation.eulerAngles;
		xInput_ = tempEulerAngles.y;

		// Euler x comes back in 0..360; mapping values above 180 to negatives (e.g. 350 becomes
		// -10) keeps yInput_ inside the signed yMin..yMax clamp range.
		if (tempEulerAngles.x > 180)
			tempEulerAngles.x -= 360;
		yInput_ = tempEulerAngles.x;
		
		targetPos_ = controller.transform.position;
		targetRotation_ = controller.transform.rotation;

		// Interpolates the camera and rotation to create a smooth transition from the camIdle
		// position to a new position
		controller.SetCameraInterp(sensitivity.ease);

		// Sensitivity Interpolation System
		sensitivity.ease = 0;
		StartCoroutine(InterpSensitivity());
	}
	
	/// <summary>
	/// Steps sensitivity.ease toward maxEase by 2*deltaTime per frame and snaps to maxEase when
	/// within one step, so the loop always ends on an exact match.
	/// </summary>
	public virtual IEnumerator InterpSensitivity()
	{
		float interpDiff = sensitivity.maxEase - sensitivity.ease;
		// Sign of the remaining difference, +1 or -1; only evaluated while the difference is
		// non-zero, so the 0/0 case is never used.
		int interpDir = (int)( interpDiff / Mathf.Abs(interpDiff) );
		float interpAdjustment = 2 * Time.deltaTime;
		while (interpDiff != 0)
		{
			if ( Mathf.Abs(interpDiff) > interpAdjustment)
				sensitivity.ease += interpAdjustment * interpDir;
			else if (interpDiff != 0)
				sensitivity.ease = sensitivity.maxEase;
			
			// Resets the variables
			interpDiff = sensitivity.maxEase - sensitivity.ease;
			interpDir = (int)( interpDiff / Mathf.Abs(interpDiff) );
			interpAdjustment = 2 * Time.deltaTime;
			
			// Waits for one frame
			yield return null;
		}
	}
	
	public virtual void OnDisable()
	{
		// On disable, hands the controller a start ease of half the current sensitivity ease,
		// ramping back up toward the full value.
		controller.SetCameraInterp(sensitivity.ease, (sensitivity.ease/2));
	}
	
	/*
	 * Constantly updates the current camera orientation, calculates the next camera position,
	 * checks for any clipping obstructions with the camera 
	 */
	public virtual void LateUpdate()
	{
		Vector3 collCheckPos = new Vector3();
		if (!enabled_)
		{
			// When the node system is off, the cursor is released and no camera movement is
			// applied this frame.
			Screen.lockCursor = false;
		} 
		else if (camTarget)
		{
			// Update the new camera position
			xInput_ += Input.GetAxis("Mouse X") * sensitivity.x;
			// Subtracted so moving the mouse up pitches the view up (negative Euler x).
			yInput_ -= Input.GetAxis("Mouse Y") * sensitivity.y;
			
			// Limits the rotation in the y direction
			yInput_ = Mathf.Clamp(yInput_, limits.yMin, limits.yMax);
			// The FInal rotation based off the x&y inputs
			targetRotation_ = Quaternion.Euler(yInput_, xInput_, 0);
			// The distance that the dave is from the target
			camDistance = Mathf.Clamp(camDistance - Input.GetAxis("Mouse ScrollWheel")*sensitivity.wheel, limits.distMin, limits.distMax);
			
			// Relative position of the camera offset from the player character
			camWorldOffset_ = targetRotation_ * camRelativeOffset_;
			// Height is added after rotation so it stays world-vertical regardless of pitch.
			camWorldOffset_.y += camHeight;
			// Sets the next target location for the camera
			targetPos_ = camTarget.position + camWorldOffset_;
			
			// Performs the first static check at a position in related to the character's position
			if (autoZoom)
				// Calculates a height offset for the character to see behind a wall more
				// This function is very dependent on the Walkthrough plane being at the feet of the character & the character height
				collCheckPos = camTarget.position + new Vector3(0, camHeight + camVerticalLookHeightOffset_, 0);
			else
				camRelativeOffset_.z = -camDistance;
			
			// Move and Rotate the camera to the new positions
			controller.MoveCamera(targetPos_);
			// The smooth move runs first; a clipping hit below then overrides it with a sharp move
			// in the same frame.
			controller.RotateCamera(targetRotation_);
			
			// Performs the raycast clipping detection and updates the distance of the camera
			if (autoZoom)
			{
				RaycastHit hitInfo = controller.CheckClipping(collCheckPos, targetPos_);
				HandleClipping(hitInfo);
			}
		}
	}
	
	/*
	 * Attempts to solve the issue of the camera intercepting the straight vector plane to the center 
	 * our character. (-camHeight).
	 * 
	 * You shouldn't be looking at objects that high.
	 */
	public virtual void VerticalRotationDistanceOffset()
	{
		// Pitch expressed in quarter turns below 360; for example looking 45 degrees up gives
		// (360-315)/90 = 0.5.
		float rotAngle = (360 - targetRotation_.eulerAngles.x)/ 90;
		if (rotAngle < 1)
			camVerticalLookHeightOffset_ = rotAngle * camDistance / camHeight;
		else
			camVerticalLookHeightOffset_ = 0;
	}
	
	/*
	 * This function, along with all of the stuff functions behind attempts to solve the issue
	 * of the camera lowly positioned camera looking trying to look passed walls.
	 * 
	 * The method for searching for these objects is originally calculating a +yOffset
	 * (Vertical Look Height Offset, the furter up you look the higher the offset becomes) +
	 * the height of the camera. This gives a plane parallel to the character's plane.
	 * In theory, it would move the camera "up" based off the formula until it looks away or looks
	 * beyond a plane. An object between that plane and the character will obstruct the clipping.
	 * 
	 * I then try to adjust the camera angle vertically, based off the dob (dist of camera) & the y pos (Height of Camera). 
	 */
	public virtual void VerticalRotationDistanceOffset2(RaycastHit hit)
	{
		float rotAngle = (360 - targetRotation_.eulerAngles.x)/ 90;
		if (rotAngle < 1)
		{
			if (hit.distance > 0)
				camVerticalLookHeightOffset_ = rotAngle * hit.distance;
			else
				camVerticalLookHeightOffset_ = rotAngle * camDistance;			
			
			Vector3 raisedCamPos = new Vector3(transform.position.x, transform.position.y + (camVerticalLookHeightOffset_), transform.position.z);
			controller.MoveCamera(raisedCamPos);
		}
		else
			camVerticalLookHeightOffset_ = 0;
	}
	
	/* 
	 * This function handles clipping (where there is a raycast result) in which it grabs the closest object,
	 * find the ajusted distance of the camera, and executes the sharp move of the camera (Because clipping needs
	 * to be fast).
	 */
	public virtual void HandleClipping(RaycastHit hit)
	{
		// The variable to adjust the camera to
		if (hit.collider && !CheckIgnore(hit) && (hit.distance < camDistance))
		{
			// Near clip distance is added so the near plane does not end up inside the hit
			// surface.
			camDistanceCollided = hit.distance + cam.nearClipPlane;
			
			// Formula for moving the camera closer as defined by the raycast result
			Vector3 characterPos = camTarget.position;
			characterPos.y += camHeight;
			Vector3 normVector = characterPos - targetPos_;
			normVector = Vector3.Normalize(normVector);
			
			Vector3 newPos = characterPos + (normVector * -camDistanceCollided);
			
			Debug.DrawLine(targetPos_, newPos, Color.green);
			DrawCross(newPos);
			
			// Skipped while paused so the camera does not jump while time is frozen.
			if(Time.timeScale != 0)
				controller.SharpMoveCamera(newPos);
		}
		else
		{
			// With no blocking hit, distance eases back 10% of the remaining gap per frame, e.g.
			// 1.0 toward 2.0 gives 1.1.
			camDistanceCollided = Mathf.Lerp(camDistanceCollided, camDistance, 0.1f);
		}
		
		// Feeds next frame's offset, so a collided distance persists until it eases back out.
		camRelativeOffset_.z = -camDistanceCollided;
	}
	
	/*
	 * Checks if the hit of an raycast result has a tag, that is in the list of objects that the camera
	 * should ignore distance from target.
	 */
	public virtual bool CheckIgnore(RaycastHit hit)
	{
		GameObject tempHit = hit.collider.gameObject;
		for(int i = 0; i < collisionIgnoreTags.Count; i++)
		{
			if(tempHit.CompareTag(collisionIgnoreTags[i]))
				return true;
		}
		return false;
	}
	
	public virtual void Aim () // GUI Aim Stuff
	{
		if (Input.GetButtonDown("Fire2"))
			isAiming_ = true;
		
		if (Input.GetButtonUp("Fire2"))
			isAiming_ = false;
	}
	
	// Another Visual Debug Function
	public virtual void DrawCross(Vector3 point)
	{
		float crossSize = 0.1f;
		
		Debug.DrawLine(point + Vector3.left * crossSize, point + Vector3.right * crossSize, Color.red);
		Debug.DrawLine(point + Vector3.up * crossSize, point + Vector3.down * crossSize, Color.red);
		Debug.DrawLine(point + Vector3.forward * crossSize, point + Vector3.back * crossSize, Color.red);
	}
}
