/*
 * Loads the level named in levelToChangeTo as soon as the object starts, so placing it in a scene
 * restarts or switches levels.
 */
using UnityEngine;

[System.Serializable]
public class RestartLevel : MonoBehaviour
{
	// Attributes
	//-------------------
	//string to hold the level that we want to change to
	public string levelToChangeTo;
	
	// Use this for initialization
	void Start ()
	{
		//load specified level
		Application.LoadLevel (levelToChangeTo);
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
