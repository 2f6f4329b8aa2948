/*
 * Draws a texture bar at the top and bottom of the screen, each letterboxHeight tall, laid out for
 * 1920x1080.
 */
using System;
using UnityEngine;

[System.Serializable]
public class LetterBox : MonoBehaviour 
{
	public Texture2D texture;
	
	private float native_width = 1920;
	private float native_height = 1080;
	
	public int letterboxHeight = 90;
	
	
	public virtual void Start () 
	{
	
	}
	
	public virtual void Update () 
	{
	}
	
	public virtual void OnGUI()
	{
		float rx = Screen.width / native_width;
		float ry = Screen.height / native_height;
		
		// Scales GUI drawing to the screen: at 960x540 both factors are 0.5, so a 90-unit bar is
		// drawn 45 pixels tall.
		GUI.matrix = Matrix4x4.TRS(new Vector3(rx, ry, 0), Quaternion.identity, new Vector3(rx, ry, 1));
		
		GUI.DrawTexture(new Rect(-1,-1, native_width+1, letterboxHeight+1), texture);
		GUI.DrawTexture(new Rect(-1, native_height-letterboxHeight, native_width+2, letterboxHeight), texture);
	}
}
