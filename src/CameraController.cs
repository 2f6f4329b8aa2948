using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class CameraController : MonoBehaviour
{
	/// <summary>
	/// Static, so it gates every CameraController at once; while false, move and rotate calls are
	/// ignored entirely.
	/// </summary>
	public static bool camControlActive = true;

	/* Camera Node Representation */
	public List<MonoBehaviour> camBehaviourList = new List<MonoBehaviour>();
	
	/* Camxy Representation */ 
	[NonSerialized]
	public int currCamBehaviour = 0;
	[NonSerialized]
	public int nextCamBehaviour = 0;
	
	/* Interpolation Parameters */
	[NonSerialized]
	public Transform xForm;
	[NonSerialized]
	public Vector3 targetPos = new Vector3(0,0,0);
	[NonSerialized]
	public Quaternion targetRot = new Quaternion(0,0,0,0);
	public float cameraEase = 0.05f;
	public float targetCameraEase = 0.05f;
	public float cameraEaseAccel = 0.01f;
	
	/* Raycast Camera Collision Parameters*/
	public List<string> collisionIgnoreTags = new List<string>();

	private List<Vector3> frustumRelativeCorners_ = new List<Vector3>(4);
	private List<Vector3> frustumCorners_ = new List<Vector3>(4);
	private List<Vector3> clipHitPoints_ = new List<Vector3>(4);
	
	/*
	 * First Update the current camera Behaviour (immediately after completion of it's
	 * previous camera position calculation).
	 * 
	 */
	public virtual void Start()
	{
		currCamBehaviour = (int)CamBehaviours.main;
		// Requires at least one entry in camBehaviourList; index 0 is the behaviour active on
		// start.
		camBehaviourList[currCamBehaviour].enabled = true;
		
		UpdateFrustumCollInfo();
		
		xForm = this.transform;
		StartCoroutine(SmoothCameraInterp());
        // clipHitPoints_ must hold four entries before CheckClipping writes them; Start fills it here.
        for (int i = 0; i < 4; i++)
            clipHitPoints_.Add(Vector3.zero);
	}
	
	public virtual void Update () 
	{
		// Switches are deferred to Update so SwitchCam can be called anywhere; the old behaviour
		// is disabled before the new one is enabled.
		if (nextCamBehaviour != currCamBehaviour) {
			camBehaviourList[currCamBehaviour].enabled = false;
			currCamBehaviour = nextCamBehaviour;
			camBehaviourList[currCamBehaviour].enabled = true;
		}
	}
	
	public virtual void LateUpdate()
	{	
	}
	
	public virtual void FixedUpdate()
	{
	}
	
	// Moves the camera toward the target specified
	public virtual void MoveCamera(Vector3 target)
	{
		if (camControlActive)
		{
			targetPos = target;
			
			// The smooth movement calculation
			xForm.position = Vector3.Lerp(xForm.position, targetPos, cameraEase * 60 * Time.deltaTime);
		}
	}
	
	// Moves the camera directly to the target specified
	public virtual void SharpMoveCamera(Vector3 target)
	{
		if (camControlActive)
		{
			targetPos = target;
			
			xForm.position = target;
		}
	}
	
	public virtual void RotateCamera(Quaternion target)
	{
		if (camControlActive)
		{
			targetRot = target;
			
			// The smooth movement calculation
			xForm.rotation = Quaternion.Slerp(xForm.rotation, targetRot, cameraEase * 60 * Time.deltaTime);
		}	
	}
	
	public virtual void SetCameraInterp(float targetFraction)
	{
		SetCameraInterp(targetFraction, cameraEase);
	}
	
	public virtual void SetCameraInterp(float targetFraction, float startingFraction)
	{
		// Ease jumps to the starting fraction immediately, then SmoothCameraInterp walks it toward
		// the target at cameraEaseAccel per second.
		cameraEase = startingFraction;
		targetCameraEase = targetFraction;

		StartCoroutine(SmoothCameraInterp());
	}
	
	public virtual IEnumerator SmoothCameraInterp()
	{
		float interpDiff = targetCameraEase - cameraEase;
		// Called once from Start before any target is set; if target and ease are equal the loop
		// never runs.
		int interpDir = (int)( interpDiff / Mathf.Abs(interpDiff) );
		float interpAdjustment = cameraEaseAccel * Time.deltaTime;
		while (interpDiff != 0)
		{
			if ( Mathf.Abs(interpDiff) > interpAdjustment)
				cameraEase += interpAdjustment * interpDir;
			else if (interpDiff != 0)
				cameraEase = targetCameraEase;
			
			// Resets the variables
			interpDiff = targetCameraEase - cameraEase;
			interpDir = (int)( interpDiff / Mathf.Abs(interpDiff) );
			interpAdjustment = cameraEaseAccel * Time.deltaTime;
			// Waits for one frame
			yield return null;
		}
	}
	
	// Basic switch case to take the a camBehaviour and to interpolate to the next camera behaviour
	// between the current camera position and the camera position at the next target
	public virtual void SwitchCam(int camBehaviour)
	{
		nextCamBehaviour = camBehaviour;
	}
	
	
	/*
	 * This function handles the clipping detection, in which it takes a vector within the plane adjacent to the players feet,
	 * takes the vector until the end of the next calculated target of the camera, and checks if there is any objects in the way
	 * based off that plane (for obstructing vision).
	 */
	public virtual RaycastHit CheckClipping(Vector3 collCheckPos, Vector3 camNextPos) // Onwards to x + 1!
	{
		Transform cam = Camera.main.transform;
		
		Vector3 toCamNextPos = (camNextPos - collCheckPos);
		float rayLength = toCamNextPos.magnitude;
		// The rays reach 20% beyond the next camera position so obstacles just behind it also
		// count.
		rayLength *= 1.2f;
		
		List<RaycastHit> results = new List<RaycastHit>();
        for (int i = 0; i < 4; i++)
        {
            // Updates the new frustumCorners in real world space
            frustumCorners_[i] = collCheckPos + (cam.rotation * (frustumRelativeCorners_[i]));

            // Puts the x&y axis into the visual forefront
            if (i == 0)
                Debug.DrawRay(frustumCorners_[i], toCamNextPos.normalized * rayLength, UnityEngine.Color.red);
            if (i == 1)
                Debug.DrawRay(frustumCorners_[i], toCamNextPos.normalized * rayLength, UnityEngine.Color.blue);
            if (i == 2)
                Debug.DrawRay(frustumCorners_[i], toCamNextPos.normalized * rayLength, UnityEngine.Color.green);
            if (i == 3)
                Debug.DrawRay(frustumCorners_[i], toCamNextPos.normalized * rayLength, UnityEngine.Color.gray);

            // Performs the raycast
            RaycastHit clippingPointHit = new RaycastHit();
            // Layer mask -4097 is every layer except layer 12.
            Physics.Raycast(frustumCorners_[i], toCamNextPos.normalized, out clippingPointHit, rayLength, -4097);

            // Create a List of the results
            results.Add(clippingPointHit);

            clipHitPoints_[i] = clippingPointHit.point;
        }

        // Grab the closest point of the raycast result
        RaycastHit rayHit = results[0];
        for (int i = 0; i < results.Count; i++)
        {
            RaycastHit tempHit = results[i];

            // A missed raycast has distance 0, so a zero-distance best is replaced by whatever
            // comes next, and any later hit with a collider that is closer wins.
            if (rayHit.distance == 0)
            {
                rayHit = tempHit;
            }

            if (tempHit.collider && rayHit.distance != 0 && tempHit.distance < rayHit.distance)
            {
                rayHit = tempHit;
            }
        }
        // May be a miss (no collider, distance 0) when all four rays miss; callers must check
        // collider before use.
        return rayHit;
	}

	// Another Visual Debug Function
	public virtual void DrawCross(Vector3 point)
	{
		float crossSize = 0.1f;
		
		Debug.DrawLine(point + Vector3.left * crossSize, point + Vector3.right * crossSize, Color.red);
		Debug.DrawLine(point + Vector3.up * crossSize, point + Vector3.down * crossSize, Color.red);
		Debug.DrawLine(point + Vector3.forward * crossSize, point + Vector3.back * crossSize, Color.red);
	}
	
	//-----------------------------
	//       Camera Distance
	//-----------------------------
	/*
	 * Updates the 4 corners of the frustum plane in accordance to the gun's origin (the top left of the screen).
	 * Calculation is based off the nearclip distance & the FOV
	 */
	public virtual void UpdateFrustumCollInfo()
	{
		float hh, hw;
		Camera cam = Camera.main;
		Transform camTransform = cam.transform;
		
		hh = 2.0f * cam.nearClipPlane * Mathf.Tan(cam.fieldOfView * 0.5f * Mathf.Deg2Rad);
		// Half-height and width of the near plane; corner offsets below use hw/2 and a lowered
		// bottom edge of -hh/1.2.
		hw = hh * camera.aspect;
		
		Vector3 nearPlaneMid = camTransform.position + (camTransform.forward * cam.nearClipPlane);
		
		for (int i = 0; i < 4; i++)
        {
            // Appends four entries per call, so this must run only once or the lists grow past
            // index 3.
            frustumRelativeCorners_.Add(Vector3.zero);
			frustumCorners_.Add(Vector3.zero);
		}
		
		frustumRelativeCorners_[0] = new Vector3((-hw / 2), (-hh / 1.2f), 0); // This is iffy
		frustumRelativeCorners_[1] = new Vector3((+hw / 2), (-hh / 1.2f), 0);
		frustumRelativeCorners_[2] = new Vector3((+hw / 2),  (hh / 2), 0);
		frustumRelativeCorners_[3] = new Vector3((-hw / 2),  (hh / 2), 0);
	}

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
}
