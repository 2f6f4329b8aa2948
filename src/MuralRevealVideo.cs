using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class MuralRevealVideo : MonoBehaviour
{
	/// <summary>
	/// At this rate the dissolve takes 5 seconds to finish.
	/// </summary>
	private float revealTime_ = 5.0f;
	
	private MeshRenderer renderer_;
	private float visibility_;
	private MovieTexture movieTex;	
	public AudioSource voiceSrc;
	public AudioSource bgmSrc;
	
	// Use this for initialization
	public virtual void Start()
	{
		// movieTex is read even if renderer_ is null, so a MeshRenderer is needed.
		renderer_ = (MeshRenderer)transform.GetComponent(typeof(MeshRenderer));
		if(renderer_) renderer_.material.SetFloat("_DissolveVal", 0);
		
		movieTex = renderer_.material.mainTexture as MovieTexture;
		StartCoroutine(StartMovie());
	}
	
	// Update is called once per frame
	public virtual void Update()
	{
	}
	
	/// <summary>
	/// Started by Start, so it runs when the component is first enabled.
	/// </summary>
	public virtual IEnumerator StartMovie()
	{
		movieTex.Play();
		voiceSrc.Play();
		bgmSrc.Play();
		print("playing!");
		
		while(visibility_ < 1)
		{
			visibility_ += Time.deltaTime * (1/revealTime_);
			renderer_.material.SetFloat("_DissolveVal", visibility_);
			yield return null;
		}
		
		while(movieTex.isPlaying)
		{
			yield return null;
		}
		
		// Goes to the level only after the movie stops playing on its own.
		StartCoroutine_Auto(LevelTransition.current.GoToLevel("Heaven_Murals"));
	}
	
	public virtual void Main()
	{
	}
}
