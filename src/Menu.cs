/*
 * Runs the title, pause and sub-screen menus as a state machine on menuState_. Update reacts to
 * clicks and to the Jump, Select and Back buttons by acting on currHover, and steps currToolTip
 * through the current screen's tooltip array with the vertical axis. OnGUI draws the chosen
 * screen's textures in a 1920x1080 layout scaled to the window. It labels each button with its
 * tooltip string so GUI.tooltip reports the button under the mouse, and turns the selection into
 * currHover through per-button hover timers. GUIFade changes guiAlpha_ over time and then switches
 * state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class Menu : MonoBehaviour
{	
	//Constants
	private float native_width = 1920;
	private float native_height = 1080;
	private float width_ratio = 16;
	private float height_ratio = 9;
	private float pixel_offset = 10.0f;
	
	//For Tool Tips
	private string currToolTip;
	private string prevToolTip;
	private string prevToolTipSound;
	private string currHover;
	/// <summary>
	/// Seconds a button's hover overlay is kept lit. The selected button is reset to this value on
	/// each OnGUI pass, and on the title and pause screens every other button is set to its
	/// negative.
	/// </summary>
	private float hoverTimerMax_ = 0.1f;
	
	// Private
	public MenuState menuState_ = MenuState.MS_MainMenu;
	private float guiAlpha_ = 1.0f;
	private float letterbox_height;
	private float letterbox_width;
	private float letterbox_offset;
	private bool height_is_main;
	/// <summary>
	/// Fixed 1/60 s step used by GUIFade and the hover timers whenever Time.deltaTime is 0.
	/// </summary>
	private float pseudo_deltaTime = (1.0f / 60.0f);
	
	private PauseScript pauseScript_;
	private CharController playerController_;
	
	//For Music and SFX
	public bool bgmMuted_;
	public bool sfxMuted_;
	
	//For Graphics
	private bool fullScreenOn_ = true;
	private float bgmVol_;
	private float sfxVol_;
	
	//Axis Selecting
	private bool axisSelectingButton = false;
	private Globals globals_;
	/// <summary>
	/// Per-screen lists of button tooltip names, filled once in Start in inspector list order. That
	/// order is the up/down navigation order and wraps at both ends, so buttons added to a list
	/// after Start cannot be reached by axis.
	/// </summary>
	private UnityScript.Lang.Array toolTipArray = new UnityScript.Lang.Array();
	private UnityScript.Lang.Array optionsToolTipArray = new UnityScript.Lang.Array();
	private UnityScript.Lang.Array conToolTipArray = new UnityScript.Lang.Array();
	private UnityScript.Lang.Array htpToolTipArray = new UnityScript.Lang.Array();
	private UnityScript.Lang.Array galleryToolTipArray = new UnityScript.Lang.Array();
	private UnityScript.Lang.Array creditsToolTipArray = new UnityScript.Lang.Array();
	private UnityScript.Lang.Array pausedToolTipArray = new UnityScript.Lang.Array();
	private UnityScript.Lang.Array conPausedToolTipArray = new UnityScript.Lang.Array();
	
	//For Menu Button Arrows (Dialog Boxes)
	private float btnSelectionOffsetX = -22;
	private float btnSelectionOffsetY = -10;
	
	//For Tick Boxes (Options)
	private float tickOffsetX = 0;
	private float tickOffsetY = -25;
	
	//For Screen Resolution (Options)
	private int currResolutionIndex;
	
	private AudioManager audioManager;
	
	public GUISkin mySkin;
	
	public MonoBehaviour introCam_;
	public Transform menuCam_;
	public List<StaticTexture> staticTextureList = new List<StaticTexture>();
	public List<ButtonTexture> buttonTextureList = new List<ButtonTexture>();
	
	public List<StaticTexture> conStaticTextureList = new List<StaticTexture>();
	public List<ButtonTexture> conButtonTextureList = new List<ButtonTexture>();
	
	public List<StaticTexture> htpStaticTextureList = new List<StaticTexture>();
	public List<ButtonTexture> htpButtonTextureList = new List<ButtonTexture>();	
	
	public List<StaticTexture> galleryStaticTextureList = new List<StaticTexture>();
	public List<ButtonTexture> galleryButtonTextureList = new List<ButtonTexture>();
	
	public List<StaticTexture> creditsStaticTextureList = new List<StaticTexture>();
	public List<ButtonTexture> creditsButtonTextureList = new List<ButtonTexture>();
	
	public List<StaticTexture> optionsStaticTextureList = new List<StaticTexture>();
	public List<ButtonTexture> optionsButtonTextureList = new List<ButtonTexture>();
	
	public List<StaticTexture> pausedStaticTextureList = new List<StaticTexture>();
	public List<ButtonTexture> pausedButtonTextureList = new List<ButtonTexture>();
	
	public List<StaticTexture> conPausedStaticTextureList = new List<StaticTexture>();
	public List<ButtonTexture> conPausedButtonTextureList = new List<ButtonTexture>();
	
	public Texture2D background;
	public Texture2D pausedBackground;
	public Texture2D selectionTexture;
	public Texture2D tickTexture;

	//For the Screen Resolution (Options)
	public StaticTexture resTextSample;
	
	public Texture2D cursorTexture; //So Unity3D will stop modifying the cursor
	
	//SFX
	public AudioClip onHoverSound_;
	public AudioClip onClickSound_;
	
	public virtual MenuState GetMenuState(){ return menuState_; }
	
	/// <summary>
	/// Only the two states below have side effects; any other value is simply stored.
	/// MS_FadingToPaused fades the menu in over 0.25 s through GUIFade, which ends by switching to
	/// MS_Paused, stopping time and taking control from the player.
	/// </summary>
	public virtual void SetMenuState(MenuState ms){
		menuState_ = ms;
		
		if (menuState_ == MenuState.MS_FadingToPaused) {
			StartCoroutine(GUIFade(0, 1, 0.25f, false));
			Screen.showCursor = true;
			Screen.lockCursor = false;
		}
		else if (menuState_ == MenuState.MS_Game) {
			Screen.showCursor = false;
			Screen.lockCursor = true;
		}
	}
	
	// Use this for initialization
	public virtual void Awake () {
		// PauseScript has to be on this GameObject, because Update and OnGUI read its paused_ flag
		// every frame to choose between the title and pause screens.
		pauseScript_ = this.GetComponent("PauseScript") as PauseScript;
	}
	
	// Use this for initialization
	public virtual void Start () {
		
		// Keyboard selection begins on the start button, and prevToolTip keeps it for when the
		// selection gets cleared.
		currToolTip = "StartButton";
		prevToolTip = currToolTip;
		
		//Fill the Tooltip Array
		foreach (ButtonTexture button in buttonTextureList) {
			toolTipArray.Push(button.toolTip);
		}
		
		foreach (ButtonTexture button in galleryButtonTextureList) {
			galleryToolTipArray.Push(button.toolTip);
		}
		
		foreach (ButtonTexture button in htpButtonTextureList) {
			htpToolTipArray.Push(button.toolTip);
		}
		
		foreach (ButtonTexture button in creditsButtonTextureList) {
			creditsToolTipArray.Push(button.toolTip);
		}
		
		foreach (ButtonTexture button in optionsButtonTextureList) {
			optionsToolTipArray.Push(button.toolTip);
		}
		
		foreach (ButtonTexture button in conButtonTextureList) {
			conToolTipArray.Push(button.toolTip);
		}
		
		foreach (ButtonTexture button in pausedButtonTextureList) {
			pausedToolTipArray.Push(button.toolTip);
		}
		
		foreach (ButtonTexture button in conPausedButtonTextureList) {
			conPausedToolTipArray.Push(button.toolTip);
		}
		
		// Start needs a Player-tagged object with a CharController, a Globals-tagged object and an
		// object named AudioManager. Player control stays off unless a branch below turns it back
		// on.
		GameObject pObj = GameObject.FindWithTag("Player");
		playerController_ = pObj.GetComponent( "CharController" ) as CharController;
		playerController_.PlayerControlActive(false);
		
		GameObject globalObj = GameObject.FindWithTag("Globals");
		
		globals_ = (Globals)globalObj.GetComponent(typeof(Globals));
		
		//For Graphics
		fullScreenOn_ = Screen.fullScreen;
		Resolution[] resArray = Screen.resolutions;
		currResolutionIndex = resArray.Length - 1;
		
		if (menuState_ == MenuState.MS_MainMenu) {
			// The title menu is shown only when firstTimeStartup is set, and the flag is cleared
			// here. Choosing Yes on the paused quit dialog sets it again before reloading level_1.
			// A load without the flag goes straight into play with the menu camera off.
			if (SaveSystem.current.firstTimeStartup) {
				SaveSystem.current.firstTimeStartup = false;
			
				Screen.showCursor = true;
				Screen.lockCursor = false;
			}
			else {
				if (menuCam_) {
					menuCam_.gameObject.SetActive(false);
				}
				
				menuState_ = MenuState.MS_Game;
				playerController_.PlayerControlActive(true);
				
				Screen.showCursor = false;
				Screen.lockCursor = true;
			}
		}
		else if (menuState_ != MenuState.MS_MainMenu) {
			// menuState_ is public, so a scene set to start in another state skips the title: the
			// intro camera runs and the player gets control at once.
			if (introCam_) {
				introCam_.gameObject.SetActive(true);
				introCam_.enabled = true;
			}
			playerController_.PlayerControlActive(true);
			
			Screen.showCursor = false;
			Screen.lockCursor = true;
		}
		
		audioManager = (AudioManager) GameObject.Find( "AudioManager" ).GetComponent( typeof( AudioManager ) );
		
		if (cursorTexture)
		Cursor.SetCursor(cursorTexture, Vector2.zero, CursorMode.Auto);
		
		StartCoroutine(StartMenuBGM());
	}
	
	public virtual IEnumerator StartMenuBGM(){
		
		// The music starts only if the player is still on the title or pause screen after 3 s, so
		// starting the game quickly leaves the menu music off.
		yield return new WaitForSeconds (3.0f);
		
		if (menuState_ == MenuState.MS_MainMenu || menuState_ == MenuState.MS_Paused) {
		audioManager.FadeInBGM((int)BGMClips.BGM1, 10.0f, 1.0f, true);
		yield return new WaitForSeconds (10.0f);
		}
	}
	
	// Update is called once per frame
	public virtual void Update () {
		
		// Any of the four inputs counts as a press in this frame. What the press does depends on
		// the state and on currHover, which OnGUI and the axis code keep up to date.
		if (Input.GetMouseButtonDown(0) || Input.GetButtonDown("Jump") || Input.GetButtonDown("Select") || Input.GetButtonDown("Back")) {
			
			if (menuState_ == MenuState.MS_MainMenu || menuState_ == MenuState.MS_Paused) {
				
				// Back is split off here: on the title screen it opens the quit dialog, and on the
				// pause screen it does nothing.
				if(!Input.GetButtonDown("Back")){
					
					if(currHover != string.Empty)
					onClickSound();
				
				
					if (currHover == "ExitButton") {

						// Exit opens the quit dialog that matches the context. With MS_PausedQuit,
						// Yes later restarts the level instead of closing the application.
						if (menuState_ == MenuState.MS_MainMenu)
						menuState_ = MenuState.MS_Quit;
						else
						menuState_ = MenuState.MS_PausedQuit;

						// ResetButtons hides every hover overlay and clears the selection. The
						// selection is then moved to the dialog's back button so keyboard input
						// starts there.
						ResetButtons();
						
						currToolTip = "BackButton";
						currHover = string.Empty;
					}

					else if (currHover == "StartButton") {

						// From the title screen, start fades the menu out over 2 s with
						// fromMainMenu set, so GUIFade ends in MS_Game. The intro camera and
						// player control begin straight away.
						if (menuState_ == MenuState.MS_MainMenu) {
							menuState_ = MenuState.MS_Fading;
							StartCoroutine(GUIFade(1, 0, 2, true));
					
							if (introCam_) {
								introCam_.gameObject.SetActive(true);
								introCam_.enabled = true;
							}
							
							playerController_.PlayerControlActive(true);
							
							Screen.showCursor = false;
							Screen.lockCursor = true;
						}
						else {
							// From the pause screen, start resumes at once: it unpauses, calls
							// ResetVolumeLevel and restores the time scale. SetMenuState(MS_Game)
							// then hides and locks the cursor.
							pauseScript_.paused_ = false;
							pauseScript_.ResetVolumeLevel();
							Time.timeScale = 1;
							
							playerController_.PlayerControlActive(true);
							SetMenuState(MenuState.MS_Game);
						}
					}

					else if (currHover == "GalleryButton") {
						// MS_Gallery is replaced by MS_Fading in the same frame. The level change
						// runs as a LevelTransition coroutine while the menu fades out over 2 s.
						menuState_ = MenuState.MS_Gallery;
						
						StartCoroutine(LevelTransition.current.GoToLevel("Heaven_Gallery"));	
						
						menuState_ = MenuState.MS_Fading;
						StartCoroutine(GUIFade(1, 0, 2, true));
					}

					else if (currHover == "HowToPlayButton") {
						menuState_ = MenuState.MS_HowToPlay;

						ResetButtons();
						
						currToolTip = "BackButton";
						currHover = string.Empty;
					}

					else if (currHover == "CreditsButton") {
						menuState_ = MenuState.MS_Credits;
						
						ResetButtons();
						
						currToolTip = "BackButton";
						currHover = string.Empty;
					}
					
					else if (currHover == "OptionsButton") {
					
						menuState_ = MenuState.MS_Options;

						ResetButtons();
						
						currToolTip = "BackButton";
						currHover = string.Empty;
					}
				}
				//Back button press
				else {
					if (menuState_ == MenuState.MS_MainMenu) {
						menuState_ = MenuState.MS_Quit;
						ResetButtons();
						
						currToolTip = "BackButton";
						currHover = string.Empty;
						onBackSound();
					}
				}
			}

			else if (menuState_ == MenuState.MS_HowToPlay || menuState_ == MenuState.MS_Credits ||
				menuState_ == MenuState.MS_Options || menuState_ == MenuState.MS_Quit ||
				menuState_ == MenuState.MS_PausedQuit)
			{
				
				// From any sub-screen or dialog, Back or the back button returns to the title or
				// pause screen, chosen by PauseScript's flag, with the selection back on the start
				// button.
				if (Input.GetButtonDown("Back") || currHover == "BackButton") {
					
					if (!pauseScript_.paused_)
					menuState_ = MenuState.MS_MainMenu;
					else
					menuState_ = MenuState.MS_Paused;
					
					// Title and pause overlays get a negative timer so none of them shows as lit
					// on return.
					foreach(ButtonTexture button in buttonTextureList) {
						button.hoverTimer_ = -0.5f;
					}

					foreach(ButtonTexture button in pausedButtonTextureList) {
						button.hoverTimer_ = -0.5f;
					}
					
					currToolTip = "StartButton";
					currHover = string.Empty;
					
					onBackSound();
				}

				else {
					if(currHover != string.Empty)
					onClickSound();
			
					// Yes quits the application from the title dialog. From the pause dialog it
					// unpauses and reloads level_1 as a fresh start.
					if (currHover == "YesButton") {					
						if (menuState_ == MenuState.MS_Quit) {
							Application.Quit();
						}
						else {
							menuState_ = MenuState.MS_Game;
							pauseScript_.paused_ = false;
							Time.timeScale = 1;
							
							SaveSystem.current.saveInfo.checkpoint = -1; // resurrect will handle the rest
							SaveSystem.current.firstTimeStartup = true; // start game will handle the rest
							
							Application.LoadLevel("level_1");
						}
					}
				
					else if (menuState_ == MenuState.MS_Options) {
						
						// The saved index is clamped in case fewer resolutions are reported now
						// than when it was set.
						Resolution[] resArray = Screen.resolutions;
					
						if (currResolutionIndex > resArray.Length - 1)
							currResolutionIndex = resArray.Length - 1;
					
						if (currHover == "SFXButton") {
							// Muting stores the current global volume in sfxVol_ and sets it to 0;
							// unmuting sets 1.0 directly.
							sfxMuted_ = !sfxMuted_;
							
							if (sfxMuted_) {
								sfxVol_ = globals_.sfxVolumeGlobal;
								globals_.sfxVolumeGlobal = 0;
							}
							else {
								globals_.sfxVolumeGlobal = 1.0f;
							}
						}
						
						else if (currHover == "BGMButton") {
							bgmMuted_ = !bgmMuted_;
							
							if (bgmMuted_) {
								bgmVol_ = globals_.bgmVolumeGlobal;
								globals_.bgmVolumeGlobal =  0;
							}
							else {
								globals_.bgmVolumeGlobal = 0.99f; //To be in line with the rest
							}
						}
					
						//Full Screen
						else if (currHover == "FSButton") {
							fullScreenOn_ = !fullScreenOn_;
							Screen.fullScreen = fullScreenOn_;
						}
					
						//Screen Resolution to the Left (My Right)
						else if (currHover == "ScreenResLeftButton") {
							// Left steps the index down and right steps it up, each clamped to the
							// array and applied at once with the current full-screen choice. With
							// 5 resolutions and the index at 4, right stays at 4 and reapplies the
							// same size.
							currResolutionIndex -= 1;
						
							if (currResolutionIndex < 0)
							currResolutionIndex = 0;
						
							Screen.SetResolution(resArray[currResolutionIndex].width,
							resArray[currResolutionIndex].height, fullScreenOn_);
						}
					
						//Screen Resolution to the Right (My Left)
						else if (currHover == "ScreenResRightButton") {
							currResolutionIndex += 1;
							
							if (currResolutionIndex > resArray.Length -1)
							currResolutionIndex = resArray.Length -1;
							
							Screen.SetResolution(resArray[currResolutionIndex].width,
							resArray[currResolutionIndex].height, fullScreenOn_);
						}
					
						else if (currHover == "ResetSaveButton") {
							SaveSystem.current.ClearGameInfo();
						}
					}
				}
			}
		}	
		
		// The raw vertical axis drives keyboard and gamepad navigation: negative moves down the
		// list, positive moves up.
		Vector3 curAxis = new Vector3(Input.GetAxisRaw("Horizontal"), Input.GetAxisRaw("Vertical"), 0);
		UnityScript.Lang.Array currentToolTipArray = null;
		
		// Pick the navigation list for the current state; fading and game states fall back to the
		// title list.
		if (menuState_ == MenuState.MS_HowToPlay) {
			currentToolTipArray = htpToolTipArray;
		}
		else if (menuState_ == MenuState.MS_Credits) {
			currentToolTipArray = creditsToolTipArray;
		}
		else if (menuState_ == MenuState.MS_Options) {
			currentToolTipArray = optionsToolTipArray;
		}
		else if (menuState_ == MenuState.MS_Quit) {
			currentToolTipArray = conToolTipArray;
		}
		else if (menuState_ == MenuState.MS_PausedQuit) {
			currentToolTipArray = conPausedToolTipArray;
		}
		else if (menuState_ == MenuState.MS_Paused) {
			currentToolTipArray = pausedToolTipArray;
		}
		else {
			currentToolTipArray = toolTipArray;
		}

		// axisSelectingButton latches after one step, so a held stick moves the selection only
		// once. It clears when the vertical axis returns to zero.
		if (!axisSelectingButton) {
			
			if (curAxis.y < 0) { // move down the buttons
				axisSelectingButton = true;
				
				// If currToolTip is empty, as after ResetButtons or a mouse move over empty space,
				// the first push only restores prevToolTip instead of moving.
				if (currToolTip != string.Empty) {
					for (int i = 0; i < currentToolTipArray.length; i++) {
						if (currToolTip == (string)currentToolTipArray[i]) {
							
							onHoverSound();
							
							prevToolTipSound = GUI.tooltip;
						
							// Moving down from the last entry wraps to the first: with Start,
							// Gallery, Options, Exit and Exit selected, the next is Start. A
							// tooltip that is not in the list leaves the selection unchanged but
							// still sets the latch.
							if (i != currentToolTipArray.length - 1) {
								currToolTip = (string)currentToolTipArray[i + 1];
							}
							else {
								currToolTip = (string)currentToolTipArray[0];
							}
							
							break;
						}
					}
				}
				else {
					currToolTip = prevToolTip;
				}
				
				if (currToolTip != string.Empty)
				prevToolTip = currToolTip;
			}
			else if (curAxis.y > 0) { // move up the buttons
				axisSelectingButton = true;
				
				if (currToolTip != string.Empty) {
					for (int i = 0; i < currentToolTipArray.length; i++) {
						if (currToolTip == (string)currentToolTipArray[i]) {
							onHoverSound();
							
							prevToolTipSound = GUI.tooltip;
							
							// Moving up from the first entry wraps to the last.
							if (i != 0) {
								currToolTip = (string)currentToolTipArray[i - 1];
							}
							else {
								currToolTip = (string)currentToolTipArray[currentToolTipArray.length - 1];
							}
							
							break;
						}
					}
				}
				else {
					currToolTip = prevToolTip;
				}
				
				if (currToolTip != string.Empty)
				prevToolTip = currToolTip;
			}
		}
		else {
			
			if (axisSelectingButton) {
				if (Mathf.Abs(curAxis.y) < float.Epsilon) {
					axisSelectingButton = false;
				}
			}
		}
		
		// CharController's gamePaused_ follows the menu every frame and is true in every state
		// other than MS_Game.
		if (playerController_) {
			if (GetMenuState() == MenuState.MS_Game) {
				playerController_.gamePaused_ = false;
			}
			else {
				playerController_.gamePaused_ = true;
			}
		}
	}
	
	public virtual void OnGUI () {
		
		// The smaller of the two scales is used for both axes. At 2560x1080, 0.421875 is below
		// 0.5625, so both scales are 1.0, letterbox_width = ceil((2560-1920)/2) = 320 and
		// left_offset = 320.
		float target_aspect_ratio = native_height/native_width;
		float window_aspect_ratio = UnityScript.Lang.UnityBuiltins.parseFloat(Screen.height) / UnityScript.Lang.UnityBuiltins.parseFloat(Screen.width);
		float width_scale_factor = Screen.width / native_width;
		float height_scale_factor = Screen.height / native_height;
		
		if (window_aspect_ratio > target_aspect_ratio) {
			height_is_main = true;
			height_scale_factor = width_scale_factor;
		}
		else {
			height_is_main = false;
			width_scale_factor = height_scale_factor;
		}
		
		float scaled_height = native_height * width_scale_factor;
		float scaled_width = native_width * width_scale_factor;
		
		//L_Box Size (BlackBarsSize : Top/Bottom and Left/Right)
		letterbox_height = Mathf.Ceil((Screen.height - scaled_height)/2);
		letterbox_width = Mathf.Ceil((Screen.width - scaled_width)/2);
		
		// Offsets are divided back by the scale because GUI.matrix below multiplies every rect.
		// All layout positions are therefore in native 1920x1080 units, shifted by these offsets.
		float top_offset = Mathf.Floor(letterbox_height/height_scale_factor);
		float left_offset = Mathf.Floor(letterbox_width/width_scale_factor);
		
		GUI.matrix = Matrix4x4.TRS(new Vector3(0,0,0), Quaternion.identity, new Vector3 (width_scale_factor,
		height_scale_factor, 1));
		
		// guiAlpha_ is the fade level from GUIFade. It is reapplied between sections because the
		// button loops change the alpha for each texture.
		SetGUIAlpha(guiAlpha_);
		
		// The backdrop shows in every state except MS_Game, using the paused image when
		// PauseScript reports a pause.
		if (menuState_ != MenuState.MS_Game) {
			if (!pauseScript_.paused_) {
				if (background != null) {
					GUI.Label(new Rect(left_offset, top_offset,
					background.width, background.height), background);
				}
			}
			else {
				if (pausedBackground != null) {
					GUI.Label(new Rect(left_offset, top_offset,
					pausedBackground.width, pausedBackground.height), pausedBackground);
				}
			}
		}
		
		List<StaticTexture> currSTList = null;
		List<ButtonTexture> currBTList = null;
		
		// The title and pause lists are also drawn behind their quit dialogs and during the fades,
		// so a dialog appears on top of its menu.
		if (menuState_ == MenuState.MS_MainMenu || menuState_ == MenuState.MS_Fading ||
		menuState_ == MenuState.MS_Quit || menuState_ == MenuState.MS_FadingToPaused || 
		menuState_ == MenuState.MS_Paused || menuState_ == MenuState.MS_PausedQuit) {

			if (menuState_ == MenuState.MS_MainMenu || menuState_ == MenuState.MS_Fading ||
			menuState_ == MenuState.MS_Quit) {
				
				currSTList = staticTextureList;
				currBTList = buttonTextureList;
			}
			else if (menuState_ == MenuState.MS_FadingToPaused || 
			menuState_ == MenuState.MS_Paused || menuState_ == MenuState.MS_PausedQuit) {
				
				currSTList = pausedStaticTextureList;
				currBTList = pausedButtonTextureList;			
			}
			
			foreach (StaticTexture staticTexture in currSTList) {
					
				GUI.Label(new Rect(left_offset + staticTexture.x, top_offset + staticTexture.y,
				staticTexture.texture.width, staticTexture.texture.height),
				new GUIContent(staticTexture.texture, string.Empty));
			}
			
			foreach (ButtonTexture buttonTexture in currBTList) {
				
				// Timers count down only while positive, once a frame on the repaint (OnGUI runs
				// once per GUI event); negative values mean "hidden" and are left alone. When the
				// game is paused with timeScale 0, Time.deltaTime is 0, so a fixed 1/60 step is
				// used instead. Without it the countdown would freeze.
				if (buttonTexture.hoverTimer_ > 0.0f && Event.current.type == EventType.Repaint) {
					
					if (Time.deltaTime > float.Epsilon)
						buttonTexture.hoverTimer_ -= Time.deltaTime;
					else //IE is paused
						buttonTexture.hoverTimer_ -= pseudo_deltaTime;
				}
				
				//Dialog Boxes
				if (menuState_ == MenuState.MS_MainMenu || menuState_ == MenuState.MS_Paused) {
			
					// On the title and pause screens, the selected button's normal texture is
					// drawn at alpha 0. It stays invisible but still carries its tooltip for mouse
					// detection, and it becomes currHover, the button a click acts on. Every other
					// button's timer is set negative so only one overlay is lit.
					if (currToolTip == buttonTexture.toolTip) {
						SetGUIAlpha(0);
						currHover = buttonTexture.toolTip;
						
						foreach (ButtonTexture otherButton in currBTList) {
							otherButton.hoverTimer_ = -hoverTimerMax_;
						}
						
						buttonTexture.hoverTimer_ = hoverTimerMax_;
							
					}
					else if (buttonTexture.hoverTimer_ < 0.0f) {
						// A button whose timer has gone negative is drawn at full alpha, and gives
						// up currHover if it held it.
						SetGUIAlpha(1);
						
						if (currHover == buttonTexture.toolTip)
						currHover = string.Empty;
					}
				}
				else {
					// During fades and dialogs these buttons follow the fade alpha and get no
					// overlay.
					SetGUIAlpha(guiAlpha_);
				}
				
				GUI.Label(new Rect(left_offset + buttonTexture.x, top_offset + buttonTexture.y,
				buttonTexture.normal.width, buttonTexture.normal.height),
				new GUIContent(buttonTexture.normal, buttonTexture.toolTip));

				// The arrow and hover texture are drawn at alpha 1 for the selection and at alpha
				// 0 once the timer is negative. Otherwise they stay at 1, which keeps them lit
				// while the timer is still counting down.
				if (menuState_ == MenuState.MS_MainMenu || menuState_ == MenuState.MS_Paused) {
					
					SetGUIAlpha(1);
					if (currToolTip == buttonTexture.toolTip) {
						SetGUIAlpha(1);
					}
					else if (buttonTexture.hoverTimer_ < 0.0f) {
						SetGUIAlpha(0);
					}
						
					//For Dialog Boxes
					if (selectionTexture) {
						GUI.Label(new Rect(left_offset + buttonTexture.x + btnSelectionOffsetX,
						top_offset + buttonTexture.y + btnSelectionOffsetY, selectionTexture.width,
						selectionTexture.height), selectionTexture);
					}	
					
					GUI.Label(new Rect(left_offset + buttonTexture.x, top_offset + buttonTexture.y,
					buttonTexture.hover.width, buttonTexture.hover.height),
					new GUIContent(buttonTexture.hover, string.Empty));
				}
				else {
					SetGUIAlpha(0);
				}
			}
		}
		
		SetGUIAlpha(guiAlpha_);
		
		// Sub-screens and both quit dialogs draw their own lists here, after the title or pause
		// list where one was drawn.
		if (menuState_ == MenuState.MS_HowToPlay || menuState_ == MenuState.MS_Credits ||
		menuState_ == MenuState.MS_Options || menuState_ == MenuState.MS_Quit ||
		menuState_ == MenuState.MS_PausedQuit) {
			
			if (menuState_ == MenuState.MS_HowToPlay)	{
				currSTList = htpStaticTextureList;
				currBTList = htpButtonTextureList;
			}
			
			else if (menuState_ == MenuState.MS_Credits) {
				currSTList = creditsStaticTextureList;
				currBTList = creditsButtonTextureList;
			}
			
			else if (menuState_ == MenuState.MS_Options) {
				currSTList = optionsStaticTextureList;
				currBTList = optionsButtonTextureList;
			}
			
			else if (menuState_ == MenuState.MS_Quit) {
				currSTList = conStaticTextureList;
				currBTList = conButtonTextureList;
			}
			
			else if (menuState_ == MenuState.MS_Paused) {
				currSTList = pausedStaticTextureList;
				currBTList = pausedButtonTextureList;
			}
			
			else if (menuState_ == MenuState.MS_PausedQuit) {
				currSTList = conPausedStaticTextureList;
				currBTList = conPausedButtonTextureList;
			}
			
			foreach (StaticTexture staticTexture in currSTList) {
				
				GUI.Label(new Rect(left_offset + staticTexture.x, top_offset + staticTexture.y,
				staticTexture.texture.width, staticTexture.texture.height),
				new GUIContent(staticTexture.texture, string.Empty));
			}
			
			foreach (ButtonTexture buttonTexture in currBTList) {
				
				SetGUIAlpha(1);
				
				//For Tick Boxes
				if (tickTexture && menuState_ == MenuState.MS_Options) {
					
					// A tick marks SFX and BGM when they are not muted and full screen when it is
					// on. It is drawn before the button, so it sits underneath the button texture.
					if (buttonTexture.toolTip == "SFXButton" && !sfxMuted_) {
						GUI.Label(new Rect(left_offset + buttonTexture.x + tickOffsetX,
						top_offset + buttonTexture.y + tickOffsetY, tickTexture.width,
						tickTexture.height), new GUIContent(tickTexture, string.Empty));
					}
					else if (buttonTexture.toolTip == "BGMButton" && !bgmMuted_) {
						GUI.Label(new Rect(left_offset + buttonTexture.x + tickOffsetX,
						top_offset + buttonTexture.y + tickOffsetY, tickTexture.width,
						tickTexture.height), new GUIContent(tickTexture, string.Empty));
					}
					else if (buttonTexture.toolTip == "FSButton" && fullScreenOn_) {
						GUI.Label(new Rect(left_offset + buttonTexture.x + tickOffsetX,
						top_offset + buttonTexture.y + tickOffsetY, tickTexture.width,
						tickTexture.height), new GUIContent(tickTexture, string.Empty));
					}
				}
				
				if (buttonTexture.hoverTimer_ > 0.0f && Event.current.type == EventType.Repaint) {
					
					if (Time.deltaTime > float.Epsilon)
						buttonTexture.hoverTimer_ -= Time.deltaTime;
					else //IE is paused
						buttonTexture.hoverTimer_ -= pseudo_deltaTime;
				}
				
				// The option toggles keep their normal texture visible while selected, while other
				// buttons such as back and yes swap it for the hover texture. Unlike on the title
				// screen, other buttons' timers are not reset here.
				if (currToolTip == buttonTexture.toolTip) {
					
					//For Menu Dialog Boxes (not from yet from Options)
					if (buttonTexture.toolTip != "SFXButton" && buttonTexture.toolTip != "BGMButton" &&
					buttonTexture.toolTip != "FSButton" && 
					buttonTexture.toolTip != "ScreenResLeftButton" &&
					buttonTexture.toolTip != "ScreenResRightButton") {
						SetGUIAlpha(0);
					}	
					
					if (currHover != buttonTexture.toolTip) {
						currHover = buttonTexture.toolTip;
					}
					
					buttonTexture.hoverTimer_ = hoverTimerMax_;
				}
				
				else if ( buttonTexture.hoverTimer_ < 0.0f) {
					SetGUIAlpha(1);
					
					// When the timer runs out on the hovered button, currHover is cleared and its
					// timer is set to -1.
					if (currHover == buttonTexture.toolTip) {
						currHover = string.Empty;
						buttonTexture.hoverTimer_ = -1.0f;
					}
				}
				
				GUI.Label(new Rect(left_offset + buttonTexture.x, top_offset + buttonTexture.y,
				buttonTexture.normal.width, buttonTexture.normal.height),
				new GUIContent(buttonTexture.normal, buttonTexture.toolTip));
				
				//Confirm/Success
				SetGUIAlpha(1);
				
				if (currToolTip == buttonTexture.toolTip) {
					SetGUIAlpha(1);
				} else if (buttonTexture.hoverTimer_ < 0.0f) {
					SetGUIAlpha(0);
				}
				
				// Not From Menu (Options)
				if (selectionTexture && buttonTexture.toolTip != "SFXButton" &&
				buttonTexture.toolTip != "BGMButton" && buttonTexture.toolTip != "FSButton" &&
				buttonTexture.toolTip != "ScreenResLeftButton" && 
				buttonTexture.toolTip != "ScreenResRightButton") {
					
					// Selection arrows are drawn only for buttons other than the option toggles
					// and resolution arrows.
					GUI.Label(new Rect(left_offset + buttonTexture.x + btnSelectionOffsetX,
					top_offset + buttonTexture.y + btnSelectionOffsetY,
					selectionTexture.width, selectionTexture.height), selectionTexture);
				}
				
				// A hover texture is optional on these screens; without one, only the arrow shows.
				if (buttonTexture.hover) {
					GUI.Label(new Rect(left_offset + buttonTexture.x, top_offset + buttonTexture.y,
					buttonTexture.hover.width, buttonTexture.hover.height),
					new GUIContent(buttonTexture.hover, string.Empty));
				}
			}

			SetGUIAlpha(guiAlpha_);

			// The custom skin applies from here on in this call.
			GUI.skin = mySkin;
			
			if (menuState_ == MenuState.MS_Options) {
				// The text shows the current window size, which can differ from the entry at
				// currResolutionIndex.
				string currRes = Screen.width + " x " + Screen.height;
				
				GUI.Label(new Rect(left_offset + resTextSample.x,
				top_offset + resTextSample.y, resTextSample.texture.width,
				resTextSample.texture.height), currRes );
			}
		}
		
		//Mouse Selection
		if (Mathf.Abs(Input.GetAxis("Mouse X")) > 0 || Mathf.Abs(Input.GetAxis("Mouse Y")) > 0) {
			// Mouse movement hands the selection to the pointer: GUI.tooltip is the tooltip of the
			// button under it, or empty. The hover sound plays once for each newly entered button,
			// and a still mouse leaves keyboard selection alone.
			currToolTip = GUI.tooltip;
			
			if (currHover != GUI.tooltip) {
				
				if (GUI.tooltip != string.Empty && prevToolTipSound != GUI.tooltip) {
				
					onHoverSound();
					prevToolTipSound = GUI.tooltip;
				}
			
				currHover = GUI.tooltip;
			}
		}
	}
	
	/// <summary>
	/// The GUI.color alpha tints everything drawn after it until it is changed again.
	/// </summary>
	private void SetGUIAlpha(float alpha) {
		Color guiColor = GUI.color;
		guiColor.a = alpha;
		GUI.color = guiColor;
	}
	
	/// <summary>
	/// i moves forward by deltaTime/length each frame. With length 2 at 60 fps, that is about 120
	/// frames. While time is already stopped (deltaTime 0), the fixed 1/60 step is used instead.
	/// The end value is set explicitly, because i can overshoot 1 and stop before the last
	/// lerp step reaches it.
	/// </summary>
	public virtual IEnumerator GUIFade(float start, float end, float length, bool fromMainMenu) {
		
		float i = 0;
		for (i = 0; i <= 1; i += (Time.deltaTime > float.Epsilon ? Time.deltaTime : pseudo_deltaTime) * (1/length)) {
			guiAlpha_ = Mathf.Lerp(start, end, i);
			yield return null;
		}
		
		guiAlpha_ = end;
		
		// A fade out from the title or gallery ends in play. A fade into the pause screen ends
		// with the start button selected, time stopped and player control off.
		if (fromMainMenu)
		menuState_ = MenuState.MS_Game;
		else {
			menuState_ = MenuState.MS_Paused;
			currToolTip = "StartButton"; // in play the axis moved the main menu's selection
			Time.timeScale = 0;
			playerController_.PlayerControlActive(false);
		}
	}
	
	/// <summary>
	/// Same timing as GUIFade but without the fixed-step fallback, so it advances only while
	/// Time.deltaTime is positive.
	/// </summary>
	public virtual IEnumerator LetterBoxTranslate(float start, float end, float length) {
		
		float i = 0;
		for (i = 0; i <= 1; i += Time.deltaTime * (1/length)) {
			letterbox_offset = Mathf.Lerp(start, end, i);
			yield return null;
		}
		
		letterbox_offset = end;
	}
	
	/// <summary>
	/// Setting -0.5 hides every overlay on all screens; callers then pick the next selection.
	/// </summary>
	public virtual void ResetButtons() {
		
		foreach(ButtonTexture button in htpButtonTextureList) {
			button.hoverTimer_ = -0.5f;
		}
		
		foreach(ButtonTexture button in conButtonTextureList) {
			button.hoverTimer_ = -0.5f;
		}
		 
		foreach(ButtonTexture button in creditsButtonTextureList) {
			button.hoverTimer_ = -0.5f;
		}
		
		foreach(ButtonTexture button in optionsButtonTextureList) {
			button.hoverTimer_ = -0.5f;
		}
		
		foreach(ButtonTexture button in pausedButtonTextureList) {
			button.hoverTimer_ = -0.5f;
		}
		
		foreach(ButtonTexture button in conPausedButtonTextureList) {
			button.hoverTimer_ = -0.5f;
		}
		
		foreach(ButtonTexture button in buttonTextureList) {
			button.hoverTimer_ = -0.5f;
		}
		
		currToolTip = string.Empty;
		currHover = string.Empty;
	}
	
	public virtual void onHoverSound() {
		// Sounds play through this GameObject's AudioSource, and each one is skipped when its clip
		// is not assigned.
		if (onHoverSound_)
		audio.PlayOneShot(onHoverSound_);
	}
	
	public virtual void onClickSound() {
		
		if (onClickSound_)
		audio.PlayOneShot(onClickSound_);
	}
	
	public virtual void onBackSound() {
		// Back reuses the click clip.
		if (onClickSound_)
		audio.PlayOneShot(onClickSound_);
	}
	
	public virtual void Main() {}
}
