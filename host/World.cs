// The host's world objects: trigger zones, cinematics, the lantern gate, sounds and effects, with the
// field values, children, clips and clip events the scenes would hold. Level_1's road runs west of the
// start: its zones lie along z = 0 from x = -60 to -100 (walk with Horizontal -1); the rest sits at
// x <= -100. WorldWatch prints what a player would see or hear change in these objects.
using System;
using System.Globalization;
using UnityEngine;

public static partial class Scenes
{
	static partial void WorldObjects(string scene)
	{
		if (scene == "Level_1") WorldLevel1();
		if (scene == "Level_2") WorldLevel2();
	}

	static Animation Anim(GameObject go, bool auto, params AnimationClip[] clips)
	{
		var anim = Add<Animation>(go);
		anim.playAutomatically = auto;
		foreach (AnimationClip c in clips) anim.AddClip(c, c.name);
		return anim;
	}

	static AnimationClip AnimClip(string name, float length, params AnimationEvent[] events)
	{
		var clip = new AnimationClip { name = name, length = length };
		foreach (AnimationEvent e in events) clip.AddEvent(e);
		return clip;
	}

	static AnimationEvent Event(float time, string function, int i = 0, float f = 0, string s = null)
	{
		return new AnimationEvent { time = time, functionName = function, intParameter = i, floatParameter = f, stringParameter = s };
	}

	// What a player would see or hear change in these objects, printed by the scene's WorldWatch.
	static Watcher worldWatch_;
	static void Watch(string label, Func<string> state) { worldWatch_.Add(label, state); }

	static string OnOff(bool b) { return b ? "on" : "off"; }

	// The player's pieces the world needs: TriggerActor (routes EntryColl/ExitColl) and the UI's letterbox.
	static CharController WorldPlayer()
	{
		GameObject player = GameObject.FindWithTag("Player");
		if (player.GetComponent(typeof(TriggerActor)) == null) Add<TriggerActor>(player);
		var letterbox = (CineLetterBoxes)GameObject.FindWithTag("CineLetterBoxes").GetComponent(typeof(CineLetterBoxes));
		worldWatch_ = Add<Watcher>(Obj("WorldWatch"));
		worldWatch_.line_ = "world at {0:0.00}s: {1}: {2}";
		worldWatch_.quiet_ = true;
		Watch("letterbox", () => OnOff(letterbox.inCine_));
		if (UnityEngine.Object.FindObjectOfType(typeof(LanternFire)) == null) Add<LanternFire>(Obj("LanternFire")).guiStyle = new GUIStyle();
		var sfx = (SFXManager)player.transform.Find("SFXManager").GetComponent(typeof(SFXManager));
		foreach (SoundCue cue in sfx.soundCueList)
		{
			SoundCue c = cue;
			Watch("player sound " + c.name, () => c.GetComponent<AudioSource>().isPlaying ? "plays" : "-");
		}
		var cc = (CharController)player.GetComponent(typeof(CharController));
		Watch("player control", () => OnOff(cc.PlayerControlActive()));
		return cc;
	}

	static void WorldLevel1()
	{
		CharController cc = WorldPlayer();
		Transform player = cc.transform;

		// ---- cinematics: a debug key (c) starts the intro, whose clip events drive a stand-in actor,
		// walk the player a few steps, lock and free control, and switch the lamps on.
		var camPoint = Obj("IntroCamPoint", new Vector3(-100, 4, -10));
		camPoint.transform.LookAt(new Vector3(-100, 1, 0));
		var bird = Obj("Bird", new Vector3(-106, 6, 0));
		var birdDummy = Add<ActorDummy>(Obj("BirdDummy", new Vector3(-102, 3, 2)));
		birdDummy.actorTransform = bird.transform;
		birdDummy.actorControl = cc;
		var intro = Obj("IntroCinematic", new Vector3(-100, 0, 0));
		var introAnim = Anim(intro, false,
			AnimClip("IntroPan", 2,
				Event(0, "StartLetterBox"), Event(0.1f, "EnableDummy", 0), Event(0.2f, "MoveEvent", 0, 2, "Walk"),
				Event(1.2f, "StopMoveEvent", 0, 0, "Walk"), Event(1.5f, "DummyPlayAnimation", 0, 0, "Interact"),
				Event(1.9f, "DropDummy", 0)),
			AnimClip("IntroClose", 1.5f,
				Event(0.2f, "SetPlayerControlInactve"), Event(0.5f, "EnableTargets"), Event(1.0f, "DummyStopAnimation", 0, 0, "Interact"),
				Event(1.4f, "EndLetterBox")));
		var cine = Add<CinematicEvent>(intro);
		cine.cineCameraTrans = camPoint.transform;
		cine.cineCamAnimation = introAnim;
		cine.enabled = false;
		Add<DummyActorEvents>(intro).dummyActors.Add(birdDummy);
		Add<HouyiCineControls>(intro);
		Add<Event_FusangBird>(intro).pointList.Add(Obj("IntroWalkPoint", new Vector3(-3, 0, 0)).transform);
		Add<CineBasicControls>(intro);
		var menuLetterbox = (CineLetterBoxes)GameObject.FindWithTag("Menu").GetComponent(typeof(CineLetterBoxes));
		Watch("menu letterbox", () => OnOff(menuLetterbox.inCine_));
		Add<GeneralAnimEvent>(intro);
		var lampTimer = Add<TimedEnable>(Obj("LampTimer", new Vector3(-100, 0, 4)));
		lampTimer.time = 1;
		lampTimer.enabled = false;
		Add<EventTrigger>(intro).targetEvents.Add(lampTimer);
		var key = Add<ScriptTrigger>(Obj("IntroKey", new Vector3(-100, 0, 0)));
		key.triggerEvent = cine;
		key.input = "c";
		Watch("IntroCinematic", () => OnOff(cine.enabled) + (introAnim.isPlaying ? ", playing" : "") + (cine.cineComplete_ ? ", complete" : ""));
		Watch("camera", () => ((CameraController)Camera.main.GetComponent(typeof(CameraController))).currCamBehaviour.ToString());
		Watch("Bird", () => bird.activeSelf ? "at " + bird.transform.position : "hidden");

		// ---- effects at x <= -100: the lamps (switched on by the intro's timer), a scrolling
		// waterfall, a flipbook, a billboard, falling leaves, a glider and the fog.
		var lamp = Obj("Lamp", new Vector3(-104, 3, 4));
		var lampLight = Add<Light>(lamp);
		lampLight.intensity = 0;
		var flicker = Add<LightFlicker>(lamp);
		flicker.minIntensity = 0.5f;
		flicker.enabled = false;
		lampTimer.targetComponents.Add(flicker);
		var waterfall = Obj("Waterfall", new Vector3(-110, 5, 10));
		Add<MeshRenderer>(waterfall).sharedMaterials = new[] { new Material { name = "Rock" }, new Material { name = "Water" } };
		var scroll = Add<MovingTexture>(waterfall);
		scroll.uvAnimationRate = new Vector2(0, 1);
		scroll.enabled = false;
		lampTimer.targetComponents.Add(scroll);
		Watch("Lamp", () => OnOff(flicker.enabled) + (lampLight.intensity > 0.4f ? ", lit" : ", dark"));
		Watch("Waterfall", () => OnOff(scroll.enabled) + ", offset v " + Mathf.Floor(waterfall.renderer.materials[1].GetTextureOffset("_MainTex").y));

		var flipbook = Obj("FireFlipbook", new Vector3(-104, 1, 6));
		Add<MeshRenderer>(flipbook).sharedMaterial = new Material { name = "FireSheet" };
		var sheet = Add<AnimatedTexture>(flipbook);
		sheet.tilemap = new Vector2(4, 2);
		sheet.animFPS = 4;
		sheet.loop = false;
		Watch("FireFlipbook", () => flipbook ? "frame " + sheet.index + " offset " + flipbook.renderer.sharedMaterial.GetTextureOffset("_MainTex") : "gone");
		var sprite = Obj("CloudSprite", new Vector3(-108, 8, 6));
		Add<BillboardEffect>(sprite).offset = 1;
		var leaf = Obj("Leaf", new Vector3(-106, 10, 6));
		Add<Falling>(leaf);
		Add<Temporary>(leaf).life = 4;
		Watch("Leaf", () => leaf ? "at height " + Mathf.Round(leaf.transform.position.y) : "gone");
		var lantern = Obj("SkyLantern", new Vector3(-120, 20, 20));
		Add<TestTranslate>(lantern).targetTransform = Obj("SkyLanternTarget", new Vector3(-200, 10, 20)).transform;
		var wall = Obj("CollisionWall", new Vector3(-112, 1, -6));
		Add<BoxCollider>(wall).size = new Vector3(1, 2, 6);
		Add<MeshRenderer>(wall);
		Add<ToggleCollisionMesh>(wall).toggleMesh = false;
		Watch("CollisionWall mesh", () => OnOff(wall.renderer.enabled));
		RenderSettings.fogEndDistance = 300;
		Add<FogAdjustment>(Obj("Fog", new Vector3(-100, 0, 0)));
		Watch("fog end", () => RenderSettings.fogEndDistance >= 1100 ? "1100+" : "under 1100");
		var wheel = Obj("WaterWheel", new Vector3(-105, 2, -6));
		var wheelBody = Add<Rigidbody>(wheel);
		wheelBody.useGravity = false;
		wheelBody.angularDrag = 0.5f;
		var wheelSfx = Add<WaterWheelSFX>(wheel);
		wheelSfx.rigidBody = wheelBody;
		wheelSfx.audioSource = Sound(wheel, "WheelCreak", 0.5f);
		wheelSfx.audioSource.loop = true;
		wheelSfx.magnitudeThreshold = 1;
		var wheelSplash = Add<PlayAudioOnPhysRotate>(wheel);
		wheelSplash.rigidBody = wheelBody;
		wheelSplash.audioSource = Sound(wheel, "WheelSplash", 1);
		Add<Sluice>(wheel).spin = new Vector3(0, 0, 3);
		Watch("WaterWheel", () => (wheelSfx.audioSource.isPlaying ? "creaks" : "quiet") + (wheelSplash.audioSource.isPlaying ? ", splashes" : ""));
		var pond = Zone("Pond", new Vector3(-110, 0, -10), new Vector3(4, 1, 4));
		var boulder = Obj("Boulder", new Vector3(-110, 6, -10));
		Add<SphereCollider>(boulder);
		Add<Rigidbody>(boulder);
		var splash = Prefab(Obj("Splash"));
		Add<Temporary>(splash).life = 0.5f;
		var splasher = Add<ParticleOnTriggerWithGO>(pond);
		splasher.targetGameObject = boulder;
		splasher.particles_ = splash.transform;
		Watch("Pond", () => GameObject.Find("Splash(Clone)") ? "splash" : "calm");

		WorldRoad(cc);
	}

	// The road west of the start, in the order a walk west meets it.
	static void WorldRoad(CharController cc)
	{
		var ground = Obj("WestRoad", new Vector3(-64, -0.5f, 0));
		Add<BoxCollider>(ground).size = new Vector3(132, 1, 40);
		Vector3 across = new Vector3(1, 3, 8);

		// x -60: a Trigger zone rings the bell while the player is between its entry and exit.
		var bell = Obj("BellTower", new Vector3(-63, 0, 5));
		var bellPlay = Add<PlayAudioOnEnabled>(bell);
		bellPlay.audioSource = Sound(bell, "Bell", 3);
		bellPlay.enabled = false;
		var bellZone = Obj("BellZone", new Vector3(-62, 0, 0));
		Add<Trigger>(bellZone).triggerEvent = bellPlay;
		Zone("EntryColl", new Vector3(-60, 1, 0), across, bellZone.transform);
		Zone("ExitColl", new Vector3(-65, 1, 0), across, bellZone.transform);
		Watch("BellTower", () => OnOff(bellPlay.enabled) + (bellPlay.audioSource.isPlaying ? ", rings" : ""));

		// x -64: the village music trigger arms the swell at x -70 (gong, then the second village's music).
		var swell = Add<SecondVillageSwellTrigger>(Zone("VillageSwell", new Vector3(-70, 1, 0), across));
		swell.gongSwellShort = Sound(swell.gameObject, "GongSwell", 2);
		Add<SecondVillageMusicTrigger>(Zone("VillageMusic", new Vector3(-64, 1, 0), across)).swell = swell;
		var bgm = (AudioSource)GameObject.Find("AudioManager").GetComponent(typeof(AudioSource));
		Watch("gong", () => swell.gongSwellShort.isPlaying ? "sounds" : "quiet");
		Watch("music", () => bgm.isPlaying ? bgm.clip.name + " at volume " + bgm.volume.ToString("0.0", CultureInfo.InvariantCulture) : "none");

		// x -67: a TriggerBox tells its listeners: spikes (collider), a fire trap (particles, colliders,
		// meshes) and a windmill (its animation).
		var box = Add<TriggerBox>(Zone("TrapBox", new Vector3(-67, 1, 0), across));
		var spikes = Obj("Spikes", new Vector3(-69, 0, 4));
		var spikeBox = Add<BoxCollider>(spikes);
		spikeBox.enabled = false;
		box.listeners_.Add(Add<TriggerListener>(spikes));
		Add<TriggeredCollision>(spikes);
		var trap = Obj("FireTrap", new Vector3(-69, 0, -4));
		box.listeners_.Add(Add<TriggerListener>(trap));
		Add<TriggeredCollisionAndParticles>(trap);
		var flames = Add<ParticleSystem>(Obj("Flames", trap.transform));
		var trapMesh = Add<MeshRenderer>(Obj("Grate", trap.transform));
		var trapHot = Add<BoxCollider>(Obj("HotZone", trap.transform));
		var mill = Obj("Windmill", new Vector3(-72, 0, 8));
		var millAnim = Anim(mill, false, AnimClip("Turn", 2));
		box.listeners_.Add(Add<TriggerListener>(mill));
		Add<EnvAnimControls>(mill);
		Watch("Spikes", () => OnOff(spikeBox.enabled));
		Watch("FireTrap", () => "flames " + OnOff(flames.enableEmission) + ", grate " + OnOff(trapMesh.enabled) + ", hot " + OnOff(trapHot.enabled));
		Watch("Windmill", () => millAnim.isPlaying ? "turns" : "still");

		// x -72: a TouchTrigger runs the spark emitter while the player stands in it.
		var emitter = Add<VFX_TestEmitter>(Obj("SparkEmitter", new Vector3(-73, 2, 4)));
		emitter.interval = 0.2f;
		var spark = Prefab(Obj("Spark"));
		spark.layer = 8;
		Add<Temporary>(spark).life = 0.3f;
		Add<PrintLayer>(spark);
		emitter.vfx = spark.transform;
		emitter.enabled = false;
		Add<TouchTrigger>(Zone("SparkZone", new Vector3(-73, 1, 0), new Vector3(2, 3, 8))).targetComponent = emitter;
		Watch("SparkEmitter", () => OnOff(emitter.enabled));

		// x -75: a MyTriggerBox pulse and a cicada sound zone.
		var ambush = Zone("AmbushBox", new Vector3(-75, 1, 0), across);
		Add<MeshRenderer>(ambush);
		var pulse = Add<MyTriggerBox>(ambush);
		Watch("AmbushBox", () => pulse.isTriggered ? "triggered" : "-");
		var cicadas = Zone("CicadaZone", new Vector3(-76, 1, 0), across);
		Add<PlaySoundOnTrigger>(cicadas).audioSourceList = new[] { Sound(cicadas, "Cicadas", 4) };
		Watch("CicadaZone", () => cicadas.audio.isPlaying ? "cicadas" : "quiet");

		// x -78: a crate the player pushes (it wakes and scrapes) and bumps (a knock).
		var crate = Obj("Crate", new Vector3(-78.5f, 0.5f, 0));
		Add<BoxCollider>(crate);
		var crateBody = Add<Rigidbody>(crate);
		var scrape = Add<PlayAudioOnPhysMove>(crate);
		scrape.rigidBody = crateBody;
		scrape.audioSource = Sound(crate, "CrateScrape", 1);
		var knock = Sound(crate, "CrateKnock", 0.5f);
		Add<PlaySoundOnCollision>(crate).audioSource = knock;
		Watch("Crate", () => (scrape.audioSource.isPlaying ? "scrapes" : "-") + (knock.isPlaying ? ", knocks" : ""));

		// x -80: a cutscene zone (CutsceneTrigger) shows the shrine; in the view zone the camera ray on
		// the shrine brings up its subtitle.
		var shrine = Obj("Shrine", new Vector3(-84, 1.5f, 12));
		Add<BoxCollider>(shrine).size = new Vector3(3, 3, 3);
		var checker = Add<ViewTriggerChecker>(shrine);
		var subtitle = Add<GameObjectSubtitle>(shrine);
		subtitle.viewTriggerChecker = checker;
		subtitle.subtitleToShow = "An old shrine to the moon.";
		var view = Zone("ShrineView", new Vector3(-83, 1, 0), new Vector3(6, 4, 8));
		view.tag = "ViewTriggerZone";
		var viewZone = Add<ViewTriggerZone>(view);
		viewZone.viewTriggerChecker = checker;
		viewZone.goSubtitle = subtitle;
		var ray = Add<ViewTriggerRaycast>(Camera.main.gameObject);
		ray.enabled = false;
		var shrineCam = Obj("ShrineCamPoint", new Vector3(-83, 2.5f, 1));
		shrineCam.transform.LookAt(shrine.transform.position);
		var shrineCine = Obj("ShrineCinematic", new Vector3(-84, 0, 0));
		var shrineEvent = Add<CinematicEvent>(shrineCine);
		shrineEvent.cineCameraTrans = shrineCam.transform;
		shrineEvent.cineCamAnimation = Anim(shrineCine, false, AnimClip("ShrinePan", 3));
		shrineEvent.enabled = false;
		var cutscene = Obj("ShrineCutscene", new Vector3(-80, 0, 0));
		Add<CutsceneTrigger>(cutscene).triggerEvent = shrineEvent;
		Zone("EntryColl", new Vector3(-80, 1, 0), across, cutscene.transform);
		Watch("ShrineCinematic", () => OnOff(shrineEvent.enabled) + (shrineEvent.cineCamAnimation.isPlaying ? ", playing" : ""));
		Watch("shrine in view", () => ray.enabled && checker.inView ? "yes" : "no");

		// x -86, -88: two switches light their gate lanterns (Fire2); both lit open the Kong Ming gate.
		var gate = Obj("KongMingGate", new Vector3(-98, 0, 0));
		Add<BoxCollider>(gate).size = new Vector3(1, 4, 10);
		var kmg = Add<KongMingGate>(gate);
		kmg.anim = Anim(gate, false, AnimClip("GateOpen", 2));
		kmg.gateBGM = Sound(gate, "GateTheme", 6);
		kmg.gateOpenAudio = Sound(gate, "GateRumble", 2);
		kmg.turnOffBGM = true;
		kmg.componentEnabler = Add<ComponentEnabler>(gate);
		kmg.componentEnabler.delayTime = 1;
		kmg.componentEnabler.enabled = false;
		var torch = Obj("GateTorchFire", new Vector3(-97, 2, 5));
		torch.SetActive(false);
		var starter = Add<TorchStarter>(Obj("GateTorch", new Vector3(-97, 0, 5)));
		starter.torchVFX = torch.transform;
		starter.enabled = false;
		kmg.componentEnabler.targetComponents.Add(starter);
		for (int i = 1; i <= 2; i++)
		{
			var post = Obj("GateLantern" + i, new Vector3(-96, 2, i == 1 ? 3 : -3));
			var lit = Add<GateLantern>(post);
			lit.lanternLight = Add<Light>(post);
			lit.lanternLight.intensity = 0;
			lit.gate = kmg;
			lit.enabled = false;
			kmg.lanterns.Add(lit);
			var sw = Zone("LanternSwitch" + i, new Vector3(-84 - 2 * i, 1, 0), new Vector3(1.5f, 3, 8));
			var button = Add<Button>(sw);
			button.targetComponents.Add(lit);
			button.useText = "press Fire2 to light the lantern";
			var state = Add<GateSwitchState>(sw);
			state.btn = button;
			lit.gateSwitchState = state;
			Watch("GateLantern" + i, () => (lit.activated ? "lit" : "unlit") + ", light " + Mathf.Floor(lit.lanternLight.intensity) + ", switch " + OnOff(button.enabled));
		}
		Watch("KongMingGate", () => (kmg.gateBGM.isPlaying ? "theme plays" : "no theme") + (kmg.anim.isPlaying ? ", opening" : "") + (kmg.gateOpenAudio.isPlaying ? ", rumbles" : ""));
		Watch("GateTorchFire", () => torch.activeSelf ? "burning" : "out");

		// x -90: the moon gate dissolves in after 15 s, then carries the player back to x -58.
		var moon = Obj("MoonGate", new Vector3(-92, 1, -6));
		Add<MeshRenderer>(moon).sharedMaterial = new Material { name = "Dissolve" };
		Add<BoxCollider>(moon).size = new Vector3(1, 3, 3);
		Sound(moon, "MoonChime", 6);
		var dissolve = Add<MoongateDissolve>(moon);
		dissolve.playerTargetPos = Obj("MoonGateExit", new Vector3(-58, 0, 0));
		Watch("MoonGate", () => "dissolve " + Mathf.Floor(moon.renderer.material.GetFloat("_DissolveVal") * 4) / 4 + (moon.collider.isTrigger ? ", open" : ", solid") + (moon.audio.isPlaying ? ", chimes" : ""));

		// Off the road at x -62, z -8: receiving the lantern (a TriggerBox tells the cutscene, which takes
		// control, and its animation, whose last event gives control back once the lantern is the player's).
		var gift = Add<TriggerBox>(Zone("LanternGiftBox", new Vector3(-62, 1, -8), new Vector3(3, 3, 3)));
		var receive = Obj("ReceiveLantern", new Vector3(-62, 0, -10));
		gift.listeners_.Add(Add<TriggerListener>(receive));
		var cutsceneLantern = Add<ReceivingLanternCutscene>(receive);
		var receiveAnim = Obj("ReceiveLanternAnim", new Vector3(-62, 0, -10));
		Anim(receiveAnim, false, AnimClip("ReceiveLantern", 2.2f, Event(2.2f, "SetPlayerControlActive")));
		gift.listeners_.Add(Add<TriggerListener>(receiveAnim));
		Add<EnvAnimControls>(receiveAnim);
		Add<HouyiCineControls>(receiveAnim);
		var worldLantern = Obj("Lantern_Interactable", new Vector3(-62, 1, -10), null, "Lantern");
		Add<MeshRenderer>(Obj("Lantern_Interactable_Mesh", worldLantern.transform));
		cutsceneLantern.playerLanternPt = Obj("PlayerLanternPoint", cc.transform.position + new Vector3(0.3f, 1, 0), cc.transform).transform;
		var carried = Obj("PlayerLanternMesh", cc.transform);
		carried.SetActive(false);
		cutsceneLantern.playerLanternMesh = carried.transform;
		Watch("lantern", () => "world " + worldLantern.tag + (GameObject.Find("Lantern_Interactable_Mesh") ? " shown" : " hidden") + ", player's " + cutsceneLantern.playerLanternPt.tag + (carried.activeSelf ? " shown" : " hidden"));

		// The waterfall's sound, by area and occluded by what stands between.
		var fallSound = Obj("WaterfallSound", new Vector3(-110, 1, 0));
		Sound(fallSound, "Waterfall", 10).loop = true;
		fallSound.audio.playOnAwake = true;
		Add<VolumeControl>(fallSound).volumeType = VolumeType.BGS;
		Add<MeshRenderer>(Obj("MinimumDistance", fallSound.transform));
		Add<MeshRenderer>(Obj("MaximumDistance", fallSound.transform));
		var area = Add<SoundArea>(fallSound);
		area.minimumArea = 30;
		area.maximumArea = 100;
		area.occludeSound = true;
		Watch("WaterfallSound", () => "volume " + fallSound.audio.volume.ToString("0.0", CultureInfo.InvariantCulture));
	}

	// The end of the game, west of Level_2's start: the boss battle's end (or the debug key e) plays the
	// ending, whose last event fades to white and returns to Level_1 as a first start.
	static void WorldLevel2()
	{
		WorldPlayer();
		var camPoint = Obj("EndingCamPoint", new Vector3(-100, 6, -12));
		camPoint.transform.LookAt(new Vector3(-100, 8, 20));
		var ending = Obj("EndingCinematic", new Vector3(-100, 0, 0));
		var cine = Add<CinematicEvent>(ending);
		cine.cineCameraTrans = camPoint.transform;
		cine.cineCamAnimation = Anim(ending, false, AnimClip("Ending", 3, Event(0.5f, "SetPlayerControlInactve"), Event(3, "FadeOutToMenu")));
		cine.HoldLastView_ = true;
		cine.enabled = false;
		Add<HouyiCineControls>(ending);
		var fade = Add<AE_EndGameCine>(ending);
		fade.fadeTex = ScreenTexture("EndFade");
		fade.fadeTime = 2;
		var key = Add<ScriptTrigger>(Obj("EndingKey", new Vector3(-100, 0, 0)));
		key.triggerEvent = cine;
		key.input = "e";
		// Switched on when the boss dies (or escapes): once the boss has dissolved, it starts the ending.
		var end = Add<ComponentEnabler>(BossBattleEnd);
		end.delayTime = 12;
		end.targetComponents.Add(cine);
		Watch("EndingCinematic", () => OnOff(cine.enabled) + (cine.cineCamAnimation.isPlaying ? ", playing" : ""));
		Watch("end fade", () => { var t = GameObject.Find("EndFade(Clone)"); return t ? "alpha " + Mathf.Floor(((GUITexture)t.GetComponent(typeof(GUITexture))).color.a * 4) / 4 : "-"; });
	}
}

// The scene's stand-in for the river that Unity's physics would bring: the sluice opens at 3 s and
// the water spins the resting wheel once.
public class Sluice : MonoBehaviour
{
	public Vector3 spin;
	public float openAt = 3;

	void FixedUpdate()
	{
		if (openAt < 0 || (openAt -= Time.fixedDeltaTime) > 0) return;
		rigidbody.angularVelocity = spin;
		openAt = -1;
	}
}
