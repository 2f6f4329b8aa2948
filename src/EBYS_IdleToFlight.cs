/*
 * Adds ES_IdleToFlight, which keeps the boss turning toward the player until the IdleToFlight clip
 * has finished. It then changes to ES_Flight.
 */
using UnityEngine;

[System.Serializable]
public class EBYS_IdleToFlight : MonoBehaviour
{
	private Enemy_BossYao bossYao_;

	private bool inMecanimState_;

	public virtual void  Start ()
	{
		bossYao_ = (Enemy_BossYao)GetComponent(typeof(Enemy_BossYao));
		bossYao_.fsm_.AddState((int)EnemyBossYaoStates.ES_IdleToFlight, fsmStart, fsmUpdate, fsmExit);
	}
	
	public virtual void fsmStart()
	{
		inMecanimState_ = false;
	}
	
	public virtual void fsmUpdate()
	{
		bossYao_.FacePlayer(1.0f);
    
		inMecanimState_ = bossYao_.CheckAnimationFinished(inMecanimState_,"Base.IdleToFlight",(int)EnemyBossYaoStates.ES_Flight);
	}
	
	public virtual void fsmExit()
	{
	}
	
	public virtual void  Main (){}
}
