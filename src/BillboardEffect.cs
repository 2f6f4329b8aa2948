/*
 * Turns the object every frame so it faces the same way as the main camera. When offset is not
 * zero, it also shifts the object toward the camera along the camera's view direction.
 */
using UnityEngine;

[System.Serializable]
public class BillboardEffect : MonoBehaviour 
{
    [System.NonSerialized] public Camera cam;
    [System.NonSerialized] public Quaternion camRotation;
    [System.NonSerialized] public Transform xForm;
    public float offset = 0;

    private Vector3 originalPos = new Vector3(0, 0, 0);
    private Vector3 offsetPos = new Vector3(0, 0, 0);
    

	// Use this for initialization
	public virtual void Start () 
    {
        cam = Camera.main;
        camRotation = cam.transform.rotation;
        xForm = transform;
        originalPos = xForm.position;
	}
	
	// Update is called once per frame
	public virtual void Update () 
    {
        if(cam && cam.transform)
            camRotation = cam.transform.rotation;
        if (offset != 0)
        {
            // The shift is added to the position captured in Start, so it does not build up from
            // frame to frame.
            offsetPos = camRotation * (Vector3.back * offset);
            xForm.position = originalPos + offsetPos;
        }
        // The object faces along the camera's backward direction, which lines it up with the
        // screen rather than pointing it at the camera's position.
        xForm.LookAt(transform.position + camRotation * Vector3.back, camRotation * Vector3.up);
	}
}
