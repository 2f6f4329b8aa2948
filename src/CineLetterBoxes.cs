/*
 * Draws two cinematic bars from one texture in OnGUI, inside a 1920x1080 layout that is scaled and
 * centred on the screen. CineLetterBoxTranslate starts a half-second coroutine that moves
 * cine_letterbox_offset between 0 and the texture height. OnGUI reads that offset to slide the top
 * bar down and the bottom bar up into view. The public inCine_ holds the last requested state.
 */
using UnityEngine;
using UnityScript.Lang;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class CineLetterBoxes : MonoBehaviour {

	private Menu menu_;

	private float native_width;
	private float native_height;
	private float width_ratio;
	private float height_ratio;
	private float pixel_offset;
	private float guiAlpha_;
	private float letterbox_height;
	private float letterbox_width;
	private float letterbox_offset;
	private float cine_letterbox_offset;
	private bool  height_is_main;
	private float pseudo_deltaTime;

	[System.NonSerialized]
	public bool inCine_;

	public Texture2D cineLetterBoxTexture;

	public CineLetterBoxes () {
		native_width = 1920;
		native_height = 1080;
		width_ratio = 16;
		height_ratio = 9;
		pixel_offset = 10.0f;
		guiAlpha_ = 1.0f;
		pseudo_deltaTime = 0.0166666675f;
	}

	public virtual void Start () {
		// The Menu component is looked up on this same GameObject, and only when an object tagged
		// Menus exists.
		GameObject menus = GameObject.FindGameObjectWithTag("Menus");
		if (menus) menu_ = (Menu)GetComponent("Menu");
	}
	public virtual void Update () {
	}
	public virtual void OnGUI () {
		float native_ratio = native_height/native_width;
		float screen_ratio = UnityBuiltins.parseFloat(Screen.height)/UnityBuiltins.parseFloat(Screen.width);
		float width_scale = Screen.width/native_width;
		float height_scale = Screen.height/native_height;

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

		// Letterbox sizes are converted back to native units because the GUI matrix below scales
		// every rect by the same factor. At 1920x1200 the top offset is floor(60/1.0) = 60.
		float scaled_letterbox_height = Mathf.Floor(letterbox_height/height_scale);
		float scaled_letterbox_width = Mathf.Floor(letterbox_width/width_scale);

		GUI.matrix = Matrix4x4.TRS (new Vector3 (0.0f, 0.0f, 0.0f), Quaternion.identity, new Vector3 (width_scale, height_scale, 1.0f));

		Color guiColor = GUI.color;
		guiColor.a = 1;
		GUI.color = guiColor;
		// At offset 0 the top bar ends pixel_offset above the native area. At offset equal to the
		// texture height it overlaps that area by the height minus pixel_offset. For a 140-high
		// texture, y moves from top-150 to top-10.
		GUI.Label(new Rect(scaled_letterbox_width+0, scaled_letterbox_height-pixel_offset-cineLetterBoxTexture.height+cine_letterbox_offset, cineLetterBoxTexture.width, cineLetterBoxTexture.height), new GUIContent(cineLetterBoxTexture, ""));
		// The bottom bar mirrors the top one: it starts pixel_offset below the lower 1080 edge and
		// rises as the offset grows.
		GUI.Label(new Rect(scaled_letterbox_width+0, scaled_letterbox_height+native_height+pixel_offset-cine_letterbox_offset, cineLetterBoxTexture.width, cineLetterBoxTexture.height), new GUIContent(cineLetterBoxTexture, ""));

	}
	public virtual void CineLetterBoxTranslate (bool active) {
		CineLetterBoxTranslater (active);
	}
	private IEnumerator CineLetterBoxTranslaterHelper (float start, float end, float length) {
		float move = 0;
		while (move <= 1) {
			cine_letterbox_offset = Mathf.Lerp (start, end, move);
			yield return null;
			move += Time.deltaTime * (1 / (length));
		}
		cine_letterbox_offset = end;
	}
	public virtual void CineLetterBoxTranslater (bool active) {
		if(active)
			StartCoroutine (CineLetterBoxTranslaterHelper (0, cineLetterBoxTexture.height, 0.5f));
		else
			StartCoroutine (CineLetterBoxTranslaterHelper (cineLetterBoxTexture.height, 0, 0.5f));
		// inCine_ changes at once, before the half-second slide has finished.
		inCine_ = active;
	}
	public virtual void Main () {
	}
}
