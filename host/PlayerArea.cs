// The player's part of Level_1, around the start (x -30..30, z 0..60): the ground, an archery target
// and a chained lantern to shoot, a lantern button, a head-look attractor, a single-joint IK rig,
// camera zones (area, track, SwitchCamera, AreaCamTrigger), a teleport pad, a control lock-out zone,
// heat distortions and the debug fly cameras.
using UnityEngine;

public static partial class Scenes
{
	static partial void PlayerObjects(string scene)
	{
		if (scene != "Level_1") return;
		var player = GameObject.Find("Player");
		Add<BoxCollider>(Obj("Ground", new Vector3(0, -0.5f, 29))).size = new Vector3(60, 1, 62);

		// A target ahead on the right (the UI's lane runs along x = 0): aim assist picks it from x = 9.
		var target = Obj("ArcheryTarget", new Vector3(12, 0, 14));
		var targetBox = Add<BoxCollider>(target);
		targetBox.size = new Vector3(1, 2, 1);
		targetBox.center = new Vector3(0, 1, 0);
		Add<Rigidbody>(target).isKinematic = true;
		var et = Add<EnemyTarget>(target);
		et.hp_ = 3;
		et.enemyHeight_ = 1;

		// A lantern hanging on a chain further right: an arrow shot from x = 22 frees it and it falls.
		var lantern = Obj("ChainedLantern", new Vector3(22, 1.2f, 12));
		Add<BoxCollider>(lantern).size = new Vector3(0.8f, 0.8f, 0.8f);
		var body = Add<Rigidbody>(lantern);
		body.constraints = RigidbodyConstraints.FreezeAll;
		var acb = Add<Arrow_Coll_Behaviour>(lantern);
		acb.fixedJoint = Add<FixedJoint>(lantern);
		acb.UnfreezeRigidBody = body;
		acb.meshRenderer = Add<MeshRenderer>(lantern);
		var lit = Add<MeshRenderer>(Obj("LitLanternMesh", lantern.transform));
		lit.enabled = false;
		lit.material = new Material(Shader.Find("LitLantern")) { name = "LitLantern" };
		acb.targetmeshRenderer = lit;
		acb.arrowTargetEffect = Obj("TargetGlow", lantern.transform);
		acb.FakeFloorCollision = Obj("FakeFloor", new Vector3(22, 0.7f, 12));
		Add<BoxCollider>(acb.FakeFloorCollision).size = new Vector3(1, 0.2f, 1);
		acb.DestroyChain = Obj("Chain", new Vector3(22, 2.5f, 12));
		var chainAudio = Obj("ChainAudio");
		Add<AudioSource>(chainAudio).clip = Clip("ChainRattle", 1.5f);
		Add<Temporary>(chainAudio).life = 1.5f;
		acb.chainAudio = Prefab(chainAudio).transform;

		// A button that lights a lantern: Fire2 inside its zone walks the player there to interact.
		// (Zones stay off z = 0, the world's road west, and x = 0, the UI's lane north.)
		var button = Zone("LanternButton", new Vector3(-8, 0, 6), new Vector3(3, 2, 3), null, 1);
		var light = Add<Light>(Obj("ButtonLanternLight", new Vector3(-8, 2, 8)));
		light.enabled = false;
		Add<Button>(button).targetComponents.Add(light);

		// Something the head turns to when the player comes near.
		Add<IK_Attractor>(Obj("LookAtMe", new Vector3(-12, 1.5f, 4)));

		// A joint that takes its target's turn (ikSingle sits on a helper object of its own).
		var bone = Obj("IKBone", new Vector3(-10, 1, 10));
		var ik = Add<ikSingle>(Obj("IKHelper", new Vector3(-10, 1, 10)));
		ik.joint = bone.transform;
		ik.target = Obj("IKTarget", new Vector3(-10, 1, 12)).transform;
		ik.target.rotation = Quaternion.Euler(0, 90, 0);
		ik.debug = false;

		// The area camera takes over inside a zone to the left; the head turns to LookAtMe on the way.
		var areaZone = PlayerZone("AreaCamZone", new Vector3(-20, 0, 12), 4, 7);
		var areaEvent = Add<AreaCamEvent>(areaZone);
		areaEvent.areaCameraTrans = Obj("AreaCamPoint", new Vector3(-20, 8, 3)).transform;
		areaEvent.areaCameraTrans.rotation = Quaternion.Euler(45, 0, 0);
		areaEvent.cameraEase = 0.1f;
		areaEvent.easeIn = 0.02f;
		areaEvent.easeOut = 0.02f;
		PlayerZoneEvent(areaZone, areaEvent);

		// The track camera slides along a spline beside a path ahead on the left.
		var track = Obj("CamTrack", new Vector3(-22, 4, 20));
		for (int i = 0; i < 5; i++) Obj("TrackPoint" + i, new Vector3(-22, 4, 20 + 8 * i), track.transform);
		var trackZone = PlayerZone("TrackCamZone", new Vector3(-15, 0, 36), 12, 14);
		var trackEvent = Add<TrackCamEvent>(trackZone);
		trackEvent.track = Add<UniformBSpline>(track);
		trackEvent.trackCamXform = Obj("TrackCam", new Vector3(-22, 4, 20)).transform;
		trackEvent.lookTarget = player.transform;
		trackEvent.cameraEase = 0.1f;
		trackEvent.easeIn = 0.02f;
		trackEvent.easeOut = 0.02f;
		PlayerZoneEvent(trackZone, trackEvent);

		// Up the right side (x 24, z 34..52): a zone whose SwitchCamera gives the aim camera and takes dodge
		// and jump, one whose SwitchCamera gives the follow camera and every control back, and a zone whose
		// AreaCamTrigger holds the camera on a point that turns to the player.
		var switchZone = PlayerZone("SwitchCamZone", new Vector3(24, 0, 34), 4, 7);
		var switchCam = Add<SwitchCamera>(switchZone);
		switchCam.targetCameraBehaviour = CamBehaviours.aim;
		switchCam.enablePlayerDodge = false;
		switchCam.enablePlayerMove = true;
		PlayerZoneEvent(switchZone, switchCam);
		var switchBackZone = PlayerZone("SwitchCamBackZone", new Vector3(24, 0, 42), 4, 7);
		var switchBack = Add<SwitchCamera>(switchBackZone);
		switchBack.targetCameraBehaviour = CamBehaviours.main;
		switchBack.enablePlayerJump = true;
		switchBack.enablePlayerMove = true;
		PlayerZoneEvent(switchBackZone, switchBack);
		var areaTriggerZone = PlayerZone("AreaCamTriggerZone", new Vector3(24, 0, 52), 4, 7);
		var areaTrigger = Add<AreaCamTrigger>(areaTriggerZone);
		areaTrigger.areaCameraTrans = Obj("AreaCamTriggerPoint", new Vector3(29, 6, 47)).transform;
		areaTrigger.camController = (CameraController)Camera.main.GetComponent(typeof(CameraController));
		areaTrigger.areaCamBehaviour = (AreaCamera)Camera.main.GetComponent(typeof(AreaCamera));
		areaTrigger.cameraEase = 0.1f;
		areaTrigger.easeIn = 0.02f;
		areaTrigger.easeOut = 0.02f;
		areaTrigger.lookTarget = player.transform;
		PlayerZoneEvent(areaTriggerZone, areaTrigger);

		// A pad on the right that sends the player to a spot further ahead.
		var padZone = PlayerZone("TeleportPad", new Vector3(26, 0, 4), 2, 3);
		var dest = Obj("TeleportTarget", new Vector3(12, 0, 50));
		Add<MeshRenderer>(dest);
		var teleport = Add<PlayerTeleport>(dest);
		PlayerZoneEvent(padZone, teleport);

		// Entering this zone starts a timer that then takes the player's control away.
		var lockZone = PlayerZone("LockOutZone", new Vector3(16, 0, 24), 2, 3);
		var timer = Add<TimerReticleStart>(lockZone);
		timer.delayTime = 2;
		timer.charController = (CharController)player.GetComponent(typeof(CharController));
		PlayerZoneEvent(lockZone, timer);

		// Heat haze near the camera's resting spot and another a little ahead of it.
		var heat1 = Add<MeshRenderer>(Obj("HeatDistortion", new Vector3(0.3f, 1, -1.6f)));
		var heat2 = Add<MeshRenderer>(Obj("HeatDistortion", new Vector3(0.3f, 1, 0.2f)));

		// A burning wall ahead of x = 7 that knocks the player back; a wall behind x = -5 the camera clips against.
		var flames = Obj("FlameWall", new Vector3(7, 1, 6));
		flames.transform.rotation = Quaternion.Euler(0, 180, 0);
		Add<BoxCollider>(flames).size = new Vector3(2, 2, 0.5f);
		Add<FlameWallCollHit>(flames).knockDown_ = true;
		Add<BoxCollider>(Obj("ClipWall", new Vector3(-5, 1, -1.5f))).size = new Vector3(2, 2, 0.2f);

		PlayerWatch(player, target).Add("heat distortions", () => (heat1.enabled ? "shown" : "hidden") + ", " + (heat2.enabled ? "shown" : "hidden"));

		// Debug cameras: free look and move, and a steady fly-forward.
		Add<FlyCam>(Obj("FlyCam", new Vector3(0, 10, 0))).moveSpeed = 0.5f;
		Add<CameraFlyScript>(Obj("CameraFly", new Vector3(0, 10, 0)));
	}

	// A Trigger zone: an inner EntryColl and an outer ExitColl (the player's TriggerActor routes them)
	// that turns its event on and off; the event starts disabled.
	static GameObject PlayerZone(string name, Vector3 position, float entry, float exit)
	{
		var zone = Obj(name, position);
		Zone("EntryColl", position, new Vector3(entry, 3, entry), zone.transform, 1.5f);
		Zone("ExitColl", position, new Vector3(exit, 3, exit), zone.transform, 1.5f);
		return zone;
	}

	static void PlayerZoneEvent(GameObject zone, MonoBehaviour triggerEvent)
	{
		triggerEvent.enabled = false;
		Add<Trigger>(zone).triggerEvent = triggerEvent;
	}

	// Prints what changes on the player, its bow and its camera, one line per change ("player at T: what: value").
	static Watcher PlayerWatch(GameObject player, GameObject target)
	{
		string[] states = { "idle", "move", "jump", "aim", "release", "dodge", "flinch" };
		var w = Add<Watcher>(new GameObject("PlayerWatch"));
		w.line_ = "player at {0:0.00}s: {1}: {2}";
		var cc = (CharController)player.GetComponent(typeof(CharController));
		var anim = (Animator)player.GetComponent(typeof(Animator));
		var head = (HeadLookController)player.GetComponent(typeof(HeadLookController));
		var rig = (CameraController)Camera.main.GetComponent(typeof(CameraController));
		var et = (EnemyTarget)target.GetComponent(typeof(EnemyTarget));
		var pss = typeof(CharController).GetField("pss_", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
		w.Add("state", () => states[cc.fsm_.curr_]);
		w.Add("charge", () => pss.GetValue(cc).ToString());
		w.Add("aim target", () => cc.currEnemyFound_ && cc.currEnemyTrans_ ? cc.currEnemyTrans_.name : "-");
		w.Add("animator", () => "ShootState " + anim.GetInteger("ShootState") + ", Dodge " + anim.GetBool("Dodge") + ", Knockback " + anim.GetBool("Knockback")
			+ ", FlinchType " + anim.GetFloat("FlinchType") + ", Interact " + anim.GetBool("Interact") + ", FlavourIdleType " + anim.GetInteger("FlavourIdleType")
			+ ", Grounded " + anim.GetBool("Grounded"));
		w.Add("head look", () => head.effect <= 0 ? "off" : head.effect >= 1 ? "on " + head.target : "turning");
		w.Add("arrows", () => GameObject.FindGameObjectsWithTag("Arrow").Length + " in flight");
		w.Add("ArcheryTarget", () => et ? "hp " + et.hp_ : "gone");
		w.Add("cam behaviour", () => rig.currCamBehaviour.ToString());
		var distortion = GameObject.Find("CamDistortionEffect").renderer;
		w.Add("hit distortion", () => distortion.enabled ? "shown" : "hidden");
		Renderer held = player.transform.Find("Spine/Lantern").renderer, swapped = player.transform.Find("Spine/LanternInteractMesh").renderer;
		var light = (Light)GameObject.Find("ButtonLanternLight").GetComponent(typeof(Light));
		w.Add("lanterns", () => "held " + (held.enabled ? "shown" : "hidden") + ", interact mesh " + (swapped.enabled ? "shown" : "hidden")
			+ ", ButtonLanternLight " + (light.enabled ? "on" : "off"));
		w.Add("reticle", () => GUI.Drawn.Exists(d => d.Contains("Reticle")) ? "drawn" : "-");
		return w;
	}
}
