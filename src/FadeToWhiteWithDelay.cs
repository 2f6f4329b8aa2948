/*
 * Waits delayBeforeStart seconds, then fades a white texture over the whole screen across
 * fadeOutTime seconds. After that it starts LevelTransition's move to "Level_2". Start sets the
 * flag and timer, and OnGUI draws the overlay.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class FadeToWhiteWithDelay : MonoBehaviour
{
	public float delayBeforeStart;
	public float fadeOutTime;
	public Texture2D whiteTexture;
	private float fadeTimer;
	private bool fadeOut;
	
	public FadeToWhiteWithDelay ()
	{
		delayBeforeStart = 10.0f;
		fadeOutTime = 10.0f;
	}
	
	//load the next scene and reset some stuff
	IEnumerator Start () 
	{
		yield return new WaitForSeconds(delayBeforeStart);
		
		fadeTimer = 0;
		// From here OnGUI draws the overlay on every call, and it stays drawn after the level
		// change starts.
		fadeOut = true;
		yield return new WaitForSeconds(fadeOutTime);
		
		//call level transition to start loading. level will change when the alpha = 0
		StartCoroutine(LevelTransition.current.GoToLevel("Level_2"));
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
	
	/// <summary>
	/// OnGUI is called for rendering and handling GUI events.
	/// </summary>
	void OnGUI()
	{
		if(fadeOut)
		{
			// OnGUI runs once per GUI event; the timer counts on the repaint alone, once a frame.
			if (Event.current.type == EventType.Repaint)
				fadeTimer += Time.deltaTime;
			// Alpha rises in proportion to time; with fadeOutTime 10, it is 0.5 after 5 s and
			// stays at 1 once t passes 1.
			var fadeVal = Mathf.Lerp(0,1,fadeTimer/fadeOutTime);
			var coloring = GUI.color;
			coloring.a = fadeVal;
			GUI.color = coloring;

			GUI.DrawTexture(new Rect(0,0,Screen.currentResolution.width, Screen.currentResolution.height), whiteTexture);
		}
	}
}
