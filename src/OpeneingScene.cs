using UnityEngine;
using System.Collections;

public class OpeneingScene : MonoBehaviour {

	public GameObject groundScene;
	public GameObject pavillionScene;
	public GameObject treeScene;
	public GameObject titleScene;

	public Texture2D whiteTexture;

	public float fadeInTime = 30;
	public float fadeOutTime = 10;
	
	public int fogEndDist = 1000;
	public int fogTime = 10;
	
	float fadeTimer;
	
	private bool fadeOut = false;
	
    //For Godray effects
    public SunShafts sunShafts;
    public Transform sunTransform;
	
	// Use this for initialization
	void Start () {

		// Both coroutines run side by side; whichever finishes first calls FadeToLevel, and the
		// other may call it again later.
		StartCoroutine(SkipCheck());
		StartCoroutine(Sequence());

	}
	
	IEnumerator Sequence() {
		
		// Fog is turned on at once while the scene is hidden behind the white fade.
		RenderSettings.fog = true;
		
		yield return new WaitForSeconds(15);
		
		// Run as its own coroutine so the sequence timing carries on during the fog change.
		StartCoroutine(AdjustFogEndDist(fogEndDist));
		
		yield return new WaitForSeconds(15);
		
		// Handing over the sun transform is what makes the light shafts appear, 30 seconds in.
		sunShafts.sunTransform = sunTransform;
		
		yield return new WaitForSeconds(30);
		
		yield return new WaitForSeconds(0);
		
		// The full sequence lasts 60 seconds unless skipped.
		FadeToLevel();
		
	}
	
	private bool skip;
	IEnumerator SkipCheck() { 
		while(!skip)
			yield return null;
		FadeToLevel();
	}
	
	public void FadeToLevel() {
		
		CineLetterBoxes letterBox = (CineLetterBoxes)FindObjectOfType(typeof(CineLetterBoxes));
		
		if (letterBox) letterBox.CineLetterBoxTranslate(false);
		
		StartCoroutine(LevelTransition.current.GoToLevel("Level_1"));
	}
	
	void Update() {
		
		// Any held key skips, including a mouse button.
		if (Input.anyKey)
			skip = true;
		
	}
	
	void OnGUI() {
		
		if (fadeOut) {
			
			// fadeOut is never set, so only the fade-in branch runs.
			if (Event.current.type == EventType.Repaint)
				fadeTimer += Time.deltaTime;
			
			// fade from transparent to opaque
        	float alpha = Mathf.Lerp(0.0f, 1.0f, fadeTimer/fadeOutTime);
        	// tint the texture
        	Color tintColor = GUI.color;
        	tintColor.a = alpha;
        	GUI.color = tintColor;
        
        	// draw the texture
        	GUI.DrawTexture(new Rect(0,0,Screen.currentResolution.width, Screen.currentResolution.height), whiteTexture);
	
		} else {
			
			// OnGUI runs once per GUI event; the timer counts on the repaint alone, once a frame.
			if (Event.current.type == EventType.Repaint)
				fadeTimer += Time.deltaTime;
		
	        // fade from opaque to transparent
	        float alpha = Mathf.Lerp(1.0f, 0.0f, fadeTimer/fadeInTime);
	        // tint the texture
	        Color tintColor = GUI.color;
	        tintColor.a = alpha;
	        GUI.color = tintColor;
	        
	        // draw the texture
	        GUI.DrawTexture(new Rect(0,0,Screen.currentResolution.width, Screen.currentResolution.height), whiteTexture);
			
		}
		
	}
	
	IEnumerator AdjustFogEndDist(int val) {
		
		while (RenderSettings.fogEndDistance < fogEndDist) {
			// Integer division: 1000/10 gives 100 units per second; a fogTime larger than
			// fogEndDist gives 0 and the loop never ends.
			RenderSettings.fogEndDistance += (fogEndDist/fogTime) * Time.deltaTime;
			yield return null;
		}
		
	}
	
}
