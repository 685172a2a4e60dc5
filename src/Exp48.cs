/*
 * Runs one card-based experiment as an ordered list of step methods, which initialization
 * registers with addStep. Most steps do their one-time work under IsFirst() and then hand control
 * on in one of two ways: by calling NextStep directly, or by starting a base-class coroutine that
 * waits for a checkpoint, the end of audio, the end of a USSequencer, or a fixed delay. The flow
 * is to wait until enough cards are in view, optionally play the professor intro, reveal each
 * card's objects and tracker in turn, and then wait for specific marker pairs to be connected
 * before playing their sequences. The markers, sequencers and tracker1 are public fields shared by
 * all steps, and the order fixed in initialization is the order the experiment runs.
 */
using UnityEngine;

public class Exp48: Experiment
{


    public USSequencer Sequence0Tripodpoziom;
    public USSequencer Sequence1ProbowkiNaOH;
	/// <summary>
	/// Sequence1 to Sequence5 are played by step04, step05, step05b, step06 and step07
	/// respectively, each once its marker pair is connected.
	/// </summary>
	public USSequencer Sequence2ProbowkiTripod;
	public USSequencer Sequence3TripodBurner;
	public USSequencer Sequence4PaperTripod;
	public USSequencer Sequence5SiarczanProbowski;
	
    /// <summary>
    /// Each marker's objects are hidden in waitForMarkers and shown again, one marker per step,
    /// from step02_0 to step02_6.
    /// </summary>
    public Marker markerBurner;
    public Marker markerNaOH;
    public Marker markerPaper;
    public Marker markerProbowki;
    public Marker markerTripod;
    public Marker markerSiarczan;
    /// <summary>
    /// Its rows 0 to 3 are filled in step04a and written again with different text keys in step07a.
    /// </summary>
    public TrackerVert tracker1;

    /// <summary>
    /// Name of the animator integer parameter; step01 sets it to 2 and step01b sets it to 3.
    /// </summary>
    private string customAnimation = "CustomAnimation";


    protected override void initialization()
    {
        base.initialization();
        // waitForMarkers is always the first step in the list.
        addStep(new System.Action(waitForMarkers));

        // With playIntroProfessor false, the four intro steps are not registered and step02
        // follows waitForMarkers directly.
        if (GameStatic.playIntroProfessor)
        {
            addStep(new System.Action(step01));
            addStep(new System.Action(stop));
            addStep(new System.Action(step01a));
            addStep(new System.Action(step01b));
        }
        addStep(new System.Action(step02));
        addStep(new System.Action(step02_0));
        addStep(new System.Action(step02_1));
        addStep(new System.Action(step02_2));
        addStep(new System.Action(step02_4));
        addStep(new System.Action(step02_5));
        addStep(new System.Action(step02_6));
        addStep(new System.Action(step04));
        addStep(new System.Action(step04a));
        addStep(new System.Action(step05));
        addStep(new System.Action(step05a));
        addStep(new System.Action(step05b));
        addStep(new System.Action(step05c));
        addStep(new System.Action(step06));
        addStep(new System.Action(step06a));
        addStep(new System.Action(step07));
        addStep(new System.Action(step07a));
        addStep(new System.Action(step08));

        // Cleared only after the whole step list has been built.
        block = false;

    }

    void waitForMarkers()
    {
        // The prompt and intro symbol are set up only on the first call, while the marker count
        // below is tested on every call.
        if (IsFirst())
        {
            textManager.setWhiteMessageOnTag("showCards");
            textManager.setTitleMessage();
            textManager.showSymbol(SymbolType.SymbolIntro);
        }
        //Korzystanie z kart kazdorazowe zwalnianie odczytanego markera

        if (bg.getMarkerNumberInView() >= textManager.howMuchCards())
        {
            // This branch runs only once the number of markers in view reaches
            // textManager.howMuchCards(); for example, if 6 cards are required and 5 are in view,
            // the step does nothing and the prompt stays on screen.
            textManager.hideSymbol(SymbolType.SymbolIntro);

            markerProfessor.hideObjects();
            bg.registerMarkerOnFreeId(markerProfessor);
            // markerProbowki is hidden here but not registered on a free id; instead it is
            // attached in step02_0 through changeObjectOnMarker with markerProfessor.
            markerProbowki.hideObjects();
            markerBurner.hideObjects();
            bg.registerMarkerOnFreeId(markerBurner);
            markerNaOH.hideObjects();
            bg.registerMarkerOnFreeId(markerNaOH);
            markerPaper.hideObjects();
            bg.registerMarkerOnFreeId(markerPaper);
            markerTripod.hideObjects();
            bg.registerMarkerOnFreeId(markerTripod);
            markerSiarczan.hideObjects();
            bg.registerMarkerOnFreeId(markerSiarczan);

            NextStep();
        }
    }


    void next_step()
    {
        NextStep();
    }

    void step01()
    {
        // markerProfessor is shown on every call, but NextStep runs only on the first call and
        // only when animatorProf is set, so without an animator this step does not advance here.
        markerProfessor.showObjects();

        if (animatorProf && IsFirst())
        {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step01");
            animatorProf.SetInteger(customAnimation, 2);
            NextStep();
        }
    }

    void stop()
    {
        // Only logs; nothing in this method calls NextStep.
        if (IsFirst() && GlDeb.step)
            Debug.Log("Stop");
    }

    void next()
    {
        NextStep();
    }

    void step01a()
    {
        // Both the voice and its end-of-audio wait sit inside the IsFirst guard, so this step
        // starts only one wait.
        if (IsFirst())
        {
            if (GlDeb.step)
                Debug.Log("Play SEQUENCE: step01a");

            textManager.playVoice("experiment-48_step-01");
            StartCoroutine(NextStepOnEndAudio());
        }
    }

    void step01b()
    {
        if (animatorProf && IsFirst())
        {
            animatorProf.SetInteger(customAnimation, 3);
        }
        // The exit sequence plays whether or not animatorProf exists, and the step ends when that
        // sequence finishes.
        sequenceExitProfesor.Play();
        StartCoroutine(NextStepOnEndSequence(sequenceExitProfesor));
    }

    void step02()
    {
        if (IsFirst())
        {
            if (GlDeb.step)
                Debug.Log("Play SEQUENCE: step02");

            textManager.playVoice("experiment-48_step-07");
        }
        StartCoroutine(NextStepOnCheckPoint());
    }

    void step02_0()
    {
        if (IsFirst() && GlDeb.step)
            Debug.Log("Play SEQUENCE: step02_0");

        // The order is: hide the professor's objects, hand its marker to markerProbowki, reset
        // markerProfessor, then show the tube objects and tracker on that marker.
        markerProfessor.hideObjects();
        bg.changeObjectOnMarker(markerProfessor, markerProbowki);
        markerProfessor.reset();
        markerProbowki.showObjects();
        markerProbowki.showTracker("markerProbowki");

        StartCoroutine(NextStepOnCheckPoint());
    }

    void step02_1()
    {
        if (IsFirst() && GlDeb.step)
            Debug.Log("Play SEQUENCE: step02_1");
        // Each step02_n step reveals one more card's objects with its tracker label and then waits
        // for the next checkpoint.
        markerNaOH.showObjects();
        markerNaOH.showTracker("markerNaOH");

        StartCoroutine(NextStepOnCheckPoint());
    }

    void step02_2()
    {
        if (IsFirst() && GlDeb.step)
            Debug.Log("Play SEQUENCE: step02_2");

        markerSiarczan.showObjects();
        markerSiarczan.showTracker("markerSiarczan");
        StartCoroutine(NextStepOnCheckPoint());
    }

    void step02_4()
    {
        if (IsFirst() && GlDeb.step)
            Debug.Log("Play SEQUENCE: step02_4");

        markerPaper.showObjects();
        markerPaper.showTracker("markerPaper");
        StartCoroutine(NextStepOnCheckPoint());
    }

    void step02_5()
    {
        if (IsFirst() && GlDeb.step)
            Debug.Log("Play SEQUENCE: step02_5");

        markerTripod.showObjects();
        // The tracker key here is markerLaznia, not the marker's own field name.
        markerTripod.showTracker("markerLaznia");
        StartCoroutine(NextStepOnCheckPoint());
    }

    void step02_6()
    {
        if (IsFirst() && GlDeb.step)
            Debug.Log("Play SEQUENCE: step02_6");

        markerBurner.showObjects();
        markerBurner.showTracker("markerBurner");
        // This last reveal step waits for the end of audio instead of a checkpoint.
        StartCoroutine(NextStepOnEndAudio());
    }
    void step04()
    {
        if (IsFirst())
        {
            if (GlDeb.step)
                Debug.Log("Play SEQUENCE: step04");

            textManager.playVoice("experiment-48_step-02");

        }
      
        // The voice plays only on the first call, but the connection test sits outside the guard
        // and is repeated on every call. Until markerProbowki and markerNaOH are connected, the
        // step neither plays Sequence1ProbowkiNaOH nor advances. Once they are connected, the step
        // moves on when that sequence ends.
        if (isConnected(markerProbowki, markerNaOH))
        {
            Sequence1ProbowkiNaOH.Play();
            StartCoroutine(NextStepOnEndSequence(Sequence1ProbowkiNaOH));
        }
	
    }

    void step04a()
    {
        if (IsFirst())
        {
            if (GlDeb.step)
                Debug.Log("Play SEQUENCE: step04a");

            // Fills rows 0 to 3 of tracker1 from textManager.texts by key, then waits for the end
            // of audio.
            textManager.playSfx(SFXType.Marker2D);
            tracker1.showTracker(0, textManager.texts["trackerJajko"].text);
            tracker1.showTracker(1, textManager.texts["trackerWlosy"].text);
            tracker1.showTracker(2, textManager.texts["trackerTwarog"].text);
            tracker1.showTracker(3, textManager.texts["trackerWelna"].text);
        }
        StartCoroutine(NextStepOnEndAudio());
    }

    void step05()
    {
        if (IsFirst())
        {
            if (GlDeb.step)
                Debug.Log("Play SEQUENCE: step05");

            textManager.playVoice("experiment-48_step-03");
        }

        // Uses the same pattern as step04, this time with the tube marker and the tripod marker.
        if (isConnected(markerProbowki, markerTripod))
        {
            Sequence2ProbowkiTripod.Play();
            StartCoroutine(NextStepOnEndSequence(Sequence2ProbowkiTripod));
        }
    }

    void step05a()
    {
        if (IsFirst())
        {
            if (GlDeb.step)
                Debug.Log("Play SEQUENCE: step05a");

            // Only changes markerTripod's tracker label; the step advances at the end of audio.
            markerTripod.showTracker("trackerZestaw");
        }

        StartCoroutine(NextStepOnEndAudio());
    }

    void step05b()
    {
        if (IsFirst())
        {
            if (GlDeb.step)
                Debug.Log("Play SEQUENCE: step05b");

            textManager.playVoice("experiment-48_step-08");
        }

        // Uses the same pattern, waiting for the burner and tripod markers to be connected.
        if (isConnected(markerBurner, markerTripod))
        {
            Sequence3TripodBurner.Play();
            StartCoroutine(NextStepOnEndSequence(Sequence3TripodBurner));
        }
    }

    void step05c()
    {
        if (IsFirst() && GlDeb.step)
            Debug.Log("Play SEQUENCE: step05c");
        // Runs only after Sequence3TripodBurner has finished, because step05b advances only at its
        // end. markerBurner is unregistered and reset on every call of this step, not just the
        // first.
        bg.unregisterMarker(markerBurner);
        markerBurner.reset();

        StartCoroutine(NextStepOnEndAudio());
    }
    void step06()
    {
        if (IsFirst())
        {
            if (GlDeb.step)
                Debug.Log("Play SEQUENCE: step06");

            textManager.playVoice("experiment-48_step-04");

        }

        // Uses the same pattern with markerPaper and markerTripod.
        if (isConnected(markerPaper, markerTripod))
        {

            Sequence4PaperTripod.Play();
            StartCoroutine(NextStepOnEndSequence(Sequence4PaperTripod));
        }
    }

    void step06a()
    {
        if (IsFirst() && GlDeb.step)
            Debug.Log("Play SEQUENCE: step06a");
        StartCoroutine(NextStepOnEndAudio());
    }

    void step07()
    {
        if (IsFirst())
        {
            if (GlDeb.step)
                Debug.Log("Play SEQUENCE: step07");

            textManager.playVoice("experiment-48_step-05");
        }

        // markerProbowki appears in a connection test for the third time, this time paired with
        // markerSiarczan.
        if (isConnected(markerSiarczan, markerProbowki))
        {
            Sequence5SiarczanProbowski.Play();
            StartCoroutine(NextStepOnEndSequence(Sequence5SiarczanProbowski));
        }
    }

    void step07a()
    {
        if (IsFirst())
        {
            if (GlDeb.step)
                Debug.Log("Play SEQUENCE: step07a");

            textManager.playSfx(SFXType.Marker2D);
            // Writes rows 0 to 3 again with the keys that end in 2, the same indices that step04a
            // used.
            tracker1.showTracker(0, textManager.texts["trackerJajko2"].text);
            tracker1.showTracker(1, textManager.texts["trackerWlosy2"].text);
            tracker1.showTracker(2, textManager.texts["trackerTwarog2"].text);
            tracker1.showTracker(3, textManager.texts["trackerWelna2"].text);
        }
        StartCoroutine(NextStepOnEndAudio());
    }

    void step08()
    {
        if (IsFirst()) 
        {
            if (GlDeb.step)
                Debug.Log("Play SEQUENCE: step05");

            textManager.playVoice("experiment-48_step-06");
        }
        // In teacher mode the final step waits a fixed 3 seconds; otherwise it waits for the
        // closing voice to end.
        if (GameStatic.teacherMode)
            StartCoroutine(NextStepSec(3f));
        else
            StartCoroutine(NextStepOnEndAudio());
    }

}
