/*
 * When enabled, clears any subtitle and sends the player to the level whose name is stored as
 * currLevelName in the save data.
 */
using UnityEngine;

public class HeavenExit : MonoBehaviour {
	// Use this for initialization
	void Start () {
	}
	
	void Update () {
	}
	
	void OnEnable()
	{
		SubtitleManager.GetInstance().EndSubtitle(1f);
		StartCoroutine(LevelTransition.current.GoToLevel(SaveSystem.current.saveInfo.currLevelName));
	}
}
