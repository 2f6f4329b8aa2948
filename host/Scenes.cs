// The host's scenes: each scene the game loads by name, built in code with the objects, components,
// field values, tags, children and prefabs that the scene file would hold. Art is a blank placeholder.
// Each area adds its own objects through the partial methods at the end.
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	public const string First = "Splash";
	public static readonly string[] Names = { "Splash", "Opening", "Level_1", "Level_2", "Heaven", "Heaven_Gallery", "Heaven_Murals" };

	// The builder that Application.LoadLevel calls; names are matched case-insensitively.
	public static void Build(string name)
	{
		int i = Array.FindIndex(Names, n => string.Equals(n, name, StringComparison.OrdinalIgnoreCase));
		if (i < 0) { Host.Out("scene: no scene named " + name); return; }
		Engine.SetLoadedLevel(Names[i], i);
		Host.Out("scene: " + Names[i]);
		switch (i)
		{
			case 0: Splash(); break;
			case 1: Opening(); break;
			case 2: case 3: Level(); break;
			case 4: Heaven(); break;
			case 5: HeavenGallery(); break;
			case 6: HeavenMurals(); break;
		}
		PlayerObjects(Names[i]);
		UiObjects(Names[i]);
		EnemyObjects(Names[i]);
		BossObjects(Names[i]);
		WorldObjects(Names[i]);
	}

	// ---- helpers ----
	public static GameObject Obj(string name, Vector3 position, Transform parent = null, string tag = null)
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.parent = parent;
		go.transform.position = position;
		if (tag != null) go.tag = tag;
		return go;
	}
	public static GameObject Obj(string name, Transform parent = null) { return Obj(name, parent == null ? Vector3.zero : parent.position, parent); }
	public static T Add<T>(GameObject go) where T : Component { return (T)go.AddComponent(typeof(T)); }
	public static Texture2D Tex(string name, int width = 256, int height = 64) { return new Texture2D(width, height) { name = name }; }
	public static AudioClip Clip(string name, float length = 1) { return new AudioClip(name, length); }
	public static GameObject Prefab(GameObject go) { Engine.MakePrefab(go); return go; }

	// A box trigger volume; lift raises its centre above the object (a zone that stands on the ground).
	public static GameObject Zone(string name, Vector3 position, Vector3 size, Transform parent = null, float lift = 0)
	{
		var go = Obj(name, position, parent);
		var box = Add<BoxCollider>(go);
		box.isTrigger = true;
		box.size = size;
		box.center = new Vector3(0, lift, 0);
		return go;
	}

	static AudioSource Sound(GameObject go, string clip, float length = 2)
	{
		var a = Add<AudioSource>(go);
		a.playOnAwake = false;
		a.clip = Clip(clip, length);
		return a;
	}

	// An effect prefab: particles that go after life seconds; without a life, one left where it was spawned
	// (particles, or a sound with its AudioSource).
	static Transform Effect(string name, float life = 0, bool sound = false)
	{
		var go = Obj(name);
		if (life > 0) { Add<ParticleSystem>(go); Add<Temporary>(go).life = life; }
		if (sound) Add<AudioSource>(go).clip = Clip(name);
		return Prefab(go).transform;
	}

	// An SFXManager child named SFXManager holding one SoundCue child per name, each with its clip.
	public static SFXManager Sounds(Transform parent, params string[] cues)
	{
		var manager = Obj("SFXManager", parent);
		var list = new SoundCue[cues.Length];
		for (int i = 0; i < cues.Length; i++)
		{
			var cue = Obj(cues[i], manager.transform);
			Add<AudioSource>(cue);
			list[i] = Add<SoundCue>(cue);
			list[i].audioClips = new[] { Clip(cues[i]) };
		}
		var sfx = Add<SFXManager>(manager);
		sfx.soundCueList = list;
		return sfx;
	}

	// A GUITexture prefab that fades in over the screen (LevelTransition, SplashScreen).
	static GUITexture ScreenTexture(string name)
	{
		var go = new GameObject(name);
		var tex = Add<GUITexture>(go);
		tex.texture = Tex(name, 1920, 1080);
		tex.color = new Color(0, 0, 0, 0);
		Prefab(go);
		return tex;
	}

	// The persistent objects every playable scene holds: SaveSystem and LevelTransition (singletons that
	// keep the first copy), Globals and the AudioManager.
	static void Persistent()
	{
		// The inspector's save info: a new game in Level_1.
		Add<SaveSystem>(Obj("SaveSystem")).saveInfo = new SaveGameInfo { currLevelName = "Level_1" };
		var lt = Add<LevelTransition>(Obj("LevelTransition"));
		lt.fadeTex = ScreenTexture("FadeTex");
		lt.loadingTex = Prefab(Obj("LoadingText")).transform;
		Add<Globals>(Obj("Globals", Vector3.zero, null, "Globals"));
		var audio = Obj("AudioManager");
		Add<AudioSource>(audio);
		var am = Add<AudioManager>(audio);
		am.bgmClips = new AudioClip[15];
		for (int i = 0; i < am.bgmClips.Length; i++) am.bgmClips[i] = Clip(((BGMClips)i).ToString(), 120);
	}

	// ---- scenes ----
	static void Splash()
	{
		var splash = Add<SplashScreen>(Obj("SplashScreens"));
		splash.levelName = "Opening";
		foreach (string s in new[] { "SplashLogo", "SplashTeam" })
			splash.screenList.Add(new ScreenInfo { tex = ScreenTexture(s) });
	}

	static void Opening()
	{
		Persistent();
		var cam = Obj("Main Camera", new Vector3(0, 2, -10), null, "MainCamera");
		Add<Camera>(cam);
		var shafts = Add<SunShafts>(cam);
		var opening = Add<OpeneingScene>(Obj("OpeningScene"));
		opening.whiteTexture = Tex("White", 1920, 1080);
		opening.sunShafts = shafts;
		opening.sunTransform = Obj("Sun", new Vector3(0, 50, 100)).transform;
		Add<TitleScript>(Obj("Title")).title = Tex("Title", 800, 300);
		LetterBoxes();
	}

	// Level_1 and Level_2: the player at the start and the level menu.
	static void Level()
	{
		Persistent();
		Player(new Vector3(0, 0, 0));
		MainMenu();
	}

	static void Heaven() { Persistent(); }
	static void HeavenGallery() { Persistent(); }
	static void HeavenMurals() { Persistent(); }

	// The level menu: Menu, PauseScript and a CineLetterBoxes (CineBasicControls finds it by the tag Menu) on one
	// object, with its pages' textures and tooltips; an object tagged Menus is present beside it.
	static void MainMenu()
	{
		var go = Obj("Menu", Vector3.zero, null, "Menu");
		Add<CineLetterBoxes>(go).cineLetterBoxTexture = Tex("LetterBox", 1920, 90);
		Obj("Menus", Vector3.zero, null, "Menus");
		Add<AudioSource>(go);
		Add<PauseScript>(go);
		var menu = Add<Menu>(go);
		menu.background = Tex("MenuBackground", 1920, 1080);
		menu.pausedBackground = Tex("PausedBackground", 1920, 1080);
		menu.selectionTexture = Tex("Selection", 32, 32);
		menu.tickTexture = Tex("Tick", 32, 32);
		menu.resTextSample = new StaticTexture { texture = Tex("ResText", 200, 40), x = 900, y = 600 };
		menu.onHoverSound_ = Clip("MenuHover", 0.2f);
		menu.onClickSound_ = Clip("MenuClick", 0.3f);
		menu.menuCam_ = Obj("MenuCamera", new Vector3(0, 5, -20)).transform;
		Buttons(menu.buttonTextureList, "StartButton", "GalleryButton", "HowToPlayButton", "CreditsButton", "OptionsButton", "ExitButton");
		Buttons(menu.conButtonTextureList, "YesButton", "BackButton");
		Buttons(menu.htpButtonTextureList, "BackButton");
		Buttons(menu.creditsButtonTextureList, "BackButton");
		Buttons(menu.galleryButtonTextureList, "BackButton");
		Buttons(menu.optionsButtonTextureList, "SFXButton", "BGMButton", "FSButton", "ScreenResLeftButton", "ScreenResRightButton", "ResetSaveButton", "BackButton");
		Buttons(menu.pausedButtonTextureList, "StartButton", "ExitButton");
		Buttons(menu.conPausedButtonTextureList, "YesButton", "BackButton");
		menu.staticTextureList.Add(new StaticTexture { texture = Tex("Logo", 800, 300), x = 560, y = 80 });
		menu.conStaticTextureList.Add(new StaticTexture { texture = Tex("QuitQuestion", 600, 100), x = 660, y = 400 });
		menu.htpStaticTextureList.Add(new StaticTexture { texture = Tex("HowToPlay", 1200, 700), x = 360, y = 100 });
		menu.creditsStaticTextureList.Add(new StaticTexture { texture = Tex("Credits", 1200, 700), x = 360, y = 100 });
		menu.optionsStaticTextureList.Add(new StaticTexture { texture = Tex("Options", 1200, 700), x = 360, y = 100 });
		menu.pausedStaticTextureList.Add(new StaticTexture { texture = Tex("Paused", 600, 100), x = 660, y = 200 });
		menu.conPausedStaticTextureList.Add(new StaticTexture { texture = Tex("QuitToMenuQuestion", 600, 100), x = 660, y = 400 });
	}

	// Buttons stacked down the screen, 100 units apart, named after their tooltips.
	static void Buttons(List<ButtonTexture> list, params string[] tips)
	{
		for (int i = 0; i < tips.Length; i++)
			list.Add(new ButtonTexture { toolTip = tips[i], normal = Tex(tips[i]), hover = Tex(tips[i] + "Hover"), x = 820, y = 450 + 100 * i });
	}

	// Each area's objects in the named scene, added after the scene's base (partial: each area
	// implements its own in its own file).
	static partial void PlayerObjects(string scene);
	static partial void UiObjects(string scene);
	static partial void EnemyObjects(string scene);
	static partial void BossObjects(string scene);
	static partial void WorldObjects(string scene);
}
