/*
 * Shows a list of full-screen splash images one after another, then loads the named level in the
 * background. Start runs DisplaySplashScreen for each ScreenInfo in turn; each one fades its image
 * in, holds it for displayTime, then fades it out. Any key press ends the sequence after the
 * current screen fades out. Update hides and locks the cursor every frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class ScreenInfo
{
	/// <summary>
	/// Prefab that is cloned for display; it is not shown directly.
	/// </summary>
	public GUITexture tex;
	public float displayTime;
	public float fadeTime;
	
	public ScreenInfo()
	{
		displayTime = 2.0f;
		fadeTime = 1.0f;
	}
}

[System.Serializable]
public class SplashScreen : MonoBehaviour
{
	public bool jumpToLevelAfterEnd;
	public string levelName;
	public List<ScreenInfo> screenList;
	public int screenNo;
	private float _nativeWidth;
	private float _nativeHeight;
	
	public SplashScreen()
	{
		jumpToLevelAfterEnd = true;
		levelName = string.Empty;
		screenList = new List<ScreenInfo>();
		_nativeWidth = 1920;
		_nativeHeight = 1080;
	}
	
	IEnumerator Start()
	{
		// screenNo is a field so DisplaySplashScreen can set it to the count and end this loop
		// early.
		for(screenNo=0; screenNo < screenList.Count; screenNo++)
		{
			yield return StartCoroutine(DisplaySplashScreen(screenList[screenNo]));
		}
		
		// Loading starts once all screens have finished or been skipped, when jumpToLevelAfterEnd
		// is set, even if levelName is empty.
		if(!jumpToLevelAfterEnd)
			yield break;
		AsyncOperation async = Application.LoadLevelAsync(levelName);
		Debug.Log("Async Loading started, do not exit play mode until loading complete");
		while(async.isDone == false)
		{
			yield return null;
		}
		Debug.Log("LevelLoaded. Starting Level");
	}
	
	void Update()
	{
		Screen.showCursor = false;
		Screen.lockCursor = true;
	}
	
	IEnumerator DisplaySplashScreen(ScreenInfo screenInfo)
	{		
		// Placed at (0.5, 0.5), the screen centre in GUITexture viewport coordinates.
		var screenObj = (GUITexture)Instantiate(screenInfo.tex, new Vector3(0.5f, 0.5f, 0), Quaternion.identity);
		FitAspectRatio(screenObj.gameObject.transform);
		// Waits for the fade from 0 to 1 over fadeTime before the hold timer starts.
		yield return StartCoroutine(ScreenFade.use.Alpha(screenObj, 0.0f, 1.0f, screenInfo.fadeTime));
		
		var waiting = true;
		var timeElapsed = 0.0f;
		while(waiting)
		{
			timeElapsed += Time.deltaTime;
			if(Input.anyKey)
			{
				// Setting screenNo to the count makes the loop in Start stop after the increment.
				screenNo = screenList.Count;
				waiting = false;
			}
			
			if(timeElapsed > screenInfo.displayTime)
				waiting = false;
			
			yield return null;
		}
		yield return StartCoroutine(ScreenFade.use.Alpha(screenObj, 1.0f, 0, screenInfo.fadeTime));

	}
	
	/// <summary>
	/// Shrinks the texture along one axis so its 16:9 layout keeps its shape, whole, on other
	/// screens; at 1280x1024 the ratios are 0.667 and 0.948, giving an X scale of 1 and a Y scale
	/// of 0.70 (on a screen wider than 16:9 the X scale shrinks instead).
	/// </summary>
	public void FitAspectRatio(Transform obj)
	{
		var nativeToCurrWidthRatio = Screen.width / _nativeWidth;
		var nativeToCurrHeightRatio = Screen.height / _nativeHeight;
		var newScaleFactor = nativeToCurrHeightRatio / nativeToCurrWidthRatio;
		Vector3 scale = obj.localScale;
		scale.x = Mathf.Min(newScaleFactor, 1);
		obj.localScale = scale;
		
		nativeToCurrWidthRatio = nativeToCurrWidthRatio / nativeToCurrHeightRatio;
		scale = obj.localScale;
		scale.y = Mathf.Min(nativeToCurrWidthRatio, 1);
		obj.localScale = scale;
	}
}
