// The host's player: the object tagged Player with its scripts, body and colliders, and the camera rig
// tagged MainCamera with its behaviours in CamBehaviours order (main, area, cinematic, aim).
using UnityEngine;

public static partial class Scenes
{
	public static GameObject Player(Vector3 position)
	{
		var player = Obj("Player", position, null, "Player");
		var body = Add<Rigidbody>(player);
		body.isKinematic = true;
		var capsule = Add<CapsuleCollider>(player);
		capsule.center = new Vector3(0, 0.9f, 0);
		capsule.height = 1.8f;
		capsule.radius = 0.3f;
		var controller = Add<CharacterController>(player);
		controller.center = new Vector3(0, 0.9f, 0);
		controller.height = 1.8f;
		controller.radius = 0.3f;
		Add<Animator>(player);
		var motor = Add<CharPhysMotor>(player);
		var cc = Add<CharController>(player);
		cc.spineTrans_ = Obj("Spine", position + new Vector3(0, 1.2f, 0), player.transform).transform;
		cc.arrowSpawnerTrans_ = Obj("ArrowSpawner", position + new Vector3(0.2f, 1.4f, 0.5f), player.transform).transform;
		motor.soundTags_ = new SoundTags { jumpSound_ = "Jump", landSound_ = "Land", runSound_ = "Run", walkSound_ = "Walk" };
		Sounds(player.transform, "Jump", "Land", "Run", "Walk");
		Add<Reticle>(player).reticleImage = Tex("Reticle", 64, 64);

		var cam = Obj("Main Camera", position + new Vector3(0, 2, -3), null, "MainCamera");
		Add<Camera>(cam);
		var rig = Add<CameraController>(cam);
		rig.xForm = cam.transform;
		var follow = Add<PlayerCamera>(cam);
		follow.cam = cam.GetComponent(typeof(Camera)) as Camera;
		follow.controller = rig;
		follow.sensitivity = new LookSensitivity();
		follow.limits = new LookLimits();
		var area = Add<AreaCamera>(cam);
		area.controller = rig;
		var cine = Add<CinematicCamera>(cam);
		cine.controller = rig;
		var aim = Add<AimCamera>(cam);
		aim.controller = rig;
		aim.aimTarget = cc.spineTrans_;
		rig.camBehaviourList.AddRange(new MonoBehaviour[] { follow, area, cine, aim });
		area.enabled = cine.enabled = aim.enabled = false;
		return player;
	}
}
