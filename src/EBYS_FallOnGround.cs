/*
 * Runs the ES_FallOnGround state. It sets "IsFallingToGround" and plays the fall sound on entry,
 * then each frame passes "Base.FallToGround" and ES_GroundIdle to CheckAnimationFinished. It
 * clears the flag on exit.
 */
using UnityEngine;

public class EBYS_FallOnGround : MonoBehaviour {
	Enemy_BossYao bossYao_;
	private bool inMecanimState_ = false;
	
	// Use this for initialization
	public void Start () {
		bossYao_ = (Enemy_BossYao)GetComponent(typeof(Enemy_BossYao));
		bossYao_.fsm_.AddState((int)EnemyBossYaoStates.ES_FallOnGround,
		                       fsmStart,
		                       fsmUpdate,
		                       fsmExit);
	}
	
	public void fsmStart()
	{
		inMecanimState_ = false;
		bossYao_.anim_.SetBool("IsFallingToGround", true);
        bossYao_.sfxManager_.PlayOnce("YaoFalls");
	}
	
	public void fsmUpdate()
    {
        // The returned flag is stored and passed back in on the next frame.
        inMecanimState_ = bossYao_.CheckAnimationFinished(inMecanimState_, "Base.FallToGround", (int)EnemyBossYaoStates.ES_GroundIdle);
    }
	public void fsmExit()
	{
		bossYao_.anim_.SetBool("IsFallingToGround", false);
	}
}
