/*
 * Draws one subtitle line over a gradient strip at the bottom of a 1920×1080 virtual screen,
 * letterboxed to keep its aspect in any window. A single instance is kept across scene loads:
 * GetInstance creates one on demand, and Awake destroys any extra copy. ShowSubtitle fades the
 * text in from its current alpha and starts a duration count. When the count runs out or
 * EndSubtitle is called, the text fades to zero and drawing stops. OnGUI relies on the text style
 * built in Start.
 */
using UnityEngine;

public class SubtitleManager : MonoBehaviour {
	[System.NonSerialized]
    private static SubtitleManager instance = null;

	//Editor
	public int fontSize = 50;
	public int fontHeightOffset = 1000;
	public Texture2D gradientImage;
	public int newGradientHeight = 140;

	//Code
	private float _nativeWidth = 1920;
	private float _nativeHeight = 1080;
	private bool height_is_main = false;

	private bool _showSubtitle;
	private string _subtitleText = "default subtitle";
	private int _heightOffset;

	private float _fadeTime;
	private float _fadeTimer;
	private float _fadeStartVal;
	private float _fadeEndVal;
	private float _duration;
	private float _durationTimer;
	private bool _endingSubtitle;
	private float _currAlphaVal;

	private GUIStyle _textStyle = null;
	private Font _myFont;

	/// <summary>
	/// When none exists yet, creates a new GameObject holding the manager; AddComponent runs its
	/// Awake, which registers it.
	/// </summary>
	public static SubtitleManager GetInstance()
	{
		if (instance == null)
		{
			GameObject subtitleManagerGO = new GameObject();
			subtitleManagerGO.name = "SubtitleManager";
			instance = subtitleManagerGO.AddComponent(typeof(SubtitleManager)) as SubtitleManager;
		}
		return instance;
	}

	void Awake()
	{
		// Any copy other than the registered instance destroys its whole GameObject, so the first
		// one is the one that survives scene loads.
		if (instance != null && instance != this)
		{
			Destroy(this.gameObject);
		}
		else {
			DontDestroyOnLoad(this.gameObject);
			instance = this;
		}
	}

	// Use this for initialization
	void Start () {
		gradientImage = Resources.Load("subtitleGradient") as Texture2D;
		_myFont = Resources.Load("AnnBrush") as Font;
		_textStyle = new GUIStyle();
		_textStyle.font = _myFont;
		_textStyle.fontSize = fontSize;
		_textStyle.alignment = TextAnchor.MiddleCenter;
	}
	
	// Update is called once per frame
	void Update () {
	}

	void OnGUI(){
		//calcs
		float r_w = _nativeHeight / _nativeWidth;
		// For example, at 1920×1200 r_s is 0.625, which exceeds r_w of 0.5625, so both scales
		// become 1, sH is 1080 and sDY is 60; the content moves 60 units down, leaving bars above
		// and below.
		float r_s = (float)Screen.height/(float)Screen.width;
		
		float sX = (float) Screen.width / _nativeWidth;
		float sY = (float) Screen.height / _nativeHeight;
		
		//check our scale
		if (r_s > r_w){
			height_is_main=true;
			sY = sX;
		}
		else {
			height_is_main=false;
			sX = sY;
		}
		
		//check our offsets
		float sH = _nativeHeight*sX;
		float sW = _nativeWidth*sX;
		float sDY = Mathf.Ceil((Screen.height - sH)/2.0f);
		float sDX = Mathf.Ceil((Screen.width - sW)/2.0f);
		
		//sanitize our screen
		float sNDY = Mathf.Floor(sDY/sY);
		float sNDX = Mathf.Floor(sDX/sX);

		GUI.matrix = Matrix4x4.TRS(new Vector3(0, 0, 0), Quaternion.identity, new Vector3(sX, sY, 1));

		//test stuff
		_textStyle.fontSize = fontSize;

		//do main stuff
		if(_showSubtitle)
		{
			// CalculateAlpha advances the fade timer, so it must run exactly once per OnGUI pass;
			// ShowSubtitle ends the ending branch, so only one of the two runs.
			_currAlphaVal = CalculateAlpha();

			Color color = GUI.color;
			color.a = _currAlphaVal;
			GUI.color = color;

			// With newGradientHeight 140, the strip spans native y 940 to 1080, which is the
			// bottom of the virtual screen shifted by the letterbox offset.
			GUI.DrawTexture(new Rect(sNDX, _nativeHeight-newGradientHeight + sNDY, _nativeWidth, newGradientHeight), gradientImage, ScaleMode.StretchToFill, true);
			GUI.Label(new Rect(sNDX, fontHeightOffset + sNDY, _nativeWidth, fontSize), _subtitleText, _textStyle);


			// OnGUI runs once per GUI event, so the timer counts on the repaint alone, once a frame.
			if (Event.current.type == EventType.Repaint)
				_durationTimer += Time.deltaTime;
			// ShowSubtitle turns a duration of 0 into infinity, so such a subtitle ends only
			// through EndSubtitle.
			if (_durationTimer >= _duration)
			{
				EndSubtitle(_fadeTime);
            }
        }

		if(_endingSubtitle)
		{
			_currAlphaVal = CalculateAlpha();
			
			Color color = GUI.color;
			color.a = _currAlphaVal;
			GUI.color = color;

			GUI.DrawTexture(new Rect(sNDX, _nativeHeight-newGradientHeight + sNDY, _nativeWidth, newGradientHeight), gradientImage, ScaleMode.StretchToFill, true);
			GUI.Label(new Rect(sNDX, fontHeightOffset + sNDY, _nativeWidth, fontSize), _subtitleText, _textStyle);

			if (GUI.color.a <= 0)
			{
				Color vColor = GUI.color;
				vColor.a = 0;
				GUI.color = vColor;
				_endingSubtitle = false;
            }
        }


	}

	public void ShowSubtitle(string text, float fadeTime, float duration){
		_subtitleText = text;
		_fadeTime = fadeTime;

		if (duration == 0)
			_duration = float.PositiveInfinity;
		else
			_duration = duration;

		_showSubtitle = true;
		_endingSubtitle = false;
		_fadeTimer = 0;
		// Starting from the current alpha lets a new line appear without a jump: from 0.4 with
		// fadeTime 1, alpha is 0.7 half a second later.
		_fadeStartVal = _currAlphaVal;
		_fadeEndVal = 1;
		_durationTimer = 0;
	}

	public void EndSubtitle(float fadeTime){
		_fadeTime = fadeTime;
		_showSubtitle = false;
		_endingSubtitle = true;
		_fadeTimer = 0;
		_fadeStartVal = _currAlphaVal;
		_fadeEndVal = 0;
	}

	private void RescaleFontSize(){
		float ratio = Screen.width / _nativeWidth;
		// Scales the font by window width against 1920; for example, size 50 in a window 960
		// pixels wide gives 25.
		float newFontHeight = fontSize * ratio;
		_textStyle.fontSize = (int)newFontHeight;
	}

	private float CalculateAlpha(){
		if (Event.current.type == EventType.Repaint)
			_fadeTimer += Time.deltaTime;
		// The fraction grows from 0 to 1 over _fadeTime seconds of repaints. Lerp clamps it, so
		// after that the result holds at the end value.
		float value = Mathf.Lerp(_fadeStartVal, _fadeEndVal, (_fadeTimer/_fadeTime));
		return Mathf.Clamp(value, 0, 1);
	}
}
