using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class PartETests
{
	readonly ITestOutputHelper output;
	public PartETests(ITestOutputHelper output) { this.output = output; }

	// Loads the scene in mouse mode (all cards in view), hides the start screen and lets the professor in:
	// his animator sends "next" when his entry ends.
	void Start(string scene, int cards)
	{
		Kit.Open(scene, false, output.WriteLine);
		Assert.Equal(cards, Kit.Text.howMuchCards());
		Assert.True(Kit.Begin());
		Assert.True(Kit.To("stop"));
		Kit.Callback("next");
	}

	// At that step, once the voice has ended, the user joins a with b; the step's sequence plays and the step passes.
	static void Join(string step, string a, string b)
	{
		Assert.True(Kit.To(step, 60));
		Assert.True(Kit.Until(() => !Kit.Voice, 30));
		Kit.Join(a, b);
		Assert.True(Kit.Until(() => Kit.StepName != step, 10));
	}

	// The lesson's end: completion flag and end screen; the user closes it and the win button registers the points.
	static void End(string scene, int points)
	{
		StartEndScreenController sc = Object.FindObjectOfType<StartEndScreenController>();
		Assert.True(Kit.Until(() => sc.isVisible && Kit.Text.GetEndStage(), 60));
		Assert.Equal(1, PlayerPrefs.GetInt(scene));
		Kit.Key(KeyCode.Return);
		Kit.Click("winButton");
		Engine.Run(2);
		Assert.Equal(points, GameStatic.score[scene]);
		Assert.Empty(Kit.Lines("log: exception"));
	}

	// The sequence plays to its end, where its message events call the lesson back.
	static void AtEnd(string seq, params string[] callbacks)
	{
		USSequencer s = Kit.Find<USSequencer>(seq);
		Assert.True(Kit.Until(() => s.IsPlaying, 3));
		Assert.True(Kit.Until(() => !s.IsPlaying, 10));
		foreach (string c in callbacks) Kit.Callback(c);
	}

	[Fact]
	public void Exp43()
	{
		Start("experiment-43", 7);
		Join("step03", "markerSulphur", "markerSpoon");
		Join("step04", "markerFlask", "markerSpoon");
		Join("step05", "markerFlask", "markerTripod");
		Join("step06", "markerBurner", "markerTripod");
		Join("step08", "markerTripod", "markerBootle");
		Join("step10", "markerTripod", "markerLighter");
		End("experiment-43", 10);
	}

	[Fact]
	public void Exp44()
	{
		Start("experiment-44", 6);
		Join("step03", "markerNails", "markerPilers");
		Join("step03a", "markerPilers", "markerTubes");
		Join("step04", "markerZinc", "markerPilers");
		Join("step04a", "markerPilers", "markerTubes");
		Join("step05", "markerMagnesium", "markerPilers");
		Join("step05a", "markerPilers", "markerTubes");
		Join("step06", "markerAcid", "markerTubes");
		End("experiment-44", 10);
		Assert.Equal("Magnesium: fast", Kit.Find<UILabel>("tracker1.2").text);
	}

	[Fact]
	public void Exp44T()
	{
		Start("experiment-44T", 7);
		Assert.True(Kit.To("step02_7", 60));
		string[] metals = { "Sodium", "Potassium", "Copper", "Silver" };
		for (int i = 0; i < 4; i++) {
			Assert.True(Kit.Until(() => !Kit.Voice, 10));
			Kit.Join("marker" + metals[i], "markerPliers");
			AtEnd("Sequence" + (i + 1) + "Pliers" + metals[i], "stopSeqFalse");
			Kit.Join("markerPliers", "markerWater");
			// the dip's sequence tells what the metal did and frees the step
			AtEnd("Sequence" + (i + 5) + "Water" + metals[i], "playAudioSteps", "stopSeqFalse");
		}
		Assert.True(Kit.To("step02_13", 10));
		Kit.Join("markerCopper", "Professor");
		Assert.True(Kit.Until(() => Kit.Wrong == 1, 3));
		Assert.True(Kit.Until(() => !Kit.Voice, 10));
		Kit.Join("markerSodium", "Professor");
		AtEnd("SequenceYeahh", "stopSeqFalse");
		Kit.Join("markerPotassium", "Professor");
		AtEnd("SequenceYeahh", "stopSeqFalse");
		End("experiment-44T", 9);
		Assert.Equal(1, Kit.Wrong);
	}

	[Fact]
	public void Exp47()
	{
		Start("experiment-47", 7);
		Join("step03_1", "markerDistiller", "markerMantle");
		Kit.Callback("unregisterMarkerDistiller"); // sent by the distiller's sequence
		Join("step03_2", "markerMantle", "markerCooler");
		string[][] rounds = { new[] { "step05", "A", "5", "step05_b" }, new[] { "step06", "B", "7", "step07_a" }, new[] { "step07_1", "C", "9", "step07_2" } };
		foreach (string[] r in rounds) {
			Assert.True(Kit.To(r[0], 30));
			Assert.True(Kit.Until(() => !Kit.Voice, 30));
			Kit.Join("markerFlask" + r[1], "markerMantle");
			USSequencer fill = Kit.Find<USSequencer>("sequence" + r[2] + "Flask" + r[1] + "Przelewanie");
			Assert.True(Kit.To(r[3], 5));
			Assert.True(fill.RunningTime > 0 && !fill.IsPlaying);
			Kit.Callback("enabletext"); // sent by the fill sequence where it pauses
			Kit.Join("markerMantle", "Professor");
			Assert.True(Kit.Until(() => fill.RunningTime >= 1f, 5));
		}
		End("experiment-47", 10);
		Assert.Equal("Level 3", Kit.Find<UILabel>("tracker_v3.0").text);
	}

	[Fact]
	public void Exp48()
	{
		Start("experiment-48", 6);
		Join("step04", "markerNaOH", "markerProbowki");
		Join("step05", "markerProbowki", "markerTripod");
		Join("step05b", "markerBurner", "markerTripod");
		Join("step06", "markerPaper", "markerTripod");
		Join("step07", "markerSiarczan", "markerProbowki");
		End("experiment-48", 10);
		Assert.Equal("Wool: violet", Kit.Find<UILabel>("tracker1.3").text);
	}

	[Fact]
	public void Exp49()
	{
		Start("experiment-49", 6);
		Join("step04", "markerAm", "markerAzSr");
		Join("step05", "markerGlu", "markerAzSr");
		Join("step05b", "markerBeakerWater", "markerTripod");
		Join("step06", "markerAzSr", "markerTripod");
		Join("step07", "markerBurner", "markerTripod");
		End("experiment-49", 10);
		Assert.Equal("A silver mirror", Kit.Find<UILabel>("tracker1.0").text);
	}

	[Fact]
	public void Exp50()
	{
		Start("experiment-50", 4);
		Join("step04", "markerSugar", "markerTripod");
		Assert.True(Kit.To("step05"));
		Kit.Join("markerBurner", "markerTripod");
		AtEnd("sequence2TripodBurner", "karmeltracker");
		Assert.Equal("Caramel", Kit.Find<UILabel>("tracker1.0").text);
		Assert.True(Kit.To("step06"));
		Assert.True(Kit.Until(() => !Kit.Voice, 30));
		Kit.Join("markerBaguette", "markerTripod");
		AtEnd("sequence3TripodBaguette", "wegieltracker");
		End("experiment-50", 10);
		Assert.Equal("Carbon", Kit.Find<UILabel>("tracker1.0").text);
	}

	[Fact]
	public void Exp50T()
	{
		// the three tubes, in any order: here acetone, fructose, glucose
		void Tubes(string step, string onto, params string[] seqs)
		{
			Assert.True(Kit.To(step, 30));
			for (int i = 0; i < 3; i++) {
				Assert.True(Kit.Until(() => !Kit.Voice, 30));
				Kit.Join("marker" + new[] { "Aceton", "Fruktoza", "Glukoza" }[i], onto);
				AtEnd(seqs[i]);
			}
		}
		Start("experiment-50T", 8);
		Join("step040", "markerAmoniak", "markerAzotanSr");
		Tubes("step04a", "markerAzotanSr", "Sequence0AzSrAceton", "Sequence1AzSrFruktoza", "Sequence2AzSrGluoza");
		Join("step05", "markerBurner", "markerStand");
		Tubes("step05aaa", "markerStand", "Sequence8StandAceton", "Sequence5StandFruktoza", "Sequence6StandGlukoza");
		Assert.True(Kit.To("step06a", 30));
		Assert.True(Kit.Until(() => !Kit.Voice, 30));
		Kit.Join("markerAceton", "Professor");
		Assert.True(Kit.Until(() => Kit.Wrong == 1, 3));
		Assert.True(Kit.Until(() => !Kit.Voice, 10));
		Kit.Join("markerFruktoza", "Professor");
		Join("step08", "markerGlukoza", "Professor");
		End("experiment-50T", 9);
		Assert.Equal("Silver mirror", Kit.Find<UILabel>("tracker3.0").text);
		Assert.Equal("Silver mirror", Kit.Find<UILabel>("tracker2.0").text);
	}
}
