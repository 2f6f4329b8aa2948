/*
 * This shows a title texture that fades in 55 seconds after Start and switches to fading out 5
 * seconds later, both lerping alpha over fadeTime. OnGUI maps a 1920x1080 layout onto the screen
 * with one scale factor for both axes, which keeps the aspect ratio. It then offsets the title
 * past any bars left above and below or at the sides. Start only sets the flags and the shared
 * fadeTimer that OnGUI reads.
 */
using UnityEngine;
using System.Collections;

public class TitleScript : MonoBehaviour {
	
	public float fadeTime = 7;
	
	private bool fadeIn = false;
	private bool fadeOut = false;
	
	public Texture2D title;
	
	public int widthOffset = 20;
	public int heightOffset = 20;
	
	float nativeWidth = 1920;
	float nativeHeight = 1080;
	float fadeTimer = 0;
	
	bool height_is_main = false;


	// Use this for initialization
	IEnumerator Start () {
	
		yield return new WaitForSeconds(55);
		
		fadeIn = true;
		
		yield return new WaitForSeconds(5);
		
		fadeOut = true;
		fadeIn = false;
		// Resetting the timer makes fade-out begin its lerp at alpha 1 and reach 0 after fadeTime
		// seconds.
		fadeTimer = 0;
		

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnGUI() {
	
		float widthScale;
		float heightScale;
	    float heightWidthRatio = nativeHeight / nativeWidth;

	    float aspect = (float)Screen.height / (float)Screen.width;
		
	    widthScale = Screen.width / nativeWidth;
	    heightScale = Screen.height / nativeHeight;
	
	    // Example: at 1280x1024 the aspect 0.8 exceeds 0.5625, so both scales become 0.667.
	    // noClampHeight is 720, blackareaheight is 152 and adjheight is 228 native units. At
	    // 2560x1080 both scales are 1, and adjwidth is 320.
	    if (aspect > heightWidthRatio) {
	        height_is_main = true;
	        heightScale = widthScale;
	    } else {
	        height_is_main = false;
	        widthScale = heightScale;
	    }
		float noClampHeight = nativeHeight * widthScale;
		float noClampWidth = nativeWidth * widthScale;
		float blackareaheight = Mathf.Ceil((Screen.height - noClampHeight) / 2);
		float blackareawidth = Mathf.Ceil((Screen.width - noClampWidth) / 2);
		// Pixel offsets are divided by the scale because the GUI matrix below scales every Rect.
		float adjheight = Mathf.Floor(blackareaheight/heightScale);
		float adjwidth = Mathf.Floor(blackareawidth/widthScale);
		
		// After this, every Rect is given in 1920x1080 units.
		GUI.matrix = Matrix4x4.TRS(new Vector3(0, 0, 0), Quaternion.identity, new Vector3(widthScale, heightScale, 1));
		
		if (fadeIn) {
			
			// With 7 seconds of fade but 5 seconds before fade-out, the title reaches only about
			// 5/7 opacity. OnGUI runs once per GUI event; the timer counts on the repaint alone.
			if (Event.current.type == EventType.Repaint)
				fadeTimer += Time.deltaTime;
			
			// Lerp clamps its factor, so alpha stops at 1.
			float alpha = Mathf.Lerp(0.0f, 1.0f, fadeTimer/fadeTime);

			Color tintColor = GUI.color;
			tintColor.a = alpha;
			GUI.color = tintColor;
        
        	// draw the texture
        	GUI.Label(new Rect(adjwidth+widthOffset,adjheight+heightOffset,title.width,title.height), title);
	
		}
		
		if (fadeOut) {
			
			if (Event.current.type == EventType.Repaint)
				fadeTimer += Time.deltaTime;
		
	        float alpha = Mathf.Lerp(1.0f, 0.0f, fadeTimer/fadeTime);

	        Color tintColor = GUI.color;
	        tintColor.a = alpha;
	        GUI.color = tintColor;
	        
	        GUI.Label(new Rect(adjwidth+widthOffset,adjheight+heightOffset,title.width,title.height), title);
			
		}
		
	}
	
}
