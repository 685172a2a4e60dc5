/*
 * Runs the menu's activation and update check, the update client and the statistics posts against
 * HTTP endpoints on 127.0.0.1. An endpoint is either a Server that answers fixed bodies by path, a
 * free port with nothing listening on it, or StandInServer. Each test calls Kit.Fresh, points the
 * static GameStatic URLs at its endpoint, and drives the menu or the component. It waits with
 * Until, which counts real milliseconds and runs frames, because the Server answers on its own
 * task and not per frame. The requests a Server recorded as "METHOD path body" are checked
 * afterwards. Tests that replace Engine.Output put Console.WriteLine back in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Threading;
using UnityEngine;
using Xunit;

// Activation, update check, patcher, statistics: the servers are played by a loopback listener.
public class ServiceTests
{

	// Runs frames until the condition holds, at most ms of real time.
	static bool Until(Func<bool> done, int ms = 10000)
	{
		Stopwatch sw = Stopwatch.StartNew();
		// The 1 ms sleep between frames gives the listener's task time to answer.
		while (!done() && sw.ElapsedMilliseconds < ms) { Engine.Frame(); Thread.Sleep(1); }
		// The condition is checked once more after the loop, so it can still pass if it turned
		// true during the last frame.
		return done();
	}

	// The first menu of a run, as the player starts it, after Kit.Fresh(); the mouse mode is chosen; the screen goes to shown.
	static Menu OpenMenu(bool full, List<string> shown)
	{
		// updateClick is static, so it is cleared to keep one test's update request from carrying
		// into the next menu.
		Menu.updateClick = false;
		Engine.Output = shown.Add;
		Kit.Menu(true, full);
		// Choosing the mouse mode gets past the first-run choice and shows the menu.
		Host.Click("MouseMode");
		Engine.Run(1f);
		return UnityEngine.Object.FindObjectOfType<Menu>();
	}

	// The code is typed, formatted and sent; the loopback server refuses it.
	[Fact]
	public void ARefusedCodeShowsTheRefusalAndUnblocksTheButton()
	{
		List<string> shown = new List<string>();
		Kit.Fresh();
		// The using statement's body is the try block, so the finally restores the output before
		// the server is disposed.
		using (Server s = new Server())
		try {
			GameStatic.activationURL = s.url + "/activate";
			GameStatic.logURL = s.url + "/log";
			// The server answers INVALID to every activation request until the body is changed.
			s.Text("/activate", "INVALID");
			Menu menu = OpenMenu(false, shown);
			Assert.Equal(1f, Kit.Alpha("Activation"));
			Host.Click("ActivationCode");
			Host.Type("abcde12345xy");
			// The typed code is turned to upper case and split into groups of 5, 5 and 2:
			// abcde12345xy is shown as ABCDE-12345-XY.
			Assert.Equal("ABCDE-12345-XY", menu.activationCodeLabel.text);
			Host.Click("SendActivation");
			// Sending blocks the activation controls at once, before any answer arrives.
			Assert.True(menu.isActivationBlock());
			Assert.Contains("label activationDescriptionLabel: " + menu.texts["Activation_Processing"], shown);
			Assert.True(Until(() => !menu.isActivationBlock()));
			Assert.Equal(menu.texts["Activation_Wrong_Serial"], menu.activationErrorLabel.text);
			// The server URL-decodes the form body, so the request line shows code=ABCDE-12345-XY
			// in plain text.
			Assert.Contains("POST /activate code=ABCDE-12345-XY", s.requests);

			s.Text("/activate", "BLOCKED");
			// Return in the code field sends the same code again, and this time the answer is
			// BLOCKED.
			Host.Key(KeyCode.Return);
			Assert.True(Until(() => !menu.isActivationBlock()));
			Assert.Equal(menu.texts["Activation_Block_Serial"], menu.activationErrorLabel.text);
			Assert.False(GameStatic.fullGame);
			Assert.Equal("menu", Application.loadedLevelName);
		} finally { Engine.Output = Console.WriteLine; }
	}

	[Fact]
	public void NoActivationServerGivesTheConnectionError()
	{
		List<string> shown = new List<string>();
		Kit.Fresh();
		try {
			// A free port with no listener makes the request fail to connect.
			GameStatic.activationURL = "http://127.0.0.1:" + Kit.FreePort() + "/activate";
			Menu menu = OpenMenu(false, shown);
			Host.Click("ActivationCode");
			Host.Type("ABCDE12345XY");
			Host.Key(KeyCode.Return);
			Assert.True(Until(() => !menu.isActivationBlock()));
			Assert.Contains("label activationErrorLabel: " + menu.texts["Activation_Connection_Error"], shown);
			Assert.Contains("label activationDescriptionLabel: " + menu.texts["Activation_Connection_Error_Desc"], shown);
			Assert.False(GameStatic.fullGame);
		} finally { Engine.Output = Console.WriteLine; }
	}

	// The servers' stand-in (stubs/Server), as a user starts it before the player: the code is refused, the log lines are kept.
	[Fact]
	public void TheServersStandInRefusesTheCodeAndTakesTheLog()
	{
		List<string> shown = new List<string>();
		// Kit.Fresh returns the data folder, and the server keeps its files in a server subfolder
		// of it.
		string dir = Kit.Fresh(), folder = Path.Combine(dir, "server");
		int port = Kit.FreePort();
		using (IDisposable server = StandInServer.Start(folder, port))
		try {
			GameStatic.activationURL = "http://127.0.0.1:" + port + "/activate";
			GameStatic.logURL = "http://127.0.0.1:" + port + "/log";
			Menu menu = OpenMenu(false, shown);
			Host.Click("ActivationCode");
			Host.Type("ABCDE12345XY");
			Host.Key(KeyCode.Return);
			Assert.True(Until(() => !menu.isActivationBlock()));
			Assert.Equal(menu.texts["Activation_Wrong_Serial"], menu.activationErrorLabel.text);
			Assert.False(GameStatic.fullGame);
			// The local log.txt is deleted once it has been posted, and the server's copy then
			// holds the line for the standard mode.
			Assert.True(Until(() => !File.Exists(Path.Combine(dir, "log.txt"))));
			Assert.Contains("|mode|standard|", File.ReadAllText(Path.Combine(folder, "log.txt")));
			// A log id is non-empty after the exchange.
			Assert.NotEmpty(GameStatic.uniqueLogID);
		} finally { Engine.Output = Console.WriteLine; }
	}

	// The automatic check of an activated copy shows the update text; yes opens the download link and quits.
	[Fact]
	public void AnUpdateTextFromTheServerShowsInThePopup()
	{
		List<string> shown = new List<string>();
		Kit.Fresh();
		using (Server s = new Server())
		try {
			GameStatic.checkURL = s.url + "/check";
			GameStatic.updateURL = s.url + "/update";
			GameStatic.downloadLink = s.url + "/download";
			GameStatic.logURL = s.url + "/log";
			s.Text("/check", "ok");
			// The newline in the update text is shown as " | " in the popup label.
			s.Text("/update", "Version 1.1\nTwo new experiments.");
			Menu menu = OpenMenu(true, shown);
			Assert.True(Until(() => Kit.Alpha("Update") == 1f));
			Assert.Contains("label updateDescLabel: Version 1.1 | Two new experiments.", shown);
			Host.Click("UpdateNo");
			// UpdateNo logs a cancel entry that carries the current product version.
			Assert.Contains("|update|cancel|" + GameStatic.productVersion, File.ReadAllText(Path.Combine(Application.persistentDataPath, "log.txt")));
			Host.Click("UpdateYes");
			Assert.Contains("url " + s.url + "/download", shown);
			// UpdateYes prints the download link as a url line and sets the quit flag.
			Assert.True(Engine.quit);
		} finally { Engine.Output = Console.WriteLine; }
	}

	// The errors and "up to date" are shown only for a check the user asked for (the extra list row).
	[Fact]
	public void NoUpdateServerShowsTheErrorOnlyWhenAsked()
	{
		List<string> shown = new List<string>();
		Kit.Fresh();
		try {
			GameStatic.checkURL = "http://127.0.0.1:" + Kit.FreePort() + "/check";
			GameStatic.logURL = "http://127.0.0.1:" + Kit.FreePort() + "/log";
			Menu menu = OpenMenu(true, shown);
			// The condition never holds, so this just runs frames for half a second and gives the
			// failed automatic check time to finish.
			Until(() => false, 500);
			// A failed automatic check shows nothing, so Info stays hidden.
			Assert.Equal(0f, Kit.Alpha("Info"));
			// Fake_Button asks for a check on the user's behalf, and then the error is shown.
			Host.Click("Fake_Button");
			Assert.True(Until(() => Kit.Alpha("Info") == 1f));
			Assert.Equal(menu.texts["Update_Error_Desc"], menu.infoDescLabel.text);
			using (Server s = new Server()) {
				GameStatic.checkURL = s.url + "/check";
				GameStatic.updateURL = s.url + "/update";
				s.Text("/check", "ok");
				Host.Click("Fake_Button");
				Assert.True(Until(() => menu.infoDescLabel.text == menu.texts["Update_Uptodate_Desc"]));
				// After the asked-for check has finished, updateClick is false again.
				Assert.False(Menu.updateClick);
			}
		} finally { Engine.Output = Console.WriteLine; }
	}

	// The patcher, through the update client.
	[Fact]
	public void UpdateLogicFindsAVersionAndInstallsThePatch()
	{
		string dir = Kit.Fresh();
		using (Server s = new Server()) {
			GameStatic.updateURL = s.url + "/update";
			// The server offers 1.1 against the current 1.0, so a newer version is found.
			GameStatic.productVersion = "1.0";
			s.Text("/update/version.txt", "1.1\n");
			s.Text("/update/notes.txt", "Fixed the burette.");
			MemoryStream zip = new MemoryStream();
			using (ZipArchive a = new ZipArchive(zip, ZipArchiveMode.Create, true))
			using (StreamWriter w = new StreamWriter(a.CreateEntry("data/readme.txt").Open()))
				w.Write("patched");
			s.files["/update/patch.zip"] = zip.ToArray();

			UpdateLogic u = new GameObject("update").AddComponent<UpdateLogic>();
			u.checkForUpdate();
			// Kit.Field reads the client's fields, and the wait ends either on found update
			// information or on an error.
			Assert.True(Until(() => (bool)Kit.Field(u, "updateInfo") || (bool)Kit.Field(u, "errorAppear")));
			Assert.False((bool)Kit.Field(u, "errorAppear"));
			Assert.Equal("1.1", (string)Kit.Field(u, "updateVersion"));
			Assert.Equal("Fixed the burette.", (string)Kit.Field(u, "updateReleaseNotes"));
			// The size is the zip's byte count with two decimals and a B suffix; for example, 150
			// bytes gives "150.00B".
			Assert.Equal(string.Format("{0:0.00}B", (double)zip.Length), (string)Kit.Field(u, "updateSize"));

			u.DownloadPatch();
			Assert.True(Until(() => (bool)Kit.Field(u, "updateDone") || (bool)Kit.Field(u, "errorAppear")));
			Assert.False((bool)Kit.Field(u, "errorAppear"));
			Assert.Equal(100f, (float)Kit.Field(u, "updateExtractProgress"));
			// The patch is unpacked under the update folder of the data path, keeping the entry
			// path data/readme.txt.
			Assert.Equal("patched", File.ReadAllText(Path.Combine(dir, "update", "data", "readme.txt")));

			// With the server's version equal to the current one, a new client reports that no
			// update is available.
			s.Text("/update/version.txt", "1.0");
			u = new GameObject("update").AddComponent<UpdateLogic>();
			u.checkForUpdate();
			Assert.True(Until(() => (bool)Kit.Field(u, "updateUnavailable")));
		}
	}

	// Actions and errors are posted with the version tag; the log id is kept; sent files are cleared.
	[Fact]
	public void LoggedActionsAndErrorsReachTheServer()
	{
		string dir = Kit.Fresh();
		using (Server s = new Server()) {
			GameStatic.logURL = s.url + "/log";
			GameStatic.errorURL = s.url + "/error";
			// The log id is cleared so that it can only come from the server's answer.
			GameStatic.uniqueLogID = string.Empty;
			// The body of the /log answer, id42, is taken as the log id.
			s.Text("/log", "id42");
			string log = Path.Combine(dir, "log.txt"), error = Path.Combine(dir, "error.txt");

			StatisticsManager.SaveAction("gallery", "start", "");
			// The action is first written to log.txt, and the file disappears once it has been
			// posted.
			Assert.True(File.Exists(log));
			Assert.True(Until(() => !File.Exists(log)));
			string post;
			Assert.True(s.requests.TryDequeue(out post));
			// Each post's body starts with v=LEN1.0 and then the l= field that carries the log
			// lines.
			Assert.StartsWith("POST /log v=LEN1.0&l=", post);
			Assert.Contains("|gallery|start|", post);
			Assert.Equal("id42", GameStatic.uniqueLogID);
			Assert.Equal("id42", PlayerPrefs.GetString("uniqueLogID"));

			// Two actions in a row: each line reaches the server once.
			StatisticsManager.SaveAction("gallery", "a", "");
			StatisticsManager.SaveAction("gallery", "b", "");
			Assert.True(Until(() => !File.Exists(log) && s.requests.Count == 2));
			string both = string.Concat(s.requests);
			// Splitting on the a line gives two parts only if that line occurs exactly once across
			// both posts.
			Assert.Equal(2, both.Split("|gallery|a|").Length);
			Assert.Contains("|gallery|b|", both);
			s.requests.Clear();

			s.Text("/error", "");
			Application.RegisterLogCallback(StatisticsManager.HandleLog);
			// The error is printed nowhere while it is logged, so the error line does not appear
			// in the test output.
			Engine.Output = line => { };
			UnityEngine.Debug.LogError("burette " + Guid.NewGuid());
			Engine.Output = Console.WriteLine;
			Assert.True(File.Exists(error));
			Assert.True(Until(() => !File.Exists(error)));
			Assert.True(s.requests.TryDequeue(out post));
			Assert.StartsWith("POST /error v=LEN1.0&l=", post);
			Assert.Contains("|Error|burette ", post);
			// The error post ends with the u= field holding the id received earlier.
			Assert.EndsWith("&u=id42", post);

			// With /log removed, the server answers that path with 404.
			s.files.TryRemove("/log", out _);
			StatisticsManager.SaveAction("quit", "", "");
			Assert.True(Until(() => s.requests.Count > 0));
			Engine.Run(1f);
			// After the 404 answer, log.txt still exists one second later.
			Assert.True(File.Exists(log));
		}
	}
}
