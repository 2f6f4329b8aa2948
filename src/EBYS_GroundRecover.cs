/*
 * Plays the getting-up animation as the ES_GroundRecover state. It sets "IsGroundRecover", plays
 * two sounds and stops the struggle loop. Each frame it passes "Base.GroundRecover" and
 * ES_GroundReturn to CheckAnimationFinished, and it clears the flag on exit.
 */
using UnityEngine;

public class EBYS_GroundRecover : MonoBehaviour
{
	Enemy_BossYao bossYao_;
	private bool inMecanimState_ = false;
	
	// Use this for initialization
	public void Start ()
	{
		bossYao_ = (Enemy_BossYao)GetComponent(typeof(Enemy_BossYao));
		bossYao_.fsm_.AddState((int)EnemyBossYaoStates.ES_GroundRecover,
		                       fsmStart,
		                       fsmUpdate,
		                       fsmExit);
	}
	
	public void fsmStart()
	{
		inMecanimState_ = false;
		bossYao_.anim_.SetBool("IsGroundRecover", true);
        bossYao_.sfxManager_.PlayOnce("YaoRecover2");
        bossYao_.sfxManager_.PlayOnce("YaoOnHit");
        bossYao_.sfxManager_.Stop("YaoGroundStruggle");
	}
	
	public void fsmUpdate()
    {
        // The returned flag is kept and passed back in on the next frame.
        inMecanimState_ = bossYao_.CheckAnimationFinished(inMecanimState_, "Base.GroundRecover", (int)EnemyBossYaoStates.ES_GroundReturn);
	}
	public void fsmExit()
	{
		bossYao_.anim_.SetBool("IsGroundRecover", false);
	}
}
