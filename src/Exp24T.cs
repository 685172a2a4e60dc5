/*
 * Runs a quiz in which a match card is touched to four element cards, each touch playing a burning
 * sequence. The student then answers the voice's questions by linking the professor card to the
 * right element. Step methods are registered in order and advanced through the base Experiment
 * helpers, and step02a randomly rotates which label goes on which card. The flags coal, iron,
 * phosphorus and sulfur mark a running burn: the volcano*start methods set them, the endFire_*
 * methods clear them, and the question steps read them to decide whether a professor link answers
 * or a match link burns again. All burns share index and la to choose which objects to show.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Exp24T : Experiment
{
	public USSequencer sequence1MatchCoal;

	public USSequencer sequence2MatchIron;

	public USSequencer sequence3MatchPhosphorus;

	public USSequencer sequence4MatchSulfur;

	public USSequencer sequenceCorrectAnswer;

	public Marker markerMatch;

	public Marker markerCoal;

	public Marker markerIron;

	public Marker markerPhosphorus;

	public Marker markerSulfur;

	public TrackerVert tracker_v1;

	public TrackerVert tracker_v2;

	public TrackerVert tracker_v3;

	public TrackerVert tracker_v4;

	/// <summary>
	/// Objects are shown two at a time by the burn methods; index points at the first object of the
	/// current pair.
	/// </summary>
	public GameObject[] la;

	/// <summary>
	/// Set by the first endFire_* call that plays the extra voice. Nothing here resets it, so that
	/// voice plays at most once.
	/// </summary>
	private bool oneProf;

	private string vA;

	private string vB;

	private string vC;

	private string vD;

	private bool coal;

	private bool iron;

	private bool phosphorus;

	private bool sulfur;

	/// <summary>
	/// Starts at 0 and moves by 2 with each burn, so it stays even whenever la has an even length.
	/// </summary>
	private int index;

	private string customAnimation = "CustomAnimation";

	/// <summary>
	/// Used only in step02a to pick one of four label rotations.
	/// </summary>
	private System.Random random = new System.Random();

	/// <summary>
	/// Filled in step04a with match pairs in the order coal, iron, phosphorus, sulfur; that order
	/// indexes both blockConnection and the areConnected result.
	/// </summary>
	private List<Marker[]> matchConnections = new List<Marker[]>();

	protected override void initialization()
	{
		base.initialization();
		addStep(waitForMarkers);
		addStep(step01);
		addStep(stop);
		addStep(step01a);
		addStep(step02);
		addStep(step02a);
		addStep(step02b);
		addStep(step02c);
		addStep(step02d);
		addStep(step02e);
		addStep(step04);
		addStep(step04a);
		addStep(step05);
		addStep(step06);
		addStep(step07);
		addStep(step08);
		addStep(step09);
		addStep(step10);
		addStep(step11);
		addStep(step12);
		addStep(step12a);
		addStep(step13);
		block = false;
	}

	private void waitForMarkers()
	{
		if (IsFirst())
		{
			textManager.setWhiteMessageOnTag("showCards");
			textManager.setTitleMessage();
			textManager.showSymbol(SymbolType.SymbolIntro);
		}
		// Advances once the markers in view reach the expected card count, after every card is
		// hidden and given a free id.
		if (bg.getMarkerNumberInView() >= textManager.howMuchCards())
		{
			textManager.hideSymbol(SymbolType.SymbolIntro);
			markerProfessor.hideObjects();
			bg.registerMarkerOnFreeId(markerProfessor);
			markerMatch.hideObjects();
			bg.registerMarkerOnFreeId(markerMatch);
			markerCoal.hideObjects();
			bg.registerMarkerOnFreeId(markerCoal);
			markerIron.hideObjects();
			bg.registerMarkerOnFreeId(markerIron);
			markerPhosphorus.hideObjects();
			bg.registerMarkerOnFreeId(markerPhosphorus);
			markerSulfur.hideObjects();
			bg.registerMarkerOnFreeId(markerSulfur);
			NextStep();
		}
	}

	private void step01()
	{
		markerProfessor.showObjects();
		if ((bool)animatorProf && IsFirst())
		{
			if (GlDeb.step)
			{
				Debug.Log("Play SEQUENCE: step01");
			}
			animatorProf.SetInteger(customAnimation, 2);
			NextStep();
		}
	}

	/// <summary>
	/// stop never calls NextStep, so leaving it depends on next() or on NextStep being called from
	/// elsewhere.
	/// </summary>
	private void stop()
	{
		if (IsFirst() && GlDeb.step)
		{
			Debug.Log("Stop");
		}
	}

	private void next()
	{
		NextStep();
	}

	private void step01a()
	{
		if (IsFirst())
		{
			if (GlDeb.step)
			{
				Debug.Log("Play SEQUENCE: step01a");
			}
			textManager.playVoice("experiment-24T_step-01");
			StartCoroutine(NextStepOnEndAudio());
		}
	}

	private void step02()
	{
		if (IsFirst())
		{
			if (GlDeb.step)
			{
				Debug.Log("Play SEQUENCE: step02");
			}
			textManager.playVoice("experiment-24T_step-02");
		}
		StartCoroutine(NextStepSec(0.5f));
	}

	private void step02a()
	{
		if (IsFirst())
		{
			// Next(0, 4) yields 0 to 3 and picks one of four cyclic rotations of the labels. For
			// example, num = 2 puts the phosphorus label on the coal card and the coal label on
			// the phosphorus card.
			int num = random.Next(0, 4);
			if (num == 0)
			{
				vA = "markerCoal";
				vB = "markerIron";
				vC = "markerPhosphorus";
				vD = "markerSulfur";
			}
			else if (num == 1)
			{
				vA = "markerIron";
				vB = "markerPhosphorus";
				vC = "markerSulfur";
				vD = "markerCoal";
			}
			else if (num == 2)
			{
				vA = "markerPhosphorus";
				vB = "markerSulfur";
				vC = "markerCoal";
				vD = "markerIron";
			}
			else if (num == 3)
			{
				vA = "markerSulfur";
				vB = "markerCoal";
				vC = "markerIron";
				vD = "markerPhosphorus";
			}
			if (GlDeb.step)
			{
				Debug.Log("Play SEQUENCE: step02b");
			}
		}
		// vA to vD are assigned only in the IsFirst branch above, and step02b to step02d read
		// them, so this step has to run before those.
		markerCoal.showObjects();
		markerCoal.showTracker(vA);
		StartCoroutine(NextStepSec(0.5f));
	}

	private void step02b()
	{
		if (GlDeb.step)
		{
			Debug.Log("Play SEQUENCE: step02b");
		}
		markerIron.showObjects();
		markerIron.showTracker(vB);
		StartCoroutine(NextStepSec(0.5f));
	}

	private void step02c()
	{
		if (GlDeb.step)
		{
			Debug.Log("Play SEQUENCE: step02c");
		}
		markerPhosphorus.showObjects();
		markerPhosphorus.showTracker(vC);
		StartCoroutine(NextStepSec(0.5f));
	}

	private void step02d()
	{
		if (GlDeb.step)
		{
			Debug.Log("Play SEQUENCE: step02d");
		}
		markerSulfur.showObjects();
		markerSulfur.showTracker(vD);
		StartCoroutine(NextStepSec(0.5f));
	}

	private void step02e()
	{
		if (GlDeb.step)
		{
			Debug.Log("Play SEQUENCE: step02e");
		}
		// The match card appears last, and this step waits on the audio rather than a timer.
		markerMatch.showObjects();
		markerMatch.showTracker("markerMatch");
		StartCoroutine(NextStepOnEndAudio());
	}

	private void step04()
	{
		if (IsFirst())
		{
			if (GlDeb.step)
			{
				Debug.Log("Play SEQUENCE: step04");
			}
			textManager.playVoice("experiment-24T_step-04");
		}
		StartCoroutine(NextStepOnEndAudio());
	}

	/// <summary>
	/// Any card touched by the match burns once while no voice is playing. After all four cards have
	/// burned (their flags may have reset since), the quiz moves on after 3 s.
	/// </summary>
	private void step04a()
	{
		if (IsFirst())
		{
			matchConnections.Add(new Marker[2] { markerMatch, markerCoal });
			matchConnections.Add(new Marker[2] { markerMatch, markerIron });
			matchConnections.Add(new Marker[2] { markerMatch, markerPhosphorus });
			matchConnections.Add(new Marker[2] { markerMatch, markerSulfur });
			blockConnection = new bool[matchConnections.Count];
			if (GlDeb.step)
			{
				Debug.Log("Play SEQUENCE: step04a");
			}
		}
		// The branches are exclusive, so at most one burn starts per run and coal is checked
		// first. The advance branch is reached only when no new burn started and all four
		// blockConnection slots are marked.
		bool[] array = areConnected(matchConnections, true, blockConnection);
		if (array[0] && !coal && !textManager.voiceAudioSource.isPlaying)
		{
			blockConnection[0] = true;
			volcanoAstart();
		}
		else if (array[1] && !iron && !textManager.voiceAudioSource.isPlaying)
		{
			blockConnection[1] = true;
			volcanoBstart();
		}
		else if (array[2] && !phosphorus && !textManager.voiceAudioSource.isPlaying)
		{
			blockConnection[2] = true;
			volcanoCstart();
		}
		else if (array[3] && !sulfur && !textManager.voiceAudioSource.isPlaying)
		{
			blockConnection[3] = true;
			volcanoDstart();
		}
		else if (blockConnection[0] && blockConnection[1] && blockConnection[2] && blockConnection[3])
		{
			StartCoroutine(NextStepSec(3f));
		}
	}

	private void step05()
	{
		if (IsFirst())
		{
			if (GlDeb.step)
			{
				Debug.Log("Play SEQUENCE: step05");
			}
			textManager.playVoice("experiment-24T_step-05");
		}
		// Advances when the audio ends; in the meantime checkAndBurn lets the match burn any card
		// whose flag is not set.
		StartCoroutine(NextStepOnEndAudio());
		checkAndBurn();
	}

	private void step06()
	{
		if (IsFirst())
		{
			if (GlDeb.step)
			{
				Debug.Log("Play SEQUENCE: step06");
			}
			textManager.playVoice("experiment-24T_step-06");
		}
		// The burn flag decides what a link means. While phosphorus is burning, linking the
		// professor card to it answers the question and the quiz advances after 0.5 s. While it is
		// not burning, touching the match to it starts its burn and returns. The other cards can
		// still be burned, with canWrong: false.
		if (phosphorus)
		{
			if (isConnected(markerProfessor, markerPhosphorus))
			{
				StartCoroutine(NextStepSec(0.5f));
				return;
			}
		}
		else if (isConnected(markerMatch, markerPhosphorus))
		{
			volcanoCstart();
			return;
		}
		if (!coal && isConnected(markerMatch, markerCoal, canWrong: false))
		{
			volcanoAstart();
		}
		else if (!iron && isConnected(markerMatch, markerIron, canWrong: false))
		{
			volcanoBstart();
		}
		else if (!sulfur && isConnected(markerMatch, markerSulfur, canWrong: false))
		{
			volcanoDstart();
		}
	}

	private void step07()
	{
		if (IsFirst())
		{
			if (GlDeb.step)
			{
				Debug.Log("Play SEQUENCE: step07");
			}
			textManager.playVoice("experiment-24T_step-07");
			textManager.playSfx(SFXType.Marker2D);
			tracker_v3.showTracker(0, textManager.texts["trackerPhosphorus"].text);
			// Rewinds the shared correct-answer sequence so it plays from the start each time
			// step07, step09 and step11 use it.
			sequenceCorrectAnswer.SetPlaybackTime(0f);
			sequenceCorrectAnswer.Play();
		}
		// In teacher mode the step moves on after 4 s instead of waiting for the voice.
		if (GameStatic.teacherMode)
		{
			StartCoroutine(NextStepSec(4f));
		}
		else
		{
			StartCoroutine(NextStepOnEndAudio());
		}
		checkAndBurn();
	}

	private void step08()
	{
		if (IsFirst())
		{
			if (GlDeb.step)
			{
				Debug.Log("Play SEQUENCE: step08");
			}
			textManager.playVoice("experiment-24T_step-08");
		}
		// Same scheme as step06, with sulfur as the target answer.
		if (sulfur)
		{
			if (isConnected(markerProfessor, markerSulfur))
			{
				StartCoroutine(NextStepSec(0.5f));
				return;
			}
		}
		else if (isConnected(markerMatch, markerSulfur))
		{
			volcanoDstart();
			return;
		}
		if (!coal && isConnected(markerMatch, markerCoal, canWrong: false))
		{
			volcanoAstart();
		}
		else if (!iron && isConnected(markerMatch, markerIron, canWrong: false))
		{
			volcanoBstart();
		}
		else if (!phosphorus && isConnected(markerMatch, markerPhosphorus, canWrong: false))
		{
			volcanoCstart();
		}
	}

	private void step09()
	{
		if (IsFirst())
		{
			if (GlDeb.step)
			{
				Debug.Log("Play SEQUENCE: step09");
			}
			textManager.playVoice("experiment-24T_step-09");
			textManager.playSfx(SFXType.Marker2D);
			tracker_v4.showTracker(0, textManager.texts["trackerSulfur"].text);
			sequenceCorrectAnswer.SetPlaybackTime(0f);
			sequenceCorrectAnswer.Play();
		}
		if (GameStatic.teacherMode)
		{
			StartCoroutine(NextStepSec(4f));
		}
		else
		{
			StartCoroutine(NextStepOnEndAudio());
		}
		checkAndBurn();
	}

	private void step10()
	{
		if (IsFirst())
		{
			if (GlDeb.step)
			{
				Debug.Log("Play SEQUENCE: step10");
			}
			textManager.playVoice("experiment-24T_step-10");
		}
		// Same scheme with iron as the target. Here the coal check returns on its own, but the
		// phosphorus and sulfur checks are separate ifs, so both can start in one run and move
		// index by 4.
		if (iron)
		{
			if (isConnected(markerProfessor, markerIron))
			{
				StartCoroutine(NextStepSec(0.5f));
				return;
			}
		}
		else if (isConnected(markerMatch, markerIron))
		{
			volcanoBstart();
			return;
		}
		if (!coal && isConnected(markerMatch, markerCoal, canWrong: false))
		{
			volcanoAstart();
			return;
		}
		if (!phosphorus && isConnected(markerMatch, markerPhosphorus, canWrong: false))
		{
			volcanoCstart();
		}
		if (!sulfur && isConnected(markerMatch, markerSulfur, canWrong: false))
		{
			volcanoDstart();
		}
	}

	private void step11()
	{
		if (IsFirst())
		{
			if (GlDeb.step)
			{
				Debug.Log("Play SEQUENCE: step11");
			}
			textManager.playVoice("experiment-24T_step-11");
			textManager.playSfx(SFXType.Marker2D);
			tracker_v2.showTracker(0, textManager.texts["trackerIron"].text);
			sequenceCorrectAnswer.SetPlaybackTime(0f);
			sequenceCorrectAnswer.Play();
		}
		if (GameStatic.teacherMode)
		{
			StartCoroutine(NextStepSec(4f));
		}
		else
		{
			StartCoroutine(NextStepOnEndAudio());
		}
	}

	private void step12()
	{
		if (IsFirst())
		{
			if (GlDeb.step)
			{
				Debug.Log("Play SEQUENCE: step12");
			}
			textManager.playVoice("experiment-24T_step-12");
		}
		StartCoroutine(NextStepOnEndAudio());
	}

	private void step12a()
	{
		if (IsFirst())
		{
			if (GlDeb.step)
			{
				Debug.Log("Play SEQUENCE: step12a");
			}
			textManager.playSfx(SFXType.Marker2D);
			tracker_v1.showTracker(0, textManager.texts["trackerCoal"].text);
		}
		StartCoroutine(NextStepOnEndAudio());
	}

	private void step13()
	{
		if (IsFirst())
		{
			if (GlDeb.step)
			{
				Debug.Log("Play SEQUENCE: step13");
			}
			textManager.playVoice("experiment-24T_step-13");
		}
		StartCoroutine(NextStepOnEndAudio());
	}

	private void checkAndBurn()
	{
		// Starts at most one burn: the first card in coal, iron, phosphorus, sulfur order that is
		// linked to the match and whose flag is not set.
		if (!coal && isConnected(markerMatch, markerCoal, canWrong: false))
		{
			volcanoAstart();
		}
		else if (!iron && isConnected(markerMatch, markerIron, canWrong: false))
		{
			volcanoBstart();
		}
		else if (!phosphorus && isConnected(markerMatch, markerPhosphorus, canWrong: false))
		{
			volcanoCstart();
		}
		else if (!sulfur && isConnected(markerMatch, markerSulfur, canWrong: false))
		{
			volcanoDstart();
		}
	}

	/// <summary>
	/// Shows the next pair of objects in la. index advances by 2 with every burn and wraps at the
	/// end of la, so re-burns reuse the pairs.
	/// </summary>
	private void volcanoAstart()
	{
		// All of la is switched off first so that only one pair is visible. For example, with six
		// objects the burns show pairs 0-1, 2-3, 4-5 and then 0-1 again. la needs at least two
		// objects, and an even length keeps index + 1 in range.
		GameObject[] array = la;
		foreach (GameObject gameObject in array)
		{
			gameObject.SetActive(value: false);
		}
		la[index].SetActive(value: true);
		la[index + 1].SetActive(value: true);
		sequence1MatchCoal.SetPlaybackTime(0f);
		sequence1MatchCoal.Play();
		coal = true;
		index = (index + 2) % la.Length;
		// coal stays true until endFire_1 clears it; waitForEndSequenceAndAudio receives the
		// sequence that was just started.
		StartCoroutine(waitForEndSequenceAndAudio(sequence1MatchCoal));
	}

	private void volcanoBstart()
	{
		// Same pattern as volcanoAstart, for iron and sequence2MatchIron.
		GameObject[] array = la;
		foreach (GameObject gameObject in array)
		{
			gameObject.SetActive(value: false);
		}
		la[index].SetActive(value: true);
		la[index + 1].SetActive(value: true);
		sequence2MatchIron.SetPlaybackTime(0f);
		sequence2MatchIron.Play();
		iron = true;
		index = (index + 2) % la.Length;
		StartCoroutine(waitForEndSequenceAndAudio(sequence2MatchIron));
	}

	private void volcanoCstart()
	{
		// Same pattern as volcanoAstart, for phosphorus and sequence3MatchPhosphorus.
		GameObject[] array = la;
		foreach (GameObject gameObject in array)
		{
			gameObject.SetActive(value: false);
		}
		la[index].SetActive(value: true);
		la[index + 1].SetActive(value: true);
		sequence3MatchPhosphorus.SetPlaybackTime(0f);
		sequence3MatchPhosphorus.Play();
		phosphorus = true;
		index = (index + 2) % la.Length;
		StartCoroutine(waitForEndSequenceAndAudio(sequence3MatchPhosphorus));
	}

	private void volcanoDstart()
	{
		// Same pattern as volcanoAstart, for sulfur and sequence4MatchSulfur.
		GameObject[] array = la;
		foreach (GameObject gameObject in array)
		{
			gameObject.SetActive(value: false);
		}
		la[index].SetActive(value: true);
		la[index + 1].SetActive(value: true);
		sequence4MatchSulfur.SetPlaybackTime(0f);
		sequence4MatchSulfur.Play();
		sulfur = true;
		index = (index + 2) % la.Length;
		StartCoroutine(waitForEndSequenceAndAudio(sequence4MatchSulfur));
	}

	private void endFire_1()
	{
		// The extra voice plays only if coal was still marked as burning, no other voice is
		// playing, and no endFire_* has played it yet. The flag is cleared either way, so the coal
		// card can burn again.
		if (coal && !textManager.voiceAudioSource.isPlaying && !oneProf)
		{
			oneProf = true;
			textManager.playVoice("experiment-24T_step-add");
		}
		coal = false;
	}

	private void endFire_2()
	{
		// Same as endFire_1, for iron.
		if (iron && !textManager.voiceAudioSource.isPlaying && !oneProf)
		{
			oneProf = true;
			textManager.playVoice("experiment-24T_step-add");
		}
		iron = false;
	}

	private void endFire_3()
	{
		// Same as endFire_1, for phosphorus.
		if (phosphorus && !textManager.voiceAudioSource.isPlaying && !oneProf)
		{
			oneProf = true;
			textManager.playVoice("experiment-24T_step-add");
		}
		phosphorus = false;
	}

	private void endFire_4()
	{
		// Same as endFire_1, for sulfur.
		if (sulfur && !textManager.voiceAudioSource.isPlaying && !oneProf)
		{
			oneProf = true;
			textManager.playVoice("experiment-24T_step-add");
		}
		sulfur = false;
	}
}
