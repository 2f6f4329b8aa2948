/*
 * Adds ES_FlinchPhase1 as a head-hit reaction. Start finds the HeadTarget, WeakSpot1 and WeakSpot2
 * children by name and hands the weak spots and the boss to the head target. Each entry counts one
 * flinch, raises IsHeadFlinching and plays the hit sound. While the FlinchHead clip runs, the boss
 * bobs about the height it had on entry, then returns to ES_Idle.
 */
using UnityEngine;

[System.Serializable]
public class EBYS_FlinchPhase1 : MonoBehaviour
{
	private Enemy_BossYao bossYao_;
	
	private bool inMecanimState_;
	
	[System.NonSerialized]
	public HeadTarget_BossYao headTarget_;
	[System.NonSerialized]
	public Transform weakSpotTrans1_;
	[System.NonSerialized]
	public Transform weakSpotTrans2_;
	/// <summary>
	/// Raised once per entry. EBYS_Idle compares it with phase1FlinchMax_ and sets it back to 0
	/// when moving to phase 2.
	/// </summary>
	[System.NonSerialized]
	public int flinchTimes_;
	
	private float startY_;
	private bool sinTimerIncreasing_ = true;
	private float sinTimer_;
	private float bobWaveSpeed_ = 1.5f;
	private float bobWaveMagnitude_ = 1f;
	
	
	public virtual void  Start ()
	{
		bossYao_ = (Enemy_BossYao)GetComponent(typeof(Enemy_BossYao));
		bossYao_.fsm_.AddState((int)EnemyBossYaoStates.ES_FlinchPhase1, fsmStart, fsmUpdate, fsmExit);
		
		// Children are matched only by exact name. If two children share a name, the later one in
		// the array is kept.
		var transArr = GetComponentsInChildren(typeof(Transform));
		foreach (Transform trans in transArr)
		{
			if (trans.name == "HeadTarget")
				headTarget_ = (HeadTarget_BossYao)trans.GetComponent(typeof(HeadTarget_BossYao));
			else if (trans.name == "WeakSpot1")
				weakSpotTrans1_ = trans;
			else if (trans.name == "WeakSpot2")
				weakSpotTrans2_ = trans;
		}
		
		headTarget_.weakSpotTrans1_ = weakSpotTrans1_;
		headTarget_.weakSpotTrans2_ = weakSpotTrans2_;
		
		headTarget_.Enemy(bossYao_);
	}
	
	public virtual void fsmStart()
	{
		flinchTimes_++;
		bossYao_.anim_.SetBool("IsHeadFlinching", true);
		inMecanimState_ = false;
		bossYao_.sfxManager_.PlayOnce("YaoOnHit");
		
		// The bob is measured from this height, so each flinch bobs about wherever the boss was
		// when it was hit.
		startY_ = transform.position.y;
		sinTimer_ = 0;
		sinTimerIncreasing_ = true;
	}
	
	public virtual void fsmUpdate()
	{
		BobVertically();
		inMecanimState_ = bossYao_.CheckAnimationFinished(inMecanimState_,"Base.FlinchHead",(int)EnemyBossYaoStates.ES_Idle);
	}
	
	public virtual void fsmExit()
	{
		bossYao_.anim_.SetBool("IsHeadFlinching", false);
	}
	
	/// <summary>
	/// sinTimer_ climbs to just past PI/2 (about 1.57), then falls to just below 0, and repeats.
	/// With speed 1.5 the sine argument reaches about 2.36. The offset peaks at 1 when the timer is
	/// about 1.05, sits near 0.71 at the turn, and returns to 0.
	/// </summary>
	public virtual void BobVertically()
	{
		if (sinTimerIncreasing_)
		{
			sinTimer_ += Time.deltaTime;
			if (sinTimer_ > Mathf.PI/2)
			{
				sinTimerIncreasing_ = false;
			}
		}
		else 
		{
			sinTimer_ -= Time.deltaTime;
			if (sinTimer_ < 0)
			{
				sinTimerIncreasing_ = true;
			}
		}
		
		Vector3 bobPos = transform.position;
		bobPos.y = startY_ + (Mathf.Sin(sinTimer_*bobWaveSpeed_)*bobWaveMagnitude_);
		transform.position = bobPos;
	}
	
	public virtual void  Main (){}
}
