using UnityEngine;

public class AreaCamTrigger : MonoBehaviour {
	
	public Transform areaCameraTrans;
	
	public CameraController camController;
	
	public AreaCamera areaCamBehaviour;

	public float cameraEase = 1;
	public float easeIn;
	public float easeOut;
	
	public Transform lookTarget;
	
	// Use this for initialization
	void Start () {
		
	}
	
	/// <summary>
	/// References are set in the Inspector; unassigned ones throw on enable.
	/// </summary>
	void OnEnable() {
		
		camController.SwitchCam(1);
		areaCamBehaviour.Init(areaCameraTrans, cameraEase, easeIn, easeOut);
		
		if (lookTarget != null)  areaCamBehaviour.SetCameraLookTarget(lookTarget);
		
	}
	
	void OnDisable() {
		
		// Switches back to camera 0 without restoring any player controls.
		camController.SwitchCam(0);

	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
