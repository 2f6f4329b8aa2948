// The UI's part of the scenes: tutorials, subtitles, checkpoints, buttons, murals, level exits, fades
// and letterboxes. In Level_1 and Level_2 they lie on a lane north of the start (x = 0, z > 0: walk
// with Vertical 1); the Heaven scenes get a player and a floor of their own when none is there.
using UnityEngine;

public static partial class Scenes
{
	static partial void UiObjects(string scene)
	{
		if (scene == "Level_1") UiLevel1();
		else if (scene == "Level_2") UiLevel2();
		else if (scene == "Heaven") UiHeaven();
		else if (scene == "Heaven_Gallery") UiGallery();
		else if (scene == "Heaven_Murals") UiMurals();
	}

	// A trigger box with a (hidden) mesh, as the level's trigger volumes are.
	static GameObject UiBox(string name, float z, float depth = 2, float y = 1)
	{
		var go = Zone(name, new Vector3(0, y, z), new Vector3(6, 2, depth));
		Add<MeshRenderer>(go);
		return go;
	}

	static void UiFloor(float length)
	{
		Add<BoxCollider>(Obj("UiFloor", new Vector3(0, -0.5f, length / 2 - 5))).size = new Vector3(12, 1, length + 10);
	}

	// A use button (Fire2 inside its box) that enables the given components.
	static Button UiButton(string name, float z, int cost, params Behaviour[] targets)
	{
		var b = Add<Button>(UiBox(name, z));
		b.costToActivate = cost;
		b.targetComponents.AddRange(targets);
		foreach (Behaviour t in targets) t.enabled = false;
		return b;
	}

	static Material MovieMat(string name, float seconds)
	{
		return new Material { name = name, mainTexture = new MovieTexture { name = name, duration = seconds } };
	}

	// The cinematic letterbox (CinematicCamera finds it by its tag).
	static void LetterBoxes()
	{
		Add<CineLetterBoxes>(Obj("CineLetterBoxes", Vector3.zero, null, "CineLetterBoxes")).cineLetterBoxTexture = Tex("LetterBox", 1920, 90);
	}

	static void UiLetterBoxes()
	{
		LetterBoxes();
		Add<AspectRatioLetterBoxes>(Obj("AspectRatioLetterBoxes")).letterBoxTexture = Tex("Black", 4, 4);
	}

	static void UiLevel1()
	{
		UiFloor(95);
		UiLetterBoxes();
		Add<LanternFire>(Obj("LanternFire")).guiStyle = new GUIStyle();
		Add<CheckPoint>(UiBox("CheckPoint0", 0, 2, 0)).checkpointNum = 0;

		// Popups: shown on entry after a delay, cleared by the control (Fire1) or an EndTutorial box.
		var popupObj = Obj("TutorialPopup");
		Sound(popupObj, "TutorialChime", 1);
		var popup = Add<TutorialPopup>(popupObj);
		popup.cameraTutorialImage = Tex("TutCamera", 600, 200);
		popup.movementTutorialImage = Tex("TutMovement", 600, 200);
		popup.dodgeTutorialImage = Tex("TutDodge", 600, 200);
		popup.shootTutorialImage = Tex("TutShoot", 600, 200);
		popup.interactTutorialImage = Tex("TutInteract", 600, 200);
		popup.jumpTutorialImage = Tex("TutJump", 600, 200);
		var t1 = Add<TutorialTrigger>(UiBox("ShootTutorial", 4));
		t1.tutorialType = TutorialType.ShootTutorial;
		t1.delay = 0.5f;
		Add<ResetTutorial>(UiBox("ShootTutorialReset", 14)).tutorialType = TutorialType.ShootTutorial;
		var t2 = Add<TutorialTrigger>(UiBox("ShootTutorialAgain", 17));
		t2.tutorialType = TutorialType.ShootTutorial;
		t2.delay = 0.5f;
		Add<EndTutorial>(UiBox("ShootTutorialEnd", 20)).tutorialType = TutorialType.ShootTutorial;

		// Time-stopping screens: three boxes step TutorialScreens on (shoot, dodge, interact).
		var screensObj = Obj("TutorialScreens");
		var screens = Add<TutorialScreen>(screensObj);
		var listener = (TriggerListener)screensObj.GetComponent(typeof(TriggerListener));
		screens.tutorialShootTexture = Tex("ScreenShoot", 1920, 1080);
		screens.tutorialDodgeTexture = Tex("ScreenDodge", 1920, 1080);
		screens.tutorialInteractTexture = Tex("ScreenInteract", 1920, 1080);
		foreach (var (name, z) in new[] { ("ShootScreenBox", 26f), ("DodgeScreenBox", 32f), ("InteractScreenBox", 38f) })
		{
			Add<TriggerBox>(UiBox(name, z)).listeners_.Add(listener);
		}

		var sub = Add<SubtitleTriggerBox>(UiBox("SubtitleBox", 44));
		sub.subtitleToShow = "The road climbs to the old shrine.";
		sub.duration = 2;
		Add<CheckPoint>(UiBox("CheckPoint1", 49, 2, 0)).checkpointNum = 1;

		// Murals: a dissolve reveal (costs 2 fire), and a video mural that leads to Heaven.
		var reveal = Obj("MuralReveal", new Vector3(3, 2, 54));
		Add<MeshRenderer>(Obj("MuralMesh", reveal.transform)).material = new Material { name = "MuralStill" };
		var mr = Add<MuralReveal>(reveal);
		mr.muralNum = 0;
		UiButton("RevealButton", 54, 2, mr);
		var muralObj = Obj("Mural", new Vector3(3, 2, 60));
		var murals = Add<Murals>(muralObj);
		murals.muralNum = 1;
		murals.renderer_ = Add<MeshRenderer>(muralObj);
		murals.stillMat = new Material { name = "MuralStill" };
		murals.videoMat = MovieMat("MuralMovie", 4);
		murals.voiceSrc = Sound(muralObj, "MuralVoice", 4);
		murals.revealSfx = Sound(Obj("MuralSfx", muralObj.transform), "MuralReveal", 2);
		UiButton("MuralButton", 60, 0, murals);

		// A subtitle shown while the camera (its ViewTriggerRaycast: the world's part) looks at the statue.
		var statue = Obj("Statue", new Vector3(0, 2, 78));
		Add<BoxCollider>(statue).size = new Vector3(2, 4, 1);
		var checker = Add<ViewTriggerChecker>(statue);
		var goSub = Add<GameObjectSubtitle>(statue);
		goSub.viewTriggerChecker = checker;
		goSub.subtitleToShow = "A statue of the archer.";
		goSub.fadeTime = 0.5f;
		var zone = UiBox("StatueZone", 68, 6);
		zone.tag = "ViewTriggerZone";
		var vz = Add<ViewTriggerZone>(zone);
		vz.viewTriggerChecker = checker;
		vz.goSubtitle = goSub;

		Add<LevelExitBox>(UiBox("ExitToLevel2", 88)).toLevelName = "Level_2";
	}

	static void UiLevel2()
	{
		UiFloor(30);
		UiLetterBoxes();
		Add<CheckPoint>(UiBox("CheckPoint0", 0, 2, 0)).checkpointNum = 0;
		// The mural video that leads to Heaven_Murals.
		var obj = Obj("MuralVideo", new Vector3(3, 2, 6));
		Add<MeshRenderer>(obj).material = MovieMat("MuralVideo", 3);
		var video = Add<MuralRevealVideo>(obj);
		video.voiceSrc = Sound(obj, "MuralVideoVoice", 3);
		video.bgmSrc = Sound(Obj("MuralVideoMusic", obj.transform), "MuralVideoMusic", 3);
		UiButton("MuralVideoButton", 6, 0, video);
		// A shrine that restarts the level.
		var restart = Add<RestartLevel>(Obj("Restart"));
		restart.levelToChangeTo = "Level_2";
		UiButton("RestartButton", 14, 0, restart);
		// A fall zone: the screen fades out, then the level reloads (at the saved checkpoint).
		var fadeObj = Obj("FallFade");
		var fade = Add<ScreenFadeInAndOut>(fadeObj);
		fade.fadeOutTexture = Tex("Black", 4, 4);
		fade.fadeSpeed = 1;
		fade.levelToChangeTo = "Level_2";
		Add<TriggerBox>(UiBox("FallZone", 22)).listeners_.Add((TriggerListener)fadeObj.GetComponent(typeof(TriggerListener)));
	}

	// A scene without the level's player: one, with a floor, unless the player area has put one there.
	static void UiPlayer()
	{
		UiFloor(20);
		if (GameObject.FindWithTag("Player") == null) Player(Vector3.zero);
	}

	static void UiHeaven()
	{
		UiPlayer();
		for (int i = 0; i < 2; i++)
		{
			var cloth = Obj("HeavenMural" + i, new Vector3(-4 + 8 * i, 3, 8));
			Add<ClothRenderer>(cloth).material = new Material { name = "HeavenMural" + i };
			Add<MuralInHeavenVisibility>(cloth).muralNum = i;
			Add<MuralClothTimeFix>(cloth).icloth = Add<InteractiveCloth>(cloth);
		}
		UiButton("HeavenExitButton", 0, 0, Add<HeavenExit>(Obj("HeavenExit")));
	}

	static void UiGallery()
	{
		UiPlayer();
		for (int i = 0; i < 2; i++)
		{
			var screen = Obj("MuralScreen" + i);
			Add<GUITexture>(screen).texture = new MovieTexture { name = "MuralFilm" + i, duration = 3 };
			Sound(screen, "MuralFilmVoice" + i, 3).playOnAwake = true;
			Prefab(screen);
			var play = Add<MuralFullscreenPlay>(Obj("MuralPlay" + i));
			play.muralGUItex = (GUITexture)screen.GetComponent(typeof(GUITexture));
			play.fadeTime = 0.5f;
			play.enabled = false;
			var banner = Add<HeavenBannerBtn>(UiBox("Banner" + i, 5 * i));
			banner.muralNum = i;
			banner.subtitle = "Mural " + i + ": press X to watch.";
			banner.targetComponents.Add(play);
		}
		UiButton("GalleryExitButton", 10, 0, Add<HeavenGalleryExit>(Obj("GalleryExit")));
	}

	static void UiMurals()
	{
		Add<LetterBox>(Obj("LetterBox")).texture = Tex("LetterBox", 1920, 90);
		var subs = Add<TimedSubtitles>(Obj("MuralSubtitles"));
		subs.subsList.Add(new MuralSubtitle { inTime = 1, txt = "Long ago, the sky burned.", duration = 2 });
		subs.subsList.Add(new MuralSubtitle { inTime = 4, txt = "One archer climbed to the sun.", duration = 2 });
		subs.lastSubDuration = 2;
		var white = Add<FadeToWhiteWithDelay>(Obj("FadeToWhite"));
		white.whiteTexture = Tex("White", 4, 4);
		white.delayBeforeStart = 8;
		white.fadeOutTime = 3;
	}
}
