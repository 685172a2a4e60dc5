/*
 * Runs a lesson with three indicator markers and three stand markers, A, B and C, as an ordered
 * list of step methods advanced by the Experiment base class. After the marker-count gate and the
 * optional professor intro, six steps each reveal one marker and wait on a checkpoint. Then three
 * connection steps each play a sequencer once an indicator marker reaches its stand. Before each
 * of the second and third connection checks, and in step10, one vertical tracker gets its three
 * rows from fixed text keys.
 */
using UnityEngine;

public class Exp02b : Experiment
{

    /// <summary>
    /// Each sequencer is tied to one indicator and stand pair, checked in step07, step08 and step09
    /// in that order.
    /// </summary>
    public USSequencer Sequence1BlekitBroStatywA;
    public USSequencer Sequence2LakmusStatywB;
    public USSequencer Sequence3YamadaStatywC;

    public Marker MarkerBlekitBromotymolowy;
    public Marker MarkerLakmus;
    public Marker MarkerYamada;
    public Marker MarkerStatywA;
    public Marker MarkerStatywB;
    public Marker MarkerStatywC;

    /// <summary>
    /// trackerA is filled in step08, trackerB in step09 and trackerC in step10.
    /// </summary>
    public TrackerVert trackerA;
    public TrackerVert trackerB;
    public TrackerVert trackerC;

    string customAnimation = "CustomAnimation";

    /// <summary>
    /// As in the other experiments, the intro steps are added only when playIntroProfessor is true.
    /// </summary>
    protected override void initialization()
    {
        // The intro steps are inserted only when GameStatic.playIntroProfessor is true, right
        // after the marker gate.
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
        addStep(step02_1);
        addStep(step03);
        addStep(step04);
        addStep(step05);
        addStep(step06);
        addStep(step06_1);
        addStep(step07);
        addStep(step08);
        addStep(step09);
        addStep(step10);
        addStep(step11);
        block = false;

    }



    void waitForMarkers()
    {
        // Setup runs on the first call, while the count check runs on every call, so the step
        // waits until getMarkerNumberInView() reaches howMuchCards().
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

            // MarkerBlekitBromotymolowy is only hidden here. step02_1 shows it after
            // changeObjectOnMarker from markerProfessor.
            MarkerBlekitBromotymolowy.hideObjects();


            MarkerLakmus.hideObjects();
            bg.registerMarkerOnFreeId(MarkerLakmus);

            MarkerYamada.hideObjects();
            bg.registerMarkerOnFreeId(MarkerYamada);

            MarkerStatywA.hideObjects();
            bg.registerMarkerOnFreeId(MarkerStatywA);

            MarkerStatywB.hideObjects();
            bg.registerMarkerOnFreeId(MarkerStatywB);

            MarkerStatywC.hideObjects();
            bg.registerMarkerOnFreeId(MarkerStatywC);

            NextStep();
        }
    }
    void step01()
    {
        markerProfessor.showObjects();

        if (animatorProf != null && IsFirst())
        {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step01");
            // The advance is inside the guard, so a null animatorProf leaves this step waiting.
            animatorProf.SetInteger(customAnimation, 02);
            NextStep();


        }
    }

    void stop()
    {
        if (IsFirst())
        {
            if (GlDeb.step) Debug.Log("Stop");
        }
    }

    void next()
    {
        NextStep();
    }

    void step01a()
    {

        if (IsFirst())
        {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step01a");
            textManager.playVoice("experiment-02b_step-01");
            StartCoroutine(NextStepOnEndAudio());
        }
    }

    void step01b()
    {
        // The exit sequence plays and its wait starts whether or not animatorProf is set.
        if (animatorProf != null && IsFirst()) animatorProf.SetInteger(customAnimation, 03);

        sequenceExitProfesor.Play();
        StartCoroutine(NextStepOnEndSequence(sequenceExitProfesor));

    }

    void step02()
    {
        if (IsFirst())
        {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step02");
            // In teacher mode no voice is played, but the step still waits on a checkpoint.
            if (!GameStatic.teacherMode) textManager.playVoice("experiment-02b_step-02");

        }

        StartCoroutine(NextStepOnCheckPoint());
    }

    void step02_1()
    {
        if (IsFirst()) if (GlDeb.step) Debug.Log("Play SEQUENCE: step02_1");
        // These calls sit outside the IsFirst guard. Only the debug log is limited to the first
        // call.
        bg.changeObjectOnMarker(markerProfessor, MarkerBlekitBromotymolowy);
        markerProfessor.reset();

        MarkerBlekitBromotymolowy.showObjects();
        MarkerBlekitBromotymolowy.showTracker("MarkerBlekitBromotymolowy");
        StartCoroutine(NextStepOnCheckPoint());
    }

    /// <summary>
    /// Reveal steps from here to step06 each show one marker with its name as the label and wait on
    /// a checkpoint.
    /// </summary>
    void step03()
    {

        if (IsFirst()) if (GlDeb.step) Debug.Log("Play SEQUENCE: step03()");
        MarkerLakmus.showObjects();
        MarkerLakmus.showTracker("MarkerLakmus");
        StartCoroutine(NextStepOnCheckPoint());
    }

    void step04()
    {
        if (IsFirst()) if (GlDeb.step) Debug.Log("Play SEQUENCE: step04()");
        MarkerYamada.showObjects();
        MarkerYamada.showTracker("MarkerYamada");
        StartCoroutine(NextStepOnCheckPoint());
    }


    void step05()
    {

        if (IsFirst()) if (GlDeb.step) Debug.Log("Play SEQUENCE: step05()");
        MarkerStatywA.showObjects();
        MarkerStatywA.showTracker("MarkerStatywA");
        StartCoroutine(NextStepOnCheckPoint());
    }

    void step06()
    {

        if (IsFirst()) if (GlDeb.step) Debug.Log("Play SEQUENCE: step06");
        MarkerStatywB.showObjects();
        MarkerStatywB.showTracker("MarkerStatywB");
        StartCoroutine(NextStepOnCheckPoint());
    }

    void step06_1()
    {

        if (IsFirst()) if (GlDeb.step) Debug.Log("Play SEQUENCE: step06");
        MarkerStatywC.showObjects();
        MarkerStatywC.showTracker("MarkerStatywC");
        // The last reveal advances when audio ends rather than on a checkpoint.
        StartCoroutine(NextStepOnEndAudio());
    }

    void step07()
    {

        if (IsFirst())
        {
            // From here the steps play voice clips 03 to 07, so clip numbers do not match step
            // numbers.
            textManager.playVoice("experiment-02b_step-03");
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step07");
        }

        // Checked on each call. The step ends only after Sequence1BlekitBroStatywA finishes.
        if (isConnected(MarkerBlekitBromotymolowy, MarkerStatywA))
        {
            Sequence1BlekitBroStatywA.Play();
            StartCoroutine(NextStepOnEndSequence(Sequence1BlekitBroStatywA));
        }

    }


    void step08()
    {

        if (IsFirst())
        {
            textManager.playVoice("experiment-02b_step-04");
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step08");

            textManager.playSfx(SFXType.Marker2D);
            // trackerA's rows are written on step08's first call, before the MarkerLakmus and
            // MarkerStatywB connection check. Each row is preceded by the same sound effect.
            trackerA.showTracker(0, textManager.texts["trackerA1"].text);
            textManager.playSfx(SFXType.Marker2D);
            trackerA.showTracker(1, textManager.texts["trackerA2"].text);
            textManager.playSfx(SFXType.Marker2D);
            trackerA.showTracker(2, textManager.texts["trackerA3"].text);

        }

        if (isConnected(MarkerLakmus, MarkerStatywB))
        {
            Sequence2LakmusStatywB.Play();
            StartCoroutine(NextStepOnEndSequence(Sequence2LakmusStatywB));
        }


    }


    void step09()
    {

        if (IsFirst())
        {
            textManager.playVoice("experiment-02b_step-05");
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step09");

            textManager.playSfx(SFXType.Marker2D);
            // trackerB is filled the same way, keyed trackerB1 to trackerB3, at the start of the
            // MarkerYamada and MarkerStatywC check.
            trackerB.showTracker(0, textManager.texts["trackerB1"].text);
            textManager.playSfx(SFXType.Marker2D);
            trackerB.showTracker(1, textManager.texts["trackerB2"].text);
            textManager.playSfx(SFXType.Marker2D);
            trackerB.showTracker(2, textManager.texts["trackerB3"].text);

        }

        if (isConnected(MarkerYamada, MarkerStatywC))
        {
            Sequence3YamadaStatywC.Play();
            StartCoroutine(NextStepOnEndSequence(Sequence3YamadaStatywC));
        }

    }


    void step10()
    {


        if (IsFirst())
        {
            textManager.playVoice("experiment-02b_step-06");
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step10");

            textManager.playSfx(SFXType.Marker2D);
            // trackerC is filled with no connection check, and the step advances when audio ends.
            trackerC.showTracker(0, textManager.texts["trackerC1"].text);
            textManager.playSfx(SFXType.Marker2D);
            trackerC.showTracker(1, textManager.texts["trackerC2"].text);
            textManager.playSfx(SFXType.Marker2D);
            trackerC.showTracker(2, textManager.texts["trackerC3"].text);

            StartCoroutine(NextStepOnEndAudio());
        }
    }


    void step11()
    {

        if (IsFirst())
        {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step11");
            textManager.playVoice("experiment-02b_step-07");
        }

        // Final step: after its single voice line it only waits for audio to end.
        StartCoroutine(NextStepOnEndAudio());
    }
}
