// Part A lessons (experiments 02 to 12) played in mouse mode from the scene load to the end screen.
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class PartATests
{
	readonly ITestOutputHelper output;
	public PartATests(ITestOutputHelper output) { this.output = output; }

	// Opens the scene, hides the start screen and lets the professor in (his animator sends "next" when his entry ends);
	// then each act "step a b" joins card a to b once that step has come, its voice and sequences have ended and the cards
	// have slid back, and waits for the lesson to take the join; "step !m" sends the callback m that the scene would send.
	// At the end: completion flag, end screen, points (10 less the wrong joins).
	void Play(string scene, int wrong, params string[] acts)
	{
		Kit.Open(scene, false, output.WriteLine);
		StartEndScreenController sc = Object.FindObjectOfType<StartEndScreenController>();
		Assert.True(Kit.Begin());
		Assert.True(Kit.To("stop"));
		Kit.Callback("next");
		System.Func<bool> busy = () => Kit.Voice || System.Array.Exists(Object.FindObjectsOfType<USSequencer>(), q => q.IsPlaying)
			|| System.Array.Exists(Object.FindObjectsOfType<Marker>(), m => m.getIsReturning());
		foreach (string act in acts) {
			string[] a = act.Split(' ');
			Assert.True(Kit.To(a[0]), "no step " + a[0]);
			Assert.True(Kit.Until(() => !busy(), 15));
			if (a[1][0] == '!') { Kit.Callback(a[1].Substring(1)); continue; }
			int step = Kit.Step, w = Kit.Wrong;
			Kit.Join(a[1], a[2]);
			Assert.True(Kit.Until(() => Kit.Step != step || Kit.Wrong != w || busy(), 3), act);
		}
		Assert.True(Kit.Until(() => sc.isVisible && Kit.Text.GetEndStage(), 60), "stuck at " + Kit.StepName);
		Assert.Equal(1, PlayerPrefs.GetInt(scene));
		Kit.Key(KeyCode.Return);
		Kit.Click("winButton");
		Engine.Run(2);
		Assert.Equal(10 - wrong, GameStatic.score[scene]);
		Assert.Equal(wrong, Kit.Wrong);
		Assert.Empty(Kit.Lines("log: exception"));
	}

	static string Label(string name) { return Kit.Find<UILabel>(name).text; }

	[Fact]
	public void Exp02()
	{
		Play("experiment-02", 0, "step07 markerFeno markerStand", "step08 markerHCl markerStand", "step09 markerH2O markerStand",
			"step10 markerNaOH markerStand");
		Assert.Equal("Base: pink", Label("tracker.2"));
		Assert.Equal("\nPhenolphthalein", Label("markerFeno.tracker"));
	}

	[Fact]
	public void Exp02b()
	{
		Play("experiment-02b", 0, "step07 MarkerBlekitBromotymolowy MarkerStatywA", "step08 MarkerLakmus MarkerStatywB",
			"step09 MarkerYamada MarkerStatywC");
		Assert.Equal("Water: green", Label("trackerA.1"));
		Assert.Equal("Base: violet", Label("trackerC.2"));
	}

	[Fact]
	public void Exp03()
	{
		// Each paper sequence calls back the lesson to label its result.
		Play("experiment-03", 0, "step07 markerHClCrystallizer markerHClFlask", "step08 markerH2OCrystallizer markerH2OFlask",
			"step09 markerNaOHCrystallizer markerNaOHFlask", "step10a markerPaper markerNaOHCrystallizer", "step10a !trackerPaperNaOH",
			"step10a markerPaper markerH2OCrystallizer", "step10a !trackerPaperH2O", "step10a markerPaper markerHClCrystallizer",
			"step10a !trackerPaperHCl");
		Assert.Equal("Neutral: yellow", Label("tracker_v1.0"));
		Assert.Equal("Alkaline: blue", Label("tracker_v3.0"));
	}

	[Fact]
	public void Exp04()
	{
		// The answers are given with the professor's card: the acid is not the neutral one (a point lost), the water is.
		Play("experiment-04", 1, "step05 marker0Fhenolphthalein marker1Acid", "step05 marker0Fhenolphthalein marker2Alkaline",
			"step06c marker5MethylOrange marker6HCl", "step06c marker5MethylOrange marker7H2O", "step06c marker5MethylOrange marker8NaOH",
			"step07 Professor marker6HCl", "step07 Professor marker7H2O", "step09 Professor marker2Alkaline", "step09a Professor marker8NaOH");
		Assert.Equal("Neutral", Label("tracker_v2.0"));
		Assert.Equal("Alkaline", Label("tracker_v3.0"));
		Assert.Equal("Alkaline", Label("tracker_v4.0"));
	}

	[Fact]
	public void Exp05()
	{
		Play("experiment-05", 0, "step06 manganianMarker crystallizerMarker", "step07 pipetteMarker glicerineMarker",
			"step08 pipetteMarker crystallizerMarker");
		Assert.Equal("Permanganate and glycerine: smoke, then fire", Label("tracker_v1.0"));
		Assert.Equal("\nGlycerine", Label("glicerineMarker.tracker"));
		Assert.True(Kit.InOrder("sequence pipetteCrystallizer", "sequence smokeStart", "sequence fireOff"));
	}

	[Fact]
	public void Exp06()
	{
		// The copper salt is chosen: its lighter sequence plays and the labels name it.
		Play("experiment-06", 0, "step04 cylinderMarker crystallizerMarker", "step06 CuNOMarker crystallizerMarker",
			"step07 spatulaMarker crystallizerMarker", "step03a bottleMarker crystallizerMarker", "step08 lighterMarker crystallizerMarker");
		Assert.Equal("Water + Copper nitrate + Alcohol", Label("tracker_v1.0"));
		Assert.True(Kit.InOrder("sequence CuNOCrystallizer", "sequence spatulaCrystallizer", "sequence bottleCrystallizer",
			"sequence handCrystallizer", "sequence lighterCrystallizerCuNO"));
		Assert.Empty(Kit.Lines("sequence NaClCrystallizer"));
	}

	[Fact]
	public void Exp07()
	{
		Play("experiment-07", 0, "step03 markerFlaskReduktor markerPlaszcz", "step04 markerPlaszcz markerMieszadloMagnetyczne",
			"step04b markerMieszadelko markerMieszadloMagnetyczne", "step05 markerMetanol markerMieszadloMagnetyczne",
			"step06 markerKwasBorowy markerMieszadloMagnetyczne", "step07 markerKwasSiarkowy markerMieszadloMagnetyczne",
			"step09 markerLighter markerMieszadloMagnetyczne");
		Assert.Equal("Methanol + boric acid + sulfuric acid", Label("tracker1.0"));
		Assert.True(Kit.InOrder("sequence sequence7MieszadloON", "sequence sequence8LighterMieszadlo", "label textLabel: The green flame"));
	}

	[Fact]
	public void Exp08()
	{
		Play("experiment-08", 0, "step04 markerPerhydrol markerCylinder", "step05b markerLejek markerFlask", "step06 markerCylinder markerFlask",
			"step07 markerLyzeczka markerManganianPot", "step08 markerLyzeczka markerFlask");
		Assert.Equal("2 H2O2 -> 2 H2O + O2", Label("tracker_v1.0"));
		Assert.True(Kit.InOrder("sequence Sequence6SzpatulkaFlask", "label tracker_v1.0: Perhydrol + permanganate", "label textLabel: Look how"));
	}

	[Fact]
	public void Exp09()
	{
		Play("experiment-09", 0, "step05 markerDichromian markerTygiel", "step05b markerTluczek markerTygiel", "step06 markerPipette markerAceton",
			"step07 markerPipette markerTygiel", "step08 markerLighter markerTygiel");
		Assert.Equal("Chromium oxide, nitrogen and water", Label("tracker_v1.0"));
		Assert.True(Kit.InOrder("label tracker_v1.0: Ammonium dichromate", "sequence sequence6LighterTygiel", "label textLabel: The volcano"));
	}

	[Fact]
	public void Exp10()
	{
		Play("experiment-10", 0, "step03 MarkerFlask MarkerStirrer", "step04 MarkerSuppository MarkerStirrer", "step05 MarkerSolutionA MarkerStirrer",
			"step06 MarkerSolutionB MarkerStirrer");
		Assert.Equal("A + B: the colour changes", Label("tracker1.0"));
		Assert.Single(Kit.Lines("sequence sequence4SolutionBFlask"));
	}

	[Fact]
	public void Exp11()
	{
		// The first pour's sequence lets the beaker take the second liquid (stopSeqFalse).
		Play("experiment-11", 0, "step03a markerH2O markerBeaker", "step03a !stopSeqFalse", "step03a markerEtOH markerBeaker",
			"step04 markerNaCl markerBeaker", "step05 markerBaguette markerBeaker", "step06 markerPliers markerBanknote",
			"step07 markerPliers markerBeaker", "step08 markerPliers markerMatches");
		Assert.Equal(0.45f, Kit.Find<EXPLegacyAnimator>("levelBeakerEtOH").animationStart);
		Assert.True(Kit.InOrder("sequence sequence2BeakerH2O", "label tracker_v1.0: Water: now add the ethanol", "sequence sequence1BeakerEtOH",
			"label tracker_v1.0: Ethanol + water", "sequence sequence3BeakerNaCl", "label tracker_v1.0: Ethanol + water + salt"));
	}

	[Fact]
	public void Exp12()
	{
		Play("experiment-12", 0, "step04 MarkerKwasSiarkowy MarkerBeakerA", "step05 MarkerLejek MarkerCylinder", "step06 MarkerBeakerA MarkerCylinder",
			"step07 MarkerEtOH MarkerBeakerB", "step08 MarkerBeakerB MarkerCylinder", "step09 MarkerSzpatulka MarkerKMnO4",
			"step10 MarkerSzpatulka MarkerCylinder");
		Assert.True(Kit.InOrder("sequence Sequence7SzpatulkaCylinder", "audio Voice: experiment-12_step-11", "sequence winSequence"));
	}
}
