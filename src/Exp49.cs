/*
 * Runs a card-based experiment as a fixed list of step methods that initialization registers with
 * addStep, each step advancing through NextStep or a base-class waiting coroutine. After waiting
 * for enough cards to be in view and optionally playing the professor intro, the steps reveal the
 * six card markers one at a time. They then require, in order, these marker pairs to be connected:
 * markerAzSr with markerAm, markerGlu with markerAzSr, markerBeakerWater with markerTripod,
 * markerAzSr with markerTripod, and markerTripod with markerBurner. Each connection plays its
 * USSequencer, and the step moves on when that sequencer ends. initialization also adjusts the
 * burner particle emitter according to GameStatic.scale and cameraMode.
 */
using UnityEngine;

public class Exp49: Experiment
{
    public USSequencer Sequence0AzSrPoziom;
    /// <summary>
    /// Sequence1 to Sequence5 are played by step04, step05, step05b, step06 and step07
    /// respectively, each once its marker pair is connected.
    /// </summary>
    public USSequencer Sequence1AzSrAm;
    public USSequencer Sequence2AzSrGlu;
    public USSequencer Sequence3TripodBeaker;
    public USSequencer Sequence4BeakerAzSr;
    public USSequencer Sequence5TripodBurner;
   
    public Marker markerAzSr;
    public Marker markerAm;
    public Marker markerGlu;
    public Marker markerBurner;
    public Marker markerBeakerWater;
    public Marker markerTripod;
    /// <summary>
    /// Only row 0 of this tracker is used; step04a, step05a and step07a each write new text into
    /// it.
    /// </summary>
    public TrackerVert tracker1;
    /// <summary>
    /// A legacy Unity ParticleEmitter whose size and energy initialization may change to suit the
    /// scale.
    /// </summary>
    public ParticleEmitter burnerEmiter;

    /// <summary>
    /// Name of the animator integer parameter; step01 sets it to 2 and step01b sets it to 3.
    /// </summary>
    private string customAnimation = "CustomAnimation";


    protected override void initialization()
    {
        base.initialization();
        addStep(new System.Action(waitForMarkers));
        // The intro steps are included only when playIntroProfessor is set.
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
		// step05aa is a voice-only step that sits between step05a and step05b.
		addStep(new System.Action(step05aa));
        addStep(new System.Action(step05b));
        addStep(new System.Action(step05c));
        addStep(new System.Action(step06));
        addStep(new System.Action(step06a));
        addStep(new System.Action(step07));
        addStep(new System.Action(step07a));
        addStep(new System.Action(step08));

        // Cleared only after the whole step list has been built.
        block = false;

        // The large settings require both scale above 1.3 and cameraMode. For example, scale 1.5
        // with cameraMode false matches neither branch, so the emitter keeps its existing values.
        if (GameStatic.scale > 1.3 && GameStatic.cameraMode)
        {
            burnerEmiter.maxSize = 1f;
            burnerEmiter.minEnergy = 2f;
            burnerEmiter.maxEnergy = 3f;
        }
        else if (GameStatic.scale < 0.9)
        {
            // Any scale below 0.9 selects the small settings, whatever cameraMode is; for example,
            // scale 0.8 sets maxSize to 0.55 and both energies to 0.5.
            burnerEmiter.maxSize = 0.55f;
            burnerEmiter.minEnergy = 0.5f;
            burnerEmiter.maxEnergy = 0.5f;
        }

    }

    void waitForMarkers()
    {
        // The prompt is set up only on the first call, while the count of markers in view is
        // checked on every call.
        if (IsFirst())
        {
            textManager.setWhiteMessageOnTag("showCards");
            textManager.setTitleMessage();
            textManager.showSymbol(SymbolType.SymbolIntro);
        }
        //Korzystanie z kart kazdorazowe zwalnianie odczytanego markera

        if (bg.getMarkerNumberInView() >= textManager.howMuchCards())
        {
            // This runs only once the markers in view reach textManager.howMuchCards(); below that
            // count the step does nothing.
            textManager.hideSymbol(SymbolType.SymbolIntro);

            markerProfessor.hideObjects();
            bg.registerMarkerOnFreeId(markerProfessor);
            // markerAzSr is hidden but not registered on a free id; instead it is attached in
            // step02_0 through changeObjectOnMarker with markerProfessor.
            markerAzSr.hideObjects();
            markerAm.hideObjects();
            bg.registerMarkerOnFreeId(markerAm);
            markerGlu.hideObjects();
            bg.registerMarkerOnFreeId(markerGlu);
            markerBurner.hideObjects();
            bg.registerMarkerOnFreeId(markerBurner);
            markerBeakerWater.hideObjects();
            bg.registerMarkerOnFreeId(markerBeakerWater);
            markerTripod.hideObjects();
            bg.registerMarkerOnFreeId(markerTripod);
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
        // only when animatorProf is set.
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
        if (IsFirst())
        {
            if (GlDeb.step)
                Debug.Log("Play SEQUENCE: step01a");

            // Both the voice and its end-of-audio wait are inside the IsFirst guard, so this step
            // starts only one wait.
            textManager.playVoice("experiment-49_step-01");
            StartCoroutine(NextStepOnEndAudio());
        }
    }

    void step01b()
    {
        if (animatorProf && IsFirst())
        {
            animatorProf.SetInteger(customAnimation, 3);
        }
        // The exit sequence plays even without an animator, and the step ends when that sequence
        // finishes.
        sequenceExitProfesor.Play();
        StartCoroutine(NextStepOnEndSequence(sequenceExitProfesor));
    }

    void step02()
    {
        if (IsFirst()) {
            if (GlDeb.step)
                Debug.Log("Play SEQUENCE: step02");

            // Plays the reveal narration once, then waits for a checkpoint before the first card
            // appears.
            textManager.playVoice("experiment-49_step-06");
        }
        StartCoroutine(NextStepOnCheckPoint());
    }

    void step02_0()
    {
        if (IsFirst() && GlDeb.step)
            Debug.Log("Play SEQUENCE: step02_0");

        // markerProfessor's objects are hidden and its marker is handed to markerAzSr before
        // markerProfessor is reset; markerAzSr is shown afterwards.
        markerProfessor.hideObjects();
        bg.changeObjectOnMarker(markerProfessor, markerAzSr);
        markerProfessor.reset();
        markerAzSr.showObjects();
        markerAzSr.showTracker("markerAzSr");
        StartCoroutine(NextStepOnCheckPoint());
    }

    void step02_1()
    {
        if (IsFirst() && GlDeb.step)
            Debug.Log("Play SEQUENCE: step02_1");

        // Each step02_n step reveals one more card's objects and tracker label, then waits for the
        // next checkpoint.
        markerAm.showObjects();
        markerAm.showTracker("markerAm");
        StartCoroutine(NextStepOnCheckPoint());
    }

    void step02_2()
    {
        if (IsFirst() && GlDeb.step)
            Debug.Log("Play SEQUENCE: step02_2");

        markerGlu.showObjects();
        markerGlu.showTracker("markerGlu");
        StartCoroutine(NextStepOnCheckPoint());
    }

    void step02_4()
    {
        if (IsFirst() && GlDeb.step)
            Debug.Log("Play SEQUENCE: step02_4");

        markerBurner.showObjects();
        markerBurner.showTracker("markerBurner");
        StartCoroutine(NextStepOnCheckPoint());
    }

    void step02_5()
    {
        if (IsFirst() && GlDeb.step)
            Debug.Log("Play SEQUENCE: step02_5");

        markerBeakerWater.showObjects();
        markerBeakerWater.showTracker("markerBeakerWater");
        StartCoroutine(NextStepOnCheckPoint());
    }

    void step02_6()
    {
        if (IsFirst() && GlDeb.step)
            Debug.Log("Play SEQUENCE: step02_6");
        markerTripod.showObjects();
        markerTripod.showTracker("markerTripod");
        // This last reveal step waits for the end of audio instead of a checkpoint.
        StartCoroutine(NextStepOnEndAudio());
    }

    void step04()
    {
        if (IsFirst()) {
            if (GlDeb.step)
                Debug.Log("Play SEQUENCE: step04");

            textManager.playVoice("experiment-49_step-02");

        }

        // The voice plays only on the first call, while the connection test runs on every call.
        // Until markerAzSr and markerAm are connected, the step neither plays Sequence1AzSrAm nor
        // advances, and it moves on when that sequence ends.
        if (isConnected(markerAzSr, markerAm))
        {
            Sequence1AzSrAm.Play();
            StartCoroutine(NextStepOnEndSequence(Sequence1AzSrAm));
        }
    }

    void step04a()
    {
        if (IsFirst()) {
            if (GlDeb.step)
                Debug.Log("Play SEQUENCE: step04a");

            textManager.playSfx(SFXType.Marker2D);
            // Labels markerAzSr's tracker and writes row 0 of tracker1; step05a later overwrites
            // that row.
            markerAzSr.showTracker("trackerMieszanina");
            tracker1.showTracker(0, textManager.texts["tracker1"].text);

        }
        StartCoroutine(NextStepOnEndAudio());
    }

    void step05()
    {
        if (IsFirst())
        {
            if (GlDeb.step)
                Debug.Log("Play SEQUENCE: step05");

            textManager.playVoice("experiment-49_step-03");
        }

        // The argument order differs from step04, with markerGlu listed first and markerAzSr
        // second.
        if (isConnected(markerGlu, markerAzSr))
        {
            Sequence2AzSrGlu.Play();
            StartCoroutine(NextStepOnEndSequence(Sequence2AzSrGlu));
        }
    }

    void step05a()
    {
        if (IsFirst())
        {
            if (GlDeb.step)
                Debug.Log("Play SEQUENCE: step05a");

            textManager.playSfx(SFXType.Marker2D);
            // Replaces the text in row 0 of tracker1 that step04a set.
            tracker1.showTracker(0, textManager.texts["tracker2"].text);
        }

        StartCoroutine(NextStepOnEndAudio());
    }

	void step05aa()
	{
		if (IsFirst()) 
		{
			if (GlDeb.step)
				Debug.Log("Play SEQUENCE: step05aa");
			
			// Narration only; the step advances when this audio ends.
			textManager.playVoice("experiment-49_step-04");
		}
		StartCoroutine(NextStepOnEndAudio());
	}

    void step05b()
    {
        if (IsFirst())
        {
            if (GlDeb.step)
                Debug.Log("Play SEQUENCE: step05b");

            textManager.playVoice("experiment-49_step-07");
        }
      

        // This connection moves the experiment on to heating, and step05c then frees the beaker
        // marker.
        if (isConnected(markerBeakerWater, markerTripod))
        {
            Sequence3TripodBeaker.Play();
            StartCoroutine(NextStepOnEndSequence(Sequence3TripodBeaker));
        }
    }

    void step05c()
    {
        if (IsFirst())
        {
            if (GlDeb.step)
                Debug.Log("Play SEQUENCE: step05c");

            // markerBeakerWater is unregistered and reset on every call of this step, after
            // Sequence3TripodBeaker has finished in step05b.
            markerTripod.showTracker("trackerZestaw");
        }

        bg.unregisterMarker(markerBeakerWater);
        markerBeakerWater.reset();

        StartCoroutine(NextStepOnEndAudio());
    }

    void step06()
    {
        if (IsFirst()) {
            if (GlDeb.step)
                Debug.Log("Play SEQUENCE: step06");

            textManager.playVoice("experiment-49_step-08");

        }
        

        // Here markerAzSr is tested against markerTripod, and Sequence4BeakerAzSr plays when they
        // are connected.
        if (isConnected(markerAzSr, markerTripod))
        {
            Sequence4BeakerAzSr.Play();
            StartCoroutine(NextStepOnEndSequence(Sequence4BeakerAzSr));
        }
    }

    void step06a()
    {
        if (IsFirst() && GlDeb.step)
            Debug.Log("Play SEQUENCE: step06a");
        // Adds no actions of its own; it only waits for the end of audio.
        StartCoroutine(NextStepOnEndAudio());
    }

    void step07()
    {
        if (IsFirst())
        {
            if (GlDeb.step)
                Debug.Log("Play SEQUENCE: step07");

            textManager.playVoice("experiment-49_step-09");

        }
        

        // The tripod must be connected to the burner, which is still registered at this point
        // because only markerBeakerWater has been freed so far.
        if (isConnected(markerTripod, markerBurner))
        {
            Sequence5TripodBurner.Play();
            StartCoroutine(NextStepOnEndSequence(Sequence5TripodBurner));
        }
    }

    void step07a()
    {
        if (IsFirst())
        {
            if (GlDeb.step)
                Debug.Log("Play SEQUENCE: step07a");

            textManager.playSfx(SFXType.Marker2D);
            // Writes the final label into row 0 of tracker1.
            tracker1.showTracker(0, textManager.texts["trackerLustro"].text);
        }
        // markerBurner is unregistered and reset on every call, after Sequence5TripodBurner has
        // ended.
        bg.unregisterMarker(markerBurner);
        markerBurner.reset();

        StartCoroutine(NextStepOnEndAudio());
    }

    void step08()
    {
        if (IsFirst()) 
        {
            if (GlDeb.step)
                Debug.Log("Play SEQUENCE: step05");

            textManager.playVoice("experiment-49_step-05");
        }
        // In teacher mode the final step waits a fixed 4 seconds; otherwise it waits for the
        // closing voice to end.
        if (GameStatic.teacherMode)
            StartCoroutine(NextStepSec(4f));
        else
            StartCoroutine(NextStepOnEndAudio());
    }

}
