/*
 * When enabled, this switches the CameraController on the MainCamera-tagged object to its area
 * behaviour and feeds that behaviour this object's camera transform, easing values and optional
 * look target. It also restricts the player's controls by the disable flags. When disabled, it
 * switches back to the main behaviour and restores all controls. Awake runs InitInfo before
 * OnEnable on the same object, and both handlers depend on the two references it fills in.
 */
using UnityEngine;

public class AreaCamEvent : MonoBehaviour {
	
	public Transform areaCameraTrans;
	
	[System.NonSerialized]
	public CameraController camController;
	
	[System.NonSerialized]
	public AreaCamera areaCamBehaviour;
	

	public float cameraEase = 1;
	public float easeIn;
	public float easeOut;
	
	public Transform lookTarget;
	
	public bool disablePlayerShoot = true;
	public bool disablePlayerDodge = true;
	public bool disablePlayerJump = false;
	public bool disablePlayerMove = false;
	
	// Use this for initialization
	public void Awake () {
		
		InitInfo();
		
	}
	
	public void InitInfo() {
		
		// An object tagged MainCamera must carry a CameraController, and the AreaCamera is taken
		// from that same object.
		camController = (CameraController) GameObject.FindGameObjectWithTag("MainCamera").GetComponent(typeof(CameraController));
		areaCamBehaviour = (AreaCamera)camController.GetComponent(typeof(AreaCamera));
		
	}
	
	void OnEnable() {
	
		// Selects the area camera; OnDisable returns to the main one.
		camController.SwitchCam((int)CamBehaviours.area);
		areaCamBehaviour.Init(areaCameraTrans, cameraEase, easeIn, easeOut);
		
		DisablePlayer(true);
		
		if (lookTarget != null)  areaCamBehaviour.SetCameraLookTarget(lookTarget);
		
	}
	
	void OnDisable() {
		
		camController.SwitchCam((int)CamBehaviours.main);
		
		DisablePlayer(false);
		
	}
	
	/// <summary>
	/// With b true the flags of this component are applied. With b false shoot, dodge and jump are
	/// cleared and movement is re-enabled whatever the flags say, so a restriction set by another
	/// component is lifted as well.
	/// </summary>
	public void DisablePlayer(bool b) {
		
		
		//checks for a player physics motor
		CharController charController = (CharController) FindObjectOfType(typeof(CharController));
		CharPhysMotor charPhysMotor = (CharPhysMotor)FindObjectOfType(typeof(CharPhysMotor));
		
		// In the Heaven level controls are left untouched; charPhysMotor must exist whenever
		// charController does.
		if (charController && Application.loadedLevelName != "Heaven")
		{
			if (b) {
				charController.disableShoot_ = disablePlayerShoot;
				charController.disableDodge_ = disablePlayerDodge;
				charPhysMotor.disableJump_ = disablePlayerJump;
				// The flag is inverted here: disablePlayerMove true passes false to
				// PlayerControlActive.
				charController.PlayerControlActive(!disablePlayerMove);
			} else {
				charController.disableShoot_ = false;
				charController.disableDodge_ = false;
				charPhysMotor.disableJump_ = false;
				charController.PlayerControlActive(true);
				
			}
		
		}
			
	}
	
	void Update() {
		
	}
	
}
