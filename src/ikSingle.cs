/*
 * Turns a single joint toward a target after animation each frame, using the pose captured at
 * Start as its reference. Each pass resets the joint to its start rotation and turns it through a
 * temporary helper object so it takes the target's rotation. It then restores the joint's parent,
 * scale and local position, and blends from the pre-IK rotation by transition.
 */
using UnityEngine;

[System.Serializable]
public class ikSingle : MonoBehaviour {
	public Transform joint;
	public Transform target;
	public bool IsEnabled = true;
	public bool debug = true;
	/// <summary>
	/// Blend weight, clamped to 0..1 each frame: 0 keeps the animated rotation, 1 snaps fully, and
	/// 0.5 lands halfway between the two.
	/// </summary>
	public float transition = 1;
	
	// The joint rotation before we orient it
	private Quaternion jointStartRotation;
	
	// The target position relative to the joint at start
	private Vector3 targetRelativeStartPosition;
	
	// Class constructor
	public ikSingle() {
	}

	/// <summary>
	/// joint and target must be assigned before this runs, since both are read here without checks.
	/// </summary>
	public void Start() {
		// Update our initial joint rotation so our Inverse Kinematics are calculated relative to any pose
		jointStartRotation = joint.rotation;
		
		// Move our target position to be relative to the joint so ik part can properly transform target position based off offset
		targetRelativeStartPosition = target.position - joint.position;
	}
	/// <summary>
	/// LateUpdate runs after animation, so the rotation computed here overrides the animated pose
	/// for this frame.
	/// </summary>
	public void LateUpdate() {
		// Exit if we don't want to run the IK calculation
		if(!IsEnabled) return;
		
		// Calculate our IK 
		CalculateJoint();
	}

    // Calculate the proper joint angles
	public void CalculateJoint() {
		// Check the distance from the joint to the target - useful for ik calculations
		float dist = Vector3.Distance(joint.position, target.position);
		 
		// Remember our target position
		Vector3 targetPosition = target.position;
		
		// Remember the current parent
		Transform jointParent = joint.parent;
		
		// Remember the current local scale
		Vector3 jointLocalScale = joint.localScale;
		
		// Remember the local position
		Vector3 jointLocalPosition = joint.localPosition;
		
		// Remember the original joint rotation in case we need to slerp
		Quaternion orgJointRotation = joint.rotation;
		
		// Move our target position so it's relative with our greater joint position
		// This is really just for keeping the calculations simple for the aim portion and the slerpping
		target.position = targetRelativeStartPosition + joint.position;
		
		// Reset our joint to starting rotation so our coordinate space for our calculations is is relative
		joint.rotation = jointStartRotation;
		
		// Position ourselves at our joint
		transform.position = joint.position;
		
		// Our joint axes point along one axais for rotation. 
		// Fortunatly, we can look at the unit vector one time and then look at the target
		transform.LookAt(targetPosition, targetPosition - transform.position);
		
		// Bone axis fix
		GameObject correction = new GameObject("jointAxisCorrection");
		correction.transform.position = joint.position;
		correction.transform.LookAt(joint.position, transform.root.up);
		// Because the joint is a child of this helper when the helper's rotation is set, the joint
		// turns with it; unparenting afterwards keeps that world rotation while scale and local
		// position are restored.
		correction.transform.parent = transform;
		
		// Hook up the joint under the correction
		joint.parent = correction.transform;
		// Putting the target back here undoes the temporary move, so other scripts see it where it
		// was at the start of this call.
		target.position = targetPosition;
		
		// Make the correction's rotation match the target's rotation
		correction.transform.rotation = target.rotation;
		
		// Recover the joint from the correction
		joint.parent = jointParent;
		
		// Restore the local scale because orginal parent gets set upone calling parent
		joint.localScale = jointLocalScale;
		
		// Restore the joint's local position
		joint.localPosition = jointLocalPosition;

		// Remove the bone axis helper
		GameObject.Destroy(correction);
		
		// Update our transition value to make sure it's a between 0 and 1 value for slerping between joint orientations
		transition = Mathf.Clamp01(transition);
		
		// Slerp to our joint orientation we calculated rather than snapping there
		joint.rotation = Quaternion.Slerp(orgJointRotation, joint.rotation, transition);
		
		// Show our debug line
		if(debug) Debug.DrawLine(joint.position, target.position, Color.red);
	}
}
