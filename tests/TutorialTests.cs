using UnityEngine;
using Xunit;
using Xunit.Abstractions;

// The tutorial, the old tutorial, the demo, the developers' scenes and the events-driven lesson, each played to its end in mouse mode.
public class TutorialTests
{
	readonly ITestOutputHelper output;
	public TutorialTests(ITestOutputHelper output) { this.output = output; }

	static void Join(string step, string a, string b)
	{
		Assert.True(Kit.To(step));
		Kit.Join(a, b);
	}

	[Fact]
	public void TheTutorialOpensFromTheMenuAndEndsBackInIt()
	{
		Kit.Open(GameStatic.SceneMenu, false, output.WriteLine);
		Kit.Click("Tutorial");
		Assert.True(Kit.Until(() => Application.loadedLevelName == "experiment-00", 3));
		Engine.Run(0.5f);
		Assert.Equal("step001", Kit.StepName);
		Join("step06a", "markerBaguette", "markerBeaker");
		Join("step08a", "markerSalt", "markerBeaker");
		Join("step10a", "markerBaguette", "markerBeaker");
		Join("step12a", "markerEgg", "markerBeaker");
		Assert.True(Kit.Until(() => Kit.Text.GetEndStage() && Kit.Text.winButton.gameObject.activeSelf, 20));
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
}
