using UnityEngine;

[System.Serializable]
public class EBYS_Hover : MonoBehaviour 
{	
	// object components
	
	Enemy_BossYao bossYao_;
	EBYS_MeleeStuck ebys_meleeStuck;
	
	// Inspector variables
	public int chanceToMeleeStrike_;
	public int chanceToChaseLand_;
	public int chanceToSpawnMinion_;
	public float attackInterval_;
	
	
	// FSM variables
	float attackIntTimer_;
	bool movedFromPoint_;
	
	// UNTUCKED/REFERENCE FSM variables
	// via Inspector
	[System.NonSerialized]
	public int chanceToDashCharge_;
	[System.NonSerialized]
	public Vector3 prevPosition_;
	public int chanceToMove_;
	[System.NonSerialized]
	public bool startWithSpawnMinion_;
	
	
	// UNTUCKED
	// Sin wave bobbing
	float startY_;
	bool sinTimerIncreasing_;
	float sinTimer_;
	float bobWaveSpeed_;
	float bobWaveMagnitude_;



	// CONSTRUCTOR
	public EBYS_Hover ()
	{
		// init
		// via Inspector
		chanceToMeleeStrike_ = 60;
		chanceToChaseLand_ = 30;
		attackInterval_ = 2.0f;
		
		
		chanceToMove_ = 70;
		startWithSpawnMinion_ = true;

		
		sinTimerIncreasing_ = true;
		bobWaveSpeed_ = 1.5f;
		bobWaveMagnitude_ = 1.0f;
	}
	
	// Use this for initialization
	public void Start () 
	{
		bossYao_ = (Enemy_BossYao)GetComponent(typeof(Enemy_BossYao));
		ebys_meleeStuck = (EBYS_MeleeStuck)GetComponent(typeof(EBYS_MeleeStuck));
		
		// Declare FSM state
		// void fsmState(){} to set and update variables
		bossYao_.fsm_.AddState((int)EnemyBossYaoStates.ES_Hover, fsmStart, fsmUpdate, fsmExit);

		
		
		// automatically generated chance to dash charge
		chanceToDashCharge_ = 100 - chanceToMeleeStrike_ - chanceToChaseLand_ - chanceToSpawnMinion_;
		// This total is always 100 when computed as above, so the warning cannot fire here.
		if (chanceToMeleeStrike_ + chanceToDashCharge_ + chanceToChaseLand_ + chanceToSpawnMinion_ > 100)
			Debug.Log("More than 100% chance to perform a move in hover!");
	}
	
	public void fsmStart()
	{
		bossYao_.anim_.SetBool("IsHovering", true);

		attackIntTimer_ = 0;
		
		
		// For the bob
		bossYao_.oriY_ = transform.position.y;
		
		collider.enabled = true;
		
		// hardcoded to always prioritize pausing AFTER a move first
		if (bossYao_.fsm_.prev_ == (int)EnemyBossYaoStates.ES_MoveToPoint)
			movedFromPoint_ = true;
		else
			movedFromPoint_ = false;
		
		bossYao_.sfxManager_.PlayLoop("YaoIdle");
		
		
		
		// For the bob untucked version
		startY_ = transform.position.y;
		sinTimer_ = 0;
		sinTimerIncreasing_ = true;
	}
	
	public void fsmUpdate ()
	{
		// Animation
		bossYao_.FacePlayer(6.0f);		
		BobVertically();
		
		
		// Actual behaviour
		
		if (ebys_meleeStuck.stuckTimesConsecutive_ < ebys_meleeStuck.stuckTimesConsecutiveMax_)
		{
		// No attack is picked while the player is being hit, and the timer does not advance then
		// either.
		if (attackIntTimer_ > attackInterval_ && !bossYao_.playerController_.GotHit())
		{
			attackIntTimer_ = 0;

			if (!movedFromPoint_)
			{
				int chance = Random.Range(0, 100);
				// Default 70% chance to move; otherwise the next interval picks an attack.
				if (chance < chanceToMove_)
				{
					// Move
					bossYao_.fsm_.ChangeState((int)EnemyBossYaoStates.ES_MoveToPoint);
				}
				else
				{
					// Layer-in-between; no longer require because Move MIGHT not happen (chances)
					movedFromPoint_ = true;
				}
			}
			else
			{
				// Plain hover
				prevPosition_ = transform.position;
				
				// The first attack after Start is always a minion spawn, once only.
				if (startWithSpawnMinion_)
				{
					startWithSpawnMinion_ = false;
					bossYao_.fsm_.ChangeState((int)EnemyBossYaoStates.ES_SpawnMinion);
				}
				
				else
				{
					// dynamic chances
					chanceToDashCharge_ = 100 - chanceToMeleeStrike_ - chanceToChaseLand_ - chanceToSpawnMinion_;
					if (chanceToMeleeStrike_ + chanceToDashCharge_ + chanceToChaseLand_ + chanceToSpawnMinion_ > 100)
						Debug.Log("More than 100% chance to perform a move in hover!");
					
					int chance = Random.Range(0, 100);
					// One roll over cumulative bands: with defaults 0-59 melee, 60-89 chase land,
					// 90-99 dash.
					if (chance < chanceToMeleeStrike_)
					{
						// Strike Window (PCT)
						bossYao_.fsm_.ChangeState((int)EnemyBossYaoStates.ES_MeleeAnticipation);
					}
					else if (chance < chanceToMeleeStrike_ + chanceToChaseLand_)
					{
						// Chase Land
						bossYao_.fsm_.ChangeState((int)EnemyBossYaoStates.ES_ChaseLand);
					}
					else if (chance < chanceToMeleeStrike_ + chanceToChaseLand_ + chanceToSpawnMinion_)
					{
						// Spawn Minion
						bossYao_.fsm_.ChangeState((int)EnemyBossYaoStates.ES_SpawnMinion);
					}
					else
					{
						// Dash Strike, through its anticipation, which records the state to return to
						bossYao_.fsm_.ChangeState((int)EnemyBossYaoStates.ES_DashAnticipation);
					}
				}
			}
		}
		else
		{
			attackIntTimer_ += Time.deltaTime;
		}
		}
		else
		{
			ebys_meleeStuck.stuckTimesConsecutive_ = 0;
			bossYao_.fsm_.ChangeState((int)EnemyBossYaoStates.ES_HoverDown);
		}
	}
	
	public void fsmExit()
	{
		bossYao_.anim_.SetBool("IsHovering", false);
		collider.enabled = false;
	}

	
	
	// UNTUCKED
	public void BobVertically()
	{
		if (sinTimerIncreasing_)
		{
			sinTimer_ += Time.deltaTime;
			// The timer runs up to about pi/2 and back to 0, so with speed 1.5 the sine spans 0 to
			// about 0.92 and the bob rises above startY_, never below.
			if (sinTimer_ > Mathf.PI / 2)
				sinTimerIncreasing_ = false;
		}
		else
		{
			sinTimer_ -= Time.deltaTime;
			if (sinTimer_ < 0)
				sinTimerIncreasing_ = true;
		}
			
		Vector3 bobPos = transform.position;
		bobPos.y = startY_ + Mathf.Sin(sinTimer_ * bobWaveSpeed_) * bobWaveMagnitude_;
		transform.position = bobPos;
	}
}
