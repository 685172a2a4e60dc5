/*
 * Runs a marker-driven experiment as an ordered list of step methods registered with the
 * Experiment base in initialization. Each step reacts to voice playback, a checkpoint, the end of
 * a sequence or two markers being connected. It then moves on through NextStep or one of the
 * NextStepOn coroutines. Once enough cards are in view, the five markers are hidden and
 * registered, revealed one at a time with tracker labels, and then paired with markerStatyw in a
 * fixed order. Each pairing plays its own USSequencer, and markerZestaw and markerPalnik are
 * removed after their pairing is done.
 */
using UnityEngine;

public class Exp38 : Experiment {

    /// <summary>
    /// Holds one sequencer per pairing with markerStatyw. step04 to step07 play them in the order
    /// they are declared here.
    /// </summary>
    public USSequencer Sequence1StatywWeglanWapnia;
    public USSequencer Sequence2StatywZestaw;
    public USSequencer Sequence3StatywWodaWapienna;
    public USSequencer Sequence4StatywPalnik;

    public Marker markerStatyw;
    public Marker markerWeglanWapnia;
    public Marker markerZestaw;
    public Marker markerPalnik;
    public Marker markerWodaWapienna;
    /// <summary>
    /// tracker1 shows the label for the step04 result in step05. tracker2 is filled in step07 and
    /// its text is replaced in step08.
    /// </summary>
    public TrackerVert tracker1;
    public TrackerVert tracker2;

    /// <summary>
    /// Name of the animator integer parameter that step01 and step01b set on animatorProf.
    /// </summary>
    string customAnimation = "CustomAnimation";

    public Exp38() : base() { }

    /// <summary>
    /// Steps run in the order they are registered: waitForMarkers first, then the optional
    /// professor steps, then step02 through step10. block is cleared only after every step has been
    /// added.
    /// </summary>
    protected override void initialization() {
        base.initialization();

        addStep(waitForMarkers);

        // The professor introduction steps are added only when playIntroProfessor is true.
        if (GameStatic.playIntroProfessor)
        {
            addStep(step01);
            addStep(stop);
            addStep(step01a);
            addStep(step01b);
        }
            addStep(step02);
            addStep(step02_0);
            addStep(step02_1);
            addStep(step02_2);
            addStep(step02_3);
            addStep(step02_4);
            addStep(step03);
            addStep(step04);
            addStep(step05);
            addStep(step06);
            addStep(step07);
            addStep(step08);
            addStep(step09);
            addStep(step10);           

        block = false;
    }

    /// <summary>
    /// The prompt and intro symbol are set inside IsFirst, but the count check runs on every call.
    /// For example, if howMuchCards returns 6, the step keeps waiting with 5 markers in view and
    /// advances at 6 or more.
    /// </summary>
    void waitForMarkers() {
        if (IsFirst()) {
            textManager.setWhiteMessageOnTag("showCards");
            textManager.setTitleMessage();
            textManager.showSymbol(SymbolType.SymbolIntro);
        }
        if (bg.getMarkerNumberInView() >= textManager.howMuchCards()) {
            textManager.hideSymbol(SymbolType.SymbolIntro);
            // markerWeglanWapnia is hidden here but not registered on a free id. step02_0 instead
            // passes it to changeObjectOnMarker together with markerProfessor.
            markerWeglanWapnia.hideObjects();
            markerWodaWapienna.hideObjects();
            bg.registerMarkerOnFreeId(markerWodaWapienna);
            markerProfessor.hideObjects();
            bg.registerMarkerOnFreeId(markerProfessor);
            markerZestaw.hideObjects();
            bg.registerMarkerOnFreeId(markerZestaw);
            markerPalnik.hideObjects();
            bg.registerMarkerOnFreeId(markerPalnik);
            markerStatyw.hideObjects();
            bg.registerMarkerOnFreeId(markerStatyw);
            NextStep();
        }
    }
    void next_step() {
        NextStep();
    }

    /// <summary>
    /// The animation parameter is set to 2 and the step advances only when animatorProf is
    /// assigned. Without an animator, the step keeps showing the professor and never calls
    /// NextStep.
    /// </summary>
    void step01() {
        markerProfessor.showObjects();

        if (animatorProf && IsFirst()) {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step01");
            animatorProf.SetInteger(customAnimation, 2);
            NextStep();
        }
    }

    /// <summary>
    /// Nothing in this method calls NextStep, so moving past this step has to come from outside it.
    /// </summary>
    void stop() {
        if (IsFirst() && GlDeb.step) Debug.Log("Stop");
    }

    void next() {
        NextStep();
    }

    /// <summary>
    /// The voice line and the coroutine that advances when it ends are both started inside the
    /// IsFirst block.
    /// </summary>
    void step01a() {
        if (IsFirst())
        {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step01a");
            textManager.playVoice("experiment-38_step-01");
            StartCoroutine(NextStepOnEndAudio());
        }
    }

    /// <summary>
    /// Sets the animator parameter to 3 only when an animator exists, plays sequenceExitProfesor
    /// and advances when that sequence finishes.
    /// </summary>
    void step01b() {

		if (animatorProf && IsFirst()) {
			animatorProf.SetInteger(customAnimation, 3);
		}
		sequenceExitProfesor.Play();
		StartCoroutine(NextStepOnEndSequence(sequenceExitProfesor));
	}

	/// <summary>
	/// The step-02 voice line starts once, while the step itself waits on a checkpoint.
	/// </summary>
	void step02() {
        if (IsFirst())
        {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step02");
            textManager.playVoice("experiment-38_step-02");
        }
        StartCoroutine(NextStepOnCheckPoint());
    }

    /// <summary>
    /// Hides the professor and passes markerProfessor and markerWeglanWapnia to
    /// changeObjectOnMarker. It then resets markerProfessor and reveals markerWeglanWapnia with its
    /// tracker text.
    /// </summary>
    void step02_0() {
        if (IsFirst() && GlDeb.step) Debug.Log("Play SEQUENCE: step02_0");

        markerProfessor.hideObjects();
        bg.changeObjectOnMarker(markerProfessor, markerWeglanWapnia);
        markerProfessor.reset();

        markerWeglanWapnia.showObjects();

        markerWeglanWapnia.showTracker("markerWeglanWapnia");
        StartCoroutine(NextStepOnCheckPoint());
    }

    /// <summary>
    /// step02_1 to step02_3 each reveal one more marker with its tracker text and then wait for the
    /// next checkpoint.
    /// </summary>
    void step02_1() {
        if (IsFirst() && GlDeb.step) Debug.Log("Play SEQUENCE: step02_1");

        markerWodaWapienna.showObjects();

        markerWodaWapienna.showTracker("markerWodaWapienna");
        StartCoroutine(NextStepOnCheckPoint());
    }

    void step02_2() {
        if (IsFirst() && GlDeb.step) Debug.Log("Play SEQUENCE: step02_2");

        markerZestaw.showObjects();

        markerZestaw.showTracker("markerZestaw");
        StartCoroutine(NextStepOnCheckPoint());
    }

    void step02_3() {
        if (IsFirst() && GlDeb.step) Debug.Log("Play SEQUENCE: step02_3");

        markerPalnik.showObjects();

        markerPalnik.showTracker("markerPalnik");
        StartCoroutine(NextStepOnCheckPoint());
    }

    /// <summary>
    /// This last reveal waits for audio to end instead of a checkpoint before step03 starts.
    /// </summary>
    void step02_4() {
        if (IsFirst() && GlDeb.step) Debug.Log("Play SEQUENCE: step02_4");

        markerStatyw.showObjects();

        markerStatyw.showTracker("markerStatyw");
        StartCoroutine(NextStepOnEndAudio());
    }

    void step03() {
        if (IsFirst())
        {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step03");
            textManager.playVoice("experiment-38_step-03");
        }
        StartCoroutine(NextStepOnEndAudio());
    }

    /// <summary>
    /// The voice line starts once, but the connection check runs on every call. Only when
    /// markerStatyw and markerWeglanWapnia are connected does the first sequence play, and the step
    /// advances after it ends.
    /// </summary>
    void step04() {
        if (IsFirst())
        {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step04");
            textManager.playVoice("experiment-38_step-04");
        }       

        if (isConnected(markerStatyw, markerWeglanWapnia)) {
            Sequence1StatywWeglanWapnia.Play();
            StartCoroutine(NextStepOnEndSequence(Sequence1StatywWeglanWapnia));
        }
    }

    /// <summary>
    /// Shows the tracker1 label for the step04 result, then waits for markerStatyw to connect with
    /// markerZestaw.
    /// </summary>
    void step05() {
        if (IsFirst()) {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step05");
            textManager.playSfx(SFXType.Marker2D);
            tracker1.showTracker(0, textManager.texts["trackerWeglanWapnia"].text);
            textManager.playVoice("experiment-38_step-05");
        }

        if (isConnected(markerStatyw, markerZestaw)) {
            Sequence2StatywZestaw.Play();
            StartCoroutine(NextStepOnEndSequence(Sequence2StatywZestaw));
        }
    }

    /// <summary>
    /// Before the next pairing, markerZestaw is hidden, unregistered and reset, and markerStatyw
    /// gets a second tracker text keyed markerStatyw2.
    /// </summary>
    void step06() {
        if (IsFirst())
        {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step06");
            textManager.playVoice("experiment-38_step-06");

            markerZestaw.hideObjects();
            bg.unregisterMarker(markerZestaw);
            markerZestaw.reset();
            markerStatyw.showTracker("markerStatyw2");
        }

        if (isConnected(markerStatyw, markerWodaWapienna)) {
            Sequence3StatywWodaWapienna.Play();
            StartCoroutine(NextStepOnEndSequence(Sequence3StatywWodaWapienna));
        }
    }

    /// <summary>
    /// Shows the tracker2 label for the step06 result, then waits for markerStatyw to connect with
    /// markerPalnik.
    /// </summary>
    void step07() {
        if (IsFirst()) {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step07");
            textManager.playSfx(SFXType.Marker2D);
            tracker2.showTracker(0, textManager.texts["trackerWodaWapienna"].text);
            textManager.playVoice("experiment-38_step-07");
        }

        if (isConnected(markerStatyw, markerPalnik)) {
            Sequence4StatywPalnik.Play();
            StartCoroutine(NextStepOnEndSequence(Sequence4StatywPalnik));
        }
    }

    /// <summary>
    /// Replaces the tracker2 label with the trackerWodaWapiennaZm text and removes markerPalnik in
    /// the same hide, unregister, reset order that step06 uses for markerZestaw. It then advances
    /// when the voice ends.
    /// </summary>
    void step08() {
        if (IsFirst())
        {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step08");
            textManager.playSfx(SFXType.Marker2D);
            tracker2.showTracker(0, textManager.texts["trackerWodaWapiennaZm"].text);
            textManager.playVoice("experiment-38_step-08");
            
            markerPalnik.hideObjects();
            bg.unregisterMarker(markerPalnik);
            markerPalnik.reset();
        }
        StartCoroutine(NextStepOnEndAudio());
    }

    /// <summary>
    /// step09 and step10 only play their voice lines and advance when the audio ends; step10 is the
    /// last registered step.
    /// </summary>
    void step09() {
        if (IsFirst())
        {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step09");
            textManager.playVoice("experiment-38_step-09");
        }
        StartCoroutine(NextStepOnEndAudio());
    }

    void step10() {
        if (IsFirst())
        {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step10");
            textManager.playVoice("experiment-38_step-10");
        }
        StartCoroutine(NextStepOnEndAudio());
    }
}
