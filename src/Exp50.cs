/*
 * Runs a card-based experiment as an ordered list of step methods registered in initialization,
 * each one advancing through NextStep or a base-class waiting coroutine. After the card wait and
 * the optional professor intro, four markers are revealed one by one. The tripod marker must then
 * be connected to the sugar marker, the burner marker and the baguette marker in turn, and each
 * connection plays a USSequencer and advances when it ends. The sugar and burner markers are
 * unregistered and reset once their part is done.
 */
using UnityEngine;

public class Exp50: Experiment
{
    /// <summary>
    /// sequence1, sequence2 and sequence3 are played by step04, step05 and step06 respectively,
    /// each after markerTripod connects to the matching marker.
    /// </summary>
    public USSequencer sequence1TripodSugar;
    public USSequencer sequence2TripodBurner;
    public USSequencer sequence3TripodBaguette;

    public Marker markerSugar;
    public Marker markerTripod;
    public Marker markerBurner;
    public Marker markerBaguette;
    /// <summary>
    /// Only row 0 of this tracker is written, from step05 and from the two helper tracker methods.
    /// </summary>
    public TrackerVert tracker1;

    /// <summary>
    /// Name of the animator integer parameter; step01 sets it to 2 and step01b sets it to 3.
    /// </summary>
    private string customAnimation = "CustomAnimation";


    protected override void initialization()
    {
        base.initialization();
        addStep(new System.Action(waitForMarkers));
        // The professor intro steps are added only when playIntroProfessor is set.
        if (GameStatic.playIntroProfessor)
        {
            addStep(new System.Action(step01));
            addStep(new System.Action(stop));
            addStep(new System.Action(step01a));
            addStep(new System.Action(step01b));
        }
        addStep(new System.Action(step02));
        addStep(new System.Action(step02a));
        addStep(new System.Action(step02b));
        addStep(new System.Action(step02c));
        addStep(new System.Action(step02d));
        addStep(new System.Action(step03));
        addStep(new System.Action(step04));
        addStep(new System.Action(step05));
        addStep(new System.Action(step06));
        addStep(new System.Action(step07));
        addStep(new System.Action(step08));

        // Cleared only after the whole step list has been built.
        block = false;

    }

    void waitForMarkers()
    {
        if (IsFirst())
        {
            textManager.setWhiteMessageOnTag("showCards");
            textManager.setTitleMessage();
            textManager.showSymbol(SymbolType.SymbolIntro);
        }
        //Korzystanie z kart kazdorazowe zwalnianie odczytanego markera

        if (bg.getMarkerNumberInView() >= textManager.howMuchCards())
        {
            textManager.hideSymbol(SymbolType.SymbolIntro);

            markerProfessor.hideObjects();
            bg.registerMarkerOnFreeId(markerProfessor);
            // markerSugar is hidden but not registered on a free id; step02a attaches it through
            // changeObjectOnMarker with markerProfessor.
            markerSugar.hideObjects();
            markerTripod.hideObjects();
            bg.registerMarkerOnFreeId(markerTripod);
            markerBurner.hideObjects();
            bg.registerMarkerOnFreeId(markerBurner);
            markerBaguette.hideObjects();
            bg.registerMarkerOnFreeId(markerBaguette);
            NextStep();
        }
    }

    

    void step01()
    {
        // Shown on every call, but NextStep runs only on the first call and only when animatorProf
        // is set.
        markerProfessor.showObjects();

        if (animatorProf && IsFirst())
        {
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
            textManager.playVoice("experiment-50_step-01");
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

            textManager.playVoice("experiment-50_step-02");
        }
        StartCoroutine(NextStepOnCheckPoint());
    }

    void step02a()
    {
        if (IsFirst()) 
        {
            if (GlDeb.step)
                Debug.Log("Play SEQUENCE: step02a");

            // Unlike the other reveal steps, this one does not hide markerProfessor's objects
            // before handing its marker to markerSugar.
            bg.changeObjectOnMarker(markerProfessor, markerSugar);
            markerProfessor.reset();
            markerSugar.showObjects();
            markerSugar.showTracker("markerSugar");
            // Here the checkpoint wait is started inside the IsFirst guard, so it begins only on
            // the first call.
            StartCoroutine(NextStepOnCheckPoint());
        }
    }

    void step02b()
    {
        if (IsFirst())
        {
            if (GlDeb.step)
                Debug.Log("Play SEQUENCE: step02b");

            markerBurner.showObjects();
            markerBurner.showTracker("markerBurner");
            StartCoroutine(NextStepOnCheckPoint());
        }
    }

    void step02c()
    {
        if (IsFirst())
        {
            if (GlDeb.step)
                Debug.Log("Play SEQUENCE: step02c");

            markerTripod.showObjects();
            markerTripod.showTracker("markerTripod");
			
			StartCoroutine(NextStepOnCheckPoint());
        }
    }

    void step02d()
    {
        if (IsFirst()) {
            if (GlDeb.step)
                Debug.Log("Play SEQUENCE: step02d");

            markerBaguette.showObjects();
            markerBaguette.showTracker("markerBaguette");

            // This last reveal step waits for the end of audio instead of a checkpoint.
            StartCoroutine(NextStepOnEndAudio());
        }
    }

    void step03()
    {
        if (IsFirst()) {
            if (GlDeb.step)
                Debug.Log("Play SEQUENCE: step03");

            textManager.playVoice("experiment-50_step-03");
        }
        // Narration only; the step advances when this audio ends.
        StartCoroutine(NextStepOnEndAudio());
    }

    void step04()
    {
        if (IsFirst()) {
            if (GlDeb.step)
                Debug.Log("Play SEQUENCE: step04");

            textManager.playVoice("experiment-50_step-04");

        }

        // The voice plays once, the connection test runs on every call, and the step advances only
        // after sequence1TripodSugar has ended.
        if (isConnected(markerTripod, markerSugar))
        {
            sequence1TripodSugar.Play();
            StartCoroutine(NextStepOnEndSequence(sequence1TripodSugar));
        }
    }

    void karmeltracker()
    {
        // Plays the marker sound and writes the trackerKarmel text into row 0 of tracker1.
        textManager.playSfx(SFXType.Marker2D);
        
        tracker1.showTracker(0, textManager.texts["trackerKarmel"].text);
    }

    void step05()
    {
		if (IsFirst()) 
		{
			if (GlDeb.step)
				Debug.Log("Play SEQUENCE: step05");

            // On the first call only, this relabels the tripod, writes trackerCukierPuder into row
            // 0, starts the narration, and then hides, unregisters and resets markerSugar.
            markerTripod.showTracker("trackerZestaw");
            textManager.playSfx(SFXType.Marker2D);
            tracker1.showTracker(0, textManager.texts["trackerCukierPuder"].text);
            textManager.playVoice("experiment-50_step-05");
            markerSugar.hideObjects();
            bg.unregisterMarker(markerSugar);
            markerSugar.reset();
        }

	
        // The step advances only after markerTripod and markerBurner are connected and
        // sequence2TripodBurner has ended.
        if (isConnected(markerTripod, markerBurner)) 
        {
			 
            sequence2TripodBurner.Play();
            StartCoroutine(NextStepOnEndSequence(sequence2TripodBurner));
        }
    }

    void wegieltracker()
    {
        // Plays the marker sound and writes the trackerWegiel text into row 0 of tracker1.
        textManager.playSfx(SFXType.Marker2D);
        
        tracker1.showTracker(0, textManager.texts["trackerWegiel"].text);
    }
    void step06()
    {
        
        if (IsFirst())
        {
            if (GlDeb.step)
                Debug.Log("Play SEQUENCE: step06");

            textManager.playVoice("experiment-50_step-06");
            // markerBurner is hidden, unregistered and reset on the first call only, after
            // sequence2TripodBurner has ended in step05.
            markerBurner.hideObjects();
            bg.unregisterMarker(markerBurner);
            markerBurner.reset();

        }

        // The step advances once markerTripod and markerBaguette are connected and
        // sequence3TripodBaguette has ended.
        if (isConnected(markerTripod, markerBaguette))
        {
            sequence3TripodBaguette.Play();
            StartCoroutine(NextStepOnEndSequence(sequence3TripodBaguette));
        }
    }

    void step07()
    {
        if (IsFirst()) {
            if (GlDeb.step)
                Debug.Log("Play SEQUENCE: step07");

            textManager.playVoice("experiment-50_step-07");
        }
        StartCoroutine(NextStepOnEndAudio());
    }

    void step08()
    {
        if (IsFirst()) {
            if (GlDeb.step)
                Debug.Log("Play SEQUENCE: step08");

            textManager.playVoice("experiment-50_step-08");
        }
        // Unlike step08 in the other experiments, there is no teacherMode branch here; this step
        // always waits for the end of audio.
        StartCoroutine(NextStepOnEndAudio());
    }

}
