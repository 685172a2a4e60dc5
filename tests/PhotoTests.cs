/*
 * Drives the menu's gallery and share popup, and the Steam achievements, through the player's
 * clicks and keys. Results are read back from shown lines, PNG files in the Photos folder, the log
 * file and the achievement list. Every test starts from the constructor's state: no webcams, a
 * fresh setup, no achievements, and engine output collected in shown. Dispose puts
 * Console.WriteLine back and clears the static Steam flag, so that neither leaks into the next
 * test. It also fails the test if any shown line reports a logged exception.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Steamworks;
using UnityEngine;
using Xunit;

// Photos, the menu's gallery and share panel, and the Steam achievements, through the player's calls.
public class PhotoTests : IDisposable
{
	/// <summary>
	/// Every line the engine prints during the test, in order; the gallery and share tests search
	/// it for popups and labels.
	/// </summary>
	readonly List<string> shown = new List<string>();
	public PhotoTests()
	{
		// With the device list empty, no webcam is offered to the code under test.
		WebCamTexture.devices = new WebCamDevice[0];
		Kit.Fresh();
		SteamUserStats.achievements.Clear();
		Engine.Output = shown.Add;
	}

	public void Dispose()
	{
		Engine.Output = Console.WriteLine;
		// versionSteam is static and some tests switch it on; it is reset here whatever the test's
		// outcome.
		GameStatic.versionSteam = false;
		Assert.Empty(shown.FindAll(s => s.StartsWith("log: exception")));
	}

	/// <summary>
	/// The gallery's folder under the persistent data path, where the photo capture writes its
	/// PNGs.
	/// </summary>
	static string Photos { get { return Path.Combine(Application.persistentDataPath, "Photos"); } }
	/// <summary>
	/// Reads the whole statistics log on each use, so it always returns what has been written up to
	/// that moment.
	/// </summary>
	static string Log { get { return File.ReadAllText(Path.Combine(Application.persistentDataPath, "log.txt")); } }

	static void OpenMenu()
	{
		// Resetting the engine before each menu load lets the gallery test open the menu a second
		// time and see the photos taken after its first visit.
		Engine.Reset();
		Kit.Menu(false);
	}

	// Photos as the lesson's photo takes them: the CaptureAndSave of the scene writes a PNG into the gallery folder.
	static void TakePhotos(int n)
	{
		// Each call writes one PNG, so n calls give n files; this needs a scene with a
		// CaptureAndSave in it, here the menu.
		for (int i = 0; i < n; i++) UnityEngine.Object.FindObjectOfType<CaptureAndSave>().CaptureAndSaveToAlbum("");
	}

	[Fact]
	public void TheGalleryPagesThroughThePhotosAndOpensTheirFolder()
	{
		OpenMenu();
		Host.Click("Gallery");
		// With no photos the counter reads 0/0.
		Assert.Contains("label GalleryCounter: 0/0", shown);
		Host.Click("GalleryClose");

		TakePhotos(2);
		Assert.Equal(2, Directory.GetFiles(Photos, "*.png").Length);
		OpenMenu();
		Host.Click("Gallery");
		Engine.Run(0.5f);
		Assert.Contains("popup PhotoGallery", shown);
		Assert.Contains("label GalleryCounter: 2/2", shown);
		UITexture image = GameObject.Find("GalleryImage").GetComponent<UITexture>();
		Assert.Equal(1f, image.alpha);
		// The shown photo is sized to the screen, and its width is checked against Screen.width.
		Assert.Equal(Screen.width, image.mainTexture.width);
		Texture before = image.mainTexture;
		Host.Key(KeyCode.RightArrow);
		// The gallery opens on the newest photo, 2/2, and the right arrow steps back to 1/2.
		Assert.Equal("1/2", Kit.Label("GalleryCounter"));
		// Paging destroys the texture of the photo shown before.
		Assert.True(before == null);
		Host.Key(KeyCode.LeftArrow);
		Assert.Equal("2/2", Kit.Label("GalleryCounter"));
		Host.Click("PrevImage");
		Assert.Equal("1/2", Kit.Label("GalleryCounter"));
		// The gallery's start is logged together with the photo count, 2 here.
		Assert.Contains("|gallery|start|2", Log);

		// The folder opens in the file browser the code names (explorer.exe): the stand-in copied beside the binaries prints it.
		Host.Click("OpenFolder");
		Assert.Contains("|gallery|folder|", Log);
		Host.Key(KeyCode.Escape);
		// Escape closes the gallery popup.
		Assert.Contains("popup PhotoGallery closed", shown);

		// The Steam build shows Steam's overlay instead.
		GameStatic.versionSteam = true;
		Host.Click("Gallery");
		Assert.Contains("steam overlay ", shown);
		Assert.Contains("|steam|overlay|success", Log);
	}

	// On an empty gallery the disabled arrows and the share button's Off overlay lie over those buttons; the update popup
	// was never shown: the player refuses those clicks.
	[Fact]
	public void ClicksOnCoveredOrHiddenButtonsAreRefused()
	{
		OpenMenu();
		Host.Click("Gallery");
		Engine.Run(0.5f);
		foreach (string name in new[] { "NextImage", "PrevImage", "ShareFacebook", "UpdateYes" }) {
			Host.Command("click " + name);
			Assert.Contains("? click " + name + ": not shown", shown);
		}
		Assert.Equal("0/0", Kit.Label("GalleryCounter"));
		Assert.Equal(0f, Kit.Alpha("PhotoShareFB"));
		Assert.Empty(shown.FindAll(s => s.StartsWith("url ")));
		// UpdateYes would open a link and quit, as the update test shows, so no url line and no
		// quit prove that the refused click did nothing.
		Assert.False(Engine.quit);
	}

	[Fact]
	public void ASharedPhotoGoesOutWithItsMessage()
	{
		OpenMenu();
		// A PNG of the user's own (one red pixel) in the gallery folder.
		string photo = Path.Combine(Directory.CreateDirectory(Photos).FullName, "own.png");
		File.WriteAllBytes(photo, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8DwHwAFBQIAX8jx0gAAAABJRU5ErkJggg=="));
		Host.Click("Gallery");
		Engine.Run(0.5f);
		Host.Click("ShareFacebook");
		Engine.Run(0.5f);
		Assert.Contains("popup PhotoShareFB", shown);
		Assert.Contains("facebook login", shown);
		Assert.Contains("label fullNameLabel: Lab User", shown);
		// The message field starts with the text Message. Typing ": our flask" after clicking the
		// field appends to it, which gives "Message: our flask".
		Assert.Equal("Message", GameObject.Find("ShareMessage").GetComponent<UIInput>().value);
		Assert.True(GameObject.Find("Logout").activeSelf);

		Host.Click("ShareMessage");
		Host.Type(": our flask");
		Host.Click("ShareSend");
		Engine.Run(0.5f);
		// The bytes handed to the Facebook client must match the file on disk exactly.
		Assert.Equal(File.ReadAllBytes(photo), UFacebook.lastBytes);
		Assert.Equal("Message: our flask", UFacebook.lastMessage);
		Assert.Contains("label successLabel: The photo is sent.", shown);
		// The sent message is also kept in PlayerPrefs under shareFBMessage.
		Assert.Equal("Message: our flask", PlayerPrefs.GetString("shareFBMessage"));

		Host.Click("Logout");
		Assert.Contains("facebook logout", shown);
		Assert.Contains("popup PhotoShareFB closed", shown);
		// Logging out closes the share popup and brings the gallery back to full alpha.
		Assert.Equal(1f, Kit.Alpha("PhotoGallery"));
		Assert.Contains("|gallery|fb_send|Message: our flask", Log);
	}

	[Fact]
	public void TheWholeIntroGivesItsAchievement()
	{
		Host.Start("intro");
		Engine.Run(1f);
		// After 1 second of the intro no achievement is given yet. After 7 seconds in all it is
		// the only one, and the game has moved on to the menu.
		Assert.DoesNotContain("ACH_WHOLE_INTRO", SteamUserStats.achievements);
		Engine.Run(6f);
		Assert.Equal(new[] { "ACH_WHOLE_INTRO" }, SteamUserStats.achievements);
		Assert.Contains("steam stored ACH_WHOLE_INTRO", shown);
		Assert.Equal("menu", Application.loadedLevelName);
	}

	/// <summary>
	/// The steps of experiment-01, each paired with the marker that must be joined with standMarker
	/// at that step to reach the level's end.
	/// </summary>
	static readonly string[][] joins = { new[] { "step07", "OranzMarker" }, new[] { "step08", "HClMarker" }, new[] { "step09", "WodaMarker" }, new[] { "step10", "NaOHMarker" } };

	[Fact]
	public void PhotosTakenInALessonShowInTheMenuGallery()
	{
		Kit.Open("experiment-01", true);
		Assert.True(Kit.Begin());
		Assert.True(Kit.To("step07", 1));
		Kit.Key(KeyCode.Space);
		Engine.Run(1);
		Kit.MoveMouse();
		Kit.Click("photoButton");
		Engine.Run(1);
		// Space and the photo button each take one photo, which gives two photo lines and two
		// PNGs.
		Assert.Equal(2, Kit.Lines("photo ").Count);
		Assert.Equal(2, Directory.GetFiles(Photos, "*.png").Length);
		// The flash overlay has faded out again one second after the photo.
		Assert.Equal(0f, Kit.Text.FlashTexture.alpha);
		GameStatic.versionSteam = true;
		Kit.Key(KeyCode.Space);
		// In the Steam build the same key asks Steam for a screenshot instead.
		Assert.Contains("steam screenshot", Kit.Shown);
		GameStatic.versionSteam = false;

		Kit.FirstRun(false);
		Kit.Key(KeyCode.Escape);
		Kit.Click("BackToMenu");
		Assert.True(Kit.Until(() => Application.loadedLevelName == "menu", 2));
		Engine.Run(0.5f);
		Kit.Click("Gallery");
		Engine.Run(0.5f);
		Kit.Click("NextImage");
		// The gallery shows the two lesson photos newest first, 2/2 and then 1/2.
		Assert.True(Kit.InOrder("label GalleryCounter: 2/2", "label GalleryCounter: 1/2"));
		// The photo's texture height matches Screen.height.
		Assert.Equal(Screen.height, GameObject.Find("GalleryImage").GetComponent<UITexture>().mainTexture.height);
		Assert.Empty(Kit.Lines("log: exception"));
	}

	[Fact]
	public void F1TakesAPhotoInALessonScene()
	{
		Kit.Open("lesson-01");
		Kit.Key(KeyCode.F1);
		Assert.Single(Kit.Lines("photo "));
		Assert.Single(Directory.GetFiles(Photos, "*.png"));
		Assert.Empty(Kit.Lines("log: exception"));
	}

	// The part the points reach is given at the end of a level (TextManager.AddAchPart); 7 points reach part 1.
	[Fact]
	public void EndingALevelPastAPartsThresholdGivesThatPartsAchievement()
	{
		Kit.Open("experiment-01", true);
		// Records 7 points for experiment-02 before this level begins.
		GameStatic.registerPointsSteam(7, "experiment-02", true);
		Assert.True(Kit.Begin());
		foreach (string[] j in joins) {
			Assert.True(Kit.To(j[0], 2));
			Kit.Join(j[1], "standMarker");
		}
		Assert.True(Kit.Until(() => SteamUserStats.achievements.Contains("ACH_PART_1"), 10));
		Engine.Run(0.2f);
		Assert.Contains("steam stored ACH_PART_1", Kit.Shown);
		// Only ACH_PART_1 is given.
		Assert.Equal(new[] { "ACH_PART_1" }, SteamUserStats.achievements);
		Assert.Empty(Kit.Lines("log: exception"));
	}

	// The garage mounts the last part the points reached; its finale gives the vehicle's achievement (Garage01.AddAchWechicle).
	[Fact]
	public void TheGaragesFinishedVehicleGivesItsAchievement()
	{
		// The points for experiment-01 are set to the partsLevels[10] threshold while the saved
		// partsLevel is 9, so the garage has part 10 to mount.
		GameStatic.registerPointsSteam(GameStatic.partsLevels[10], "experiment-01", true);
		GameStatic.partsLevel = 9;
		GameStatic.saveGame();
		OpenMenu();
		Host.Click("Garage");
		Assert.True(Kit.Until(() => Application.loadedLevelName == "garage-01", 3));
		Assert.True(Kit.To("step04", 20));
		Kit.Join("markerParts", "markerVehicle");
		// The first join mounts the part and raises partsLevel to 10.
		Assert.True(Kit.Until(() => GameStatic.partsLevel == 10, 5));
		Animator professor = Kit.Find<Animator>("finishProfessor");
		// The second join waits until the finishing professor's animator parameter is 2 and no
		// voice is playing.
		Assert.True(Kit.Until(() => professor.GetInteger("amimation") == 2 && !Kit.Voice, 20));
		Kit.Join("markerParts", "markerVehicle");
		Assert.True(Kit.Until(() => SteamUserStats.achievements.Contains("ACH_VEHILCE"), 60));
		Engine.Run(0.2f);
		Assert.Contains("steam stored ACH_VEHILCE", shown);
		bool achieved;
		// The achievement must be both stored and reported as achieved by GetAchievement.
		Assert.True(SteamUserStats.GetAchievement("ACH_VEHILCE", out achieved) && achieved);
	}
}
