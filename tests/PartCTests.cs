using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class PartCTests
{
	readonly ITestOutputHelper output;
	public PartCTests(ITestOutputHelper output) { this.output = output; }

	// Loads the scene, hides the start screen and reaches the professor's stop step: his animator sends "next" when his entry ends.
	void Open(string scene)
	{
		Kit.Open(scene, false, output.WriteLine);
		Assert.True(Kit.Begin());
		Assert.True(Kit.To("stop"));
		Kit.Callback("next");
	}

	// At that step, once its voice has ended, the user drags a onto b.
	static void Join(string step, string a, string b)
	{
		Assert.True(Kit.To(step, 60));
		Assert.True(Kit.Until(() => !Kit.Voice, 30));
		Kit.Join(a, b);
	}

	// The lesson's end: completion flag and end screen; a key hides it and the win button registers the points.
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

	[Fact]
	public void Exp24()
	{
		Open("experiment-24");
		Join("step02c", "markerSyringe2", "markerStand");
		Assert.True(Kit.Until(() => Kit.Lines("sequence sequence2StandSyringe2").Count == 1, 2));
		Engine.Run(1);
		Kit.Callback("stopSeqFalse"); // sent by the syringe's sequence at its end
		Kit.Join("markerSyringe1", "markerStand");
		Join("step03c", "markerBurner", "markerStand");
		Assert.True(Kit.To("step05b"));
		Assert.Equal("Nitrogen 78%", Kit.Find<UILabel>("tracker_v1.0").text);
		End("experiment-24", 10);
	}
}
