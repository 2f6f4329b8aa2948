// Triggers, cinematics, the lantern gate, sounds and effects, through the host's Level_1/Level_2 world.
// The test carries the player along the road (6 units a second) as the motor would walk it.
using System.Linq;
using UnityEngine;
using Xunit;

public class WorldTests : GameTest
{
	static GameObject player_;

	static void Level(string name)
	{
		Host.Boot(name);
		Frames(2);
		player_ = GameObject.FindWithTag("Player");
		player_.transform.position = new Vector3(-56, 0, 0);	// the road's start
		Frames(1);
	}

	static void WalkTo(float x, float z = 0)
	{
		Vector3 from = player_.transform.position, to = new Vector3(x, 0, z);
		int steps = Mathf.CeilToInt((to - from).magnitude / 0.1f);
		for (int i = 1; i <= steps; i++)
		{
			player_.transform.position = Vector3.Lerp(from, to, (float)i / steps);
			Frames(1);
		}
	}

	static T Get<T>(string name) where T : Component { return (T)GameObject.Find(name).GetComponent(typeof(T)); }
	static bool Playing(string name) { return Get<AudioSource>(name).isPlaying; }

	[Fact]
	public void RoadZonesSwitchTheirEventsOnEntryAndExit()
	{
		Level("Level_1");
		WalkTo(-61);
		Assert.True(Get<PlayAudioOnEnabled>("BellTower").enabled);	// Trigger: EntryColl enables the event
		Assert.True(Playing("BellTower"));
		WalkTo(-68);
		Assert.False(Get<PlayAudioOnEnabled>("BellTower").enabled);	// ExitColl disables it
		Assert.True(Get<BoxCollider>("Spikes").enabled);				// TriggerBox -> TriggerListener -> TriggeredCollision
		Assert.True(Get<ParticleSystem>("Flames").enableEmission);		// TriggeredCollisionAndParticles
		Assert.True(Get<MeshRenderer>("Grate").enabled);
		Assert.True(Get<Animation>("Windmill").isPlaying);				// EnvAnimControls
		WalkTo(-73);
		Assert.True(Get<VFX_TestEmitter>("SparkEmitter").enabled);		// TouchTrigger while inside
		Frames(40);
		Assert.Contains("log: 8", output);								// a spark (PrintLayer) was spawned
		WalkTo(-76);
		Assert.False(Get<VFX_TestEmitter>("SparkEmitter").enabled);
		Assert.Contains(output, l => l.Contains("AmbushBox: triggered"));	// MyTriggerBox pulse
		Assert.False(Get<MyTriggerBox>("AmbushBox").isTriggered);
		Assert.True(Playing("CicadaZone"));								// PlaySoundOnTrigger
		// Back through the box: without repeat_ it stays as it was.
		WalkTo(-64);
		Assert.True(Get<BoxCollider>("Spikes").enabled);
	}

	[Fact]
	public void TriggerBoxRepeatFlipsItsListenersAndCanBeRearmed()
	{
		Level("Level_1");
		var box = Get<TriggerBox>("TrapBox");
		box.repeat_ = true;
		WalkTo(-66); WalkTo(-68);
		WalkTo(-66);
		Assert.False(Get<BoxCollider>("Spikes").enabled);	// second entry: off
		Assert.False(Get<MeshRenderer>("Grate").enabled);
		box.repeat_ = false;
		WalkTo(-68);
		Assert.True(Get<BoxCollider>("Spikes").enabled);
		Assert.False(box.enabled_);
		((TriggerListener)box.GetComponent(typeof(TriggerListener))).Trigger(true);	// TriggerOn re-arms
		Assert.True(box.enabled_);
	}

	[Fact]
	public void VillageMusicNeedsTheMusicTriggerBeforeTheSwell()
	{
		Level("Level_1");
		var swell = Get<SecondVillageSwellTrigger>("VillageSwell");
		swell.transform.position = new Vector3(-62, 1, 0);	// the swell met first
		WalkTo(-63);
		Assert.True(Playing("VillageSwell"));
		Frames(160);
		Assert.NotEqual("BGM2", Get<AudioSource>("AudioManager").clip == null ? null : Get<AudioSource>("AudioManager").clip.name);
		swell.transform.position = new Vector3(-70, 1, 0);
		WalkTo(-71);
		Frames(160);
		Assert.Equal("BGM2", Get<AudioSource>("AudioManager").clip.name);
		Assert.True(Playing("AudioManager"));
	}

	[Fact]
	public void CutsceneZoneShowsTheShrineAndTheViewZoneItsSubtitle()
	{
		Level("Level_1");
		var cam = Get<CameraController>("Main Camera");
		WalkTo(-81);
		Frames(2);
		Assert.Contains("log: Starting ShrineCutscene", output);
		Assert.True(Get<CinematicEvent>("ShrineCinematic").enabled);
		Assert.Equal(2, cam.currCamBehaviour);
		Frames(90);
		Assert.True(Get<ViewTriggerChecker>("Shrine").inView);
		Assert.Contains(output, l => l.Contains("An old shrine to the moon."));
		Frames(120);
		Assert.Equal(0, cam.currCamBehaviour);
		Assert.True(Get<CinematicEvent>("ShrineCinematic").cineComplete_);
		WalkTo(-78);
		Assert.False(Get<ViewTriggerRaycast>("Main Camera").enabled);
		Assert.False(Get<GameObjectSubtitle>("Shrine").enabled);
	}

	[Fact]
	public void ThePlayersOwnCameraSeesTheShrineFromTheViewZone()
	{
		Level("Level_1");
		Press("Jump");
		Frames(100);
		player_.transform.position = new Vector3(-83.5f, 0, -1);	// in the view zone, past the cutscene's entry
		Input.SetAxis("Horizontal", -1);	// a step west and a little south: the player turns, the camera still looks north
		Input.SetAxis("Vertical", -0.1f);
		Frames(5);
		Input.SetAxis("Horizontal", 0);
		Input.SetAxis("Vertical", 0);
		Frames(120);
		Assert.Equal(0, Get<CameraController>("Main Camera").currCamBehaviour);
		Assert.True(Get<ViewTriggerChecker>("Shrine").inView);	// the view ray passes the player's side
	}

	[Fact]
	public void LanternSwitchesLightTheLanternsAndBothOpenTheGate()
	{
		Level("Level_1");
		var gate = Get<KongMingGate>("KongMingGate");
		WalkTo(-86);
		Press("Fire2");
		Frames(50);
		var first = Get<GateLantern>("GateLantern1");
		Assert.True(first.activated);
		Assert.False(Get<Button>("LanternSwitch1").enabled);	// GateSwitchState
		Assert.False(gate.gateBGM.isPlaying);
		Frames(300);
		Assert.Equal(5f, first.lanternLight.intensity);
		WalkTo(-88);
		Press("Fire2");
		Frames(50);
		Assert.True(gate.gateBGM.isPlaying);
		Assert.False(gate.anim.isPlaying);
		Frames(200);
		Assert.True(gate.anim.isPlaying);
		Assert.True(gate.gateOpenAudio.isPlaying);
		Assert.True(GameObject.Find("GateTorchFire").activeSelf);	// ComponentEnabler -> TorchStarter
	}

	[Fact]
	public void MoonGateDissolvesInOnceThenCarriesThePlayerWaitingAtIt()
	{
		Level("Level_1");
		var moon = GameObject.Find("MoonGate");
		WalkTo(-91.2f, -6);	// against the still solid gate
		Frames(10 * 60);
		Assert.True(moon.audio.isPlaying);
		Frames(60);
		Assert.True(moon.audio.time > 0.9f);	// played once, not restarted each frame
		Assert.Equal(-91.2f, player_.transform.position.x, 1);
		Frames(5 * 60);
		Assert.True(moon.collider.isTrigger);
		Assert.Equal(1f, moon.renderer.material.GetFloat("_DissolveVal"), 1);
		Assert.Equal(-58f, player_.transform.position.x, 1);	// the touching pair turned trigger: OnTriggerEnter
	}

	[Fact]
	public void ReceivingTheLanternMovesItOntoThePlayerThenGivesControlBack()
	{
		Level("Level_1");
		Press("Jump");
		Frames(200);
		WalkTo(-62, -8);
		Frames(2);
		Assert.False(Get<CharController>("Player").PlayerControlActive());
		Assert.Equal("Untagged", GameObject.Find("Lantern_Interactable").tag);
		Frames(120);
		Assert.Null(GameObject.Find("Lantern_Interactable_Mesh"));
		Assert.Equal("Lantern", GameObject.Find("PlayerLanternPoint").tag);
		Assert.NotNull(GameObject.Find("PlayerLanternMesh"));
		// The gift's animation (EnvAnimControls) gives control back: the player walks off.
		Frames(20);
		Input.SetAxis("Horizontal", -1);
		Frames(30);
		Input.SetAxis("Horizontal", 0);
		Assert.True(player_.transform.position.x < -63);
	}

	[Fact]
	public void IntroCinematicDrivesTheBirdLocksThePlayerAndHandsControlBack()
	{
		Level("Level_1");
		Press("Jump");
		Frames(200);
		var cc = Get<CharController>("Player");
		var cam = Get<CameraController>("Main Camera");
		var letterbox = (CineLetterBoxes)Object.FindObjectOfType(typeof(CineLetterBoxes));
		PressKey("c");
		Assert.Equal(2, cam.currCamBehaviour);
		Assert.True(letterbox.inCine_);
		Assert.Null(Engine.LastError);
		Frames(20);
		Assert.Equal(new Vector3(-102, 3, 2), GameObject.Find("Bird").transform.position);	// ActorDummy
		Assert.False(cc.PlayerControlActive());						// Event_FusangBird walk
		Frames(140);
		Assert.False(cc.PlayerControlActive());						// HouyiCineControls
		Assert.True(Get<TimedEnable>("LampTimer").enabled);			// EventTrigger
		Frames(60);
		Assert.True(cc.PlayerControlActive());
		Assert.Equal(0, cam.currCamBehaviour);
		Assert.False(letterbox.inCine_);
		Assert.True(Get<LightFlicker>("Lamp").enabled);				// TimedEnable
		Assert.True(Get<MovingTexture>("Waterfall").enabled);
		Frames(60);
		Assert.True(Get<Light>("Lamp").intensity > 0);
		Assert.True(GameObject.Find("Waterfall").renderer.materials[1].GetTextureOffset("_MainTex").y > 0.9f);
		// Not repeatable: the key again leaves the camera and the player alone.
		PressKey("c");
		Assert.Equal(0, cam.currCamBehaviour);
		Assert.True(cc.PlayerControlActive());
		// Nor does it replay when switched off and on again, as a zone's exit and entry would.
		var cine = Get<CinematicEvent>("IntroCinematic");
		cine.enabled = false;
		cine.enabled = true;
		Frames(30);
		Assert.True(cc.PlayerControlActive());
	}

	[Fact]
	public void EndGameCinematicFadesOutToLevel1AsAFirstStart()
	{
		Level("Level_2");
		Press("Jump");
		Frames(200);
		SaveSystem.current.saveInfo.checkpoint = 3;
		PressKey("e");
		Frames(60 * 6);
		Assert.Equal("Level_1", Application.loadedLevelName);
		Assert.Equal(0, SaveSystem.current.saveInfo.checkpoint);
		Assert.True(Screen.showCursor);
	}

	[Fact]
	public void EffectsRunFromTheLoad()
	{
		Level("Level_1");
		Assert.False(GameObject.Find("CollisionWall").renderer.enabled);	// ToggleCollisionMesh
		Frames(65);
		Assert.Equal(new Vector2(0.25f, 0), GameObject.Find("FireFlipbook").renderer.material.GetTextureOffset("_MainTex"));	// frame 5: second row
		Assert.NotNull(GameObject.Find("Splash(Clone)"));				// ParticleOnTriggerWithGO
		Frames(55);
		Assert.True(RenderSettings.fogEndDistance >= 1100);				// FogAdjustment
		Assert.Null(GameObject.Find("FireFlipbook"));					// non-looping flipbook removes itself
		Assert.True(GameObject.Find("Leaf").transform.position.y < 7);	// Falling
		Frames(150);
		Assert.Null(GameObject.Find("Leaf"));							// Temporary
	}

	[Fact]
	public void TheWaterfallsVolumeHoldsWhileThePlayerStandsStill()
	{
		Level("Level_1");
		Press("Jump");
		Frames(100);
		player_.transform.position = new Vector3(-93, 0, -2);
		Frames(30);
		var fall = Get<AudioSource>("WaterfallSound");
		float first = fall.volume, low = first, high = first;
		for (int i = 0; i < 60; i++)
		{
			Frames(1);
			low = Mathf.Min(low, fall.volume);
			high = Mathf.Max(high, fall.volume);
		}
		Assert.True(first > 0);
		Assert.Equal(low, high);	// the ray from the player's feet does not count the player's own colliders
	}

	[Fact]
	public void SoundsFollowTheirCuesAreasBodiesAndTheSfxOption()
	{
		Level("Level_1");
		// The wheel: the sluice wakes it at 3 s; the splash plays once, the creak while it turns fast.
		Frames(185);
		Assert.True(Get<WaterWheelSFX>("WaterWheel").audioSource.isPlaying && Get<PlayAudioOnPhysRotate>("WaterWheel").audioSource.isPlaying);
		// SoundArea: full inside the inner radius, a fade to the outer one, silence beyond.
		var fall = Get<AudioSource>("WaterfallSound");
		player_.transform.position = new Vector3(-100, 0, 0);
		Frames(2);
		float near = fall.volume;
		WalkTo(-70);
		float far = fall.volume;
		WalkTo(-56);
		Assert.True(near >= 0.5f && far > 0 && far < near);
		Assert.Equal(0, fall.volume);
		Assert.False(Playing("WaterWheel"));
		Assert.False(Get<PlayAudioOnPhysRotate>("WaterWheel").audioSource.isPlaying);
		// The crate: pushed it scrapes (PlayAudioOnPhysMove), bumped by the player it knocks.
		WalkTo(-76);
		var body = (CharacterController)player_.GetComponent(typeof(CharacterController));
		AudioSource scrape = Get<PlayAudioOnPhysMove>("Crate").audioSource, knock = Get<PlaySoundOnCollision>("Crate").audioSource;
		bool scraped = false, knocked = false;
		for (int i = 0; i < 40; i++) { body.Move(new Vector3(-0.1f, 0, 0)); Frames(1); scraped |= scrape.isPlaying; knocked |= knock.isPlaying; }
		Assert.True(scraped && knocked);
		// The SFX option (AudioManager's modifier) silences the BGS area sound (VolumeControl).
		((Globals)GameObject.Find("Globals").GetComponent(typeof(Globals))).sfxVolumeGlobal = 0;
		player_.transform.position = new Vector3(-100, 0, 0);
		Frames(2);
		Assert.Equal(0, fall.volume);
	}
}
