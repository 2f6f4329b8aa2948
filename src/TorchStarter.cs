using System;
using UnityEngine;

[Serializable]
public class TorchStarter : MonoBehaviour
{
	public Transform torchVFX;
	// Use this for initialization
	public virtual void Start()
	{
		// Turns the torch effect on when the scene starts, so it can stay inactive in the scene.
		torchVFX.gameObject.SetActive(true);			
	}
	
	// Update is called once per frame
	public virtual void Update()
	{
	}
	
	public virtual void Main()
	{
	}
}
