/*
 * Exercises the menu scene through the player's calls and checks the text output collected in
 * shown, along with PlayerPrefs, GameStatic fields, the loaded level and popup alpha. Each Open
 * resets the engine and starts a new menu, but saved PlayerPrefs and the files in dir carry over.
 * That lets a test change something, reopen and check that the change was kept. The constructor
 * and Dispose set up and restore the shared statics around each test, and Dispose fails the test
 * if any exception line was logged.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// The menu scene's jobs, driven through the player's calls (Host.Start, Host.Key, Host.Click).
public class MenuTests : IDisposable
{
	/// <summary>
	/// Every output line of the test, collected through Engine.Output for Contains and order
	/// checks.
	/// </summary>
	readonly List<string> shown = new List<string>();
	/// <summary>
	/// Folder returned by Kit.Fresh; the log.txt that the tests read is found in it.
	/// </summary>
	readonly string dir;

	public MenuTests()
	{
		// No cameras by default; a test that needs one sets a device and clears it again.
		WebCamTexture.devices = new WebCamDevice[0];
		dir = Kit.Fresh();
		Engine.Output = shown.Add;
	}

	public void Dispose()
	{
		Engine.Output = Console.WriteLine;
		// Static fields outlive each test instance, so these flags would otherwise carry into the
		// next test.
		GameStatic.fullGame = GameStatic.buildOnlineStoreLite = GameStatic.cameraWarning = GameStatic.dllWarning = false;
		Assert.Empty(shown.FindAll(s => s.StartsWith("log: exception")));
	}

	// A start of the menu; firstRun says whether it is the first menu of the run (mode and activation popups).
	static Menu Open(bool full, bool firstRun = false)
	{
		// Engine.Reset runs first so every menu starts from a reset engine; the tests rely on
		// PlayerPrefs set earlier in the same test still holding afterwards.
		Engine.Reset();
		return Kit.Menu(firstRun, full);
	}

	static void Type(params KeyCode[] keys) { foreach (KeyCode k in keys) Host.Key(k); }

	[Fact]
	public void AListedRowStartsItsSceneThroughTheLoadingScene()
	{
		// Registered before Open so that the counters read 7 and /10 when the menu is built.
		GameStatic.registerPointsSteam(7, "experiment-02", true);
		Open(true);
		Assert.Contains("label e02: Phenolphthalein", shown);
		Assert.Contains("label c1: Chapter 1", shown);
		Assert.Contains("label NowLabel: 7", shown);
		Assert.Contains("label TotalLabel: /10", shown);
		// Return and Space before any row is picked do nothing.
		Type(KeyCode.Return, KeyCode.Space, KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.Return);
		// The two DownArrow presses land on the row for experiment-02, and Return plays hideSeq
		// before the loading scene takes over.
		Assert.Contains("sequence hideSeq", shown);
		Engine.Run(2f);
		Assert.Equal("experiment-02", Application.loadedLevelName);
		Assert.Contains("scene loading", shown);

		Open(true);
		Host.Click("e03");
		Engine.Run(2f);
		Assert.Equal("experiment-03", Application.loadedLevelName);

		Open(false);
		// In the unactivated menu, LeftArrow then DownArrow reaches experiment-00, which loads
		// within half a second.
		Type(KeyCode.LeftArrow, KeyCode.DownArrow, KeyCode.Return);
		Engine.Run(0.5f);
		Assert.Equal("experiment-00", Application.loadedLevelName);
	}

	[Fact]
	public void AnUnactivatedCopyListsOnlyWhatItMayOpen()
	{
		Open(false);
		string[,] list = GameStatic.getMenuList();
		// Column 0 of each menu row is its symbol and object name; a row's object exists exactly
		// when getAccessFromSymbol grants access.
		for (int i = 0; i < list.GetLength(0); i++)
			Assert.Equal(GameStatic.getAccessFromSymbol(list[i, 0]), GameObject.Find(list[i, 0]) != null);
		Assert.Equal(0f, Kit.Alpha("Activation"));
		Host.Click("Fake_Button");
		Engine.Run(0.5f);
		Assert.Equal(1f, Kit.Alpha("Activation"));
	}

	[Fact]
	public void FavouritesAreSetAndClearedAndKept()
	{
		Open(true);
		// Holding the right button during the click marks e01 as a favourite ("1"); the button is
		// released straight after so later clicks count as plain ones.
		Input.SetMouseButton(1, true);
		Host.Click("e01");
		Input.SetMouseButton(1, false);
		Assert.Equal("1", PlayerPrefs.GetString("e01_parameters"));
		Open(true);
		Assert.Equal(1f, GameObject.Find("e01_param_yes").GetComponent<UISprite>().alpha);
		// After reopening, DownArrow and Space toggle the same favourite back to "0" and hide its
		// mark.
		Type(KeyCode.DownArrow, KeyCode.Space);
		Assert.Equal("0", PlayerPrefs.GetString("e01_parameters"));
		Assert.Equal(0f, GameObject.Find("e01_param_yes").GetComponent<UISprite>().alpha);
	}

	[Fact]
	public void TheFirstMenuAsksForTheModeThenForActivation()
	{
		Menu menu = Open(false, true);
		Assert.Equal(1f, Kit.Alpha("Mode"));
		Assert.True(menu.modeInactive.activeSelf);
		Assert.False(menu.modeActive.activeSelf);
		// Set to true first so that the check after MouseMode shows the click clears it.
		GameStatic.cameraMode = true;
		Host.Click("MouseMode");
		Engine.Run(1f);
		Assert.False(GameStatic.cameraMode);
		Assert.Equal(0f, Kit.Alpha("Mode"));
		Assert.Equal(1f, Kit.Alpha("Activation"));
		Host.Key(KeyCode.Escape);
		Engine.Run(0.2f);
		Assert.Equal(0f, Kit.Alpha("Activation"));
		Assert.False(menu.isPopup);

		// With one camera the mode popup shows the active choice, and the chosen camera is then
		// saved by name through Settings.
		WebCamTexture.devices = new[] { new WebCamDevice { name = "cam0" } };
		menu = Open(false, true);
		Engine.Run(1f);
		Assert.True(menu.modeActive.activeSelf);
		Assert.False(menu.modeInactive.activeSelf);
		Host.Click("CameraMode");
		Assert.True(GameStatic.cameraMode);
		Engine.Run(1f);
		Host.Click("ActivationClose");
		Host.Click("Settings");
		Host.Click("Cameras");
		Host.Click("cam0");
		Host.Click("SaveSettings");
		Assert.Equal("cam0", PlayerPrefs.GetString("CameraName"));
		Assert.True(GameStatic.cameraMode);
		WebCamTexture.devices = new WebCamDevice[0];
	}

	[Fact]
	public void SettingsAreSavedAndHoldAtTheNextStart()
	{
		Menu menu = Open(false);
		Host.Click("Settings");
		Assert.Equal(1f, Kit.Alpha("SettingsPopup"));
		Host.Click("Karaoke");
		Host.Click("Teacher");
		Host.Click("Fullscreen");
		Host.Click("ShowMode");
		menu.music.value = 0.25f; // as a drag of the slider would
		menu.scale.value = 0.2f;
		Host.Click("SaveSettings");
		Assert.Equal(0f, Kit.Alpha("SettingsPopup"));
		Assert.True(Screen.fullScreen);
		Assert.False(GameStatic.karaoke);
		Assert.True(GameStatic.teacherMode);
		Assert.False(GameStatic.showModeOnStartup);
		// The "none" default would appear if the key were never written; with no camera chosen, an
		// empty name is saved.
		Assert.Equal("", PlayerPrefs.GetString("CameraName", "none"));
		// The in-memory values are set to the opposite before reopening, so the checks below pass
		// only if the settings are reloaded from storage.
		GameStatic.karaoke = true; GameStatic.teacherMode = false; GameStatic.musicVolume = 1; GameStatic.scale = 1;
		GameStatic.showModeOnStartup = true;

		menu = Open(false, true);
		// Because showModeOnStartup was saved as false, a first-run menu skips the Mode popup.
		Assert.Equal(0f, Kit.Alpha("Mode"));
		Assert.Equal(0f, menu.showModeSwitch.value);
		Assert.False(GameStatic.karaoke);
		Assert.True(GameStatic.teacherMode);
		Assert.Equal(0.25f, menu.music.value);
		Assert.Equal(0.2f, menu.scale.value, 3);
		Assert.Equal("Off", menu.karaokeSwitchLabel.text);
	}

	[Fact]
	public void ANewResolutionIsKeptOnlyWhenConfirmed()
	{
		Open(false);
		Host.Click("Settings");
		Host.Click("Resolution");
		Host.Click("1920x1080");
		Host.Click("SaveSettings");
		Engine.Run(0.5f);
		Assert.Equal(1920, Screen.width);
		Assert.Equal(1f, Kit.Alpha("ConfirmResolution"));
		// Without ResolutionYes the new size lapses: after 16 s the width is back to 1280.
		Engine.Run(16f);
		Assert.Equal(1280, Screen.width);

		Host.Click("Settings");
		Host.Click("Resolution");
		Host.Click("1600x900");
		Host.Click("Fullscreen");
		Host.Click("SaveSettings");
		Engine.Run(0.5f);
		Host.Click("ResolutionYes");
		Engine.Run(16f);
		Assert.Equal(1600, Screen.width);

		// The next start keeps the size and full-screen mode.
		Open(false);
		Host.Click("Settings");
		Host.Click("SaveSettings");
		// Saving writes the current settings to log.txt, and its last entry must carry the size
		// and full-screen flag from the confirmed change.
		Assert.EndsWith("res=1600x900;fs=1\n", File.ReadAllText(Path.Combine(dir, "log.txt")));
	}

	[Fact]
	public void ResetClearsThePoints()
	{
		GameStatic.registerPointsSteam(7, "experiment-01", true);
		Open(true);
		Host.Click("Settings");
		Host.Click("ResetProgress");
		Assert.Equal(1f, Kit.Alpha("ResetConfirmation"));
		Host.Click("ResetYes");
		Engine.Run(1f);
		Assert.Equal("menu", Application.loadedLevelName);
		Assert.Equal(0, GameStatic.totalPoints);
		// Reloading from storage after the reset still finds no scores, so the reset reached the
		// saved game and not only the in-memory totals.
		GameStatic.loadGame();
		Assert.Empty(GameStatic.score);
	}

	// Typed lines as the user gives them: the code corrected with Backspace, a list item of two words, a typed menu command.
	[Fact]
	public void TypedLinesCorrectTheCodePickAnItemAndLockTheExit()
	{
		Menu menu = Open(false, true);
		Host.Command("click MouseMode");
		Engine.Run(1f);
		Host.Command("click ActivationCode");
		Host.Command("type abcde12345xyz");
		Host.Command("key Backspace");
		// Thirteen characters are typed and Backspace removes the last one, leaving twelve shown
		// upper-case in groups of five: abcde12345xy becomes ABCDE-12345-XY.
		Assert.Equal("ABCDE-12345-XY", menu.activationCodeLabel.text);
		Host.Command("click ActivationClose");
		Engine.Run(1f);
		Host.Command("click Settings");
		Host.Command("click Cameras");
		Host.Command("click No camera");
		Assert.Equal("No camera", menu.cameras.value);
		Host.Command("click SettingsClose");
		// Typing \quit as a line locks the exit, just as the key-by-key version does in the next
		// test.
		Host.Command("type \\quit");
		Assert.False(menu.exitCollider.enabled);
		Assert.Equal(1, PlayerPrefs.GetInt("quit_lock"));
		Assert.Empty(shown.FindAll(s => s.StartsWith("? ")));
	}

	[Fact]
	public void TheExitLockTogglesAndQuitAsks()
	{
		Menu menu = Open(false);
		Type(KeyCode.Backslash, KeyCode.Q, KeyCode.U, KeyCode.I, KeyCode.T);
		Assert.Equal(1, PlayerPrefs.GetInt("quit_lock"));
		// While the exit is locked, clicking Exit shows nothing, and Escape opens and closes the
		// quit popup instead.
		Host.Click("Exit");
		Assert.Equal(0f, Kit.Alpha("QuitGame"));
		Host.Key(KeyCode.Escape);
		Assert.Equal(1f, Kit.Alpha("QuitGame"));
		Host.Key(KeyCode.Escape);
		Assert.Equal(0f, Kit.Alpha("QuitGame"));

		menu = Open(false);
		// The lock is read back at start, so the exit is already disabled; typing \quit again
		// clears it.
		Assert.False(menu.exitCollider.enabled);
		Type(KeyCode.Backslash, KeyCode.Q, KeyCode.U, KeyCode.I, KeyCode.T);
		Assert.Equal(0, PlayerPrefs.GetInt("quit_lock"));
		Host.Click("Exit");
		Assert.Equal(1f, Kit.Alpha("QuitGame"));
		Host.Click("QuitYes");
		Assert.True(Engine.quit);
		Assert.Contains("quit", shown);
	}

	[Fact]
	public void CodesLinksCreditsAndTheIntro()
	{
		Open(false);
		Type(KeyCode.Backslash, KeyCode.D, KeyCode.E, KeyCode.M, KeyCode.O);
		Engine.Run(0.5f);
		Assert.Equal("demo", Application.loadedLevelName);

		Open(false);
		Type(KeyCode.Q, KeyCode.U, KeyCode.T, KeyCode.E, KeyCode.I, KeyCode.N, KeyCode.G, KeyCode.F1);
		// Typing this key sequence followed by F1 sets 15 points for experiment-06.
		Assert.Equal(15, GameStatic.score["experiment-06"]);

		Open(false);
		Host.Click("About");
		Engine.Run(0.5f);
		Assert.Equal(1f, Kit.Alpha("Credits"));
		Assert.Contains("|copyright|open|", File.ReadAllText(Path.Combine(dir, "log.txt")));
		Host.Click("DownloadCards");
		Assert.Contains("url http://localhost:8765/cards", shown);

		// In the lite store build, Fake_Button gets a different label and its click emits a url
		// line for the shop.
		GameStatic.buildOnlineStoreLite = true;
		Open(false);
		Assert.Contains("label Fake_Button: Get the full version", shown);
		Host.Click("Fake_Button");
		Assert.Contains("url http://localhost:8765/shop", shown);

		Host.Click("Video");
		Engine.Run(0.5f);
		Assert.Contains("scene intro", shown);
	}

	[Fact]
	public void WarningsShowOnReturnToTheMenu()
	{
		GameStatic.cameraWarning = true;
		Open(false);
		Assert.Equal(1f, Kit.Alpha("Info"));
		Assert.Contains("label infoDescLabel: The camera stopped.", shown);
		// The flag is cleared once the warning is shown, so the warning appears on one return
		// only.
		Assert.False(GameStatic.cameraWarning);
		GameStatic.dllWarning = true;
		Open(false);
		Assert.Contains("label infoTitleLabel: Card tracker", shown);
		Host.Click("InfoClose");
		Engine.Run(0.5f);
		Assert.Equal(0f, Kit.Alpha("Info"));
	}
}
