/*
 * Runs the temperature and pressure experiment as a fixed list of steps, added in initialization
 * and moved on through NextStep and the NextStepOn... coroutines. Once enough cards are visible,
 * the markers' objects are hidden and most are registered, the optional professor intro plays, and
 * the iodine, beaker, tripod, ice and burner markers are revealed in turn. Steps 03 to 06 each
 * wait for a pair of markers to be connected, play that pair's sequence and advance when it ends.
 * Along the way the burner, and then the beaker, are removed once their part is done. The last
 * three steps are narration only.
 */
using UnityEngine;

/**
 * Código da experiência Temperatura e Pressão
 */
public class Exp31 : Experiment {
    // SEQUENCERS
    public USSequencer sequence1IodineBeaker;
    public USSequencer sequence2BurnerTripod;
    public USSequencer sequence3BeakerTripod;
    public USSequencer sequence4TripodIce;
    
    // MARKERS
    public Marker markerBeaker;
    public Marker markerBurner;
    public Marker markerIce;
    public Marker markerIodine;
    public Marker markerTripod;

    /// <summary>
    /// The only tracker; step04 fills it with the text stored under markerIodine.
    /// </summary>
    public TrackerVert tracker_v1;

    /// <summary>
    /// Two burner flame variants; initialization picks the small one at small scales.
    /// </summary>
    public GameObject burner_normalOn;
    public GameObject burner_smallOn;

    string customAnimation = "CustomAnimation";

    protected override void initialization() {
        base.initialization();

        // CUSTOMIZADO:
        addStep(waitForMarkers);

        if (GameStatic.playIntroProfessor) {
            addStep(step01);
            addStep(stop);
            addStep(step01a);
            addStep(step01b);
        }

        addStep(step02);
        addStep(step02_1);
        addStep(step02_2);
        addStep(step02_3);
        addStep(step02_4);
        addStep(step02_5);
        addStep(step03);
        addStep(step04);
        addStep(step05);
        addStep(step06);
        addStep(step07);
        addStep(step08);
        addStep(step09);
        block = false;

        // With GameStatic.scale below 0.9 (for example 0.8), the small flame is enabled and the
        // normal one disabled. At 0.9 or above, both keep whatever state they already have.
        if (GameStatic.scale < 0.9) {
            burner_smallOn.SetActive(true);
            burner_normalOn.SetActive(false);
        }

    }

    void waitForMarkers() {
        // initial message
        if (IsFirst()) {
            textManager.setWhiteMessageOnTag("showCards");
            textManager.setTitleMessage();
            textManager.showSymbol(SymbolType.SymbolIntro);

        }

        // Same card-count gate as Exp30. markerIodine is hidden but not registered, because
        // step02_1 hands markerProfessor over to it.
        if (bg.getMarkerNumberInView() >= textManager.howMuchCards()) {
            textManager.hideSymbol(SymbolType.SymbolIntro);

            markerProfessor.hideObjects();
            bg.registerMarkerOnFreeId(markerProfessor);


            markerIodine.hideObjects();


            markerBeaker.hideObjects();
            bg.registerMarkerOnFreeId(markerBeaker);


            markerBurner.hideObjects();
            bg.registerMarkerOnFreeId(markerBurner);


            markerIce.hideObjects();
            bg.registerMarkerOnFreeId(markerIce);


            markerTripod.hideObjects();
            bg.registerMarkerOnFreeId(markerTripod);

            NextStep();
        }
    }

    void step01() {
        markerProfessor.showObjects();

        // NextStep is called only inside the guard, so a null animatorProf leaves this step
        // showing the professor without advancing.
        if (animatorProf != null && IsFirst()) {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step01");

            animatorProf.SetInteger(customAnimation, 2);

            NextStep();
        }
    }

    /// <summary>
    /// Only logs and never calls NextStep, so leaving this step depends on a NextStep call from
    /// outside it.
    /// </summary>
    void stop() {
        if (IsFirst() && GlDeb.step) Debug.Log("Stop");
    }

    void next() {
        NextStep();
    }

    void step01a() {
        if (IsFirst()) {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step01a");
            textManager.playVoice("experiment-31_step-01");
            StartCoroutine(NextStepOnEndAudio());
        }
    }

    void step01b() {
        if (animatorProf != null && IsFirst()) {
            animatorProf.SetInteger(customAnimation, 3);
        }

        // The exit sequence plays even without an animator, and the list advances when it
        // finishes.
        sequenceExitProfesor.Play();
        StartCoroutine(NextStepOnEndSequence(sequenceExitProfesor));
    }

    void step02() {
        if (IsFirst()) {
            if(GlDeb.step) Debug.Log("Play SEQUENCE: step02");
            textManager.playVoice("experiment-31_step-02");
        }

        // The reveal steps here advance through NextStepOnCheckPoint in both modes, instead of the
        // fixed 0.5 delay Exp30 uses.
        StartCoroutine(NextStepOnCheckPoint());
    }

    void step02_1() {
        if (IsFirst() && GlDeb.step) Debug.Log("Play SEQUENCE: step02_1");
        markerProfessor.hideObjects();
        // The professor objects are hidden and both markers go to bg.changeObjectOnMarker before
        // markerIodine is shown.
        bg.changeObjectOnMarker(markerProfessor, markerIodine);
        markerProfessor.reset();


        markerIodine.showObjects();
        markerIodine.showTracker("markerIodine");

        StartCoroutine(NextStepOnCheckPoint());
    }

    void step02_2() {
        if (IsFirst() && GlDeb.step) Debug.Log("Play SEQUENCE: step02_2");

        markerBeaker.showObjects();
        markerBeaker.showTracker("markerBeaker");

        StartCoroutine(NextStepOnCheckPoint());
    }

    void step02_3() {
        if (IsFirst() && GlDeb.step) Debug.Log("Play SEQUENCE: step02_3");

        markerTripod.showObjects();
        markerTripod.showTracker("markerTripod");

        StartCoroutine(NextStepOnCheckPoint());
    }

    void step02_4() {
        if (IsFirst() && GlDeb.step) Debug.Log("Play SEQUENCE: step02_4");

        markerIce.showObjects();
        markerIce.showTracker("markerIce");

        StartCoroutine(NextStepOnCheckPoint());
    }

    void step02_5() {
        if (IsFirst() && GlDeb.step) Debug.Log("Play SEQUENCE: step02_5");
        
        markerBurner.showObjects();
        markerBurner.showTracker("markerBurner");

        // The last reveal waits for the end of audio instead of a checkpoint.
        StartCoroutine(NextStepOnEndAudio());
    }

    /// <summary>
    /// Conecta as iodetos ao béquer
    /// </summary>
    void step03() {
        if (IsFirst()) {
            if(GlDeb.step) Debug.Log("Play SEQUENCE: step03");

            textManager.playVoice("experiment-31_step-03");
        }

        // The sequence plays, and the advance is scheduled, only once the beaker and iodine
        // markers are connected.
        if (isConnected(markerBeaker, markerIodine)) {
            sequence1IodineBeaker.Play();
            StartCoroutine(NextStepOnEndSequence(sequence1IodineBeaker));
        }
    }

    void step04() {
        if (IsFirst()) {
            if(GlDeb.step) Debug.Log("Play SEQUENCE: step04");
            textManager.playSfx(SFXType.Marker2D);
            // Shows the iodine label on tracker_v1 once, then waits for the burner and tripod to
            // be connected.
            tracker_v1.showTracker(0, textManager.texts["markerIodine"].text);
            textManager.playVoice("experiment-31_step-04");
        }

        if (isConnected(markerBurner, markerTripod)) {
            sequence2BurnerTripod.Play();
            StartCoroutine(NextStepOnEndSequence(sequence2BurnerTripod));
        }
    }

    void step05() {
        if (IsFirst()) {
            if(GlDeb.step) Debug.Log("Play SEQUENCE: step05");
            // Switches the tripod label to markerTripod2. The burner has done its part, so it is
            // hidden, unregistered from bg and reset.
            markerTripod.showTracker("markerTripod2");
            textManager.playVoice("experiment-31_step-05");
            
            markerBurner.hideObjects();
            bg.unregisterMarker(markerBurner);
            markerBurner.reset();
        }

        // Now waits for the beaker to be connected to the tripod.
        if (isConnected(markerBeaker, markerTripod)) {
            sequence3BeakerTripod.Play();
            StartCoroutine(NextStepOnEndSequence(sequence3BeakerTripod));
        }
    }

    void step06() {
        if (IsFirst()) {
            if(GlDeb.step) Debug.Log("Play SEQUENCE: step06");
            textManager.playVoice("experiment-31_step-06");

            // The beaker is removed the same way the burner was in step05, before the tripod is
            // checked against the ice.
            markerBeaker.hideObjects();
            bg.unregisterMarker(markerBeaker);
            markerBeaker.reset();
        }

        if (isConnected(markerTripod, markerIce)) {
            sequence4TripodIce.Play();
            StartCoroutine(NextStepOnEndSequence(sequence4TripodIce));
        }
    }

    void step07() {
        if (IsFirst()) {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step07");
            textManager.playVoice("experiment-31_step-07");
        }

        StartCoroutine(NextStepOnEndAudio());
    }

    void step08() {
        if (IsFirst()) {

            if(GlDeb.step) Debug.Log("Play SEQUENCE: step08");
            textManager.playVoice("experiment-31_step-08");
        }
        StartCoroutine(NextStepOnEndAudio());
    }

    void step09() {
        if (IsFirst()) {
            if(GlDeb.step) Debug.Log("Play SEQUENCE: step09");
            textManager.playVoice("experiment-31_step-09");
        }

        // Teacher mode advances after 14 whether or not the voice has ended; otherwise the list
        // waits for the step-09 audio.
        if (GameStatic.teacherMode) StartCoroutine(NextStepSec(14f));
        else StartCoroutine(NextStepOnEndAudio());
    }
}
