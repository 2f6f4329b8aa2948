/*
 * Runs when the dive lands. It spawns a fissure effect at the boss position, creates stuck
 * particles stuckParticleOffsetY_ above the boss facing its forward, plays a landing sound, and
 * adds one to stuckTimesConsecutive_. The "IsMeleeStuck" animator bool is held from entry to exit.
 * CheckAnimationFinished on "Base.MeleeStuck" is given ES_MeleeStuckIdle as the next state.
 */
using UnityEngine;

[System.Serializable]
public class EBYS_MeleeStuck : MonoBehaviour {

	// Script references
	private Enemy_BossYao bossYao_;

	// State variables
	private bool inMecanimState_;
	
	// Parameters
	public int stuckTimesConsecutiveMax_;

	public Transform prefabStuckParticles_;
	public float stuckParticleOffsetY_;

	public Transform prefabFissureFX;

	// Ongoing calculation and state variables
	[System.NonSerialized]
	public int stuckTimesConsecutive_;
	
	public EBYS_MeleeStuck ()
	{
		stuckTimesConsecutiveMax_ = 3;
		stuckParticleOffsetY_ = 3.0f;
	}

	//************************************************************
	// Unity Functions

	public void Start ()
	{
		bossYao_ = (Enemy_BossYao)GetComponent (typeof (Enemy_BossYao));
		bossYao_.fsm_.AddState ((int)EnemyBossYaoStates.ES_MeleeStuck, fsmStart, fsmUpdate, fsmExit);
	}

	//************************************************************
	// Overridden Functions
	
	public void fsmStart ()
	{
		// spawn fissure
		Instantiate (prefabFissureFX, transform.position, Quaternion.identity);
		
		inMecanimState_ = false;
		bossYao_.anim_.SetBool ("IsMeleeStuck", true);
		
		// Goes up by one on each landing; nothing in this class resets it.
		stuckTimesConsecutive_ ++;
		
		bossYao_.CreateParticles (prefabStuckParticles_, stuckParticleOffsetY_, Quaternion.LookRotation (transform.forward));
		bossYao_.sfxManager_.PlayOnce ("YaoDashLand");
	}

	public void fsmUpdate ()
	{
		inMecanimState_ = bossYao_.CheckAnimationFinished (inMecanimState_, "Base.MeleeStuck", (int)EnemyBossYaoStates.ES_MeleeStuckIdle);
	}

	public void fsmExit ()
	{
		bossYao_.anim_.SetBool ("IsMeleeStuck", false);	
	}
}
