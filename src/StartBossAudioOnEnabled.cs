using UnityEngine;

public class StartBossAudioOnEnabled : MonoBehaviour {

	public CombatAudio combatAudio;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Restarts the combat audio coroutine on every enable, so re-enabling starts another run.
	/// </summary>
	void OnEnable() {
		StartCoroutine(combatAudio.StartCombatAudio());
	}
}
