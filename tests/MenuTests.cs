/*
 * Drives the menu scene through the host's command lines and checks the effects in PlayerPrefs, in
 * which objects are active and in UI text. Each test starts as a new player on the menu, as the
 * Play base sets up, so values come from first launch unless a test sets prefs and then reloads
 * with "load Menu". Static values that the base does not reset, Screen.width and
 * Application.quitCalled, are put back by the test that changes them.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Play
{
	[Fact]
	public void FirstLaunchSeedsDefaultsAndShowsMainMenuOnAdsLoad()
	{
		// One frame is enough to write the first-launch prefs while the levels popup still shows.
		// The main menu is expected a frame later; the test's name ties that switch to the ad load
		// answer, which the stub ad SDK gives, always false, on the frame after its listener is
		// added.
		Run("frames 1");
		Assert.Equal(1, PlayerPrefs.GetInt("helicopterbought_0"));
		Assert.Equal(1, PlayerPrefs.GetInt("levelOpened_0"));
		Assert.Equal(0, PlayerPrefs.GetInt("levelStars1"));
		Assert.Equal(-1, PlayerPrefs.GetInt("levelStars2"));
		Assert.True(Obj("LevelsPopup").activeSelf);
		Assert.False(Obj("MainMenu").activeSelf);
		Run("frames 1");
		Assert.True(Obj("MainMenu").activeSelf);
		Assert.False(Obj("LevelsPopup").activeSelf);
	}

	[Fact]
	public void OpenShopAfterLoadOpensShopOnce()
	{
		// The flag is set before the reload so the menu finds it as it starts. The test expects
		// the menu to reset the flag to 0, so the second reload leaves the shop closed.
		PlayerPrefs.SetInt("OpenShopAfterLoad", 1);
		Run("load Menu", "frames 1");
		Assert.True(Obj("Shop").activeSelf);
		Assert.Equal(0, PlayerPrefs.GetInt("OpenShopAfterLoad"));
		Run("load Menu", "frames 1");
		Assert.False(Obj("Shop").activeSelf);
	}

	[Fact]
	public void OpenTrackStartsGameAndLockedTrackDoesNothing()
	{
		// Track 1 starts locked, so the click is expected to save nothing and stay on scene 0.
		// Setting levelOpened_1 is then enough for the same button to work without a reload.
		Run("frames 2", "click Track1 btnSelect", "frames 1");
		Assert.False(PlayerPrefs.HasKey("TrackNum"));
		Assert.Equal(0, Application.loadedLevel);
		Assert.True(Obj("Track1Lock").activeSelf);

		PlayerPrefs.SetInt("levelOpened_1", 1);
		Run("click Track1 btnSelect");
		Assert.Equal(1, PlayerPrefs.GetInt("TrackNum"));
		Assert.Equal(1, PlayerPrefs.GetInt("levelCurrent"));
		Assert.Equal(0, PlayerPrefs.GetInt("TrackBarierEnable"));
		Run("frames 2");
		Assert.Equal(1, Application.loadedLevel);
		Assert.True(Obj("Track1").activeSelf);
		Assert.False(Obj("Track0").activeSelf);
	}

	[Fact]
	public void LevelButtonLoadsGameAtThatLevel()
	{
		Run("frames 2", "click MenuManager btnLevel 3");
		Assert.True(Obj("LoadingLevel").activeSelf);
		Run("frames 2");
		Assert.Equal(3, GeneralController.Instance.trackLevel);
	}

	[Fact]
	public void StarsOfALevelOpenTheNextAndShowOnItsButton()
	{
		// With two stars saved on level 1, loading the buttons is expected to lift level 2 from -1
		// to 0 and hide its lock, while level 3 stays locked.
		PlayerPrefs.SetInt("levelStars1", 2);
		PlayerPrefs.SetInt("levelStars2", -1);
		Run("load Menu", "frames 2", "click MenuManager LoadLevelButtons");
		Assert.Equal(0, PlayerPrefs.GetInt("levelStars2"));
		Assert.True(Obj("Level1Star1").activeSelf);
		Assert.False(Obj("Level1Star2").activeSelf);
		Assert.False(Obj("Level2Lock").activeSelf);
		Assert.True(Obj("Level3Lock").activeSelf);
	}

	[Fact]
	public void TestAdsShowsStatusAndSheetThenRewardAndRestart()
	{
		// This Text is taken before the reload. The reload is expected to build new objects, so
		// this old Text never gets the sheet line, but the new AdsText does within one frame, from
		// the local sheet copies that the stub cloud reports.
		Text first = Obj("AdsText").GetComponent<Text>();
		Run("load Menu", "frames 1");
		Assert.DoesNotContain("Crosspromo", first.text);
		Assert.Contains("Crosspromo", Text("AdsText"));
		Assert.Contains("1 - Bolt (2)", Text("AdsText"));
		Assert.False(Obj("AdsLoadingPanel").activeSelf);
		Run("click TestAds Reward");
		Assert.Equal("Reward\n", Text("AdsText"));
		var before = Obj("TestAds");
		// Restart is expected to show the loading panel at once and, a frame later, a fresh menu
		// scene with a new TestAds object.
		Run("click TestAds Restart");
		Assert.True(Obj("AdsLoadingPanel").activeSelf);
		Run("frames 1");
		Assert.NotSame(before, Obj("TestAds"));
		Assert.Equal(0, Application.loadedLevel);
	}

	[Fact]
	public void SoundButtonSwitchesListenerAndSprite()
	{
		Run("frames 2", "click MenuManager btnSoundOnOff");
		Assert.True(Obj("Main Camera").GetComponent<AudioListener>().enabled);
		Assert.Equal("SoundOn", Obj("SoundButton").GetComponent<Image>().sprite.name);
		Run("click MenuManager btnSoundOnOff");
		Assert.False(Obj("Main Camera").GetComponent<AudioListener>().enabled);
		Assert.Equal("SoundOff", Obj("SoundButton").GetComponent<Image>().sprite.name);
	}

	[Fact]
	public void LinksQuitAndPause()
	{
		// Console output goes to a StringWriter because the stub OpenURL only logs the address.
		// The old writer is put back before the asserts so later output reaches the console again.
		TextWriter console = Console.Out;
		var output = new StringWriter();
		Console.SetOut(output);
		Run("click YouTubeButton OpenUrlYouTube", "click MenuManager OpenGameURL https://example.com/game");
		Console.SetOut(console);
		Assert.Contains("OpenURL https://www.youtube.com/channel/", output.ToString());
		Assert.Contains("OpenURL https://example.com/game", output.ToString());

		Run("click ShopManager SetPause true");
		Assert.Equal(0, Time.timeScale);
		Run("click ShopManager SetPause false");
		Assert.Equal(1, Time.timeScale);

		Run("click MenuManager btnQuit");
		Assert.True(Application.quitCalled);
		// quitCalled is static and the Play base does not reset it, so it is cleared here for the
		// tests that follow.
		Application.quitCalled = false;
	}

	[Fact]
	public void DebugToolWorksUntilStart()
	{
		// The cheat buttons act before play starts. After ClearPlayerPrefs the menu is expected to
		// rebuild, so one frame later MenuManager is a new object. By the next frame the Cheats
		// object is gone and Obj returns null.
		Run("click Cheats OpenLevel");
		Assert.Equal(1, PlayerPrefs.GetInt("levelOpened_9"));
		Run("click Cheats AddMoney 500");
		Assert.Equal(500, PlayerPrefs.GetInt("money"));
		Run("click Cheats ClearPlayerPrefs");
		Assert.False(PlayerPrefs.HasKey("money"));
		var menu = Obj("MenuManager");
		Run("frames 1");
		Assert.NotSame(menu, Obj("MenuManager"));
		Run("frames 1");
		Assert.Null(Obj("Cheats"));
	}

	[Fact]
	public void LoadingTextCyclesWhilePaused()
	{
		// Time.timeScale is 0 here, yet ten more frames add a dot, so the loading text is expected
		// to advance while the game is paused.
		Run("frames 2", "click ShopManager SetPause true", "click LevelsPopup SetActive true", "frames 1");
		Assert.Equal("Loading", Text("Loading"));
		Run("frames 10");
		Assert.Equal("Loading.", Text("Loading"));
	}

	[Fact]
	public void BackButtonShowsOnlyWithAPopupOpen()
	{
		Run("frames 2");
		Assert.False(Obj("BackButton").activeSelf);
		Run("click Options SetActive true", "frames 1");
		Assert.True(Obj("BackButton").activeSelf);
	}

	[Fact]
	public void ResizerStretchesButtonsToScreenAspect()
	{
		// At the default width of 1280 the button sits at -400. After the width drops to 960 and
		// key U is pressed with a frame, it is expected to scale by 960/1280 = 0.75 to -300. The
		// width is restored before the check because the Play base does not reset it.
		Assert.Equal(-400, Obj("PlayButton").transform.position.x, 3);
		Screen.width = 960;
		Run("key U", "frames 1");
		Screen.width = 1280;
		Assert.Equal(-300, Obj("PlayButton").transform.position.x, 3);
	}
}
