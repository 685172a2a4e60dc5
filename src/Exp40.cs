/*
 * Runs a marker-card experiment as an ordered step list. After the card check and an optional
 * professor intro, markerEvaporator takes over the professor's card and the other three markers
 * are revealed. The student then connects evaporator with scales, scales with pan, pan with
 * tripod, and pan with scales again. Each connection step starts its voice once, waits for the
 * pair, plays the matching sequence and advances when it ends. The label steps between them set
 * tracker1 and tracker2 text and wait for the audio.
 */
using UnityEngine;

public class Exp40 : Experiment
{
    public USSequencer sequence0Blend;
    public USSequencer sequence1EvaporatorScales;
    public USSequencer sequence2ScalePan;
    public USSequencer sequence3PanTripod;
    public USSequencer sequence4PanScales;

    public Marker markerEvaporator;
    public Marker markerPan;
    public Marker markerScales;
    public Marker markerTripod;
    public TrackerVert tracker1;
    public TrackerVert tracker2;

    string customAnimation = "CustomAnimation";

	protected override void initialization ()
	{
		base.initialization ();

		// Steps run in the order added. The five intro steps are inserted only when
		// playIntroProfessor is set.
		addStep (new System.Action (waitForMarkers));
        if (GameStatic.playIntroProfessor)
        {
            addStep(new System.Action(step01));
            addStep(new System.Action(stop));
            addStep(new System.Action(step01a));
            addStep(new System.Action(step01aa));
            addStep(new System.Action(step01b));
        }
        addStep (new System.Action (step02a));
		addStep (new System.Action (step02_0));
        addStep(new System.Action(step02_01));
        addStep(new System.Action(step02_1));
		addStep (new System.Action (step02_2));
		addStep (new System.Action (step02_4));
		addStep (new System.Action (step04));
        addStep(new System.Action(step04a));
        addStep (new System.Action (step05));
        addStep(new System.Action(step05a));
        addStep(new System.Action(step05b));
        addStep(new System.Action (step07));
        addStep(new System.Action(step07a));
        addStep (new System.Action (step08));
        addStep(new System.Action(step09));

        block = false;
	}

	/// <summary>
	/// Called until the card count reaches howMuchCards. markerEvaporator is hidden but not
	/// registered on a free id, because step02_0 moves it onto the professor's card. sequence0Blend
	/// starts once the count is met.
	/// </summary>
	void waitForMarkers ()
	{
		if (IsFirst ()) {
			textManager.setWhiteMessageOnTag ("showCards");
			textManager.setTitleMessage ();
			textManager.showSymbol (SymbolType.SymbolIntro);
		}
        if (bg.getMarkerNumberInView() >= textManager.howMuchCards())
        {
			textManager.hideSymbol (SymbolType.SymbolIntro);
			markerPan.hideObjects ();
			bg.registerMarkerOnFreeId (markerPan);
			markerProfessor.hideObjects ();
			bg.registerMarkerOnFreeId (markerProfessor);
            markerEvaporator.hideObjects();
            sequence0Blend.Play();
            markerScales.hideObjects ();
			bg.registerMarkerOnFreeId (markerScales);
			markerTripod.hideObjects ();
			bg.registerMarkerOnFreeId (markerTripod);
			NextStep ();
		}
	}

	void next_step ()
	{
		NextStep ();
	}

	/// <summary>
	/// Sets professor animation state 2 and advances only when animatorProf is set.
	/// </summary>
	void step01 ()
	{
		markerProfessor.showObjects ();
		if (animatorProf && IsFirst ()) {
            if(GlDeb.step) Debug.Log("Play SEQUENCE: step01");
			animatorProf.SetInteger (customAnimation, 2);
			NextStep ();
		}
	}

	/// <summary>
	/// Logs once and never calls NextStep. next and next_step are the methods here that advance
	/// with no condition.
	/// </summary>
	void stop ()
	{
		if (IsFirst () && GlDeb.step)
			Debug.Log ("Stop");
	}

	void next ()
	{
		NextStep ();
	}

    void step01a()
    {
        if (IsFirst())
        {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step01a");
            textManager.playVoice("experiment-40_step-01");
            StartCoroutine(NextStepOnEndAudio());
        }
    }

    /// <summary>
    /// Second intro voice (step-02), advancing when the audio ends.
    /// </summary>
    void step01aa()
    {
        if (IsFirst())
        {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step02");
            textManager.playVoice("experiment-40_step-02");
        }
        StartCoroutine(NextStepOnEndAudio());
    }
    /// <summary>
    /// Sets professor animation state 3, plays the exit sequence and advances when it ends.
    /// </summary>
    void step01b()
    {
        if (animatorProf && IsFirst())
        {
            animatorProf.SetInteger(customAnimation, 3);
        }
        sequenceExitProfesor.Play();
        StartCoroutine(NextStepOnEndSequence(sequenceExitProfesor));
    }

 
    /// <summary>
    /// Starts the step-03 voice once, then waits on the checkpoint.
    /// </summary>
    void step02a()
    {
        if (IsFirst())
        {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step02a");
            textManager.playVoice("experiment-40_step-03");
        }
        StartCoroutine(NextStepOnCheckPoint());
    }
    /// <summary>
    /// Hides the professor before moving markerEvaporator's object onto its tracked marker, then
    /// resets the professor. The step advances on the end of audio, not on the checkpoint.
    /// </summary>
    void step02_0()
    {
        if (IsFirst() && GlDeb.step)
            Debug.Log("Play SEQUENCE: step02_0");
        markerProfessor.hideObjects();
        bg.changeObjectOnMarker(markerProfessor, markerEvaporator);
        markerProfessor.reset();
        markerEvaporator.showObjects();
        markerEvaporator.showTracker("markerEvaporator");
        StartCoroutine(NextStepOnEndAudio());
    }
    /// <summary>
    /// Starts the step-04 voice before the tripod, pan and scales reveals that follow.
    /// </summary>
    void step02_01()
    {
        if (IsFirst())
        {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step02_01");
            textManager.playVoice("experiment-40_step-04");
        }
        StartCoroutine(NextStepOnCheckPoint());
    }
    /// <summary>
    /// step02_1 and step02_2 wait on the checkpoint, while step02_4, the last reveal, waits for the
    /// end of audio.
    /// </summary>
    void step02_1()
    {
        if (IsFirst() && GlDeb.step)
            Debug.Log("Play SEQUENCE: step02_1");
        markerTripod.showObjects();
        markerTripod.showTracker("markerTripod");

        StartCoroutine(NextStepOnCheckPoint());
    }
    void step02_2()
    {
        if (IsFirst() && GlDeb.step)
            Debug.Log("Play SEQUENCE: step02_2");
        markerPan.showObjects();
        markerPan.showTracker("markerPan");
        StartCoroutine(NextStepOnCheckPoint());
    }
    void step02_4()
    {
        if (IsFirst() && GlDeb.step)
            Debug.Log("Play SEQUENCE: step02_4");
        markerScales.showObjects();
        markerScales.showTracker("markerScales");

        StartCoroutine(NextStepOnEndAudio());
    }

    /// <summary>
    /// Starts the step-05 voice once, then plays sequence1 when evaporator and scales are
    /// connected.
    /// </summary>
    void step04()
    {
        if (IsFirst())
        {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step04");
            textManager.playVoice("experiment-40_step-05");
        }
        if (isConnected(markerEvaporator, markerScales))
        {
            sequence1EvaporatorScales.Play();
            StartCoroutine(NextStepOnEndSequence(sequence1EvaporatorScales));
        }
    }
    /// <summary>
    /// Shows the trackerSiarczanMiedzi label on tracker1 with the marker sound.
    /// </summary>
    void step04a()
    {
        if (IsFirst())
        {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step04a");
            textManager.playSfx(SFXType.Marker2D);
            tracker1.showTracker(0,textManager.texts["trackerSiarczanMiedzi"].text);
        }
        StartCoroutine(NextStepOnEndAudio());
    }
    /// <summary>
    /// Starts the step-06 voice once, then waits for scales and pan to be connected.
    /// </summary>
    void step05()
    {
        if (IsFirst())
        {
            if(GlDeb.step) Debug.Log("Play SEQUENCE: step05");
            textManager.playVoice("experiment-40_step-06");
        }
        if (isConnected(markerScales, markerPan))
        {
            sequence2ScalePan.Play();
            StartCoroutine(NextStepOnEndSequence(sequence2ScalePan));
        }
    }
    /// <summary>
    /// Puts the same trackerSiarczanMiedzi label on tracker2.
    /// </summary>
    void step05a()
    {
        if (IsFirst())
        {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step05a");
            textManager.playSfx(SFXType.Marker2D);
            tracker2.showTracker(0, textManager.texts["trackerSiarczanMiedzi"].text);

        }
        StartCoroutine(NextStepOnEndAudio());
    }
    /// <summary>
    /// Starts the step-07 voice once, then waits for pan and tripod to be connected.
    /// </summary>
    void step05b()
    {
        if (IsFirst())
        {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step05b");
            textManager.playVoice("experiment-40_step-07");
        }
        if (isConnected(markerPan, markerTripod))
        {
            sequence3PanTripod.Play();
            StartCoroutine(NextStepOnEndSequence(sequence3PanTripod));
        }
    }

    /// <summary>
    /// On the first call, tracker2 switches to the trackerBezSiarczanMiedzi label and the step-09
    /// voice starts. The step then waits for pan and scales to be connected again.
    /// </summary>
    void step07()
    {
        if (IsFirst())
        {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step07");
            textManager.playSfx(SFXType.Marker2D);
            tracker2.showTracker(0, textManager.texts["trackerBezSiarczanMiedzi"].text);
            textManager.playVoice("experiment-40_step-09");
        }
       
        if (isConnected(markerPan ,markerScales))
        { 
            sequence4PanScales.Play();
            StartCoroutine(NextStepOnEndSequence(sequence4PanScales));
        }
    }
    void hidetracker1()
    {
        tracker1.hideTracker(0);
    }
    void hidetracker2()
    {
        tracker2.hideTracker(0);
    }
    /// <summary>
    /// Puts the trackerBezSiarczanMiedzi label on tracker1 too, so both trackers show it.
    /// </summary>
    void step07a()
    {
        if (IsFirst())
        {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step07a");
            textManager.playSfx(SFXType.Marker2D);
            tracker1.showTracker(0, textManager.texts["trackerBezSiarczanMiedzi"].text);
        }
        StartCoroutine(NextStepOnEndAudio());
    }
    void step08()
    {
        if (IsFirst())
        {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step08");
            textManager.playVoice("experiment-40_step-10");
        }
        StartCoroutine(NextStepOnEndAudio());
    }
    /// <summary>
    /// Final step. In teacher mode it advances after 4 seconds instead of waiting for the step-11
    /// voice to end.
    /// </summary>
    void step09()
    {
        if (IsFirst())
        {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step09");
            textManager.playVoice("experiment-40_step-11");
        }
        if (GameStatic.teacherMode)
            StartCoroutine(NextStepSec(4f));
        else
            StartCoroutine(NextStepOnEndAudio());
    }
}
