/*
 * Lifts the boss up to moveUpHeight_ above the height where this state began, turning it toward
 * the player as it rises. The climb speed eases from moveUpSpeedStart_ down to moveUpSpeedFinal_
 * over speedDecreaseTimeMax_ seconds. The "IsMeleeCharging" animator bool is set on entry and
 * cleared on exit. CheckAnimationFinished on "Base.MeleeAnticipation" is given ES_MeleeCharge as
 * the next state.
 */
using UnityEngine;

[System.Serializable]
public class EBYS_MeleeAnticipation : MonoBehaviour {
	
	// Script references
	private Enemy_BossYao bossYao_;
	private EBYS_MeleeCharge ebys_meleeCharge;

	// State variables
	private bool inMecanimState_;
	private float startTime_;
	private float oriY_;
	private float moveUpSpeedCurr_;
	
	public float speedDecreaseTimeMax_;
	public float moveUpHeight_;
	public float moveUpSpeedStart_;
	public float moveUpSpeedFinal_;
	
	public EBYS_MeleeAnticipation ()
	{
		speedDecreaseTimeMax_ = 2.0f;
		moveUpHeight_ = 8.0f;
		moveUpSpeedStart_ = 15.0f; 
		moveUpSpeedFinal_ = 0.5f;
	}

	//************************************************************
	// Unity Functions
				
	public void Start ()
	{
		bossYao_ = (Enemy_BossYao)GetComponent (typeof (Enemy_BossYao));
		bossYao_.fsm_.AddState ((int)EnemyBossYaoStates.ES_MeleeAnticipation, fsmStart, fsmUpdate, fsmExit);
		
		ebys_meleeCharge = (EBYS_MeleeCharge)GetComponent (typeof (EBYS_MeleeCharge));
	}
	
	//************************************************************
	// Overridden Functions
	
	public void fsmStart ()
	{
		inMecanimState_ = false;	
		bossYao_.anim_.SetBool ("IsMeleeCharging", true);

		// The height is recorded on each entry, so the climb is measured from wherever the boss is
		// when the state begins.
		oriY_ = transform.position.y;
		moveUpSpeedCurr_ = moveUpSpeedStart_;

		// Anchors the speed easing; t below is the number of seconds since entry divided by
		// speedDecreaseTimeMax_.
		startTime_ = Time.time;

		bossYao_.sfxManager_.PlayOnce ("YaoDashRoar");
		bossYao_.sfxManager_.PlayOnce ("YaoDash");
	}

	public void fsmUpdate ()
	{
		bossYao_.FacePlayer (5.0f); 

		// while moving up, slow down boss (lerp)
		// for now end when move up height is reached
		if(transform.position.y < (oriY_ + moveUpHeight_))
		{
			// The height check runs before this move, so the last step can carry the boss slightly
			// past oriY_ + moveUpHeight_ (8 units by default).
			transform.Translate (Vector3.up * moveUpSpeedCurr_ * Time.deltaTime, Space.World);

			float t = (Time.time - startTime_) / speedDecreaseTimeMax_;
			Mathf.Clamp01 (t);
			// With the defaults, after 1 s t = 0.5, so the speed is Lerp(15, 0.5, 0.5) = 7.75
			// units per second.
			moveUpSpeedCurr_ = Mathf.Lerp (moveUpSpeedStart_, moveUpSpeedFinal_, t);
		   
			if(t >= 1.0f)
				moveUpSpeedCurr_ = moveUpSpeedFinal_;
		}
		
		inMecanimState_ = bossYao_.CheckAnimationFinished (inMecanimState_, "Base.MeleeAnticipation", (int)EnemyBossYaoStates.ES_MeleeCharge);
	}

	public void fsmExit ()
	{
		bossYao_.anim_.SetBool ("IsMeleeCharging", false);
	}
}
