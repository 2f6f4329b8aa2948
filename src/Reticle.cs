/*
 * Draws a centred aiming reticle that eases in by shrinking and fading up, scaled from a 1920x1080
 * layout to the current screen. EnableReticle sets the start and end values and turns on drawing;
 * OnGUI then advances a timer each GUI call and interpolates alpha and size. For example, with the
 * defaults, 0.25 s after enabling the size factor is 5.5 and alpha is 0.35. DisableReticle sets up
 * the reverse values.
 */
using UnityEngine;

[System.Serializable]
public class Reticle : MonoBehaviour
{
	//Defined in inspector
	public float maxScaleVal;
	public Texture2D reticleImage;
	public float fadeTime;
	/// <summary>
	/// Highest alpha the reticle reaches; the fade is also clamped to it.
	/// </summary>
	public float opacity;
	
	//Private variables
	float _nativeWidth;
	float _nativeHeight;
	float _fadeTimer;
	float _fadeStartVal;
	float _fadeEndVal;
	float _startScaleVal;
	float _endScaleVal;
	/// <summary>
	/// Drawing only happens while this is true.
	/// </summary>
	bool _updateReticle;
	
	public Reticle()
	{
		maxScaleVal = 10.0f;
		fadeTime = 0.5f;
		opacity = 0.7f;
		_nativeWidth = 1920;
		_nativeHeight = 1080;
	}
	
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	/// <summary>
	/// OnGUI is called for rendering and handling GUI events.
	/// </summary>
	void OnGUI()
	{
		//updates the reticle while easing
		if(_updateReticle)
		{
			// OnGUI runs once per GUI event; the timer counts on the repaint alone, once a frame.
			if (Event.current.type == EventType.Repaint)
				_fadeTimer += Time.deltaTime;
			//clamp value of opacity
			float fadeVal = Mathf.Clamp(Mathf.Lerp(_fadeStartVal, _fadeEndVal, _fadeTimer/fadeTime), -0.1f, opacity);
			//lerp value between opacity and 1 (transparent and opaque)
			Color coloring = GUI.color;
			coloring.a = fadeVal;
			GUI.color = coloring;
			
			//lerp value between size of reticle
			float scaledValue = Mathf.Lerp(_startScaleVal, _endScaleVal, _fadeTimer/fadeTime);
			
			//calculate the scale and translation needed to draw the gui button in the middle of the black bars.
			//If using a full screen texture, this doesnt work, though.
			//------------
			float nativeSSRatio = _nativeHeight / _nativeWidth;
			// Compares screen shape with 16:9 to choose which axis limits the uniform scale.
			float currSSRatio =  (float) Screen.height / (float) Screen.width;
			var nativeToCurrWidthRatio = (float) Screen.width / _nativeWidth;
			// Example: at 1920x1200, currSSRatio 0.625 is above 0.5625, so both ratios become 1;
			// the 1920x1080 area then leaves 120 pixels, and heightOffset is 60.
			var nativeToCurrHeightRatio = (float) Screen.height / _nativeHeight;
			
			//Make sure we get the proper ratio for both width and height
			if(currSSRatio <= nativeSSRatio)
				nativeToCurrWidthRatio = nativeToCurrHeightRatio;
			else
				nativeToCurrHeightRatio = nativeToCurrWidthRatio;
			
			//Calculate width and height of texture
			float nativeDisplayHeight = (_nativeHeight * nativeToCurrWidthRatio);
			float nativeDisplayWidth = (_nativeWidth * nativeToCurrWidthRatio);
			
			//calculate the offset
			float heightOffset = Mathf.Ceil((Screen.height - nativeDisplayHeight)/2);
			float widthOffset = Mathf.Ceil((Screen.width - nativeDisplayWidth)/2);
			
			float heightOffsetScaled = Mathf.Floor(heightOffset/nativeToCurrHeightRatio);
			// In the 1920x1200 example heightOffsetScaled is 60 and is added to the Y
			// position, moving the reticle down into the centre of the taller screen.
			float widthOffsetScaled = Mathf.Floor(widthOffset/nativeToCurrWidthRatio);
			//------------
			
			float scaledXPosition =  _nativeWidth/2  -  reticleImage.width * scaledValue /2  +   widthOffsetScaled;
			// Positions are in 1920x1080 layout units; the GUI.matrix below scales them to the
			// screen.
			float scaledYPosition =  _nativeHeight/2 - reticleImage.height * scaledValue /2 + heightOffsetScaled;
			
			// Uniform scale from layout units to pixels, taken from the limiting axis chosen
			// above.
			GUI.matrix = Matrix4x4.TRS(new Vector3(0,0,0), Quaternion.identity, new Vector3(nativeToCurrWidthRatio,nativeToCurrHeightRatio,1));
			
			GUI.DrawTexture( new Rect(scaledXPosition,scaledYPosition, reticleImage.width * scaledValue, reticleImage.height * scaledValue), reticleImage,ScaleMode.StretchToFill, true);
			
			if(GUI.color.a < 0)
				_updateReticle = false;
		}
	}
	
	///<summary>
	///prepares the values and start the reticle action
	///</summary>
	public void EnableReticle () 
	{
		_fadeStartVal = 0;
		_fadeEndVal = opacity;
		_fadeTimer = 0;
		_startScaleVal = maxScaleVal;
		_endScaleVal = 1.0f;
		// The reticle starts at maxScaleVal times its texture size and fully transparent, then
		// shrinks to its texture size at opacity.
		_updateReticle = true;
	}
	
	///<summary>
	///prepares the values and start the reticle action
	///</summary>
	public void DisableReticle () 
	{
		_fadeStartVal = opacity;
		_fadeEndVal = 0;
		_fadeTimer = 0;
		_startScaleVal = 1.0f;
		_endScaleVal = maxScaleVal;
	}
}
