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

	// At that step, once its voice has ended, the user drags a onto b.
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
		Join("step06", "Professor", "markerSulfur");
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
}
