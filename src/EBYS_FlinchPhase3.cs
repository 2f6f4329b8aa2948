/*
 * Runs the halo flinch as the ES_FlinchPhase3 state, passing "Base.FlinchHalo" and ES_Death to
 * CheckAnimationFinished. At start it finds the halo target and the "WeakSpot4" child, links both
 * to the boss and enables this object's collider.
 */
using UnityEngine;

public class EBYS_FlinchPhase3 : MonoBehaviour {
	Enemy_BossYao bossYao_;
	private bool inMecanimState_ = false;
	
	/// <summary>
	/// Filled in Start from the children rather than the Inspector; the Escape and GroundIdle
	/// states read it, so it is null until this Start has run.
	/// </summary>
	[System.NonSerialized]
	public HaloTarget_BossYao haloTarget_;
	[System.NonSerialized]
	public Transform weakSpotTrans4_;
	
	// Use this for initialization
	public void Start () {
		bossYao_ = (Enemy_BossYao)GetComponent(typeof(Enemy_BossYao));
		bossYao_.fsm_.AddState((int)EnemyBossYaoStates.ES_FlinchPhase3,
		                       fsmStart,
		                       fsmUpdate,
		                       fsmExit);
		
		//Obtain variables
		Component[] allChildren = GetComponentsInChildren(typeof(Transform));
		foreach (Transform child in allChildren)
		{
			// If several children share a name, the last one found wins. A missing "HaloTarget"
			// child leaves haloTarget_ null when the lines below use it.
			if(child.name == "HaloTarget")
				haloTarget_ = (HaloTarget_BossYao)child.GetComponent(typeof(HaloTarget_BossYao));
			else if(child.name == "WeakSpot4")
				weakSpotTrans4_ = child;
		}
		
		haloTarget_.weakSpotTrans_ = weakSpotTrans4_;
		
		
		haloTarget_.Enemy(bossYao_);
		
		collider.enabled = true;
	}
	
	public void fsmStart()
	{
		bossYao_.anim_.SetBool("IsHaloFlinching", true);
		inMecanimState_ = false;
	}

	public void fsmUpdate()
    {
        inMecanimState_ = bossYao_.CheckAnimationFinished(inMecanimState_, "Base.FlinchHalo", (int)EnemyBossYaoStates.ES_Death);
	}

	public void fsmExit()
	{		
		bossYao_.anim_.SetBool("IsHaloFlinching", false);
	}
}
