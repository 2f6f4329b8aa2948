/*
 * Each test boots a level through the host and drives it with the helpers below: Level1Menu waits
 * 70 frames on a first start and Level1InPlay presses Start and waits 130 more, while Hover and
 * Click work the mouse in screen pixels, Step taps the vertical axis and Enter and Leave move the
 * player by setting its position. Checks read what the frame drew from GUI.Drawn or the host's
 * output lines, and the save from SaveSystem.current. Every input helper ends on a frame with the
 * input released, so the next press starts from an idle input.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Menus, game flow, saving, tutorials, subtitles, murals and letterboxes, through the host's scenes.
public class UiTests : GameTest
{
	// Level_1 on a first start, with the main menu up.
	static Menu Level1Menu()
	{
		Host.Boot("Level_1");
		Frames(70);
		return Find<Menu>("Menu");
	}

	// Level_1 in play (Start pressed on the main menu).
	static Menu Level1InPlay()
	{
		Menu menu = Level1Menu();
		Press("Jump");
		Frames(130);
		return menu;
	}

	// Moves the mouse over a point (screen pixels, y up) and lets go of it, so GUI.tooltip follows it.
	static void Hover(float x, float y)
	{
		Input.SetMousePosition(new Vector3(x, y, 0));
		Input.SetAxis("Mouse X", 1);
		Frames(1);
		Input.SetAxis("Mouse X", 0);
		Frames(1);
	}

	static void Click()
	{
		Input.SetMouseButton(0, true);
		Frames(1);
		Input.SetMouseButton(0, false);
		Frames(1);
	}

	static void Step(float vertical)
	{
		Input.SetAxis("Vertical", vertical);
		Frames(1);
		Input.SetAxis("Vertical", 0);
		Frames(1);
	}

	// Puts the player inside the named trigger box (on the floor).
	static void Enter(string box, int frames = 5)
	{
		// Only the box's x and z are used; y is set to 0, the floor.
		Vector3 p = GameObject.Find(box).transform.position;
		GameObject.FindWithTag("Player").transform.position = new Vector3(p.x, 0, p.z);
		Frames(frames);
	}

	static void Leave()
	{
		// z -20 serves as a spot outside the boxes these tests enter.
		GameObject.FindWithTag("Player").transform.position = new Vector3(0, 0, -20);
		Frames(5);
	}

	bool Drawn(string what) { return GUI.Drawn.Any(d => d.Contains(what)); }

	// A stray arrow lands in the named trigger box.
	static void Stray(string box)
	{
		// Tagged Arrow, with a kinematic body so it stays where it is put; after two frames it is
		// destroyed.
		var arrow = Scenes.Obj("Arrow", GameObject.Find(box).transform.position, null, "Arrow");
		Scenes.Add<SphereCollider>(arrow);
		Scenes.Add<Rigidbody>(arrow).isKinematic = true;
		Frames(2);
		Object.Destroy(arrow);
	}

	[Fact]
	public void MainMenuByMouseOpensOptionsWhoseSfxMuteReachesTheSoundCues()
	{
		Menu menu = Level1Menu();
		// Options is the fifth button: native (820, 850), 256x64, at 1280x720 scale 2/3.
		Hover(600, 720 - 590);
		Assert.Equal("OptionsButton", GUI.tooltip);
		Click();
		Assert.Equal(MenuState.MS_Options, menu.GetMenuState());
		Assert.Contains(GUI.Drawn, d => d.Contains("1280 x 720"));

		// SFX is the options page's first button (native y 450); mute it.
		var cue = (AudioSource)GameObject.Find("Jump").GetComponent(typeof(AudioSource));
		// Native y 450 × 2/3 = 300, so 320 from the top lands on that button.
		Hover(600, 720 - 320);
		Click();
		Frames(2);
		Assert.Equal(0f, Find<Globals>("Globals").sfxVolumeGlobal);
		Assert.Equal(0f, Find<AudioManager>("AudioManager").volumeTypeModifier[(int)VolumeType.SFX]);
		Assert.Equal(0f, cue.volume);

		// The resolution steps left from the last entry and the label follows the screen.
		Hover(600, 720 - 320 - 200);
		// 200 pixels below the SFX button, 520 from the top (native 780), is the resolution's left
		// step; the width changes at once and the label after one more frame.
		Click();
		Assert.Equal(1600, Screen.width);
		Frames(1);
		Assert.Contains(GUI.Drawn, d => d.Contains("1600 x 900"));
	}

	[Fact]
	public void MenuMusicStartsAfterThreeSecondsAndTheHoverSoundPlays()
	{
		Menu menu = Level1Menu();
		var music = (AudioSource)GameObject.Find("AudioManager").GetComponent(typeof(AudioSource));
		// 70 + 140 = 210 frames, 3.5 s at 60 frames a second, is past the three seconds; Step(-1)
		// then moves the selection and the menu's own source plays.
		Frames(140);
		Assert.True(music.isPlaying);
		Assert.Equal("BGM1", music.clip.name);
		Assert.True(music.volume > 0);

		var sfx = (AudioSource)menu.GetComponent(typeof(AudioSource));
		Step(-1);
		Assert.True(sfx.isPlaying);
	}

	[Fact]
	public void KeyboardWalksTheMainMenuToExitAndYesQuits()
	{
		Menu menu = Level1Menu();
		// Five Step(-1) taps from the first of the main menu's buttons reach the sixth, Exit, and
		// Jump confirms it.
		for (int i = 0; i < 5; i++) Step(-1);
		Press("Jump");
		Assert.Equal(MenuState.MS_Quit, menu.GetMenuState());
		// Back on a sub-page returns to the main menu; Back on the main menu asks again.
		Press("Back");
		Assert.Equal(MenuState.MS_MainMenu, menu.GetMenuState());
		Press("Back");
		Assert.Equal(MenuState.MS_Quit, menu.GetMenuState());
		Step(1);
		Press("Select");
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void PauseLowersVolumesAndStopsTimeResumeRestoresAndQuitGoesToTheMainMenu()
	{
		Menu menu = Level1InPlay();
		var globals = Find<Globals>("Globals");
		Press("Pause");
		Frames(20);
		Assert.Equal(MenuState.MS_Paused, menu.GetMenuState());
		// The pause page stops time and lowers sfx and BGM to 0.25; resuming sets time back to 1
		// and BGM back to its level before the pause.
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(0.25f, globals.sfxVolumeGlobal);
		Assert.Equal(0.25f, Find<AudioManager>("AudioManager").volumeTypeModifier[(int)VolumeType.BGM]);
		Press("Pause");
		Assert.Equal(MenuState.MS_Game, menu.GetMenuState());
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(1f, globals.bgmVolumeGlobal);
		// A lowered volume comes back as it was.
		globals.bgmVolumeGlobal = 0.5f;
		// Resuming gives back 0.5, not 1, so the value held before the pause is what returns.
		Press("Pause");
		Frames(20);
		Press("Pause");
		Assert.Equal(0.5f, globals.bgmVolumeGlobal);

		Press("Pause");
		Frames(20);
		// One Step(-1) on the pause page selects quit and Jump opens its confirmation; Step(1)
		// then Jump there goes to the main menu with time at 1.
		Step(-1);
		Press("Jump");
		Assert.Equal(MenuState.MS_PausedQuit, menu.GetMenuState());
		Step(1);
		Press("Jump");
		Frames(5);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(MenuState.MS_MainMenu, Find<Menu>("Menu").GetMenuState());
	}

	[Fact]
	public void PauseOnATimeStoppingTutorialScreenOpensThePausePageAndPauseResumes()
	{
		Menu menu = Level1InPlay();
		Enter("ShootScreenBox", 60);
		Assert.Equal(0f, Time.timeScale);
		Press("Pause");
		Frames(20);
		Assert.Equal(MenuState.MS_Paused, menu.GetMenuState());
		Press("Pause");
		Assert.Equal(MenuState.MS_Game, menu.GetMenuState());
	}

	[Fact]
	public void AfterWalkingBackTheKeysStillStepThroughThePausePage()
	{
		Menu menu = Level1InPlay();
		// A step taken in play before the pause must not move the pause page's selection, so the
		// same single step still reaches quit.
		Step(-1);
		Press("Pause");
		Frames(20);
		Step(-1);
		Press("Jump");
		Assert.Equal(MenuState.MS_PausedQuit, menu.GetMenuState());
	}

	[Fact]
	public void SingletonsSurviveALoadTheirCopiesDieInAwakeAndTheNewSceneFadesIn()
	{
		Level1InPlay();
		SaveSystem save = SaveSystem.current;
		LevelTransition lt = LevelTransition.current;
		// Loaded directly, not through the menu; the Level_1 singletons survive and each type ends
		// with exactly one object.
		Application.LoadLevel("Level_2");
		Frames(2);
		Assert.Same(save, SaveSystem.current);
		Assert.Single(Object.FindObjectsOfType(typeof(SaveSystem)));
		Assert.Single(Object.FindObjectsOfType(typeof(LevelTransition)));
		Assert.Contains(GUI.Drawn, d => d == "guitexture: FadeTex");
		// A later load goes straight into play, and the fade ends at alpha 0 and is gone.
		Assert.Equal(MenuState.MS_Game, Find<Menu>("Menu").GetMenuState());
		Frames(70);
		Assert.DoesNotContain(GUI.Drawn, d => d.Contains("FadeTex"));
		Assert.Same(lt, LevelTransition.current);
	}

	[Fact]
	public void FireIsSpentAndCountedOrRefusedWithTheShortfall()
	{
		Level1InPlay();
		// With 3 fire, spending 2 leaves 1, and both the used count and the remainder are drawn;
		// UseFire(5) with 1 left fails and reports 5 - 1 = 4 more.
		SaveSystem.current.saveInfo.fireCount = 3;
		Enter("RevealButton");
		Press("Fire2");
		Frames(60);
		Assert.Equal(1, SaveSystem.current.saveInfo.fireCount);
		Assert.True(Drawn("2 fragments of fire used"));
		Assert.True(Drawn("label: 1"));
		Assert.True(Find<MuralReveal>("MuralReveal").enabled);
		// Three hundred more frames let the reveal finish, after which mural 0 is unlocked.
		Frames(300);
		Assert.True(SaveSystem.current.saveInfo.unlockedMurals[0]);

		Assert.False(SaveSystem.current.UseFire(5));
		Frames(2);
		Assert.True(Drawn("You need 4 more fragments of fire"));
	}

	[Fact]
	public void EachLevelReadsItsOwnEnemyGroupsOnARevisit()
	{
		Level1InPlay();
		SaveGameInfo save = SaveSystem.current.saveInfo;
		Application.LoadLevel("Level_2");
		Frames(3);
		// Index 1 is Level_2 and index 0 Level_1: each load points currLevelInfo at its own
		// level's entry.
		Assert.Same(save.levelList[1], save.currLevelInfo);
		save.levelList[0].undefeatedEnemyGroups[0] = false;
		Application.LoadLevel("Level_1");
		Frames(3);
		Assert.Same(save.levelList[0], save.currLevelInfo);
		var spawns = Object.FindObjectsOfType(typeof(SpawnMinion)).Cast<SpawnMinion>().ToList();
		Assert.NotEmpty(spawns);
		// Group 0 of Level_1 was marked beaten, so its spawners stay off while every other group's
		// can spawn.
		Assert.All(spawns, s => Assert.Equal(s.spawnGroupID != 0, s.canSpawn));
	}

	[Fact]
	public void ResetSaveArmsEveryEnemyGroupAgainOnTheNextStart()
	{
		Level1Menu();
		// A save with Level_1's SpawnMinion group beaten, as SpawnMinion leaves it.
		SaveSystem.current.saveInfo.currLevelInfo.undefeatedEnemyGroups[0] = false;
		SaveSystem.current.SaveGameInfo();
		// Options (the fifth button), then Reset save (the options page's sixth); then a restart.
		Hover(600, 720 - 590);
		Click();
		// 66 from the bottom is 654 from the top, native 981, the Reset save button; the reboot
		// after it starts from the reset save.
		Hover(600, 66);
		Click();
		Level1Menu();
		var spawns = Object.FindObjectsOfType(typeof(SpawnMinion)).Cast<SpawnMinion>().ToList();
		Assert.NotEmpty(spawns);
		Assert.All(spawns, s => Assert.True(s.canSpawn));
	}

	[Fact]
	public void ACheckpointIsSavedOnEntryAndTheLevelRestartsThere()
	{
		Level1InPlay();
		Enter("CheckPoint1");
		Assert.Equal(1, SaveSystem.current.saveInfo.checkpoint);
		Assert.True(SaveSystem.current.LoadGameInfo());
		Assert.Equal(1, SaveSystem.current.saveInfo.checkpoint);
		Application.LoadLevel("Level_1");
		Frames(3);
		// The restart puts the player at the checkpoint's z of 49.
		Assert.Equal(49f, GameObject.FindWithTag("Player").transform.position.z);
	}

	[Fact]
	public void RestartShrineAndFallZoneReloadTheLevel()
	{
		Host.Boot("Level_2");
		Frames(5);
		Enter("RestartButton");
		Press("Fire2");
		Frames(120);
		// The first output line is skipped, so a match must come from a line after it.
		Assert.Contains("scene: Level_2", output.Skip(1));
		output.Clear();
		// The fall zone's fade takes a second before the level reloads.
		Enter("FallZone", 20);
		// Twenty frames, a third of a second, in the fall zone are too few for the reload; 60 more
		// reach it.
		Assert.DoesNotContain("scene: Level_2", output);
		Frames(60);
		Assert.Contains("scene: Level_2", output);
	}

	[Fact]
	public void TutorialPopupShowsOnEntryAndClearsByItsControlOrAnEndBox()
	{
		Level1InPlay();
		// Stray arrows in the boxes before the player use up neither the popup nor its end box.
		Stray("ShootTutorial");
		// Both strays come before the player enters, so the popup still shows on entry and the end
		// box can still clear the later one.
		Stray("ShootTutorialEnd");
		Enter("ShootTutorial", 40);
		Assert.True(Drawn("TutShoot"));
		Press("Fire1");
		Frames(200);
		Assert.False(Drawn("TutShoot"));
		// Re-armed by the reset box, the next trigger shows it again until the end box.
		Enter("ShootTutorialReset");
		Enter("ShootTutorialAgain", 40);
		Assert.True(Drawn("TutShoot"));
		Enter("ShootTutorialEnd", 200);
		Assert.False(Drawn("TutShoot"));
	}

	[Fact]
	public void TutorialScreensStopTimeUntilShootDodgeAndInteract()
	{
		Level1InPlay();
		var screens = Find<TutorialScreen>("TutorialScreens");
		(string box, string tex, string button, TutorialState after)[] steps = {
			("ShootScreenBox", "ScreenShoot", "Fire1", TutorialState.TTS_ShootComplete),
			("DodgeScreenBox", "ScreenDodge", "Dodge", TutorialState.TTS_DodgeComplete),
			("InteractScreenBox", "ScreenInteract", "Fire2", TutorialState.TTS_InteractComplete) };
		// Each screen stops time on entry and clears on its own button with the matching complete
		// state and time at 1; Leave moves the player out before the next box.
		foreach (var s in steps)
		{
			Enter(s.box, 60);
			Assert.Equal(0f, Time.timeScale);
			Assert.True(Drawn(s.tex));
			Press(s.button);
			Assert.Equal(s.after, screens.ts_);
			Assert.Equal(1f, Time.timeScale);
			Leave();
		}
	}

	[Fact]
	public void SubtitleBoxShowsItsLineUntilItsTimeIsUp()
	{
		Level1InPlay();
		Enter("SubtitleBox", 30);
		Assert.True(Drawn("The road climbs"));
		// Shown for 2 s, then a 1 s fade.
		Frames(100);
		// 30 + 100 = 130 frames, about 2.2 s, is inside the fade; 230 frames, about 3.8 s, is past
		// the 3 s total.
		Assert.True(Drawn("The road climbs"));
		Frames(100);
		Assert.False(Drawn("The road climbs"));
		// A line shown while the last one fades out is drawn once.
		var subtitles = SubtitleManager.GetInstance();
		subtitles.ShowSubtitle("First line", 1, 0);
		Frames(30);
		// EndSubtitle starts the first line's fade; the second line, shown 10 frames into it, must
		// be drawn once, not twice.
		subtitles.EndSubtitle(1);
		Frames(10);
		subtitles.ShowSubtitle("Second line", 1, 0);
		Frames(2);
		Assert.Single(GUI.Drawn, d => d.Contains("Second line"));
	}

	[Fact]
	public void StatueSubtitleEndsOnlyWhenItLeavesTheViewNotOtherSubtitles()
	{
		Level1InPlay();
		Enter("StatueZone", 1);
		var checker = Find<ViewTriggerChecker>("Statue");
		var look = (ViewTriggerRaycast)Camera.main.GetComponent(typeof(ViewTriggerRaycast));
		if (look) look.enabled = false;	// the test sets the view (from the zone the player's camera sees the statue)
		// inView is set by hand: false while another subtitle shows, true to start the statue's
		// line and false again to end it.
		checker.inView = false;
		SubtitleManager.GetInstance().ShowSubtitle("Another line", 0.1f, 0);
		Frames(30);
		Assert.True(Drawn("Another line"));
		checker.inView = true;
		Frames(30);
		Assert.True(Drawn("A statue of the archer."));
		checker.inView = false;
		Frames(60);
		Assert.False(Drawn("A statue of the archer."));
	}

	[Fact]
	public void TimedSubtitlesWaitInScaledTimeThenFadeToWhiteLeadsToLevel2()
	{
		Host.Boot("Heaven_Murals");
		Time.timeScale = 0.5f;
		// At timeScale 0.5, 110 frames are 0.92 s of scaled time and 130 frames are 1.08 s, so the
		// first line appears between them.
		Frames(110);
		Assert.False(Drawn("Long ago"));
		Frames(20);
		Assert.True(Drawn("Long ago"));
		Assert.True(Drawn("texture: LetterBox"));
		Time.timeScale = 1;
		Frames(60 * 13);
		Assert.Contains("scene: Level_2", output);
	}

	[Fact]
	public void MuralVideoUnlocksItGoesToHeavenWhoseExitReturnsToTheLevel()
	{
		Level1InPlay();
		Enter("CheckPoint1");
		Enter("MuralButton");
		Press("Fire2");
		// Five seconds of video plus 90 frames reach Heaven; mural 1 is unlocked and is the one
		// dissolved to 1.
		Frames(60 * 5 + 90);
		Assert.True(SaveSystem.current.saveInfo.unlockedMurals[1]);
		Assert.Equal("Heaven", Application.loadedLevelName);
		Frames(5);
		var shown = Find<ClothRenderer>("HeavenMural1").material.GetFloat("_DissolveVal");
		Assert.Equal(1f, shown);
		Assert.Equal(0f, Find<ClothRenderer>("HeavenMural0").material.GetFloat("_DissolveVal"));
		Time.timeScale = 0;
		Frames(1);
		Assert.False(Find<InteractiveCloth>("HeavenMural0").enabled);
		Time.timeScale = 1;

		Enter("HeavenExitButton");
		Press("Fire2");
		Frames(120);
		Assert.Equal("Level_1", Application.loadedLevelName);
		// The exit returns to the checkpoint entered first, at z 49.
		Assert.Equal(49f, GameObject.FindWithTag("Player").transform.position.z);
	}

	[Fact]
	public void MuralRevealVideoPlaysAndLeadsToHeavenMurals()
	{
		Host.Boot("Level_2");
		Frames(5);
		Enter("MuralVideoButton");
		Press("Fire2");
		// The dissolve takes 5 s, then the fade to the next scene 1 s.
		Frames(60 * 5);
		// After 300 frames the video source has stopped and logged its play, while the level
		// changes only in the next 120 frames.
		Assert.True(Find<AudioSource>("MuralVideo").isPlaying == false && output.Contains("log: playing!"));
		Assert.Equal("Level_2", Application.loadedLevelName);
		Frames(120);
		Assert.Equal("Heaven_Murals", Application.loadedLevelName);
	}

	[Fact]
	public void GalleryFromTheMenuPlaysUnlockedMuralsAndItsExitBringsBackTheMenu()
	{
		Menu menu = Level1Menu();
		SaveSystem.current.saveInfo.unlockedMurals[0] = true;
		Step(-1);
		Press("Jump");
		Frames(90);
		Assert.Equal("Heaven_Gallery", Application.loadedLevelName);
		// Banner1's mural is locked, so it shows a hint and doesn't play; Banner0, unlocked before
		// the menu step, plays its film and holds control until Fire2 again.
		Enter("Banner1", 30);
		Assert.True(Drawn("Find this mural"));
		Press("Fire2");
		Assert.False(Find<MuralFullscreenPlay>("MuralPlay1").enabled);
		Enter("Banner0", 30);
		Press("Fire2");
		Frames(60);
		Assert.True(Drawn("guitexture: MuralFilm0"));
		Assert.False(Find<CharController>("Player").PlayerControlActive());
		Press("Fire2");
		Frames(60);
		Assert.False(Drawn("MuralFilm0"));
		Assert.False(Find<MuralFullscreenPlay>("MuralPlay0").enabled);

		Enter("GalleryExitButton");
		Press("Fire2");
		Frames(120);
		Assert.Equal("Level_1", Application.loadedLevelName);
		Assert.Equal(MenuState.MS_MainMenu, Find<Menu>("Menu").GetMenuState());
	}

	[Fact]
	public void ExitBoxFadesOutAndLoadsTheNextLevel()
	{
		Level1InPlay();
		Enter("ExitToLevel2", 30);
		Assert.True(Drawn("guitexture: FadeTex"));
		Assert.Equal("Level_1", Application.loadedLevelName);
		Frames(40);
		Assert.Equal("Level_2", Application.loadedLevelName);
	}

	[Fact]
	public void LetterBoxesSlideInForCinematicsAndFillOtherAspectRatios()
	{
		Level1InPlay();
		var cine = Find<CineLetterBoxes>("CineLetterBoxes");
		cine.CineLetterBoxTranslate(true);
		Frames(40);
		Assert.True(cine.inCine_);
		Screen.SetResolution(1024, 768, false);
		Frames(1);
		// A 16:9 picture 1024 wide is 576 high, leaving (768 - 576) / 2 = 96 pixels for each box.
		Assert.Contains("letterbox_height=96", Host.Show("AspectRatioLetterBoxes"));
	}
}
