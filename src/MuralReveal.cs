/*
 * Dissolves a mural in over revealTime_ seconds and records it as unlocked. Awake reads any saved
 * unlock state and sets the first child renderer's dissolve value. OnEnable runs after Awake and
 * starts Reveal, which waits for the save system, raises visibility_ to 1 and then saves.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class MuralReveal : MonoBehaviour
{
	public float revealTime_ = 5.0f;
	
	private float visibility_;	
	private MeshRenderer renderer_;
	public int muralNum = -1;
	
	public virtual void Awake()
	{
		StartCoroutine_Auto(CheckUnlockedStatus());
		
		// The result includes this object's own Transform, and the loop keeps the first one that
		// has a renderer.
		Component[] comps = GetComponentsInChildren(typeof(Transform));
		
			foreach(Transform t in comps)
			{
				if(t.renderer)
				{
					renderer_ = (MeshRenderer)t.GetComponent(typeof(MeshRenderer));
					renderer_.material.SetFloat("_DissolveVal", visibility_);
					break;
				}
			}
	}
	
	// Use this for initialization
	public virtual void Start()
	{
	}
	
	public virtual void OnEnable()
	{
		StartCoroutine_Auto(Reveal());
	}
	
	// Update is called once per frame
	public virtual void Update()
	{
	}
	
	public virtual IEnumerator Reveal()
	{		
		while(SaveSystem.current == null) yield return null;
		
		while(visibility_ < 1)
		{
			// With revealTime_ at 5 and 60 frames per second, each frame adds about 0.0033, so the
			// reveal takes about 300 frames. A visibility_ already at 1 skips the loop and saves
			// at once.
			visibility_ += Time.deltaTime * (1/revealTime_);
			renderer_.material.SetFloat("_DissolveVal", visibility_);
			yield return null;
		}
		
		if(muralNum >= 0 && muralNum < SaveSystem.current.saveInfo.unlockedMurals.Length)
			SaveSystem.current.saveInfo.unlockedMurals[muralNum] = true;
		SaveSystem.current.SaveGameInfo();
	}
	
	public virtual IEnumerator CheckUnlockedStatus()
	{
			while(SaveSystem.current == null)
			{
				yield return null;
			}
			
				if(muralNum >= 0 && muralNum < SaveSystem.current.saveInfo.unlockedMurals.Length)
				{
					if(SaveSystem.current.saveInfo.unlockedMurals[muralNum]) visibility_ = 1.0f;
					else visibility_ = 0;
				}
			
	}
	
	public virtual void Main()
	{
	}
}
