/*
 * Sets a mural's cloth dissolve value from its saved unlock state once the save system exists.
 * Awake hides the cloth at zero, then starts two coroutines that both wait for SaveSystem.current.
 * One reads the unlock flag into visibility_ and the other writes visibility_ to the shader.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class MuralInHeavenVisibility : MonoBehaviour
{
	private float revealTime_ = 2.0f;
	
	public float visibility_;	
	public ClothRenderer renderer_;
	public int muralNum = -1;
	
	public virtual void Awake()
	{
		renderer_ = (ClothRenderer)transform.GetComponent(typeof(ClothRenderer));
		if(renderer_) renderer_.material.SetFloat("_DissolveVal", 0);
		
		// This coroutine starts first, so if the save system already exists it runs to the end
		// here and visibility_ is set before SetMuralVisibility applies it.
		StartCoroutine_Auto(CheckUnlockedStatus());
		StartCoroutine_Auto(SetMuralVisibility());
	}
	
	// Use this for initialization
	public virtual void Start()
	{
	}
	
	public virtual void OnEnable()
	{
	}
	
	// Update is called once per frame
	public virtual void Update()
	{
	}
	
	public virtual IEnumerator SetMuralVisibility()
	{		
		while(SaveSystem.current == null) yield return null;
		
		renderer_ = (ClothRenderer)transform.GetComponent(typeof(ClothRenderer));
		if(renderer_) renderer_.material.SetFloat("_DissolveVal", visibility_);
	}
	
	public virtual IEnumerator CheckUnlockedStatus()
	{
			while(SaveSystem.current == null)
			{
				yield return null;
			}
			
				// A muralNum outside the array, such as the default -1, leaves visibility_ at 0.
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
