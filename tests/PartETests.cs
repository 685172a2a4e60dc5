/*
 * Plays experiments 43 to 50T through Kit, and most tests first check the number of cards the
 * experiment has with Kit.Text.howMuchCards. The plain runs feed all their joins with Play and end
 * with Finish. The longer ones join markers one at a time with JoinAt and Join and call AtEnd on a
 * named sequence to finish it and send the messages listed. When a wrong marker is given to
 * Professor, the test waits for Kit.Wrong to reach 1 and then finishes with 9 instead of 10.
 */
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class PartETests
{
	readonly ITestOutputHelper output;
	public PartETests(ITestOutputHelper output) { this.output = output; }

	[Fact]
	public void Exp43()
	{
		Kit.Intro("experiment-43", output.WriteLine);
		// The card count is checked before any join.
		Assert.Equal(7, Kit.Text.howMuchCards());
		Kit.Play("step03 markerSulphur markerSpoon", "step04 markerFlask markerSpoon", "step05 markerFlask markerTripod", "step06 markerBurner markerTripod",
			"step08 markerTripod markerBootle", "step10 markerTripod markerLighter");
		Kit.Finish("experiment-43", 10);
	}

	[Fact]
	public void Exp44()
	{
		Kit.Intro("experiment-44", output.WriteLine);
		Assert.Equal(6, Kit.Text.howMuchCards());
		Kit.Play("step03 markerNails markerPilers", "step03a markerPilers markerTubes", "step04 markerZinc markerPilers", "step04a markerPilers markerTubes",
			"step05 markerMagnesium markerPilers", "step05a markerPilers markerTubes", "step06 markerAcid markerTubes");
		Kit.Finish("experiment-44", 10);
		Assert.Equal("Magnesium: fast", Kit.Label("tracker1.2"));
	}

	[Fact]
	public void Exp44T()
	{
		Kit.Intro("experiment-44T", output.WriteLine);
		Assert.Equal(7, Kit.Text.howMuchCards());
		string[] metals = { "Sodium", "Potassium", "Copper", "Silver" };
		for (int i = 0; i < 4; i++) {
			// The sequence names are built from the loop index: pliers sequences are numbered i+1
			// and water sequences i+5. For i = 0 this gives Sequence1PliersSodium and then
			// Sequence5WaterSodium.
			Kit.JoinAt("step02_7", "marker" + metals[i], "markerPliers", true);
			Kit.AtEnd("Sequence" + (i + 1) + "Pliers" + metals[i], "stopSeqFalse");
			Kit.Join("markerPliers", "markerWater");
			// the dip's sequence tells what the metal did and frees the step
			Kit.AtEnd("Sequence" + (i + 5) + "Water" + metals[i], "playAudioSteps", "stopSeqFalse");
		}
		// All four metals have been dipped by now, so the step moves on to the question asked at
		// step02_13.
		Assert.True(Kit.To("step02_13", 10));
		// Copper is the wrong answer to the question, so Kit.Wrong goes to 1 and the test finishes
		// with 9.
		Kit.Join("markerCopper", "Professor");
		Assert.True(Kit.Until(() => Kit.Wrong == 1, 3));
		Kit.JoinAt("step02_13", "markerSodium", "Professor", true);
		Kit.AtEnd("SequenceYeahh", "stopSeqFalse");
		// Potassium goes to Professor without a step name because the step stays at step02_13
		// after the sodium answer; each right answer plays SequenceYeahh.
		Kit.Join("markerPotassium", "Professor");
		Kit.AtEnd("SequenceYeahh", "stopSeqFalse");
		Kit.Finish("experiment-44T", 9);
	}

	[Fact]
	public void Exp47()
	{
		Kit.Intro("experiment-47", output.WriteLine);
		Assert.Equal(7, Kit.Text.howMuchCards());
		Kit.JoinAt("step03_1", "markerDistiller", "markerMantle");
		Kit.Callback("unregisterMarkerDistiller"); // sent by the distiller's sequence
		Kit.JoinAt("step03_2", "markerMantle", "markerCooler");
		// Each row holds the step to join at, the flask letter, the fill sequence's number and the
		// step to wait for. The first row joins markerFlaskA at step05, finds
		// sequence5FlaskAPrzelewanie and waits for step05_b.
		string[][] rounds = { new[] { "step05", "A", "5", "step05_b" }, new[] { "step06", "B", "7", "step07_a" }, new[] { "step07_1", "C", "9", "step07_2" } };
		foreach (string[] r in rounds) {
			Kit.JoinAt(r[0], "markerFlask" + r[1], "markerMantle", true);
			USSequencer fill = Kit.Find<USSequencer>("sequence" + r[2] + "Flask" + r[1] + "Przelewanie");
			Assert.True(Kit.To(r[3], 5));
			// The fill sequence has started and is now paused: it has running time but is no
			// longer playing.
			Assert.True(fill.RunningTime > 0 && !fill.IsPlaying);
			Kit.Callback("enabletext"); // sent by the fill sequence where it pauses
			Kit.Join("markerMantle", "Professor");
			// The Professor join lets the paused fill play on; its running time passing 1 second
			// shows that it resumed.
			Assert.True(Kit.Until(() => fill.RunningTime >= 1f, 5));
		}
		Kit.Finish("experiment-47", 10);
		Assert.Equal("Level 3", Kit.Label("tracker_v3.0"));
	}

	[Fact]
	public void Exp48()
	{
		Kit.Intro("experiment-48", output.WriteLine);
		Assert.Equal(6, Kit.Text.howMuchCards());
		Kit.Play("step04 markerNaOH markerProbowki", "step05 markerProbowki markerTripod", "step05b markerBurner markerTripod", "step06 markerPaper markerTripod",
			"step07 markerSiarczan markerProbowki");
		Kit.Finish("experiment-48", 10);
		Assert.Equal("Wool: violet", Kit.Label("tracker1.3"));
	}

	[Fact]
	public void Exp49()
	{
		Kit.Intro("experiment-49", output.WriteLine);
		Assert.Equal(6, Kit.Text.howMuchCards());
		Kit.Play("step04 markerAm markerAzSr", "step05 markerGlu markerAzSr", "step05b markerBeakerWater markerTripod", "step06 markerAzSr markerTripod",
			"step07 markerBurner markerTripod");
		Kit.Finish("experiment-49", 10);
		Assert.Equal("A silver mirror", Kit.Label("tracker1.0"));
	}

	[Fact]
	public void Exp50()
	{
		Kit.Intro("experiment-50", output.WriteLine);
		Assert.Equal(4, Kit.Text.howMuchCards());
		Kit.JoinAt("step04", "markerSugar", "markerTripod");
		Assert.True(Kit.To("step05"));
		Kit.Join("markerBurner", "markerTripod");
		// The burner's sequence ends by sending karmeltracker, and the tracker checked next then
		// reads Caramel.
		Kit.AtEnd("sequence2TripodBurner", "karmeltracker");
		Assert.Equal("Caramel", Kit.Label("tracker1.0"));
		Kit.JoinAt("step06", "markerBaguette", "markerTripod", true);
		Kit.AtEnd("sequence3TripodBaguette", "wegieltracker");
		Kit.Finish("experiment-50", 10);
		// The same tracker1.0 now reads Carbon, so the baguette's sequence replaced the caramel
		// text.
		Assert.Equal("Carbon", Kit.Label("tracker1.0"));
	}

	[Fact]
	public void Exp50T()
	{
		// the three tubes, in any order: here acetone, fructose, glucose
		void Tubes(string step, string onto, params string[] seqs)
		{
			for (int i = 0; i < 3; i++) {
				Kit.JoinAt(step, "marker" + new[] { "Aceton", "Fruktoza", "Glukoza" }[i], onto, true);
				Kit.AtEnd(seqs[i]);
			}
		}
		Kit.Intro("experiment-50T", output.WriteLine);
		Assert.Equal(8, Kit.Text.howMuchCards());
		Kit.JoinAt("step040", "markerAmoniak", "markerAzotanSr");
		Tubes("step04a", "markerAzotanSr", "Sequence0AzSrAceton", "Sequence1AzSrFruktoza", "Sequence2AzSrGluoza");
		Kit.JoinAt("step05", "markerBurner", "markerStand");
		Tubes("step05aaa", "markerStand", "Sequence8StandAceton", "Sequence5StandFruktoza", "Sequence6StandGlukoza");
		// Acetone is the wrong answer, which lifts Kit.Wrong to 1 and accounts for the final score
		// of 9.
		Kit.JoinAt("step06a", "markerAceton", "Professor", true);
		Assert.True(Kit.Until(() => Kit.Wrong == 1, 3));
		Kit.JoinAt("step06a", "markerFruktoza", "Professor", true);
		Kit.JoinAt("step08", "markerGlukoza", "Professor");
		Kit.Finish("experiment-50T", 9);
		Assert.Equal("Silver mirror", Kit.Label("tracker3.0"));
		// Both tracker2.0 and tracker3.0 must read Silver mirror once the experiment ends.
		Assert.Equal("Silver mirror", Kit.Label("tracker2.0"));
	}
}
