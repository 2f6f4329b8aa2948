/*
 * Draws a 50-pixel image button at the top-left corner in OnGUI and logs a message on each click.
 */
using UnityEngine;

[System.Serializable]
public class ButtonTest : MonoBehaviour {

	public Texture2D btnTexture;
	public GUISkin skin;

	public virtual void Start () {
	}
	public virtual void Update () {
	}
	public virtual void OnGUI () {
		if(GUI.Button(new Rect(10,10,50,50), btnTexture))
			Debug.Log("Clicked the button with an image");
	}
	public virtual void Main () {
	}
}
