/*
 * Boots whole scenes through the host to check start-up: a save written in one run and read back
 * by a second boot, and the splash screens leading into Level_1 and its main menu. A 4:3 screen
 * checks how a splash logo is scaled.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void SaveIsKeptInPlayerPrefsAcrossARestart()
	{
		Host.Boot("Level_1");
		Frames(1);
		SaveSystem.current.saveInfo.fireCount = 7;
		SaveSystem.current.saveInfo.unlockedMurals[2] = true;
		SaveSystem.current.SaveGameInfo();

		// A new run reads the same prefs file from disk.
		string copy = PlayerPrefs.FilePath + ".copy";
		// The second boot reads a copy, which the test deletes itself; the original stays at the
		// first path for Dispose to delete.
		File.Copy(PlayerPrefs.FilePath, copy);
		PlayerPrefs.FilePath = copy;
		Host.Boot("Level_1");
		Frames(1);
		File.Delete(copy);

		Assert.Equal(7, SaveSystem.current.saveInfo.fireCount);
		Assert.True(SaveSystem.current.saveInfo.unlockedMurals[2]);
	}

	[Fact]
	public void GameStartsAtTheSplashAndStartPutsTheMenuIntoPlay()
	{
		Host.Boot(null);
		Frames(90);
		PressKey("space");
		Frames(300);
		PressKey("space");
		Frames(200);
		Assert.Equal("Level_1", Application.loadedLevelName);
		var menu = Find<Menu>("Menu");
		Assert.Equal(MenuState.MS_MainMenu, menu.GetMenuState());
		Assert.Contains(output, l => l.Contains("tip=ExitButton"));

		Press("Jump");
		Frames(200);
		Assert.Equal(MenuState.MS_Game, menu.GetMenuState());
		Assert.True(Find<CharController>("Player").PlayerControlActive());
	}

	// On a 4:3 screen a splash keeps its 16:9 shape, whole; one set not to jump to the level stays.
	[Fact]
	public void SplashKeepsItsShapeAndStaysWhenNotToJumpOn()
	{
		Host.Boot(null);
		Screen.SetResolution(1024, 768, false);
		Find<SplashScreen>("SplashScreens").jumpToLevelAfterEnd = false;
		Frames(2);
		Vector3 scale = GameObject.Find("SplashLogo(Clone)").transform.localScale;
		// At 1024x768 a scale of 1 by 0.75 passes: 1 × 1024 / (0.75 × 768) = 1024 / 576 = 16/9,
		// and neither axis is above 1.
		Assert.Equal(16f / 9f, scale.x * 1024 / (scale.y * 768), 2);
		Assert.True(scale.x <= 1 && scale.y <= 1);
		Frames(600);
		Assert.Equal("Splash", Application.loadedLevelName);
	}
}
