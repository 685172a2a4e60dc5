/*
 * Runs a card-based lemon experiment as an ordered list of step delegates: initialization queues
 * them, and each step shows or swaps marker objects, plays voice lines and sequencer clips, and
 * moves on through NextStep or one of the NextStepOn… coroutines. Steps are written to be polled,
 * with one-time setup behind IsFirst() and a connection check that runs on each call. The
 * professor, nails and fan cards are reused later for the lemon, gold and plastic objects. In
 * step07 the lemon can be joined to seven materials, and the per-material flags, blockConnection
 * and stopSeq decide which reaction plays and when the step ends.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Exp31T : Experiment
{
	#region Variables
	/// <summary>
	/// Sequencers for the two guided joins in step03 and step05; sequence2LemonFun is the clip
	/// played when the lemon meets the fan.
	/// </summary>
	public USSequencer sequence1LemonNails;

	public USSequencer sequence2LemonFun;

	/// <summary>
	/// The remaining sequencers are played by the connect… methods in step07, one per material;
	/// their numbering does not follow the lemonConnections order.
	/// </summary>
	public USSequencer sequence3LemonTitanium;

	public USSequencer sequence4LemonGold;

	public USSequencer sequence5LemonGraphite;

	public USSequencer sequence6LemonScissors;

	public USSequencer sequence7LemonPlastic;

	public USSequencer sequence8LemonPorcelain;

	public USSequencer sequence9LemonGlass;

	public Marker markerFan;

	public Marker markerGlass;

	public Marker markerGold;

	public Marker markerGraphite;

	public Marker markerLemon;

	public Marker markerNails;

	public Marker markerPlastic;

	public Marker markerPorcelain;

	public Marker markerScissors;

	public Marker markerTitanium;

	/// <summary>
	/// Vertical trackers used by the tracker… methods: v1 titanium, v2 gold, v3 graphite, v4
	/// scissors, v5 plastic, v6 porcelain, v7 glass.
	/// </summary>
	public TrackerVert tracker_v1;

	public TrackerVert tracker_v2;

	public TrackerVert tracker_v3;

	public TrackerVert tracker_v4;

	public TrackerVert tracker_v5;

	public TrackerVert tracker_v6;

	public TrackerVert tracker_v7;

	/// <summary>
	/// Set once a material's join with the lemon has been handled in step07, so its reaction plays
	/// only once; gold, graphite, scissors and titanium together end the step.
	/// </summary>
	private bool glass;

	private bool gold;

	private bool graphite;

	private bool plastic;

	private bool porcelain;

	private bool scissors;

	private bool titanium;

	/// <summary>
	/// Animator integer parameter name; step01 sets it to 2 and step01b sets it to 3.
	/// </summary>
	private string customAnimation = "CustomAnimation";

	/// <summary>
	/// Filled in step07 with seven lemon pairs; a pair's index is also its index in blockConnection
	/// and in the array areConnected returns.
	/// </summary>
	private List<Marker[]> lemonConnections = new List<Marker[]>();

	/// <summary>
	/// True from the moment a connect… method starts a clip until one of the …Voice methods runs.
	/// </summary>
	public bool isSequence;

	/// <summary>
	/// Set when a step07 reaction starts; while it is true step07 skips the connection check, until
	/// stopSeqFalse clears it.
	/// </summary>
	private bool stopSeq;
	#endregion

	public Exp31T()
	{
	}

	#region Initialization
	/// <summary>
	/// Queues the steps in run order; with playIntroProfessor off the four professor intro steps
	/// are left out, so waitForMarkers leads straight into step02.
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
		addStep(new Action(step02_1));
		addStep(new Action(step02_2));
		addStep(new Action(step02_3));
		addStep(new Action(step03));
		addStep(new Action(step04));
		addStep(new Action(step05));
		addStep(new Action(step06));
		addStep(new Action(step06a));
		addStep(new Action(step06b));
		addStep(new Action(step06c));
		addStep(new Action(step06d));
		addStep(new Action(step06e));
		addStep(new Action(step06f));
		addStep(new Action(step06g));
		addStep(new Action(step07));
		addStep(new Action(step13));
		addStep(new Action(step14));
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
		// Nothing past the intro text happens until at least as many markers are in view as
		// howMuchCards reports.
		if (bg.getMarkerNumberInView() >= textManager.howMuchCards())
		{
			textManager.hideSymbol(SymbolType.SymbolIntro);
			markerProfessor.hideObjects();
			bg.registerMarkerOnFreeId(markerProfessor);
			markerGlass.hideObjects();
			bg.registerMarkerOnFreeId(markerGlass);
			markerGraphite.hideObjects();
			bg.registerMarkerOnFreeId(markerGraphite);
			markerFan.hideObjects();
			bg.registerMarkerOnFreeId(markerFan);
			markerNails.hideObjects();
			bg.registerMarkerOnFreeId(markerNails);
			markerPorcelain.hideObjects();
			bg.registerMarkerOnFreeId(markerPorcelain);
			markerScissors.hideObjects();
			bg.registerMarkerOnFreeId(markerScissors);
			markerTitanium.hideObjects();
			bg.registerMarkerOnFreeId(markerTitanium);
			//Hide lemony marker:
			markerLemon.hideObjects();
			// Gold and plastic, like the lemon, are hidden but not registered on an id: they later
			// take over the nails and fan cards through changeObjectOnMarker, as the lemon takes
			// the professor's.
			markerGold.hideObjects();
			markerPlastic.hideObjects();
			NextStep();
		}
	}

	private void step01()
	{
		markerProfessor.showObjects();
		// Advances only when animatorProf is set; the NextStep here hands control to stop.
		if (animatorProf && IsFirst())
		{
			if (GlDeb.step) { Debug.Log("Play SEQUENCE: step01"); }
			animatorProf.SetInteger(customAnimation, 2);
			NextStep();
		}
	}

	/// <summary>
	/// Only logs and never calls NextStep itself, so step01a runs only once something else advances
	/// the experiment, such as next().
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
			textManager.playVoice("experiment-31T_step-01");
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
			textManager.playVoice("experiment-31T_step-02");
			markerProfessor.hideObjects();
		}
		StartCoroutine(NextStepOnCheckPoint());
	}

	private void step02_1()
	{
		if (IsFirst() && GlDeb.step) { Debug.Log("Play SEQUENCE: step02_1"); }
		// Hands the professor's card to the lemon before showing it; the professor objects were
		// already hidden in step02.
		bg.changeObjectOnMarker(markerProfessor, markerLemon);
		markerProfessor.reset();
		markerLemon.showObjects();
		markerLemon.showTracker("markerLemon");
		StartCoroutine(NextStepOnCheckPoint());
	}

	private void step02_2()
	{
		if (IsFirst() && GlDeb.step) { Debug.Log("Play SEQUENCE: step02_2"); }
		markerNails.showObjects();
		markerNails.showTracker("markerNails");
		StartCoroutine(NextStepOnCheckPoint());
	}

	private void step02_3()
	{
		if (IsFirst() && GlDeb.step) { Debug.Log("Play SEQUENCE: step02_3"); }
		markerFan.showObjects();
		markerFan.showTracker("markerFan");
		StartCoroutine(NextStepOnEndAudio());
	}

	private void step03()
	{
		if (IsFirst())
		{
			if (GlDeb.step) { Debug.Log("Play SEQUENCE: step03"); }
			textManager.playVoice("experiment-31T_step-03");
		}
		// Checked on each call; once the lemon and nails cards are joined, the nails clip plays
		// and the step ends when it finishes.
		if (isConnected(markerLemon, markerNails))
		{
			sequence1LemonNails.Play();
			StartCoroutine(NextStepOnEndSequence(sequence1LemonNails));
		}
	}

	private void step04()
	{
		if (IsFirst())
		{
			if (GlDeb.step) { Debug.Log("Play SEQUENCE: step04"); }
			textManager.playVoice("experiment-31T_step-04");
			// Switches the lemon's tracker to its second label and hides the nails, whose card
			// step06a reuses for gold.
			markerLemon.showTracker("markerLemon_2");
			markerNails.hideObjects();
		}
		StartCoroutine(NextStepOnEndAudio());
	}

	private void step05()
	{
		if (IsFirst())
		{
			if (GlDeb.step) { Debug.Log("Play SEQUENCE: step05"); }
			textManager.playVoice("experiment-31T_step-05");
		}
		if (isConnected(markerLemon, markerFan))
		{
			sequence2LemonFun.Play();
			StartCoroutine(NextStepOnEndSequence(sequence2LemonFun));
		}
	}

	private void step06()
	{
		if (IsFirst())
		{
			if (GlDeb.step) { Debug.Log("Play SEQUENCE: step06"); }
			textManager.playVoice("experiment-31T_step-06");
			markerFan.hideObjects();
			// Resetting the fan here frees its card for step06b to hand to plastic.
			markerFan.reset();
		}
		StartCoroutine(NextStepOnCheckPoint());
	}

	private void step06a()
	{
		if (IsFirst() && GlDeb.step) { Debug.Log("Play SEQUENCE: step06a"); }

		// Gold takes over the nails card, then the nails marker is reset.
		bg.changeObjectOnMarker(markerNails, markerGold);
		markerGold.showObjects();
		markerGold.showTracker("markerGold");
		markerNails.reset();
		StartCoroutine(NextStepOnCheckPoint());
	}

	private void step06b()
	{
		if (IsFirst() && GlDeb.step) { Debug.Log("Play SEQUENCE: step06b"); }

		// Plastic takes over the fan card the same way.
		bg.changeObjectOnMarker(markerFan, markerPlastic);
		markerPlastic.showObjects();
		markerPlastic.showTracker("markerPlastic");
		markerFan.reset();
		StartCoroutine(NextStepOnCheckPoint());
	}

	private void step06c()
	{
		if (IsFirst() && GlDeb.step) { Debug.Log("Play SEQUENCE: step06c"); }

		markerGraphite.showObjects();
		markerGraphite.showTracker("markerGraphite");
		StartCoroutine(NextStepOnCheckPoint());
	}

	private void step06d()
	{
		if (IsFirst() && GlDeb.step) { Debug.Log("Play SEQUENCE: step06d"); }

		markerGlass.showObjects();
		markerGlass.showTracker("markerGlass");
		StartCoroutine(NextStepOnCheckPoint());
	}

	private void step06e()
	{
		if (IsFirst() && GlDeb.step) { Debug.Log("Play SEQUENCE: step06e"); }

		markerScissors.showObjects();
		markerScissors.showTracker("markerScissors");
		StartCoroutine(NextStepOnCheckPoint());
	}

	private void step06f()
	{
		if (IsFirst() && GlDeb.step) { Debug.Log("Play SEQUENCE: step06f"); }

		markerPorcelain.showObjects();
		markerPorcelain.showTracker("markerPorcelain");
		StartCoroutine(NextStepOnCheckPoint());
	}

	private void step06g()
	{
		if (IsFirst() && GlDeb.step) { Debug.Log("Play SEQUENCE: step06g"); }

		markerTitanium.showObjects();
		markerTitanium.showTracker("markerTitanium");
		// Titanium is the last material shown; this step waits for the voice to end instead of a
		// checkpoint.
		StartCoroutine(NextStepOnEndAudio());
	}

	private void step07()
	{
		if (IsFirst())
		{
			// Pair order fixes the indices: 0 glass, 1 gold, 2 graphite, 3 plastic, 4 porcelain, 5
			// scissors, 6 titanium.
			lemonConnections.Add(new Marker[]
			{
			markerLemon,
			markerGlass
			});
			lemonConnections.Add(new Marker[]
			{
			markerLemon,
			markerGold
			});
			lemonConnections.Add(new Marker[]
			{
			markerLemon,
			markerGraphite
			});
			lemonConnections.Add(new Marker[]
			{
			markerLemon,
			markerPlastic
			});
			lemonConnections.Add(new Marker[]
			{
			markerLemon,
			markerPorcelain
			});
			lemonConnections.Add(new Marker[]
			{
			markerLemon,
			markerScissors
			});
			lemonConnections.Add(new Marker[]
			{
			markerLemon,
			markerTitanium
			});
			// One block flag per pair, all false at first; a flag is set once its pair has been
			// handled, and the array is passed to areConnected on each check.
			blockConnection = new bool[lemonConnections.Count];
			if (GlDeb.step) { Debug.Log("Play SEQUENCE: step07"); }

			textManager.playVoice("experiment-31T_step-07");
		}
		// No join is checked while a voice is playing or while a reaction is still in progress.
		if (!textManager.voiceAudioSource.isPlaying && !stopSeq)
		{
			bool[] array = areConnected(lemonConnections, true, blockConnection);
			// At most one reaction per call: glass is tested first and every later branch returns.
			// For example, if gold and titanium are both joined, gold's clip plays now and
			// titanium waits until stopSeq is cleared again.
			if (array[0] && !glass && !textManager.voiceAudioSource.isPlaying)
			{
				blockConnection[0] = true;
				stopSeq = true;
				glass = true;
				connectGlass();
				// Glass, plastic and porcelain count as wrong choices: each plays the step-12
				// voice and adds one wrong answer.
				textManager.addWrong(1);
			}
			else
			{
				if (array[1] && !gold && !textManager.voiceAudioSource.isPlaying)
				{
					blockConnection[1] = true;
					stopSeq = true;
					gold = true;
					connectGold();
					return;
				}
				if (array[2] && !graphite && !textManager.voiceAudioSource.isPlaying)
				{
					blockConnection[2] = true;
					graphite = true;
					stopSeq = true;
					connectGraphite();
					return;
				}
				if (array[3] && !plastic && !textManager.voiceAudioSource.isPlaying)
				{
					blockConnection[3] = true;
					plastic = true;
					stopSeq = true;
					connectPlastic();
					textManager.addWrong(1);
					return;
				}
				if (array[4] && !porcelain && !textManager.voiceAudioSource.isPlaying)
				{
					blockConnection[4] = true;
					porcelain = true;
					stopSeq = true;
					connectPorcelain();
					textManager.addWrong(1);
					return;
				}
				if (array[5] && !scissors && !textManager.voiceAudioSource.isPlaying)
				{
					blockConnection[5] = true;
					scissors = true;
					stopSeq = true;
					connectScissors();
					return;
				}
				if (array[6] && !titanium && !textManager.voiceAudioSource.isPlaying)
				{
					blockConnection[6] = true;
					titanium = true;
					stopSeq = true;
					connectTitanium();
					return;
				}
				// Reached only when no new join was handled on this call; the step ends half a
				// second after gold, graphite, scissors and titanium have all been joined, and the
				// three wrong materials are not needed for this.
				if (gold && graphite && scissors && titanium)
				{
					StartCoroutine(NextStepSec(0.5f));
				}
			}
		}
	}

    /// <summary>
    /// Public so stopSeq can be cleared from outside this class, which lets step07 look for the
    /// next join.
    /// </summary>
    public void stopSeqFalse()
	{
		stopSeq = false;
	}

	private void connectTitanium()
	{
		isSequence = true;
		// Rewinds to the start before Play so the clip runs in full even if it has played before.
		sequence3LemonTitanium.SetPlaybackTime(0f);
		sequence3LemonTitanium.Play();
	}

	private void connectGold()
	{
		isSequence = true;
		sequence4LemonGold.SetPlaybackTime(0f);
		sequence4LemonGold.Play();
	}

	private void connectGraphite()
	{
		isSequence = true;
		sequence5LemonGraphite.SetPlaybackTime(0f);
		sequence5LemonGraphite.Play();
	}

	private void connectScissors()
	{
		isSequence = true;
		sequence6LemonScissors.SetPlaybackTime(0f);
		sequence6LemonScissors.Play();
	}

	/// <summary>
	/// Wrong-material variant: starts the step-12 voice together with the clip.
	/// </summary>
	private void connectPlastic()
	{
		textManager.playVoice("experiment-31T_step-12");
		isSequence = true;
		sequence7LemonPlastic.SetPlaybackTime(0f);
		sequence7LemonPlastic.Play();
	}

	private void connectPorcelain()
	{
		textManager.playVoice("experiment-31T_step-12");
		isSequence = true;
		sequence8LemonPorcelain.SetPlaybackTime(0f);
		sequence8LemonPorcelain.Play();
	}

	private void connectGlass()
	{
		textManager.playVoice("experiment-31T_step-12");
		isSequence = true;
		sequence9LemonGlass.SetPlaybackTime(0f);
		sequence9LemonGlass.Play();
	}

	/// <summary>
	/// Clears isSequence and plays the step-08 voice; the other …Voice methods do the same with
	/// their own lines, step-13 for the dielectric one.
	/// </summary>
	private void connectTitaniumVoice()
	{
		isSequence = false;
		textManager.playVoice("experiment-31T_step-08");
	}

	private void connectGoldVoice()
	{
		isSequence = false;
		textManager.playVoice("experiment-31T_step-09");
	}

	private void connectGraphiteVoice()
	{
		isSequence = false;
		textManager.playVoice("experiment-31T_step-10");
	}

	private void connectScissorsVoice()
	{
		isSequence = false;
		textManager.playVoice("experiment-31T_step-11");
	}

	private void connectDielectricVoice()
	{
		isSequence = false;
		textManager.playVoice("experiment-31T_step-13");
	}

	/// <summary>
	/// Waits for any voice still playing after step07 before step14 starts its own.
	/// </summary>
	private void step13()
	{
		if (IsFirst() && GlDeb.step) { Debug.Log("Play NextStepOnEndAudio"); }
		StartCoroutine(NextStepOnEndAudio());
	}

	private void step14()
	{
		if (IsFirst() && GlDeb.step) { Debug.Log("Play SEQUENCE: step14"); }
		textManager.playVoice("experiment-31T_step-14");
		StartCoroutine(NextStepOnEndAudio());
	}
	#endregion

	#region Trackers
    /// <summary>
    /// Each tracker… method plays the marker sound and shows, at index 0 of its TrackerVert, the
    /// text that textManager.texts holds under the method's own name.
    /// </summary>
    void trackerTitanium()
    {
        if (GlDeb.step) { Debug.Log("Tracker: trackerTitanium"); }
		textManager.playSfx(SFXType.Marker2D);
        tracker_v1.showTracker(0, textManager.texts["trackerTitanium"].text);
    }

    void trackerGold()
    {
        if (GlDeb.step) { Debug.Log("Tracker: trackerGold"); }
		textManager.playSfx(SFXType.Marker2D);
        tracker_v2.showTracker(0, textManager.texts["trackerGold"].text);
    }

    void trackerGraphite()
    {
        if (GlDeb.step) { Debug.Log("Tracker: trackerGraphite"); }
		textManager.playSfx(SFXType.Marker2D);
        tracker_v3.showTracker(0, textManager.texts["trackerGraphite"].text);
    }

    void trackerScissors()
    {
        if (GlDeb.step) { Debug.Log("Tracker: trackerScissors"); }
		textManager.playSfx(SFXType.Marker2D);
        tracker_v4.showTracker(0, textManager.texts["trackerScissors"].text);
    }

    void trackerPlastic()
    {
        if (GlDeb.step) { Debug.Log("Tracker: trackerPlastic"); }
		textManager.playSfx(SFXType.Marker2D);
        tracker_v5.showTracker(0, textManager.texts["trackerPlastic"].text);
    }

    void trackerPorcelain()
    {
        if (GlDeb.step) { Debug.Log("Tracker: trackerPorcelain"); }
		textManager.playSfx(SFXType.Marker2D);
        tracker_v6.showTracker(0, textManager.texts["trackerPorcelain"].text);
    }

    void trackerGlass()
    {
        if (GlDeb.step) { Debug.Log("Tracker: trackerGlass"); }
		textManager.playSfx(SFXType.Marker2D);
        tracker_v7.showTracker(0, textManager.texts["trackerGlass"].text);
    }
	#endregion
}
