/*
 * Pauses and unpauses on the "Pause" button, turning down sound while paused and handing the
 * change of state to the level menu. Start looks up the player's CharController, the Menu on this
 * object and the Globals object, so all three must exist before the first Update. Pressing the
 * button during play scales the unmuted volumes by pausedVolDecrease_ and moves the menu to
 * MS_FadingToPaused. Pressing it again once the menu reports MS_Paused restores time scale, volume
 * and player control, and returns the menu to MS_Game.
 */
using UnityEngine;

[System.Serializable]
public class PauseScript : MonoBehaviour
{
	// Attributes
	//------------------------------
	public bool paused_; //flag to indicate if the game is paused or not
	private CharController playerController_;	// Holds ref to the player CharController
	private Menu menu_;							// Holds ref to the level menu
	private Globals globals_;					// holds ref to the globals to get controlls and such
	
	//for managing the volume of sfx and bgm
	float oriBgmVol_;
	float oriSfxVol_;
	/// <summary>
	/// Factor applied to each unmuted volume on pausing; with 0.25, a volume of 1 becomes 0.25.
	/// </summary>
	float pausedVolDecrease_;

	public PauseScript()
	{
		//set decrease volume
		pausedVolDecrease_ = 0.25f;
	}

	// Use this for initialization
	void Start () 
	{
		// Get the character controller script
		GameObject playerObj = GameObject.FindWithTag("Player");
		// Start throws if no object is tagged "Player" or it has no CharController.
		playerController_ = (CharController)playerObj.GetComponent("CharController");
		
		// Get a ref to the menu
		menu_ = (Menu)GetComponent("Menu");

		// Get the Globals script and assign so at to read the control settings.
		GameObject globalsObject = GameObject.FindWithTag("Globals");
		globals_ = (Globals) globalsObject.GetComponent(typeof(Globals));
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Note: This just gets the last buttons pushed on the joypad,
		// it may be better to store the button pushed on Start and only
		// check if pressed again at end - to stop multiple presses.
		
		// If the user hits the pause button
		// and we are not paused
		if (Input.GetButtonDown("Pause"))
		{
			// if we are pausing the gameplay
			if(menu_.GetMenuState() == MenuState.MS_Game && !paused_)
			{
				// The !paused_ check stops a second press from scaling an already lowered volume
				// again.
				paused_ = true;

				//record song/sfx volume
				oriSfxVol_ = globals_.sfxVolumeGlobal;
				oriBgmVol_ = globals_.bgmVolumeGlobal;

				//make sure we're not muting sfx/bgm
				if(!menu_.sfxMuted_)
				{
					//decrease volume while paused
					globals_.sfxVolumeGlobal = globals_.sfxVolumeGlobal * pausedVolDecrease_;

				}

				if(!menu_.bgmMuted_)
				{
					//decrease volume while paused
					globals_.bgmVolumeGlobal = globals_.bgmVolumeGlobal * pausedVolDecrease_;
				}

				// Entering the paused state is left to the menu; here the state is only set to
				// start the fade.
				menu_.SetMenuState(MenuState.MS_FadingToPaused);
			}
			//if we are coming out of the paused state
			else if(menu_.GetMenuState() == MenuState.MS_Paused)
			{
				// Clear the paused flag and set the game speed back to normal
				paused_ = false;
				// Unpausing is only accepted once the menu has reached MS_Paused, so a press
				// during the fade does nothing.
				Time.timeScale = 1.0f;

				//reset volume levels
				ResetVolumeLevel();

				//Activate movement and jumping
				playerController_.PlayerControlActive(true);
			
				menu_.SetMenuState(MenuState.MS_Game);
			}
		 }
	}

	/// <summary>
	/// Sets each unmuted volume back to the one recorded on pausing; muted channels are left as
	/// they are, and so is one unmuted while paused (recorded at 0, it keeps the unmuted level).
	/// </summary>
	public void ResetVolumeLevel()
	{
		//make sure we're not muting sfx/bgm
		if(!menu_.sfxMuted_ && oriSfxVol_ > 0)
		{
			globals_.sfxVolumeGlobal = oriSfxVol_;

		}
		
		if(!menu_.bgmMuted_ && oriBgmVol_ > 0)
		{
			globals_.bgmVolumeGlobal = oriBgmVol_;
		}
	}
}
