using UnityEngine;
using Xunit;
using Xunit.Abstractions;

// The tutorial, the old tutorial, the demo, the developers' scenes and the events-driven lesson, each played to its end in mouse mode.
public class TutorialTests
{
	readonly ITestOutputHelper output;
	public TutorialTests(ITestOutputHelper output) { this.output = output; }

	[Fact]
	public void TheTutorialOpensFromTheMenuAndEndsBackInIt()
	{
		Kit.Open(GameStatic.SceneMenu, false, output.WriteLine);
		Kit.Click("Tutorial");
		Assert.True(Kit.Until(() => Application.loadedLevelName == "experiment-00", 3));
		Engine.Run(0.5f);
		Assert.Equal("step001", Kit.StepName);
		Kit.Play("step06a markerBaguette markerBeaker", "step08a markerSalt markerBeaker");
		// step09 waits for the salt sequence, which outlasts its line.
		Assert.True(Kit.To("step09") && Kit.Until(() => !Kit.Voice, 3));
		Assert.Equal("step09", Kit.StepName);
		Kit.Play("step10a markerBaguette markerBeaker", "step12a markerEgg markerBeaker");
		Assert.True(Kit.Until(() => Kit.Text.GetEndStage() && Kit.Text.winButton.gameObject.activeSelf && Kit.Text.winButton.alpha > 0f, 20));
		Assert.Equal(1, PlayerPrefs.GetInt("experiment-00"));
		Assert.Equal(0, Kit.Wrong);
		Kit.Click("winButton");
		Assert.True(Kit.Until(() => Application.loadedLevelName == "menu", 3));
		Assert.True(Kit.InOrder("scene experiment-00", "audio Voice: experiment-00_step-01", "audio Voice: experiment-00_step-18",
			"audio Voice: experiment-00_step-15", "label markerBeaker.tracker:", "label markerEgg.tracker:", "audio Voice: experiment-00_step-16",
			"> drag markerBaguette", "audio Voice: experiment-00_step-07", "audio Voice: experiment-00_step-17", "> drag markerSalt",
			"sequence Sequence4BeakerSalt", "audio Voice: experiment-00_step-09", "audio Voice: experiment-00_step-10", "> drag markerBaguette",
			"sequence Sequence5BeakerBaguette", "audio Voice: experiment-00_step-11", "audio Voice: experiment-00_step-12", "> drag markerEgg",
			"sequence Sequence6BeakerEgg", "audio Voice: experiment-00_step-13", "sequence Sequence7EndTutorial", "sequence winSequence",
			"> click winButton", "scene loading", "scene menu"));
		Assert.Empty(Kit.Lines("log: exception"));
	}

	// Typed in the menu: \demo; the demo shows its eight cards one by one and ends.
	[Fact]
	public void TheDemoOpensFromTheMenuCodeAndRevealsItsCards()
	{
		Kit.Open(GameStatic.SceneMenu, false, output.WriteLine);
		Host.Command("type \\demo");
		Assert.True(Kit.Until(() => Application.loadedLevelName == "demo", 3));
		Engine.Run(1);
		Assert.True(Kit.Begin());
		Assert.True(Kit.Until(() => Kit.Text.GetEndStage(), 10));
		Assert.Equal(1, PlayerPrefs.GetInt("demo"));
		Assert.True(Kit.InOrder("scene loading", "scene demo", "> key Return", "label markerIce.tracker: | Dry ice",
			"label markerSolution.tracker:", "label markerRate.tracker:", "label markerCylinder.tracker:", "label markerPliers.tracker:",
			"label markerBalloon.tracker:", "label markerCandle.tracker:", "label markerOranz.tracker: | Methyl orange", "sequence winSequence"));
		Assert.Empty(Kit.Lines("log: exception"));
	}

	// The old tutorial: step03 and step06 have no advance of their own; the scene releases them through the lesson's
	// public nextSt() (the professor's sequence prof4 and his animator would send it), so the test sends it.
	[Fact]
	public void TheOldTutorialRunsItsStepsWhenTheSceneReleasesThem()
	{
		Kit.Open("tutorial", false, output.WriteLine);
		Assert.True(Kit.Begin());
		Assert.True(Kit.To("step03"));
		Assert.True(Kit.Find<USSequencer>("prof4").IsPlaying);
		Kit.Callback("nextSt");
		Assert.True(Kit.To("step06"));
		Assert.Contains("sequence prof3", Kit.Shown);
		Kit.Callback("nextSt");
		Assert.True(Kit.Until(() => Kit.Text.GetEndStage(), 5));
		Assert.Equal(1, PlayerPrefs.GetInt("tutorial"));
		Assert.Empty(Kit.Lines("log: exception"));
	}

	// The rendering test scene registers its two cards and then stays in its last step, never(), by design.
	[Fact]
	public void TheTestSceneRegistersItsCardsAndStaysInItsLastStep()
	{
		Kit.Open("experiment-test", false, output.WriteLine);
		Assert.True(Kit.Begin());
		Assert.True(Kit.To("never"));
		Engine.Run(3);
		Assert.Equal("never", Kit.StepName);
		Assert.NotEqual(0, Kit.Find<Marker>("unlitMarker").markerId);
		Assert.NotEqual(0, Kit.Find<Marker>("normalMarker").markerId);
		Assert.False(Kit.Text.GetEndStage());
		Assert.Empty(Kit.Lines("log: exception"));
	}

	// The layout check claims the two flask cards as HCl and NaOH, asks to clear the table and ends.
	[Fact]
	public void TheLayoutSceneFillsTwoFlasksAndEnds()
	{
		Kit.Open("experiment-layout", false, output.WriteLine);
		Assert.True(Kit.Begin());
		Assert.True(Kit.To("cleanTable"));
		Assert.Equal(Chemicals.HCl, Kit.Find<Flask>("flask1").chemicalType);
		Assert.Equal(Chemicals.NaOH, Kit.Find<Flask>("flask2").chemicalType);
		Assert.True(Kit.Voice);
		Assert.True(Kit.Until(() => Kit.Text.GetEndStage(), 5));
		Assert.Equal(1, PlayerPrefs.GetInt("experiment-layout"));
		Assert.True(Kit.InOrder("audio Voice: experiment-01_step-12", "label textLabel: Now clear the table", "sequence winSequence"));
		Assert.Empty(Kit.Lines("log: exception"));
	}

	// The events-driven lesson: every step comes from Resources/Events/experiment-events.txt.
	[Fact]
	public void TheEventsLessonPlaysItsEventsFileToTheEnd()
	{
		Kit.Open("experiment-events", false, output.WriteLine);
		Assert.Equal(17, Kit.Steps.Count);
		Assert.True(Kit.Begin());
		Assert.True(Kit.Until(() => Kit.Shown.Contains("label textLabel: Drag the salt onto the beaker."), 15));
		Assert.True(Kit.Until(() => !Kit.Voice, 5));
		Kit.Join("saltMarker", "beakerMarker");
		Assert.True(Kit.Until(() => Kit.Text.GetEndStage(), 10));
		Assert.Equal(1, PlayerPrefs.GetInt("experiment-events"));
		Assert.True(Kit.InOrder("label textLabel: Hello! Today we dissolve salt", "label textLabel: Here is a beaker",
			"label beakerMarker.tracker: | Beaker with water", "label saltMarker.tracker: | Salt", "label textLabel: Drag the salt",
			"> drag saltMarker beakerMarker", "sequence saltBeaker", "label solutionMarker.tracker: | Salt solution",
			"label tracker_v1.0: Salt dissolves in water", "label tracker_v1.1: Salt solution conducts electricity",
			"label textLabel: The salt has dissolved", "sequence winSequence"));
		Assert.Empty(Kit.Lines("label waterMarker.tracker"));
		Assert.Empty(Kit.Lines("log: exception"));
	}
}
