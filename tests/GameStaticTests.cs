using System;
using System.Diagnostics;
using System.IO;
using UnityEngine;
using Xunit;

public class GameStaticTests
{
	public class Runner : MonoBehaviour { }

	static void Load(string scene)
	{
		// The builder makes nothing, so Load only changes the loaded scene's name.
		Engine.SceneBuilder = name => true;
		Engine.LoadScene(scene);
	}

	[Fact]
	public void SymbolsAndScenesMapBothWays()
	{
		Kit.Fresh();
		// Experiments map to e plus their number, lessons to l, garages to g, and experiment-00 to
		// t.
		string[,] pairs = { { "experiment-05", "e05" }, { "experiment-02b", "e02b" }, { "experiment-20T", "e20T" },
			{ "lesson-01", "l01" }, { "experiment-00", "t" }, { "garage-01", "g01" }, { "garage-02", "g02" } };
		for (int i = 0; i < pairs.GetLength(0); i++)
		{
			Assert.Equal(pairs[i, 1], GameStatic.getSymbolFromScene(pairs[i, 0]));
			Assert.Equal(pairs[i, 0], GameStatic.getSceneFromSymbol(pairs[i, 1]));
		}
		// An unknown symbol gives null. A scene without a symbol gives an empty string.
		Assert.Null(GameStatic.getSceneFromSymbol("e99"));
		Assert.Equal("", GameStatic.getSymbolFromScene("menu"));
		Load("experiment-24T");
		// Without an argument, the loaded scene is used.
		Assert.Equal("e24T", GameStatic.getSymbolFromScene());
		Assert.False(GameStatic.isLesson());
		Load("lesson-01");
		Assert.True(GameStatic.isLesson());
		Assert.Equal(GameStatic.maxLessonPoints, GameStatic.getMaxPointsFromScene());
	}

	[Fact]
	public void MenuListIsOpenOnlyToAFullGame()
	{
		Kit.Fresh();
		string[,] list = GameStatic.getMenuList();
		int rows = 0;
		for (int i = 0; i < list.GetLength(0); i++)
		{
			string s = list[i, 0];
			// Only experiment and lesson rows count toward the 57.
			if (s.StartsWith("e") || s.StartsWith("l"))
			{
				rows++;
				Assert.Equal(s, GameStatic.getSymbolFromScene(list[i, 1]));
			}
			Assert.False(GameStatic.getAccessFromSymbol(s));
			Assert.False(GameStatic.isStatusComingSoon(s));
		}
		Assert.Equal(57, rows);
		GameStatic.fullGame = true;
		for (int i = 0; i < list.GetLength(0); i++)
			Assert.True(GameStatic.getAccessFromSymbol(list[i, 0]));
		Assert.False(GameStatic.getAccessFromSymbol("e99"));
	}

	[Fact]
	public void SettingsWrittenBySetParamAreReadBackAtStart()
	{
		string dir = Kit.Fresh();
		Assert.Equal("http://127.0.0.1:8765/activate", GameStatic.activationURL);
		GameStatic.SetParam("i:CameraId", "2");
		GameStatic.SetParam("s:CameraName", "cam one", true);
		GameStatic.SetParam("logURL", "http://127.0.0.1:9/log", true);

		Kit.Fresh();
		// A fresh state has the default log URL until the settings file is read again from the
		// LAB_DATA folder.
		Assert.Equal("http://127.0.0.1:8765/log", GameStatic.logURL);
		Environment.SetEnvironmentVariable("LAB_DATA", dir);
		Engine.Reset();
		GameStatic.LoadSettingsFromFile();
		Assert.Equal("http://127.0.0.1:9/log", GameStatic.logURL);
		GameStatic.SetParam("s:quit_lock", "1", true);
		string[] lines = File.ReadAllLines(Path.Combine(dir, "settings.txt"));
		// CameraId was set without the third argument, yet the file holds it after a later write
		// that passes true.
		Assert.Contains("i:CameraId=2", lines);
		Assert.Contains("s:CameraName=cam one", lines);
		Assert.Contains("s:quit_lock=1", lines);
	}

	[Fact]
	public void PointsKeepTheBestResultAndSurviveARestart()
	{
		string dir = Kit.Fresh();
		Assert.Equal(1f, GameStatic.scale);
		Assert.True(GameStatic.showModeOnStartup);
		Load("experiment-05");
		GameStatic.registerPoints(7);
		// Only the best result is kept: 7 then 4 leaves 7.
		GameStatic.registerPoints(4);
		Load("experiment-20T");
		GameStatic.registerPoints(9);
		Load("experiment-00");
		GameStatic.registerPoints(10);
		GameStatic.teacherMode = true;
		GameStatic.saveGame();

		GameStatic.score.Clear();
		GameStatic.totalPoints = 0;
		GameStatic.teacherMode = false;
		Environment.SetEnvironmentVariable("LAB_DATA", dir);
		Engine.Reset();
		GameStatic.loadGame();
		Assert.Equal(7, GameStatic.score["experiment-05"]);
		Assert.Equal(9, GameStatic.score["experiment-20T"]);
		// experiment-00 is not kept after the reload, so only two scores remain and the total is 7
		// + 9 = 16.
		Assert.Equal(2, GameStatic.score.Count);
		Assert.Equal(16, GameStatic.totalPoints);
		Assert.True(GameStatic.teacherMode);
		Assert.False(GameStatic.playIntroProfessor);
		Assert.True(GameStatic.hasNewParts());
		Assert.Equal(2, GameStatic.HasNewAchievement());

		GameStatic.ResetPointsGame();
		GameStatic.loadGame();
		Assert.Empty(GameStatic.score);
		Assert.Equal(0, GameStatic.totalPoints);
		Assert.False(GameStatic.hasNewParts());
	}

	static ActivationStatus Activate(string code)
	{
		Runner runner = new GameObject("runner").AddComponent<Runner>();
		GameStatic.activationStatus = ActivationStatus.NONE;
		runner.StartCoroutine(GameStatic.activateGame(code));
		Stopwatch sw = Stopwatch.StartNew();
		// Frames run until the status leaves NONE and PROCESS, or ten real seconds pass, so a hung
		// request cannot block the test.
		while ((GameStatic.activationStatus == ActivationStatus.NONE || GameStatic.activationStatus == ActivationStatus.PROCESS) && sw.ElapsedMilliseconds < 10000)
			Engine.Frame();
		return GameStatic.activationStatus;
	}

	[Fact]
	public void ActivationIsRefusedOrFailsAndNeverUnlocks()
	{
		Kit.Fresh();
		using (Server s = new Server()) {
			GameStatic.activationURL = s.url + "/activate";
			s.Text("/activate", "INVALID");
			Assert.Equal(ActivationStatus.INVALID_SERIAL, Activate("ABCDE-FGHIJ-KL"));
			Assert.Contains("POST /activate code=ABCDE-FGHIJ-KL", s.requests);
		}

		// Once the server is disposed, nothing answers at the URL, so activation ends in ERROR and
		// the full game stays locked.
		Assert.Equal(ActivationStatus.ERROR, Activate("ABCDE-FGHIJ-KL"));
		Assert.False(GameStatic.fullGame);
	}
}
