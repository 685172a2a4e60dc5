/*
 * Drives lesson-01 through the Kit and Engine helpers and checks the results in the output log,
 * PlayerPrefs and GameStatic.score. ToQuestion and ToEnd bracket the answer tests: the first stops
 * at the question once both answers have been read, and the second checks completion and the
 * points left after any wrong answers. Each test starts the lesson with its own Kit.Open.
 */
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class LessonTests
{
	readonly ITestOutputHelper output;
	public LessonTests(ITestOutputHelper output) { this.output = output; }

	/// <summary>
	/// Looked up on every read, so it follows the Lessons object of whichever scene was opened
	/// last.
	/// </summary>
	static USSequencer Main { get { return Object.FindObjectOfType<Lessons>().getMainSequence(); } }

	// Plays lesson-01 up to its question and waits until both answers are asked; returns the good answer's name.
	string ToQuestion()
	{
		Kit.Open("lesson-01", false, output.WriteLine);
		Assert.True(Main.IsPlaying);
		// isQuestion is read by field name, so renaming that field breaks this wait; once it is
		// set, the main sequence must already be paused.
		Assert.True(Kit.Until(() => Kit.Field(Kit.Text, "isQuestion").Equals(true), 5));
		Assert.False(Main.IsPlaying);
		Assert.True(Kit.Until(() => GameObject.Find("answerB") != null && !Kit.Voice, 10));
		// The left answer is answerA, so isLeftGood is enough to choose between the two names.
		return Kit.Text.isLeftGood() ? "answerA" : "answerB";
	}

	// To the lesson's end and past its end popup: the completion flag and the points.
	static void ToEnd(int points)
	{
		Assert.True(Kit.Until(() => Kit.Text.GetEndStage(), 10));
		Assert.Equal(1, PlayerPrefs.GetInt("lesson-01"));
		// The popup's button must exist and be faded in before the click.
		Assert.True(Kit.Until(() => GameObject.Find("winButton") != null && Kit.Text.winButton.alpha > 0f, 3));
		Kit.Click("winButton");
		Engine.Run(1);
		Assert.Equal(points, GameStatic.score["lesson-01"]);
		Assert.Empty(Kit.Lines("log: exception"));
	}

	[Fact]
	public void PlaysFromTheSceneLoadToTheEndScreenWithARightAnswer()
	{
		string good = ToQuestion();
		Assert.True(Kit.InOrder("scene lesson-01", "label tl_text: Indicators", "sequence sequenceEN", "audio Voice: lesson-01_step-01",
			"label questionLabel: What colour", "audio Voice: lesson-01_q1V", "audio Voice: lesson-01_q1"));
		// Holding the professor card near the answer for 1.5 s chooses it.
		Kit.Join("Professor", good);
		Assert.True(Kit.Until(() => Kit.Lines("audio Voice: test_ok_01").Count == 1, 3));
		Assert.True(Kit.Until(() => Main.IsPlaying, 5));
		Assert.Null(GameObject.Find(good));
		Assert.True(Kit.Until(() => Kit.Lines("audio Voice: lesson-01_step-02").Count == 1, 3));
		ToEnd(10);
		Assert.Equal(0, Kit.Wrong);
	}

	[Fact]
	public void AWrongAnswerCostsItsPoints()
	{
		string wrong = ToQuestion() == "answerA" ? "answerB" : "answerA";
		Kit.Click(wrong);
		// A wrong answer adds 2 to Kit.Wrong and costs 2 points, so ToEnd expects 10 − 2 = 8.
		Assert.True(Kit.Until(() => Kit.Wrong == 2, 2));
		Assert.Single(Kit.Lines("audio Voice: test_wrong_01"));
		ToEnd(8);
	}

	// answerA (the wrong one here) is clicked near the end of its reading, before answerB is read: the reading stops there.
	[Fact]
	public void AnAnswerGivenDuringTheReadingStopsIt()
	{
		Kit.Open("lesson-01", false, output.WriteLine);
		Assert.True(Kit.Until(() => GameObject.Find("answerA") != null, 10));
		// The test depends on answerA being the wrong one; if it is not, this check fails first.
		Assert.False(Kit.Text.isLeftGood());
		Engine.Run(1.6f);
		Kit.Click("answerA");
		Assert.True(Kit.Until(() => Kit.Wrong == 2, 2));
		Assert.Single(Kit.Lines("audio Voice: test_wrong_01"));
		ToEnd(8);
		// After the early answer, neither the rest of the reading nor the waiting sound may play.
		Assert.Empty(Kit.Lines("audio Voice: lesson-01_q1GV"));
		Assert.Empty(Kit.Lines("audio sfx1: lekcje_czekanie"));
	}

	[Fact]
	public void RightArrowFastForwardsToTheNextCheckPoint()
	{
		Kit.Open("lesson-01", false, output.WriteLine);
		MotionBlur blur = Object.FindObjectOfType<MotionBlur>();
		Assert.True(Main.RunningTime < 4f);
		Kit.Key(KeyCode.RightArrow);
		// Fast-forward runs at four times speed with the voice pitched to match. Both return to 1
		// at the check point, which lies between 4 and 4.2 s of the main sequence.
		Assert.Equal(4f, Time.timeScale);
		Assert.Equal(4f, Kit.Text.voiceAudioSource.pitch);
		Assert.True(blur.enabled);
		Assert.True(Kit.Until(() => Time.timeScale == 1f, 2));
		Assert.InRange(Main.RunningTime, 4f, 4.2f);
		Assert.Equal(1f, Kit.Text.voiceAudioSource.pitch);
		Assert.False(blur.enabled);
		Assert.True(Kit.Until(() => !Kit.Find<UIButtonScale>("tl_point(Clone)").enabled, 0.1f));
		Kit.Key(KeyCode.F1);
		Assert.True(Kit.Until(() => Kit.Lines("photo ").Count == 1, 1));
		Kit.Key(KeyCode.M);
		Assert.True(Kit.Text.GetEndStage());
	}
}
