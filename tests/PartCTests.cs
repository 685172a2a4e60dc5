/*
 * Part C lessons are played from Kit.Intro to Kit.Finish like the other parts, with Kit.To waiting
 * for a named step before labels are read mid-lesson. Each of the three T lessons here makes one
 * wrong answer and finishes with 9 points instead of 10. Loops over material or reagent cards join
 * each card at its step, wait for the matching sequence line, and deliver that sequence's
 * callbacks by name.
 */
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class PartCTests
{
	readonly ITestOutputHelper output;
	public PartCTests(ITestOutputHelper output) { this.output = output; }

	[Fact]
	public void Exp24()
	{
		Kit.Intro("experiment-24", output.WriteLine);
		Kit.JoinAt("step02c", "markerSyringe2", "markerStand", true);
		// The test waits for the first syringe's sequence to start, lets it run for a second, then
		// sends its end message so the stand takes the second syringe.
		Assert.True(Kit.Until(() => Kit.Lines("sequence sequence2StandSyringe2").Count == 1, 2));
		Engine.Run(1);
		Kit.Callback("stopSeqFalse"); // sent by the syringe's sequence at its end
		Kit.Play("step02c markerSyringe1 markerStand", "step03c markerBurner markerStand");
		Assert.True(Kit.To("step05b"));
		// The nitrogen share is read only after Kit.To has reached step05b.
		Assert.Equal("Nitrogen 78%", Kit.Label("tracker_v1.0"));
		Kit.Finish("experiment-24", 10);
	}

	[Fact]
	public void Exp24T()
	{
		Kit.Intro("experiment-24T", output.WriteLine);
		foreach (string s in new[] { "markerCoal", "markerIron", "markerPhosphorus", "markerSulfur" }) {
			Kit.JoinAt("step04a", "markerMatch", s, true);
			Engine.Run(3.5f);
			if (s == "markerCoal") Kit.Callback("endFire_1"); // the coal's flame goes out (the flame's own end calls this)
		}
		Kit.Callback("endFire_3"); // and the phosphorus flame: it must burn again before the answer
		Kit.JoinAt("step06", "markerMatch", "markerPhosphorus", true);
		Engine.Run(3.5f);
		Kit.JoinAt("step06", "Professor", "markerSulfur", true); // a wrong answer costs a point
		Assert.True(Kit.Until(() => Kit.Wrong == 1, 2));
		Engine.Run(3.5f);
		// After the wrong answer's 3.5 s, the right substance is given at the same step.
		Kit.Join("Professor", "markerPhosphorus");
		Kit.Play("step08 Professor markerSulfur", "step10 Professor markerIron");
		// This label is set late in the answers, hence the 20 s wait.
		Assert.True(Kit.Until(() => Kit.Label("tracker_v1.0") == "Coal", 20));
		Kit.Finish("experiment-24T", 9);
	}

	[Fact]
	public void Exp25()
	{
		Kit.Intro("experiment-25", output.WriteLine);
		Kit.Play("step03 markerNa2CO3 markerFlask", "step04 markerAcid markerPipette", "step04a markerPipette markerFlask",
			"step05 markerFlask markerAquarium");
		// The flask label is checked right after the last join, before the finish.
		Assert.Equal("Flask with CO2", Kit.Label("tracker_v1.0"));
		Kit.Finish("experiment-25", 10);
	}

	[Fact]
	public void Exp26()
	{
		Kit.Intro("experiment-26", output.WriteLine);
		Kit.Play("step04 markerMagnesium markerFlaskA", "step05 markerBubbles markerFlaskB", "step06 markerFlaskB markerFlaskA",
			"step07 markerC2H4O2 markerFlaskA", "step08a markerMatch markerFlaskA");
		Assert.True(Kit.To("step09"));
		Assert.Equal("Hydrogen H2", Kit.Label("tracker_v1.0"));
		Kit.Finish("experiment-26", 10);
	}

	[Fact]
	public void Exp27()
	{
		Kit.Intro("experiment-27", output.WriteLine);
		Kit.Play("step04 markerRate markerCylinder", "step05 markerSolution markerCylinder", "step12 markerPliers markerIce",
			"step06 markerPliers markerCylinder", "step09 markerBalloon markerCylinder", "step10 markerCandle markerCylinder");
		Assert.Equal("Dry ice turns into gas", Kit.Label("tracker_v1.0"));
		Kit.Finish("experiment-27", 10);
	}

	[Fact]
	public void Exp28()
	{
		Kit.Intro("experiment-28", output.WriteLine);
		Kit.Play("step03 markerOrange markerSulphate", "step03a markerLimewater markerSulphate", "step03b markerCandle markerSulphate",
			"step03c markerCloche markerSulphate", "step04 markerMatches markerSulphate");
		// The no-flame label appears well after the matches join, so the wait is up to 30 s.
		Assert.True(Kit.Until(() => Kit.Label("tracker_v4.0") == "No flame", 30));
		Kit.Finish("experiment-28", 10);
	}

	[Fact]
	public void Exp28T()
	{
		Kit.Intro("experiment-28T", output.WriteLine);
		foreach (string second in new[] { "markerNa2SiO3", "markerNa2CO3" }) { // a wrong pair costs a point, then the right one
			Kit.Play("step04a markerHCl markerScaffolding", "step05a " + second + " markerScaffolding");
			Assert.True(Kit.To("step05b"));
			Kit.AtEnd("sequence1Substance", "next"); // sent by the timelinesNextStep timeline when the second pour ends
			// Each round, wrong or right, must reach step07 within 2 s of the end message.
			Assert.True(Kit.Until(() => Kit.StepName == "step07", 2));
		}
		Assert.Equal(1, Kit.Wrong);
		Assert.Equal("Hydrochloric acid + Sodium carbonate", Kit.Label("tracker_v1.0"));
		Kit.Finish("experiment-28T", 9);
	}

	[Fact]
	public void Exp29()
	{
		Kit.Intro("experiment-29", output.WriteLine);
		foreach (string m in new[] { "Copper", "Zinc", "Aluminum", "Iron", "Wood", "Polymer", "Ceramics" }) {
			Kit.JoinAt("step02_l", "marker" + m, "markerKit", true);
			// Sequence names end in "Kit" plus the material, so for Copper the wait matches a line
			// ending in KitCopper.
			Assert.True(Kit.Until(() => Kit.Lines("sequence sequence").Exists(l => l.EndsWith("Kit" + m)), 2));
			Kit.Callback("tracker" + m); // the material's sequence shows its result and pauses there
			// Leaving step02_l shows that the callback released the lesson for the next card.
			Assert.True(Kit.Until(() => Kit.StepName != "step02_l", 2));
		}
		Assert.True(Kit.To("step16"));
		Assert.Equal("Copper: conducts", Kit.Label("tracker_v3.0"));
		Assert.Equal("Ceramics: insulates", Kit.Label("tracker_v2.0"));
		Kit.Finish("experiment-29", 10);
	}

	[Fact]
	public void Exp30()
	{
		Kit.Intro("experiment-30", output.WriteLine);
		string[] steps = { "step02a", "step04", "step06a", "step10a", "step11", "step13a", "step17a" };
		string[] reagents = { "Distilled", "Tap", "Sodium", "Hydrochloric", "Sulfur", "Chloride", "Magnesium" };
		for (int i = 0; i < 7; i++) {
			Kit.JoinAt(steps[i], "marker" + reagents[i], "markerKit", true);
			// The name is built from the 1-based index: for i = 5 it is sequence6KitChloride.
			USSequencer seq = Kit.Find<USSequencer>("sequence" + (i + 1) + "Kit" + reagents[i]);
			Assert.True(Kit.Until(() => seq.IsPlaying, 2));
			// the reagent's sequence shows its result (pausing there) and moves the lesson on
			Kit.Callback("tracker" + reagents[i]);
			// next moves the lesson to the following reagent's step, so the next JoinAt can reach
			// it.
			Kit.Callback("next");
		}
		Assert.True(Kit.To("step16"));
		Assert.Equal(2, Kit.Lines("sequence sequence6KitChloride").Count); // played on its join, resumed once, not again for magnesium
		Kit.Finish("experiment-30", 10);
	}

	[Fact]
	public void Exp31()
	{
		Kit.Intro("experiment-31", output.WriteLine);
		Kit.Play("step03 markerIodine markerBeaker", "step04 markerBurner markerTripod", "step05 markerBeaker markerTripod",
			"step06 markerIce markerTripod");
		Assert.True(Kit.To("step08"));
		// The step-07 voice must play exactly once by step08.
		Assert.Single(Kit.Lines("audio Voice: experiment-31_step-07"));
		Kit.Finish("experiment-31", 10);
	}

	[Fact]
	public void Exp31T()
	{
		Kit.Intro("experiment-31T", output.WriteLine);
		Kit.Play("step03 markerNails markerLemon", "step05 markerFan markerLemon");
		foreach (string m in new[] { "Plastic", "Gold", "Graphite", "Scissors", "Titanium" }) { // plastic, an insulator, costs a point
			Kit.JoinAt("step07", "marker" + m, "markerLemon", true);
			Assert.True(Kit.Until(() => Kit.Lines("sequence sequence").Exists(l => l.EndsWith("Lemon" + m)), 2));
			// the material's sequence shows the result, has the professor say it, and frees the lemon for the next card
			Kit.Callback("tracker" + m);
			// Plastic's voice callback is connectDielectricVoice; the others follow connect + name
			// + Voice, as in connectGoldVoice.
			Kit.Callback(m == "Plastic" ? "connectDielectricVoice" : "connect" + m + "Voice");
			Kit.Callback("stopSeqFalse");
		}
		Assert.True(Kit.To("step14"));
		// Plastic is the only wrong card, so the finish expects 9 points.
		Assert.Equal(1, Kit.Wrong);
		Assert.Equal("Plastic: insulates", Kit.Label("tracker_v5.0"));
		Kit.Finish("experiment-31T", 9);
	}

	[Fact]
	public void Exp32()
	{
		Kit.Intro("experiment-32", output.WriteLine);
		Renderer dish = GameObject.Find("changeMaterial").GetComponent<Renderer>();
		Kit.Play("step02 markerPowderedSulphur markerPetriDish", "step03 markerIronChips markerPetriDish",
			"step04 markerMagnet markerPetriDish");
		// The dish's material has been swapped by the time the joins finish.
		Assert.Equal("newMaterial2", dish.material.name);
		Assert.True(Kit.Until(() => Kit.Label("tracker_v2.0") == "Iron on the magnet", 5));
		Kit.Finish("experiment-32", 10);
	}
}
