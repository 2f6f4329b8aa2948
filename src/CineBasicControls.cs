/*
 * At Start, finds the CineLetterBoxes component on the object tagged Menu, then calls
 * CineLetterBoxTranslate with true or false to start or end the letterbox.
 */
using System;
using UnityEngine;

[System.Serializable]
public class CineBasicControls : MonoBehaviour 
{

	public CineLetterBoxes menuCine;
	
	public virtual void Start () 
	{
		menuCine = (GameObject.FindGameObjectWithTag("Menu").GetComponent(typeof(CineLetterBoxes))as CineLetterBoxes);
	}
	
	public virtual void Update () 
	{
		
	}
	
	public virtual void StartLetterBox()
	{
		menuCine.CineLetterBoxTranslate(true);
	}
	
	public virtual void EndLetterBox()
	{
		menuCine.CineLetterBoxTranslate(false);
	}
}
