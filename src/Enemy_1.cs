/*
 * Drives one flying enemy through an eleven-state machine whose start, update and exit callbacks
 * are registered by Main and stepped from Update while active_ is set. Update also polls flags on
 * the sibling EnemyTarget component: a pending flinch becomes a call to Flinch, and an incoming
 * arrow becomes a call to DodgeArrow once the dodge timer is full. Movement goes through the
 * rigidbody, by setting velocity or adding force, while rotation is written straight to the
 * transform. The return states fly back to the points saved on the way out (oriPatrolPos_,
 * oriEngagePos_), choosing between them by prevWasPatrol_. attackCooldownTimer_ is shared by
 * several states and gates the next charge.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The state constants below are the indices passed to fsm_.ChangeState and compared with
/// fsm_.curr_. Main pushes each state's three callbacks in the same order, so a new state has to be
/// added in both places.
/// </summary>
[System.Serializable]
public class Enemy_1 : MonoBehaviour {
	
	// FSM state indices
	private const int PatrolState = 0;
	private const int EngageState = 1;
	private const int AttackChargeState = 2;
	private const int AttackReturnState = 3;
	private const int DisengageState = 4;
	private const int DodgeState = 5;
	private const int DodgeRecoverState = 6;
	private const int DodgeReturnState = 7;
	private const int FlinchState = 8;
	private const int FlinchReturnState = 9;
	private const int DieState = 10;
	
	// Public settings
	public bool active_ = true;
	/// <summary>
	/// The rigidbody's drag, taken in Start and restored whenever the dodge or flinch state exits;
	/// it is not serialized, so only code sets it.
	/// </summary>
	[NonSerialized]
	public float originalDrag_;
	
	public float engageDist_ = 10.0f;
	public float disengageDist_ = 15.0f;
	public float attackDist_ = 5.0f;
	public float engageSpeed_ = 3.0f;
	public float disengageSpeed_ = 8.0f;
	public float attackChargeSpeed_ = 30.0f;
	public float attackReturnSpeed_ = 15.0f;
	/// <summary>
	/// Seconds loaded into attackCooldownTimer_ at the start of each charge; the next engagement
	/// waits until that timer drops below zero.
	/// </summary>
	public float attackCooldownMax_ = 3.0f;
	/// <summary>
	/// Wind-up time at the start of a charge, during which the enemy is pulled toward its level
	/// pose before it rushes.
	/// </summary>
	public float attackChargeUpTimerMax_ = 0.7f;
	public float attackRecoverTimerMax_ = 1.5f;
	
	public float flinchForce_ = 40.0f;
	public float flinchDrag_ = 10.0f;
	/// <summary>
	/// Length of the flinch state; the first flinchZeroTimerMax_ of it is spent held still before
	/// the push.
	/// </summary>
	public float flinchTimerMax_ = 0.6f;
	public float dieTimerMax_ = 2.0f;
	
	public bool knockDown_ = true;
	public float knockbackForce_ = 25.0f;
	
	/// <summary>
	/// Rate per second at which the charge's turn toward the player advances. At 0.4 the blend
	/// needs about 2.4 s to reach the 0.95 snap, longer than the 1.7 s a charge can last with the
	/// default timers, so the enemy only partly tracks a moving player.
	/// </summary>
	public float homingFactor_ = 0.4f;
	
	public EngagePattern engagePattern_ = new EngagePattern();
	public AttackPattern attackPattern_ = new AttackPattern();
	public ArrowIncomingPattern arrowIncomingPattern_ = new ArrowIncomingPattern();
	
	[NonSerialized]
	public FSM fsm_ = new FSM();
	
	// Timer and position vectors
	private Vector3 oriPatrolPos_;
	private Vector3 oriEngagePos_;
	private Vector3 attackPosition_;
	
	/// <summary>
	/// Arrival radius used by every state that flies back to a saved point.
	/// </summary>
	private float closeToPointCheckDist_ = 0.5f;
	/// <summary>
	/// -1 marks the attack as ready. A positive value counts down in the non-engage states and
	/// snaps to -1 once it reaches zero or below.
	/// </summary>
	private float attackCooldownTimer_ = -1.0f;
	/// <summary>
	/// Multiplier that turns a target speed into a per-frame force, e.g. 8 × 250 / 60 ≈ 33 units of
	/// force in one 60 fps frame of disengage.
	/// </summary>
	private float speedAccFactor_ = 250.0f;
	private float attackInterpTimer_;
	private float attackReturnTimer_;
	/// <summary>
	/// Timeout for the return states; the charge's rush uses half of it, 1 s.
	/// </summary>
	private float attackReturnTimerMax_ = 2.0f;
	private float attackChargeUpTimer_;
	
	// Flinch result prep. (Go back to whatever the previous state was)
	private bool prevWasPatrol_;
	/// <summary>
	/// Time at the start of a flinch during which velocity is held at zero before the knock-away
	/// force is applied.
	/// </summary>
	private float flinchZeroTimerMax_ = 0.04f;
	private float flinchTimer_;
	private Vector3 flinchVec_;
	private bool flinchForceApplied_;
	
	// Die values
	private float dieTimer_;
	
	// Patrol base settings
	private float oriY_ = 2.0f;
	/// <summary>
	/// Level pose, yaw only, that patrol, disengage and the charge wind-up ease back to; it is
	/// re-taken at each charge start.
	/// </summary>
	private Quaternion oriRot_;
	
	// Target
	private EnemyTarget enemyTarget_;
	
	// Player details
	private Transform playerTrans_;
	private CharController playerController_;
	
	// Sound manager
	private SFXManager sounds_;
	
	// RIP old bspline
	private PatrolBSpline patrolBSpline_;
	
	// NEW patrol code
	private PatrolWander patrolWander_;
	
	// Use this for initialization
	public virtual void Start() {
        // The player, its CharController, EnemyTarget and the child SFXManager are used every
        // frame from here on, so they have to be present in the scene.
        GameObject player = GameObject.FindWithTag("Player");
        playerTrans_ = player.GetComponent("Transform") as Transform;
        playerController_ = player.GetComponent("CharController") as CharController;
        enemyTarget_ = this.GetComponent("EnemyTarget") as EnemyTarget;
        
        // RIP old bspline
        patrolBSpline_ = this.GetComponent("PatrolBSpline") as PatrolBSpline;
        
        // NEW patrol code
        patrolWander_ = this.GetComponent("PatrolWander") as PatrolWander;
        
        // The spawn height becomes the fixed flight height that saved patrol and engage points are
        // set to.
        oriY_ = transform.position.y;
        oriRot_ = transform.rotation;
        // Clears pitch and roll in two passes and keeps only the yaw, e.g. a spawn rotation of
        // (10, 90, 5) becomes (0, 90, 0).
        Vector3 oriEuler = oriRot_.eulerAngles;
        oriEuler.x = 0;
        oriRot_.eulerAngles = oriEuler;
        oriEuler = oriRot_.eulerAngles;
        oriEuler.z = 0;
        oriRot_.eulerAngles = oriEuler;
        
        // Rotation is driven only by this script, so physics is not allowed to spin the body.
        rigidbody.freezeRotation = true;
        originalDrag_ = rigidbody.drag;
        
        // Takes the sound manager from the first child transform named SFXManager; if there is
        // none, sounds_ stays null.
        Component[] trans = this.GetComponentsInChildren(typeof(Transform));
        for(int i = 0; i < trans.Length; i++) {
        	if(trans[i].name == "SFXManager") {
        		sounds_ = trans[i].GetComponent("SFXManager") as SFXManager;
        		break;
        	}
        }
	}
	
	// Update is called once per frame
	public virtual void Update() {
		// When inactive, the FSM is not stepped at all and patrol is switched off again every
		// frame.
		if(active_)
			fsm_.OnUpdate();
		else
			ActivatePatrol(false);
		
		// Check special flags
		if(enemyTarget_.flinching_)
			Flinch();
		
		// While alive, the looping sound is restarted on any frame where it is found stopped.
		if(enemyTarget_.hp_ > 0) {
			if(!sounds_.IsPlaying("MinionLoop"))
				sounds_.PlayLoop("MinionLoop");
		}
		
		// Flag is only set to true if this has the arrow dodge script and component
		if(enemyTarget_.hp_ > 0 && arrowIncomingPattern_.enabled_) {
			// DodgeArrow clears arrowIncomingTrans_, so one arrow triggers at most one dodge. If
			// the timer is not yet full, the arrow stays set and is checked again next frame.
			if(enemyTarget_.arrowIncomingTrans_) {
				if(arrowIncomingPattern_.dodgeTimer_ >= arrowIncomingPattern_.dodgeTimerMax_) {
					DodgeArrow();
				}
			}
		}
		
		// Arrow dodging timer
		if(fsm_.curr_ != DodgeState && fsm_.curr_ != DodgeRecoverState && fsm_.curr_ != DodgeReturnState) {
			// dodgeTimer_ refills only outside the three dodge states, so after a dodge the next
			// one waits dodgeTimerMax_ seconds; the charge states also hold it at zero.
			if(arrowIncomingPattern_.dodgeTimer_ < arrowIncomingPattern_.dodgeTimerMax_)
				arrowIncomingPattern_.dodgeTimer_ += Time.deltaTime;
		}
		
		// Used to render the tethers being drawn
		if(fsm_.curr_ == EngageState || fsm_.curr_ == AttackChargeState)
			enemyTarget_.isEngagingPlayer_ = true;
		else
			enemyTarget_.isEngagingPlayer_ = false;
	}
	
	public virtual void OnCollisionExit(Collision collInfo) {
	}
	
	/// <summary>
	/// Contact with the player only counts while ableToAttack_ is set. DieStart clears that flag,
	/// so a falling body does not knock the player.
	/// </summary>
	public virtual void OnCollisionEnter(Collision collInfo)
	{
	    if (enemyTarget_.ableToAttack_ && collInfo.collider.CompareTag("Player"))
	    {
	        HitPlayer();
	    }
	}
	
	public virtual void OnCollisionStay(Collision collInfo) {
		
	}
	
	// Used when HP is 0
	public virtual void Die() {
		// The guard makes repeat calls harmless: only the first call enters DieState and sends
		// ParentDestroyed, and no error is raised if nothing receives that message.
		if(fsm_.curr_ != DieState) {
			fsm_.ChangeState(DieState);
			// The corpse takes no more arrows, so it cannot flinch and die a second time.
			enemyTarget_.enabled_ = false;
			enemyTarget_.flinching_ = false;
			
			// Send message to say die
			this.SendMessage("ParentDestroyed", this.transform, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	// Knockback
	private void HitPlayer() {
		// Exit attack if it is attacking
		if(fsm_.curr_ == AttackChargeState)
			fsm_.ChangeState(AttackReturnState);
		
		// A charge that touches the player ends at once in AttackReturnState. The player is
		// knocked back only if not already hit, along the line from this enemy to the player.
		if(!playerController_.GotHit()) {
			playerController_.GotHit(knockDown_,
			 (playerTrans_.position - this.transform.position).normalized,
			knockbackForce_);
		}
	}
	
	// Used to set the patrol active states of this enemy
	private void ActivatePatrol(bool active) {
		// RIP old bspline
		if(patrolBSpline_ != null)
			patrolBSpline_.active_ = active;
		// NEW patrol code
		else if(patrolWander_ != null)
			patrolWander_.Activate(active);
	}
	
	/// <summary>
	/// Called from Update once an arrow is incoming and the dodge timer is full. From patrol, it
	/// saves the current spot at patrol height as the return point; from any other state,
	/// prevWasPatrol_ is cleared, so the recovery goes back to engaging. The enemy briefly faces
	/// the arrow so that its right vector lies across the arrow's path, picks a side at random,
	/// scales it by dodgeForce_, then restores its rotation.
	/// </summary>
	public virtual void DodgeArrow() {
		// Check for current patrol state
		if(fsm_.curr_ == PatrolState) {
			// Deactivate patrol
			ActivatePatrol(false);
			prevWasPatrol_ = true;
			oriPatrolPos_ = transform.position;
			// NEW patrol code
			if(patrolWander_) {
				// No height change enforced when doing B-spline
				oriPatrolPos_.y = oriY_;	
			}
		}
		else
			prevWasPatrol_ = false;
		
		// Reset dodge recover timer
		arrowIncomingPattern_.dodgeRecoverTimer_ = arrowIncomingPattern_.dodgeRecoverTimerMax_;
		
		// Reset dodge timer
		arrowIncomingPattern_.dodgeTimer_ = 0;
		arrowIncomingPattern_.dodgeEndTimer_ = 0;
		
		// Save and restore cached rotation
		Quaternion cachedRot = transform.rotation;
		transform.LookAt(enemyTarget_.arrowIncomingTrans_);
		
		int rndInt = UnityEngine.Random.Range(0, 2);
		if(rndInt == 0)
			arrowIncomingPattern_.dodgeVec_ = transform.right;
		else
			arrowIncomingPattern_.dodgeVec_ = -transform.right;
		
		arrowIncomingPattern_.dodgeVec_ = arrowIncomingPattern_.dodgeVec_ * arrowIncomingPattern_.dodgeForce_;
		
		transform.rotation = cachedRot;
		
		// The arrow stops colliding with this body and is told to lose its target, so it passes by
		// harmlessly.
		Physics.IgnoreCollision(this.collider, enemyTarget_.arrowIncomingTrans_.collider);
		
		// Velocity is zeroed so DodgeUpdate starts the push from rest.
		rigidbody.velocity = Vector3.zero;
		
		arrowIncomingPattern_.dodgeForceApplied_ = false;
		
		// Arrow loses target and no longer damage it
		Arrow arrow = enemyTarget_.arrowIncomingTrans_.GetComponent("Arrow") as Arrow;
		arrow.loseTarget_ = true;
		
		// Dropping the reference stops Update from dodging the same arrow again.
		enemyTarget_.arrowIncomingTrans_ = null;
		
		fsm_.ChangeState(DodgeState);
	}
	
	/// <summary>
	/// Triggered from Update when EnemyTarget raises flinching_, which is cleared here so each hit
	/// starts only one flinch. The return point is the patrol spot at patrol height when
	/// patrolling, and otherwise the current spot raised to at least oriY_. The push direction runs
	/// from the player's arrow spawner to this enemy, so the enemy is knocked away from the
	/// spawner.
	/// </summary>
	public virtual void Flinch() {
		// Check for current patrol state
		if(fsm_.curr_ == PatrolState) {
			// Deactivate patrol
			ActivatePatrol(false);
			prevWasPatrol_ = true;
			oriPatrolPos_ = transform.position;
			// NEW patrol code
			if(patrolWander_) {
				// No height change enforced when doing B-spline
				oriPatrolPos_.y = oriY_;	
			}
		}
		else {
			prevWasPatrol_ = false;
			oriEngagePos_ = transform.position;
			
			// Clamp Y
			if(oriEngagePos_.y < oriY_)
				oriEngagePos_.y = oriY_;
		}
		
		flinchTimer_ = 0;
		enemyTarget_.flinching_ = false;
		
		flinchVec_ = (this.transform.position - playerController_.arrowSpawnerTrans_.position).normalized;
		
		rigidbody.velocity = Vector3.zero;
		flinchForceApplied_ = false;
		
		fsm_.ChangeState(FlinchState);
	}
	
	// Default state in FSM patrol start
	public virtual void PatrolStart() { 
		// Activate the patrol
		ActivatePatrol(true);
		
		// Reset the timer we used to interpolate rotation back to normal
		attackInterpTimer_ = 0;
	}
	
	/// <summary>
	/// Engages only when all of these hold: the player's aim point, raised by playerHeight_, is
	/// within engageDist_; the ray toward it hits nothing but the player or a CollisionPlayerOnly
	/// object; the player is not already hit; and the cooldown is below zero.
	/// </summary>
	public virtual void PatrolUpdate() {
		// Player position
		Vector3 playerPos = playerTrans_.position;
		playerPos.y += playerController_.playerHeight_;
		bool ignoreEngageCheckCollWithWall = false;
		
		RaycastHit hit = new RaycastHit();
		
		Vector3 toPlayer = playerPos - this.transform.position;
		// FIX: if setting is exactly 0, it will hit everything
		if(engageDist_ > float.Epsilon)
			Physics.Raycast(this.transform.position, toPlayer, out hit, engageDist_, 9);
		
		// With engageDist_ at zero no ray is cast, hit keeps a null collider, and only the
		// distance check decides.
		if(hit.collider && hit.collider.tag != "CollisionPlayerOnly" && hit.collider.tag != "Player")
			ignoreEngageCheckCollWithWall = true;
		
		if(!ignoreEngageCheckCollWithWall && toPlayer.magnitude < engageDist_ &&
		!playerController_.GotHit() && attackCooldownTimer_ < 0)
			fsm_.ChangeState(EngageState);
		
		// The blend toward the level pose grows by 2 per second, so the rotation fully settles
		// within 0.5 s. Quaternion.Lerp clamps its factor anyway, so the cap below only keeps the
		// timer bounded. While PatrolWander drives the patrol, its heading holds.
		attackInterpTimer_ += Time.deltaTime*2.0f;
		if(patrolBSpline_ != null || patrolWander_ == null)
			this.transform.rotation = Quaternion.Lerp(this.transform.rotation, oriRot_, attackInterpTimer_);
		if(attackInterpTimer_ >= 1.0f)
			attackInterpTimer_ = 1.0f;
		
		// Update timer
		if(attackCooldownTimer_ > 0)
			attackCooldownTimer_ -= Time.deltaTime;
		else
			attackCooldownTimer_ = -1.0f;
	}
	
	public virtual void PatrolExit() {
		
	}
	
	/// <summary>
	/// Pins the return point at the spot where engagement began, at patrol height when PatrolWander
	/// drives patrol. It also stops the body so the engage velocity starts clean.
	/// </summary>
	public virtual void EngageStart() {	
		// Deactivate the patrol
		ActivatePatrol(false);
		
		// Lock patrol position to current
		oriPatrolPos_ = transform.position;
		// NEW patrol code
		if(patrolWander_) {
			// No height change enforced when doing B-spline
			oriPatrolPos_.y = oriY_;	
		}
				
		// Stop
		rigidbody.velocity = Vector3.zero;
		
		// Reset the timer we used to interpolate rotation back to normal
		attackInterpTimer_ = 0;
	}
	
	/// <summary>
	/// Each frame the enemy turns toward the player's aim point and flies along its own forward, so
	/// it closes in along a curve. At 60 fps with engageSpeed_ 3, each frame covers 5% of the
	/// remaining turn.
	/// </summary>
	public virtual void EngageUpdate() {
		// Player position
		Vector3 playerPos = playerTrans_.position;
		playerPos.y += playerController_.playerHeight_;
		
		// Direction
		Vector3 lookVector = playerPos - this.transform.position;
		
		// FEATURE: Can look up and down
		Quaternion wantedRotation = Quaternion.LookRotation(lookVector, this.transform.up);
		this.transform.rotation = Quaternion.Lerp(this.transform.rotation, wantedRotation, Time.deltaTime*engageSpeed_);
	
		Vector3 tempEngageVelocity = this.transform.forward * engageSpeed_;
		
		bool ignoreEngageCheckCollWithWall = false;
		
		if(engagePattern_.enabled_) {
			// Figure out which direction is right, left
			Vector3 moveVec = this.transform.right;
			// Flattening the right vector keeps the side-to-side weave horizontal.
			moveVec.y = 0;
			
			// Pos or neg will allow us to indicate we are heading left or right
			float sinval = Mathf.Sin(Time.time*engagePattern_.waveSpeed_);
			// Slow down the movement abruptly if it is too near the edge
			// Will massively increase approach time to pass if it does
			if(Mathf.Abs(sinval) > 0.25f)
				moveVec *= sinval * engagePattern_.waveMagnitude_;
			else
				moveVec *= Mathf.Sin(Time.time*(engagePattern_.waveSpeed_/engagePattern_.slowFactorAtSides_)) *
					(engagePattern_.waveMagnitude_/engagePattern_.slowFactorAtSides_);
			
			// The weave follows a sine of time; near its zero crossings (|sin| ≤ 0.25) a slower,
			// smaller wave is used instead. With waveMagnitude_ 4 and slowFactorAtSides_ 2, for
			// example, a sine of 0.8 gives a sideways speed of 3.2, while a sine of 0.1 switches
			// to a half-speed wave of amplitude 2.
			tempEngageVelocity += moveVec;
		}
		
		// Velocity is set, not added, so each frame replaces the previous motion outright.
		rigidbody.velocity = tempEngageVelocity;
		
		RaycastHit hit = new RaycastHit();
		
		Vector3 toPlayer = playerPos - this.transform.position;
		// FIX: if setting is exactly 0, it will hit everything
		if(engageDist_ > float.Epsilon)
			Physics.Raycast(this.transform.position, toPlayer, out hit, engageDist_, 9);
		
		// A blocking hit here makes the enemy disengage rather than charge once it is within
		// attack range.
		if(hit.collider && hit.collider.tag != "CollisionPlayerOnly" && hit.collider.tag != "Player")
			ignoreEngageCheckCollWithWall = true;
		
		float playerDist = (playerPos - this.transform.position).magnitude;
		// rootDist measures how far the enemy has been drawn from EnemyTarget's root point; going
		// beyond maxDistFromRoot_ ends the chase.
		float rootDist = (enemyTarget_.rootPos_ - this.transform.position).magnitude;
		
		// Inside attack range, the state changes only when the player is not already hit;
		// otherwise the enemy keeps engaging. A clear line and a ready cooldown start the charge,
		// and anything else disengages.
		if(playerDist < attackDist_) {
			// Attack on next update
			if(!playerController_.GotHit()) {
				if(!ignoreEngageCheckCollWithWall && attackCooldownTimer_ < 0)
					fsm_.ChangeState(AttackChargeState);
				else
					fsm_.ChangeState(DisengageState);
			}
		}
		else if(playerDist > disengageDist_ || rootDist > enemyTarget_.maxDistFromRoot_) {
			// Disengage and start walking again
			fsm_.ChangeState(DisengageState);
		}
	}
	
	public virtual void EngageExit() {
		
	}
	
	/// <summary>
	/// Takes the player's aim point, saves the current spot as the point to return to, starts the
	/// cooldown and zeroes all charge timers. Emptying dodgeTimer_ keeps a dodge from starting at
	/// the outset of the charge.
	/// </summary>
	public virtual void AttackChargeStart() {
		// Calculate player position just before charge
		attackPosition_ = playerTrans_.position;
		attackPosition_.y += playerController_.playerHeight_;
		
		// Save engage position
		oriEngagePos_ = transform.position;
		// NEW patrol code
		if(patrolWander_) {
			// No height change enforced when doing B-spline
			oriEngagePos_.y = oriY_;	
		}
		
		// Reset timers
		attackCooldownTimer_ = attackCooldownMax_;
		
		// Stop
		rigidbody.velocity = Vector3.zero;
		
		// Reset the timer we used to interpolate rotation back to normal
		attackInterpTimer_ = 0;
		attackReturnTimer_ = 0;
		attackChargeUpTimer_ = 0;
		arrowIncomingPattern_.dodgeTimer_ = 0;
		
		// Reset whether hammer pattern is heading downwards or not (regardless of pattern on or now)
		attackPattern_.hammerDownwards_ = false;
		
		// Set pose back to neutral before charge
		oriRot_ = transform.rotation;
		// The level pose is re-taken from the current facing with pitch and roll cleared. The
		// wind-up and the later returns therefore level out toward the direction the enemy faced
		// when the charge began.
		Vector3 oriEuler = oriRot_.eulerAngles;
		oriEuler.x = 0;
		oriRot_.eulerAngles = oriEuler;
		oriEuler = oriRot_.eulerAngles;
		oriEuler.z = 0;
		oriRot_.eulerAngles = oriEuler;
		
		sounds_.PlayOnce("MinionAttack");
	}
	
	/// <summary>
	/// The charge has a wind-up of attackChargeUpTimerMax_ seconds, then a rush. attackDist is
	/// measured to the previous frame's target, before the target is refreshed below, and the rush
	/// ends once it drops under closeToPointCheckDist_.
	/// </summary>
	public virtual void AttackChargeUpdate() {
		// Direction
		Vector3 dir = (attackPosition_ - this.transform.position);
		float attackDist = dir.magnitude;
		dir.Normalize();
		
		// It will slow to a crawl as it nears the end. 
		// API: Rotation region for Mathf.Lerp is [0, 1] inclusive
		attackInterpTimer_ += Time.deltaTime*homingFactor_;
		
		// WE WANT ATTACK POSITION TO UPDATE!
		attackPosition_ = playerTrans_.position;
		attackPosition_.y += playerController_.playerHeight_;
		
		Vector3 lookVector = attackPosition_ - this.transform.position;
		Quaternion wantedRotation = Quaternion.LookRotation(lookVector, this.transform.up);
		// The turn toward the player uses a blend that grows over time, so the enemy homes more
		// strongly the longer it charges; from 0.95 it snaps fully onto the player.
		this.transform.rotation = Quaternion.Lerp(this.transform.rotation, wantedRotation, attackInterpTimer_);
		
		if(attackInterpTimer_ >= 0.95f) {
			attackInterpTimer_ = 1.0f;
			this.transform.rotation = wantedRotation;
		}
		
		// Upright pose before rush
		if(attackChargeUpTimer_ < attackChargeUpTimerMax_) {
			// Update timer
			attackChargeUpTimer_ += Time.deltaTime;
			// The wind-up blend equals the elapsed time capped at 1. For example, 0.35 s in, it
			// pulls 35% of the way to the level pose, overriding most of the turn just made.
			float chargeBlendVal = attackChargeUpTimer_;
			if(chargeBlendVal > 1f)
				chargeBlendVal = 1f;
			this.transform.rotation = Quaternion.Lerp(this.transform.rotation, oriRot_, chargeBlendVal);
		}
		else {
			// During the rush, dodging stays blocked and EnemyTarget is told a hit is incoming;
			// AttackChargeExit clears that flag.
			arrowIncomingPattern_.dodgeTimer_ = 0;
			
			enemyTarget_.incomingHitToPlayer_ = true;
			
			// FEATURE: hammer swipe
			if(attackPattern_.enabled_) {
				// The hammer pattern adds force toward the player plus an upward push while speed
				// is below hammerForce_. It then flips to a downward phase that keeps pushing down
				// while the enemy is above the target's height, and returns once the enemy is
				// below that height but still above half of it.
				Vector3 attackPatternVec = lookVector.normalized * attackChargeSpeed_;
				
				if(!attackPattern_.hammerDownwards_) {
					if(this.rigidbody.velocity.magnitude < attackPattern_.hammerForce_) {
						attackPatternVec += (Vector3.up*(attackPattern_.hammerForce_*
						attackPattern_.hammerForceAccFactor_))*Time.deltaTime;
						
						rigidbody.AddForce(attackPatternVec);
					}
					else
						attackPattern_.hammerDownwards_ = true;
				}
				else {
					if(this.transform.position.y > attackPosition_.y)
						attackPatternVec += (Vector3.up*(-attackPattern_.hammerForce_*
						attackPattern_.hammerForceAccFactor_))*Time.deltaTime;
					else {
						if(this.transform.position.y > attackPosition_.y/2f)
							fsm_.ChangeState(AttackReturnState);
					}
					
					rigidbody.AddForce(attackPatternVec);
				}
			}
			else {
				// Without the pattern, the rush is a straight line at attackChargeSpeed_ along the
				// current facing.
				rigidbody.velocity = this.transform.forward * attackChargeSpeed_; 
			}
			
			// attackReturnTimer_ counts rush time only. At half of attackReturnTimerMax_, 1 s by
			// default, the charge ends even if the target was not reached, so with default timers
			// a charge lasts at most 1.7 s.
			attackReturnTimer_ += Time.deltaTime;
			
			if(attackDist < closeToPointCheckDist_)
				fsm_.ChangeState(AttackReturnState);
		}
		
		// Time out to prevent weird mishaps
		if(attackReturnTimer_ >= attackReturnTimerMax_/2f)
			fsm_.ChangeState(AttackReturnState);
	}
	
	public virtual void AttackChargeExit() {
		enemyTarget_.incomingHitToPlayer_ = false;
	}
	
	/// <summary>
	/// Stops the body and zeroes the timers; attackChargeUpTimer_ is reused here as the recovery
	/// timer.
	/// </summary>
	public virtual void AttackReturnStart() {
		// Stop
		rigidbody.velocity = Vector3.zero;
		
		// Reset the timer we used to interpolate rotation back to normal
		attackInterpTimer_ = 0;
		attackReturnTimer_ = 0;
		attackChargeUpTimer_ = 0;
	}
	
	/// <summary>
	/// For the first attackRecoverTimerMax_ seconds, 1.5 by default, the enemy only eases back to
	/// its level pose while dodging is held off. After that it pushes toward the saved engage point
	/// while slower than attackReturnSpeed_, about 62.5 units of force per 60 fps frame. It
	/// disengages on arrival or after attackReturnTimerMax_ of flight; ChangeState does not end
	/// this method, so the rest still runs on that frame.
	/// </summary>
	public virtual void AttackReturnUpdate() {
		Vector3 dir = oriEngagePos_ - this.transform.position;
		dir.Normalize();
		
		// Slowly allow return to upright position (while still in engage radius)
		if(attackChargeUpTimer_ < attackRecoverTimerMax_) {
			// Update timer
			attackChargeUpTimer_ += Time.deltaTime;
			arrowIncomingPattern_.dodgeTimer_ = 0;
			
			float recoverBlendVal = attackChargeUpTimer_;
			if(recoverBlendVal > 1f)
				recoverBlendVal = 1f;
			
			this.transform.rotation = Quaternion.Lerp(this.transform.rotation, oriRot_, recoverBlendVal);
		}
		else {
			// Move back to engage position
			if(this.rigidbody.velocity.magnitude < attackReturnSpeed_)
				this.rigidbody.AddForce(dir*(attackReturnSpeed_*speedAccFactor_)*Time.deltaTime);
		
			// Difference in engage position and current position
			float dist = (oriEngagePos_ - this.transform.position).magnitude;
			
			// If we have reached engage position, go to disengage state
			if(dist < closeToPointCheckDist_)
				fsm_.ChangeState(DisengageState);
			
			attackInterpTimer_ += Time.deltaTime*2.0f;
			
			// Prep. to return to engage state
			Quaternion wantedRotation = Quaternion.LookRotation(dir, this.transform.up);
			this.transform.rotation = Quaternion.Lerp(this.transform.rotation, wantedRotation, attackInterpTimer_);
			
			// Save y axis rotation, allow others to be free (lock x and z)
			Vector3 euler = new Vector3(0, this.transform.rotation.eulerAngles.y, 0);
			// Only the yaw of the blended rotation is kept, so the enemy flies back level.
			Quaternion temp = this.transform.rotation;
			temp.eulerAngles = euler;
			this.transform.rotation = temp;
			
			if(attackInterpTimer_ >= 1.0f)
				attackInterpTimer_ = 1.0f;
			
			attackReturnTimer_ += Time.deltaTime;
			// Just in case we don't hit the engage radius. 
			if(attackReturnTimer_ >= attackReturnTimerMax_)
				fsm_.ChangeState(DisengageState);
			
			// Update timer
			if(attackCooldownTimer_ > 0)
				attackCooldownTimer_ -= Time.deltaTime;
			else
				attackCooldownTimer_ = -1.0f;
			}
	}
	
	public virtual void AttackReturnExit() {
		
	}
	
	/// <summary>
	/// Stops the body and restarts the timeout and the rotation blend for the trip back to patrol.
	/// </summary>
	public virtual void DisengageStart() {
		// Stop
		rigidbody.velocity = Vector3.zero;
		
		attackReturnTimer_ = 0;
		attackInterpTimer_ = 0;
	}
	
	/// <summary>
	/// Flies back to the saved patrol point, adding force only while slower than disengageSpeed_,
	/// and levels out. It returns to patrol on arrival or after attackReturnTimerMax_ (2 s),
	/// whichever comes first, and the cooldown keeps counting down meanwhile.
	/// </summary>
	public virtual void DisengageUpdate() {
		// NEW patrol code
		if(patrolWander_) {
			// No height change enforced when doing B-spline
			oriPatrolPos_.y = oriY_;	
		}
		
		// Move back to patrol position
		Vector3 dir = oriPatrolPos_ - this.transform.position;
		dir.Normalize();
		
		if(this.rigidbody.velocity.magnitude < disengageSpeed_)
			this.rigidbody.AddForce(dir*(disengageSpeed_*speedAccFactor_)*Time.deltaTime);
	
		attackInterpTimer_ += Time.deltaTime*2.0f;
		
		// Prep. to return to engage state
		this.transform.rotation = Quaternion.Lerp(this.transform.rotation, oriRot_, attackInterpTimer_);
		
		// Save y axis rotation, allow others to be free (lock x and z)
		Vector3 euler = new Vector3(0, this.transform.rotation.eulerAngles.y, 0);
		// Keeping only the yaw removes the pitch and roll left over from the charge.
		Quaternion temp = this.transform.rotation;
		temp.eulerAngles = euler;
		this.transform.rotation = temp;
		
		
		
		if(attackInterpTimer_ >= 1.0f)
			attackInterpTimer_ = 1.0f;
	
		// Difference in patrol position and current position
		float dist = (oriPatrolPos_ - this.transform.position).magnitude;
		
		// If we have reached patrol position, go back to patrol/wander state
		if(dist < closeToPointCheckDist_)
			fsm_.ChangeState(PatrolState);
		
		// Just in case we don't hit it. enjoy some wander
		attackReturnTimer_ += Time.deltaTime;
		if(attackReturnTimer_ >= attackReturnTimerMax_)
			fsm_.ChangeState(PatrolState);
		
		// Update timer
		if(attackCooldownTimer_ > 0)
			attackCooldownTimer_ -= Time.deltaTime;
		else
			attackCooldownTimer_ = -1.0f;
	}
	
	public virtual void DisengageExit() {
		
	}
	
	/// <summary>
	/// DodgeExit puts originalDrag_ back, so the dodge drag lasts only while in DodgeState.
	/// </summary>
	public virtual void DodgeStart() {
		rigidbody.drag = arrowIncomingPattern_.dodgeDrag_;
		sounds_.PlayOnce("MinionDodge");
	}
	
	/// <summary>
	/// Velocity is held at zero for dodgeEndZeroTimerMax_. Then the sideways dodgeVec_ is applied
	/// once as an instant velocity change, guarded by dodgeForceApplied_. After dodgeEndTimerMax_,
	/// the enemy moves to DodgeRecoverState.
	/// </summary>
	public virtual void DodgeUpdate() {
		// Drag already kills almost all velocity (0.3 instead of 0). No need to modify vector3.zero
		
		if(arrowIncomingPattern_.dodgeEndTimer_ < arrowIncomingPattern_.dodgeEndTimerMax_) {
			// Update dodge end timer
			arrowIncomingPattern_.dodgeEndTimer_ += Time.deltaTime;
		
			// No physics force until after a while to avoid glitches
			if(arrowIncomingPattern_.dodgeEndTimer_ < arrowIncomingPattern_.dodgeEndZeroTimerMax_)
				rigidbody.velocity = Vector3.zero;
			else {
				if(!arrowIncomingPattern_.dodgeForceApplied_) {
					arrowIncomingPattern_.dodgeForceApplied_ = true;
					rigidbody.AddForce(arrowIncomingPattern_.dodgeVec_, ForceMode.VelocityChange);
				}
			}
		}
		else {
			// The timer is parked past its maximum so it stays in the finished range.
			arrowIncomingPattern_.dodgeEndTimer_ = arrowIncomingPattern_.dodgeEndTimerMax_+1f;
			fsm_.ChangeState(DodgeRecoverState);
		}
	}
	
	public virtual void DodgeExit() {
		rigidbody.drag = originalDrag_;
	}
	
	public virtual void DodgeRecoverStart() {
		// Stop
		rigidbody.velocity = Vector3.zero;
	}
	
	/// <summary>
	/// Waits out dodgeRecoverTimer_, which DodgeArrow loads with dodgeRecoverTimerMax_. A dodge
	/// made from patrol flies back through DodgeReturnState, while any other goes straight to
	/// EngageState.
	/// </summary>
	public virtual void DodgeRecoverUpdate() {
		// Recover after pushing from arrow
		if(arrowIncomingPattern_.dodgeRecoverTimer_ > 0) {
			arrowIncomingPattern_.dodgeRecoverTimer_ -= Time.deltaTime;
		}
		else {
			arrowIncomingPattern_.dodgeRecoverTimer_ = -1.0f;
			// Return to standard operation
			if(prevWasPatrol_)
				fsm_.ChangeState(DodgeReturnState);
			else
				fsm_.ChangeState(EngageState);
		}
		
		// Update timer
		if(attackCooldownTimer_ > 0)
			attackCooldownTimer_ -= Time.deltaTime;
		else
			attackCooldownTimer_ = -1.0f;
	}
	
	public virtual void DodgeRecoverExit() {
		
	}
	
	public virtual void DodgeReturnStart() {
		// Stop
		rigidbody.velocity = Vector3.zero;
		attackReturnTimer_ = 0;
	}
	
	/// <summary>
	/// Flies to the patrol or engage point, chosen by prevWasPatrol_, pushing only while farther
	/// than closeToPointCheckDist_ and slower than disengageSpeed_. After attackReturnTimerMax_, it
	/// drops back to patrol regardless.
	/// </summary>
	public virtual void DodgeReturnUpdate() {
		// Move back to engage or patrol position
		Vector3 dir = new Vector3();
		if(prevWasPatrol_) {
			dir = oriPatrolPos_ - this.transform.position;
			dir.Normalize();
			
			// Difference in patrol position and current position
			float dist = (oriPatrolPos_ - this.transform.position).magnitude;
			
			// If we have reached patrol position, go back to patrol state
			if(dist < closeToPointCheckDist_)
				fsm_.ChangeState(PatrolState);
			else if(this.rigidbody.velocity.magnitude < disengageSpeed_)
				this.rigidbody.AddForce(dir*(disengageSpeed_*speedAccFactor_)*Time.deltaTime);
				
		}
		else {
			dir = oriEngagePos_ - this.transform.position;
			dir.Normalize();
			
			// Difference in engage position and current position
			float dist = (oriEngagePos_ - this.transform.position).magnitude;
			
			// If we have reached engage position, go back to engage state
			if(dist < closeToPointCheckDist_)
				fsm_.ChangeState(EngageState);
			else if(this.rigidbody.velocity.magnitude < disengageSpeed_)
				this.rigidbody.AddForce(dir*(disengageSpeed_*speedAccFactor_)*Time.deltaTime);
		}
		
		// Update timer
		if(attackCooldownTimer_ > 0)
			attackCooldownTimer_ -= Time.deltaTime;
		else
			attackCooldownTimer_ = -1.0f;
		
		attackReturnTimer_ += Time.deltaTime;
		if(attackReturnTimer_ >= attackReturnTimerMax_)
			fsm_.ChangeState(PatrolState);
	}
	
	public virtual void DodgeReturnExit() {
		
	}
	
	// Short stun time when enemy gets knocked away or hits a wall
	public virtual void FlinchStart() {
		// Drag slows the knock-away. The sound depends on hp, so the final hit plays the death
		// sound instead of the hit sound.
		rigidbody.drag = flinchDrag_;
		// Playing the same sound twice results in awkward choppiness
		if(enemyTarget_.hp_ > 0)
			sounds_.PlayOnce("MinionOnHit");
		else if(enemyTarget_.hp_ <= 0)
			sounds_.PlayOnce("MinionDie");
	}
	
	/// <summary>
	/// The same two-phase push as the dodge: held still for flinchZeroTimerMax_, then flinchVec_ ×
	/// flinchForce_ applied once, e.g. a 40 units per second change away from the arrow spawner,
	/// bled off by flinchDrag_. After flinchTimerMax_ (0.6 s), a living enemy returns and a dead
	/// one calls Die.
	/// </summary>
	public virtual void FlinchUpdate() {
		// Recover after flinching
		if(flinchTimer_ < flinchTimerMax_) {
			// Update flinch timer
			flinchTimer_ += Time.deltaTime;
			
			// No physics force until after a while to avoid glitches
			if(flinchTimer_ < flinchZeroTimerMax_)
				rigidbody.velocity = Vector3.zero;
			else {
				if(!flinchForceApplied_) {
					flinchForceApplied_ = true;
					rigidbody.AddForce(flinchVec_ * flinchForce_, ForceMode.VelocityChange);
				}
			}
		}
		else {
			flinchTimer_ = flinchTimerMax_+1f;
			if(enemyTarget_.hp_ > 0)
				fsm_.ChangeState(FlinchReturnState);
			else
				Die();
		}
	}
	
	public virtual void FlinchExit() {
		rigidbody.drag = originalDrag_;
	}
	
	public virtual void FlinchReturnStart() {
		// Stop
		rigidbody.velocity = Vector3.zero;
		attackReturnTimer_ = 0;
	}
	
	/// <summary>
	/// Mirrors DodgeReturnUpdate, using the point and the prevWasPatrol_ value saved by Flinch.
	/// </summary>
	public virtual void FlinchReturnUpdate() {
		// Move back to engage or patrol position
		Vector3 dir = new Vector3();
		if(prevWasPatrol_) {
			dir = oriPatrolPos_ - this.transform.position;
			dir.Normalize();
			
			// Difference in patrol position and current position
			float dist = (oriPatrolPos_ - this.transform.position).magnitude;
			
			// If we have reached patrol position, go back to patrol state
			if(dist < closeToPointCheckDist_)
				fsm_.ChangeState(PatrolState);
			else if(this.rigidbody.velocity.magnitude < disengageSpeed_)
				this.rigidbody.AddForce(dir*(disengageSpeed_*speedAccFactor_)*Time.deltaTime);
				
		}
		else {
			dir = oriEngagePos_ - this.transform.position;
			dir.Normalize();
			
			// Difference in engage position and current position
			float dist = (oriEngagePos_ - this.transform.position).magnitude;
			
			// If we have reached engage position, go back to engage state
			if(dist < closeToPointCheckDist_)
				fsm_.ChangeState(EngageState);
			else if(this.rigidbody.velocity.magnitude < disengageSpeed_)
				this.rigidbody.AddForce(dir*(disengageSpeed_*speedAccFactor_)*Time.deltaTime);
		}
		
		// Update timer
		if(attackCooldownTimer_ > 0)
			attackCooldownTimer_ -= Time.deltaTime;
		else
			attackCooldownTimer_ = -1.0f;
		
		attackReturnTimer_ += Time.deltaTime;
		if(attackReturnTimer_ >= attackReturnTimerMax_)
			fsm_.ChangeState(PatrolState);
	}
	
	public virtual void FlinchReturnExit() {
		
	}
	
	// Cleanup state for enemy
	public virtual void DieStart() {
		// Stop
		rigidbody.velocity = Vector3.zero;
		
		// On dying, the enemy stops, can no longer hurt the player, swaps its loop sound for the
		// disappear sound, leaves the spawn zone's count and the player's tether list, and falls
		// under gravity.
		dieTimer_ = 0;
		
		enemyTarget_.ableToAttack_ = false;
		
		sounds_.Stop("MinionLoop");
		sounds_.PlayOnce("MinionDisappear");
		
		// One enemy less alive counter
		if(enemyTarget_.enemySpawnZone_)
			enemyTarget_.enemySpawnZone_.enemiesAlive_--;
		
		// Remove enemy from array - used to form tethers to player
		playerController_.enemyList_.Remove(enemyTarget_);
		
		// Enable gravity
		rigidbody.useGravity = true;
	}
	
	/// <summary>
	/// The object is destroyed once dieTimerMax_ seconds, 2 by default, have passed since DieStart.
	/// </summary>
	public virtual void DieUpdate() {
		dieTimer_ += Time.deltaTime;
		if(dieTimer_ > dieTimerMax_)
			Destroy(gameObject);
	}
	
	public virtual void DieExit() {
		
	}
	
	/// <summary>
	/// Fills the FSM with a start, update and exit action for each state, pushed in the same order
	/// as the state constants. Update steps fsm_ every frame, so this table has to be built before
	/// the enemy is active.
	/// </summary>
	public virtual void Main() { 
		// Patrol push
		fsm_.stateList.Push(new Action(PatrolStart));
		fsm_.stateList.Push(new Action(PatrolUpdate));
		fsm_.stateList.Push(new Action(PatrolExit));
		
		// Engage push 
		fsm_.stateList.Push(new Action(EngageStart));
		fsm_.stateList.Push(new Action(EngageUpdate));
		fsm_.stateList.Push(new Action(EngageExit));
		
		// Attack push
		fsm_.stateList.Push(new Action(AttackChargeStart));
		fsm_.stateList.Push(new Action(AttackChargeUpdate));
		fsm_.stateList.Push(new Action(AttackChargeExit));
		
		// Attack return push
		fsm_.stateList.Push(new Action(AttackReturnStart));
		fsm_.stateList.Push(new Action(AttackReturnUpdate));
		fsm_.stateList.Push(new Action(AttackReturnExit));
		
		// Disengage push 
		fsm_.stateList.Push(new Action(DisengageStart));
		fsm_.stateList.Push(new Action(DisengageUpdate));
		fsm_.stateList.Push(new Action(DisengageExit));
		
		// Dodge push
		fsm_.stateList.Push(new Action(DodgeStart));
		fsm_.stateList.Push(new Action(DodgeUpdate));
		fsm_.stateList.Push(new Action(DodgeExit));
		
		// Dodge recover push
		fsm_.stateList.Push(new Action(DodgeRecoverStart));
		fsm_.stateList.Push(new Action(DodgeRecoverUpdate));
		fsm_.stateList.Push(new Action(DodgeRecoverExit));
		
		// Dodge return push
		fsm_.stateList.Push(new Action(DodgeReturnStart));
		fsm_.stateList.Push(new Action(DodgeReturnUpdate));
		fsm_.stateList.Push(new Action(DodgeReturnExit));
		
		// Flinch push
		fsm_.stateList.Push(new Action(FlinchStart));
		fsm_.stateList.Push(new Action(FlinchUpdate));
		fsm_.stateList.Push(new Action(FlinchExit));
		
		// Flinch recover push
		fsm_.stateList.Push(new Action(FlinchReturnStart));
		fsm_.stateList.Push(new Action(FlinchReturnUpdate));
		fsm_.stateList.Push(new Action(FlinchReturnExit));
		
		// Dying push 
		fsm_.stateList.Push(new Action(DieStart));
		fsm_.stateList.Push(new Action(DieUpdate));
		fsm_.stateList.Push(new Action(DieExit));
		
		// The enemy begins in PatrolState, which switches on whichever patrol component is
		// present.
		fsm_.OnInit(PatrolState);
	}
}
