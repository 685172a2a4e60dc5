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

	// Experiment-01 opened as the kit does, then restarted in camera mode with one camera plugged in, past the start screen.
	void Open()
	{
		Kit.Open("experiment-01", false, output.WriteLine);
		WebCamTexture.devices = new[] { new WebCamDevice { name = "Desk camera" } };
		WebCamTexture.ShowCards();
		GameStatic.cameraMode = true;
		GameStatic.changeScene("experiment-01");
		Assert.True(Kit.Until(() => Application.loadedLevelName == "experiment-01", 2));
		Engine.Run(1);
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
