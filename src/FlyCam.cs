/*
 * This is a free-flying camera that accumulates yaw and pitch from the mouse axes and moves along
 * its own facing from the movement axes each frame.
 */
using UnityEngine;

public class FlyCam : MonoBehaviour {

	public float lookSpeed = 15;
	public float moveSpeed = 15;
	
	public float rotationX = 0;
	public float rotationY = 0;

	// Update is called once per frame
	void Update () {
		rotationX += Input.GetAxis("Mouse X") * lookSpeed;
		rotationY += Input.GetAxis("Mouse Y") * lookSpeed;
		
		// Pitch stays within ±90 degrees so the view cannot flip over, while yaw is unbounded.
		rotationY = Mathf.Clamp (rotationY, -90, 90);
		
		transform.localRotation = Quaternion.AngleAxis(rotationX, Vector3.up);
		// Yaw about world up is set first, then pitch is applied about the yawed local left axis.
		transform.localRotation *= Quaternion.AngleAxis(rotationY, Vector3.left);
		
		// Offsets are per frame: at axis 1 and moveSpeed 15 the camera moves 15 units every frame.
		transform.position += transform.forward * moveSpeed * Input.GetAxis ("Vertical");
		transform.position += transform.right * moveSpeed * Input.GetAxis ("Horizontal");
	}
}
