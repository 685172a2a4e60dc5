using System;
using System.IO;
using UnityEngine;
using Object = UnityEngine.Object;
using Xunit;
using Xunit.Abstractions;

// The garages: a player who has earned the points for the last part opens the garage, mounts the part by bringing the
// parts card to the vehicle card, rides the finished vehicle and comes back to the menu.
public class GarageTests : IDisposable
{
	readonly ITestOutputHelper output;
	public GarageTests(ITestOutputHelper output) { this.output = output; }

	public void Dispose() { Engine.Output = Console.WriteLine; }

	// A fresh data folder in mouse mode, with the progress a player earned: parts mounted and points, saved; then the menu.
	void OpenMenu(int parts, int points)
	{
		Kit.Shown.Clear();
		Engine.Output = s => { Kit.Shown.Add(s); try { output.WriteLine(s); } catch (InvalidOperationException) { } };
		Steamworks.SteamUserStats.achievements.Clear();
		Kit.Fresh();
		GameStatic.language = Lang.EN;
		GameStatic.registerPointsSteam(points, "experiment-01", true);
		GameStatic.partsLevel = parts;
		GameStatic.saveGame();
		Kit.Menu(false);
	}

	static int Saved(string key)
	{
		foreach (string line in File.ReadAllLines(Path.Combine(Application.persistentDataPath, "save.txt")))
			if (line.StartsWith(key + "=")) return int.Parse(line.Substring(key.Length + 1));
		return -1;
	}

	// Both garages play alike: the last part is shown and mounted when the user brings the parts card to the vehicle card (the
	// part's sequence waits for that join and then calls the garage's next, as the scene entry sets it up); the finale waits
	// for the same join, sets the vehicle achievement, and its last sequence calls goToMenu.
	void MountAndFinish(string scene, string partVoice, string lastVoice, Animator professor, string parameter)
	{
		Assert.True(Kit.To("step04", 20));
		Assert.True(GameObject.Find("part10").activeSelf);
		Assert.True(Object.FindObjectOfType<RotationHandler>().handler);
		Assert.Equal(9, Saved("partsLevel"));
		Kit.Join("markerParts", "markerVehicle");
		Assert.True(Kit.Until(() => GameStatic.partsLevel == 10, 5));
		Assert.Equal(10, Saved("partsLevel"));
		Assert.True(Kit.Until(() => professor.GetInteger(parameter) == 2 && !Kit.Voice, 20));
		Assert.Empty(Steamworks.SteamUserStats.achievements);
		Kit.Join("markerParts", "markerVehicle");
		Assert.True(Kit.Until(() => Steamworks.SteamUserStats.achievements.Contains("ACH_VEHILCE"), 60));
		Assert.Equal(11, Saved("partsLevel"));
		Assert.True(Kit.Until(() => Application.loadedLevelName == "menu", 5));
		Assert.True(Kit.Until(() => Kit.Label("partsLabel") == "11", 1));
		Assert.True(Kit.InOrder("scene " + scene, "label markerParts.tracker: | New part! Bring it to the vehicle", "audio Voice: " + partVoice,
			"sequence partSequence10", "> drag markerParts markerVehicle", "sequence finishSequence0", "> drag markerParts markerVehicle",
			"sequence finishSequence1", "audio Voice: " + lastVoice, "steam achievement ACH_VEHILCE", "scene loading", "scene menu"));
		Assert.Empty(Kit.Lines("log: "));
	}

	[Fact]
	public void Garage01MountsTheLastPartAndFinishesTheVehicle()
	{
		OpenMenu(9, GameStatic.partsLevels[10]);
		Kit.Click("Garage");
		Assert.True(Kit.Until(() => Application.loadedLevelName == "garage-01", 3));
		MountAndFinish("garage-01", "garage-01_part-10", "end-lab1_step-09", Kit.Find<Animator>("finishProfessor"), "amimation");
		Assert.True(Kit.InOrder("audio Voice: garage-01_part-10", "audio Voice: garage-01_mount-", "sequence partSequence10"));
	}

	[Fact]
	public void Garage02MountsTheLastPartAndFinishesTheVehicle()
	{
		OpenMenu(9, GameStatic.partsLevels[10]);
		// No button of the menu leads to the second garage; it is loaded as the game loads a scene, through the loading scene.
		GameStatic.changeScene(GameStatic.SceneGarage2);
		Assert.True(Kit.Until(() => Application.loadedLevelName == "garage-02", 3));
		MountAndFinish("garage-02", "end-lab2_step-01", "end-lab2_step-08", Kit.Find<Animator>("finishProfessor"), "animation");
		Assert.True(Kit.InOrder("sequence open4Sequence", "audio Voice: end-lab2_step-01", "sequence finishSequence1",
			"audio Voice: end-lab2_step-04", "audio Voice: end-lab2_step-05", "audio Voice: end-lab2_step-06", "audio Voice: end-lab2_step-07"));
	}
}
