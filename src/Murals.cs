/*
 * Shows a mural either as a finished still or as a video that dissolves in and then unlocks it.
 * Awake reads the saved unlock flag and uses it to pick the material and the starting visibility.
 * In video mode, OnEnable starts StartMovie, which plays the movie and sounds, dissolves the mural
 * in, marks it unlocked in the save and can then load the Heaven level.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Murals : MonoBehaviour
{
	public MuralMode muralMode;
	public int muralNum = -1;
	public float revealTime_ = 3.0f;
	public bool unlocked;
	public bool linkToHeaven = true;
	
	public MeshRenderer renderer_;
	public Material stillMat;
	public Material videoMat;
	public AudioSource voiceSrc;
	public AudioSource bgmSrc;
	public AudioSource revealSfx;
	
	private float visibility_;
	private MovieTexture movieTex;
	
	public virtual void Awake()
	{
		StartCoroutine_Auto(CheckUnlockedStatus());
		// This runs after the coroutine's first pass, so if the save system is not yet up,
		// unlocked keeps its Inspector value for this choice.
		SetMaterialType();
		
		if(renderer_) renderer_.material.SetFloat("_DissolveVal", visibility_);
		
		// This is read after SetMaterialType, so it is the video material's texture.
		if(muralMode == MuralMode.video) movieTex = renderer_.material.mainTexture as MovieTexture;
	}
	
	public virtual void OnEnable()
	{
		if(muralMode == MuralMode.video) StartCoroutine_Auto(StartMovie());
	}
	
	public virtual IEnumerator StartMovie()
	{
		movieTex.Play();
		voiceSrc.Play();
		revealSfx.Play();
		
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
		
		movieTex.Stop();
		
		SaveSystem.current.saveInfo.unlockedMurals[muralNum] = true;
		SaveSystem.current.SaveGameInfo();
		
		if(linkToHeaven) StartCoroutine_Auto(LevelTransition.current.GoToLevel("Heaven"));
	}
	
	public virtual void FadeToStill()
	{
		muralMode = MuralMode.still;
		renderer_.material = stillMat;
	}
	
	public virtual void SetMaterialType()
	{
		if(unlocked)
		{
			muralMode = MuralMode.still;
			visibility_ = 1.0f;
		}
		else
		{
			muralMode = MuralMode.video;
			visibility_ = 0;
		}
		
		if(muralMode == MuralMode.still) renderer_.material = stillMat;
		else renderer_.material = videoMat;
	}
	
	public virtual IEnumerator CheckUnlockedStatus()
	{
			while(SaveSystem.current == null)
			{
				yield return null;
			}
			
				if(muralNum >= 0 && muralNum < SaveSystem.current.saveInfo.unlockedMurals.Length)
				{
					unlocked = SaveSystem.current.saveInfo.unlockedMurals[muralNum];
				}
			
	}
	
	public virtual void OnDestroy()
	{
		// Reading renderer_.material gives this renderer its own material instance, and that
		// instance is destroyed here along with the object.
		UnityEngine.Object.DestroyImmediate(renderer_.material);
	}
	
	public virtual void Main()
	{
	}
}
