/*
 * When enabled, leaves the gallery for Level_1, clearing the checkpoint to -1 and marking a
 * first-time startup.
 */
using UnityEngine;

public class HeavenGalleryExit : MonoBehaviour {
	// Use this for initialization
	void Start () {
	}
	
	void Update () {
	}
	
	void OnEnable()
	{
		SubtitleManager.GetInstance().EndSubtitle(1f);	// just in case
		StartCoroutine(LevelTransition.current.GoToLevel("Level_1"));
		// These save fields are written after GoToLevel has already run up to its first yield.
		SaveSystem.current.saveInfo.checkpoint = -1;
		SaveSystem.current.firstTimeStartup = true;
	}
}
