/*
 * An enemy that runs a finite state machine. Main registers a Start, Update and Exit handler for
 * each state, Update ticks the machine while active_ is set, and the handlers move between states
 * through fsm_.ChangeState. It patrols, engages the player when it has line of sight, then either
 * shoots a fireball or charges (optionally in a hammer arc up and down), returns to where it
 * launched, and disengages back to its patrol anchor. Arrow hits reported through EnemyTarget
 * force a flinch, incoming arrows can trigger a sideways dodge, and death destroys the object
 * after a timer. The timers, anchors and attackCooldownTimer_ are shared across states, and each
 * state's Start resets the ones it reads.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Enemy_2 : MonoBehaviour
{
    /// <summary>
    /// Found in Start on the child named "Yu". Every state that drives animation dereferences it
    /// without a null check.
    /// </summary>
    [System.NonSerialized]
    public Animator anim_;
    /// <summary>
    /// Set from each call to CheckAnimationFinished. It stays false until the watched Animator
    /// state has actually been entered, so leaving that state only counts once the state has been
    /// seen.
    /// </summary>
    bool inMecanimState_ = false;

    /// <summary>
    /// Turned off in DieStart. It stays null if no child named "WeakSpot" exists.
    /// </summary>
    GameObject weakSpot_;

    /// <summary>
    /// oriPatrolPos_ is where patrol was interrupted, and Disengage, DodgeReturn and FlinchReturn
    /// head back to it. oriEngagePos_ is where a charge or a non-patrol flinch started, and
    /// AttackReturn heads back to it.
    /// </summary>
    Vector3 oriPatrolPos_, oriEngagePos_;
    /// <summary>
    /// The player's head point (position plus playerHeight_). It is retargeted every frame of the
    /// charge.
    /// </summary>
    Vector3 attackPosition_;
    /// <summary>
    /// Arrival radius used by every return-to-point state.
    /// </summary>
    float closeToPointCheckDist_ = 0.5f;

    EnemyTarget enemyTarget_;
    Transform playerTrans_;
    CharController playerController_;

    /// <summary>
    /// A value of -1 means an attack is allowed. Attacks set it to attackCooldownMax_, and the
    /// ticking handlers count it down, snapping it to -1 on the first tick after it reaches zero.
    /// Example: 4 s of ticks later it goes to 0 or below, then -1 on the next tick.
    /// </summary>
    float attackCooldownTimer_ = -1f;
    /// <summary>
    /// Scales the return forces. Example: disengageSpeed_ 5 gives 5 * 250 * deltaTime, about 20.8
    /// per frame at 60 fps, and that force is only added while speed stays under the cap.
    /// </summary>
    float speedAccFactor_ = 250f;

    /// <summary>
    /// Lerp factors and clocks reused by several states. Each state's Start zeroes the ones it
    /// relies on.
    /// </summary>
    float attackInterpTimer_;
    float attackReturnTimer_;
    /// <summary>
    /// Caps how long the charge launch and each return state may run before the machine moves on.
    /// </summary>
    float attackReturnTimerMax_ = 1f;
    float attackChargeUpTimer_;

    /// <summary>
    /// Set by Flinch and DodgeArrow. It decides whether recovery goes back to patrol or to
    /// engaging.
    /// </summary>
    bool prevWasPatrol_ = false;

    /// <summary>
    /// For the first 0.04 s of a flinch, velocity is held at zero before the push.
    /// </summary>
    float flinchZeroTimerMax_ = 0.04f;
    float flinchTimer_;
    Vector3 flinchVec_;
    /// <summary>
    /// Ensures the flinch push is applied once per flinch.
    /// </summary>
    bool flinchForceApplied_;

    float dieTimer_;

    /// <summary>
    /// Overwritten in Start with the spawn height. It is used to keep wander-patrol anchors at that
    /// height and as the lowest allowed oriEngagePos_.y.
    /// </summary>
    float oriY_ = 2f;
    /// <summary>
    /// Resting heading with pitch and roll removed. Start captures it, and AttackChargeStart
    /// recaptures it.
    /// </summary>
    Quaternion oriRot_;

    SFXManager sounds_;

    PatrolBSpline patrolBSpline_;
    PatrolWander patrolWander_;

    /// <summary>
    /// When false, the machine is frozen and the patrol components are switched off every frame.
    /// </summary>
    public bool active_ = true;

    /// <summary>
    /// Engaging starts inside engageDist_ but only ends beyond disengageDist_. The 5-unit gap stops
    /// the enemy flipping between the two states at the boundary.
    /// </summary>
    public float engageDist_ = 20f;
    public float disengageDist_ = 25f;

    // Shoot and attack distance
    public float chanceToShootFireball_ = 100f;
    [System.NonSerialized]
    public float chanceToAttackCharge_;
    public float shootDist_ = 18f;
    public float attackDist_ = 7f;
    /// <summary>
    /// The trigger radius currently in use. It is reset to shootDist_ on each engage and drops to
    /// attackDist_ after a charge roll, so the enemy keeps closing in until 7 units and then
    /// charges.
    /// </summary>
    float attackDistHelper_;

    public float engageSpeed_ = 3f;
    public float disengageSpeed_ = 5f;

    /// <summary>
    /// Launch speed of a direct charge, and the speed cap while returning after an attack.
    /// </summary>
    public float attackChargeSpeed_ = 15f, attackReturnSpeed_ = 5f;
    public float attackCooldownMax_ = 4f;
    /// <summary>
    /// Wind-up time before the charge launches.
    /// </summary>
    public float attackChargeUpTimerMax_ = 0.7f;

    /// <summary>
    /// Pause at the start of AttackReturn before the enemy moves back.
    /// </summary>
    public float attackRecoverTimerMax_ = 1.5f;

    public float flinchForce_ = 40f;
    public float flinchDrag_ = 10f;
    public float flinchTimerMax_ = 0.6f;

    public float dieTimerMax_ = 2f;

    /// <summary>
    /// knockDown_ is passed to the player on contact hits, fireballKnockDown_ to each spawned
    /// fireball.
    /// </summary>
    public bool knockDown_ = true;
    public bool fireballKnockDown_ = false;
    public float knockbackForce_ = 25f;

    /// <summary>
    /// Rate at which the charge's turn-toward-player factor grows. With 2, the factor reaches 0.95
    /// after about 0.475 s, and the rotation then snaps onto the target.
    /// </summary>
    public float homingFactor_ = 2f;

    /// <summary>
    /// Restored by DodgeExit and FlinchExit, since those states change drag.
    /// </summary>
    [System.NonSerialized]
    public float originalDrag_;

    public EngagePattern engagePattern_ = new EngagePattern();
    public AttackPattern attackPattern_ = new AttackPattern();
    public ArrowIncomingPattern arrowIncomingPattern_ = new ArrowIncomingPattern();

    public Transform prefabFireball_;
    public Transform prefabFireballCharging_;

    [System.NonSerialized]
    public FSM fsm_ = new FSM();

	/// <summary>
	/// Caches the player, sibling components, the resting pose and the named children. The other
	/// handlers rely on this. If no object is tagged Player, GetComponent is called on null and
	/// Start throws.
	/// </summary>
	public virtual void Start ()
	{
        GameObject player;

        player = GameObject.FindWithTag("Player");
        playerTrans_ = player.GetComponent("Transform") as Transform;
        playerController_ = player.GetComponent("CharController") as CharController;
        enemyTarget_ = GetComponent("EnemyTarget") as EnemyTarget;
        patrolBSpline_ = GetComponent("PatrolBSpline") as PatrolBSpline;
        patrolWander_ = GetComponent("PatrolWander") as PatrolWander;

        // Pitch and roll are zeroed in two separate set-and-read steps, so only yaw remains in the
        // resting heading.
        oriY_ = transform.position.y;
        oriRot_ = transform.rotation;
        Vector3 vec;
        vec = oriRot_.eulerAngles;
        vec.x = 0;
        oriRot_.eulerAngles = vec;
        vec = oriRot_.eulerAngles;
        vec.z = 0;
        oriRot_.eulerAngles = vec;

        // Rotation is written by code every frame, so physics must not spin the body on
        // collisions.
        rigidbody.freezeRotation = true;
        originalDrag_ = rigidbody.drag;

        Component[] children;
        // The array includes this object's own Transform. Children are matched by exact name, and
        // if several share a name, the last one found wins.
        children = gameObject.GetComponentsInChildren(typeof(Transform));
        for (int i = 0, l = children.Length; i < l; ++i)
        {
            // Find the sounds
            if (children[i].name == "SFXManager")
            {
                sounds_ = children[i].GetComponent("SFXManager") as SFXManager;
            }

            // Retrieve Animator
            if (children[i].name == "Yu")
            {
                anim_ = children[i].GetComponent(typeof(Animator)) as Animator;
            }

            // Retrieve Weakspot GameObject
            if (children[i].name == "WeakSpot")
            {
                weakSpot_ = children[i].gameObject;
            }
        }
	}
	
	/// <summary>
	/// Order per frame: tick the machine, react to a reported hit, keep the loop sound alive, maybe
	/// dodge, recharge the dodge timer, then publish whether the enemy is engaging.
	/// </summary>
	public virtual void Update ()
	{
        if (active_)
            fsm_.OnUpdate();
        else
            ActivatePatrol(false);

        // Flinch clears flinching_, so each reported hit triggers exactly one flinch.
        if (enemyTarget_.flinching_)
            Flinch();

        // Restarts the loop whenever it has stopped while the enemy is alive. DieStart stops it
        // for good, because hp is then 0 or below.
        if (enemyTarget_.hp_ > 0 && sounds_.IsPlaying("MinionLoop") == false)
            sounds_.PlayLoop("MinionLoop");

        // A dodge needs the pattern enabled, the enemy alive, an arrow reported by EnemyTarget,
        // and a fully recharged dodge timer.
        if (arrowIncomingPattern_.enabled_ && enemyTarget_.hp_ > 0)
            if (enemyTarget_.arrowIncomingTrans_ != null)
                if (arrowIncomingPattern_.dodgeTimer_ >= arrowIncomingPattern_.dodgeTimerMax_)
                    DodgeArrow();

        // The dodge timer recharges only outside the three dodge states. AttackChargeStart, the
        // charge launch and the AttackReturn pause also force it back to 0.
        if (fsm_.curr_ != (int)Enemy2States.ES_Dodge && fsm_.curr_ != (int)Enemy2States.ES_DodgeRecover && fsm_.curr_ != (int)Enemy2States.ES_DodgeReturn)
            if (arrowIncomingPattern_.dodgeTimer_ < arrowIncomingPattern_.dodgeTimerMax_)
                arrowIncomingPattern_.dodgeTimer_ += Time.deltaTime;

        // Other code reads this flag. It is true only while approaching or shooting.
        if (fsm_.curr_ == (int)Enemy2States.ES_Engage || fsm_.curr_ == (int)Enemy2States.ES_ShootFireball)
            enemyTarget_.isEngagingPlayer_ = true;
        else
            enemyTarget_.isEngagingPlayer_ = false;


	}
    
    public virtual void OnCollisionExit(Collision collInfo)
    {
    }

    /// <summary>
    /// Contact damage applies only while EnemyTarget allows attacking, which DieStart turns off.
    /// </summary>
    public virtual void OnCollisionEnter(Collision collInfo)
    {
        if (enemyTarget_.ableToAttack_ == true)
            if (collInfo.collider.CompareTag("Player") == true)
                HitPlayer();
    }

    public virtual void OnCollisionStay(Collision collInfo)
    {
    }

    /// <summary>
    /// The state guard makes repeated calls harmless. SendMessage notifies every component on this
    /// GameObject that implements ParentDestroyed, and none is required.
    /// </summary>
    public virtual void Die()
    {
        if (fsm_.curr_ != (int)Enemy2States.ES_Die)
        {
            fsm_.ChangeState((int)Enemy2States.ES_Die);
            // The corpse takes no more arrows, so it cannot flinch and die a second time.
            enemyTarget_.enabled_ = false;
            enemyTarget_.flinching_ = false;
            SendMessage("ParentDestroyed", transform, SendMessageOptions.DontRequireReceiver);
        }
    }

    public virtual void PatrolStart()
    {
        ActivatePatrol(true);
        attackInterpTimer_ = 0;
    }

    /// <summary>
    /// Watches for the player. It engages when the player's head point is within engageDist_, in
    /// line of sight, not already being hit, and the cooldown is ready.
    /// </summary>
    public virtual void PatrolUpdate()
    {
        GameObject player;

        // Re-obtain player's Transform if we have to
        if (playerTrans_ == null || playerController_ == null)
        {
            player = GameObject.FindWithTag("Player");
            playerTrans_ = player.GetComponent("Transform") as Transform;
            playerController_ = player.GetComponent("CharController") as CharController;
        }

        Vector3 playerPos = playerTrans_.position;
        playerPos.y += playerController_.playerHeight_;
        bool blocked = false;

        // A default RaycastHit has no collider, so when the linecast is skipped the view counts as
        // unblocked.
        RaycastHit hit = new RaycastHit();
        Vector3 direction = playerPos - transform.position;
        if (engageDist_ > float.Epsilon)
            Physics.Linecast(transform.position, playerPos, out hit);

        // Only colliders tagged as something other than CollisionPlayerOnly or Player block the
        // view.
        if (hit.collider != null)
            if (hit.collider.tag != "CollisionPlayerOnly" && hit.collider.tag != "Player")
                blocked = true;

        if (!blocked && direction.magnitude < engageDist_)
            if (!(playerController_.GotHit()))
            {
                if (attackCooldownTimer_ < 0)
                    fsm_.ChangeState((int)Enemy2States.ES_Engage);
            }

        attackInterpTimer_ += Time.deltaTime * 2f;
        // The rising Lerp factor (twice the elapsed time, capped at 1) eases back to the resting
        // heading within about half a second. While PatrolWander drives the patrol, its heading holds.
        if (patrolBSpline_ != null || patrolWander_ == null)
            transform.rotation = Quaternion.Lerp(transform.rotation, oriRot_, attackInterpTimer_);
        // Lerp already clamps its factor, so capping here only stops the timer from growing
        // without bound.
        if (attackInterpTimer_ >= 1f)
            attackInterpTimer_ = 1f;


        // Patrol is one of the states that count the attack cooldown down.
        if (attackCooldownTimer_ > 0)
            attackCooldownTimer_ -= Time.deltaTime;
        else
            attackCooldownTimer_ = -1f;
    }

    public virtual void PatrolExit()
    {
    }

    /// <summary>
    /// Stops patrol motion and records where it left off, so Disengage can return there.
    /// </summary>
    public virtual void EngageStart()
    {
        ActivatePatrol(false);
        oriPatrolPos_ = transform.position;
        if (patrolWander_ != null)
            oriPatrolPos_.y = oriY_;

        rigidbody.velocity = Vector3.zero;
        attackInterpTimer_ = 0;

        attackDistHelper_ = shootDist_;
    }

    /// <summary>
    /// Steers toward the player's head point and sets velocity directly every frame, then decides
    /// whether to shoot, charge or give up.
    /// </summary>
    public virtual void EngageUpdate()
    {
        Vector3 playerPos = playerTrans_.position;
        playerPos.y += playerController_.playerHeight_;

        Vector3 dir = playerPos - transform.position;
        Quaternion targetRotation = Quaternion.LookRotation(dir, transform.up);
        transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation, Time.deltaTime * engageSpeed_);

        Vector3 velocity = transform.forward * engageSpeed_;
        // Optional sideways weave along the horizontal right vector. While the main sine is above
        // 0.25 in magnitude, the full wave is used. Near its zero crossings a second sine takes
        // over, with speed and magnitude divided by slowFactorAtSides_. Example: with
        // waveMagnitude_ 4 and slowFactorAtSides_ 2, the sway there stays within 2.
        if (engagePattern_.enabled_)
        {
            Vector3 sideDir = transform.right;
            sideDir.y = 0;
            float sinValue = Mathf.Sin(Time.time * engagePattern_.waveSpeed_);

            if (Mathf.Abs(sinValue) > 0.25f)
                sideDir *= sinValue * engagePattern_.waveMagnitude_;
            else
                sideDir *= Mathf.Sin(Time.time * (engagePattern_.waveSpeed_ / engagePattern_.slowFactorAtSides_)) * (engagePattern_.waveMagnitude_ / engagePattern_.slowFactorAtSides_);

            velocity += sideDir;
        }

        rigidbody.velocity = velocity;

        bool blocked = false;
        RaycastHit hit = new RaycastHit();
        if (engageDist_ > float.Epsilon)
            Physics.Linecast(transform.position, playerPos, out hit);

        if (hit.collider != null)
            if (hit.collider.tag != "CollisionPlayerOnly" && hit.collider.tag != "Player")
                blocked = true;

        // Distance from EnemyTarget's rootPos_. Past maxDistFromRoot_ the enemy gives up, which
        // keeps it near its home.
        float playerDist = (playerPos - transform.position).magnitude;
        float rootDist = (enemyTarget_.rootPos_ - transform.position).magnitude;
        // Inside the trigger radius, it disengages if the player is being hit, the view is blocked
        // or the cooldown is running. Otherwise it rolls between shooting and closing in, and
        // charges once within attackDist_. Outside the radius, it disengages when the player is
        // beyond disengageDist_ or the enemy has strayed too far from its root.
        if (playerDist < attackDistHelper_)
        {
            if (!(playerController_.GotHit()))
                if (!blocked && attackCooldownTimer_ < 0)
                {
                    // An epsilon comparison detects that the radius is still shootDist_. If
                    // attackDist_ equals shootDist_, a charge roll leaves this unchanged and the
                    // roll repeats next frame.
                    if (Mathf.Abs(attackDistHelper_ - shootDist_) < float.Epsilon)
                    {
                        chanceToAttackCharge_ = 100 - chanceToShootFireball_;
                        // Example: a chance of 70 shoots on 0 to 69 and switches to the charge
                        // radius on 70 to 99.
                        int rand = Random.Range(0, 100);
                        if (rand < chanceToShootFireball_)
                        {
                            fsm_.ChangeState((int)Enemy2States.ES_ShootFireball);
                        }
                        else
                            attackDistHelper_ = attackDist_;
                    }
                    else
                        fsm_.ChangeState((int)Enemy2States.ES_AttackCharge);
                }
                else
                    fsm_.ChangeState((int)Enemy2States.ES_Disengage);
            else
                fsm_.ChangeState((int)Enemy2States.ES_Disengage);

        }
        else
            if (playerDist > disengageDist_ || rootDist > enemyTarget_.maxDistFromRoot_)
                fsm_.ChangeState((int)Enemy2States.ES_Disengage);
    }

    public virtual void EngageExit()
    {
    }

    /// <summary>
    /// Locks the first target, records the launch anchor, starts the cooldown, zeroes the dodge
    /// timer so no dodge interrupts the attack, and resets the hammer phase flags.
    /// </summary>
    public virtual void AttackChargeStart()
    {
        attackPosition_ = playerTrans_.position;
        attackPosition_.y += playerController_.playerHeight_;

        oriEngagePos_ = transform.position;
        if (patrolWander_ != null)
            oriEngagePos_.y = oriY_;

        attackCooldownTimer_ = attackCooldownMax_;
        rigidbody.velocity = Vector3.zero;
        attackInterpTimer_ = 0;
        attackReturnTimer_ = 0;
        attackChargeUpTimer_ = 0f;
        arrowIncomingPattern_.dodgeTimer_ = 0;
        attackPattern_.hammerDownwards_ = false;
        attackPattern_.hammerDownParticlesCreated_ = false;

        oriRot_ = transform.rotation;
        Vector3 vec;
        vec = oriRot_.eulerAngles;
        vec.x = 0;
        oriRot_.eulerAngles = vec;
        vec = oriRot_.eulerAngles;
        vec.z = 0;
        oriRot_.eulerAngles = vec;

        sounds_.PlayOnce("MinionAlert");
        anim_.SetBool("AttackWait", true);
    }

    /// <summary>
    /// The charge has two parts. During the wind-up it homes toward the player while easing back to
    /// the resting heading. After that comes the launch: either a hammer arc or a straight dash,
    /// capped at attackReturnTimerMax_.
    /// </summary>
    public virtual void AttackChargeUpdate()
    {
        // The distance is taken to the previous frame's target, before attackPosition_ is
        // refreshed. The straight dash uses it to detect arrival.
        Vector3 toAttackPos = attackPosition_ - transform.position;
        float dist = toAttackPos.magnitude;
        toAttackPos.Normalize();

        attackInterpTimer_ += Time.deltaTime * homingFactor_;
        attackPosition_ = playerTrans_.position;
        attackPosition_.y += playerController_.playerHeight_;
        Vector3 dir = attackPosition_ - transform.position;

        Quaternion targetRotation = Quaternion.LookRotation(dir, transform.up);
        transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation, attackInterpTimer_);
        // Near the end of the lerp the rotation snaps exactly onto the target.
        if (attackInterpTimer_ >= 0.95f)
        {
            attackInterpTimer_ = 1f;
            transform.rotation = targetRotation;
        }

        if (attackChargeUpTimer_ < attackChargeUpTimerMax_)
        {
            attackChargeUpTimer_ += Time.deltaTime;

            // Rotate back to normal
            float targetInterp = attackChargeUpTimer_;
            if (targetInterp > 1f)
                targetInterp = 1f;

            // During the wind-up this second lerp runs after the homing lerp, pulling the heading
            // back toward oriRot_ more strongly as attackChargeUpTimer_ grows toward 1.
            transform.rotation = Quaternion.Lerp(transform.rotation, oriRot_, targetInterp);
        }
        else
        {
            // Held at zero throughout the launch so the dodge stays disabled.
            arrowIncomingPattern_.dodgeTimer_ = 0;
            enemyTarget_.incomingHitToPlayer_ = true;

            if (!(playerController_.GotHit()))
            {
                sounds_.PlayOnce("MinionLaunch");
                anim_.SetBool("Attack", true);
            }
            else
                anim_.SetBool("AttackWait", false);

            // Hammer arc. It rises with a force made of the charge direction plus upward thrust
            // while speed is under hammerForce_. The first frame that speed reaches hammerForce_
            // switches it to the downward phase for the rest of this attack.
            if (attackPattern_.enabled_)
            {
                Vector3 velocity = dir.normalized * attackChargeSpeed_;

                if (attackPattern_.hammerDownwards_ == false)
                {
                    if (rigidbody.velocity.magnitude < attackPattern_.hammerForce_)
                    {
                        velocity += Vector3.up * (attackPattern_.hammerForce_ * attackPattern_.hammerForceAccFactor_) * Time.deltaTime;
                        rigidbody.AddForce(velocity);
                    }
                    else
                        attackPattern_.hammerDownwards_ = true;
                }
                else
                {
                    // Once it is below the player's head height plus another playerHeight_ and
                    // 0.02, only the vertical part of the force is kept, so it drops straight
                    // down.
                    if (transform.position.y < (attackPosition_.y + playerController_.playerHeight_ + 0.02f))
                    {
                        velocity = new Vector3(0, velocity.y, 0);
                    }

                    if (!(playerController_.GotHit()))
                        anim_.SetBool("AttackDown", true);
                    else
                        anim_.SetBool("Attack", false);

                    anim_.SetBool("AttackWait", false);

                    RaycastHit hit = new RaycastHit();
                    // Probes 1.2 units below. Until the floor is found, downward thrust is added.
                    // On contact it plays the impact sound, deals the area hit once, and ends the
                    // charge.
                    bool hittingFloor = Physics.Raycast(transform.position, Vector3.down, out hit, 1.2f);

                    if (hittingFloor == false)
                        velocity += Vector3.up * (-attackPattern_.hammerForce_ * attackPattern_.hammerForceAccFactor_) * Time.deltaTime;
                    else
                    {
                        sounds_.PlayOnce("MinionDiveHit");

                        if (attackPattern_.hammerDownAOEEnabled_ == true && attackPattern_.hammerDownParticlesCreated_ == false)
                        {
                            attackPattern_.hammerDownParticlesCreated_ = true;

                            if (attackPattern_.prefabHammerGroundImpact_ != null)
                                Instantiate(attackPattern_.prefabHammerGroundImpact_, transform.position, Quaternion.Euler(0f, 0f, 0f));

                            // The area radius is measured to the player's feet position, not the
                            // head point.
                            float playerDist = (playerTrans_.position - transform.position).magnitude;
                            if (playerDist < attackPattern_.hammerDownAOE_)
                                HitPlayer();
                        }

                        fsm_.ChangeState((int)Enemy2States.ES_AttackReturn);
                    }

                    // Runs even on the frame that switched to AttackReturn.
                    rigidbody.AddForce(velocity);
                }
            }
            else
            { 
                // The straight dash moves along the current facing and ends within 0.5 units of
                // the target measured above.
                rigidbody.velocity = transform.forward * attackChargeSpeed_;

                if (dist < closeToPointCheckDist_)
                    fsm_.ChangeState((int)Enemy2States.ES_AttackReturn);
            }


            // Counts only launch time. Example: with the defaults, at most 0.7 s of wind-up plus 1
            // s of launch before AttackReturn is forced.
            attackReturnTimer_ += Time.deltaTime;
        
        }

        if (attackReturnTimer_ >= attackReturnTimerMax_)
            fsm_.ChangeState((int)Enemy2States.ES_AttackReturn);
    }

    /// <summary>
    /// Clears the hit flag and every attack Animator bool, whichever state the charge leaves for.
    /// </summary>
    public virtual void AttackChargeExit()
    {
        enemyTarget_.incomingHitToPlayer_ = false;
        anim_.SetBool("AttackWait", false);
        anim_.SetBool("Attack", false);
        anim_.SetBool("AttackDown", false);
    }

    public virtual void AttackReturnStart()
    {
        rigidbody.velocity = Vector3.zero;
        attackInterpTimer_ = 0;
        attackReturnTimer_ = 0;
        attackChargeUpTimer_ = 0f;
    }

    /// <summary>
    /// Uses attackChargeUpTimer_ as the clock for a pause of attackRecoverTimerMax_, during which
    /// it turns back to oriRot_ and the dodge stays off. It then pushes toward oriEngagePos_ and
    /// hands over to Disengage on arrival or after attackReturnTimerMax_.
    /// </summary>
    public virtual void AttackReturnUpdate()
    {
        Vector3 direction = (oriEngagePos_ - transform.position).normalized;

        if (attackChargeUpTimer_ < attackRecoverTimerMax_)
        {
            attackChargeUpTimer_ += Time.deltaTime;
            arrowIncomingPattern_.dodgeTimer_ = 0;

            float targetInterp = attackChargeUpTimer_;
            if (targetInterp > 1f)
                targetInterp = 1f;

            transform.rotation = Quaternion.Lerp(transform.rotation, oriRot_, targetInterp);
        }
        else
        {
            if (rigidbody.velocity.magnitude < attackReturnSpeed_)
                rigidbody.AddForce(direction * (attackReturnSpeed_ * speedAccFactor_) * Time.deltaTime );

            float dist = (oriEngagePos_ - transform.position).magnitude;
            if (dist < closeToPointCheckDist_)
                fsm_.ChangeState((int)Enemy2States.ES_Disengage);

            attackInterpTimer_ += Time.deltaTime * 2f;
            Quaternion targetRotation = Quaternion.LookRotation(direction, transform.up);
            transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation, attackInterpTimer_);

            // Rebuilding the rotation from yaw alone removes any pitch or roll the look rotation
            // introduced.
            Vector3 vec = new Vector3(0, transform.rotation.eulerAngles.y, 0);
            Quaternion rot = transform.rotation;
            rot.eulerAngles = vec;
            transform.rotation = rot;
            if (attackInterpTimer_ >= 1f)
                attackInterpTimer_ = 1f;

            attackReturnTimer_ += Time.deltaTime;
            if (attackReturnTimer_ >= attackReturnTimerMax_)
                fsm_.ChangeState((int)Enemy2States.ES_Disengage);


            // The cooldown only counts during the moving phase, not during the pause.
            if (attackCooldownTimer_ > 0)
                attackCooldownTimer_ -= Time.deltaTime;
            else
                attackCooldownTimer_ = -1f;
        }
    }

    public virtual void AttackReturnExit()
    {
    }

    public virtual void DisengageStart()
    {
        rigidbody.velocity = Vector3.zero;
        attackReturnTimer_ = 0;
        attackInterpTimer_ = 0;
    }

    /// <summary>
    /// Pushes back to oriPatrolPos_ while easing to oriRot_. It resumes patrol on arrival or after
    /// attackReturnTimerMax_, even if the anchor has not been reached by then.
    /// </summary>
    public virtual void DisengageUpdate()
    {
        // With a wander patrol, the anchor height is forced to the spawn height every frame.
        if (patrolWander_ != null)
            oriPatrolPos_.y = oriY_;

        Vector3 direction = (oriPatrolPos_ - transform.position).normalized;
        if (rigidbody.velocity.magnitude < disengageSpeed_)
            rigidbody.AddForce(direction * (disengageSpeed_ * speedAccFactor_) * Time.deltaTime );

        attackInterpTimer_ += Time.deltaTime * 2f;
        transform.rotation = Quaternion.Lerp(transform.rotation, oriRot_, attackInterpTimer_);

        Vector3 vec = new Vector3(0, transform.rotation.eulerAngles.y, 0);
        Quaternion rot = transform.rotation;
        rot.eulerAngles = vec;
        transform.rotation = rot;

        if (attackInterpTimer_ >= 1f)
            attackInterpTimer_ = 1f;

        float dist = (oriPatrolPos_ - transform.position).magnitude;
        if (dist < closeToPointCheckDist_)
            fsm_.ChangeState((int)Enemy2States.ES_Patrol);

        attackReturnTimer_ += Time.deltaTime;
        if (attackReturnTimer_ >= attackReturnTimerMax_)
            fsm_.ChangeState((int)Enemy2States.ES_Patrol);

        if (attackCooldownTimer_ > 0)
            attackCooldownTimer_ -= Time.deltaTime;
        else
            attackCooldownTimer_ = -1f;
    }

    public virtual void DisengageExit()
    {
    }

    /// <summary>
    /// Starting the cooldown here means that after this shot EngageUpdate disengages instead of
    /// attacking again until the cooldown ends.
    /// </summary>
    public virtual void ShootFireballStart()
    {
        sounds_.PlayOnce("MinionAttack");
        attackCooldownTimer_ = attackCooldownMax_;
        rigidbody.velocity = Vector3.zero;

        // Play shooting fireball animation
        anim_.SetBool("ShootFireball", true);
        inMecanimState_ = false;

        // Prefab fix
        Vector3 pos = new Vector3(0f, 0.2f, 0f);
        // The charging effect is spawned 0.2 units above the enemy.
        pos += transform.position;

        if (prefabFireballCharging_ != null)
            Instantiate(prefabFireballCharging_, pos, Quaternion.Euler(0f, 0f, 0f));
    }

    /// <summary>
    /// Turns toward the player. The transition comes from CheckAnimationFinished once the Animator
    /// has entered and then left the anticipation state.
    /// </summary>
    public virtual void ShootFireballUpdate()
    {
        FacePlayer(6f);
        inMecanimState_ = CheckAnimationFinished(inMecanimState_, "Base.ShootFireballAnticipation", (int)Enemy2States.ES_ShootFireballReturn);
    }

    /// <summary>
    /// The fireball is spawned on exit, so any transition out of this state fires it, including a
    /// flinch or a dodge.
    /// </summary>
    public virtual void ShootFireballExit()
    {
        if (prefabFireball_ == null)
            return;

        // Shoot fireball
        Transform fireball = Instantiate(prefabFireball_, transform.position, Quaternion.Euler(0f, 0f, 0f)) as Transform;
        GameObject fireballObj = fireball.gameObject;
        Projectile_Enemy projectileEnemy = fireballObj.GetComponent("Projectile_Enemy") as Projectile_Enemy;
        projectileEnemy.enemyTrans_ = transform;
        projectileEnemy.knockDown_ = fireballKnockDown_;


        // Look at player
        Quaternion toRotation = new Quaternion();
        Vector3 target = new Vector3(playerTrans_.position.x, playerTrans_.position.y + playerController_.playerHeight_, playerTrans_.position.z);
        // Instantiate gave the fireball an identity rotation, so the product is just the aim at
        // the player's head point.
        toRotation = Quaternion.LookRotation(target - fireball.position);
        fireball.rotation = toRotation * fireball.rotation;

        fireballObj.rigidbody.AddForce(fireball.forward * 250.0f);

        // Ignore own collider
        if (collider.enabled == true)
        {
            // Both argument orders are passed so the fireball never collides with the enemy that
            // fired it.
            Physics.IgnoreCollision(fireballObj.collider, collider, true);
            Physics.IgnoreCollision(collider, fireballObj.collider, true);
        }

        // Stop shooting animation
        anim_.SetBool("ShootFireball", false);
    }

    public virtual void ShootFireballReturnStart()
    {
        inMecanimState_ = false;
    }

    /// <summary>
    /// After the recover animation plays out, the enemy goes straight back to Patrol without a
    /// Disengage.
    /// </summary>
    public virtual void ShootFireballReturnUpdate()
    {
        // Wait for the recover animation to finish
        inMecanimState_ = CheckAnimationFinished(inMecanimState_, "Base.ShootFireballRecover", (int)Enemy2States.ES_Patrol);
    }

    public virtual void ShootFireballReturnExit()
    {
    }

    /// <summary>
    /// Uses dodge drag until DodgeExit restores the original value.
    /// </summary>
    public virtual void DodgeStart()
    {
        rigidbody.drag = arrowIncomingPattern_.dodgeDrag_;

        sounds_.PlayOnce("MinionDodge");
    }

    /// <summary>
    /// Holds still for dodgeEndZeroTimerMax_, applies the sideways velocity change once, and moves
    /// to DodgeRecover after dodgeEndTimerMax_.
    /// </summary>
    public virtual void DodgeUpdate()
    {
        if (arrowIncomingPattern_.dodgeEndTimer_ < arrowIncomingPattern_.dodgeEndTimerMax_)
        {
            arrowIncomingPattern_.dodgeEndTimer_ += Time.deltaTime;

            if (arrowIncomingPattern_.dodgeEndTimer_ < arrowIncomingPattern_.dodgeEndZeroTimerMax_)
                rigidbody.velocity = Vector3.zero;
            else
            {
                if (arrowIncomingPattern_.dodgeForceApplied_ == false)
                {
                    arrowIncomingPattern_.dodgeForceApplied_ = true;
                    rigidbody.AddForce(arrowIncomingPattern_.dodgeVec_, ForceMode.VelocityChange);
                }
            }
        }
        else
        {
            // Pushes the timer past its maximum so the first branch stays off until DodgeArrow
            // resets it.
            arrowIncomingPattern_.dodgeEndTimer_ = (arrowIncomingPattern_.dodgeEndTimerMax_ + 1f);
            fsm_.ChangeState((int)Enemy2States.ES_DodgeRecover);
        }
    }

    public virtual void DodgeExit()
    {
        rigidbody.drag = originalDrag_;
    }

    public virtual void DodgeRecoverStart()
    {
        rigidbody.velocity = Vector3.zero;
    }

    /// <summary>
    /// Waits for dodgeRecoverTimer_ (set in DodgeArrow). It then returns to patrol through
    /// DodgeReturn, or goes straight back to engaging.
    /// </summary>
    public virtual void DodgeRecoverUpdate()
    {
        if (arrowIncomingPattern_.dodgeRecoverTimer_ > 0)
            arrowIncomingPattern_.dodgeRecoverTimer_ -= Time.deltaTime;
        else
        {
            arrowIncomingPattern_.dodgeRecoverTimer_ = -1f;
            if (prevWasPatrol_ == true)
                fsm_.ChangeState((int)Enemy2States.ES_DodgeReturn);
            else
                fsm_.ChangeState((int)Enemy2States.ES_Engage);
        }


        if (attackCooldownTimer_ > 0)
            attackCooldownTimer_ -= Time.deltaTime;
        else
            attackCooldownTimer_ = -1f;
    }

    public virtual void DodgeRecoverExit()
    {
    }

    public virtual void DodgeReturnStart()
    {
        rigidbody.velocity = Vector3.zero;
        attackReturnTimer_ = 0;
    }

    /// <summary>
    /// Pushes toward the anchor matching prevWasPatrol_ with force capped at disengageSpeed_. It
    /// falls back to Patrol after attackReturnTimerMax_ even before arrival.
    /// </summary>
    public virtual void DodgeReturnUpdate()
    {
        Vector3 direction = new Vector3();

        if (prevWasPatrol_ == true)
        {
            direction = (oriPatrolPos_ - transform.position).normalized;

            float dist = (oriPatrolPos_ - transform.position).magnitude;
            if (dist < closeToPointCheckDist_)
                fsm_.ChangeState((int)Enemy2States.ES_Patrol);
            else
            {
                if (rigidbody.velocity.magnitude < disengageSpeed_)
                    rigidbody.AddForce(direction * (disengageSpeed_ * speedAccFactor_) * Time.deltaTime );
            }
        }
        else
        {
            direction = (oriEngagePos_ - transform.position).normalized;

            float dist = (oriEngagePos_ - transform.position).magnitude;
            if (dist < closeToPointCheckDist_)
                fsm_.ChangeState((int)Enemy2States.ES_Engage);
            else
            {
                if (rigidbody.velocity.magnitude < disengageSpeed_)
                    rigidbody.AddForce(direction * (disengageSpeed_ * speedAccFactor_) * Time.deltaTime );
            }
        }

        if (attackCooldownTimer_ > 0)
            attackCooldownTimer_ -= Time.deltaTime;
        else
            attackCooldownTimer_ = -1f;

        attackReturnTimer_ += Time.deltaTime;
        if (attackReturnTimer_ >= attackReturnTimerMax_)
            fsm_.ChangeState((int)Enemy2States.ES_Patrol);
    }

    public virtual void DodgeReturnExit()
    {
    }

    /// <summary>
    /// Flinch drag slows the push. The sound depends on whether the hit was fatal.
    /// </summary>
    public virtual void FlinchStart()
    {
        rigidbody.drag = flinchDrag_;

        if (enemyTarget_.hp_ > 0)
            sounds_.PlayOnce("MinionOnHit");
        else if (enemyTarget_.hp_ <= 0)
            sounds_.PlayOnce("MinionDie");
    }

    /// <summary>
    /// Example with the defaults: frozen for the first 0.04 s, a single velocity change of
    /// flinchForce_ along flinchVec_, then at 0.6 s either FlinchReturn or death.
    /// </summary>
    public virtual void FlinchUpdate()
    {
        if (flinchTimer_ < flinchTimerMax_)
        {
            flinchTimer_ += Time.deltaTime;

            if (flinchTimer_ < flinchZeroTimerMax_)
                rigidbody.velocity = Vector3.zero;
            else
            {
                if (flinchForceApplied_ == false)
                {
                    flinchForceApplied_ = true;
                    rigidbody.AddForce(flinchVec_ * flinchForce_, ForceMode.VelocityChange);
                }
            }
        }
        else
        {
            // Pushes the timer past its maximum so the first branch stays off until Flinch resets
            // it.
            flinchTimer_ = (flinchTimerMax_ + 1f);

            if (enemyTarget_.hp_ > 0)
                fsm_.ChangeState((int)Enemy2States.ES_FlinchReturn);
            else
                Die();
        }
    }

    public virtual void FlinchExit()
    {
        rigidbody.drag = originalDrag_;
    }

    public virtual void FlinchReturnStart()
    {
        rigidbody.velocity = Vector3.zero;
        attackReturnTimer_ = 0;
    }

    /// <summary>
    /// Same return logic as DodgeReturnUpdate: go back to the patrol anchor or the engage anchor,
    /// with an attackReturnTimerMax_ fallback to Patrol.
    /// </summary>
    public virtual void FlinchReturnUpdate()
    {
        Vector3 direction = new Vector3();

        if (prevWasPatrol_ == true)
        {
            direction = (oriPatrolPos_ - transform.position).normalized;

            float dist = (oriPatrolPos_ - transform.position).magnitude;
            if (dist < closeToPointCheckDist_)
                fsm_.ChangeState((int)Enemy2States.ES_Patrol);
            else
            {
                if (rigidbody.velocity.magnitude < disengageSpeed_)
                    rigidbody.AddForce(direction * (disengageSpeed_ * speedAccFactor_) * Time.deltaTime );
            }
        }
        else
        {
            direction = (oriEngagePos_ - transform.position).normalized;

            float dist = (oriEngagePos_ - transform.position).magnitude;
            if (dist < closeToPointCheckDist_)
                fsm_.ChangeState((int)Enemy2States.ES_Engage);
            else
            {
                if (rigidbody.velocity.magnitude < disengageSpeed_)
                    rigidbody.AddForce(direction * (disengageSpeed_ * speedAccFactor_) * Time.deltaTime );
            }
        }

        if (attackCooldownTimer_ > 0)
            attackCooldownTimer_ -= Time.deltaTime;
        else
            attackCooldownTimer_ = -1f;

        attackReturnTimer_ += Time.deltaTime;
        if (attackReturnTimer_ >= attackReturnTimerMax_)
            fsm_.ChangeState((int)Enemy2States.ES_Patrol);
    }

    public virtual void FlinchReturnExit()
    {
    }

    /// <summary>
    /// Takes the enemy out of play: no more contact damage, one fewer in its spawn zone, removed
    /// from the player's enemy list, the weak spot hidden. Gravity is turned on so the body falls.
    /// </summary>
    public virtual void DieStart()
    {
        rigidbody.velocity = Vector3.zero;
        dieTimer_ = 0f;
        enemyTarget_.ableToAttack_ = false;
        sounds_.Stop("MinionLoop");
        sounds_.PlayOnce("MinionDisappear");

        if (enemyTarget_.enemySpawnZone_ != null)
            enemyTarget_.enemySpawnZone_.enemiesAlive_ -= 1;
        playerController_.enemyList_.Remove(enemyTarget_);

        rigidbody.useGravity = true;
        if (weakSpot_ != null)
            weakSpot_.active = false;

        anim_.SetBool("Die", true);
    }

    /// <summary>
    /// The object is destroyed once dieTimerMax_ has passed.
    /// </summary>
    public virtual void DieUpdate()
    {
        dieTimer_ += Time.deltaTime;
        if (dieTimer_ > dieTimerMax_)
            Destroy(gameObject);
    }

    public virtual void DieExit()
    {
    }

    /// <summary>
    /// Called on contact or from the hammer's area check. A charge that has not yet started its
    /// downward phase is sent to AttackReturn. The impact effect is spawned once per attack, and
    /// damage with knockback away from the enemy applies only if the player is not already being
    /// hit.
    /// </summary>
    void HitPlayer()
    {
        if (fsm_.curr_ == (int)Enemy2States.ES_AttackCharge && attackPattern_.hammerDownwards_ == false)
            fsm_.ChangeState((int)Enemy2States.ES_AttackReturn);

        if (attackPattern_.hammerDownParticlesCreated_ == false && attackPattern_.hammerDownAOEEnabled_ == true)
        {
            attackPattern_.hammerDownParticlesCreated_ = true;

            if (attackPattern_.prefabHammerGroundImpact_ != null)
            {
                Instantiate(attackPattern_.prefabHammerGroundImpact_, transform.position, Quaternion.Euler(0f, 0f, 0f));
            }
        }

        if (!(playerController_.GotHit()))
            playerController_.GotHit(knockDown_,
                                    (playerTrans_.position - transform.position).normalized,
                                    knockbackForce_);
    }

    /// <summary>
    /// A B-spline patrol takes precedence. The wander patrol is switched only when no spline
    /// component exists.
    /// </summary>
    void ActivatePatrol(bool active)
    {
        if (patrolBSpline_ != null)
            patrolBSpline_.active_ = active;
        else
            if (patrolWander_ != null)
                patrolWander_.Activate(active);
    }

    /// <summary>
    /// Remembers where to come back to, then picks a random side perpendicular to the arrow's
    /// direction. It stops colliding with that arrow, tells the arrow to lose its target, and
    /// clears the report so the same arrow is not dodged twice.
    /// </summary>
    public virtual void DodgeArrow()
    {
        if (fsm_.curr_ == (int)Enemy2States.ES_Patrol)
        {
            ActivatePatrol(false);
            prevWasPatrol_ = true;

            oriPatrolPos_ = transform.position;
            if (patrolWander_ != null)
                oriPatrolPos_.y = oriY_;
        }
        else
            prevWasPatrol_ = false;
        arrowIncomingPattern_.dodgeRecoverTimer_ = arrowIncomingPattern_.dodgeRecoverTimerMax_;
        arrowIncomingPattern_.dodgeTimer_ = 0f;
        arrowIncomingPattern_.dodgeEndTimer_ = 0f;

        // LookAt is only used to get the perpendicular vector. The original rotation is restored
        // right after.
        Quaternion originalRotation = transform.rotation;
        transform.LookAt(enemyTarget_.arrowIncomingTrans_);
        int rand = Random.Range(0, 2);
        if (rand == 0)
            arrowIncomingPattern_.dodgeVec_ = transform.right;
        else
            arrowIncomingPattern_.dodgeVec_ = -transform.right;
        arrowIncomingPattern_.dodgeVec_ = arrowIncomingPattern_.dodgeVec_ * arrowIncomingPattern_.dodgeForce_;
        transform.rotation = originalRotation;

        Physics.IgnoreCollision(collider, enemyTarget_.arrowIncomingTrans_.collider, true);

        rigidbody.velocity = Vector3.zero;
        arrowIncomingPattern_.dodgeForceApplied_ = false;

        Arrow arrow = enemyTarget_.arrowIncomingTrans_.GetComponent("Arrow") as Arrow;
        arrow.loseTarget_ = true;

        enemyTarget_.arrowIncomingTrans_ = null;

        fsm_.ChangeState((int)Enemy2States.ES_Dodge);
    }

    /// <summary>
    /// Records the anchor for the return trip. When not patrolling, the anchor is raised to at
    /// least the spawn height so the return does not aim below it.
    /// </summary>
    public virtual void Flinch()
    {
        if (fsm_.curr_ == (int)Enemy2States.ES_Patrol)
        {
            ActivatePatrol(false);
            prevWasPatrol_ = true;

            oriPatrolPos_ = transform.position;
            if (patrolWander_ != null)
                oriPatrolPos_.y = oriY_;
        }
        else
        {
            prevWasPatrol_ = false;

            oriEngagePos_ = transform.position;

            if (oriEngagePos_.y < oriY_)
                oriEngagePos_.y = oriY_;
        }

        flinchTimer_ = 0f;
        enemyTarget_.flinching_ = false;

        // Pushed directly away from the player's arrow spawner, not along the arrow's path.
        flinchVec_ = (transform.position - playerController_.arrowSpawnerTrans_.position).normalized;

        rigidbody.velocity = Vector3.zero;
        flinchForceApplied_ = false;

        fsm_.ChangeState((int)Enemy2States.ES_Flinch);
    }

    /// <summary>
    /// Returns whether Animator layer 0 is in the named state. The caller stores the result and
    /// passes it back in next frame. Trace: entering the state returns true, and on the first frame
    /// after leaving it, the true input triggers ChangeState(nextState). If the state was never
    /// entered, nothing fires.
    /// </summary>
    public virtual bool CheckAnimationFinished(bool inMecanimState, string stateToCheck, int nextState)
    {
        if (anim_.GetCurrentAnimatorStateInfo(0).IsName(stateToCheck))
        {
            return true;
        }
        else
        {
            if (inMecanimState)
            {
                fsm_.ChangeState(nextState);
            }

            return false;
        }
    }

    /// <summary>
    /// Builds a look rotation at the player's position, zeroes its x and z quaternion components to
    /// keep it to yaw, and slerps toward it at speed times deltaTime.
    /// </summary>
    public virtual void FacePlayer(float speed)
    {
        Quaternion rot = Quaternion.LookRotation(playerTrans_.position - transform.position);
        rot.x = 0f;
        rot.z = 0f;
        transform.rotation = Quaternion.Slerp(transform.rotation, rot, Time.deltaTime * speed);
    }

	/// <summary>
	/// Pushes each state's Start, Update and Exit handlers in groups of three, so the group order
	/// must match the Enemy2States numbering; inserting or reordering a group shifts every later
	/// state onto the wrong handlers. Initialises the machine in patrol.
	/// </summary>
	public virtual void Main ()
	{
        fsm_.stateList.Push(new System.Action(PatrolStart));
        fsm_.stateList.Push(new System.Action(PatrolUpdate));
        fsm_.stateList.Push(new System.Action(PatrolExit));

        fsm_.stateList.Push(new System.Action(EngageStart));
        fsm_.stateList.Push(new System.Action(EngageUpdate));
        fsm_.stateList.Push(new System.Action(EngageExit));

        fsm_.stateList.Push(new System.Action(AttackChargeStart));
        fsm_.stateList.Push(new System.Action(AttackChargeUpdate));
        fsm_.stateList.Push(new System.Action(AttackChargeExit));

        fsm_.stateList.Push(new System.Action(AttackReturnStart));
        fsm_.stateList.Push(new System.Action(AttackReturnUpdate));
        fsm_.stateList.Push(new System.Action(AttackReturnExit));

        fsm_.stateList.Push(new System.Action(ShootFireballStart));
        fsm_.stateList.Push(new System.Action(ShootFireballUpdate));
        fsm_.stateList.Push(new System.Action(ShootFireballExit));

        fsm_.stateList.Push(new System.Action(ShootFireballReturnStart)); // Will stay until animation is finished
        fsm_.stateList.Push(new System.Action(ShootFireballReturnUpdate));
        fsm_.stateList.Push(new System.Action(ShootFireballReturnExit));

        fsm_.stateList.Push(new System.Action(DisengageStart));
        fsm_.stateList.Push(new System.Action(DisengageUpdate));
        fsm_.stateList.Push(new System.Action(DisengageExit));

        fsm_.stateList.Push(new System.Action(DodgeStart));
        fsm_.stateList.Push(new System.Action(DodgeUpdate));
        fsm_.stateList.Push(new System.Action(DodgeExit));

        fsm_.stateList.Push(new System.Action(DodgeRecoverStart));
        fsm_.stateList.Push(new System.Action(DodgeRecoverUpdate));
        fsm_.stateList.Push(new System.Action(DodgeRecoverExit));

        fsm_.stateList.Push(new System.Action(DodgeReturnStart));
        fsm_.stateList.Push(new System.Action(DodgeReturnUpdate));
        fsm_.stateList.Push(new System.Action(DodgeReturnExit));

        fsm_.stateList.Push(new System.Action(FlinchStart));
        fsm_.stateList.Push(new System.Action(FlinchUpdate));
        fsm_.stateList.Push(new System.Action(FlinchExit));

        fsm_.stateList.Push(new System.Action(FlinchReturnStart));
        fsm_.stateList.Push(new System.Action(FlinchReturnUpdate));
        fsm_.stateList.Push(new System.Action(FlinchReturnExit));

        fsm_.stateList.Push(new System.Action(DieStart));
        fsm_.stateList.Push(new System.Action(DieUpdate));
        fsm_.stateList.Push(new System.Action(DieExit));

        fsm_.OnInit((int)Enemy2States.ES_Patrol);
	}
}
