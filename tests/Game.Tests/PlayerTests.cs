// The player, the bow and the cameras, through the game's classes as the host joins them: the
// host's player and camera rig (Scenes.Player) on a floor, with the few objects each job needs.
using System;
using System.Reflection;
using UnityEngine;
using Xunit;

public class PlayerTests : GameTest
{
	/// <summary>
	/// Set by Stage's scene builder; the Level_1 tests never call Stage, so they leave it unset and
	/// find their components by name.
	/// </summary>
	GameObject player;
	/// <summary>
	/// Read from the staged player after the load; the Level_1 tests overwrite it with the "Player"
	/// object's controller.
	/// </summary>
	CharController cc;

	// A floor, the AudioManager the sound cues look for, the player at `at` and the job's objects.
	void Stage(Action build = null, Vector3? at = null)
	{
		// Clears the engine before the new builder is installed, so each staged scene starts from
		// an empty world.
		Engine.Reset();
		// The builder runs during the load below; cc is read from player right after LoadLevel, so
		// by then the builder must have set player or the GetComponent call throws.
		Engine.SceneBuilder = _ =>
		{
			// The floor is 80 by 1 by 80 and centred at y -0.5, so its top is at y 0, the height
			// the landing checks expect the player at.
			Scenes.Add<BoxCollider>(Scenes.Obj("Floor", new Vector3(0, -0.5f, 0))).size = new Vector3(80, 1, 80);
			var audio = Scenes.Obj("AudioManager");
			Scenes.Add<AudioSource>(audio);
			Scenes.Add<AudioManager>(audio);
			// Built before the job's objects so a build callback can read player, as the
			// TimerReticleStart test does; a null at puts the player at the origin.
			player = Scenes.Player(at ?? Vector3.zero);
			build?.Invoke();
		};
		Engine.LoadLevel("Test");
		cc = (CharController)player.GetComponent(typeof(CharController));
		Frames(2);
	}

	/// <summary>
	/// A kinematic box 1 wide, 2 tall and 1 deep (y -1 to 1 at height 0), so physics doesn't move
	/// it, with hp_ hit points for the arrows to take.
	/// </summary>
	static GameObject Target(Vector3 at, int hp)
	{
		var t = Scenes.Obj("Target", at);
		Scenes.Add<BoxCollider>(t).size = new Vector3(1, 2, 1);
		Scenes.Add<Rigidbody>(t).isKinematic = true;
		Scenes.Add<EnemyTarget>(t).hp_ = hp;
		return t;
	}

	/// <summary>
	/// Unlike Press, which holds for one frame, this keeps the button down for frames frames and
	/// then runs one frame with it up, so the release lands on frame frames + 1.
	/// </summary>
	static void Hold(string button, int frames)
	{
		Input.SetButton(button, true);
		Frames(frames);
		Input.SetButton(button, false);
		Frames(1);
	}

	/// <summary>
	/// Reads a field of the runtime type by name, public or not; GetField returns null for a
	/// misspelt name or a private field declared on a base class, and GetValue then throws a
	/// NullReferenceException.
	/// </summary>
	static T Field<T>(object o, string name)
	{
		return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
	}

	/// <summary>
	/// Both are looked up on every access, Motor on the staged player and Rig on whatever
	/// Camera.main is then, so neither holds a component from an earlier scene.
	/// </summary>
	CharPhysMotor Motor { get { return (CharPhysMotor)player.GetComponent(typeof(CharPhysMotor)); } }
	CameraController Rig { get { return (CameraController)Camera.main.GetComponent(typeof(CameraController)); } }

	[Fact]
	public void PlayerFallsOntoTheFloorWalksRelativeToTheCameraAndJumps()
	{
		Stage(null, new Vector3(0, 3, 0));
		Frames(90);
		Assert.InRange(player.transform.position.y, -0.05f, 0.05f);
		Assert.True(Motor.grounded_);

		// The camera looks along +z: stick right walks +x and turns the body that way.
		Input.SetAxis("Horizontal", 1);
		// Thirty frames of full stick must carry the player about 3 units along +x (2.5 to 3.5)
		// and turn its yaw to about 90 degrees, the +x heading.
		Frames(30);
		Input.SetAxis("Horizontal", 0);
		Assert.InRange(player.transform.position.x, 2.5f, 3.5f);
		Assert.InRange(player.transform.eulerAngles.y, 85, 95);

		Input.SetButton("Jump", true);
		Frames(1);
		Input.SetButton("Jump", false);
		// Checked right after the one pressed frame: the motor is already off the ground before
		// any height is gained, and three frames later the player is above 0.1.
		Assert.False(Motor.grounded_);
		Frames(3);
		Assert.True(player.transform.position.y > 0.1f);
		Frames(60);
		Assert.True(Motor.grounded_);
		Assert.InRange(player.transform.position.y, -0.05f, 0.05f);
	}

	[Fact]
	public void AimAssistChargesAPerfectShotThatHomesHitsAndSticks()
	{
		GameObject target = null, gone1 = null, gone2 = null;
		Stage(() => { target = Target(new Vector3(1, 0, 12), 3); gone1 = Target(new Vector3(-6, 0, 12), 1); gone2 = Target(new Vector3(-8, 0, 12), 1); });
		// Two enemies gone side by side in the list both leave it when the aim starts.
		UnityEngine.Object.Destroy(gone1);
		UnityEngine.Object.Destroy(gone2);
		Input.SetButton("Fire1", true);
		Frames(50);
		// After 50 held frames only the live target at x 1 is left in the list, state 3 and camera
		// behaviour 3 are on, and the charge has reached the perfect grade.
		Assert.Equal(1, cc.enemyList_.length);
		Assert.Equal(3, cc.fsm_.curr_);
		Assert.Equal(3, Rig.currCamBehaviour);
		Assert.Same(target.transform, cc.currEnemyTrans_);
		Assert.Equal(PlayerShootingStates.PSS_Perfect, Field<PlayerShootingStates>(cc, "pss_"));
		Input.SetButton("Fire1", false);
		Frames(1);

		// The shot homes on the target with the perfect shot's damage.
		var arrow = (Arrow)GameObject.Find("Arrow(Clone)").GetComponent(typeof(Arrow));
		Assert.Same(target.transform, arrow.currEnemyTrans_);
		// The perfect shot's damage of 2 takes the target's 3 hp to 1, checked after 30 frames.
		Assert.Equal(2, arrow.damage_);

		Frames(30);
		Assert.Equal(1, ((EnemyTarget)target.GetComponent(typeof(EnemyTarget))).hp_);
		Assert.Null(GameObject.Find("Arrow(Clone)"));
		var stuck = GameObject.Find("FakeArrowParent(Clone)");
		Assert.Same(target.transform, stuck.transform.parent);
		Assert.NotNull(GameObject.Find("FakeArrow(Clone)"));
		Frames(30);
		Assert.Equal(0, cc.fsm_.curr_);
		Assert.Equal(0, Rig.currCamBehaviour);
	}

	[Fact]
	public void AnArrowHomingOnAMinionThatMovesAcrossTheShotHitsItsSphere()
	{
		GameObject minion = null;
		Stage(() => { Scenes.EnemyPrefabs(); minion = Scenes.Enemy1("Minion", new Vector3(1.5f, 3.5f, 9), null, false); });
		Input.SetButton("Fire1", true);
		// Fire1 is held for frames 0 to 49 and let go at 50; the velocity is set before every
		// frame so the minion keeps a steady -4 along x for the whole flight.
		for (int i = 0; i < 80; i++)
		{
			if (i == 50) Input.SetButton("Fire1", false);
			minion.rigidbody.velocity = new Vector3(-4, 0, 0);	// it flies across: the arrow comes at it off-centre
			Frames(1);
		}
		Assert.True(((EnemyTarget)minion.GetComponent(typeof(EnemyTarget))).hp_ < 2);
	}

	[Fact]
	public void ReleasingWhileLoadingOrLettingGoOfFire2CancelsTheShot()
	{
		Stage();
		Hold("Fire1", 10);
		Frames(2);
		Assert.Equal(4, cc.fsm_.curr_);
		Input.SetButton("Fire1", true);
		Frames(40);
		// A one-frame tap of Fire2 during a 40-frame charge with Fire1 still held; once Fire1 is
		// let go and 40 frames run, no arrow exists and the state is back at 0.
		Input.SetButton("Fire2", true);
		Frames(1);
		Input.SetButton("Fire2", false);
		Frames(2);
		Input.SetButton("Fire1", false);
		Frames(40);
		Assert.Null(GameObject.Find("Arrow(Clone)"));
		Assert.Equal(0, cc.fsm_.curr_);
	}

	[Fact]
	public void AnArrowFreesTheChainedLanternWhichFallsAndGoes()
	{
		GameObject lantern = null, chain = null;
		Stage(() =>
		{
			// The lantern hangs at y 1.3, 8 ahead, frozen on every axis so physics can't move it;
			// the behaviour is handed the joint, the body to unfreeze, both renderers and the
			// chain object.
			lantern = Scenes.Obj("Lantern1", new Vector3(0.2f, 1.3f, 8));
			Scenes.Add<BoxCollider>(lantern).size = new Vector3(0.8f, 0.8f, 0.8f);
			var body = Scenes.Add<Rigidbody>(lantern);
			body.constraints = RigidbodyConstraints.FreezeAll;
			var acb = Scenes.Add<Arrow_Coll_Behaviour>(lantern);
			acb.fixedJoint = Scenes.Add<FixedJoint>(lantern);
			acb.UnfreezeRigidBody = body;
			acb.meshRenderer = Scenes.Add<MeshRenderer>(lantern);
			acb.targetmeshRenderer = Scenes.Add<MeshRenderer>(Scenes.Obj("Lit", lantern.transform));
			acb.targetmeshRenderer.material = new Material { name = "Lit" };
			acb.DestroyChain = chain = Scenes.Obj("Chain", new Vector3(0, 3, 8));
		});
		Hold("Fire1", 55);
		Frames(15);
		Assert.Equal("Lit", lantern.renderer.material.name);
		Frames(40);
		Assert.True(lantern.transform.position.y < 1.2f);
		Frames(130);
		// Unity's overloaded == makes a destroyed object equal null, so this passes once both
		// lantern and chain have been destroyed.
		Assert.True(lantern == null && chain == null);
	}

	[Fact]
	public void DodgeRollsOutOfAnAimAndGivesHeadLookBack()
	{
		Stage();
		var ik = (CharIKAttraction)player.GetComponent(typeof(CharIKAttraction));
		Input.SetButton("Fire1", true);
		Frames(10);
		Assert.False(ik.enabled_);
		Input.SetButton("Fire1", false);
		Input.SetAxis("Horizontal", 1);
		Input.SetButton("Dodge", true);
		Frames(1);
		Input.SetButton("Dodge", false);
		Input.SetAxis("Horizontal", 0);
		Frames(2);
		// Two frames after the dodge the state is 5, GotHit() returns true and the aim let go on
		// the dodge frame fired no arrow.
		Assert.Equal(5, cc.fsm_.curr_);
		Assert.True(cc.GotHit());
		Assert.Null(GameObject.Find("Arrow(Clone)"));
		Frames(60);
		Assert.Equal(0, cc.fsm_.curr_);
		Assert.InRange(player.transform.position.x, 4, 8);
		Assert.True(ik.enabled_);
		Assert.True(Motor.PlayerControlActive());
	}

	[Fact]
	public void AHeavyHitFlinchesKnocksBackAndDistortsButKeepsAScriptsLock()
	{
		Stage();
		var distortion = GameObject.Find("CamDistortionEffect").renderer;
		cc.GotHit(true, Vector3.back, 6);
		Frames(2);
		Assert.Equal(6, cc.fsm_.curr_);
		Assert.True(distortion.enabled);
		Assert.True(((Animator)player.GetComponent(typeof(Animator))).GetBool("Knockback"));
		Frames(20);
		Assert.False(distortion.enabled);
		Frames(120);
		Assert.Equal(0, cc.fsm_.curr_);
		// The hit pushed along -z, and the player ends more than 3 units behind the origin.
		Assert.True(player.transform.position.z < -3);
		Assert.True(Motor.PlayerControlActive());

		// A hit while a script holds control: the flinch ends with the motor still off.
		cc.PlayerControlActive(false);
		// A hit with the false flag while control is taken: the flinch still ends in state 0
		// within 60 frames, but the motor isn't switched back on.
		cc.GotHit(false, Vector3.back, 2);
		Frames(60);
		Assert.Equal(0, cc.fsm_.curr_);
		Assert.False(Motor.PlayerControlActive());
	}

	// Level_1 as the program builds it: Start in the menu, then walk left into the area camera zone and out.
	[Fact]
	public void AreaZoneTakesTheCameraAndShootingAndGivesThemBack()
	{
		// Booted as the program builds Level_1: 70 frames for the menu, Jump to start, 130 frames
		// into play; the player is then found by name since Stage isn't used.
		Host.Boot("Level_1");
		Frames(70);
		Press("Jump");
		Frames(130);
		cc = Find<CharController>("Player");
		Input.SetAxis("Horizontal", -1);
		Frames(200);
		Input.SetAxis("Horizontal", 0);
		Input.SetAxis("Vertical", 1);
		Frames(120);
		Input.SetAxis("Vertical", 0);
		Frames(2);
		Assert.Equal(1, Rig.currCamBehaviour);
		Assert.True(cc.disableShoot_);
		Press("Fire1");
		Assert.Equal(0, cc.fsm_.curr_);
		Input.SetAxis("Vertical", -1);
		Frames(120);
		Input.SetAxis("Vertical", 0);
		Frames(2);
		Assert.Equal(0, Rig.currCamBehaviour);
		Assert.False(cc.disableShoot_);
	}

	// Level_1 as the program builds it: into the SwitchCamera zones and the AreaCamTrigger zone, out between them.
	[Fact]
	public void SwitchCameraAndAreaCamTriggerZonesSwitchTheCameraAndSetTheControls()
	{
		Host.Boot("Level_1");
		Frames(70);
		Press("Jump");
		Frames(130);
		cc = Find<CharController>("Player");
		var motor = Find<CharPhysMotor>("Player");
		var area = (AreaCamera)Camera.main.GetComponent(typeof(AreaCamera));
		void At(float z) { cc.transform.position = new Vector3(24, 0, z); Frames(3); }
		// Out through an exit collider never entered by its entry: its own trigger takes the exit.
		At(37);
		// From z 37 to 29 crosses an exit collider whose entry was never entered; LastError
		// staying null means nothing threw.
		At(29);
		Assert.Null(Engine.LastError);
		At(34);
		Assert.Equal(3, Rig.currCamBehaviour);
		Assert.True(cc.disableDodge_ && motor.disableJump_ && !cc.disableShoot_ && cc.PlayerControlActive());
		At(38);
		At(42);
		Assert.Equal(0, Rig.currCamBehaviour);
		Assert.False(cc.disableDodge_ || motor.disableJump_);
		At(47);
		At(52);
		Assert.Equal(1, Rig.currCamBehaviour);
		// At z 52 the AreaCamTrigger has set the area camera to look at the player with its
		// interpolation factor and entry ease.
		Assert.True(area.lookTarget == cc.transform && area.interpolationFactor == 0.1f && area.enterEase == 0.02f);
		At(58);
		Assert.Equal(0, Rig.currCamBehaviour);
	}

	[Fact]
	public void TheLanternButtonWalksThePlayerThereSwapsTheLanternAndGivesControlBack()
	{
		Light light = null;
		Stage(() =>
		{
			Scenes.Add<SaveSystem>(Scenes.Obj("SaveSystem")).saveInfo = new SaveGameInfo();
			// The button stands at x 1.5 with a 4 by 2 by 4 trigger spanning x -0.5 to 3.5, so the
			// player at the origin starts inside it; its target is the disabled light.
			var button = Scenes.Obj("Button", new Vector3(1.5f, 0, 0));
			var zone = Scenes.Add<BoxCollider>(button);
			zone.size = new Vector3(4, 2, 4);
			zone.isTrigger = true;
			light = Scenes.Add<Light>(Scenes.Obj("Light"));
			light.enabled = false;
			Scenes.Add<Button>(button).targetComponents.Add(light);
		});
		// Fire2 in the zone takes control at once; 60 frames later the light is on, the carried
		// lantern is hidden and the yaw is between 45 and 135 degrees, toward the button on +x.
		Press("Fire2");
		Assert.False(cc.PlayerControlActive());
		var held = player.transform.Find("Spine/Lantern").renderer;
		Frames(60);
		Assert.True(light.enabled);
		Assert.False(held.enabled);
		Assert.True(player.transform.eulerAngles.y > 45 && player.transform.eulerAngles.y < 135);
		Frames(160);
		Assert.True(held.enabled);
		Assert.True(cc.PlayerControlActive());
	}

	[Fact]
	public void TimerReticleStartTakesControlAfterItsDelay()
	{
		Stage(() =>
		{
			var t = Scenes.Add<TimerReticleStart>(Scenes.Obj("Timer"));
			// With a 1 s delay: 52 frames after the load (Stage's 2 plus 50), about 0.87 s at 60
			// frames a second, control is still on; at 67 frames, about 1.12 s, controller and
			// motor have both lost it.
			t.delayTime = 1;
			t.charController = (CharController)player.GetComponent(typeof(CharController));
		});
		Frames(50);
		Assert.True(cc.PlayerControlActive());
		Frames(15);
		Assert.False(cc.PlayerControlActive());
		Assert.False(Motor.PlayerControlActive());
	}

	[Fact]
	public void ControlTakenMidAimEndsTheAimAsAShotDoesButKeepsTheCameraTheScriptSwitchedTo()
	{
		Stage();
		var anim = (Animator)player.GetComponent(typeof(Animator));
		Input.SetButton("Fire1", true);
		Frames(20);
		// Control is taken 20 frames into the aim; 40 frames later the aim is undone as after a
		// shot, with state, camera and ShootState at 0, head look on and no reticle drawn.
		cc.PlayerControlActive(false);
		Frames(40);
		Assert.Equal(0, cc.fsm_.curr_);
		Assert.Equal(0, Rig.currCamBehaviour);
		Assert.Equal(0, anim.GetInteger("ShootState"));
		Assert.True(((CharIKAttraction)player.GetComponent(typeof(CharIKAttraction))).enabled_);
		Assert.DoesNotContain(GUI.Drawn, d => d.Contains("Reticle"));

		// A SwitchCamera (its flags take movement) enabled mid-aim: its cinematic camera stays.
		Input.SetButton("Fire1", false);
		cc.PlayerControlActive(true);
		Frames(1);
		Input.SetButton("Fire1", true);
		Frames(20);
		Assert.Equal(3, Rig.currCamBehaviour);
		((CinematicCamera)Camera.main.GetComponent(typeof(CinematicCamera))).targetCameraXform = Scenes.Obj("CinePoint", new Vector3(0, 3, -5)).transform;
		// The cinematic camera's target point is set before the SwitchCamera exists; two frames
		// after it is added the aim has ended (state 0) and the camera is behaviour 2, not the
		// aim's 3.
		Scenes.Add<SwitchCamera>(Scenes.Obj("Switch")).targetCameraBehaviour = CamBehaviours.cinematic;
		Frames(2);
		Assert.Equal(0, cc.fsm_.curr_);
		Assert.Equal(2, Rig.currCamBehaviour);
	}

	[Fact]
	public void HeadTurnsToANearAttractorAndBackAndAJointTakesItsTargetsTurn()
	{
		GameObject attractor = null, bone = null;
		Stage(() =>
		{
			// The attractor is about 3.2 units from the player at the origin; moved to (20, 0, 0)
			// it no longer draws the head, whose effect drops to 0 within 40 frames.
			attractor = Scenes.Obj("Attractor", new Vector3(2, 1.5f, 2));
			Scenes.Add<IK_Attractor>(attractor);
			bone = Scenes.Obj("Bone", new Vector3(5, 1, 0));
			var ik = Scenes.Add<ikSingle>(Scenes.Obj("IKHelper", new Vector3(5, 1, 0)));
			ik.joint = bone.transform;
			// The bone must take the target's 90 degree yaw; the target sits 2 units along z from
			// the bone.
			ik.target = Scenes.Obj("IKTarget", new Vector3(5, 1, 2)).transform;
			ik.target.rotation = Quaternion.Euler(0, 90, 0);
		});
		var head = (HeadLookController)player.GetComponent(typeof(HeadLookController));
		Frames(40);
		Assert.Equal(1f, head.effect);
		Assert.Equal(attractor.transform.position, head.target);
		Assert.InRange(bone.transform.eulerAngles.y, 89, 91);
		attractor.transform.position = new Vector3(20, 0, 0);
		Frames(40);
		Assert.Equal(0f, head.effect);
	}

	[Fact]
	public void TheFirstAimAfterLookingUpKeepsThePitch()
	{
		Stage();
		Input.SetAxis("Mouse Y", 1);	// the follow camera looks up to its limit, -15
		Frames(20);
		Input.SetAxis("Mouse Y", 0);
		Input.SetButton("Fire1", true);
		Frames(30);
		Assert.Equal(3, Rig.currCamBehaviour);
		float pitch = Camera.main.transform.eulerAngles.x;
		// Euler angles wrap, so the -15 limit reads as 345; above 340 means the aim camera still
		// looks up.
		Assert.True(pitch > 340, "pitch " + pitch);
	}

	[Fact]
	public void OnlyTheNearestHeatDistortionIsHidden()
	{
		MeshRenderer far = null, near = null;
		Stage(() =>
		{
			// Both renderers are named HeatDistortion; far starts at z -1 and near at z 5, and
			// after 30 frames far is the one hidden.
			far = Scenes.Add<MeshRenderer>(Scenes.Obj("HeatDistortion", new Vector3(0.3f, 1, -1)));
			near = Scenes.Add<MeshRenderer>(Scenes.Obj("HeatDistortion", new Vector3(0.3f, 1, 5)));
		});
		Frames(30);
		Assert.False(far.enabled);
		// At z -1.9 near takes over as the nearest: two frames later it is hidden and far is shown
		// again.
		near.transform.position = new Vector3(0.3f, 1, -1.9f);
		Frames(2);
		Assert.False(near.enabled);
		Assert.True(far.enabled);
	}

	[Fact]
	public void TrackCameraFollowsThePlayerAlongTheSpline()
	{
		TrackCamEvent track = null;
		Stage(() =>
		{
			var spline = Scenes.Obj("Track", new Vector3(-6, 3, 0));
			for (int i = 0; i < 4; i++) Scenes.Obj("P" + i, new Vector3(-6, 3, 10 * i), spline.transform);
			track = Scenes.Add<TrackCamEvent>(Scenes.Obj("TrackZone"));
			// Disabled while the scene builds and enabled by the test, so the switch to behaviour
			// 1 is seen only after staging.
			track.enabled = false;
			track.track = Scenes.Add<UniformBSpline>(spline);
			track.trackCamXform = Scenes.Obj("TrackCam").transform;
		});
		track.enabled = true;
		Frames(2);
		Assert.Equal(1, Rig.currCamBehaviour);
		player.transform.position = new Vector3(0, 0, 15);
		Frames(2);
		// A precision of 1 rounds both values to one decimal; with the points at z 0, 10, 20 and
		// 30, player z 15 puts the pivot halfway between the second and third.
		Assert.Equal(15f, track.trackCamXform.position.z, 1);
		Frames(120);
		Assert.InRange(Camera.main.transform.position.z, 14, 16);
		// Behind the first point the pivot stays at the track's start.
		player.transform.position = new Vector3(0, 0, -5);
		Frames(2);
		Assert.Equal(0f, track.trackCamXform.position.z, 1);
		track.enabled = false;
		Frames(2);
		Assert.Equal(0, Rig.currCamBehaviour);
	}

	[Fact]
	public void TheTeleportPadSendsThePlayerToItsMarkerAndHidesIt()
	{
		PlayerTeleport pad = null;
		Stage(() =>
		{
			var marker = Scenes.Obj("Marker", new Vector3(5, 0, 20));
			Scenes.Add<MeshRenderer>(marker);
			pad = Scenes.Add<PlayerTeleport>(marker);
			// The pad sits on its own marker at (5, 0, 20); with a 0.5 s delay the player is still
			// at z 0 after 22 frames and at the marker's z 20 after 42, about 0.7 s.
			pad.delayedTeleportTime_ = 0.5f;
		});
		Frames(20);
		Assert.Equal(0f, player.transform.position.z, 1);
		Frames(20);
		Assert.Equal(20f, player.transform.position.z, 1);
		Assert.False(pad.renderer.enabled);
	}

	[Fact]
	public void DebugCamerasMoveAndNumberKeysToggleEffects()
	{
		FlyCam fly = null;
		CameraFlyScript drift = null;
		Stage(() =>
		{
			fly = Scenes.Add<FlyCam>(Scenes.Obj("Fly", new Vector3(0, 10, 0)));
			drift = Scenes.Add<CameraFlyScript>(Scenes.Obj("Drift", new Vector3(0, 10, 0)));
		});
		Input.SetAxis("Vertical", 1);
		Frames(10);
		Input.SetAxis("Vertical", 0);
		// Ten frames of full Vertical move the fly cam 150 along z, 15 a frame, while the drift
		// camera moves only 0.35 to 0.45.
		Assert.Equal(150f, fly.transform.position.z, 1);
		Assert.InRange(drift.transform.position.z, 0.35f, 0.45f);
		var fx = (CamFXToggle)Camera.main.GetComponent(typeof(CamFXToggle));
		PressKey("6");
		Assert.False(fx.component1.enabled);
		PressKey("6");
		Assert.True(fx.component1.enabled);
	}

	[Fact]
	public void FSMTestBuildsItsStatesInMainAndAHeldButtonChangesState()
	{
		FSMTest fsm = null;
		Stage(() => fsm = Scenes.Add<FSMTest>(Scenes.Obj("FSMTest")));
		// blah is 2 straight after Stage; holding Fire2 three frames moves the machine to state 2
		// and blah to 4, and Jump brings them back to 0 and 2.
		Assert.Equal(2, fsm.blah);
		Input.SetButton("Fire2", true);
		Frames(3);
		Assert.Equal(2, fsm.finiteStateMachine.curr_);
		Assert.Equal(4, fsm.blah);
		Input.SetButton("Fire2", false);
		Input.SetButton("Jump", true);
		Frames(3);
		Input.SetButton("Jump", false);
		Assert.Equal(0, fsm.finiteStateMachine.curr_);
		Assert.Equal(2, fsm.blah);
	}
}
