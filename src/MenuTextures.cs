/*
 * Serializable layout entries for Menu: positions are in 1920x1080 units, and each button has a
 * tooltip and a hover timer that starts at -1, hidden.
 */
using UnityEngine;

[System.Serializable]
public class StaticTexture {

	public Texture2D texture;
	public float x;
	public float y;

}
[System.Serializable]
public class ButtonTexture {

	public Texture2D normal;
	public Texture2D hover;
	public string toolTip;
	public float x;
	public float y;
	[System.NonSerialized]
	public float hoverTimer_;

	public ButtonTexture () {
		hoverTimer_ = -1;
	}

}
