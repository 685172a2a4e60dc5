/*
 * Runs a petri dish experiment as an ordered list of step delegates: once the cards are in view,
 * the player joins the dish first with sulphur, then with iron chips, then with the magnet, and
 * each join plays its sequencer clip before the next step. Between joins, tracker_v1 and
 * tracker_v2 show texts from textManager. The material of changeMaterial is swapped to
 * newMaterial1 before the pan clip and to newMaterial2 before the magnet join. The magnet has no
 * card of its own; it takes over the professor's card in step02.
 */
using System;
using UnityEngine;

public class Exp32 : Experiment
{
	public USSequencer SequenceBroadcastWithIron;

	public USSequencer SequenceBroadcastWithSulfur;

	public USSequencer SequenceConcussionPan;

	public USSequencer SequenceAttachTheMagnet;

	public Marker markerPetriDish;

	public Marker markerPowderedSulphur;

	public Marker markerIronChips;

	public Marker markerMagnet;

	public GameObject changeMaterial;

	public Material newMaterial1;

	public Material newMaterial2;

	public TrackerVert tracker_v1;

	public TrackerVert tracker_v2;

	/// <summary>
	/// Animator integer parameter name; step01 sets it to 2 and step01b sets it to 3.
	/// </summary>
	private string customAnimation = "CustomAnimation";

	public Exp32()
	{
	}

	#region Initialization
	/// <summary>
	/// The intro steps are queued only when playIntroProfessor is on.
	/// </summary>
	protected override void initialization()
	{
		base.initialization();
		addStep(new Action(waitForMarkers));
		if (GameStatic.playIntroProfessor)
		{
			addStep(new Action(step01));
			addStep(new Action(stop));
			addStep(new Action(step01a));
			addStep(new Action(step01b));
		}
		addStep(new Action(step02));
		addStep(new Action(step02a));
		addStep(new Action(step03));
		addStep(new Action(step03a));
		addStep(new Action(step03b));
		addStep(new Action(step04));
		addStep(new Action(step04a));
		addStep(new Action(step05));
		block = false;
	}
	#endregion

	#region Steps
	private void waitForMarkers()
	{
		if (IsFirst())
		{
			textManager.setWhiteMessageOnTag("showCards");
			textManager.setTitleMessage();
			textManager.showSymbol(SymbolType.SymbolIntro);
		}
		if (bg.getMarkerNumberInView() >= textManager.howMuchCards())
		{
			textManager.hideSymbol(SymbolType.SymbolIntro);
			markerProfessor.hideObjects();
			bg.registerMarkerOnFreeId(markerProfessor);
			markerPetriDish.hideObjects();
			bg.registerMarkerOnFreeId(markerPetriDish);
			markerPowderedSulphur.hideObjects();
			bg.registerMarkerOnFreeId(markerPowderedSulphur);
			markerIronChips.hideObjects();
			bg.registerMarkerOnFreeId(markerIronChips);
			// The magnet is hidden here but not registered; it takes the professor's card in
			// step02.
			NextStep();
		}
	}

	private void step01()
	{
		markerProfessor.showObjects();
		if (animatorProf && IsFirst())
		{
			if (GlDeb.step) { Debug.Log("Play SEQUENCE: step01"); }
			animatorProf.SetInteger(customAnimation, 2);
			NextStep();
		}
	}

	/// <summary>
	/// Only logs and never calls NextStep itself, so the intro waits here until something else
	/// advances the experiment.
	/// </summary>
	private void stop()
	{
		if (IsFirst() && GlDeb.step) { Debug.Log("Stop"); }
	}

	private void next()
	{
		NextStep();
	}

	private void step01a()
	{
		if (IsFirst())
		{
			if (GlDeb.step) { Debug.Log("Play SEQUENCE: step01a"); }
			textManager.playVoice("experiment-32_step-01");
			StartCoroutine(NextStepOnEndAudio());
		}

	}

	private void step01b()
	{
		if (animatorProf && IsFirst())
		{
			animatorProf.SetInteger(customAnimation, 3);
		}
		sequenceExitProfesor.Play();
		StartCoroutine(NextStepOnEndSequence(sequenceExitProfesor));
	}

	private void step02()
	{
		if (IsFirst())
		{
			if (GlDeb.step) { Debug.Log("Play SEQUENCE: step02"); }

			textManager.playVoice("experiment-32_step-02");
			markerPetriDish.showObjects();
			markerPetriDish.showTracker("markerPetriDish");
			markerPowderedSulphur.showObjects();
			markerPowderedSulphur.showTracker("markerPowderedSulphur");
			markerIronChips.showObjects();
			markerIronChips.showTracker("markerIronChips");
			markerProfessor.hideObjects();
			markerProfessor.reset();
			// The professor marker is reset before its card is handed to the magnet.
			bg.changeObjectOnMarker(markerProfessor, markerMagnet);
			markerMagnet.showObjects();
			markerMagnet.showTracker("markerMagnet");
		}
		// Checked on each call; once dish and sulphur are joined, the sulphur clip starts and the
		// step ends when it finishes.
		if (isConnected(markerPetriDish, markerPowderedSulphur))
		{
			SequenceBroadcastWithSulfur.Play();
			StartCoroutine(NextStepOnEndSequence(SequenceBroadcastWithSulfur));
		}
	}

	private void step02a()
	{
		textManager.playSfx(SFXType.Marker2D);
		// tracker_v1 is reused: step03a replaces this text and step04a sets it back.
		tracker_v1.showTracker(0, textManager.texts["target_text_1"].text);
		NextStep();
	}

	private void step03()
	{
		if (IsFirst())
		{
			if (GlDeb.step) { Debug.Log("Play SEQUENCE: step03"); }
			textManager.playVoice("experiment-32_step-03");
		}
		if (isConnected(markerPetriDish, markerIronChips))
		{
			SequenceBroadcastWithIron.Play();
			StartCoroutine(NextStepOnEndSequence(SequenceBroadcastWithIron));
		}
	}

	private void step03a()
	{
		textManager.playSfx(SFXType.Marker2D);
		tracker_v1.showTracker(0, textManager.texts["target_text_2"].text);
		NextStep();
	}

	private void step03b()
	{
		if (IsFirst())
		{
			// renderer is Unity's legacy shortcut to the Renderer component; newMaterial1 is in
			// place while the pan clip plays.
			changeMaterial.renderer.material = newMaterial1;
			SequenceConcussionPan.Play();
			StartCoroutine(NextStepOnEndSequence(SequenceConcussionPan));
		}
	}

	private void step04()
	{
		if (IsFirst())
		{
			textManager.playVoice("experiment-32_step-04");
			// newMaterial2 is set before the magnet join is awaited.
			changeMaterial.renderer.material = newMaterial2;
		}
		if (isConnected(markerPetriDish, markerMagnet))
		{
			SequenceAttachTheMagnet.Play();
			StartCoroutine(NextStepOnEndSequence(SequenceAttachTheMagnet));
		}
	}

	private void step04a()
	{
		textManager.playSfx(SFXType.Marker2D);
		tracker_v2.showTracker(0, textManager.texts["target_text_3"].text);
		tracker_v1.showTracker(0, textManager.texts["target_text_1"].text);
		NextStep();
	}

	private void step05()
	{
		if (IsFirst())
		{
			textManager.playVoice("experiment-32_step-05");
		}
		// The experiment's last step ends once the step-05 voice finishes.
		StartCoroutine(NextStepOnEndAudio());
	}
	#endregion
}
