using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class Exp01Tests
{
	readonly ITestOutputHelper output;
	public Exp01Tests(ITestOutputHelper output) { this.output = output; }

	/// <summary>
	/// Each row holds a step, the marker dragged onto standMarker in that step, and the sequence
	/// that drag plays.
	/// </summary>
	static readonly string[][] joins = {
		new[] { "step07", "OranzMarker", "oranzStand" }, new[] { "step08", "HClMarker", "HClStand" },
		new[] { "step09", "WodaMarker", "wodaStand" }, new[] { "step10", "NaOHMarker", "NaOHStand" } };

	[Fact]
	public void PlaysFromTheSceneLoadToTheEndScreen()
	{
		Kit.Open("experiment-01", false, output.WriteLine);
		StartEndScreenController sc = Object.FindObjectOfType<StartEndScreenController>();
		Animator professor = Kit.Find<Animator>("ProfessorModel");
		Assert.True(sc.isVisible);
		Assert.Equal(5, Kit.Text.howMuchCards());
		Assert.True(Kit.Begin());
		Assert.True(Kit.Until(() => !sc.isVisible, 1));
		Assert.True(Kit.To("stop"));
		Assert.Equal(2, professor.GetInteger("CustomAnimation"));
		Kit.Callback("next");
		Assert.True(Kit.To("step02"));
		Assert.Equal(3, professor.GetInteger("CustomAnimation"));
		Assert.True(Kit.To("step02a"));
		Assert.True(Kit.Voice);
		Assert.Equal(1, professor.GetInteger("SpeakAnimation"));
		foreach (string[] j in joins) {
			Assert.True(Kit.To(j[0]));
			// Each join is made only after the step's voice has stopped.
			Assert.True(Kit.Until(() => !Kit.Voice, 5));
			Kit.Join(j[1], "standMarker");
			// A right join moves on to the step's "a" sub-step within three seconds.
			Assert.True(Kit.Until(() => Kit.StepName == j[0] + "a", 3));
			Assert.Equal(1f, Kit.Text.textLabel.alpha);
		}
		// Up to 15 seconds for the last sequence and the end screen.
		Assert.True(Kit.Until(() => sc.isVisible && Kit.Text.GetEndStage(), 15));
		Assert.Equal(1, PlayerPrefs.GetInt("experiment-01"));
		Assert.Equal("Acid: red", Kit.Label("tracker.0"));
		Kit.Key(KeyCode.Return);
		Assert.True(Kit.Until(() => !sc.isVisible, 2));
		Kit.Click("winButton");
		Engine.Run(2);
		Assert.Equal(10, GameStatic.score["experiment-01"]);
		Assert.Equal(1f, Kit.Find<UISprite>("pointsRing").fillAmount);
		Assert.Equal(0, Kit.Wrong);
		Assert.True(Kit.InOrder("scene experiment-01", "label hypothesis:", "label experimentTitleLabel: METHYL ORANGE",
			"audio Voice: experiment-01_step-01", "label textLabel: Hello!", "sequence sequenceExit",
			"label textLabel: Here is a stand", "label standMarker.tracker: | Test tube stand", "label HClMarker.tracker:",
			"label textLabel: Drag the methyl orange", "> drag OranzMarker standMarker", "sequence oranzStand",
			"> drag HClMarker standMarker", "sequence HClStand", "> drag WodaMarker standMarker", "sequence wodaStand",
			"> drag NaOHMarker standMarker", "sequence NaOHStand",
			"label textLabel: Look at the colours", "label tracker.0: Acid: red", "label tracker.1: Water: orange", "label tracker.2: Base: yellow",
			"sequence winSequence", "label element_nazwa_01: Hydrochloric acid HCl", "label element_opis_04:", "label pointsLabel: 10"));
		Assert.Empty(Kit.Lines("log: exception"));
	}

	// The Lite build's footer shows once the cards are laid out: its link opens the shop, its close button hides it.
	[Fact]
	public void TheLiteBuildsFooterLinksToTheShopAndCloses()
	{
		Kit.Open("experiment-01", false, output.WriteLine);
		GameStatic.buildOnlineStoreLite = true;
		// buildOnlineStoreLite is static and outlives this test, so it is put back in finally even
		// when an assert fails.
		try {
			Assert.True(Kit.Begin());
			Assert.True(Kit.To("stop"));
			Assert.True(Kit.Text.panelFooter.gameObject.activeSelf);
			Kit.Click("FooterLink");
			Assert.Contains("url http://localhost:8765/shop", Kit.Shown);
			Kit.Click("FooterClose");
			Assert.False(Kit.Text.panelFooter.gameObject.activeSelf);
			Assert.Empty(Kit.Lines("log: exception"));
		} finally { GameStatic.buildOnlineStoreLite = false; }
	}

	[Fact]
	public void AWrongJoinGlowsRedAndCostsOnePointOnce()
	{
		Kit.Intro("experiment-01", output.WriteLine);
		// The join is wrong because step07 expects OranzMarker on the stand.
		Kit.JoinAt("step07", "HClMarker", "NaOHMarker", true);
		Assert.True(Kit.Until(() => Kit.Wrong == 1, 2));
		Assert.Equal(GlowState.BAD, Kit.Field(Kit.Find<Marker>("HClMarker"), "glowState"));
		// Three more seconds must not count the same wrong join again or move the step on.
		Engine.Run(3);
		Assert.Equal(1, Kit.Wrong);
		Assert.Equal("step07", Kit.StepName);
		// The wrong marker is sent back to within 0.5 of pos02.
		Assert.True(Vector3.Distance(Kit.Find<Marker>("HClMarker").transform.position, GameObject.Find("pos02").transform.position) < 0.5f);
		Kit.Join("OranzMarker", "standMarker");
		Assert.True(Kit.Until(() => Kit.StepName == "step08", 5));
		Assert.Equal("1", Kit.Label("wrongLabel"));
	}

	[Fact]
	public void TeacherModeRunsWithoutVoicesWaitsOrTheIntro()
	{
		Kit.Open("experiment-01", true, output.WriteLine);
		// Teacher mode leaves out the intro steps "stop" and "step01".
		Assert.DoesNotContain("stop", Kit.Steps);
		Assert.DoesNotContain("step01", Kit.Steps);
		Assert.True(Kit.Begin());
		// With no voices or waits, step07 is reached within a second.
		Assert.True(Kit.To("step07", 1));
		foreach (string[] j in joins) {
			Assert.True(Kit.To(j[0], 2));
			Kit.Join(j[1], "standMarker");
		}
		Assert.True(Kit.Until(() => Kit.Text.GetEndStage(), 5));
		Assert.Empty(Kit.Lines("audio Voice:"));
		Assert.True(Kit.InOrder("label textLabel: Here is a stand", "sequence oranzStand", "sequence NaOHStand", "label tracker.2: Base: yellow"));
	}

	[Fact]
	public void PauseStopsVoicesAndSequencesAndResumeRestartsThem()
	{
		Kit.Intro("experiment-01", output.WriteLine);
		Assert.True(Kit.To("step07"));
		USSequencer seq = Kit.Find<USSequencer>("oranzStand");
		Kit.Join("OranzMarker", "standMarker");
		Assert.True(Kit.Until(() => seq.IsPlaying, 2));
		Assert.True(Kit.Voice);
		Kit.Key(KeyCode.Escape);
		Assert.True(Kit.Text.GetIsPaused());
		Assert.False(seq.IsPlaying);
		Assert.False(Kit.Voice);
		float at = seq.RunningTime;
		Engine.Run(3);
		// While paused, the sequence's time does not move over three seconds.
		Assert.Equal(at, seq.RunningTime);
		Assert.Equal("step07", Kit.StepName);
		Kit.Click("Resume");
		Assert.False(Kit.Text.GetIsPaused());
		Assert.True(seq.IsPlaying);
		Assert.True(Kit.Voice);
		Assert.True(Kit.Until(() => Kit.StepName == "step08", 5));
	}

	[Theory]
	[InlineData("Restart", "experiment-01")]
	[InlineData("NextLevel", "experiment-02")]
	[InlineData("BackToMenu", "menu")]
	public void ThePauseMenuRestartsGoesOnOrLeaves(string button, string scene)
	{
		Kit.Open("experiment-01", false, output.WriteLine);
		GameStatic.fullGame = true;
		Kit.Intro();
		Kit.Key(KeyCode.Escape);
		Kit.Click(button);
		Engine.Run(0.2f);
		// Reset before the asserts, so a failing assert does not leak a full game into other
		// tests.
		GameStatic.fullGame = false;
		Assert.Equal(scene, GameStatic.LevelToLoad);
		// Every scene change goes through the loading scene, so the first three scene lines are
		// loading, experiment-01, loading.
		Assert.Equal(new List<string> { "scene loading", "scene experiment-01", "scene loading" }, Kit.Lines("scene ").GetRange(0, 3));
		if (button == "Restart") {
			Assert.Equal("scene experiment-01", Kit.Lines("scene ")[3]);
			// The restarted scene runs at normal speed after the pause.
			Assert.Equal(1f, Time.timeScale);
			Engine.Run(1);
			Assert.Equal("waitScreenController", Kit.StepName);
		}
	}

	[Fact]
	public void TheNoteButtonShowsTheStartScreenAgainAndSpaceTakesAPhoto()
	{
		Kit.Intro("experiment-01", output.WriteLine);
		Assert.True(Kit.To("step02"));
		StartEndScreenController sc = Object.FindObjectOfType<StartEndScreenController>();
		Kit.MoveMouse();
		Kit.Click("noteButton");
		Assert.True(Kit.Until(() => sc.isVisible, 1));
		Assert.True(Kit.Text.GetIsPaused());
		Kit.Key(KeyCode.Return);
		Assert.True(Kit.Until(() => !sc.isVisible && !Kit.Text.GetIsPaused(), 2));
		Kit.Key(KeyCode.Space);
		Assert.Single(Kit.Lines("photo "));
	}

	[Fact]
	public void AConnectionBreaksWhenTheMarkersAreDraggedApart()
	{
		Kit.Intro("experiment-01", output.WriteLine);
		Assert.True(Kit.To("step06"));
		Background bg = Object.FindObjectOfType<Background>();
		Kit.Join("HClMarker", "NaOHMarker");
		Assert.Single(bg.connections);
		Assert.Equal("HClMarker", bg.connections[0].marker1.name);
		// Dragging HClMarker to pos02 parts it from NaOHMarker, which drops the connection without
		// changing the step.
		Kit.Join("HClMarker", "pos02");
		Assert.Empty(bg.connections);
		Assert.Equal("step06", Kit.StepName);
	}

	public class Probe : USEventBase
	{
		public List<string> calls = new List<string>();
		/// <summary>
		/// The time is rounded to one decimal, so the exact frame time of the fire does not matter.
		/// </summary>
		public override void FireEvent() { calls.Add("fire " + Sequence.RunningTime.ToString("0.0")); }
		/// <summary>
		/// "process" is recorded only once, so the list does not depend on how many frames the
		/// event spans.
		/// </summary>
		public override void ProcessEvent(float runningTime) { if (!calls.Contains("process")) calls.Add("process"); }
		public override void EndEvent() { calls.Add("end"); }
		public override void StopEvent() { calls.Add("stop"); }
	}

	[Fact]
	public void ASequenceFiresItsEventsAtTheirTimesAndStopsThem()
	{
		Kit.Open("experiment-01", false, output.WriteLine);
		USSequencer seq = Kit.Find<USSequencer>("HClStand");
		Animator professor = Kit.Find<Animator>("ProfessorModel");
		EXPSetAnimatorCustomAnimation custom = new GameObject("custom").AddComponent<EXPSetAnimatorCustomAnimation>();
		// Parented under the sequence, both events are found by its child search and by Sequence.
		custom.transform.parent = seq.transform;
		custom.Firetime = 0.2f;
		custom.animator = professor;
		custom.integerParametrValue = 7;
		Probe probe = new GameObject("probe").AddComponent<Probe>();
		probe.transform.parent = seq.transform;
		probe.Firetime = 0.5f;
		probe.Duration = 0.4f;
		seq.Play();
		Engine.Run(0.4f);
		// The custom event fires at 0.2, so after 0.4 seconds the animator holds 7 while the
		// probe, due at 0.5, has not fired.
		Assert.Equal(7, professor.GetInteger("CustomAnimation"));
		Assert.Empty(probe.calls);
		Engine.Run(0.2f);
		// After 0.6 seconds the probe has fired at 0.5 and is inside its 0.4-second span, which
		// runs to 0.9.
		Assert.Equal(new[] { "fire 0.5", "process" }, probe.calls);
		seq.Stop();
		// Stop calls StopEvent on the fired events and clears them, so the next Play fires the
		// probe again.
		Assert.Equal(new[] { "fire 0.5", "process", "stop" }, probe.calls);
		Assert.False(seq.IsPlaying);
		seq.Play();
		Assert.True(Kit.Until(() => !seq.IsPlaying, 2));
		// The second run ends at 0.9, the end of the last event, with "end". No second "process"
		// is recorded, because the list already holds one.
		Assert.Equal(new[] { "fire 0.5", "process", "stop", "fire 0.5", "end" }, probe.calls);
	}
}
