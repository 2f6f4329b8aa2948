// The host's player: the object tagged Player with its scripts, body and colliders, and the camera rig
// tagged MainCamera with its behaviours in CamBehaviours order (main, area, cinematic, aim).
using UnityEngine;

public static partial class Scenes
{
	public static GameObject Player(Vector3 position)
	{
		var player = Obj("Player", position, null, "Player");
		// A body with gravity (the motor adds none); its capsule rests on the ground.
		Add<Rigidbody>(player);
		var capsule = Add<CapsuleCollider>(player);
		capsule.center = new Vector3(0, 0.9f, 0);
		capsule.height = 1.8f;
		capsule.radius = 0.3f;
		var controller = Add<CharacterController>(player);
		controller.center = new Vector3(0, 0.9f, 0);
		controller.height = 1.8f;
		controller.radius = 0.3f;
		// The states the scripts ask about: the roll and the interaction block input and hits while they play.
		var anim = Add<Animator>(player);
		anim.AddState("Idle", 1);
		anim.AddState("DodgeRoll", 0.8f, "Dodge", true, "Idle");
		anim.AddState("Interact", 3.4f, "Interact", true, "Idle");
		var motor = Add<CharPhysMotor>(player);
		var cc = Add<CharController>(player);
		var head = Obj("Head", position + new Vector3(0, 1.65f, 0), player.transform).transform;
		cc.spineTrans_ = Obj("Spine", position + new Vector3(0, 1.2f, 0), player.transform).transform;
		cc.arrowSpawnerTrans_ = Obj("ArrowSpawner", position + new Vector3(0.2f, 1.4f, 0.5f), player.transform).transform;
		Add<SkinnedMeshRenderer>(Obj("Arrow_shooting01", cc.spineTrans_));
		Add<SkinnedMeshRenderer>(Obj("Lantern", cc.spineTrans_.position, cc.spineTrans_, "Lantern"));
		Add<MeshRenderer>(Obj("LanternInteractMesh", cc.spineTrans_));
		Add<HeadLookController>(player).head = head;
		Add<CharIKAttraction>(player);
		Add<TriggerActor>(player);
		cc.enemyMaxRange_ = 30;
		cc.enemyAimAngle_ = 0.95f;
		cc.dodgeForce_ = 12;
		cc.prefabShot = ArrowPrefab();
		cc.prefabFakeArrowParent = Add<FakeArrowParent>(Prefab(Obj("FakeArrowParent"))).transform;
		cc.prefabFakeArrow = Add<FakeArrow>(Prefab(Obj("FakeArrow"))).transform;
		cc.prefabPerfectIndicator_ = Effect("PerfectIndicator", 0.5f);
		cc.prefabGetHit_ = Effect("GetHitEffect", 0.5f);
		var indicator = Obj("TargetIndicator", Vector3.zero, null, "TargetIndicator");
		Add<TargetIndicator>(indicator);
		Add<MeshRenderer>(Obj("Targetting", indicator.transform));
		cc.prefabTargetIndicator_ = Prefab(indicator).transform;
		motor.soundTags_ = new SoundTags { jumpSound_ = "Jump", landSound_ = "Land", runSound_ = "Run", walkSound_ = "Walk" };
		motor.particlePrefabs_.prefabDodgeParticles_ = Effect("DodgeDust", 0.5f);
		motor.particlePrefabs_.prefabLandParticles_ = Effect("LandDust", 0.5f);
		Sounds(player.transform, "Jump", "Land", "Run", "Walk", "BowDraw", "ArrowLaunchNormal", "ArrowLaunchOvercharge", "HouYiDodge", "HouYiOnHit");
		Add<Reticle>(player).reticleImage = Tex("Reticle", 64, 64);

		var cam = Obj("Main Camera", position + new Vector3(0, 2, -3), null, "MainCamera");
		Add<Camera>(cam);
		var rig = Add<CameraController>(cam);
		rig.xForm = cam.transform;
		rig.collisionIgnoreTags.Add("Player");
		var follow = Add<PlayerCamera>(cam);
		follow.cam = cam.GetComponent(typeof(Camera)) as Camera;
		follow.controller = rig;
		follow.sensitivity = new LookSensitivity { x = 7, y = 7, wheel = 5, ease = 0.1f };
		follow.limits = new LookLimits { yMin = -15, yMax = 50, distMin = 2, distMax = 7 };
		follow.collisionIgnoreTags.Add("Player");
		var area = Add<AreaCamera>(cam);
		area.controller = rig;
		var cine = Add<CinematicCamera>(cam);
		cine.controller = rig;
		var aim = Add<AimCamera>(cam);
		aim.controller = rig;
		aim.aimTarget = cc.spineTrans_;
		aim.collisionIgnoreTags.Add("Player");
		rig.camBehaviourList.AddRange(new MonoBehaviour[] { follow, area, cine, aim });
		area.enabled = cine.enabled = aim.enabled = false;
		// The hit distortion in front of the lens, and the image effects the number keys toggle.
		Add<MeshRenderer>(Obj("CamDistortionEffect", cam.transform));
		var heat = Add<CameraCheckHeatDistortion>(cam);
		var fx = Add<CamFXToggle>(cam);
		fx.component1 = heat;
		fx.component2 = Add<SunShafts>(cam);
		return player;
	}

	// The shot: a body, a small box, the Arrow script and its trail, on the player's projectile layer.
	static Transform ArrowPrefab()
	{
		var arrow = Obj("Arrow", Vector3.zero, null, "Arrow");
		arrow.layer = (int)GameLayers.PROJECTILEPLAYER;
		Add<Rigidbody>(arrow);
		Add<BoxCollider>(arrow).size = new Vector3(0.1f, 0.1f, 0.6f);
		Add<TrailRenderer>(arrow);
		var a = Add<Arrow>(arrow);
		a.prefabHitEffect_ = Effect("HitEffect", 0.5f);
		a.prefabHitWeakPointEffect_ = Effect("HitWeakPointEffect", 0.5f);
		a.prefabHitEffectNull_ = Effect("HitEffectNull", 0.5f);
		Prefab(arrow);
		return arrow.transform;
	}
}
