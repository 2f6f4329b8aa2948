/*
 * Keeps one SaveSystem alive across scene loads and holds the progress data in saveInfo.
 * SaveGameInfo binary-serializes that object and stores it in PlayerPrefs as a base64 string under
 * "SaveInfo". LoadGameInfo reverses this, and Awake runs it at startup when loadGame is set.
 * ClearGameInfo resets the fields and then writes the reset state. UseFire spends the fire count
 * and reports the result through subtitles.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

/// <summary>
/// BinaryFormatter needs this class and every field type, LevelInfo included, to be serializable.
/// </summary>
[Serializable]
public class SaveGameInfo
{

		public string currLevelName;
		public LevelInfo currLevelInfo;
		/// <summary>
		/// The 2 is only a starting capacity; the list begins empty, and SetCurrLevel indexes into
		/// it.
		/// </summary>
		public List<LevelInfo> levelList = new List<LevelInfo> (2);
		public int checkpoint;
		/// <summary>
		/// The array keeps its length of six; a reset only clears its entries.
		/// </summary>
		public bool[] unlockedMurals = new bool[6];
		
		public int fireCount;

}

public class SaveSystem : MonoBehaviour
{
	/**
	 * SINGLETON
	 */
	public bool loadGame = true;
	public bool firstTimeStartup = true; //whether this is the first time the game has started up, for SaveSystem
	[NonSerialized]
	public static SaveSystem current;

	public SaveGameInfo saveInfo;

	void Awake ()
	{
		// A later copy, such as one in a reloaded scene, destroys itself so that the first
		// instance's saveInfo survives.
		if (current != null && current != this) {
			Destroy (gameObject);
			return;
		}
		
		DontDestroyOnLoad (gameObject);
		current = this;

		//load game if loadGame is true
		if (loadGame)
		LoadGameInfo ();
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
	/// The id must be a valid index into levelList, or the indexer throws; right after a reset the
	/// list is empty.
	/// </summary>
	public void SetCurrLevel (int id)
	{
			saveInfo.currLevelInfo = saveInfo.levelList [id];
			
	}

	/// <summary>
	/// Changes only the in-memory data; nothing is stored until SaveGameInfo runs.
	/// </summary>
	public void ResetCurrStatus ()
	{
		//RESETS SAVE
		saveInfo.currLevelName = "Level_1";                                       
		saveInfo.checkpoint = -1;
		saveInfo.fireCount = 0;
		saveInfo.levelList.Clear(); // each level's enemy groups are generated anew on its next start
				
		saveInfo.checkpoint = 0;
		
		for (int i = 0; i < saveInfo.unlockedMurals.Length; i++) {
			saveInfo.unlockedMurals [i] = false;
		}
	}

	public void ClearGameInfo ()
	{
		//called "new game"
		PlayerPrefs.DeleteAll ();
		ResetCurrStatus ();
		SaveGameInfo ();
	}


	public void SaveGameInfo ()
	{
				/** SERIALIZATION USING STRING**/
		BinaryFormatter bf = new BinaryFormatter ();
		MemoryStream serializedMem = new MemoryStream ();
		
		bf.Serialize (serializedMem, saveInfo);
		// PlayerPrefs stores only simple values, so the bytes are base64-encoded into a string.
		PlayerPrefs.SetString ("SaveInfo", Convert.ToBase64String (serializedMem.GetBuffer ()));
		PlayerPrefs.Save ();
	}

	/// <summary>
	/// Returns false and leaves saveInfo untouched when no save string exists.
	/// </summary>
	public bool LoadGameInfo ()
	{
		string serializedData = PlayerPrefs.GetString("SaveInfo");
		if (!string.IsNullOrEmpty(serializedData)) {
			BinaryFormatter bf = new BinaryFormatter();
			
			MemoryStream serializedMem = new MemoryStream (Convert.FromBase64String (serializedData));
			
			// The as cast yields null if the stored object is not a SaveGameInfo.
			saveInfo = bf.Deserialize (serializedMem) as SaveGameInfo;

			return	true;
		} else {
			//no save
				return	false;
		}
	}

	/// <summary>
	/// GetKey stays true on every frame the key is held, so calling this each frame repeats the
	/// action.
	/// </summary>
	public void KeyShortcuts ()
	{
		if (Input.GetKey ("k")) {
			SaveGameInfo ();
		}
		if (Input.GetKey ("l")) {
			LoadGameInfo ();
		}
		if (Input.GetKey (";")) {
			ClearGameInfo ();
		}
	}

	//wrapper func to use fire
	public bool UseFire (int c)
	{
		// For example, with fireCount 5, a cost of 3 leaves 2, and a cost of 0 succeeds with no
		// display.
		if (saveInfo.fireCount >= c) {
			saveInfo.fireCount -= c;
			
			if (c > 0) {
				LanternFire lf = (LanternFire)FindObjectOfType (typeof(LanternFire));
				
				SubtitleManager.GetInstance ().ShowSubtitle (c + " fragments of fire used", 1f, 3f);
				lf.TriggerFireCountDisplay (3f);
			}
				
			return true;
		} else {
			
			// With fireCount 5 and a cost of 7, this shows "You need 2 more fragments of fire".
			SubtitleManager.GetInstance ().ShowSubtitle ("You need " + (c - saveInfo.fireCount) + " more fragments of fire", 1f, 3f);
			return false;
		}
	}

}
