using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class PartDTests
{
	readonly ITestOutputHelper output;
	public PartDTests(ITestOutputHelper output) { this.output = output; }

	// From the scene load past the start screen and the professor's entry (his animator sends "next" when it ends).
	void Intro(string scene)
	{
		Kit.Open(scene, false, output.WriteLine);
		Assert.True(Kit.Begin());
		Assert.True(Kit.To("stop"));
		Kit.Callback("next");
	}

	// A user's drag once the voice is over and the cards are back in place; a sequence it starts may call back the lesson at its end.
	static void Join(string a, string b, string callback = null)
	{
		Assert.True(Kit.Until(() => !Kit.Voice && !System.Array.Exists(Object.FindObjectsOfType<Marker>(), m => m.getIsReturning()), 30));
		Kit.Join(a, b);
		if (callback == null) return;
		Engine.Run(1.2f);
		Kit.Callback(callback);
	}

	// The end: completion flag, end screen, then the win button registers the points.
	static void End(string scene, int points)
	{
		StartEndScreenController sc = Object.FindObjectOfType<StartEndScreenController>();
		Assert.True(Kit.Until(() => sc.isVisible && Kit.Text.GetEndStage(), 40));
		Assert.Equal(1, PlayerPrefs.GetInt(scene));
		Kit.Key(KeyCode.Return);
		Assert.True(Kit.Until(() => !sc.isVisible, 2));
		Kit.Click("winButton");
		Engine.Run(2);
		Assert.Equal(points, GameStatic.score[scene]);
		Assert.Empty(Kit.Lines("log: exception"));
	}

	[Fact]
	public void Exp33()
	{
		Intro("experiment-33");
		Assert.True(Kit.To("step02d"));
		// Each pour's sequence sends stopSeqFalse at its end.
		Join("markerFlaskH2O", "markerBeaker1", "stopSeqFalse");
		Assert.Equal("Water", Kit.Find<UILabel>("tracker1.0").text);
		Join("markerChalk", "markerBeaker1", "stopSeqFalse");
		Assert.True(Kit.To("step03d"));
		Join("markerFunnel", "markerStand", "stopSeqFalse");
		Join("markerBeaker2", "markerStand", "stopSeqFalse");
		Assert.True(Kit.To("step04"));
		Join("markerBeaker1", "markerStand");
		Assert.True(Kit.To("step05"));
		End("experiment-33", 10);
	}

	[Fact]
	public void Exp34()
	{
		Intro("experiment-34");
		Assert.True(Kit.To("step02"));
		Join("markerH2OFlask", "markerBeaker1");
		Assert.True(Kit.To("step03a"));
		Join("markerOilFlask", "markerBeaker1");
		Assert.True(Kit.To("step03b"));
		Join("markerBeaker2", "markerStandWithHub");
		Assert.True(Kit.To("step04"));
		Join("markerBeaker1", "markerStandWithHub");
		Assert.True(Kit.To("step05"));
		End("experiment-34", 10);
		Assert.Equal("Oil", Kit.Find<UILabel>("tracker2.0").text);
	}

	[Fact]
	public void Exp35()
	{
		Intro("experiment-35");
		Assert.True(Kit.To("step02b"));
		// Each tool's sequence sends stopSeqFalse and next at its end. A wrong tool costs a point and the choice is asked again.
		Join("markerFilter", "markerLemonade", "stopSeqFalse");
		Kit.Callback("next");
		Assert.Equal(1, Kit.Wrong);
		Assert.True(Kit.To("step02b"));
		Join("markerSeparator", "markerLemonade", "stopSeqFalse");
		Kit.Callback("next");
		Assert.True(Kit.To("step03b"));
		Join("markerMagnet", "markerPetri", "stopSeqFalse");
		Kit.Callback("next");
		Assert.True(Kit.To("step04b"));
		Join("markerFilter", "markerMilk", "stopSeqFalse");
		Kit.Callback("next");
		Assert.True(Kit.To("step05"));
		End("experiment-35", 9);
	}

	[Fact]
	public void Exp36()
	{
		Intro("experiment-36");
		string[][] joins = { new[] { "step04", "MarkerSulphur", "MarkerScales" }, new[] { "step05", "MarkerBeaker", "MarkerScales" },
			new[] { "step05b", "MarkerIron", "MarkerScales" }, new[] { "step06", "MarkerBeaker", "MarkerScales" },
			new[] { "step07", "MarkerBaguette", "MarkerBeaker" }, new[] { "step08", "MarkerBeaker", "MarkerStand" }, new[] { "step09", "MarkerBurner", "MarkerStand" } };
		foreach (string[] j in joins) {
			Assert.True(Kit.To(j[0]));
			Join(j[1], j[2]);
		}
		Assert.True(Kit.To("step11"));
		End("experiment-36", 10);
		Assert.Single(Kit.Lines("audio Voice: experiment-36_step-13"));
	}

	[Fact]
	public void Exp37()
	{
		Intro("experiment-37");
		Assert.True(Kit.To("step03"));
		Join("markerFlaskAmmonia", "markerCrucible1");
		Assert.True(Kit.To("step04"));
		Join("markerFlaskHydrochloric", "markerCrucible2");
		Assert.True(Kit.To("step05"));
		Join("markerCrucible2", "markerBurner");
		Join("markerCrucible1", "markerBurner");
		Assert.True(Kit.To("step06"));
		Join("markerBlackCard", "markerBurner");
		Assert.True(Kit.To("step07"));
		Join("markerBlackCard", "markerBeaker");
		Assert.True(Kit.To("step08"));
		End("experiment-37", 10);
		Assert.Equal("Hydrochloric acid", Kit.Find<UILabel>("tracker_v3.0").text);
	}
}
