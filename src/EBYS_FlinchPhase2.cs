using UnityEngine;

[System.Serializable]
public class EBYS_FlinchPhase2 : MonoBehaviour
{
	// object components
	
	Enemy_BossYao bossYao_;
	EBYS_MeleeStuck ebys_meleeStuck;
	
	// FSM variables
	bool inMecanimState_;
	
	[System.NonSerialized]
	public KneeTarget_BossYao kneeTarget_;
	[System.NonSerialized]
	public Transform weakSpotTrans3_;

	// Reference variables
	[System.NonSerialized]
	public int flinchTimes_;
	
	
	// Use this for initialization
	public EBYS_FlinchPhase2 () {
	}
	
	public void Start () 
	{
		// init
		
		bossYao_ = (Enemy_BossYao)GetComponent(typeof(Enemy_BossYao));
		ebys_meleeStuck = (EBYS_MeleeStuck)GetComponent(typeof(EBYS_MeleeStuck));
		
		// Declare FSM state
		// void fsmState(){} to set and update variables
		bossYao_.fsm_.AddState((int)EnemyBossYaoStates.ES_FlinchPhase2, fsmStart, fsmUpdate, fsmExit);

		
		
		// get knee target
		
		Component[] tfs = GetComponentsInChildren(typeof(Transform));
		
		// The last child found with each name wins; both names must exist or the lines after the
		// loop fail.
		foreach (Transform tf in tfs)
        {
			if (tf.name == "KneeTarget")
			{
				kneeTarget_ = (KneeTarget_BossYao)tf.GetComponent(typeof(KneeTarget_BossYao));
			}
			else if (tf.name == "WeakSpot3")
			{
				weakSpotTrans3_ = tf;
			}
		}
		
		
		// Wires the knee target to the third weak spot and to this boss before any flinch can
		// happen.
		kneeTarget_.weakSpotTrans_ = weakSpotTrans3_;
		kneeTarget_.Enemy(bossYao_);
	}
	
	public void fsmStart()
	{
		bossYao_.anim_.SetBool("IsKneeFlinching", true);

		inMecanimState_ = false;
		
		// A knee flinch clears the stuck count, so Hover does not drop straight to HoverDown
		// afterwards.
		ebys_meleeStuck.stuckTimesConsecutive_ = 0;
	}
	
	public void fsmUpdate ()
	{
		// Goes to ES_HoverUp once the knee flinch clip has finished.
		inMecanimState_ = bossYao_.CheckAnimationFinished(inMecanimState_, "Base.FlinchKnee", (int)EnemyBossYaoStates.ES_HoverUp);
	}
	
	public void fsmExit()
	{
		bossYao_.anim_.SetBool("IsKneeFlinching", false);
	}
}
