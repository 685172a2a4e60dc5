using System;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

// Camera mode: the stand-in camera shows cards (id, x, y in the 640x480 frame) and the tracker stand-in finds them.
public class CameraTests : IDisposable
{
	readonly ITestOutputHelper output;
	public CameraTests(ITestOutputHelper output) { this.output = output; }

	public void Dispose()
	{
		Engine.Output = Console.WriteLine;
		WebCamTexture.devices = new WebCamDevice[0];
		WebCamTexture.ShowCards();
		GameStatic.cameraMode = GameStatic.cameraWarning = false;
	}

	// Cards 1..5 (professor, later the stand; HCl, NaOH, water, methyl orange) 120 px apart; card "beside" 50 px below card 1: joined.
	static void Cards(int beside = 0)
	{
		var cards = new (int, int, int)[5];
		for (int i = 1; i <= 5; i++) cards[i - 1] = i == beside ? (i, 80, 250) : (i, 120 * i - 40, 200);
		WebCamTexture.ShowCards(cards);
	}

	// The scene opened as the kit does, then restarted in camera mode with one camera plugged in; run 1 s.
	void Camera(string scene)
	{
		Kit.Open(scene, false, output.WriteLine);
		WebCamTexture.devices = new[] { new WebCamDevice { name = "Desk camera" } };
		WebCamTexture.ShowCards();
		GameStatic.cameraMode = true;
		GameStatic.changeScene(scene);
		Assert.True(Kit.Until(() => Application.loadedLevelName == scene, 2));
		Engine.Run(1);
	}

	// Experiment-01 so, past the start screen.
	void Open()
	{
		Camera("experiment-01");
		Assert.True(Kit.Begin());
		Assert.True(Kit.To("waitFor5Markers"));
	}

	[Fact]
	public void ALessonPlaysToItsEndWithCardsBeforeTheCamera()
	{
		Open();
		Engine.Run(1);
		Assert.Equal("waitFor5Markers", Kit.StepName);
		Cards();
		Assert.True(Kit.To("stop", 3));
		Kit.Callback("next");
		foreach (string[] j in new[] { new[] { "step07", "5" }, new[] { "step08", "2" }, new[] { "step09", "4" }, new[] { "step10", "3" } }) {
			Assert.True(Kit.To(j[0]));
			Cards(int.Parse(j[1]));
			Assert.True(Kit.To(j[0] + "a", 3));
			Cards();
		}
		Assert.True(Kit.Until(() => Kit.Text.GetEndStage(), 20));
		Assert.Equal(1, PlayerPrefs.GetInt("experiment-01"));
		Assert.Equal(new Vector3(24, 4, 50), Kit.Find<Marker>("standMarker").transform.position);
		Assert.Equal(0, Kit.Wrong);
		Assert.Equal(new[] { "sequence oranzStand", "sequence HClStand", "sequence wodaStand", "sequence NaOHStand" }, Kit.Lines("sequence ").FindAll(s => s.EndsWith("Stand")));
		Assert.Contains("label titleLabel: EXPERIMENT METHYL ORANGE", Kit.Shown);
		Assert.Empty(Kit.Lines("log: exception"));
	}

	// The tutorial's player lines: cards 1..5 (professor; beaker, salt, egg, glass rod as step04 claims them) 120 px apart,
	// card "beside" 50 px below the beaker.
	static void Five(int beside = 0)
	{
		string line = "cards";
		for (int i = 1; i <= 5; i++) line += " " + i + (i == beside ? " 200 250" : " " + (120 * i - 40) + " 200");
		Host.Command(line);
	}

	// Eight cards, the professor's alone, five: step01 and step01d go on only when their sequences call the lesson back
	// (the scene entry's message events), step04 shows its prompt; then one wrong join (salt) and the four right ones.
	[Fact]
	public void TheTutorialPlaysToItsEndWithCardsBeforeTheCamera()
	{
		Camera(GameStatic.SceneTutorial);
		Assert.True(Kit.To("step01c", 10));
		Host.Command("cards 1 80 200 2 200 200 3 320 200 4 440 200 5 560 200 6 80 320 7 200 320 8 320 320");
		Assert.True(Kit.To("step02b", 10));
		Host.Command("cards 1 80 200");
		Assert.True(Kit.To("step04", 10));
		Five();
		Assert.True(Kit.To("step06a", 30));
		Five(3);
		Assert.True(Kit.Until(() => Kit.Wrong == 1, 3));
		foreach (string[] j in new[] { new[] { "step06a", "5" }, new[] { "step08a", "3" }, new[] { "step10a", "5" }, new[] { "step12a", "4" } }) {
			Five();
			Assert.True(Kit.To(j[0]));
			Five(int.Parse(j[1]));
			Assert.True(Kit.Until(() => Kit.StepName != j[0], 3));
		}
		Assert.True(Kit.Until(() => Kit.Text.GetEndStage(), 20));
		Assert.Equal(1, PlayerPrefs.GetInt("experiment-00"));
		Assert.True(Kit.InOrder("sequence sequence0aIntroStart", "label whiteLabel: SHOW ALL EIGHT CARDS", "sequence sequence1IsCard",
			"audio Voice: experiment-00_step-14", "label whiteLabel: SHOW FOUR CARDS", "audio Voice: experiment-00_step-04",
			"audio Voice: test_wrong_01", "audio Voice: experiment-00_step-07", "sequence Sequence4BeakerSalt", "sequence Sequence5BeakerBaguette",
			"sequence Sequence6BeakerEgg", "sequence Sequence7EndTutorial", "sequence winSequence"));
		Assert.Empty(Kit.Lines("log: exception"));
	}

	[Fact]
	public void ACameraThatStopsBringsTheMenuWithTheWarning()
	{
		Kit.FirstRun(false);
		Open();
		Cards();
		Assert.True(Kit.To("stop", 3));
		WebCamTexture.Unplug();
		Assert.True(Kit.Until(() => Application.loadedLevelName == "menu", 3));
		Engine.Run(0.5f);
		Assert.Contains("label infoTitleLabel: Camera", Kit.Shown);
		Assert.Contains("label infoDescLabel: The camera stopped.", Kit.Shown);
		Assert.False(GameStatic.cameraWarning);
	}
}
