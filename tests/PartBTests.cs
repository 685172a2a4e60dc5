/*
 * Each test opens its lesson with Kit.Intro, then either plays a list of "step marker marker"
 * joins with Kit.Play or loops Kit.JoinAt over several cards. Kit.Callback delivers the messages
 * that, per the inline comments, the lesson's sequences send at their events. Kit.Finish then
 * checks the end screen and the points: 10 for a clean run and 9 when one answer was wrong. The
 * output log, read through Kit.InOrder and Kit.Lines, proves the order of voices, labels and
 * sequences.
 */
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

// Part B lessons, each played in mouse mode from its scene load to its end screen as a user would.
public class PartBTests
{
	readonly ITestOutputHelper output;
	public PartBTests(ITestOutputHelper output) { this.output = output; }

	[Fact]
	public void Exp13()
	{
		Kit.Intro("experiment-13", output.WriteLine);
		Kit.Play("step03 sandMarker crystallizerMarker", "step04 sugarMarker crystallizerMarker", "step05 wsMarker crystallizerMarker",
			"step06 ethanolMarker crystallizerMarker", "step07 matchesMarker crystallizerMarker");
		Kit.Finish("experiment-13", 10);
		Assert.True(Kit.InOrder("label tracker_v1.0: Sand", "label tracker_v1.0: Sand, sugar, NaHCO3, ethanol", "label tracker_v2.0: Foamy carbon"));
	}

	[Fact]
	public void Exp14()
	{
		Kit.Intro("experiment-14", output.WriteLine);
		// The pliers card takes part in most of the joins, so the order decides what it is holding
		// at each step.
		Kit.Play("step03 MarkerChloranPotasu MarkerProbowka", "step04 MarkerProbowka MarkerPliers", "step05 MarkerBurner MarkerPliers",
			"step06 MarkerStand MarkerPliers", "step07 MarkerJelly MarkerPliers", "step07a MarkerStand MarkerPliers");
		Kit.Callback("showtracker"); // the last sequence's message event
		Kit.Finish("experiment-14", 10);
		// The test tube's own label must change after the first tracker label and before the sugar
		// is added.
		Assert.True(Kit.InOrder("label tracker1.0: KClO3", "label MarkerProbowka.tracker: | Test tube with KClO3", "label tracker1.0: KClO3 + sugar"));
	}

	[Fact]
	public void Exp15()
	{
		Kit.Intro("experiment-15", output.WriteLine);
		Kit.Play("step03 markerJod markerZlewka", "step04 markerAmoniakalna markerZlewka", "step05 markerZestawSaczek markerZlewka",
			"step06 markerZestawSaczek markerDestylowana", "step08 markerZestawSaczek markerWskaznikPiorko");
		Kit.Finish("experiment-15", 10);
		Assert.True(Kit.InOrder("label tracker1.0: Iodine", "label tracker2.0: Filtrate", "label tracker3.0: NI3 drying", "sequence sequence5Suszenie"));
	}

	[Fact]
	public void Exp16()
	{
		Kit.Intro("experiment-16", output.WriteLine);
		Kit.Play("step04 markerDiox markerTube", "step05 markerDeter markerTube", "step06 markerKi markerSpoon", "step07 markerSpoon markerTube");
		Kit.Callback("startNewPosition"); // the foam sequence frees the foam from the cylinder card
		Kit.Finish("experiment-16", 10);
		// Once startNewPosition is delivered, the foam must have no parent.
		Assert.Null(GameObject.Find("foam").transform.parent);
		Assert.True(Kit.InOrder("label tracker_v1.0: H2O2", "label tracker_v1.0: H2O2 + detergent + KI"));
	}

	[Fact]
	public void Exp17()
	{
		Kit.Intro("experiment-17", output.WriteLine);
		foreach (string salt in new[] { "LiNO3", "NaNO3", "BaNO32", "CuCl2", "KNO3", "RbNO3" }) {
			// After each join the loop waits up to 2 s for a voice before delivering the salt's
			// callback.
			Kit.JoinAt("step04", "markerSpray" + salt, "markerBurner", true);
			Assert.True(Kit.Until(() => Kit.Voice, 2));
			Kit.Callback("trackerSpray" + salt); // the salt's flame sequence labels it
		}
		Kit.Finish("experiment-17", 10);
		// Each salt moves the lesson on by one voice step, so the six salts take it from step-04
		// to step-10.
		Assert.True(Kit.InOrder("audio Voice: experiment-17_step-04", "label tracker_v4.0: Lithium", "audio Voice: experiment-17_step-05",
			"audio Voice: experiment-17_step-06", "audio Voice: experiment-17_step-07", "audio Voice: experiment-17_step-08",
			"audio Voice: experiment-17_step-09", "label tracker_v6.0: Rubidium", "audio Voice: experiment-17_step-10"));
	}

	[Fact]
	public void Exp18()
	{
		Kit.Intro("experiment-18", output.WriteLine);
		Kit.Play("step07 markerKSCN markerCylinderA", "step08 markerCylinderA markerBeaker", "step09 markerFeCl3 markerCylinderB",
			"step10 markerCylinderB markerBeaker", "step12 markerNaF markerBeaker");
		Kit.Finish("experiment-18", 10);
		// The step-04 voice must come before the first label, and the label changes with each
		// reagent.
		Assert.True(Kit.InOrder("audio Voice: experiment-18_step-04", "label tracker_v1.0: KSCN", "label tracker_v1.0: Fe(SCN)3", "label tracker_v1.0: FeF3"));
	}

	[Fact]
	public void Exp19()
	{
		Kit.Intro("experiment-19", output.WriteLine);
		foreach (string salt in new[] { "CuCl2", "CoCl2", "NiNO32", "MnCl2", "CuSO4", "AlCl3" }) {
			// All six salts are joined to the aquarium at step06, one after another, each waiting
			// for a voice.
			Kit.JoinAt("step06", "marker" + salt, "markerAquarium", true);
			Assert.True(Kit.Until(() => Kit.Voice, 2));
		}
		Kit.Finish("experiment-19", 10);
		Assert.True(Kit.InOrder("audio Voice: experiment-19_step-06", "audio Voice: experiment-19_step-07", "audio Voice: experiment-19_step-08",
			"audio Voice: experiment-19_step-09", "audio Voice: experiment-19_step-10", "audio Voice: experiment-19_step-11",
			"audio Voice: experiment-19_step-13", "label tracker_v1.0: CoCl2", "label tracker_v1.5: AlCl3"));
	}

	[Fact]
	public void Exp20()
	{
		Kit.Intro("experiment-20", output.WriteLine);
		Kit.Play("step04 markerIodine markerPipette", "step05 markerPipette markerBeaker", "step06 markerAcid markerCylinder",
			"step07 markerCylinder markerBeaker", "step08 markerStarch markerBeaker", "step09 markerPeroxide markerCylinder",
			"step10 markerCylinder markerBeaker");
		Kit.Finish("experiment-20", 10);
		Assert.True(Kit.InOrder("label tracker_v1.0: KI", "label tracker_v1.0: KI + acid + starch", "label tracker_v1.0: Blue"));
	}

	[Fact]
	public void Exp20T()
	{
		Kit.Intro("experiment-20T", output.WriteLine);
		Assert.True(Kit.To("step04a"));
		// The solutions go in the order D, A, C, B. Each one waits for the lesson's sol flag (read
		// by field name), then gets the boat callback, 1.5 s of running, and stopSeqFalse so the
		// trough is free for the next.
		foreach (string sol in new[] { "D", "A", "C", "B" }) {
			Kit.Join("markerSol" + sol, "markerRynna");
			Assert.True(Kit.Until(() => (bool)Kit.Field(Kit.Lesson, "sol" + sol), 2));
			Kit.Callback("sequenceSolLodka"); // the salt's sequence sends its boat, then frees the trough
			Engine.Run(1.5f);
			Kit.Callback("stopSeqFalse");
		}
		Assert.Equal(GameObject.Find("boat3").transform.position, GameObject.Find("salt1").transform.position); // B went fourth
		Kit.Play("step04b markerBagietka markerRynna", "step05 markerZapalniczka markerRynna");
		for (int i = 0; i < 4; i++) Kit.Callback("startFire"); // the lighter's sequence lights the four boats
		Assert.NotNull(GameObject.Find("flame3/Particle_zielony"));
		Kit.JoinAt("step07", "markerSolA", "Professor", true); // a wrong answer
		// After this wrong answer Kit.Wrong is 1, so the finish expects 9.
		Assert.True(Kit.Until(() => Kit.Wrong == 1, 2));
		// Three seconds let the wrong answer's reaction end before the right answers are played.
		Engine.Run(3);
		Kit.Play("step07 markerSolD Professor", "step08 markerSolB Professor", "step09 markerSolC Professor");
		Kit.Finish("experiment-20T", 9);
		Assert.True(Kit.InOrder("label trackerNa.0: Sodium", "label trackerBa.0: Barium", "label trackerCu.0: Copper", "label trackerSr.0: Strontium"));
	}

	[Fact]
	public void Exp21()
	{
		Kit.Intro("experiment-21", output.WriteLine);
		// Each flask is tested at its own step, two steps apart: N at step03, CO2 at step05, and
		// on to O at step11.
		foreach (string[] j in new[] { new[] { "step03", "N" }, new[] { "step05", "CO2" }, new[] { "step07", "H" }, new[] { "step09", "He" }, new[] { "step11", "O" } }) {
			Kit.JoinAt(j[0], "markerTorch", "markerFlask" + j[1]);
			Kit.Callback("trackerFlask" + j[1]); // the torch sequence labels the flask
		}
		Kit.Finish("experiment-21", 10);
		Assert.True(Kit.InOrder("label tracker_v5.0: N2", "label tracker_v2.0: CO2", "label tracker_v3.0: H2", "label tracker_v4.0: He",
			"label tracker_v6.0: O2", "audio Voice: experiment-21_step-12"));
	}

	[Fact]
	public void Exp22()
	{
		Kit.Intro("experiment-22", output.WriteLine);
		Kit.Play("step03 markerManganate markerStand", "step04 markerAquarium markerStand", "step05 markerTubes markerStand",
			"step06 markerBurner markerStand");
		Kit.Callback("showtracker"); // the burner sequence shows the bubbles
		// The torch join at step08 comes after the bubbles callback.
		Kit.JoinAt("step08", "markerTorch", "markerStand");
		Kit.Finish("experiment-22", 10);
		Assert.True(Kit.InOrder("label trackerKMnO4.0: KMnO4", "label markerStand.tracker: | Gas collecting kit", "label trackerBabel.0: O2 bubbles",
			"audio Voice: experiment-22_step-07"));
	}

	[Fact]
	public void Exp23()
	{
		Kit.Intro("experiment-23", output.WriteLine);
		Kit.JoinAt("step13", "markerBottle", "markerCylinder");
		Kit.Callback("trackerFlaskAir"); // the filling sequence labels the cylinder
		foreach (string[] e in new[] { new[] { "step02", "Magnesium" }, new[] { "step04", "Sulphur" }, new[] { "step08", "Spiral" }, new[] { "step10", "Phosphorus" } }) {
			// Each element is taken on the spoon at its own step, then moved into the cylinder at
			// step15 plus its name, and to the dumpster at step16 plus its name.
			Kit.Play(e[0] + " marker" + e[1] + " markerSpoon", "step15" + e[1] + " markerSpoon markerCylinder", "step16" + e[1] + " markerCylinder markerDumpster");
			// The cylinder is refilled after every element except the last. One fill at step13 and
			// three at step14 give the four sequence0CylinderBottle lines asserted below.
			if (e[1] != "Phosphorus") Kit.JoinAt("step14", "markerBottle", "markerCylinder");
		}
		Kit.Finish("experiment-23", 10);
		Assert.Equal(4, Kit.Lines("sequence sequence0CylinderBottle").Count);
		Assert.True(Kit.InOrder("label tracker_v1.0: O2", "sequence sequence3SpoonMagnesiumDumpster", "sequence sequence12SpoonPhosphorusDumpster",
			"audio Voice: experiment-23_step-12"));
	}
}
