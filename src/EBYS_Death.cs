using UnityEngine;

/// <summary>
/// Death state: plays death sounds, ends the combat music, enables the end-of-battle event and
/// waits on the death animation.
/// </summary>
[System.Serializable]
public class EBYS_Death : MonoBehaviour {

	// Script references
	private Enemy_BossYao bossYao_;

	// State variables
	private bool inMecanimState_;

	private CombatAudio combatAudio;
	public Transform bossBattleEndEvent; 

	//************************************************************
	// Unity Functions
	
	public void Start ()
	{
		bossYao_ = (Enemy_BossYao)GetComponent (typeof (Enemy_BossYao));
		bossYao_.fsm_.AddState ((int)EnemyBossYaoStates.ES_Death, fsmStart, fsmUpdate, fsmExit);

		GameObject combatAudioObj = GameObject.Find ("BossCombatAudio");
		if(combatAudioObj)
			combatAudio = (CombatAudio)combatAudioObj.GetComponent (typeof(CombatAudio));
	}
	
	//************************************************************
	// Overridden Functions
	
	public void fsmStart ()
	{
		inMecanimState_ = false; 

		bossYao_.sfxManager_.PlayOnce ("YaoDie");
		bossYao_.sfxManager_.PlayOnce ("YaoDissolve");	
	
		// combatAudio stays null when no "BossCombatAudio" object exists; there is no music to end.
		if(combatAudio)
			StartCoroutine (combatAudio.EndCombatAudio ());		

		if(bossBattleEndEvent)
			bossBattleEndEvent.gameObject.SetActive (true);
	}
	
	public void fsmUpdate ()
	{
		// Nothing but the dissolve comes after death, so the follow-up state is ES_DeathLoop.
		inMecanimState_ = bossYao_.CheckAnimationFinished (inMecanimState_, "Base.Death", (int)EnemyBossYaoStates.ES_DeathLoop);
	}
	
	public void fsmExit ()
	{
		
	}
}
