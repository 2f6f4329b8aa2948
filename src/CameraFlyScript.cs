/*
 * Moves this object forward along its local axis at Speed units per second.
 */
using UnityEngine;

public class CameraFlyScript : MonoBehaviour {
	public int Speed = 2;

	void Update () {
		transform.Translate(Vector3.forward * Time.deltaTime * Speed);
	}
}
