using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class PartCTests
{
	readonly ITestOutputHelper output;
	public PartCTests(ITestOutputHelper output) { this.output = output; }

	// Loads the scene, hides the start screen and reaches the professor's stop step: his animator sends "next" when his entry ends.
	void Open(string scene)
	{
		Kit.Open(scene, false, output.WriteLine);
		Assert.True(Kit.Begin());
		Assert.True(Kit.To("stop"));
		Kit.Callback("next");
	}

	// At that step, once it has run and its voice has ended, the user drags a onto b.
	static void Join(string step, string a, string b)
	{
		Assert.True(Kit.To(step, 60));
		Assert.True(Kit.Until(() => !Kit.Voice, 30));
		Kit.Join(a, b);
	}

	// The lesson's end: completion flag and end screen; a key hides it and the win button registers the points.
	static void End(string scene, int points)
	{
		StartEndScreenController sc = Object.FindObjectOfType<StartEndScreenController>();
		Assert.True(Kit.Until(() => sc.isVisible && Kit.Text.GetEndStage(), 60));
		Assert.Equal(1, PlayerPrefs.GetInt(scene));
		Kit.Key(KeyCode.Return);
		Assert.True(Kit.Until(() => !sc.isVisible && !Kit.Text.GetBlockPause(), 3));
		Kit.Click("winButton");
		Engine.Run(2);
		Assert.Equal(points, GameStatic.score[scene]);
		Assert.Empty(Kit.Lines("log: exception"));
	}

	[Fact]
	public void Exp24()
	{
		Open("experiment-24");
		Join("step02c", "markerSyringe2", "markerStand");
		Assert.True(Kit.Until(() => Kit.Lines("sequence sequence2StandSyringe2").Count == 1, 2));
		Engine.Run(1);
		Kit.Callback("stopSeqFalse"); // sent by the syringe's sequence at its end
		Kit.Join("markerSyringe1", "markerStand");
		Join("step03c", "markerBurner", "markerStand");
		Assert.True(Kit.To("step05b"));
		Assert.Equal("Nitrogen 78%", Kit.Find<UILabel>("tracker_v1.0").text);
		End("experiment-24", 10);
	}

	[Fact]
	public void Exp24T()
	{
		Open("experiment-24T");
		foreach (string s in new[] { "markerCoal", "markerIron", "markerPhosphorus", "markerSulfur" }) {
			Join("step04a", "markerMatch", s);
			Engine.Run(3.5f);
			if (s == "markerCoal") Kit.Callback("endFire_1"); // the coal's flame goes out (the flame's own end calls this)
		}
		Kit.Callback("endFire_3"); // and the phosphorus flame: it must burn again before the answer
		Join("step06", "markerMatch", "markerPhosphorus");
		Engine.Run(3.5f);
		Join("step06", "Professor", "markerSulfur"); // a wrong answer costs a point
		Assert.True(Kit.Until(() => Kit.Wrong == 1, 2));
		Engine.Run(3.5f);
		Kit.Join("Professor", "markerPhosphorus");
		Join("step08", "Professor", "markerSulfur");
		Join("step10", "Professor", "markerIron");
		Assert.True(Kit.Until(() => Kit.Find<UILabel>("tracker_v1.0").text == "Coal", 20));
		End("experiment-24T", 9);
	}

	[Fact]
	public void Exp25()
	{
		Open("experiment-25");
		Join("step03", "markerNa2CO3", "markerFlask");
		Join("step04", "markerAcid", "markerPipette");
		Join("step04a", "markerPipette", "markerFlask");
		Join("step05", "markerFlask", "markerAquarium");
		Assert.Equal("Flask with CO2", Kit.Find<UILabel>("tracker_v1.0").text);
		End("experiment-25", 10);
	}

	[Fact]
	public void Exp26()
	{
		Open("experiment-26");
		Join("step04", "markerMagnesium", "markerFlaskA");
		Join("step05", "markerBubbles", "markerFlaskB");
		Join("step06", "markerFlaskB", "markerFlaskA");
		Join("step07", "markerC2H4O2", "markerFlaskA");
		Join("step08a", "markerMatch", "markerFlaskA");
		Assert.True(Kit.To("step09"));
		Assert.Equal("Hydrogen H2", Kit.Find<UILabel>("tracker_v1.0").text);
		End("experiment-26", 10);
	}

	[Fact]
	public void Exp27()
	{
		Open("experiment-27");
		Join("step04", "markerRate", "markerCylinder");
		Join("step05", "markerSolution", "markerCylinder");
		Join("step12", "markerPliers", "markerIce");
		Join("step06", "markerPliers", "markerCylinder");
		Join("step09", "markerBalloon", "markerCylinder");
		Join("step10", "markerCandle", "markerCylinder");
		Assert.Equal("Dry ice turns into gas", Kit.Find<UILabel>("tracker_v1.0").text);
		End("experiment-27", 10);
	}

	[Fact]
	public void Exp28()
	{
		Open("experiment-28");
		Join("step03", "markerOrange", "markerSulphate");
		Join("step03a", "markerLimewater", "markerSulphate");
		Join("step03b", "markerCandle", "markerSulphate");
		Join("step03c", "markerCloche", "markerSulphate");
		Join("step04", "markerMatches", "markerSulphate");
		Assert.True(Kit.Until(() => Kit.Find<UILabel>("tracker_v4.0").text == "No flame", 30));
		End("experiment-28", 10);
	}

	[Fact]
	public void Exp28T()
	{
		Open("experiment-28T");
		USSequencer pour = Kit.Find<USSequencer>("sequence1Substance");
		foreach (string second in new[] { "markerNa2SiO3", "markerNa2CO3" }) { // a wrong pair costs a point, then the right one
			Join("step04a", "markerHCl", "markerScaffolding");
			Join("step05a", second, "markerScaffolding");
			Assert.True(Kit.To("step05b"));
			Assert.True(Kit.Until(() => !pour.IsPlaying, 10));
			Kit.Callback("next"); // sent by the timelinesNextStep timeline when the second pour ends
			Assert.True(Kit.Until(() => Kit.StepName == "step07", 2));
		}
		Assert.Equal(1, Kit.Wrong);
		Assert.Equal("Hydrochloric acid + Sodium carbonate", Kit.Find<UILabel>("tracker_v1.0").text);
		End("experiment-28T", 9);
	}

	[Fact]
	public void Exp29()
	{
		Open("experiment-29");
		foreach (string m in new[] { "Copper", "Zinc", "Aluminum", "Iron", "Wood", "Polymer", "Ceramics" }) {
			Join("step02_l", "marker" + m, "markerKit");
			Assert.True(Kit.Until(() => Kit.Lines("sequence sequence").Exists(l => l.EndsWith("Kit" + m)), 2));
			Kit.Callback("tracker" + m); // the material's sequence shows its result and pauses there
			Assert.True(Kit.Until(() => Kit.StepName != "step02_l", 2));
		}
		Assert.True(Kit.To("step16"));
		Assert.Equal("Copper: conducts", Kit.Find<UILabel>("tracker_v3.0").text);
		Assert.Equal("Ceramics: insulates", Kit.Find<UILabel>("tracker_v2.0").text);
		End("experiment-29", 10);
	}

	[Fact]
	public void Exp30()
	{
		Open("experiment-30");
		string[] steps = { "step02a", "step04", "step06a", "step10a", "step11", "step13a", "step17a" };
		string[] reagents = { "Distilled", "Tap", "Sodium", "Hydrochloric", "Sulfur", "Chloride", "Magnesium" };
		for (int i = 0; i < 7; i++) {
			Join(steps[i], "marker" + reagents[i], "markerKit");
			USSequencer seq = Kit.Find<USSequencer>("sequence" + (i + 1) + "Kit" + reagents[i]);
			Assert.True(Kit.Until(() => seq.IsPlaying, 2));
			// the reagent's sequence shows its result (pausing there) and moves the lesson on
			Kit.Callback("tracker" + reagents[i]);
			Kit.Callback("next");
		}
		Assert.True(Kit.To("step16"));
		Assert.Equal(2, Kit.Lines("sequence sequence6KitChloride").Count); // played on its join, resumed once, not again for magnesium
		End("experiment-30", 10);
	}

	[Fact]
	public void Exp31()
	{
		Open("experiment-31");
		Join("step03", "markerIodine", "markerBeaker");
		Join("step04", "markerBurner", "markerTripod");
		Join("step05", "markerBeaker", "markerTripod");
		Join("step06", "markerIce", "markerTripod");
		Assert.True(Kit.To("step08"));
		Assert.Single(Kit.Lines("audio Voice: experiment-31_step-07"));
		End("experiment-31", 10);
	}

	[Fact]
	public void Exp31T()
	{
		Open("experiment-31T");
		Join("step03", "markerNails", "markerLemon");
		Join("step05", "markerFan", "markerLemon");
		foreach (string m in new[] { "Plastic", "Gold", "Graphite", "Scissors", "Titanium" }) { // plastic, an insulator, costs a point
			Join("step07", "marker" + m, "markerLemon");
			Assert.True(Kit.Until(() => Kit.Lines("sequence sequence").Exists(l => l.EndsWith("Lemon" + m)), 2));
			// the material's sequence shows the result, has the professor say it, and frees the lemon for the next card
			Kit.Callback("tracker" + m);
			Kit.Callback(m == "Plastic" ? "connectDielectricVoice" : "connect" + m + "Voice");
			Kit.Callback("stopSeqFalse");
		}
		Assert.True(Kit.To("step14"));
		Assert.Equal(1, Kit.Wrong);
		Assert.Equal("Plastic: insulates", Kit.Find<UILabel>("tracker_v5.0").text);
		End("experiment-31T", 9);
	}

	[Fact]
	public void Exp32()
	{
		Open("experiment-32");
		Renderer dish = GameObject.Find("changeMaterial").GetComponent<Renderer>();
		Join("step02", "markerPowderedSulphur", "markerPetriDish");
		Join("step03", "markerIronChips", "markerPetriDish");
		Join("step04", "markerMagnet", "markerPetriDish");
		Assert.Equal("newMaterial2", dish.material.name);
		Assert.True(Kit.Until(() => Kit.Find<UILabel>("tracker_v2.0").text == "Iron on the magnet", 5));
		End("experiment-32", 10);
	}
}
