/*
 * Shows one tutorial image at a time on a letterboxed 1920×1080 screen, fading it in while its
 * flag in tutorialBooleansArray is true and out once the flag turns false. Update clears a flag
 * when the player performs the matching input, EndTutorial also clears it, and ResetTutorial sets
 * it again. Trigger boxes run ShowTutorial as a coroutine: after the delay it picks the image,
 * restarts the fade and plays the attached sound, but only if the flag is still set.
 */
using UnityEngine;
using System.Collections;
using UnityScript.Lang;

public class TutorialPopup : MonoBehaviour {
	//Editor
	public Texture2D cameraTutorialImage;
	public Texture2D movementTutorialImage;
	public Texture2D dodgeTutorialImage;
	public Texture2D shootTutorialImage;
	public Texture2D interactTutorialImage;
	public Texture2D jumpTutorialImage;
	public int heightOffset = 675;
	public float fadeTime = 3;

	Texture2D tutImgToShow = null;

	//Code
	Array tutorialBooleansArray;
	int tutorialToShow;
	bool fadeOutTutorial;

	float fadeTimer;
	float fadeStartVal;
	float fadeEndVal;

	private float nativeWidth = 1920;
	private float nativeHeight = 1080;
	private bool height_is_main = false;

	private AudioSource audioSource;

	// Use this for initialization
	void Start () {
		//build boolean array (for possible second use, since right now just one-time)
		tutorialBooleansArray = new Array();

		// There are seven slots, indexed by the int value of TutorialType; a true entry means that
		// tutorial may still be shown.
		for(int i = 0; i < 7; i++)
			tutorialBooleansArray[i] = true;

		tutorialBooleansArray[(int)TutorialType.NoTutorial] = false;

		audioSource = gameObject.GetComponent(typeof(AudioSource)) as AudioSource;
	}
	
	// Update is called once per frame
	void Update () {
		// Using an input clears its flag until ResetTutorial sets it again, and if that tutorial's
		// image is on screen, its fade-out begins.
		if (Input.GetButtonDown("Fire1")){
			tutorialBooleansArray[(int)TutorialType.ShootTutorial] = false;
		}
		if (Input.GetButtonDown("Dodge")){
			tutorialBooleansArray[(int)TutorialType.DodgeTutorial] = false;
		}
		if (Input.GetAxis("Horizontal") != 0 || Input.GetAxis("Vertical") != 0){
			tutorialBooleansArray[(int)TutorialType.MovementTutorial] = false;
		}
		if (Input.GetAxis("Mouse X") != 0 || Input.GetAxis("Mouse Y") != 0){
			tutorialBooleansArray[(int)TutorialType.CameraTutorial] = false;
		}
		if (Input.GetButtonDown("Jump"))
		{
			tutorialBooleansArray[(int)TutorialType.JumpTutorial] = false;
		}
		if (Input.GetButtonDown("Fire2"))
		{
			tutorialBooleansArray[(int)TutorialType.InteractTutorial] = false;
		}
	}

	void OnGUI(){
		if (tutImgToShow){
			// The flag picks the fade direction on every pass: a cleared flag fades from the
			// current alpha to 0, and a set flag fades from 0 to 1.
			if (!(bool)tutorialBooleansArray[tutorialToShow])
			{
				fadeStartVal = GUI.color.a;
				fadeEndVal = 0;
				
				// ShowTutorial raises fadeOutTutorial, so the timer restarts only on the first
				// pass of a fade-out rather than on every pass.
				if (fadeOutTutorial){ 
					fadeTimer = 0;
					fadeOutTutorial = false;
				}
			} else if ((bool)tutorialBooleansArray[tutorialToShow])
			{
				fadeStartVal = 0;
				fadeEndVal = 1;
			}

			//manipulate matrix for screens
			float sXc = Screen.width / nativeWidth;
			float sYc = Screen.height / nativeHeight;
			// Centres the image horizontally in native units: an image 800 wide starts at 960 −
			// 400 = 560.
			float sWc = nativeWidth/2 - tutImgToShow.width/2;
			
			GUI.matrix = Matrix4x4.TRS(new Vector3(0, 0, 0), Quaternion.identity, new Vector3(sXc, sYc, 1));

			//adjust alpha (OnGUI runs once per GUI event; the timer counts on the repaint alone)
			if (Event.current.type == EventType.Repaint)
				fadeTimer += Time.deltaTime;
			// For example, with fadeTime 3, 1.5 seconds of repaints gives t = 0.5 and, when fading
			// in, an alpha of 0.5.
			float val = Mathf.Clamp(Mathf.Lerp(fadeStartVal, fadeEndVal, fadeTimer / fadeTime), 0, 1);
			Color vColor = GUI.color;
			vColor.a = val;
			GUI.color = vColor;

			//another adjustment
			float r_w = nativeHeight / nativeWidth;
			float r_s = (float)Screen.height/(float)Screen.width;
			
			float sX = (float) Screen.width / nativeWidth;
			float sY = (float) Screen.height / nativeHeight;
			
			//check our scale
			if (r_s > r_w){
				height_is_main=true;
				sY = sX;
			}
			else {
				height_is_main=false;
				sX = sY;
			}
			
			//check our offsets
			float sH = nativeHeight*sX;
			float sW = nativeWidth*sX;
			float sDY = Mathf.Ceil((Screen.height - sH)/2.0f);
			// In a 2560×1080 window both scales are 1, sW is 1920 and sDX is 320, so the image
			// shifts 320 units right between side bars.
			float sDX = Mathf.Ceil((Screen.width - sW)/2.0f);
			
			//sanitize our screen
			float sNDY = Mathf.Floor(sDY/sY);
			float sNDX = Mathf.Floor(sDX/sX);
			
			GUI.matrix = Matrix4x4.TRS(new Vector3(0, 0, 0), Quaternion.identity, new Vector3(sX, sY, 1));

			//do main drawing
			GUI.Label(new Rect(sNDX+sWc, heightOffset + sNDY, tutImgToShow.width, tutImgToShow.height), tutImgToShow);

		} else{
			Color vColor = GUI.color;
			vColor.a = 0;
			GUI.color = vColor;
			
			tutorialToShow = 0;
			fadeOutTutorial = false;
		}
	}

	public IEnumerator ShowTutorial(int tutorialType, float delay){

		if ((bool)tutorialBooleansArray[tutorialType])
		{
			// The flag is checked again after the wait, since the player may have used the input
			// during the delay.
			yield return new WaitForSeconds(delay);
			if ((bool)tutorialBooleansArray[tutorialType])
			{
				switch(tutorialType){
				case 1://Camera
					tutImgToShow = cameraTutorialImage;
					break;
				case 2://Movement
					tutImgToShow = movementTutorialImage;
					break;
				case 3://Dodge
					tutImgToShow = dodgeTutorialImage;
					break;
				case 4://Shoot
					tutImgToShow = shootTutorialImage;
					break;
				case 5://Interact
					tutImgToShow = interactTutorialImage;
					break;
				case 6://Jump
					tutImgToShow = jumpTutorialImage;
					break;
				default:
					tutImgToShow = null;
					tutorialToShow = 0;
					break;
				}
				tutorialToShow = tutorialType;
					
					fadeTimer = 0;
					fadeOutTutorial = true;
				audioSource.Play();
			}
		} else{
			tutImgToShow = null;
			
			Color vColor = GUI.color;
			vColor.a = 0;
			GUI.color = vColor;
			
			tutorialToShow = 0;
		}
	}
	
	public void ResetTutorial(int tutType){
		tutorialBooleansArray[tutType] = true;
	}

	public void EndTutorial(int tutType){
		tutorialBooleansArray[tutType] = false;
	}
}
