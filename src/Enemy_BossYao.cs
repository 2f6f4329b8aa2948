/*
 * Drives a boss enemy that stays idle until its TriggerListener fires, then runs its state
 * machine, rains flame particles and fades a particle shield on and off. Start finds the player,
 * the optional EBYS_BattleRoar and EBYS_MoveToPoint components, the Animator on the child named
 * "Yao_Mesh" and the shield on the child named "SphereShield", and hooks TriggerOn and TriggerOff
 * to the listener. TriggerOn records the base height, picks the opening state from bossLevel_,
 * raises the shield and sets Globals.fightBoss. Each frame Update advances the FSM and the flame
 * spawner only while active_, but always steps the shield fade. The public helpers are there for
 * the state components and weak-spot targets to call.
 */
using UnityEngine;

[System.Serializable]
public class BossYaoParticlePrefabs
{
	public Transform prefabFlameParticles_;
	/// <summary>
	/// Seconds between flame spawns; 0.05 gives about 20 per second.
	/// </summary>
	public float flameParticleInterval_ = 0.05f;
	public float flameParticleOffsetY_ = 13.0f;
	/// <summary>
	/// Half-width of the random sideways spread, so flames land anywhere from -15 to +15 along the
	/// spawned particle's right axis.
	/// </summary>
	public float flameParticleOffsetXRange_ = 15.0f;
	[System.NonSerialized]
	public float flameParticleTimer_ = 0.05f;
	public float genericParticleOffsetY_ = 10.0f;
}

[System.Serializable]
[RequireComponent(typeof(TriggerListener))]
public class Enemy_BossYao : MonoBehaviour
{
	private EBYS_BattleRoar ebys_battleRoar;
	private EBYS_MoveToPoint ebys_moveToPoint;
	
	/// <summary>
	/// Direction of the sinTimer_ ping-pong in BobVertically.
	/// </summary>
	private bool sinTimerIncreasing_ = true;
	private float bobWaveSpeed_ = 1.5f;
	private float bobWaveMagnitude_ = 1.0f;
	
	private GameObject shield_;
	/// <summary>
	/// Starts as BSS_On so that the ActivateShield(false) call in Start begins a fade-off.
	/// </summary>
	private BossShieldStates shieldState_ = BossShieldStates.BSS_On;
	
	public BossYaoParticlePrefabs particlePrefabs_ = new BossYaoParticlePrefabs();
	
	public bool active_ = false;
	public int phase1FlinchMax_ = 3;
	public int phase2FlinchMax_ = 3;
	public float shieldFadeOutSpeed_ = 0.5f;
	public BossLevel bossLevel_ = BossLevel.BL_Level_2;
	public SFXManager sfxManager_;
	
	[System.NonSerialized]
	public float closeToPointCheckDist_ = 0.25f;
	[System.NonSerialized]
	public Animator anim_;
	[System.NonSerialized]
	public CharController playerController_;
	[System.NonSerialized]
	public Transform playerTrans_;
	[System.NonSerialized]
	public EnemyTarget enemyTarget_;
	[System.NonSerialized]
	public float oriY_;
	[System.NonSerialized]
	public float sinTimer_;
	[System.NonSerialized]
	public FSM fsm_ = new FSM();
	
	
	// Methods
	public virtual void TriggerOn()
	{
		active_ = true;
		
		// Captured before any bobbing, so the boss oscillates around the height it had when the
		// fight began.
		oriY_ = transform.position.y;
		// Level 1 opens with the battle roar and level 2 with spawning a minion; any other level
		// leaves the FSM state unchanged.
		if( bossLevel_ == BossLevel.BL_Level_1 )
			fsm_.ChangeState( (int)EnemyBossYaoStates.ES_BattleRoar );
		else if( bossLevel_ == BossLevel.BL_Level_2 )
			fsm_.ChangeState( (int)EnemyBossYaoStates.ES_SpawnMinion );
		
		ActivateShield( true );
		
		if( ebys_moveToPoint ) ebys_moveToPoint.PushPositions();
		Globals.fightBoss = true;
		
		var triggerCollisions = GetComponent(typeof(TriggerBossCollisions)) as TriggerBossCollisions;
		if( triggerCollisions ) triggerCollisions.TriggerOn();
	}
	
	public virtual void TriggerOff()
	{
		active_ = false;
		Globals.fightBoss = false;
	}
	
	/// <summary>
	/// Returns true while animator layer 0 is still in stateToCheck; once it is not, returns false
	/// and, only if inMecanimState is true, moves the FSM to nextState.
	/// </summary>
	public virtual bool CheckAnimationFinished( bool inMecanimState, string stateToCheck, int nextState ) {
		if( anim_.GetCurrentAnimatorStateInfo(0).IsName(stateToCheck) )
		{
			return true;
		}
		else
		{
			if (inMecanimState)
				fsm_.ChangeState (nextState);				
		}
		return false;
	}
	
	public virtual void FacePlayer( float speed )
	{
		Quaternion rotation = Quaternion.LookRotation(playerTrans_.position - transform.position);
		// Clearing x and z stops the boss pitching or rolling toward the player; FacePlayerAll
		// below keeps them.
		rotation.x = 0;
		rotation.z = 0;
		// speed * deltaTime is the blend fraction each frame, e.g. speed 5 at 60 fps closes about
		// 8% of the remaining angle per frame.
		transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * speed);
	}
	
	public virtual void FacePlayerAll( float speed )
	{
		Quaternion rotation = Quaternion.LookRotation (playerTrans_.position - transform.position);
		transform.rotation = Quaternion.Slerp (transform.rotation, rotation, Time.deltaTime * speed);
	}
	
	public virtual void BobVertically()
	{
		// sinTimer_ ping-pongs between 0 and just past 2π instead of wrapping, taking about 2π
		// seconds each way.
		if(sinTimerIncreasing_)
		{
			sinTimer_ += Time.deltaTime;
			if (sinTimer_ > 2f * Mathf.PI)
				sinTimerIncreasing_ = false;
		}
		else
		{
			sinTimer_ -= Time.deltaTime;
			if (sinTimer_ < 0)
				sinTimerIncreasing_ = true;
		}
		
		Vector3 pos = transform.position;
		// Example: sinTimer_ 1.0 gives sin(1.5) ≈ 0.997, so the boss sits almost 1 unit above
		// oriY_.
		pos.y = oriY_ + Mathf.Sin (sinTimer_ * bobWaveSpeed_) * bobWaveMagnitude_;
		transform.position = pos;
	}
	
	public virtual void CreateParticles( Transform particles, float offsetY, Quaternion rot ) {
		if( particles != null ) {
			Instantiate (particles, new Vector3 (transform.position.x, transform.position.y + offsetY,
			                                     transform.position.z), rot);		
		}
	}
	
	public virtual void ActivateShield( bool activate )
	{
		if( !shield_ ) {
			Debug.Log ("Boss Yao has no shield!");			
			return;
		}
		// The collider switches at once while the particles only fade, so blocking changes before
		// the visuals finish.
		shield_.collider.enabled = activate;
		
		// Activate only if it's in off state
		if( activate && shieldState_ != BossShieldStates.BSS_On )
		{
			// Emission restarts at 0 so ShieldUpdate can ramp it up to 1000.
			shield_.particleSystem.emissionRate = 0;
			shieldState_ = BossShieldStates.BSS_FadingOn;
		}
		// Deactivate only if it's in on state
		else if( !activate && shieldState_ != BossShieldStates.BSS_Off )
		{
			// Emission jumps to the full 1000 so ShieldUpdate can ramp it down.
			shield_.particleSystem.emissionRate = 1000;
			shieldState_ = BossShieldStates.BSS_FadingOff;
		}
	}
	
	/// <summary>
	/// Fading on adds about 1000 per second (about 1 s to full) and fading off removes about 5000
	/// per second (about 0.2 s). CeilToInt rounds the step up, e.g. at 60 fps the steps are 17 and
	/// 84 per frame.
	/// </summary>
	public virtual void ShieldUpdate()
	{
		if( !shield_ ) return;
		
		if( shieldState_ == BossShieldStates.BSS_FadingOn )
		{
			shield_.particleSystem.emissionRate += Mathf.CeilToInt(
				Time.deltaTime * 1000 );
			if( shield_.particleSystem.emissionRate >= 1000 ) {
				shield_.particleSystem.emissionRate = 1000;
				shieldState_ = BossShieldStates.BSS_On;
			}
		}
		else if( shieldState_ == BossShieldStates.BSS_FadingOff )
		{
			shield_.particleSystem.emissionRate -= Mathf.CeilToInt(
				Time.deltaTime * 5000 );
			if( shield_.particleSystem.emissionRate <= 0 ) {
				shield_.particleSystem.emissionRate = 0;
				shieldState_ = BossShieldStates.BSS_Off;
			}
		}
	}
	
	/// <summary>
	/// Counts the timer down; the frame it reaches 0 or below, it resets the timer and spawns one
	/// flame, so spawns come slightly less often than the interval.
	/// </summary>
	private void FlameParticlesFall()
	{
		if (particlePrefabs_.flameParticleTimer_ > 0)
			particlePrefabs_.flameParticleTimer_ = particlePrefabs_.flameParticleTimer_ - Time.deltaTime;
		else
		{
			particlePrefabs_.flameParticleTimer_ = particlePrefabs_.flameParticleInterval_;
			
			if(particlePrefabs_.prefabFlameParticles_)
			{
				// Facing along transform.forward lines up the particle's right axis with the
				// boss's, so the sideways offset spreads flames across the boss's width.
				Transform newFlameParticles = (Transform)Instantiate (particlePrefabs_.prefabFlameParticles_,
					new Vector3 (transform.position.x,
					transform.position.y + particlePrefabs_.flameParticleOffsetY_,
					transform.position.z), Quaternion.LookRotation (transform.forward));
				
				// Offset it on local x axis
				newFlameParticles.position += newFlameParticles.right * Random.Range (-particlePrefabs_.flameParticleOffsetXRange_,
					particlePrefabs_.flameParticleOffsetXRange_);
			}
		}
	}

	
	public virtual void Start()
	{
		var player = GameObject.FindWithTag("Player");
		playerTrans_ = player.GetComponent("Transform") as Transform;
		playerController_ = player.GetComponent("CharController") as CharController;
		ebys_battleRoar = GetComponent (typeof(EBYS_BattleRoar)) as EBYS_BattleRoar;
		ebys_moveToPoint = GetComponent (typeof(EBYS_MoveToPoint)) as EBYS_MoveToPoint;
		enemyTarget_ = GetComponent("EnemyTarget") as EnemyTarget;
		enemyTarget_.enabled_ = false;
		
		// GetComponentsInChildren includes this object, and the loop does not break, so if several
		// children share a name the last one wins.
		var aryTransforms = GetComponentsInChildren(typeof(Transform));
		for (int i = 0, iend = aryTransforms.Length; i < iend; i++) {
			if(((Transform)aryTransforms[i]).name == "Yao_Mesh")
			{
				anim_ = ((Transform)aryTransforms[i]).GetComponent(typeof(Animator)) as Animator;
			} else if( ((Transform)aryTransforms[i]).name == "SphereShield" )
			{
				shield_ = ((Transform)aryTransforms[i]).gameObject;
			}
		}
		
		// Subscribe to trigger listener
		var triggerListener = GetComponent("TriggerListener") as TriggerListener;
		// Assignment replaces any handlers already set on the listener.
		triggerListener.TriggerOn = TriggerOn;
		triggerListener.TriggerOff = TriggerOff;
		
		// Starts the shield fading out so it is off until TriggerOn raises it.
		if( shield_ ) ActivateShield( false );
	}

	// Update is called once per frame
	public virtual void Update ()
	{
		if( active_ ) {
			fsm_.OnUpdate();
			FlameParticlesFall();
		}
		
		// Runs even while inactive, so the fade-off begun in Start finishes before the fight.
		ShieldUpdate();
	}
	
	public virtual void Main()
	{
	}
}
