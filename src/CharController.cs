using UnityEngine;

[System.Serializable]

public class CharController : MonoBehaviour {
	
	public bool disableShoot_; //disable shooting
	public bool disableDodge_; //disable dodging
	
	//shootmechanic variables
	public float shootTimerMax_ = 0.5f; //shoot delaying
	public float shootStayTimerMin_ = 0.1f; //time left in the release state before the spine turns back
	
	//shootvars
	public float shotUpwardOffset_ = 0.01f; //adds to the up vector of the shot
	
	public Transform spineTrans_; //spine of character to rotate towards enemy
	public Transform arrowSpawnerTrans_; //where shots are fired from
	
	
	public Transform prefabShot; //projectile prefab
	public Transform prefabFakeArrow; //fake arrow prefab
	public Transform prefabFakeArrowParent; //sets it to the arrow
	public Transform prefabPerfectIndicator_; //indicator for goodshot
	public Transform prefabGetHit_;
	public Transform prefabTargetIndicator_; //auto assign if no existing TargetIndicator object
	
	//enemy aim assist
	public float enemyAimAngle_; //get most priority within this dot value
	public float enemyMaxRange_; //no archery across the island okay
	
	public UnityScript.Lang.Array enemyList_ = new UnityScript.Lang.Array(); //list of enemies
	
	//get current target
	public bool prevEnemyFound_;
	public Transform prevEnemyTrans_;
	public bool currEnemyFound_;
	public Transform currEnemyTrans_; //find current target, will default to last found target
	
	//priority should be 0 - 1
	public float enemyAnglePriorityFactor_ = 0.8f; //priority factor for angle priority calculation, 
	
	public float playerHeight_ = 1.5f; //a reasonable height for spawning

	public int maxFlavourIdleTypes_ = 2; //the max amount of idle types
	
	public float spineRotateToSpeed_ = 3.0f; //control how fast foxy turns to target
	public float spineRotateFromSpeed_ = 2.0f; //control how fast foxy turns back from target
	
	public float originalDrag_;
	
	//dodge
	public float dodgeForce_ = 0.2f;
	private float dodgeForceCurrent_;
	public float dodgeDrag_ = 12;
	
	//knockback
	public float flinchDrag_ = 3;
	public float flinchTimeMax_ = 2.0f;
	public float flinchMinorTimeMax_ = 0.5f;
	private float flinchForceCurrent_;
	
	//state times
	public float dodgeTimeMax_ = 1.0f;
	
	public Transform poiTrans_;
	
	public bool fixedCam_; //lock-on camera mode?
	[System.NonSerialized]public System.Collections.Generic.List<GameObject> dodgeEnemyList_ = new System.Collections.Generic.List<GameObject>(); //enemies this player is ignoring
	[System.NonSerialized]public bool gamePaused_;
	
	private bool active_ = true;
	private Animator anim_;
	private CharPhysMotor charPhysMotor_;
	private CharacterController controller_;
	private CharIKAttraction charIKAttraction_;
	private float shootTimer_ = 0.5f;
	private float shotHoldTimerMax_ = 1.0f;
	private Quaternion initialSpineRotation_;
	private Quaternion oriRotationBeforeAim_;
	private float spineInterp_;
	private bool spineRotate_;
	private float shotHoldTimer_ = 0;
	private float shotForceTimer_ = 0;
	private float shotForce_;
	private float shotOffset_;
	private float shotHoming_ = 1;
	private float shotDamage_ = 1;
	private Vector3 aimVec_;
	private float currEnemyPriority_;
	private bool playerInvulnerable_;
	private float flinchTime_ = 2.0f;
	private float flinchTimeZeroMax_;
	private bool flinchForceApplied_;
	private float dodgeTime_ = 2.0f;
	private Vector3 dodgeVec_;
	private Vector3 flinchVec_;
	//input related
	[System.NonSerialized] public Vector3 inputVec_;
	private Vector3 spineVecOffset_; //offset this spine vec, use this + transform.eulerangle
	private bool shotCancel_;
	private bool isEngaged_;
	private float newTargetDelayTimer_ = 0;
	private float newTargetDelay_ = 0.1f;
	private CameraController mainCam_;
	private PlayerCamera cam_;
	private PlayerShootingStates pss_ = PlayerShootingStates.PSS_None;
	private bool shootToDodge_;
	private float shootAimSpeedIncrease_ = 5.0f;
	private bool heavyFlinch_;
	private bool dodgeAnimEnabled_;
	//move to point
	private bool movingToPoint_;
	private Vector3 moveToPointPos_;
	private float moveToPointSpeed_;
	private float moveToPointTimer_ = 0;
	private float closeToPointCheck_ = 1.15f; //how close to count as 'reached'
	private int animRun_ = 0;
	private float animRunSpeed_ = 1;
	//idle
	private float flavourIdleTimer_ = 0;
	private float flavourIdleTimerMax_ = 6.0f;
	//lantern
	private MeshRenderer lanternInteractRenderer_;
	private SkinnedMeshRenderer lanternDisplayRenderer_;
	private float interactTimer_ = -1;
	private float interactTimerMax_ = 3.4f;
	private float lanternAppearTime_ = 0.5f;
	private float lanternDisappearTime_ = 3.1f;
	private Quaternion spineFinalRotation_;
	private SFXManager sounds_;
	private TargetIndicator targetIndicator_;
	private SkinnedMeshRenderer arrowRenderer_;
	private TutorialScreen tutorialScreens_;
	
	public ShootingVars shootVars_ = new ShootingVars();
	
	[System.NonSerialized]public FSM fsm_ = new FSM();
	
	
	private Reticle reticle;
	
	private MeshRenderer camDistRenderer; //screen distortion on getting hit (done on main camera)
	private float camDistEffTimer_= -2;
	private float camDistEffTimerMax_ = 0.2f;
	
	
	public virtual void Awake()
	{
		anim_ = GetComponent("Animator") as Animator;
		charPhysMotor_ = GetComponent("CharPhysMotor") as CharPhysMotor;
		charIKAttraction_ = GetComponent("CharIKAttraction") as CharIKAttraction;
	}
	
	public virtual void Start()
	{
		cam_ = (PlayerCamera)GameObject.FindWithTag("MainCamera").GetComponent(typeof(PlayerCamera));
		mainCam_ = (CameraController)cam_.GetComponent(typeof(CameraController));
		controller_ = (CharacterController)GetComponent(typeof(CharacterController));
		
		GameObject targetIndiGameObj = GameObject.FindWithTag("TargetIndicator");
		if(targetIndiGameObj)
		{
			targetIndicator_ = (TargetIndicator)targetIndiGameObj.GetComponent(typeof(TargetIndicator));
		}
		else if (prefabTargetIndicator_) //create in the scene
		{
			Transform trans = ((Transform)Instantiate(prefabTargetIndicator_, Vector3.zero, Quaternion.Euler(0,0,0)));
			targetIndicator_ = (TargetIndicator)trans.gameObject.GetComponent(typeof(TargetIndicator));

		}
		
		GameObject tutoScreensGameObj = GameObject.Find("TutorialScreens");
		if(tutoScreensGameObj)
			tutorialScreens_ = (TutorialScreen)tutoScreensGameObj.GetComponent(typeof(TutorialScreen));
		
		
		aimVec_ = transform.forward;
		
		rigidbody.drag = originalDrag_;
		
		//set to proper op spine angle (compensate for unity local euler angle issues)
		Quaternion ogRot = transform.rotation;
		// The body is turned briefly to a fixed facing to measure the yaw offset between the body
		// and the spine. The rotation is then restored.
		transform.rotation = Quaternion.LookRotation(new Vector3(-90,0,0), Vector3.up);
		// This stores the spine's rest pose together with a yaw correction of 40 minus the
		// measured yaw. SpineRotateTowardsEnemy adds this correction to every target rotation.
		spineVecOffset_ = new Vector3(0, (40 - transform.rotation.eulerAngles.y), 0);
		initialSpineRotation_ = spineTrans_.rotation;
		spineFinalRotation_ = initialSpineRotation_;
		transform.rotation = ogRot;
		
		Component[] children = GetComponentsInChildren(typeof(Transform));
		
		foreach(Transform child in children)
		{
			if(child.name == "SFXManager")
			{
				sounds_ = (SFXManager)child.GetComponent(typeof(SFXManager));
			}
			else if(child.name == "Arrow_shooting01")
			{
				arrowRenderer_ = (SkinnedMeshRenderer)child.GetComponent(typeof(SkinnedMeshRenderer));
			}
			else if(child.name == "Lantern")
			{
				lanternDisplayRenderer_ = (SkinnedMeshRenderer)child.renderer;
			}
			else if(child.name == "LanternInteractMesh")
			{
				lanternInteractRenderer_ = (MeshRenderer)child.renderer;
				lanternInteractRenderer_.enabled = false;
			}
		}
		
		if(arrowRenderer_)
			arrowRenderer_.enabled = false; //disable arrow
		
		//once only for reticle
		reticle = gameObject.GetComponent(typeof(Reticle)) as Reticle;
		//for cam distortion
		GameObject camGameobj = GameObject.Find("CamDistortionEffect");
		if(camGameobj) 
			camDistRenderer = (MeshRenderer)camGameobj.renderer;
		
		if(camDistRenderer)
			camDistRenderer.enabled = false;
		
	}
	
	
	
	public virtual void Update()
	{
		fsm_.OnUpdate();
		
		InputControl_();
		CineControl_();
		
		if(targetIndicator_)
		{
			// PS_Shooting is aiming, so the target indicator only shows while the bow is drawn and a
			// target is currently chosen.
			if(currEnemyFound_ && currEnemyTrans_ && fsm_.curr_ == (int)PlayerStates.PS_Shooting)
				targetIndicator_.Enable(true, currEnemyTrans_);
			else
				targetIndicator_.Enable(false, currEnemyTrans_);
		}
		
		
		
		if (camDistRenderer)
		{
			if(camDistEffTimer_ > 0)
				camDistEffTimer_ -= Time.deltaTime;
			else
			{
				// The timer is set to -2 after the effect ends, so the renderer is turned off only
				// once per hit. The effect counts down from camDistEffTimerMax_ after each
				// CamDistortScreen call.
				if(camDistEffTimer_ > -1) //do it once per player hit
				{
					camDistEffTimer_ = -2;
					camDistRenderer.enabled = false;
				}
			}
		}

	}
	
	
	public virtual void LateUpdate()
	{
		// This runs after animation so the aimed spine pose overrides the animator's pose for this
		// frame only. The flag is cleared, so the aimed pose has to be requested again every
		// frame.
		if(spineRotate_) //rotates it along with the rest of the spine
		{
			spineTrans_.rotation = spineFinalRotation_;
			spineRotate_ = false;
		}
	}
	
	public virtual void GotHit(bool knockDown, Vector3 knockbackVec, float knockbackForce)
	{
		
		//check the condition first
		if(fsm_.curr_ == (int)PlayerStates.PS_Dodge 
			|| anim_.GetCurrentAnimatorStateInfo(0).IsName("Base.DodgeRoll")
			|| anim_.GetCurrentAnimatorStateInfo(0).IsName("Base.Interact"))
			return;
		
		if(knockDown)
		{
			heavyFlinch_ = true;
			anim_.SetFloat("FlinchType", 3); //there are separate flinch anims for lighter and heavier flinches
			
			flinchTime_ = flinchTimeMax_;
			
			// The last 0.05 seconds of the flinch at the start hold the player still before the
			// knockback push begins, as FlinchUpdate shows.
			flinchTimeZeroMax_ = flinchTimeMax_ - 0.05f;
		}
		else
		{
			heavyFlinch_ = false;
			// Random.Range with ints excludes the upper bound, so this yields only 1 or 2 and Ceil
			// leaves the value unchanged.
			float randFlinchNum = Mathf.Ceil(Random.Range(1, 3));
			anim_.SetFloat("FlinchType", randFlinchNum); 
			
			flinchTime_ = flinchMinorTimeMax_;
			flinchTimeZeroMax_ = flinchMinorTimeMax_ - 0.05f;
		}
		
		flinchVec_ = knockbackVec;
		flinchVec_.y = 0;
		
		charPhysMotor_.PlayerControlActive(false);
		rigidbody.velocity = Vector3.zero;
		
		flinchForceCurrent_ = knockbackForce;
		
		if(prefabGetHit_)
		{
			Vector3 getHitSpawnPos = transform.position;
			getHitSpawnPos.y += playerHeight_;
			Instantiate(prefabGetHit_, getHitSpawnPos, Quaternion.identity);
		}
		
		fsm_.ChangeState((int)PlayerStates.PS_Flinch);
		
		CamDistortScreen();
	}
	
	/// <summary>
	/// Despite its name, this overload only reports whether the player is currently invulnerable,
	/// which is during a dodge or a flinch.
	/// </summary>
	public virtual bool GotHit()
	{
		return playerInvulnerable_;
	}
	
	public virtual void CamDistortScreen()
	{
		if(camDistRenderer)
		{
			camDistEffTimer_ = camDistEffTimerMax_;
			camDistRenderer.enabled = true;
		}
	}
	
	public virtual void PlayerControlActive(bool active)
	{
		charPhysMotor_.PlayerControlActive(active);
		active_ = active;
		
		if(!active)
		{
			rigidbody.velocity = Vector3.zero;
			anim_.SetFloat("Speed", 0);
			// Taking control away always sends the state machine to idle, including during a
			// cutscene walk.
			fsm_.ChangeState((int)PlayerStates.PS_Idle);
		}
		else
		{
			// Giving control back cancels any scripted MoveToPoint that is still running.
			movingToPoint_ = false;
		}

	}
	
	public virtual bool PlayerControlActive()
	{
		return active_;
	}
	
	
	
	public virtual void SetPlayerAnimation(string pa, bool toAnim)
	{
		if(pa == "Interact")
		{
			anim_.SetBool("Interact", toAnim);
			// The timer drives both the lantern mesh swap and the automatic return of control in
			// CineControl_.
			interactTimer_ = interactTimerMax_;
		}
		else if(pa == "Run" || pa == "Walk")
		{
			// 1 means ramp the Speed parameter up toward animRunSpeed_, and 2 means ramp it down
			// to 0. CineControl_ resets it to 0 when the ramp is done.
			if(toAnim)
				animRun_ = 1;
			else
				animRun_ = 2;
			
			if(pa == "Run")
				animRunSpeed_ = 1;
			else
				animRunSpeed_ = 0.4f;
		}
	}
	
	public virtual void MoveToPoint(Vector3 pos, float speed)
	{
		// This zeroes the velocity and goes to idle first. Calling PlayerControlActive(true) later
		// stops the walk.
		PlayerControlActive(false);
		movingToPoint_ = true;
		moveToPointPos_ = pos;
		moveToPointSpeed_ = speed;
		moveToPointTimer_ = 0;
	}
	
	public virtual bool CheckIfCanInteract()
	{
		// Interaction needs control, the player on the ground, idle or movement state, and no
		// interact animation already playing.
		if(active_ == false || anim_.GetCurrentAnimatorStateInfo(0).IsName("Base.Interact") 
			|| ((fsm_.curr_ != (int)PlayerStates.PS_Idle && fsm_.curr_ != (int)PlayerStates.PS_Movement)
				|| charPhysMotor_.grounded_ == false ))
			return false;
		
		return true;
	}
	
	void InputControl_()
	{
		if(anim_.GetCurrentAnimatorStateInfo(0).IsName("Base.EpicLanding"))
			return;
		
		// An incoming enemy hit brings up the dodge screen; Dodge (once it has been shown) and
		// Fire2 move the dodge and interact screens on.
		if(tutorialScreens_ && tutorialScreens_.ts_ == TutorialState.TTS_ShootComplete && CheckDodgeTutorial())
			tutorialScreens_.DodgeTutorial();
		
		if(tutorialScreens_ && gamePaused_ == false && active_ == true
			&& ((tutorialScreens_.ts_ == TutorialState.TTS_Dodge && tutorialScreens_.dodgeTutorialShown_ && Input.GetButtonDown("Dodge"))
				|| (tutorialScreens_.ts_ == TutorialState.TTS_Interact && Input.GetButtonDown("Fire2"))))
			tutorialScreens_.TriggerOn();
		
		if (Input.GetButtonDown("Fire1") && gamePaused_ == false && active_ == true && disableShoot_ == false) 
		{
			if(tutorialScreens_ && tutorialScreens_.ts_ == TutorialState.TTS_Shoot)
			{
				tutorialScreens_.TriggerOn();
			}
			
			if(charPhysMotor_.grounded_ == true && fsm_.curr_ != (int)PlayerStates.PS_Shooting 
					&& fsm_.curr_ != (int)PlayerStates.PS_ShootRelease && fsm_.curr_ != (int)PlayerStates.PS_Dodge 
						&& fsm_.curr_ != (int)PlayerStates.PS_Flinch)
				fsm_.ChangeState((int)PlayerStates.PS_Shooting);
			else if(charPhysMotor_.grounded_ == true && fsm_.curr_ == (int)PlayerStates.PS_Dodge)
			{
				shootToDodge_ = true;
			}
		}
		
		if (Input.GetButtonUp("Fire1") && gamePaused_ == false && active_ == true && disableShoot_ == false 
			&& charPhysMotor_.grounded_ == true && fsm_.curr_ == (int)PlayerStates.PS_Shooting ) 
		{
			fsm_.ChangeState((int)PlayerStates.PS_ShootRelease);
		}
		
		//dodge can be done without aiming
		if(charPhysMotor_.grounded_ == true && fsm_.curr_ != (int)PlayerStates.PS_Dodge && fsm_.curr_ != (int)PlayerStates.PS_Flinch)
		{
			//horizontal/vertical input
			Vector3 directionVec = new Vector3(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"), 0); //inputaxis
			if(Input.GetButtonDown("Dodge") && gamePaused_ == false && active_ == true && disableDodge_ == false)
				CheckDodge(new Vector3(directionVec.x, directionVec.y, 0));
			
			inputVec_ = directionVec;
		}
		
		isEngaged_ = false;
		
		for(int x = 0; x < enemyList_.length; x++)
		{
			EnemyTarget enemyType = enemyList_[x] as EnemyTarget;
			if(enemyType && enemyType.isEngagingPlayer_)
				isEngaged_ = true;
		}
		
		if (Input.GetButtonUp("Fire2") && gamePaused_ == false && active_ == true && disableShoot_ == false
			&& charPhysMotor_.grounded_ == true && fsm_.curr_ == (int)PlayerStates.PS_Shooting ) 
		{
			shotCancel_ = true;
			fsm_.ChangeState((int)PlayerStates.PS_ShootRelease);
		}
	}
	
	void CineControl_()
	{
		//move char to target point (useful for cutscenes done in game)
		if(movingToPoint_)
		{
			moveToPointTimer_ += Time.deltaTime;
			// The timer is clamped to 1, so the turn blend reaches at most half way per frame.
			// Arrival also requires at least one second of walking.
			moveToPointTimer_ = Mathf.Clamp01(moveToPointTimer_);
			
			Vector3 moveDir = moveToPointPos_ - transform.position;
			
			Vector3 oriPlayerEuler = transform.rotation.eulerAngles;
			
			Quaternion oldRot = transform.rotation;
			
			transform.LookAt(moveToPointPos_);
			
			transform.rotation = Quaternion.Euler(oriPlayerEuler.x, transform.rotation.eulerAngles.y, transform.rotation.eulerAngles.z);
			
			Quaternion newRot = transform.rotation;
			
			transform.rotation = Quaternion.Lerp(oldRot, newRot, moveToPointTimer_ * 0.5f);
			
			float moveDistance = moveDir.magnitude;
			
			moveDir.Normalize();
			
			
			// Inside the reach radius but before one second has passed, the character neither
			// moves nor finishes and only keeps turning.
			if(moveDistance <= closeToPointCheck_ && moveToPointTimer_ >= 1.0f)
			{
				movingToPoint_ = false;
			}
			else if(moveDistance > closeToPointCheck_) //not close to the target point
			{
				controller_.SimpleMove(moveDir * moveToPointSpeed_);
			}
		}
		
		//anim speed transition to fix instant stop/instant yes to running handling
		if(animRun_ == 1) //transition into running animation
		{
			if(anim_.GetFloat("Speed") < animRunSpeed_)
			{
				anim_.SetFloat("Speed", anim_.GetFloat("Speed") + Time.deltaTime);
			}
			else
			{
				animRun_ = 0;
			}
			
		}
		else if(animRun_ == 2) //transition into idle animation
		{
			if(anim_.GetFloat("Speed") > 0)
			{
				anim_.SetFloat("Speed", anim_.GetFloat("Speed") - Time.deltaTime);
			}
			else
			{
				animRun_ = 0;
			}
		}
		
		//lantern handling counter
		if(interactTimer_ > 0)
		{
			interactTimer_ -= Time.deltaTime;
			
			
			
			// Control comes back when the interaction time runs out. This also clears
			// movingToPoint_.
			if(interactTimer_ <= 0)
			{
				anim_.SetBool("Interact", false);
				interactTimer_ = -1;
				
				PlayerControlActive(true);
			}
			
			
			//handle first bit of mesh swap
			if(interactTimer_ < (interactTimerMax_ - lanternDisappearTime_))
			{
				if(lanternDisplayRenderer_ && (lanternDisplayRenderer_.enabled == false))
					lanternDisplayRenderer_.enabled = true;
				
				if(lanternInteractRenderer_ && (lanternInteractRenderer_.enabled == true))
					lanternInteractRenderer_.enabled = false;
			}
			else if(interactTimer_ < (interactTimerMax_ - lanternAppearTime_ ) ) //handle the later bit of swap
			{
				if(lanternDisplayRenderer_ && (lanternDisplayRenderer_.enabled == true))
					lanternDisplayRenderer_.enabled = false;
				
				if(lanternInteractRenderer_ && (lanternInteractRenderer_.enabled  == false))
					lanternInteractRenderer_.enabled = true;
			}
		}
		
		
		
	}
	
	void CheckDodge(Vector3 dodgeDirVec)
	{
		if(anim_.GetCurrentAnimatorStateInfo(0).IsName("Base.DodgeRoll")
			|| anim_.GetCurrentAnimatorStateInfo(0).IsName("Base.JumpEnd"))
			return;
		
		dodgeEnemyList_.Clear();
		for(int x = 0; x < enemyList_.length; x++)
		{
			EnemyTarget enemyType = enemyList_[x] as EnemyTarget;
			if(enemyType && enemyType.ableToAttack_ && enemyType.incomingHitToPlayer_)
			{
				dodgeEnemyList_.Add(enemyType.gameObject);
				
				// Enemies that are about to land a hit stop colliding with the player for the
				// roll. DodgeExit turns this back on using dodgeEnemyList_.
				Physics.IgnoreCollision(collider, enemyType.gameObject.collider, true);
				
			}
			
		}
		
		//ignore dodge collider
		GameObject[] dodgeTriggers = GameObject.FindGameObjectsWithTag("DodgeColl");
		foreach(GameObject dodgeTrigger in dodgeTriggers)
		{
			(dodgeTrigger.collider).enabled = false;
		}
		
		//dodge dirvec is zero-ed, then dodge according to the char fwd
		if(dodgeDirVec == Vector3.zero)
		{
			dodgeDirVec.x = transform.forward.x;
			dodgeDirVec.z = transform.forward.z;
			
			dodgeVec_ = dodgeDirVec;
		}
		else //respond with dirvec, gather based on camera
		{				
			dodgeVec_ = dodgeDirVec.normalized; //dodgeDir into a forward/back/strafe
			dodgeVec_ = Camera.main.transform.rotation * dodgeVec_; //going to apply cam look vec position
		
			//for dodging up/sideways/down slanted slopes
			Quaternion slope = Quaternion.FromToRotation(-Camera.main.transform.forward, transform.up);
			dodgeVec_ = slope * dodgeVec_;
		}
		
		
		dodgeVec_.Normalize();
		
		dodgeForceCurrent_ = dodgeForce_;
		
		rigidbody.velocity = Vector3.zero;
		
		dodgeTime_ = dodgeTimeMax_;
		fsm_.ChangeState((int)PlayerStates.PS_Dodge);
		
		anim_.SetBool("Dodge", true); 
	}
	
	bool CheckDodgeTutorial()
	{
		for(int x = 0; x < enemyList_.length; x++)
		{
			EnemyTarget enemyType = enemyList_[x] as EnemyTarget;
			if(enemyType && enemyType.ableToAttack_ && enemyType.incomingHitToPlayer_)
			{
				return true;
			}
			
		}
		
		
		return false;
	}
	
	void SpineRotateTowardsEnemy(Vector3 rotateVec, bool rotateTowards, bool hasTarget)
	{
		Quaternion startRot = oriRotationBeforeAim_;
		
		Quaternion intendedRot = Quaternion.LookRotation(rotateVec, Vector3.up);
		
		intendedRot *= initialSpineRotation_;
		
		Vector3 adjustAngle = spineVecOffset_;
		
		// The pitch is negated by adding twice its negative, so the spine tilts the opposite way
		// to the raw look rotation.
		adjustAngle.x = -2 * intendedRot.eulerAngles.x;
		
		
		intendedRot.eulerAngles = new Vector3(intendedRot.eulerAngles.x + adjustAngle.x, intendedRot.eulerAngles.y + adjustAngle.y , intendedRot.eulerAngles.z +  adjustAngle.z);
			
		if(rotateTowards)
		{
			if(spineInterp_ < 1.0f)
				spineInterp_ += Time.deltaTime * spineRotateToSpeed_;
		}
		else
			spineInterp_ -= Time.deltaTime * spineRotateFromSpeed_;
			
		// When the spine is fully turned, the blend's starting pose is moved to the last final
		// pose, so later slerps start from the aimed pose.
		if(spineInterp_ > 1.0f)
		{
			spineInterp_ = 1.0f;
			oriRotationBeforeAim_ = spineFinalRotation_;
		}
		
		spineInterp_ = Mathf.Clamp01(spineInterp_);
		spineFinalRotation_ = Quaternion.Slerp(startRot, intendedRot, spineInterp_);
			
		spineRotate_ = true;
		
	}
	
	
	Vector3 CalcEnemyTargetPosition(Transform enemyTrans)
	{
		EnemyTarget enemyTarget = enemyTrans.GetComponent("EnemyTarget") as EnemyTarget;
		return new Vector3(enemyTrans.position.x, enemyTrans.position.y + enemyTarget.enemyHeight_, enemyTrans.position.z);
			
	}
	
	
	public virtual void IdleStart()
	{
		flavourIdleTimer_ = 0;
		
		anim_.SetBool("Dodge", false);  
	}
	
	
	public virtual void IdleUpdate()
	{
		
		if(flavourIdleTimer_ >= flavourIdleTimerMax_)
		{
			flavourIdleTimer_ = 0;
			
			int randAnimInt = Random.Range(0, maxFlavourIdleTypes_);
			
			anim_.SetInteger("FlavourIdleType", randAnimInt); 
		}
		else
		{
			flavourIdleTimer_ += Time.deltaTime;
		}
		

	}
	
	public virtual void IdleExit()
	{
				
	}
	
	//handled by physmotor
	public virtual void MovementStart()
	{
		
	}
	
	//handled by physmotor
	public virtual void MovementUpdate()
	{
		
	}
	
	public virtual void MovementExit()
	{
		
	}
	
	//handled by physmotor
	public virtual void JumpStart()
	{
		
	}
	
	//handled by physmotor
	public virtual void JumpUpdate()
	{
		
	}
	
	public virtual void JumpExit()
	{
		
	}
	
	
	public virtual void ShootStart()
	{
		
		anim_.SetInteger("ShootState", 1); 
		anim_.SetBool("Dodge", false);
		
		charPhysMotor_.maxSpeed_ = charPhysMotor_.maxSpeedAiming_;
		
		charPhysMotor_.rotationMode_ = CharRotationMode.cameraDirection; //to make them rotation correspond to camera
		charPhysMotor_.canJump_ = false;
		
		spineInterp_ = 0; //beginning of rotation, set back to begin
		shotHoldTimer_ = 0;
		
		charIKAttraction_.enabled_ = false;
		
		oriRotationBeforeAim_ = spineFinalRotation_;
		
		shotCancel_ = false;
		currEnemyFound_ = false;
		newTargetDelayTimer_ = 0;
		shootToDodge_ = false;
		
		if(arrowRenderer_)
			arrowRenderer_.enabled = true; //enable arrow
		
		shotForce_ = 0;
		shotDamage_ = shootVars_.shootGoodDamage_;
		shotForceTimer_ = 0;
		shotOffset_ = 0;
		shotHoming_ = 1;
		
		if(pss_ == PlayerShootingStates.PSS_None)
		{
			pss_ = PlayerShootingStates.PSS_Loading;
		}
		else if(pss_ == PlayerShootingStates.PSS_Loading || pss_ == PlayerShootingStates.PSS_Charging 
			|| pss_ == PlayerShootingStates.PSS_Perfect || pss_ == PlayerShootingStates.PSS_Good)
		{
			pss_ = PlayerShootingStates.PSS_Charging;
			// Re-entering aim from an unfinished draw jumps the timer past loading and into the
			// last part of charging. For example, loading 0.3, charging 0.5 and perfect 0.2 give
			// 0.6, so the perfect window starts 0.2 seconds later.
			shotHoldTimer_ = shootVars_.shootLoadingTime_ + shootVars_.shootChargingTime_ - shootVars_.shootPerfectTime_; //straight to charging when reentering
		}
		else if(pss_ == PlayerShootingStates.PSS_Overcharge)
		{
			pss_ = PlayerShootingStates.PSS_Perfect;
			// Re-entering after an overcharge lands 0.15 seconds before the end of the perfect
			// window, so the next step goes to good and then to overcharge again.
			shotHoldTimer_ = shootVars_.shootLoadingTime_ + shootVars_.shootChargingTime_ + shootVars_.shootPerfectTime_ - 0.15f; //straight to perfect when reentering
		}
		
		//custom aimcam functionality
		if(fixedCam_ == true)
		{
			if(charPhysMotor_.inputVec_.magnitude > 0f)
				aimVec_ = charPhysMotor_.inputVec_;
		}
		else
			mainCam_.nextCamBehaviour = (int)CamBehaviours.aim;
		
		//remove destroyed enemies
		for(int x = 0; x < enemyList_.length; x++)
		{
			EnemyTarget enemyType = enemyList_[x] as EnemyTarget;
			
			// The entry that moves up into a removed one's place is checked next.
			if((!enemyType) || (!enemyType.transform))
			{
				enemyList_.Remove(enemyType);
				x--;
			}
		}
		
		sounds_.PlayOnce("BowDraw");
		reticle.EnableReticle();
	}
	
	public virtual void ShootUpdate()
	{
		
		
		//forward with respect to cam facing
		if(fixedCam_ == false)
			aimVec_ = cam_.transform.forward;
		
		Vector3 aimVec = aimVec_;
		aimVec.Normalize();
		
		
		
		newTargetDelayTimer_ += Time.deltaTime;
		
		if(newTargetDelayTimer_ >= newTargetDelay_) //find new target depending on the timing
		{
			newTargetDelayTimer_ = 0; //reset
			
			currEnemyFound_ = false;
			currEnemyPriority_ = 0;
			for(int x = 0; x < enemyList_.length; x++)
			{
				EnemyTarget enemyType = enemyList_[x] as EnemyTarget;
				
				// An enemy destroyed since ShootStart is skipped; its entry goes at the next aim.
				if(!enemyType || enemyType.enabled_ == false)
					continue;
				
				Transform enemyTransform = enemyType.transform;
				
				RaycastHit detectedCols = new RaycastHit ();
				Vector3 arrowToEnemy = (enemyTransform.position - arrowSpawnerTrans_.position);
				
			
				//not in obstruction
				Physics.Raycast(arrowSpawnerTrans_.position, arrowToEnemy, out detectedCols, enemyMaxRange_, 9);
				
				if(!(detectedCols.collider))
					continue;
				else if (!(detectedCols.collider == enemyTransform.collider || (detectedCols.collider).CompareTag("IgnoreCamClipping") || (detectedCols.collider).CompareTag("CollisionPlayerOnly")))
					continue;
				
				
				Vector3 dirToEnemy = (enemyTransform.position - arrowSpawnerTrans_.position);
				Vector3 distToEnemy = dirToEnemy;
				dirToEnemy.Normalize();
				
				float aimDot = Vector3.Dot(dirToEnemy, aimVec);
				
				if(aimDot > 1)
					continue;
				
				
				if(aimDot > enemyAimAngle_) //possible target
				{
					float distMag = distToEnemy.magnitude;
					
					if(distMag <= enemyMaxRange_)
					{
						//priority calculation between angle, distance and threat
						float priorityEnemy = enemyType.threatPriority_;
						
						float distMagPriority = 1 - (distMag / enemyMaxRange_);
						
						// This maps a dot product in (enemyAimAngle_, 1] onto (0, 1]. For example,
						// a cone of 0.8 and a dot of 0.9 give 0.5. A cone of exactly 1 divides by
						// zero.
						float anglePriority = (aimDot - enemyAimAngle_) * (1 / (1 - enemyAimAngle_));
						
						// Distance and angle are blended by enemyAnglePriorityFactor_, and then
						// the enemy's own threat is added on top without any scaling. For example,
						// dist 0.5, angle 0.5, factor 0.8 and threat 0 give 0.5.
						float finalPriority = distMagPriority * (1.0f - enemyAnglePriorityFactor_) + 
							anglePriority * (enemyAnglePriorityFactor_) + priorityEnemy;
						
						// currEnemyPriority_ starts at 0 on each scan, so a candidate whose total
						// priority is 0 or lower is never chosen.
						if(finalPriority > currEnemyPriority_)
						{
							currEnemyPriority_ = finalPriority;
							currEnemyFound_ = true; //got a prioritized target
							currEnemyTrans_ = enemyTransform;
							
							newTargetDelayTimer_ = 0; //don't wait for the new target
						}
					}
					else
					{
						continue;
					}
				}
				else
				{
					continue;
				}
				
			}
			
			//target reset, can't find
			if(!currEnemyFound_)
			{
				newTargetDelayTimer_ = 0; //force reseting the delay
			}

		}
		//acquire target
		

		//auto revert to fixed dir when no enemy/enemy = null
		if(currEnemyFound_ && currEnemyTrans_ != null)
		{	
			// When the target changes, the slerp restarts from the current spine pose so the spine
			// does not snap to the new enemy.
			if(!prevEnemyFound_ || prevEnemyTrans_ != currEnemyTrans_) //next enemy found! reset the spinner
			{
				spineInterp_ = 0; //lerp from the start
				oriRotationBeforeAim_ = spineFinalRotation_;
			}
			
			SpineRotateTowardsEnemy((CalcEnemyTargetPosition(currEnemyTrans_) - spineTrans_.position).normalized, true, true);
			
			prevEnemyFound_ = true;
			prevEnemyTrans_ = currEnemyTrans_;
			
			Debug.DrawLine(arrowSpawnerTrans_.position, currEnemyTrans_.position, Color.red);
		}
		else
		{
			if(prevEnemyFound_ == true)
			{
				spineInterp_ = 0; //lerp from the start
				oriRotationBeforeAim_ = spineFinalRotation_;
			}
			
			if(fixedCam_ == true)
				SpineRotateTowardsEnemy(transform.forward, true, false);
			else
				SpineRotateTowardsEnemy(aimVec_, true, false);
			
			prevEnemyFound_ = false;
		}
		
		
		if(fixedCam_ == true)
		{
			if(currEnemyFound_ == false)
				aimVec_ = charPhysMotor_.inputVec_;
			else if(currEnemyTrans_ == null)
				aimVec_ = transform.forward;
		}
		
		shotHoldTimer_ += Time.deltaTime;
		
		// The checks run from the latest stage to the earliest, and each one also tests pss_, so
		// at most one stage advances per frame. The order only runs loading, charging, perfect,
		// good, overcharge.
		if(shotHoldTimer_ > (shootVars_.shootLoadingTime_ + shootVars_.shootChargingTime_ + shootVars_.shootPerfectTime_ + shootVars_.shootGoodTime_)
			&& pss_ == PlayerShootingStates.PSS_Good)
		{
			shotForceTimer_ = 0;
			pss_ = PlayerShootingStates.PSS_Overcharge;
		}
		else if(shotHoldTimer_ > (shootVars_.shootLoadingTime_ + shootVars_.shootChargingTime_)
			&& pss_ == PlayerShootingStates.PSS_Charging)
		{
			shotForceTimer_ = 0;
			pss_ = PlayerShootingStates.PSS_Perfect;
			
			
			shotForce_ = shootVars_.shootPerfectForce_;
			shotDamage_ = shootVars_.shootPerfectDamage_;
			
			Instantiate(prefabPerfectIndicator_, arrowSpawnerTrans_.position, Quaternion.identity);
		}
		else if(shotHoldTimer_ > (shootVars_.shootLoadingTime_ + shootVars_.shootChargingTime_ + shootVars_.shootPerfectTime_)
			&& pss_ == PlayerShootingStates.PSS_Perfect)
		{
			shotForceTimer_ = 0;
			pss_ = PlayerShootingStates.PSS_Good;
			
			shotForce_ = shootVars_.shootPerfectForce_;
			shotDamage_ = shootVars_.shootGoodDamage_;
		}
		else if(shotHoldTimer_ > (shootVars_.shootLoadingTime_)
			&& pss_ == PlayerShootingStates.PSS_Loading)
		{
			pss_ = PlayerShootingStates.PSS_Charging;
		}
		
		if(pss_ == PlayerShootingStates.PSS_Charging)
		{
			shotForceTimer_ += Time.deltaTime;
			
			if(shotForceTimer_ > shootVars_.shootChargingTime_)
				shotForceTimer_ = shootVars_.shootChargingTime_;
			
			// Force rises linearly from the minimum to the maximum over the charging time. For
			// example, min 100, max 500 and 0.25 of a 0.5 charge give 300.
			shotForce_ = shootVars_.shootChargingForceMin_ + (shotForceTimer_ / shootVars_.shootChargingTime_) * (shootVars_.shootChargingForceMax_ - shootVars_.shootChargingForceMin_);
		}
		else if(pss_ == PlayerShootingStates.PSS_Overcharge)
		{
			shotForceTimer_ += Time.deltaTime;
			
			if(shotForceTimer_ > shootVars_.shootOverchargeTime_)
				shotForceTimer_ = shootVars_.shootOverchargeTime_;
			
			
			// Homing falls from 1 to 0 over the overcharge time while the random spread offset
			// grows from its minimum to its maximum, so holding longer makes the shot less
			// accurate.
			shotHoming_ = 1 - (shotForceTimer_ / shootVars_.shootOverchargeTime_);
			if(shotHoming_ < 0)
				shotHoming_ = 0;
			
			shotOffset_ = shootVars_.shootOverchargeOffsetMin_ + (shotForceTimer_ / shootVars_.shootOverchargeTime_) * (shootVars_.shootOverchargeOffsetMax_ - shootVars_.shootOverchargeOffsetMin_);
			
			shotForce_ = shootVars_.shootPerfectForce_;
			
		}
		
		if(charPhysMotor_.inputVec_.magnitude > 0.01f)
		{
			anim_.SetFloat("Speed", 0.3f); 
		}
		else
		{
			anim_.SetFloat("Speed", 0); 
		}
		
		
		
		if(Input.GetButton("Fire1") == false)
		{
			fsm_.ChangeState((int)PlayerStates.PS_ShootRelease);
		}
		
		
	}
	
	public virtual void ShootExit()
	{
		if(arrowRenderer_)
			arrowRenderer_.enabled = false; //disable arrow
		
		currEnemyPriority_ = 0;
		charPhysMotor_.rotationMode_ = CharRotationMode.moveDirection; //back to normal rotation direction
		charPhysMotor_.canJump_ = true;
		
		//for shooting to release, maxspeed is still the same
		if(fsm_.next_ != (int)PlayerStates.PS_ShootRelease)
			charPhysMotor_.maxSpeed_ = charPhysMotor_.maxSpeedOri_;
		
		// Letting go while still loading always cancels the shot.
		if(pss_ == PlayerShootingStates.PSS_Loading)
			shotCancel_ = true;
		
		
		sounds_.Stop("BowDraw");
		
		// No arrow is fired if the shot was cancelled or aiming was cut short by a dodge or a
		// flinch.
		if(shotCancel_ == false && fsm_.next_ != (int)PlayerStates.PS_Dodge && fsm_.next_ != (int)PlayerStates.PS_Flinch)
		{
			Transform shotTrans = ((Transform)Instantiate(prefabShot, arrowSpawnerTrans_.position, Quaternion.Euler(0,0,0)));
			GameObject shotObjGameObj = shotTrans.gameObject;
			
			Quaternion shotRot = new Quaternion();
			
			Vector3 offsetHor = Vector3.zero;
			Vector3 offsetVer = Vector3.zero;
			
			// The horizontal spread is always applied fully left or fully right. The vertical
			// spread is -1, 0 or +1 times shotOffset_.
			int randOffset = Random.Range(0, 2);
			if( randOffset == 0)
				offsetHor = transform.right * shotOffset_ * -1;
			else
				offsetHor = transform.right * shotOffset_;
			
			randOffset = Random.Range(-1, 2);
			offsetVer = Vector3.up * shotOffset_ * randOffset;
			
			if(currEnemyFound_ == false)
			{
				if(fixedCam_ == true)
					shotRot = Quaternion.LookRotation(transform.forward + offsetHor + offsetVer);
				else
					shotRot = Quaternion.LookRotation(cam_.transform.forward + offsetHor + offsetVer);
			}
			else if(currEnemyTrans_ != null)
			{
				shotRot = Quaternion.LookRotation(CalcEnemyTargetPosition(currEnemyTrans_) - arrowSpawnerTrans_.position + offsetHor + offsetVer);
			}
			
			
			shotTrans.rotation = shotRot * shotTrans.rotation;
			
			Vector3 shotDir = shotObjGameObj.transform.forward + new Vector3(0, shotUpwardOffset_, 0) + offsetHor + offsetVer;
			shotObjGameObj.rigidbody.AddForce(shotDir * shotForce_);
			
			//get out of char rigidbody
			shotTrans.position = shotTrans.position + shotTrans.forward * 1.1f;
			
			Arrow arrow = shotObjGameObj.GetComponent("Arrow") as Arrow;
			arrow.shotForce_ = shotForce_;
			arrow.shotForceMax_ = shootVars_.shootPerfectForce_;
			arrow.homingForce_ = shotHoming_;
			arrow.maxHomingForceAngle_ = shootVars_.maxHomingForceAngle_;
			arrow.damage_ = (int)shotDamage_;
			
			//targeting for the homing shot
			if(currEnemyFound_ == true && currEnemyTrans_ != null)
			{
				arrow.currEnemyTrans_ = currEnemyTrans_;
				
				Vector3 arrowToTarget = (CalcEnemyTargetPosition(currEnemyTrans_) - arrowSpawnerTrans_.position);
				
				arrow.distFromTarget_ = arrowToTarget.magnitude;
				arrow.startingRotation_ = shotTrans.rotation;
				// Flight time is the straight-line distance divided by the arrow speed.
				arrow.totalTime_ = arrow.distFromTarget_ / arrow.speed_;
				
				EnemyTarget enemyTarget = currEnemyTrans_.GetComponent("EnemyTarget") as EnemyTarget;
				enemyTarget.arrowIncomingTrans_ = shotTrans; //send it your arrow (linkedtarget)
			}
			
			//play sfx
			
			if(pss_ == PlayerShootingStates.PSS_Charging || pss_ == PlayerShootingStates.PSS_Good)
				sounds_.PlayOnce("ArrowLaunchNormal");
			else if(pss_ == PlayerShootingStates.PSS_Perfect)
				sounds_.PlayOnce("ArrowLaunchNormal");
			else if(pss_ == PlayerShootingStates.PSS_Overcharge)
				sounds_.PlayOnce("ArrowLaunchOvercharge");
			
		}
		else if(shotCancel_ == false && fsm_.next_ != (int)PlayerStates.PS_Flinch)
			anim_.SetInteger("ShootState", 0); 
		
		// The charge stage is kept when dodging, so ShootStart can resume it after the roll.
		if(fsm_.next_ == (int)PlayerStates.PS_Dodge)
			shootToDodge_ = true;
		else
			pss_ = PlayerShootingStates.PSS_None;
		
		// Control taken away mid-aim (PlayerControlActive(false) goes to idle) ends the aim as a
		// finished shot does, keeping a camera that the script taking control switched to.
		if(fsm_.next_ == (int)PlayerStates.PS_Idle)
		{
			int camBehaviour = mainCam_.nextCamBehaviour;
			ShootReleaseExit();
			if(camBehaviour != (int)CamBehaviours.aim)
				mainCam_.nextCamBehaviour = camBehaviour;
		}
	}
	
	public virtual void ShootReleaseStart()
	{
		anim_.SetInteger("ShootState", 2); 
		anim_.SetBool("Dodge", false);
		
		shootTimer_ = shootTimerMax_;
		
		spineInterp_ = 1;
		
		charPhysMotor_.rotationMode_ = CharRotationMode.cameraDirection; //to make them rotation correspond to camera
		charPhysMotor_.canJump_ = false;
	}
	
	public virtual void ShootReleaseUpdate()
	{

		
		//let it aim for a little longer
		
		if(shootTimer_ <= shootStayTimerMin_)
		{
			if(fixedCam_ == true)
				SpineRotateTowardsEnemy(transform.forward, false, false);
			else
				SpineRotateTowardsEnemy(cam_.transform.forward, false, false);
		}
		else
		{//else rotate towards enemy
			if(currEnemyFound_ && currEnemyTrans_ != null)
			{
				SpineRotateTowardsEnemy((CalcEnemyTargetPosition(currEnemyTrans_) - spineTrans_.position).normalized, true, true);
			}
			else
			{
				if(fixedCam_ == true)
					SpineRotateTowardsEnemy(transform.forward, true, false);
				else
					SpineRotateTowardsEnemy(cam_.transform.forward, true, false);
			}
		}
		
		//speed back up after aiming
		if(charPhysMotor_.maxSpeed_ < charPhysMotor_.maxSpeedOri_)
		{
			charPhysMotor_.maxSpeed_ = charPhysMotor_.maxSpeed_ + (Time.deltaTime * shootAimSpeedIncrease_) ;
		}
		else
			charPhysMotor_.maxSpeed_ = charPhysMotor_.maxSpeedOri_; //back to normal
		
		shootTimer_ -= Time.deltaTime;
		
		if(shootTimer_ <= 0)
		{
			fsm_.ChangeState((int)PlayerStates.PS_Idle);
		}
 
	}
	
	public virtual void ShootReleaseExit()
	{
		if(fixedCam_ == false)
		mainCam_.nextCamBehaviour = (int)CamBehaviours.main; //back to follow cam
		
		anim_.SetInteger("ShootState", 0); 
		
		spineInterp_ = 0;
		
		charIKAttraction_.enabled_ = true;
		
		currEnemyFound_ = false;
		
		charPhysMotor_.rotationMode_ = CharRotationMode.moveDirection; //back to normal rotation direction
		charPhysMotor_.canJump_ = true;
		charPhysMotor_.maxSpeed_ = charPhysMotor_.maxSpeedOri_; //back to normal

		
		reticle.DisableReticle();
	}
	
	public virtual void DodgeStart()
	{
		playerInvulnerable_ = true;
		charPhysMotor_.PlayerControlActive(false); //no controls for the char
		rigidbody.drag = dodgeDrag_; //for 'sliding to stop'
		
		currEnemyFound_ = false;
		 
		 
		anim_.SetBool("Knockback", false); //so dodge while flinching doesn't flinch continuously
		
		charPhysMotor_.CreateParticles(charPhysMotor_.particlePrefabs_.prefabDodgeParticles_);
		sounds_.PlayOnce("HouYiDodge");
		
		if(fixedCam_ == false)
			mainCam_.nextCamBehaviour = (int)CamBehaviours.main; //back to normal camera (since dodge back out of the shooting state)
		
		if(fsm_.prev_ == (int)PlayerStates.PS_Shooting)
			reticle.DisableReticle();
		
		dodgeAnimEnabled_ = false;
	}
	
	public virtual void DodgeUpdate()
	{
		
		// This turns toward the roll direction at a fixed step of 5000 times the frame time per
		// frame.
		Vector3 lerpedVec = charPhysMotor_.ConstantSlerp_(transform.forward, dodgeVec_, (1000 * Time.deltaTime * 10 / 2.0f));
		lerpedVec = charPhysMotor_.ProjectOntoPlane_(lerpedVec, transform.up);
		
		
		if(lerpedVec != Vector3.zero)
			transform.rotation = Quaternion.LookRotation(lerpedVec, transform.up);
			
		controller_.SimpleMove(dodgeVec_ * dodgeForceCurrent_);
		
		
		// The roll speed falls by dodgeDrag_ each second and is then held at 0.
		if(dodgeForceCurrent_ > 0)
			dodgeForceCurrent_ -= Time.deltaTime * dodgeDrag_;
		else
			dodgeForceCurrent_ = 0;
		
		//if let go of the charge button, don't go back to shooting after the dodge
		if(Input.GetButtonUp("Fire1") && gamePaused_ == false && active_ == true  && disableShoot_ == false) 
		{
			shootToDodge_ = false;
			anim_.SetInteger("ShootState", 0);
		}
		
		dodgeTime_ -= Time.deltaTime;
		
		// When the roll ends it goes back to aiming if fire was pressed during the roll and not
		// released, and to idle otherwise.
		if(dodgeTime_ < 0)
		{
			if(shootToDodge_ == true)
			{
				shootToDodge_ = false;
				fsm_.ChangeState((int)PlayerStates.PS_Shooting);
			}
			else
				fsm_.ChangeState((int)PlayerStates.PS_Idle);
		}
		
		// The Dodge flag is cleared once the roll animation has been entered and left, so the
		// animation does not loop.
		if (anim_.GetCurrentAnimatorStateInfo(0).IsName("Base.DodgeRoll"))
			dodgeAnimEnabled_ = true;
		else if (dodgeAnimEnabled_)
		{ 
			dodgeAnimEnabled_ = false;
			anim_.SetBool("Dodge", false);
		}

	}
	
	public virtual void DodgeExit()
	{
		anim_.SetBool("Dodge", false); 
		anim_.SetBool("Knockback", false);
		
		playerInvulnerable_ = false;
		
		charPhysMotor_.PlayerControlActive(active_); //get control back (unless a script took it)
		rigidbody.drag = originalDrag_; //back to normal
		rigidbody.velocity = Vector3.zero;
		charIKAttraction_.enabled_ = true; //head look back on, as after a shot
		
		foreach(GameObject enemyGameObj in dodgeEnemyList_)
		{
			if(enemyGameObj)
				Physics.IgnoreCollision(collider, enemyGameObj.collider, false);
		}
		
		dodgeEnemyList_.Clear();
		
		//re-enable dodge colliders
		GameObject[] dodgeTriggers = GameObject.FindGameObjectsWithTag("DodgeColl");
		foreach(GameObject dodgeTrigger in dodgeTriggers)
		{
			(dodgeTrigger.collider).enabled = true;
		}
		
	}
	
	public virtual void FlinchStart()
	{
		anim_.SetBool("Knockback", true);
		anim_.SetBool("Dodge", false); //force disable dodge (in case of shooting and dodge to flinch)
		playerInvulnerable_ = true;
		rigidbody.drag = flinchDrag_; //for 'sliding to stop'
		
		flinchForceApplied_ = false;
		
		
		currEnemyFound_ = false;
		
		//heavy flinch gives a bit more time before the falling particles
		if(heavyFlinch_)
				charPhysMotor_.particlePrefabs_.fallTimer_ = charPhysMotor_.particlePrefabs_.fallParticleDelay_;
		
		sounds_.PlayOnce("HouYiOnHit");
		
		if(fixedCam_ == false)
			mainCam_.nextCamBehaviour = (int)CamBehaviours.main; //back to normal camera (since flinch back out of the shooting state)
		
		if(fsm_.prev_ == (int)PlayerStates.PS_Shooting)
			reticle.DisableReticle();
	}
	
	public virtual void FlinchUpdate()
	{
		//let the char face the hit too
		Vector3 lerpedVec = charPhysMotor_.ConstantSlerp_(transform.forward, -flinchVec_, (1000 * Time.deltaTime * 10 / 2.0f));
		lerpedVec = charPhysMotor_.ProjectOntoPlane_(lerpedVec, transform.up);
		
		transform.rotation = Quaternion.LookRotation( lerpedVec, transform.up);
		
		flinchTime_ -= Time.deltaTime;
		
		if(flinchTime_ < 0)
		{
			fsm_.ChangeState((int)PlayerStates.PS_Idle);
		}
		else if(flinchTime_ > flinchTimeZeroMax_) //short stop before the knockback
		{
			rigidbody.velocity = Vector3.zero;
		}
		else
		{
			// flinchForceApplied_ is only set true in FlinchExit, so the push runs every frame of
			// the flinch after the short stop.
			if(flinchForceApplied_ == false)
			{
				controller_.SimpleMove((flinchVec_ * flinchForceCurrent_));
				
				if(flinchForceCurrent_ > 0)
					flinchForceCurrent_ -= Time.deltaTime * flinchDrag_;
				else
					flinchForceCurrent_ = 0;
				
				anim_.SetInteger("ShootState", 0); 
			}
		}
		
		//particle system falling
		
		if(charPhysMotor_.particlePrefabs_.fallTimer_ > 0)
		{
			charPhysMotor_.particlePrefabs_.fallTimer_ = charPhysMotor_.particlePrefabs_.fallTimer_ - Time.deltaTime;
		}
		else if(charPhysMotor_.particlePrefabs_.fallTimer_ > -1)
		{
			charPhysMotor_.particlePrefabs_.fallTimer_ = -2;
			//finish
			charPhysMotor_.CreateParticles(charPhysMotor_.particlePrefabs_.prefabFallParticles_);
		}
	}
	
	public virtual void FlinchExit()
	{
		anim_.SetBool("Knockback", false);
		playerInvulnerable_ = false;
		
		charPhysMotor_.PlayerControlActive(active_); //get control back (unless a script took it)
		rigidbody.drag = originalDrag_; //back to normal
		charIKAttraction_.enabled_ = true; //head look back on, as after a shot
		
		heavyFlinch_ = false; //heavy flinch has to be set false
		flinchForceApplied_ = true;
		
		
		// Landing is forced to be checked again after the knockback.
		anim_.SetBool("Grounded", false);
		charPhysMotor_.velocityY_ = 0;
	}
	
	
	public virtual void Main()
	{
		// Actions are pushed in Start/Update/Exit triples, so state n owns list slots 3n..3n+2: 0
		// idle, 1 movement, 2 jump, 3 aim, 4 release, 5 dodge, 6 flinch. Every PlayerStates value
		// used with the FSM in this class depends on this exact push order.
		fsm_.stateList.Push(new System.Action(IdleStart)); //0
		fsm_.stateList.Push(new System.Action(IdleUpdate)); //1
		fsm_.stateList.Push(new System.Action(IdleExit)); //2
		fsm_.stateList.Push(new System.Action(MovementStart)); //3
		fsm_.stateList.Push(new System.Action(MovementUpdate)); //4
		fsm_.stateList.Push(new System.Action(MovementExit)); //5
		fsm_.stateList.Push(new System.Action(JumpStart)); //6
		fsm_.stateList.Push(new System.Action(JumpUpdate)); //7
		fsm_.stateList.Push(new System.Action(JumpExit)); //8
		fsm_.stateList.Push(new System.Action(ShootStart)); //9
		fsm_.stateList.Push(new System.Action(ShootUpdate)); //10
		fsm_.stateList.Push(new System.Action(ShootExit)); //11
		fsm_.stateList.Push(new System.Action(ShootReleaseStart)); //12
		fsm_.stateList.Push(new System.Action(ShootReleaseUpdate)); //13
		fsm_.stateList.Push(new System.Action(ShootReleaseExit)); //14
		fsm_.stateList.Push(new System.Action(DodgeStart)); //15
		fsm_.stateList.Push(new System.Action(DodgeUpdate)); //16
		fsm_.stateList.Push(new System.Action(DodgeExit)); //17
		fsm_.stateList.Push(new System.Action(FlinchStart)); //18
		fsm_.stateList.Push(new System.Action(FlinchUpdate)); //19
		fsm_.stateList.Push(new System.Action(FlinchExit)); //20
		
		// The game starts in idle. The parameter is taken to be the number of the last state in
		// the list.
		fsm_.OnInit(2);
	}
	
}
