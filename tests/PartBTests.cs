using UnityEngine;
using Xunit;
using Xunit.Abstractions;

// Part B lessons, each played in mouse mode from its scene load to its end screen as a user would.
public class PartBTests
{
	readonly ITestOutputHelper output;
	public PartBTests(ITestOutputHelper output) { this.output = output; }

	// Opens the scene, shows the cards (start screen key) and, where the lesson has the professor's intro, waits at its stop step:
	// the professor's animator sends "next" when its entry ends.
	void Open(string scene)
	{
		Kit.Open(scene, false, output.WriteLine);
		Assert.True(Kit.Begin());
		if (!Kit.Steps.Contains("stop")) return;
		Assert.True(Kit.To("stop"));
		Kit.Callback("next");
	}

	// At each step given, once its voice has told what to do, drags the first card onto the second and waits for the lesson to leave that step.
	static void Joins(params string[] steps)
	{
		for (int i = 0; i < steps.Length; i += 3) {
			Assert.True(Kit.To(steps[i]), "reach " + steps[i]);
			Assert.True(Kit.Until(() => !Kit.Voice, 10));
			Kit.Join(steps[i + 1], steps[i + 2]);
			Assert.True(Kit.Until(() => Kit.StepName != steps[i], 15), "leave " + steps[i]);
		}
	}

	// The end: completion flag, end screen, which a key closes, and the win button that registers the points.
	static void End(string scene, int points)
	{
		StartEndScreenController sc = UnityEngine.Object.FindObjectOfType<StartEndScreenController>();
		Assert.True(Kit.Until(() => sc.isVisible && Kit.Text.GetEndStage(), 60), "end screen at " + Kit.StepName);
		Assert.Equal(1, PlayerPrefs.GetInt(scene));
		Kit.Key(KeyCode.Return);
		Assert.True(Kit.Until(() => !sc.isVisible, 2));
		Kit.Click("winButton");
		Engine.Run(2);
		Assert.Equal(points, GameStatic.score[scene]);
		Assert.Empty(Kit.Lines("log: exception"));
	}

	[Fact]
	public void Exp13()
	{
		Open("experiment-13");
		Joins("step03", "sandMarker", "crystallizerMarker", "step04", "sugarMarker", "crystallizerMarker",
			"step05", "wsMarker", "crystallizerMarker", "step06", "ethanolMarker", "crystallizerMarker",
			"step07", "matchesMarker", "crystallizerMarker");
		End("experiment-13", 10);
		Assert.True(Kit.InOrder("label tracker_v1.0: Sand", "label tracker_v1.0: Sand, sugar, NaHCO3, ethanol", "label tracker_v2.0: Foamy carbon"));
	}

	[Fact]
	public void Exp14()
	{
		Open("experiment-14");
		Joins("step03", "MarkerChloranPotasu", "MarkerProbowka", "step04", "MarkerProbowka", "MarkerPliers",
			"step05", "MarkerBurner", "MarkerPliers", "step06", "MarkerStand", "MarkerPliers", "step07", "MarkerJelly", "MarkerPliers",
			"step07a", "MarkerStand", "MarkerPliers");
		Kit.Callback("showtracker"); // the last sequence's message event
		End("experiment-14", 10);
		Assert.True(Kit.InOrder("label tracker1.0: KClO3", "label MarkerProbowka.tracker: | Test tube with KClO3", "label tracker1.0: KClO3 + sugar"));
	}

	[Fact]
	public void Exp15()
	{
		Open("experiment-15");
		Joins("step03", "markerJod", "markerZlewka", "step04", "markerAmoniakalna", "markerZlewka", "step05", "markerZestawSaczek", "markerZlewka",
			"step06", "markerZestawSaczek", "markerDestylowana", "step08", "markerZestawSaczek", "markerWskaznikPiorko");
		End("experiment-15", 10);
		Assert.True(Kit.InOrder("label tracker1.0: Iodine", "label tracker2.0: Filtrate", "label tracker3.0: NI3 drying", "sequence sequence5Suszenie"));
	}

	[Fact]
	public void Exp16()
	{
		Open("experiment-16");
		Joins("step04", "markerDiox", "markerTube", "step05", "markerDeter", "markerTube", "step06", "markerKi", "markerSpoon",
			"step07", "markerSpoon", "markerTube");
		Kit.Callback("startNewPosition"); // the foam sequence frees the foam from the cylinder card
		End("experiment-16", 10);
		Assert.Null(GameObject.Find("foam").transform.parent);
		Assert.True(Kit.InOrder("label tracker_v1.0: H2O2", "label tracker_v1.0: H2O2 + detergent + KI"));
	}

	[Fact]
	public void Exp17()
	{
		Open("experiment-17");
		Assert.True(Kit.To("step04"));
		foreach (string salt in new[] { "LiNO3", "NaNO3", "BaNO32", "CuCl2", "KNO3", "RbNO3" }) {
			Assert.True(Kit.Until(() => !Kit.Voice, 10));
			Kit.Join("markerSpray" + salt, "markerBurner");
			Assert.True(Kit.Until(() => Kit.Voice, 2));
			Kit.Callback("trackerSpray" + salt); // the salt's flame sequence labels it
		}
		End("experiment-17", 10);
		Assert.True(Kit.InOrder("audio Voice: experiment-17_step-04", "label tracker_v4.0: Lithium", "audio Voice: experiment-17_step-05",
			"audio Voice: experiment-17_step-06", "audio Voice: experiment-17_step-07", "audio Voice: experiment-17_step-08",
			"audio Voice: experiment-17_step-09", "label tracker_v6.0: Rubidium", "audio Voice: experiment-17_step-10"));
	}

	[Fact]
	public void Exp18()
	{
		Open("experiment-18");
		Joins("step07", "markerKSCN", "markerCylinderA", "step08", "markerCylinderA", "markerBeaker", "step09", "markerFeCl3", "markerCylinderB",
			"step10", "markerCylinderB", "markerBeaker", "step12", "markerNaF", "markerBeaker");
		End("experiment-18", 10);
		Assert.True(Kit.InOrder("audio Voice: experiment-18_step-04", "label tracker_v1.0: KSCN", "label tracker_v1.0: Fe(SCN)3", "label tracker_v1.0: FeF3"));
	}

	[Fact]
	public void Exp19()
	{
		Open("experiment-19");
		Assert.True(Kit.To("step06"));
		foreach (string salt in new[] { "CuCl2", "CoCl2", "NiNO32", "MnCl2", "CuSO4", "AlCl3" }) {
			Assert.True(Kit.Until(() => !Kit.Voice, 10));
			Kit.Join("marker" + salt, "markerAquarium");
			Assert.True(Kit.Until(() => Kit.Voice, 2));
		}
		End("experiment-19", 10);
		Assert.True(Kit.InOrder("audio Voice: experiment-19_step-06", "audio Voice: experiment-19_step-07", "audio Voice: experiment-19_step-08",
			"audio Voice: experiment-19_step-09", "audio Voice: experiment-19_step-10", "audio Voice: experiment-19_step-11",
			"audio Voice: experiment-19_step-13", "label tracker_v1.0: CoCl2", "label tracker_v1.5: AlCl3"));
	}

	[Fact]
	public void Exp20()
	{
		Open("experiment-20");
		Joins("step04", "markerIodine", "markerPipette", "step05", "markerPipette", "markerBeaker", "step06", "markerAcid", "markerCylinder",
			"step07", "markerCylinder", "markerBeaker", "step08", "markerStarch", "markerBeaker", "step09", "markerPeroxide", "markerCylinder",
			"step10", "markerCylinder", "markerBeaker");
		End("experiment-20", 10);
		Assert.True(Kit.InOrder("label tracker_v1.0: KI", "label tracker_v1.0: KI + acid + starch", "label tracker_v1.0: Blue"));
	}

	[Fact]
	public void Exp20T()
	{
		Open("experiment-20T");
		Assert.True(Kit.To("step04a"));
		foreach (string sol in new[] { "D", "A", "C", "B" }) {
			Kit.Join("markerSol" + sol, "markerRynna");
			Assert.True(Kit.Until(() => (bool)Kit.Field(Kit.Lesson, "sol" + sol), 2));
			Kit.Callback("sequenceSolLodka"); // the salt's sequence sends its boat, then frees the trough
			Engine.Run(1.5f);
			Kit.Callback("stopSeqFalse");
		}
		Assert.Equal(GameObject.Find("boat3").transform.position, GameObject.Find("salt1").transform.position); // B went fourth
		Joins("step04b", "markerBagietka", "markerRynna", "step05", "markerZapalniczka", "markerRynna");
		for (int i = 0; i < 4; i++) Kit.Callback("startFire"); // the lighter's sequence lights the four boats
		Assert.NotNull(GameObject.Find("flame3/Particle_zielony"));
		Assert.True(Kit.To("step07"));
		Assert.True(Kit.Until(() => !Kit.Voice, 5));
		Kit.Join("markerSolA", "Professor"); // a wrong answer
		Assert.True(Kit.Until(() => Kit.Wrong == 1, 2));
		Engine.Run(3);
		Joins("step07", "markerSolD", "Professor", "step08", "markerSolB", "Professor", "step09", "markerSolC", "Professor");
		End("experiment-20T", 9);
		Assert.True(Kit.InOrder("label trackerNa.0: Sodium", "label trackerBa.0: Barium", "label trackerCu.0: Copper", "label trackerSr.0: Strontium"));
	}

	[Fact]
	public void Exp21()
	{
		Open("experiment-21");
		foreach (string[] j in new[] { new[] { "step03", "N" }, new[] { "step05", "CO2" }, new[] { "step07", "H" }, new[] { "step09", "He" }, new[] { "step11", "O" } }) {
			Joins(j[0], "markerTorch", "markerFlask" + j[1]);
			Kit.Callback("trackerFlask" + j[1]); // the torch sequence labels the flask
		}
		End("experiment-21", 10);
		Assert.True(Kit.InOrder("label tracker_v5.0: N2", "label tracker_v2.0: CO2", "label tracker_v3.0: H2", "label tracker_v4.0: He",
			"label tracker_v6.0: O2", "audio Voice: experiment-21_step-12"));
	}

	[Fact]
	public void Exp22()
	{
		Open("experiment-22");
		Joins("step03", "markerManganate", "markerStand", "step04", "markerAquarium", "markerStand", "step05", "markerTubes", "markerStand",
			"step06", "markerBurner", "markerStand");
		Kit.Callback("showtracker"); // the burner sequence shows the bubbles
		Joins("step08", "markerTorch", "markerStand");
		End("experiment-22", 10);
		Assert.True(Kit.InOrder("label trackerKMnO4.0: KMnO4", "label markerStand.tracker: | Gas collecting kit", "label trackerBabel.0: O2 bubbles",
			"audio Voice: experiment-22_step-07"));
	}

	[Fact]
	public void Exp23()
	{
		Open("experiment-23");
		Joins("step13", "markerBottle", "markerCylinder");
		Kit.Callback("trackerFlaskAir"); // the filling sequence labels the cylinder
		foreach (string[] e in new[] { new[] { "step02", "Magnesium" }, new[] { "step04", "Sulphur" }, new[] { "step08", "Spiral" }, new[] { "step10", "Phosphorus" } }) {
			Joins(e[0], "marker" + e[1], "markerSpoon", "step15" + e[1], "markerSpoon", "markerCylinder",
				"step16" + e[1], "markerCylinder", "markerDumpster");
			if (e[1] != "Phosphorus") Joins("step14", "markerBottle", "markerCylinder");
		}
		End("experiment-23", 10);
		Assert.Equal(4, Kit.Lines("sequence sequence0CylinderBottle").Count);
		Assert.True(Kit.InOrder("label tracker_v1.0: O2", "sequence sequence3SpoonMagnesiumDumpster", "sequence sequence12SpoonPhosphorusDumpster",
			"audio Voice: experiment-23_step-12"));
	}
}
