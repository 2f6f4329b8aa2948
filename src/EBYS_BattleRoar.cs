using UnityEngine;

[System.Serializable]
public class EBYS_BattleRoar : MonoBehaviour
{
	private Enemy_BossYao bossYao_;

	private bool inMecanimState_;

	public virtual void  Start ()
	{
		// Registers the roar state. Requires an Enemy_BossYao on the same object.
		bossYao_ = (Enemy_BossYao)GetComponent(typeof(Enemy_BossYao));
		bossYao_.fsm_.AddState((int)EnemyBossYaoStates.ES_BattleRoar, fsmStart, fsmUpdate, fsmExit);
	}
	
	public virtual void fsmStart()
	{
		inMecanimState_ = false;
		// Played once on entry, not looped.
		bossYao_.sfxManager_.PlayOnce("YaoRoar");
	}
	
	public virtual void fsmUpdate()
	{
		bossYao_.FacePlayer(1.0f);
		
		// The flag is fed back every frame so the helper can tell when the BattleRoar clip has
		// been entered and then left. When that happens it hands over to ES_Idle.
		inMecanimState_ = bossYao_.CheckAnimationFinished(inMecanimState_,"Base.BattleRoar",(int)EnemyBossYaoStates.ES_Idle);
	}
	
	public virtual void fsmExit()
	{
	}
	
	public virtual void  Main (){}
}
