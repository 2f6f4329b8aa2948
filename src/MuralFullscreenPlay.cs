/*
 * Plays the movie on a mural's GUI texture as a full-screen overlay. Enabling the component makes
 * a copy of that texture, hidden at zero alpha, and raises play. The next Update starts PlayMovie,
 * which fades the copy in, takes control from the player and waits until the movie ends or Fire2
 * is pressed. StopMovie then stops the sound, fades out, destroys the copy, gives control back and
 * disables the component.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class MuralFullscreenPlay : MonoBehaviour
{
	public bool play;
	public GUITexture muralGUItex;
	public float fadeTime = 2.0f;
	private MovieTexture movieTex;
	private GUITexture screenObj;
	private Component[] allAudioSrc;
	private CharController playerCtrl;
	
	// Use this for initialization
	public virtual void Start()
	{
	}
	
	// Update is called once per frame
	public virtual void Update()
	{
		if(play)
		{
			// Clearing play at once means PlayMovie starts only once for each time the component
			// is enabled.
			StartCoroutine_Auto(PlayMovie());
			play = false;
		}
	}
	
	public virtual IEnumerator PlayMovie()
	{
		movieTex.Play();
		
		yield return null;
		
		yield return StartCoroutine_Auto(ScreenFade.use.Alpha(screenObj, 0.0f, 1.0f, fadeTime));
		allAudioSrc = screenObj.GetComponents(typeof(AudioSource));
		
		playerCtrl = ((CharController)GameObject.FindGameObjectWithTag("Player").GetComponent(typeof(CharController)));
		playerCtrl.PlayerControlActive(false);
		
		while(movieTex.isPlaying)
		{
			// A skip leaves the loop, so StopMovie starts once, below.
			if(Input.GetButtonDown("Fire2")) break;
			yield return null;
		}
		
		StartCoroutine_Auto(StopMovie());
	}
	
	public virtual IEnumerator StopMovie()
	{		
		if(movieTex.isPlaying) movieTex.Pause();
		
		foreach(Component comp in allAudioSrc)
		{
			AudioSource src = comp as AudioSource;
			if(src.isPlaying) src.Stop();
		}
		
		yield return StartCoroutine_Auto(ScreenFade.use.Alpha(screenObj, 1.0f, 0.0f, fadeTime));
		
		if(screenObj != null) UnityEngine.Object.Destroy(screenObj.gameObject);
		movieTex.Stop();
		playerCtrl.PlayerControlActive(true);
		enabled = false;
	}
	
	public virtual void OnEnable()
	{
		play = true;
		movieTex = (MovieTexture)muralGUItex.texture;
		// The copy, not muralGUItex, is the object that fades and is later destroyed.
		screenObj = (GUITexture)UnityEngine.Object.Instantiate(muralGUItex, new Vector3(0.5f, 0.5f, 0.0f), Quaternion.identity);
		StartCoroutine_Auto(ScreenFade.use.Alpha(screenObj, 0.0f, 0.0f, 0.0f));
	}
	
	public virtual void OnDisable()
	{
		play = false;
	}
	
	public virtual void Main()
	{
	}
}
