/*
 * Draws two letterbox bars in OnGUI over the screen area left outside a 1920x1080 region that is
 * scaled to fit and centred: above and below on taller screens, left and right on wider ones.
 * LetterBoxTranslate is a coroutine that animates letterbox_offset. OnGUI reads that offset on
 * every call and slides the bars outward by that many screen pixels.
 */
using UnityEngine;
using UnityScript.Lang;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class AspectRatioLetterBoxes : MonoBehaviour {

	private float native_width;
	private float native_height;
	private float width_ratio;
	private float height_ratio;
	private float pixel_offset;
	private float guiAlpha_;
	private float letterbox_height;
	private float letterbox_width;
	private float letterbox_offset;
	private bool  height_is_main;
	private float pseudo_deltaTime;

	public Texture2D letterBoxTexture;

	public AspectRatioLetterBoxes () {
		native_width = 1920;
		native_height = 1080;
		width_ratio = 16;
		height_ratio = 9;
		pixel_offset = 10.0f;
		guiAlpha_ = 1.0f;
		pseudo_deltaTime = 0.0166666675f;
	}

	public virtual void Start () {
	}
	public virtual void Update () {
	}
	public virtual void OnGUI () {
		float native_ratio = native_height/native_width;
		float screen_ratio = UnityBuiltins.parseFloat(Screen.height)/UnityBuiltins.parseFloat(Screen.width);
		float width_scale = Screen.width/native_width;
		float height_scale = Screen.height/native_height;

		// A screen ratio above 0.5625 is fitted by width, anything else by height, and the chosen
		// scale is used for both axes. For example, 1920x1200 gives 0.625, so both scales become
		// 1.0 and letterbox_height = ceil((1200-1080)/2) = 60.
		if (screen_ratio > native_ratio) {
			height_is_main = true;
			height_scale = width_scale;
		}
		else {
			height_is_main = false;
			width_scale = height_scale;
		}

		float scaled_native_height = native_height*width_scale;
		float scaled_native_width = native_width*width_scale;

		letterbox_height = Mathf.Ceil((Screen.height-scaled_native_height)/2);
		letterbox_width = Mathf.Ceil((Screen.width-scaled_native_width)/2);

		float scaled_letterbox_height = Mathf.Floor(letterbox_height/height_scale);
		float scaled_letterbox_width = Mathf.Floor(letterbox_width/width_scale);

		GUI.matrix = Matrix4x4.TRS (new Vector3 (0.0f, 0.0f, 0.0f), Quaternion.identity, new Vector3 (width_scale, height_scale, 1.0f));

		// The matrix is back to identity before drawing, so the bar rectangles below are in real
		// screen pixels, not native units.
		GUI.matrix = Matrix4x4.TRS (new Vector3 (0.0f, 0.0f, 0.0f), Quaternion.identity, new Vector3 (1.0f, 1.0f, 1.0f));
		if (height_is_main) {
			GUI.DrawTexture(new Rect(0,-letterbox_offset,Screen.width,letterbox_height),letterBoxTexture);
			GUI.DrawTexture(new Rect(0,Screen.height-letterbox_height+letterbox_offset,Screen.width,letterbox_height),letterBoxTexture);
		}
		else {
			GUI.DrawTexture (new Rect (-letterbox_offset,0,letterbox_width,Screen.height), letterBoxTexture);
			GUI.DrawTexture (new Rect (Screen.width-letterbox_width+letterbox_offset,0,letterbox_width,Screen.height), letterBoxTexture);
		}

	}
	/// <summary>
	/// Lerps the offset from start to end over roughly length seconds of Time.deltaTime, so 0.5 at
	/// 60 fps is about 30 frames. The final assignment pins end, because move can pass 1 before the
	/// last lerp step reaches it.
	/// </summary>
	public virtual IEnumerator LetterBoxTranslate (float start, float end, float length) {
		float move = 0;
		while (move <= 1) {
			letterbox_offset = Mathf.Lerp (start, end, move);
			yield return null;
			move += Time.deltaTime * (1 / (length));
		}
		letterbox_offset = end;
	}
	public virtual void Main () {
	}
}
