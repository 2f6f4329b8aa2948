using UnityEngine;

[RequireComponent (typeof(TriggerListener))]

public class ScreenFadeInAndOut : MonoBehaviour {
	
	public Texture2D fadeOutTexture;
	public float fadeSpeed = 0.3f;
	public int drawDepth = -1000;
	public string levelToChangeTo;
	
	/// <summary>
	/// Starts opaque so the scene fades in from the texture.
	/// </summary>
	private float alpha = 1;
	private int fadeDir = -1;
	
	void OnGUI(){
		// fadeDir is -1 to fade in and 1 to fade out; at 0.3 per second a full fade takes about
		// 3.3 seconds. OnGUI runs once per GUI event; alpha steps on the repaint alone.
		if (Event.current.type == EventType.Repaint)
			alpha += fadeDir * fadeSpeed * Time.deltaTime;
		alpha = Mathf.Clamp01(alpha);
		
		Color newColor = GUI.color;
		newColor.a = alpha;
		GUI.color = newColor;
		
		GUI.depth = drawDepth;
		
		GUI.DrawTexture(new Rect(0,0,Screen.width, Screen.height), fadeOutTexture);
		
		// The level loads only once the screen is fully covered.
		if (fadeDir == 1 && alpha == 1) Application.LoadLevel(levelToChangeTo);
	}
	
	public void fadeIn() {
		fadeDir = -1;	
	}
	
	public void fadeOut() {
		fadeDir = 1;
	}

	void Start () {
		TriggerListener trig = GetComponent("TriggerListener") as TriggerListener;
		// TriggerListener calls these delegates, so fades follow its on and off events.
		trig.TriggerOn = this.TriggerOn;
		trig.TriggerOff = this.TriggerOff;
		alpha = 1;
		fadeIn();
	}
	
	void TriggerOn() {
		
		fadeOut();
	}
	
	void TriggerOff() {
		fadeIn();
	}
}
