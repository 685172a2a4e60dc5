/*
 * Runs an augmented-reality lesson as a list of step methods registered in order in initialization
 * and moved forward by the base Experiment's NextStep helpers. Once enough cards are in view, an
 * optional professor intro plays. Then the stand and both syringes appear and each syringe must be
 * linked to the stand. After that the stand is linked to the burner, a heating sequence plays, and
 * a diagram with three labelled trackers takes the burner's place. The flags Syringe1, Syringe2
 * and stopSeq, together with the inherited blockConnection array, carry the syringe progress
 * across runs of step02c.
 */
using System.Collections.Generic;
using UnityEngine;

public class Exp24 : Experiment
{
	public USSequencer sequence1StandSyringe1;

	public USSequencer sequence2StandSyringe2;

	public USSequencer sequence3StandBurner;

	public USSequencer sequence4Heated;

	public USSequencer sequence5ViewDiagram;

	public Marker markerStand;

	public Marker markerBurner;

	public Marker markerSyringe1;

	public Marker markerSyringe2;

	public Marker markerDiagram;

	public TrackerVert tracker_v1;

	public TrackerVert tracker_v2;

	public TrackerVert tracker_v3;

	private bool Syringe1;

	private bool Syringe2;

	/// <summary>
	/// Set when a syringe sequence starts and cleared only by stopSeqFalse; while true, step02c
	/// does nothing beyond its IsFirst setup.
	/// </summary>
	private bool stopSeq;

	private string customAnimation = "CustomAnimation";

	/// <summary>
	/// Pairs checked by areConnected in step02c: index 0 is syringe 1 with the stand and index 1 is
	/// syringe 2 with the stand, the same order used by blockConnection and the result array.
	/// </summary>
	private List<Marker[]> syringeStandConnections = new List<Marker[]>();

	/// <summary>
	/// The professor intro steps are added only when GameStatic.playIntroProfessor is true. When it
	/// is false the lesson begins straight at step02.
	/// </summary>
	protected override void initialization()
	{
		base.initialization();
		addStep(waitForMarkers);
		if (GameStatic.playIntroProfessor)
		{
			addStep(step01);
			addStep(stop);
			addStep(step01a);
			addStep(step01b);
		}
		addStep(step02);
		addStep(step02a);
		addStep(step02b);
		addStep(step02c);
		addStep(step03);
		addStep(step03a);
		addStep(step03b);
		addStep(step03c);
		addStep(step04);
		addStep(step04_1);
		addStep(step05);
		addStep(step05a);
		addStep(step05b);
		addStep(step05c);
		addStep(step06);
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
		// Proceeds only once the count of markers in view reaches the number of cards textManager
		// expects. markerStand and markerDiagram are not registered here; they later take over the
		// professor's and the burner's ids through changeObjectOnMarker.
		if (bg.getMarkerNumberInView() >= textManager.howMuchCards())
		{
			textManager.hideSymbol(SymbolType.SymbolIntro);
			markerProfessor.hideObjects();
			bg.registerMarkerOnFreeId(markerProfessor);
			markerBurner.hideObjects();
			bg.registerMarkerOnFreeId(markerBurner);
			markerSyringe1.hideObjects();
			bg.registerMarkerOnFreeId(markerSyringe1);
			markerSyringe2.hideObjects();
			bg.registerMarkerOnFreeId(markerSyringe2);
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
			// Animator value 2 here and 3 in step01b select professor animations; NextStep follows
			// at once, so the first voice comes in step01a, after the stop step.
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
			textManager.playVoice("experiment-24_step-01");
			StartCoroutine(NextStepOnEndAudio());
		}
	}

	private void step01b()
	{
		if ((bool)animatorProf && IsFirst())
		{
			animatorProf.SetInteger(customAnimation, 3);
		}
		// The exit sequence is started and the next step waits for it to end.
		sequenceExitProfesor.Play();
		StartCoroutine(NextStepOnEndSequence(sequenceExitProfesor));
	}

	private void step02()
	{
		if (IsFirst())
		{
			if (GlDeb.step)
			{
				Debug.Log("Play SEQUENCE: step02");
			}
			textManager.playVoice("experiment-24_step-02");
		}
		markerProfessor.hideObjects();
		StartCoroutine(NextStepOnCheckPoint());
	}

	private void step02a()
	{
		if (GlDeb.step)
		{
			Debug.Log("Play SEQUENCE: step02a");
		}
		// The stand takes over the professor card's marker id, which is why the professor is
		// hidden in step02 before it is reset here.
		bg.changeObjectOnMarker(markerProfessor, markerStand);
		markerProfessor.reset();
		markerStand.showObjects();
		markerStand.showTracker("markerStand");
		StartCoroutine(NextStepOnCheckPoint());
	}

	private void step02b()
	{
		if (GlDeb.step)
		{
			Debug.Log("Play SEQUENCE: step02b");
		}
		markerSyringe1.showObjects();
		markerSyringe1.showTracker("markerSyringe1");
		markerSyringe2.showObjects();
		markerSyringe2.showTracker("markerSyringe2");
		StartCoroutine(NextStepOnCheckPoint());
	}

	private void step02c()
	{
		if (IsFirst())
		{
			// Built inside the IsFirst branch so the two pairs are added only once;
			// blockConnection gets one slot per pair, here 2.
			syringeStandConnections.Add(new Marker[2] { markerSyringe1, markerStand });
			syringeStandConnections.Add(new Marker[2] { markerSyringe2, markerStand });
			blockConnection = new bool[syringeStandConnections.Count];
			if (GlDeb.step)
			{
				Debug.Log("Play SEQUENCE: step02c");
			}
			markerBurner.showObjects();
			markerBurner.showTracker("markerBurner");
		}
		// Waits while the voice is still playing or while a syringe sequence has stopSeq set.
		if (textManager.voiceAudioSource.isPlaying || stopSeq)
		{
			return;
		}
		bool[] array = areConnected(syringeStandConnections, true, blockConnection);
		// Only the second syringe to connect advances the step. For example, if syringe 2 connects
		// first, Syringe2 is set and sequence2 plays without advancing; once stopSeq is cleared
		// and syringe 1 connects, sequence1 plays and, because Syringe2 is already true, the step
		// ends with that sequence.
		if (!Syringe1 && array[0])
		{
			blockConnection[0] = true;
			stopSeq = true;
			Syringe1 = true;
			sequence1StandSyringe1.Play();
			if (Syringe2)
			{
				StartCoroutine(NextStepOnEndSequence(sequence1StandSyringe1));
			}
		}
		else if (!Syringe2 && array[1])
		{
			blockConnection[1] = true;
			stopSeq = true;
			Syringe2 = true;
			sequence2StandSyringe2.Play();
			if (Syringe1)
			{
				StartCoroutine(NextStepOnEndSequence(sequence2StandSyringe2));
			}
		}
	}

	/// <summary>
	/// The only place that clears stopSeq. It lets step02c accept the second syringe, so step02c
	/// stays stalled until this is called.
	/// </summary>
	public void stopSeqFalse()
	{
		stopSeq = false;
	}

	private void step03()
	{
		if (IsFirst())
		{
			textManager.playVoice("experiment-24_step-03");
			if (GlDeb.step)
			{
				Debug.Log("Play SEQUENCE: step03");
			}
		}
		// Both syringes are hidden, reset and give up their marker ids before the burner part of
		// the lesson.
		markerSyringe1.hideObjects();
		markerSyringe1.reset();
		bg.unregisterMarker(markerSyringe1);
		markerSyringe2.hideObjects();
		bg.unregisterMarker(markerSyringe2);
		markerSyringe2.reset();
		StartCoroutine(NextStepOnCheckPoint());
	}

	private void step03a()
	{
		textManager.playSfx(SFXType.Marker2D);
		tracker_v3.showTracker(0, textManager.texts["target_4"].text);
		StartCoroutine(NextStepOnCheckPoint());
	}

	private void step03b()
	{
		textManager.playSfx(SFXType.Marker2D);
		tracker_v2.showTracker(0, textManager.texts["target_3a"].text);
		StartCoroutine(NextStepOnCheckPoint());
	}

	private void step03c()
	{
		// Checked until the stand and burner cards touch; the stand-burner sequence then plays and
		// the step advances when it ends.
		if (isConnected(markerStand, markerBurner))
		{
			sequence3StandBurner.Play();
			StartCoroutine(NextStepOnEndSequence(sequence3StandBurner));
		}
	}

	private void step04()
	{
		if (IsFirst())
		{
			if (GlDeb.step)
			{
				Debug.Log("Play SEQUENCE: step04");
			}
			textManager.playVoice("experiment-24_step-04");
		}
		markerBurner.hideObjects();
		markerBurner.reset();
		sequence4Heated.Play();
		StartCoroutine(NextStepOnEndSequence(sequence4Heated));
	}

	private void step04_1()
	{
		if (IsFirst() && GlDeb.step)
		{
			Debug.Log("Play SEQUENCE: step04");
		}
		StartCoroutine(NextStepOnEndAudio());
	}

	private void step05()
	{
		if (IsFirst())
		{
			if (GlDeb.step)
			{
				Debug.Log("Play SEQUENCE: step05");
			}
			textManager.playVoice("experiment-24_step-05");
			// The diagram takes over the burner's marker id, the same swap that step02a does for
			// the stand.
			bg.changeObjectOnMarker(markerBurner, markerDiagram);
			markerBurner.reset();
			markerDiagram.showObjects();
			markerDiagram.showTracker("markerDiagram");
			sequence5ViewDiagram.Play();
		}
		// step05 to step05b each advance after 2 s, while step05c waits on the audio instead.
		StartCoroutine(NextStepSec(2f));
	}

	private void step05a()
	{
		if (IsFirst())
		{
			if (GlDeb.step)
			{
				Debug.Log("Play SEQUENCE: step05a");
			}
			textManager.playSfx(SFXType.Marker2D);
			// tracker_v1 slots 0, 1 and 2 receive the nitrogen, oxygen and other labels, one slot
			// per step.
			tracker_v1.showTracker(0, textManager.texts["nitrogen"].text);
			StartCoroutine(NextStepSec(2f));
		}
	}

	private void step05b()
	{
		if (IsFirst())
		{
			if (GlDeb.step)
			{
				Debug.Log("Play SEQUENCE: step0b5");
			}
			textManager.playSfx(SFXType.Marker2D);
			tracker_v1.showTracker(1, textManager.texts["oxygen"].text);
			StartCoroutine(NextStepSec(2f));
		}
	}

	private void step05c()
	{
		if (IsFirst())
		{
			if (GlDeb.step)
			{
				Debug.Log("Play SEQUENCE: step05c");
			}
			textManager.playSfx(SFXType.Marker2D);
			tracker_v1.showTracker(2, textManager.texts["other"].text);
			StartCoroutine(NextStepOnEndAudio());
		}
	}

	private void step06()
	{
		if (IsFirst())
		{
			if (GlDeb.step)
			{
				Debug.Log("Play SEQUENCE: step06");
			}
			textManager.playVoice("experiment-24_step-06");
		}
		StartCoroutine(NextStepOnEndAudio());
	}

	/// <summary>
	/// Starts both counters together; each coroutine rewrites its tracker's first label on every
	/// frame.
	/// </summary>
	private void changeSyringeValue()
	{
		StartCoroutine(changingValue1());
		StartCoroutine(changingValue2());
	}

	private System.Collections.IEnumerator changingValue1()
	{
		float t = 0f;
		while (t < 1f)
		{
			// The value counts down from 10: floor(t / 4 * 10) is 0 until t = 0.4, 1 until t =
			// 0.8, then 2. The text therefore reads 10, 9, then 8 before the loop ends at t = 1
			// and the last line fixes it at 8.
			tracker_v3.trackers[0].setText(10 - Mathf.FloorToInt(t / 4f * 10f) + " " + textManager.texts["target_3b"].text);
			t += Time.deltaTime;
			yield return null;
		}
		tracker_v3.trackers[0].setText("8 " + textManager.texts["target_3b"].text);
	}

	private System.Collections.IEnumerator changingValue2()
	{
		float t = 0f;
		while (t < 4f)
		{
			// Over 4 s the value falls by one every 0.4 s. For example, t = 2 gives floor(5) = 5
			// and shows 45; the last loop frame shows 41, and the final line sets 40.
			tracker_v2.trackers[0].setText(50 - Mathf.FloorToInt(t / 4f * 10f) + " " + textManager.texts["target_3b"].text);
			t += Time.deltaTime;
			yield return null;
		}
		tracker_v2.trackers[0].setText("40 " + textManager.texts["target_3b"].text);
	}
}
