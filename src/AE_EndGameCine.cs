/*
 * Resets the saved checkpoint and startup flag, fades a full-screen texture in, then frees the
 * cursor and loads Level_1.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class AE_EndGameCine : MonoBehaviour 
{
	public GUITexture fadeTex;
	public float fadeTime = 1;
	
	public virtual void Start () 
	{
	}
	
	public virtual void Update () 
	{
	}
	
	public virtual IEnumerator FadeOutToMenu()
	{
		SaveSystem.current.saveInfo.checkpoint = 0;
		SaveSystem.current.firstTimeStartup = true;
		
		// The spawn point (0.5, 0.5) is the centre of the screen in viewport coordinates.
		GUITexture screenObj = (GUITexture)Instantiate(fadeTex, new Vector3(0.5f,0.5f,0), Quaternion.identity);
		// The scene load waits here until the fade has finished.
		yield return StartCoroutine(ScreenFade.use.Alpha(screenObj, 0f, 1f, fadeTime));
		
		Screen.showCursor = true;
		Screen.lockCursor = false;
		Application.LoadLevel("Level_1");
	}
}
