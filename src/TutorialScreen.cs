/*
 * Steps through shoot, dodge and interact tutorial screens. The TriggerListener on the same object
 * calls TriggerOn to move ts_ to the next TutorialState and TriggerOff to return it to TTS_None.
 * Game time is frozen while one of those three screens is up and runs otherwise. Update times the
 * dodge delay and how long the dodge screen stays up.
 */
using UnityEngine;

[RequireComponent (typeof (TriggerListener))]
public class TutorialScreen : MonoBehaviour
{
	CharController playerController_;
	
	float native_width = 1920;
	float native_height = 1080;
	
	float width_ratio = 16;
	float height_ratio = 9;
	
	float dodgeTimer_ = -1;
	float dodgeDelayTimerMax_ = 0.01f;
	float dodgeShownTimerMax_ = 0.5f;
	
	/// <summary>
	/// Time.deltaTime is 0 while timeScale is 0, so the frozen dodge screen counts down by this
	/// fixed 1/60 s each frame instead; 0.5 s takes 30 frames.
	/// </summary>
	float pseudo_deltaTime = 1.0f/60.0f;
	
	public Texture2D	tutorialShootTexture;
	public Texture2D	tutorialDodgeTexture;
	public Texture2D	tutorialInteractTexture;
	
	[System.NonSerialized]
	public bool dodgeTutorialShown_ = false;
	
	[System.NonSerialized]
	public TutorialState ts_ = TutorialState.TTS_None;
	
	public void Start ()
	{
		GameObject player = GameObject.FindWithTag("Player");
		playerController_ = player.GetComponent("CharController") as CharController;

		TriggerListener listener = GetComponent("TriggerListener") as TriggerListener;
		listener.TriggerOn = TriggerOn;
		listener.TriggerOff = TriggerOff;
	}
	
	public void Update ()
	{
		if (ts_ == TutorialState.TTS_DodgeDelay)
		{
			dodgeTimer_ -= Time.deltaTime;
			if (dodgeTimer_ < 0)
			{
				// When the delay expires, the timer is reloaded with how long the dodge screen
				// stays up, and then the state advances.
				dodgeTimer_ = dodgeShownTimerMax_;
				TriggerOn();
			}
		}
		else if (ts_ == TutorialState.TTS_Dodge)
		{
			dodgeTimer_ -= pseudo_deltaTime;
			
			// Once the count drops below 0 it is set to -2, so this empty branch takes every later
			// frame and dodgeTutorialShown_ is set only once.
			if (dodgeTimer_ <= -1)
			{
			}
			else if (dodgeTimer_ < 0)
			{
				dodgeTimer_ = -2;
				dodgeTutorialShown_ = true;
			}
		}
	}
	
	void OnGUI()
	{
		// calcs
		var r_w = native_height / native_width;
		var r_s = (float)Screen.height/(float)Screen.width;
	
		var sX = Screen.width / native_width;
		var sY = Screen.height / native_height;
		
		// check our scale
		if (r_s > r_w)
			sY = sX;
		else
			sX = sY;

		// check our offsets
		var sH = native_height*sX;
		var sW = native_width*sX;
		var sDY = Mathf.Ceil((Screen.height - sH)/2.0f);
		var sDX = Mathf.Ceil((Screen.width - sW)/2.0f);
	
		// sanitize our screen
		var sNDY = Mathf.Floor(sDY/sY);
		var sNDX = Mathf.Floor(sDX/sX);
		
		GUI.matrix = Matrix4x4.TRS (new Vector3(0, 0, 0), Quaternion.identity, new Vector3(sX, sY, 1)); 
		
		if (ts_ == TutorialState.TTS_Shoot && tutorialShootTexture) {
			GUI.Label(new Rect(sNDX, sNDY, tutorialShootTexture.width, tutorialShootTexture.height), tutorialShootTexture);
		} else if (ts_ == TutorialState.TTS_Dodge && tutorialDodgeTexture) {
			GUI.Label(new Rect(sNDX, sNDY, tutorialDodgeTexture.width, tutorialDodgeTexture.height), tutorialDodgeTexture);
		} else if (ts_ == TutorialState.TTS_Interact && tutorialInteractTexture) {
			GUI.Label(new Rect(sNDX, sNDY, tutorialInteractTexture.width, tutorialInteractTexture.height), tutorialInteractTexture);
		}
	}
	
	public void ShootTutorial ()
	{
		ts_ = TutorialState.TTS_None;
		TriggerOn();
	}
	
	public void DodgeTutorial ()
	{
		ts_ = TutorialState.TTS_ShootComplete;
		dodgeTimer_ = dodgeDelayTimerMax_;
		TriggerOn();
	}
	
	public void TriggerOn ()
	{
		// This relies on the declared order of TutorialState; for example, ShootTutorial resets to
		// TTS_None and then steps to the state declared after it.
		ts_ = ts_+1;
		
		if (ts_ == TutorialState.TTS_Shoot || ts_ == TutorialState.TTS_Dodge || ts_ == TutorialState.TTS_Interact)
			Time.timeScale = 0.0f;
		else
			Time.timeScale = 1.0f;
	}
	
	public void TriggerOff ()
	{
		ts_ = TutorialState.TTS_None;
	}
}
