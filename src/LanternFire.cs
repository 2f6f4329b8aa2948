/*
 * Shows the saved fire count as a label at the bottom-left of a centred 1920x1080 layout.
 * TriggerFireCountDisplay sets a countdown that Update runs down with Time.deltaTime. While the
 * countdown lasts, OnGUI fades uiAlpha toward 1 through calcAlpha. Afterwards it fades uiAlpha
 * back to 0 and keeps drawing the label until it is gone.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class LanternFire : MonoBehaviour {

	public float fadeTime = 1.0f; 

	public float bgWidth = 100;
	public float bgHeight = 100;

	private float _nativeWidth = 1920;
	private float _nativeHeight = 1080;

	bool height_is_main;
	private bool isDisplaying;
	private float uiAlpha;
	private float displayTime;

	public GUIStyle guiStyle; 

	private Font _myFont;

	public virtual void Start () {
		_myFont = Resources.Load("LeviReBrushed") as Font;
	}
	public virtual void Update () {
		// Once displayTime reaches 0 or below, isDisplaying turns off on the next frame.
		if (displayTime > 0) displayTime -= Time.deltaTime;
		else isDisplaying = false;
	}
	public virtual void TriggerFireCountDisplay (float t) {
		
		isDisplaying = true;
		displayTime = t;
		
	}
	public virtual void OnGUI () {
		float native_ratio = _nativeHeight/_nativeWidth;
		float screen_ratio = UnityBuiltins.parseFloat(Screen.height)/UnityBuiltins.parseFloat(Screen.width);
		float width_scale = Screen.width/_nativeWidth;
		float height_scale = Screen.height/_nativeHeight;
		
		if (screen_ratio > native_ratio) {
			height_is_main = true;
			height_scale = width_scale;
		}
		else 
		{
			height_is_main = false;
			width_scale = height_scale;
		}
		
		float scaled_native_height = _nativeHeight*width_scale;
		float scaled_native_width = _nativeWidth*width_scale;
		
		float letterbox_height = Mathf.Ceil((Screen.height-scaled_native_height)/2);
		float letterbox_width = Mathf.Ceil((Screen.width-scaled_native_width)/2);
		
		float scaled_letterbox_height = Mathf.Floor(letterbox_height/height_scale);
		float scaled_letterbox_width = Mathf.Floor(letterbox_width/width_scale);
		
		GUI.matrix = Matrix4x4.TRS (new Vector3 (0.0f, 0.0f, 0.0f), Quaternion.identity, new Vector3 (width_scale, height_scale, 1.0f));
		
		if (isDisplaying) {
			// The fade-in stops once uiAlpha passes 1. The stored value can end a little above 1
			// or below 0, while the alpha returned by calcAlpha is clamped.
			if (uiAlpha <= 1) {
				float alpha = calcAlpha(1);
				Color guiColor = GUI.color;
				guiColor.a = alpha;
				GUI.color = guiColor;
				
			}
						
			// The rect is in native units, with its top bgHeight above the bottom of the 1080
			// area. With the default sizes on a 16:9 screen, y = 0 - 100 + 1080 = 980.
			GUI.Label(new Rect(scaled_letterbox_width, scaled_letterbox_height-bgHeight+_nativeHeight, bgWidth, bgHeight),SaveSystem.current.saveInfo.fireCount.ToString(),guiStyle);		
		} else {
			if (uiAlpha > 0) {
				float alpha = calcAlpha(-1);
				Color guiColor = GUI.color;
				guiColor.a = alpha;
				GUI.color = guiColor;
				
				GUI.Label(new Rect(scaled_letterbox_width, scaled_letterbox_height-bgHeight+_nativeHeight, bgWidth, bgHeight),SaveSystem.current.saveInfo.fireCount.ToString(),guiStyle);		
			}
		}
		
	}
	
	private float calcAlpha (int rate) {
		
		// fadeTime acts as a rate: alpha moves by fadeTime per second, so 1 fades fully in one
		// second and 2 in half a second. It advances on every OnGUI call that reaches it.
		uiAlpha += (rate*fadeTime*Time.deltaTime);
		return Mathf.Clamp(uiAlpha, 0, 1);
		
	}

	public virtual void Main () {
	}
}
