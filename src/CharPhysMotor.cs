/*
 * Moves a character controller from camera-relative stick input, adds a decaying upward jump
 * speed, and drives the animator, looped footstep sounds and dust particles. Each Update reshapes
 * input in InputControl_ and builds moveVec_, facing, the jump and effects in ConvertInputToMove_.
 * It then re-runs the ground ray in NewGroundCheck_, so facing and jumping see grounded_ from the
 * previous frame. FixedUpdate applies the stored moveVec_ through CharacterController.Move.
 * grounded_ and velocityY_ are shared by the jump code, the ground check and SetGrounded_, which
 * also plays landing effects.
 */
using System;
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
[Serializable]
public class CharPhysMotor : MonoBehaviour
{
    public float maxSpeedOri_;
    [NonSerialized]
    public float maxSpeed_;
    /// <summary>
    /// Only a threshold here: running sounds and dust need maxSpeed_ above it.
    /// </summary>
    public float maxSpeedAiming_;
    public float maxSpeedWhenRunDisabled_;
    public float maxAnimationSpeedWhenRunDisabled_;
    public float groundAccel_;
    public float airAccel_;
    public int maxRotationSpeed_;
    public float jumpHeight_;
    /// <summary>
    /// Upward speed lost per second while rising, doubled while the body is still climbing below
    /// downwardsVelocityY_.
    /// </summary>
    public float jumpDecel_;
    [NonSerialized]
    public bool grounded_;
    [NonSerialized]
    public bool canJump_;
    [NonSerialized]
    public float groundCheckJumpDelay_;
    [NonSerialized]
    public float groundCheckJumpCurr_;
    [NonSerialized]
    public float groundRayLength;
    public SoundTags soundTags_;
    public ParticlePrefabs particlePrefabs_;
    public CharRotationMode rotationMode_;
    public bool playerControlActive_;
    public bool slopeSlidingEnabled_;
    public float slopeAngleLimit_;
    public float slopeAntiBumpFactor_;
    [NonSerialized]
    public bool slopeOver_;
    [NonSerialized]
    public float velocityY_;
    private float previousPositionY_;
    private float downwardsVelocityY_;
    private float inputVecLength_;
    [NonSerialized]
    public Vector3 inputVec_;
    private Animator anim_;
    private MovingPlatform movingPlatform_;
    private Camera camReference_;
    private SFXManager sounds_;
    private CharacterController controller_;
    private Vector3 moveVec_;
    public bool disableJump_;
    public bool disableRun_;

    public CharPhysMotor()
    {
        this.maxSpeedOri_ = 6f;
        this.maxSpeed_ = this.maxSpeedOri_;
        this.maxSpeedAiming_ = 3.5f;
        this.maxSpeedWhenRunDisabled_ = 2.8f;
        this.maxAnimationSpeedWhenRunDisabled_ = 0.4f;
        this.groundAccel_ = 2f;
        this.airAccel_ = 0.5f;
        this.maxRotationSpeed_ = 2000;
        this.jumpHeight_ = 2f;
        this.jumpDecel_ = 8f;
        this.canJump_ = true;
        this.groundCheckJumpDelay_ = 2f;
        this.groundRayLength = 1.5f;
        this.soundTags_ = new SoundTags();
        this.particlePrefabs_ = new ParticlePrefabs();
        this.rotationMode_ = CharRotationMode.moveDirection;
        this.playerControlActive_ = true;
        this.slopeSlidingEnabled_ = true;
        this.slopeAngleLimit_ = 30f;
        this.slopeAntiBumpFactor_ = 1f;
        this.downwardsVelocityY_ = 6f;
        this.movingPlatform_ = new MovingPlatform();
        this.moveVec_ = Vector3.zero;
    }

    public virtual bool GetIsGrounded()
    {
        return grounded_;
    }

    public virtual bool PlayerControlActive()
    {
        return playerControlActive_;
    }

    public virtual void PlayerControlActive(bool val)
    {
        playerControlActive_ = val;
    }

    public virtual void Start()
    {
        this.GetComponent<Rigidbody>().freezeRotation = true;
        this.anim_ = this.GetComponent("Animator") as Animator;
        this.camReference_ = Camera.main;
        var components = this.GetComponentsInChildren(typeof(Transform));
        int i = 0;
        var count = components.Length;
        // Takes the first child Transform named SFXManager; when none exists sounds_ stays null
        // and every sound call below is skipped.
        while ((i < count))
        {
            if ((components[i] as Transform).name == "SFXManager")
            {
                this.sounds_ = (components[i] as Transform).GetComponent("SFXManager") as SFXManager;
                break;
            }
            i += 1;
        }
        this.controller_ = (CharacterController)this.GetComponent(typeof(CharacterController));
        // Needs at least two colliders on this object, the CharacterController counting as one;
        // the first two are kept from colliding with each other.
        var colliders = this.GetComponents<Collider>();
        Physics.IgnoreCollision(colliders[0], colliders[1], true);
        Physics.IgnoreCollision(colliders[1], colliders[0], true);
    }

    public virtual void Update()
    {
        if (!(playerControlActive_))
        {
            if ((this.sounds_))
            {
                this.sounds_.Stop(this.soundTags_.runSound_);
                this.sounds_.Stop(this.soundTags_.walkSound_);
            }
        }
        else
        {
            this.InputControl_();
            this.ConvertInputToMove_();
            this.NewGroundCheck_();
            // Set after the move is built, so the lower cap takes effect from the next frame.
            if ((this.disableRun_))
            {
                this.maxSpeed_ = this.maxSpeedWhenRunDisabled_;
            }
        }
    }

    public virtual void FixedUpdate()
    {
        if (!(playerControlActive_))
        {
            moveVec_ = Vector3.zero;
        }
        else
        {
            // Inside FixedUpdate Time.deltaTime is the fixed step, so moveVec_ acts as units per
            // second of simulation.
            controller_.Move(moveVec_ * Time.deltaTime);
        }
    }

    private void InputControl_()
    {
        // During the landing animation input is ignored and inputVec_ keeps its last value.
        if (this.anim_.GetCurrentAnimatorStateInfo(0).IsName("Base.EpicLanding"))
        {
            return;
        }
        this.inputVec_ = new Vector3(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"), 0);
        this.inputVecLength_ = 0;
        // Caps stick length at 1 but keeps smaller tilts: (1,1) of length 1.41 becomes
        // (0.71,0.71), while (0.3,0.4) of length 0.5 stays as it is.
        if ((this.inputVec_ != Vector3.zero))
        {
            this.inputVecLength_ = this.inputVec_.magnitude;
            this.inputVec_ /= this.inputVecLength_;
            this.inputVecLength_ = Mathf.Min(1, this.inputVecLength_);
            this.inputVec_ *= this.inputVecLength_;
        }
        // Turns stick axes into camera right and up, then tilts that plane so the camera's
        // backward axis lands on the character's up; for a level camera, stick up then points away
        // from the camera along the ground.
        this.inputVec_ = this.camReference_.transform.rotation * this.inputVec_;
        var deviation = Quaternion.FromToRotation(-this.camReference_.transform.forward, this.transform.up);
        this.inputVec_ = deviation * this.inputVec_;
    }

    public virtual void ConvertInputToMove_()
    {
        this.moveVec_ = inputVec_ * this.maxSpeed_;
        var accel = this.groundAccel_;
        if (!(this.grounded_))
        {
            accel = this.airAccel_;
        }
        if (((this.rotationMode_ == CharRotationMode.moveDirection) && !(this.inputVec_.sqrMagnitude <= 0.01f)))
        {
            // Turn limit in degrees: 2000 × 2 / 2 gives 2000 degrees per second on the ground and
            // 2000 × 0.5 / 2 gives 500 in the air, about 33 and 8 degrees per frame at 60 frames
            // per second.
            var newForward = ConstantSlerp_(this.transform.forward, this.inputVec_, this.maxRotationSpeed_ * Time.deltaTime * accel / 2);
            newForward = ProjectOntoPlane_(newForward, this.transform.up);
            this.transform.rotation = Quaternion.LookRotation(newForward, this.transform.up);
        }
        if ((this.rotationMode_ == CharRotationMode.cameraDirection))
        {
            var orientation = this.transform.position - this.camReference_.transform.position;
            orientation = this.ProjectOntoPlane_(orientation, this.transform.up);
            this.transform.rotation = Quaternion.LookRotation(orientation, this.transform.up);
        }
        var hitUp = new RaycastHit();
        var pos = new Vector3(this.transform.position.x, this.transform.position.y + 1.75f, this.transform.position.z);
        // A jump needs a press this frame, both jump flags allowing it, ground underfoot, and
        // layer 0 not already in a jump, landing or dodge state.
        if ((Input.GetButtonDown("Jump") && (this.canJump_ && (!(this.disableJump_) && (this.grounded_ == true)))))
        {
            if ((!(this.anim_.GetCurrentAnimatorStateInfo(0).IsName("Base.JumpEnd")) && (!(this.anim_.GetCurrentAnimatorStateInfo(0).IsName("Base.EpicLanding")) && (!(this.anim_.GetCurrentAnimatorStateInfo(0).IsName("Base.JumpStart")) && (!(this.anim_.GetCurrentAnimatorStateInfo(0).IsName("Base.JumpHover")) && (!(this.anim_.GetCurrentAnimatorStateInfo(0).IsName("Base.DodgeRoll"))))))))
            {
                // Jump particles are tied to the sound, so they appear only when sounds_ exists
                // and the jump sound is not already playing.
                if ((this.sounds_ && !(this.sounds_.IsPlaying(this.soundTags_.jumpSound_))))
                {
                    this.sounds_.PlayOnce(this.soundTags_.jumpSound_);
                    this.CreateParticles(this.particlePrefabs_.prefabJumpParticles_);
                }
                // Anything within 1.75 units above the head that is not tagged Player cuts jump
                // speed to 85 percent.
                if ((Physics.Raycast(pos, Vector3.up, out hitUp, 1.75f) && !(hitUp.collider.CompareTag("Player"))))
                {
                    this.velocityY_ = (this.CalculateJumpVerticalSpeed_() * 0.85f);
                }
                else
                {
                    this.velocityY_ = this.CalculateJumpVerticalSpeed_();
                }
                this.previousPositionY_ = this.transform.position.y;
                // NewGroundCheck_ runs later in this same Update but ignores its ray while
                // velocityY_ is above 5, so the jump is not cancelled at once: with defaults, 6.26
                // minus one frame's decay is still above 5.
                SetGrounded_(false);
                StartCoroutine(DelayGroundCheck_());
                this.anim_.SetBool("MovingToGround", false);
            }
        }
        // While airborne and not rising fast, a ray 2.8 units down that hits anything not tagged
        // IgnoreCamClipping tells the animator the ground is near.
        if ((!(grounded_) && !(this.velocityY_ >= this.downwardsVelocityY_)))
        {
            var hitDown = new RaycastHit();
            if ((Physics.Raycast(this.transform.position, Vector3.down, out hitDown, 2.8f) && !(hitDown.collider.CompareTag("IgnoreCamClipping"))))
            {
                anim_.SetBool("MovingToGround", true);
            }
        }
        // velocityY_ only decays, and a value at or below zero is reset to 0; this code adds no
        // downward speed.
        if (!(this.velocityY_ <= 0))
        {
            this.velocityY_ -= Time.deltaTime * jumpDecel_;
        }
        else
        {
            this.velocityY_ = 0;
        }
        // Second decay step while below 6 and still climbing. Example: a 6.26 jump spends about
        // 0.03 s above 6 at 8 per second, then loses 16 per second, reaching 0 about 0.4 s after
        // take-off if it keeps climbing.
        if (((!(this.velocityY_ >= this.downwardsVelocityY_) && !(this.velocityY_ <= 0)) && !(this.transform.position.y <= this.previousPositionY_)))
        {
            this.velocityY_ -= Time.deltaTime * jumpDecel_;
        }
        this.moveVec_.y = this.moveVec_.y + this.velocityY_;
        this.previousPositionY_ = this.transform.position.y;
        if ((this.anim_))
        {
            var velAnimX = Input.GetAxis("Horizontal");
            var velAnimZ = Input.GetAxis("Vertical");
            var speedAnim = this.inputVecLength_;
            if ((this.disableRun_))
            {
                // Scales every animator value by maxAnimationSpeedWhenRunDisabled_: 1 / 0.4 = 2.5,
                // so full stick reports 0.4, under the 0.5 running threshold below.
                var divider = 1f / maxAnimationSpeedWhenRunDisabled_;
                velAnimX /= divider;
                velAnimZ /= divider;
                speedAnim /= divider;
            }
            this.anim_.SetFloat("Speed", speedAnim);
            this.anim_.SetFloat("SpeedX", velAnimX);
            this.anim_.SetFloat("SpeedY", velAnimZ);
        }
        if (!(particlePrefabs_.runTimer_ <= 0))
        {
            particlePrefabs_.runTimer_ -= Time.deltaTime;
        }
        if ((grounded_ && playerControlActive_))
        {
            // Running needs an animator value above 0.5 and a speed cap above maxSpeedAiming_;
            // with disableRun_ the cap of 2.8 fails that test, so only walk sounds play.
            if (((((this.anim_.GetFloat("Speed") > 0.5f) || (Mathf.Abs(this.anim_.GetFloat("SpeedX")) > 0.5f)) || (Mathf.Abs(this.anim_.GetFloat("SpeedY")) > 0.5f)) && (!(this.maxSpeed_ <= this.maxSpeedAiming_))))
            {
                if ((this.sounds_))
                {
                    this.sounds_.Stop(this.soundTags_.walkSound_);
                }
                if ((this.sounds_ && !(this.sounds_.IsPlaying(this.soundTags_.runSound_))))
                {
                    this.sounds_.PlayLoop(this.soundTags_.runSound_);
                }
                // At most one dust puff every runParticleInterval_ seconds; the initial runTimer_
                // of -1 lets the first running frame emit at once.
                if (!(particlePrefabs_.runTimer_ > 0))
                {
                    this.CreateParticles(this.particlePrefabs_.prefabRunParticles_);
                    particlePrefabs_.runTimer_ = particlePrefabs_.runParticleInterval_;
                }
            }
            else if (((this.anim_.GetFloat("Speed") > 0.1f) || (Mathf.Abs(this.anim_.GetFloat("SpeedX")) > 0.1f)) || (Mathf.Abs(this.anim_.GetFloat("SpeedY")) > 0.1f))
            {
                if ((this.sounds_))
                {
                    this.sounds_.Stop(this.soundTags_.runSound_);
                }
                if ((this.sounds_ && !(this.sounds_.IsPlaying(this.soundTags_.walkSound_))))
                {
                    this.sounds_.PlayLoop(this.soundTags_.walkSound_);
                }
            }
            else
            {
                if ((this.sounds_))
                {
                    this.sounds_.Stop(this.soundTags_.runSound_);
                    this.sounds_.Stop(this.soundTags_.walkSound_);
                }
            }
        }
        else if ((this.sounds_))
        {
            this.sounds_.Stop(this.soundTags_.runSound_);
            this.sounds_.Stop(this.soundTags_.walkSound_);
        }
    }

    public virtual Vector3 ProjectOntoPlane_(Vector3 v, Vector3 normal)
    {
        // Removes the part of v along normal: (1,1,0) with an up normal gives (1,0,0).
        return (v - Vector3.Project(v, normal));
    }

    public virtual Vector3 ConstantSlerp_(Vector3 from, Vector3 to, float angle)
    {
        // Fraction of the way to slerp so the turn is at most angle degrees: at 90 degrees apart
        // with a 33 degree limit it moves 0.37 of the way; a remaining angle at or below the limit
        // gives 1.
        float fraction = Mathf.Min(1, (angle / Vector3.Angle(from, to)));
        return Vector3.Slerp(from, to, fraction);
    }

    private float CalculateJumpVerticalSpeed_()
    {
        // Launch speed that reaches jumpHeight_ under gravity: with height 2 and g about 9.81 this
        // is about 6.26 units per second.
        return Mathf.Sqrt(((2 * jumpHeight_) * Physics.gravity.magnitude));
    }

    public virtual bool NewGroundCheck_()
    {
        var hit = new RaycastHit();
        var rayOrigin = transform.position + Vector3.up;
        var hitGround = Physics.Raycast(rayOrigin, Vector3.down, out hit, groundRayLength);
        // The ray starts one unit above the pivot, so it finds ground down to half a unit below
        // the feet; above 5 upward speed the character counts as airborne whatever it hits.
        if ((velocityY_ > 5f))
        {
            hitGround = false;
        }
        SetGrounded_(hitGround);
        return hitGround;
    }

    public virtual IEnumerator DelayGroundCheck_()
    {
        this.groundCheckJumpCurr_ = this.groundCheckJumpDelay_;
        while ((this.groundCheckJumpCurr_ > 0))
        {
            this.groundCheckJumpCurr_ -= Time.deltaTime;
            yield return null;
        }
        this.groundCheckJumpCurr_ = 0;
    }

    public virtual void SetGrounded_(bool grounded)
    {
        // The landing sound plays only on the change from airborne to grounded, and landing dust
        // is skipped while the Knockback animator flag is set.
        if ((((!(this.grounded_) && grounded == true) && this.sounds_) && !(this.sounds_.IsPlaying(this.soundTags_.landSound_))))
        {
            this.sounds_.PlayOnce(this.soundTags_.landSound_);
            if (!(this.anim_.GetBool("Knockback")))
            {
                this.CreateParticles(particlePrefabs_.prefabLandParticles_);
            }
        }
        this.grounded_ = grounded;
        this.anim_.SetBool("Grounded", grounded);
        // NewGroundCheck_ calls this every frame, so a grounded character has velocityY_ reset to
        // 0 each frame.
        if (grounded_ == true)
        {
            this.velocityY_ = 0;
            this.anim_.SetBool("MovingToGround", false);
        }
    }

    public virtual void CreateParticles(Transform particles)
    {
        if ((particles))
        {
            Instantiate(particles, new Vector3(this.transform.position.x, this.transform.position.y + particlePrefabs_.offsetY_, this.transform.position.z), Quaternion.LookRotation(this.transform.forward));
        }
    }

    public virtual void OnControllerColliderHit(ControllerColliderHit hit)
    {
        var body = hit.collider.attachedRigidbody;
        if ((body == null || body.isKinematic))
        {
            return;
        }
        // Hits while moving mostly downward, below -0.3 in y, push nothing.
        if (!(hit.moveDirection.y >= -0.3f))
        {
            return;
        }
        Vector3 pushDir = new Vector3(hit.moveDirection.x, 0, hit.moveDirection.z);
        // Replaces the body's velocity, vertical part included, with twice the horizontal move
        // direction: moving along +x sets (2,0,0).
        body.velocity = pushDir * 2f;
    }

    public virtual void Main()
    {
    }
}
