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
		
		camController.SwitchCam((int)CamBehaviours.area);
		areaCamBehaviour.Init(areaCameraTrans, cameraEase, easeIn, easeOut);
		
		if (lookTarget != null)  areaCamBehaviour.SetCameraLookTarget(lookTarget);
		
	}
	
	void OnDisable() {
		
		// Switches back to the main camera without restoring any player controls.
		camController.SwitchCam((int)CamBehaviours.main);

	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
