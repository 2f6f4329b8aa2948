/*
 * Each time this is enabled, it finds a CameraController, switches it to targetCameraBehaviour and
 * then sets the player's controls from the enable flags. If no CameraController exists, neither
 * step happens.
 */
using UnityEngine;

public class SwitchCamera : MonoBehaviour {
	
	public CamBehaviours targetCameraBehaviour;
	
	private CameraController camController;
	
	// Use this for initialization
	void Start () {
	
	}
	
	void OnEnable () {
		
		camController = (CameraController) FindObjectOfType(typeof(CameraController));
		
		if (camController) {
			
			// The enum value is passed as its underlying integer.
			camController.SwitchCam((int)targetCameraBehaviour);
			
			SetPlayerControls();
		}
			 
	}
	
	public bool enablePlayerShoot = true;
	public bool enablePlayerDodge = true;
	public bool enablePlayerJump = false;
	public bool enablePlayerMove = false;
	
	/// <summary>
	/// Each control is set directly from its flag. Disabling this component undoes none of them.
	/// </summary>
	public void SetPlayerControls() {
		
		//checks for a player physics motor
		CharController charController = (CharController) FindObjectOfType(typeof(CharController));
		CharPhysMotor charPhysMotor = (CharPhysMotor)FindObjectOfType(typeof(CharPhysMotor));
		
		if (charController && Application.loadedLevelName != "Heaven")
		{
			charController.disableShoot_ = !enablePlayerShoot;
			charController.disableDodge_ = !enablePlayerDodge;
			charPhysMotor.disableJump_ = !enablePlayerJump;
			// The default enablePlayerMove of false passes false, which freezes movement.
			charController.PlayerControlActive(enablePlayerMove);
		}
		
	}
}
