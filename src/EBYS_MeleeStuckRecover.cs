/*
 * Plays the recovery from being stuck. It sets "IsMeleeStuckRecover" on entry and clears it on
 * exit, spawns recover particles stuckParticleOffsetY_ above the boss facing its forward, and
 * plays two one-shot sounds.
 */
using UnityEngine;

[System.Serializable]
public class EBYS_MeleeStuckRecover : MonoBehaviour {

	// Script references
	private Enemy_BossYao bossYao_;
	
	// State variables
	private bool inMecanimState_;
	
	// Parameters
	public Transform prefabRecoverParticles_;
	public float stuckParticleOffsetY_;
	
	public EBYS_MeleeStuckRecover ()
	{
		stuckParticleOffsetY_ = 3.0f;
	}
	
	//************************************************************
	// Unity Functions
	
	public void Start ()
	{
		bossYao_ = (Enemy_BossYao)GetComponent (typeof (Enemy_BossYao));
		bossYao_.fsm_.AddState ((int)EnemyBossYaoStates.ES_MeleeStuckRecover, fsmStart, fsmUpdate, fsmExit);
	}
	
	//************************************************************
	// Overridden Functions
	
	public void fsmStart ()
	{
		// Reset on each entry so that CheckAnimationFinished does not reuse the flag from an
		// earlier visit.
		inMecanimState_ = false;
		bossYao_.anim_.SetBool ("IsMeleeStuckRecover", true);

		bossYao_.CreateParticles (prefabRecoverParticles_, stuckParticleOffsetY_, Quaternion.LookRotation (transform.forward));
		
		bossYao_.sfxManager_.PlayOnce ("YaoRecover");
		bossYao_.sfxManager_.PlayOnce ("YaoOnHit");
	}
	
	public void fsmUpdate ()
	{
		// Moves on to ES_MeleeReturn only when the recover animation has finished.
		inMecanimState_ = bossYao_.CheckAnimationFinished (inMecanimState_, "Base.MeleeStuckRecover", (int)EnemyBossYaoStates.ES_MeleeReturn);
	}
	
	public void fsmExit ()
	{
		bossYao_.anim_.SetBool ("IsMeleeStuckRecover", false);
	}
}
