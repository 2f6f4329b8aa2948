/*
 * Every frame, asks the shared SubtitleManager to show subtitleToShow with no end time while
 * viewTriggerChecker reports inView; when the target leaves the view it ends it once, so other
 * subtitles are left alone.
 */
using UnityEngine;
//shows a subtitle based on whether if a viewTriggerChecker says if something's in the view.

[System.Serializable]
public class GameObjectSubtitle : MonoBehaviour 
{
	public ViewTriggerChecker viewTriggerChecker;
	SubtitleManager _subtitleManager;
	public float fadeTime;
	public string subtitleToShow;
	bool _shown;
	
	public GameObjectSubtitle()
	{
		subtitleToShow = "default subtitle";
	}
	
	
	// Use this for initialization
	void Start () 
	{
		_subtitleManager = SubtitleManager.GetInstance();
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(viewTriggerChecker.inView)
			_subtitleManager.ShowSubtitle(subtitleToShow, fadeTime, float.PositiveInfinity);
		else if(_shown)
			_subtitleManager.EndSubtitle(fadeTime);
		_shown = viewTriggerChecker.inView;
	}
}
