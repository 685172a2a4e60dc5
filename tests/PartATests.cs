// Part A lessons (experiments 02 to 12) played in mouse mode from the scene load to the end screen.
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

/// <summary>
/// Each test opens a lesson with Kit.Intro, plays its joins in order with Kit.Play, checks the end
/// screen and points with Kit.Finish, and only then reads labels or the output order.
/// </summary>
public class PartATests
{
	readonly ITestOutputHelper output;
	public PartATests(ITestOutputHelper output) { this.output = output; }

	[Fact]
	public void Exp02()
	{
		Kit.Intro("experiment-02", output.WriteLine);
		// Each entry gives a step name and the two markers joined at it, played in the listed
		// order.
		Kit.Play("step07 markerFeno markerStand", "step08 markerHCl markerStand", "step09 markerH2O markerStand",
			"step10 markerNaOH markerStand");
		Kit.Finish("experiment-02", 10);
		Assert.Equal("Base: pink", Kit.Label("tracker.2"));
		// Marker labels begin with a newline, so the expected text includes one.
		Assert.Equal("\nPhenolphthalein", Kit.Label("markerFeno.tracker"));
	}

	[Fact]
	public void Exp02b()
	{
		Kit.Intro("experiment-02b", output.WriteLine);
		// Each indicator goes to its own stand (A, B and C), and those stands' trackers are
		// checked below.
		Kit.Play("step07 MarkerBlekitBromotymolowy MarkerStatywA", "step08 MarkerLakmus MarkerStatywB",
			"step09 MarkerYamada MarkerStatywC");
		Kit.Finish("experiment-02b", 10);
		Assert.Equal("Water: green", Kit.Label("trackerA.1"));
		Assert.Equal("Base: violet", Kit.Label("trackerC.2"));
	}

	[Fact]
	public void Exp03()
	{
		// Each paper sequence calls back the lesson to label its result.
		Kit.Intro("experiment-03", output.WriteLine);
		// An entry starting with ! names the callback a sequence sends, as the comment above says.
		// Each of the three papers is dipped and then called back, which is why step10a appears
		// six times.
		Kit.Play("step07 markerHClCrystallizer markerHClFlask", "step08 markerH2OCrystallizer markerH2OFlask",
			"step09 markerNaOHCrystallizer markerNaOHFlask", "step10a markerPaper markerNaOHCrystallizer", "step10a !trackerPaperNaOH",
			"step10a markerPaper markerH2OCrystallizer", "step10a !trackerPaperH2O", "step10a markerPaper markerHClCrystallizer",
			"step10a !trackerPaperHCl");
		Kit.Finish("experiment-03", 10);
		Assert.Equal("Neutral: yellow", Kit.Label("tracker_v1.0"));
		Assert.Equal("Alkaline: blue", Kit.Label("tracker_v3.0"));
	}

	[Fact]
	public void Exp04()
	{
		// The answers are given with the professor's card: the acid is not the neutral one (a point lost), the water is.
		Kit.Intro("experiment-04", output.WriteLine);
		// The first five joins test the indicators; after that the professor card gives the
		// answers at steps 07, 09 and 09a.
		Kit.Play("step05 marker0Fhenolphthalein marker1Acid", "step05 marker0Fhenolphthalein marker2Alkaline",
			"step06c marker5MethylOrange marker6HCl", "step06c marker5MethylOrange marker7H2O", "step06c marker5MethylOrange marker8NaOH",
			"step07 Professor marker6HCl", "step07 Professor marker7H2O", "step09 Professor marker2Alkaline", "step09a Professor marker8NaOH");
		// One wrong professor answer leaves 9 of the 10 points.
		Kit.Finish("experiment-04", 9);
		Assert.Equal("Neutral", Kit.Label("tracker_v2.0"));
		Assert.Equal("Alkaline", Kit.Label("tracker_v3.0"));
		Assert.Equal("Alkaline", Kit.Label("tracker_v4.0"));
	}

	[Fact]
	public void Exp05()
	{
		Kit.Intro("experiment-05", output.WriteLine);
		Kit.Play("step06 manganianMarker crystallizerMarker", "step07 pipetteMarker glicerineMarker",
			"step08 pipetteMarker crystallizerMarker");
		Kit.Finish("experiment-05", 10);
		Assert.Equal("Permanganate and glycerine: smoke, then fire", Kit.Label("tracker_v1.0"));
		Assert.Equal("\nGlycerine", Kit.Label("glicerineMarker.tracker"));
		// The sequences must appear in this order: the pipette pour, then the smoke, then the fire
		// ending.
		Assert.True(Kit.InOrder("sequence pipetteCrystallizer", "sequence smokeStart", "sequence fireOff"));
	}

	[Fact]
	public void Exp06()
	{
		// The copper salt is chosen: its lighter sequence plays and the labels name it.
		Kit.Intro("experiment-06", output.WriteLine);
		Kit.Play("step04 cylinderMarker crystallizerMarker", "step06 CuNOMarker crystallizerMarker",
			"step07 spatulaMarker crystallizerMarker", "step03a bottleMarker crystallizerMarker", "step08 lighterMarker crystallizerMarker");
		Kit.Finish("experiment-06", 10);
		Assert.Equal("Water + Copper nitrate + Alcohol", Kit.Label("tracker_v1.0"));
		Assert.True(Kit.InOrder("sequence CuNOCrystallizer", "sequence spatulaCrystallizer", "sequence bottleCrystallizer",
			"sequence handCrystallizer", "sequence lighterCrystallizerCuNO"));
		// The NaClCrystallizer sequence must not appear, so only the branch for the chosen salt
		// runs.
		Assert.Empty(Kit.Lines("sequence NaClCrystallizer"));
	}

	[Fact]
	public void Exp07()
	{
		Kit.Intro("experiment-07", output.WriteLine);
		// Most of the reagents are joined to the same stirrer card, one per step from step04 to
		// step09.
		Kit.Play("step03 markerFlaskReduktor markerPlaszcz", "step04 markerPlaszcz markerMieszadloMagnetyczne",
			"step04b markerMieszadelko markerMieszadloMagnetyczne", "step05 markerMetanol markerMieszadloMagnetyczne",
			"step06 markerKwasBorowy markerMieszadloMagnetyczne", "step07 markerKwasSiarkowy markerMieszadloMagnetyczne",
			"step09 markerLighter markerMieszadloMagnetyczne");
		Kit.Finish("experiment-07", 10);
		Assert.Equal("Methanol + boric acid + sulfuric acid", Kit.Label("tracker1.0"));
		// The green-flame text must come after the lighter sequence has started.
		Assert.True(Kit.InOrder("sequence sequence7MieszadloON", "sequence sequence8LighterMieszadlo", "label textLabel: The green flame"));
	}

	[Fact]
	public void Exp08()
	{
		Kit.Intro("experiment-08", output.WriteLine);
		Kit.Play("step04 markerPerhydrol markerCylinder", "step05b markerLejek markerFlask", "step06 markerCylinder markerFlask",
			"step07 markerLyzeczka markerManganianPot", "step08 markerLyzeczka markerFlask");
		Kit.Finish("experiment-08", 10);
		Assert.Equal("2 H2O2 -> 2 H2O + O2", Kit.Label("tracker_v1.0"));
		// The label names the reagents while the spoon sequence runs, and the equation checked
		// above only replaces it at the end.
		Assert.True(Kit.InOrder("sequence Sequence6SzpatulkaFlask", "label tracker_v1.0: Perhydrol + permanganate", "label textLabel: Look how"));
	}

	[Fact]
	public void Exp09()
	{
		Kit.Intro("experiment-09", output.WriteLine);
		Kit.Play("step05 markerDichromian markerTygiel", "step05b markerTluczek markerTygiel", "step06 markerPipette markerAceton",
			"step07 markerPipette markerTygiel", "step08 markerLighter markerTygiel");
		Kit.Finish("experiment-09", 10);
		Assert.Equal("Chromium oxide, nitrogen and water", Kit.Label("tracker_v1.0"));
		// The reagent label comes before the lighter sequence, and the volcano text comes after
		// it.
		Assert.True(Kit.InOrder("label tracker_v1.0: Ammonium dichromate", "sequence sequence6LighterTygiel", "label textLabel: The volcano"));
	}

	[Fact]
	public void Exp10()
	{
		Kit.Intro("experiment-10", output.WriteLine);
		Kit.Play("step03 MarkerFlask MarkerStirrer", "step04 MarkerSuppository MarkerStirrer", "step05 MarkerSolutionA MarkerStirrer",
			"step06 MarkerSolutionB MarkerStirrer");
		Kit.Finish("experiment-10", 10);
		Assert.Equal("A + B: the colour changes", Kit.Label("tracker1.0"));
		// The B solution's sequence plays once; a repeated join would show up as a second line.
		Assert.Single(Kit.Lines("sequence sequence4SolutionBFlask"));
	}

	[Fact]
	public void Exp11()
	{
		// The first pour's sequence lets the beaker take the second liquid (stopSeqFalse).
		Kit.Intro("experiment-11", output.WriteLine);
		Kit.Play("step03a markerH2O markerBeaker", "step03a !stopSeqFalse", "step03a markerEtOH markerBeaker",
			"step04 markerNaCl markerBeaker", "step05 markerBaguette markerBeaker", "step06 markerPliers markerBanknote",
			"step07 markerPliers markerBeaker", "step08 markerPliers markerMatches");
		Kit.Finish("experiment-11", 10);
		// Once both liquids are in the beaker, the ethanol level animation starts from 0.45.
		Assert.Equal(0.45f, Kit.Find<EXPLegacyAnimator>("levelBeakerEtOH").animationStart);
		// The tracker label changes after each pour, in step with that pour's sequence.
		Assert.True(Kit.InOrder("sequence sequence2BeakerH2O", "label tracker_v1.0: Water: now add the ethanol", "sequence sequence1BeakerEtOH",
			"label tracker_v1.0: Ethanol + water", "sequence sequence3BeakerNaCl", "label tracker_v1.0: Ethanol + water + salt"));
	}

	[Fact]
	public void Exp12()
	{
		Kit.Intro("experiment-12", output.WriteLine);
		Kit.Play("step04 MarkerKwasSiarkowy MarkerBeakerA", "step05 MarkerLejek MarkerCylinder", "step06 MarkerBeakerA MarkerCylinder",
			"step07 MarkerEtOH MarkerBeakerB", "step08 MarkerBeakerB MarkerCylinder", "step09 MarkerSzpatulka MarkerKMnO4",
			"step10 MarkerSzpatulka MarkerCylinder");
		Kit.Finish("experiment-12", 10);
		// The win sequence must come after the voice of the last step.
		Assert.True(Kit.InOrder("sequence Sequence7SzpatulkaCylinder", "audio Voice: experiment-12_step-11", "sequence winSequence"));
	}
}
