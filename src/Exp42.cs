/*
 * Runs a scripted experiment as ordered step methods. The steps wait for enough cards in view,
 * play an optional professor intro and reveal each marker with a tracker label. A chain of steps
 * then each waits for one specific marker pair to be connected, plays its sequence and advances
 * when that sequence ends. Between the connection steps, narration steps play clips and show text
 * labels on tracker_v1 and tracker_v2. Unlike Exp41, no state is shared between steps; the
 * registration order alone decides which connection is expected next.
 */
using UnityEngine;

public class Exp42 : Experiment {
    public USSequencer Sequence0Palnik;
    public USSequencer Sequence1SpoonSulphur;
    public USSequencer Sequence2BlazerSpoon;
    public USSequencer Sequence3SpoonFlaskO2;
    public USSequencer Sequence4FlaskO2Water;
    public USSequencer Sequence5PaperFlaskO2;
    public TrackerVert tracker_v1;
    public TrackerVert tracker_v2;
    public Marker markerBlazer;
    public Marker markerFlaskO2;
    public Marker markerPaper;
    public Marker markerSpoon;
    public Marker markerSulphur;
    public Marker markerWater;
    public GameObject burner_smallOn;
    public GameObject burner_normalOn;
    /// <summary>
    /// Both particle systems get different start speed and size in initialization when the scale is
    /// small.
    /// </summary>
    public ParticleSystem particleMale;
    public ParticleSystem particleWieksze;
    string customAnimation = "CustomAnimation";

    /// <summary>
    /// Steps run in registration order, and the professor intro is included only when
    /// GameStatic.playIntroProfessor is set. After that, a GameStatic.scale below 0.9 swaps in the
    /// small burner. For example, scale 0.8 activates burner_smallOn, disables burner_normalOn,
    /// sets both start speeds to 0.7, and sets start sizes to 1 and 2. At 0.9 or above, the scene's
    /// values stay as they are.
    /// </summary>
    protected override void initialization() {
        base.initialization();
        addStep(waitForMarkers);
        if (GameStatic.playIntroProfessor) {
            addStep(step01);
            addStep(stop);
            addStep(step01a);
            addStep(step01b);
        }
        addStep(step02a);
        addStep(step02_0);
        addStep(step02_1);
        addStep(step02_2);
        addStep(step02_4);
        addStep(step02_5);
        addStep(step02_6);
        addStep(step04);
        addStep(step04a);
        addStep(step05);
        addStep(step05b);
        addStep(step05c);
        addStep(step05d);
        addStep(step07);
        addStep(step07a);
        addStep(step07b);
        addStep(step08);
        addStep(step09);
        addStep(step10);
        block = false;
        if(GameStatic.scale < 0.9) {
            burner_smallOn.SetActive(true);
            burner_normalOn.SetActive(false);
            particleMale.startSpeed = 0.7f;
            particleMale.startSize = 1f;
            particleWieksze.startSpeed = 0.7f;
            particleWieksze.startSize = 2f;
        }
    }


    /// <summary>
    /// Once the required card count is visible, the markers are hidden and registered.
    /// Sequence0Palnik starts right then, before any step asks for a connection.
    /// </summary>
    private void waitForMarkers() {
        if(IsFirst()) {
            textManager.setWhiteMessageOnTag("showCards");
            textManager.setTitleMessage();
            textManager.showSymbol(SymbolType.SymbolIntro);
        }
        if(bg.getMarkerNumberInView() >= textManager.howMuchCards()) {
            textManager.hideSymbol(SymbolType.SymbolIntro);
            markerProfessor.hideObjects();
            bg.registerMarkerOnFreeId(markerProfessor);
            // markerSulphur is hidden but not registered here. step02_0 passes it, together with
            // markerProfessor, to bg.changeObjectOnMarker instead.
            markerSulphur.hideObjects();
            markerBlazer.hideObjects();
            bg.registerMarkerOnFreeId(markerBlazer);
            markerFlaskO2.hideObjects();
            bg.registerMarkerOnFreeId(markerFlaskO2);
            markerPaper.hideObjects();
            bg.registerMarkerOnFreeId(markerPaper);
            markerSpoon.hideObjects();
            bg.registerMarkerOnFreeId(markerSpoon);
            Sequence0Palnik.Play();
            markerWater.hideObjects();
            bg.registerMarkerOnFreeId(markerWater);
            NextStep();
        }
    }

    private void next_step() {
        NextStep();
    }

    /// <summary>
    /// Same intro pattern as Exp41: the step advances only on the first call and only when
    /// animatorProf tests true.
    /// </summary>
    private void step01() {
        markerProfessor.showObjects();
        if(animatorProf && IsFirst()) {
            if(GlDeb.step) Debug.Log("Play SEQUENCE: step01");
            animatorProf.SetInteger(customAnimation, 2);
            NextStep();
        }
    }

    private void stop() {
        if(IsFirst() && GlDeb.step) Debug.Log("Stop");
    }

    private void next() {
        NextStep();
    }

    private void step01a() {
        if(IsFirst()) {
            if(GlDeb.step) Debug.Log("Play SEQUENCE: step01a");
            textManager.playVoice("experiment-42_step-01");
            StartCoroutine(NextStepOnEndAudio());
        }
    }

    private void step01b() {
        if(animatorProf && IsFirst()) {
            animatorProf.SetInteger(customAnimation, 3);
        }
        sequenceExitProfesor.Play();
        StartCoroutine(NextStepOnEndSequence(sequenceExitProfesor));
    }

    /// <summary>
    /// Plays clip 02 once. The advance, like those of the reveal steps that follow, waits on
    /// NextStepOnCheckPoint.
    /// </summary>
    private void step02a() {
        if(IsFirst()) {
            if(GlDeb.step) Debug.Log("Play SEQUENCE: step02a");
            textManager.playVoice("experiment-42_step-02");
        }
        StartCoroutine(NextStepOnCheckPoint());
    }

    /// <summary>
    /// Reveal order is sulphur, water, flask, blazer, spoon and then paper, each shown with its own
    /// tracker label.
    /// </summary>
    private void step02_0() {
        if(IsFirst() && GlDeb.step) Debug.Log("Play SEQUENCE: step02_0");
        markerProfessor.hideObjects();
        bg.changeObjectOnMarker(markerProfessor, markerSulphur);
        markerProfessor.reset();
        markerSulphur.showObjects();
        markerSulphur.showTracker("markerSulphur");
        StartCoroutine(NextStepOnCheckPoint());
    }

    private void step02_1() {
        if(IsFirst() && GlDeb.step) Debug.Log("Play SEQUENCE: step02_1");
        markerWater.showObjects();
        markerWater.showTracker("markerWater");
        StartCoroutine(NextStepOnCheckPoint());
    }

    private void step02_2() {
        if(IsFirst() && GlDeb.step) Debug.Log("Play SEQUENCE: step02_2");
        markerFlaskO2.showObjects();
        markerFlaskO2.showTracker("markerFlaskO2");
        StartCoroutine(NextStepOnCheckPoint());
    }

    private void step02_4() {
        if(IsFirst() && GlDeb.step) Debug.Log("Play SEQUENCE: step02_4");
        markerBlazer.showObjects();
        markerBlazer.showTracker("markerBlazer");
        StartCoroutine(NextStepOnCheckPoint());
    }

    private void step02_5() {
        if(IsFirst() && GlDeb.step) Debug.Log("Play SEQUENCE: step02_5");
        markerSpoon.showObjects();
        markerSpoon.showTracker("markerSpoon");
        StartCoroutine(NextStepOnCheckPoint());
    }

    private void step02_6() {
        if(IsFirst() && GlDeb.step) Debug.Log("Play SEQUENCE: step02_6");
        markerPaper.showObjects();
        markerPaper.showTracker("markerPaper");
        // The final reveal advances at the end of audio instead of at a checkpoint.
        StartCoroutine(NextStepOnEndAudio());
    }

    /// <summary>
    /// Start of the connection chain: spoon with sulphur here, then blazer with spoon, spoon with
    /// flask, flask with water, and paper with flask. Each step polls isConnected on every call and
    /// advances when its sequence ends, so the pairs are only accepted in this order.
    /// </summary>
    private void step04() {
        if(IsFirst()) {
            if(GlDeb.step) Debug.Log("Play SEQUENCE: step04");
            textManager.playVoice("experiment-42_step-03");
        }
        if(isConnected(markerSpoon, markerSulphur)) {
            Sequence1SpoonSulphur.Play();
            StartCoroutine(NextStepOnEndSequence(Sequence1SpoonSulphur));
        }
    }

    private void step04a() {
        if(IsFirst() && GlDeb.step) Debug.Log("Play SEQUENCE: step04a");
        StartCoroutine(NextStepOnEndAudio());
    }

    private void step05() {
        if(IsFirst()) {
            if(GlDeb.step) Debug.Log("Play SEQUENCE: step05");
            textManager.playVoice("experiment-42_step-04");
        }
        if(isConnected(markerBlazer, markerSpoon)) {
            Sequence2BlazerSpoon.Play();
            StartCoroutine(NextStepOnEndSequence(Sequence2BlazerSpoon));
        }
    }

    /// <summary>
    /// Plays no clip of its own and only waits for the spoon to meet the flask.
    /// </summary>
    private void step05b() {
        if(IsFirst() && GlDeb.step) Debug.Log("Play SEQUENCE: step05b");
        if(isConnected(markerSpoon, markerFlaskO2)) {
            Sequence3SpoonFlaskO2.Play();
            StartCoroutine(NextStepOnEndSequence(Sequence3SpoonFlaskO2));
        }
    }

    /// <summary>
    /// Setup runs once: it relabels markerFlaskO2's tracker, plays narration and the Marker2D
    /// effect, and shows the trackerSO2 text in tracker_v1 at index 0. The step then advances when
    /// audio ends.
    /// </summary>
    private void step05c() {
        if(IsFirst()) {
            if(GlDeb.step) Debug.Log("Play SEQUENCE: step05c");
            markerFlaskO2.showTracker("trackerFlask");
            textManager.playVoice("experiment-42_step-05");
            textManager.playSfx(SFXType.Marker2D);
            tracker_v1.showTracker(0, textManager.texts["trackerSO2"].text);
        }
        StartCoroutine(NextStepOnEndAudio());
    }

    private void step05d() {
        if(IsFirst()) {
            if(GlDeb.step) Debug.Log("Play SEQUENCE: step05d");
            textManager.playVoice("experiment-42_step-06");
        }
        StartCoroutine(NextStepOnEndAudio());
    }

    private void step07() {
        if(IsFirst()) {
            if(GlDeb.step) Debug.Log("Play SEQUENCE: step07");
            textManager.playVoice("experiment-42_step-07");
        }
        if(isConnected(markerFlaskO2, markerWater)) {
            Sequence4FlaskO2Water.Play();
            StartCoroutine(NextStepOnEndSequence(Sequence4FlaskO2Water));
        }
    }

    /// <summary>
    /// Same once-only pattern as step05c: water tracker relabel, narration, the Marker2D effect,
    /// and the trackerH2SO3 text at index 0 of tracker_v1.
    /// </summary>
    private void step07a() {
        if(IsFirst()) {
            if(GlDeb.step) Debug.Log("Play SEQUENCE: step07a");
            markerWater.showTracker("trackerWater2");
            textManager.playVoice("experiment-42_step-08");
            textManager.playSfx(SFXType.Marker2D);
            tracker_v1.showTracker(0, textManager.texts["trackerH2SO3"].text);
        }
        StartCoroutine(NextStepOnEndAudio());
    }

    /// <summary>
    /// Only waits for current audio to end.
    /// </summary>
    private void step07b() {
        if(IsFirst() && GlDeb.step) Debug.Log("Play SEQUENCE: step07b");
        StartCoroutine(NextStepOnEndAudio());
    }

    private void step08() {
        if(IsFirst()) {
            if(GlDeb.step) Debug.Log("Play SEQUENCE: step08");
            textManager.playVoice("experiment-42_step-09");
        }
        if(isConnected(markerPaper, markerFlaskO2)) {
            Sequence5PaperFlaskO2.Play();
            StartCoroutine(NextStepOnEndSequence(Sequence5PaperFlaskO2));
        }
    }

    /// <summary>
    /// The paper label goes to tracker_v2 at index 0, leaving tracker_v1 as set in step07a.
    /// </summary>
    private void step09() {
        if(IsFirst()) {
            if(GlDeb.step) Debug.Log("Play SEQUENCE: step09");
            textManager.playVoice("experiment-42_step-11");
            textManager.playSfx(SFXType.Marker2D);
            tracker_v2.showTracker(0, textManager.texts["trackerPaper"].text);
        }
        StartCoroutine(NextStepOnEndAudio());
    }

    /// <summary>
    /// Final narration. The flow advances when the clip ends.
    /// </summary>
    private void step10() {
        if(IsFirst()) {
            if(GlDeb.step) Debug.Log("Play SEQUENCE: step10");
            textManager.playVoice("experiment-42_step-10");
        }
        StartCoroutine(NextStepOnEndAudio());
    }
}
