using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class MuralSubtitle
{
	/// <summary>
	/// inTime is measured from the start of playback, not from the previous subtitle.
	/// </summary>
	public float inTime;
	public string txt = "default text";
	public float duration;
}

[Serializable]

public class TimedSubtitles : MonoBehaviour
{
	public List<MuralSubtitle> subsList = new List<MuralSubtitle>();
	public float fadeTime = 1.0f;
	public float lastSubDuration = 3.0f;
	
	private float timeElapsed;
	private bool playing;
	
	// Use this for initialization
	public virtual void Start()
	{
	}
	
	// Update is called once per frame
	public virtual void Update()
	{
		if(playing && Input.GetButtonDown("Fire2")) StopSubtitles();
	}
	
	public virtual void OnEnable()
	{
		StartCoroutine_Auto(PlaySubtitles());
	}
	
	
	public virtual IEnumerator PlaySubtitles()
	{
		playing = true;
		timeElapsed = 0.0f;
		var delay = 0.0f;
		
		foreach(MuralSubtitle sub in subsList)
		{			
			// Subtitles have to be sorted by inTime. A smaller inTime gives a negative delay, and
			// the subtitle shows at once.
			delay = sub.inTime - timeElapsed;
			yield return new WaitForSeconds(delay);
			
			// Checked after the wait, so a skip during the wait stops any more subtitles from
			// showing; the skip has ended the subtitle already.
			if(!playing) yield break;
			
			SubtitleManager.GetInstance().ShowSubtitle(sub.txt, fadeTime, sub.duration);
			
			timeElapsed += delay;			
		}
		
		yield return new WaitForSeconds(lastSubDuration);
		SubtitleManager.GetInstance().EndSubtitle(fadeTime);
		playing = false;
	}
	
	public virtual void StopSubtitles()
	{		
		SubtitleManager.GetInstance().EndSubtitle(fadeTime);
		playing = false;
	}
	
	public virtual void Main()
	{
	}
}
