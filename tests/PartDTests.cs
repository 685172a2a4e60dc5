/*
 * Plays experiments 33 to 42 from start to finish through the Kit helpers. Each test opens an
 * experiment with Intro and feeds it joins with Play, each string giving a step and two markers.
 * Strings whose words start with "!" instead give the messages a sequence sends at its end. The
 * test then waits with To for the experiment's last step and ends with Finish and an expected
 * score. Kit.Label checks what a tracker shows, either between joins or after the end. In the
 * tests that make one wrong choice, counted by Kit.Wrong, the score given to Finish is 9 instead
 * of 10.
 */
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class PartDTests
{
	readonly ITestOutputHelper output;
	/// <summary>
	/// xUnit passes in the helper, and each test hands its WriteLine to Intro so the experiment's
	/// lines can be written to this test's output.
	/// </summary>
	public PartDTests(ITestOutputHelper output) { this.output = output; }

	[Fact]
	public void Exp33()
	{
		Kit.Intro("experiment-33", output.WriteLine);
		// Each pour's sequence sends stopSeqFalse at its end.
		Kit.Play("step02d markerFlaskH2O markerBeaker1", "step02d !stopSeqFalse");
		// The label is read between the two pours, after the water's sequence has ended and before
		// the chalk is joined.
		Assert.Equal("Water", Kit.Label("tracker1.0"));
		// The chalk's sequence ends under step03, not step02d: the step has already moved on by
		// the time its stopSeqFalse is sent.
		Kit.Play("step02d markerChalk markerBeaker1", "step03 !stopSeqFalse", "step03d markerFunnel markerStand", "step03d !stopSeqFalse",
			"step03d markerBeaker2 markerStand", "step04 !stopSeqFalse", "step04 markerBeaker1 markerStand");
		Assert.True(Kit.To("step05"));
		Kit.Finish("experiment-33", 10);
	}

	[Fact]
	public void Exp34()
	{
		Kit.Intro("experiment-34", output.WriteLine);
		Kit.Play("step02 markerH2OFlask markerBeaker1", "step03a markerOilFlask markerBeaker1", "step03b markerBeaker2 markerStandWithHub",
			"step04 markerBeaker1 markerStandWithHub");
		Assert.True(Kit.To("step05"));
		Kit.Finish("experiment-34", 10);
		// Here the label is read after Finish, so it still holds the oil text once the experiment
		// has ended.
		Assert.Equal("Oil", Kit.Label("tracker2.0"));
	}

	[Fact]
	public void Exp35()
	{
		Kit.Intro("experiment-35", output.WriteLine);
		// Each tool's sequence sends stopSeqFalse and next at its end. A wrong tool costs a point and the choice is asked again.
		Kit.Play("step02b markerFilter markerLemonade", "step02b !stopSeqFalse !next");
		// The filter on the lemonade counts as one wrong choice, so the next Play joins at the
		// same step02b again, this time with the separator.
		Assert.Equal(1, Kit.Wrong);
		Kit.Play("step02b markerSeparator markerLemonade", "step02b !stopSeqFalse !next", "step03b markerMagnet markerPetri", "step03b !stopSeqFalse !next",
			"step04b markerFilter markerMilk", "step04b !stopSeqFalse !next");
		Assert.True(Kit.To("step05"));
		// The score of 9 is the 10 of a clean run less the one wrong tool counted above.
		Kit.Finish("experiment-35", 9);
	}

	[Fact]
	public void Exp36()
	{
		Kit.Intro("experiment-36", output.WriteLine);
		Kit.Play("step04 MarkerSulphur MarkerScales", "step05 MarkerBeaker MarkerScales", "step05b MarkerIron MarkerScales",
			"step06 MarkerBeaker MarkerScales", "step07 MarkerBaguette MarkerBeaker", "step08 MarkerBeaker MarkerStand", "step09 MarkerBurner MarkerStand");
		Assert.True(Kit.To("step11"));
		Kit.Finish("experiment-36", 10);
		// Single requires that the voice line for step-13 was played exactly once, even though To
		// only waited for step11.
		Assert.Single(Kit.Lines("audio Voice: experiment-36_step-13"));
	}

	[Fact]
	public void Exp37()
	{
		Kit.Intro("experiment-37", output.WriteLine);
		Kit.Play("step03 markerFlaskAmmonia markerCrucible1", "step04 markerFlaskHydrochloric markerCrucible2", "step05 markerCrucible2 markerBurner",
			"step05 markerCrucible1 markerBurner", "step06 markerBlackCard markerBurner", "step07 markerBlackCard markerBeaker");
		Assert.True(Kit.To("step08"));
		Kit.Finish("experiment-37", 10);
		Assert.Equal("Hydrochloric acid", Kit.Label("tracker_v3.0"));
	}

	[Fact]
	public void Exp38()
	{
		Kit.Intro("experiment-38", output.WriteLine);
		Kit.Play("step04 markerWeglanWapnia markerStatyw", "step05 markerZestaw markerStatyw", "step06 markerWodaWapienna markerStatyw",
			"step07 markerPalnik markerStatyw");
		Assert.True(Kit.To("step10"));
		Kit.Finish("experiment-38", 10);
		Assert.Equal("Milky lime water", Kit.Label("tracker2.0"));
	}

	[Fact]
	public void Exp39()
	{
		Kit.Intro("experiment-39", output.WriteLine);
		// Each mortar sequence sends stopSeqFalse at its end.
		Kit.Play("step06a markerCoal markerMortar", "step06a !stopSeqFalse");
		Assert.Equal("Charcoal", Kit.Label("tracker_v1.0"));
		Kit.Play("step06a markerCopper markerMortar", "step06b !stopSeqFalse", "step07 markerMortar markerStand", "step08 markerBurner markerStand",
			"step09 markerPan markerStand");
		Assert.True(Kit.To("step10"));
		Kit.Finish("experiment-39", 10);
		Assert.Equal("Copper Cu", Kit.Label("tracker_v3.0"));
	}

	[Fact]
	public void Exp39T()
	{
		Kit.Intro("experiment-39T", output.WriteLine);
		// One try: a liquid into each crucible, heat, hold the paper over them, dip it.
		System.Action<string, string> mix = (first, second) => Kit.Play("step04 " + first + " markerTygle", "step05 " + second + " markerTygle",
			"step06 markerTygle markerTrojnog", "step07 markerBlackPaper markerTrojnog", "step09 markerBlackPaper markerAquarium");
		mix("markerNH3aq", "markerWodaWapienna");
		// The first pair counts as wrong within 10 seconds, and the experiment then lets the whole
		// try run again.
		Assert.True(Kit.Until(() => Kit.Wrong == 1, 10));
		mix("markerHCL", "markerNH3aq");
		// 9 rather than 10 because of the one wrong try.
		Kit.Finish("experiment-39T", 9);
		Assert.Equal("Ammonia water", Kit.Label("tracker2.0"));
		Assert.Equal("Ammonium chloride crystals", Kit.Label("tracker3.0"));
	}

	[Fact]
	public void Exp40()
	{
		Kit.Intro("experiment-40", output.WriteLine);
		Kit.Play("step04 markerEvaporator markerScales", "step05 markerPan markerScales", "step05b markerPan markerTripod", "step07 markerPan markerScales");
		Assert.True(Kit.To("step09"));
		Kit.Finish("experiment-40", 10);
		Assert.Equal("Anhydrous copper sulfate", Kit.Label("tracker1.0"));
	}

	[Fact]
	public void Exp41()
	{
		Kit.Intro("experiment-41", output.WriteLine);
		Kit.JoinAt("step04", "MarkerTryskawka", "MarkerKrystalizatorDoMetali");
		// Each metal is picked up with the tongs and dropped into the crystallizer; the tongs hold one metal at a time.
		foreach (string metal in new[] { "MarkerCEZ", "MarkerLIT", "MarkerPOTAS", "MarkerRUBIN", "MarkerSOD" }) {
			Kit.JoinAt("step05", metal, "MarkerSzczypce", true);
			// While the tongs hold the CEZ metal, LIT is offered as well. The InOrder check below
			// requires that CEZ reaches the crystallizer before LIT's tongs sequence plays.
			if (metal == "MarkerCEZ") Kit.JoinAt("step05", "MarkerLIT", "MarkerSzczypce", true);
			Kit.JoinAt("step05", "MarkerSzczypce", "MarkerKrystalizatorDoMetali", true);
		}
		// The sequence numbers run downwards per metal: CEZ is 4 and 10, LIT is 3 and 9, POTAS is
		// 2 and 8, and each metal's tongs sequence must come before its crystallizer sequence.
		Assert.True(Kit.InOrder("sequence Sequence4CEZSzczypce", "sequence Sequence10CEZKrystalizator", "sequence Sequence3LITSzczypce",
			"sequence Sequence9LITKrystalizator", "sequence Sequence2POTASSzczypce", "sequence Sequence8POTASKrystalizator"));
		Assert.True(Kit.To("step11"));
		Kit.Finish("experiment-41", 10);
	}

	[Fact]
	public void Exp42()
	{
		Kit.Intro("experiment-42", output.WriteLine);
		Kit.Play("step04 markerSpoon markerSulphur", "step05 markerSpoon markerBlazer", "step05b markerSpoon markerFlaskO2", "step07 markerWater markerFlaskO2",
			"step08 markerPaper markerFlaskO2");
		Assert.True(Kit.To("step10"));
		Kit.Finish("experiment-42", 10);
		Assert.Equal("Red: an acid", Kit.Label("tracker_v2.0"));
	}
}
