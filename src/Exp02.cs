/*
 * Drives a marker-card lesson as a fixed list of step methods that the Experiment base class
 * advances one at a time. After waiting for enough cards and registering the reagent markers
 * hidden, it can play the professor intro. It then reveals the stand and four reagent markers with
 * fixed string labels, pairing each voice step with a reveal step. Four connection steps play a
 * sequencer when the matching reagent marker reaches markerStand, and a closing step writes three
 * fixed text entries into the tracker in one go.
 */
using UnityEngine;

public class Exp02 : Experiment
{

    /// <summary>
    /// Played by step07, step08, step09 and step10, each after its reagent marker is connected to
    /// markerStand.
    /// </summary>
    public USSequencer fenoStand;
    public USSequencer HClStand;
    public USSequencer wodaStand;
    public USSequencer NaOHStand;

    /// <summary>
    /// waitFor5Markers hides and registers the four reagent markers and markerProfessor.
    /// markerStand is reached through changeObjectOnMarker in step02a.
    /// </summary>
    public Marker markerStand;
    public Marker markerHCl;
    public Marker markerNaOH;
    public Marker markerFeno;
    public Marker markerH2O;

    /// <summary>
    /// All three rows are written together in step11.
    /// </summary>
    public TrackerVert tracker;

    /// <summary>
    /// Animator parameter name set by step01 and step01b.
    /// </summary>
    string customAnimation = "CustomAnimation";

    protected override void initialization()
    {
        // Setup in the base class runs before any step is added, and block is only set to false
        // once the list is complete.
        base.initialization();
        addStep(waitFor5Markers);


        // As in Exp01, the intro steps are added only when playIntroProfessor is true.
        if (GameStatic.playIntroProfessor)
        {

            addStep(step01);
            addStep(stop);
            addStep(step01a);
            addStep(step01b);
        }

        addStep(step02);
        addStep(step02a);
        addStep(step03);
        addStep(step03a);
        addStep(step04);
        addStep(step04a);
        addStep(step05);
        addStep(step05a);
        addStep(step06);
        addStep(step06a);
        addStep(step07);
        addStep(step08);
        addStep(step09);
        addStep(step10);
        addStep(step11);
        addStep(step11a);


        block = false;

    }



    /// <summary>
    /// First-call setup shows the card prompt. Every call compares the markers in view with
    /// howMuchCards(), so the step stays put until the count is reached, for example 5 of 5.
    /// </summary>
    void waitFor5Markers()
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
            // Each marker is registered after hideObjects, so it stays hidden until its reveal
            // step.
            bg.registerMarkerOnFreeId(markerProfessor);

            markerHCl.hideObjects();
            bg.registerMarkerOnFreeId(markerHCl);

            markerNaOH.hideObjects();
            bg.registerMarkerOnFreeId(markerNaOH);

            markerH2O.hideObjects();
            bg.registerMarkerOnFreeId(markerH2O);

            markerFeno.hideObjects();
            bg.registerMarkerOnFreeId(markerFeno);


            NextStep();
        }
    }

    void step01()
    {
        markerProfessor.showObjects();

        if (animatorProf != null && IsFirst())
        {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step01");
            // NextStep is inside the guard, so a null animatorProf keeps this step from advancing.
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
            textManager.playVoice("experiment-02_step-01");
            StartCoroutine(NextStepOnEndAudio());
        }
    }

    void step01b()
    {
        // Only the animation change depends on animatorProf and the first call. The exit sequence
        // plays and its wait starts regardless.
        if (animatorProf != null && IsFirst()) animatorProf.SetInteger(customAnimation, 03);

        sequenceExitProfesor.Play();
        StartCoroutine(NextStepOnEndSequence(sequenceExitProfesor));

    }

    void step02()
    {
        if (IsFirst())
        {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step02");
            textManager.playVoice("experiment-02_step-02");

        }

        // Voice steps advance on a checkpoint, not on the end of their audio.
        StartCoroutine(NextStepOnCheckPoint());
    }

    void step02a()
    {
        if (IsFirst())
        {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step02a()");

            // The professor marker is reset after changeObjectOnMarker and before markerStand
            // shows its objects and "stand" label.
            bg.changeObjectOnMarker(markerProfessor, markerStand);
            markerProfessor.reset();

            markerStand.showObjects();
            markerStand.showTracker("stand");
        }

        StartCoroutine(NextStepOnEndAudio());
    }

    void step03()
    {

        if (IsFirst())
        {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step03()");
            textManager.playVoice("experiment-02_step-03");
        }

        StartCoroutine(NextStepOnCheckPoint());
    }

    void step03a()
    {

        if (IsFirst())
        {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step03a()");
            markerHCl.showObjects();
            // Labels here are plain strings ("HCL", "NAOH", "Woda", "Feno"), not Chemicals values
            // as in Exp01.
            markerHCl.showTracker("HCL");
        }

        StartCoroutine(NextStepOnEndAudio());
    }

    void step04()
    {
        if (IsFirst())
        {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step04()");
            textManager.playVoice("experiment-02_step-04");
        }

        StartCoroutine(NextStepOnCheckPoint());
    }

    void step04a()
    {

        if (IsFirst())
        {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step03a()");
            markerNaOH.showObjects();
            markerNaOH.showTracker("NAOH");
        }

        StartCoroutine(NextStepOnEndAudio());
    }

    void step05()
    {
        if (IsFirst())
        {
            textManager.playVoice("experiment-02_step-05");
            if (GlDeb.step)
                Debug.Log("Play SEQUENCE: step05()");
        }

        StartCoroutine(NextStepOnCheckPoint());
    }

    void step05a()
    {

        if (IsFirst())
        {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step05a()");
            markerH2O.showObjects();
            markerH2O.showTracker("Woda");
        }

        StartCoroutine(NextStepOnEndAudio());
    }

    void step06()
    {
        if (IsFirst())
        {
            textManager.playVoice("experiment-02_step-06");
            if (GlDeb.step)
                Debug.Log("Play SEQUENCE: step06");
        }

        StartCoroutine(NextStepOnCheckPoint());
    }

    void step06a()
    {

        if (IsFirst())
        {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step05a()");
            markerFeno.showObjects();
            // markerFeno is revealed last, in its own step after step06's voice line, so it
            // appears only after the other three reagents.
            markerFeno.showTracker("Feno");
        }

        StartCoroutine(NextStepOnEndAudio());
    }

    void step07()
    {

        if (IsFirst())
        {
            // Connection steps have no follow-up wait step. Each one advances straight into the
            // next once its sequence ends.
            textManager.playVoice(false, "experiment-02_step-07", true);
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step07");
        }

        // Checked on each call. Nothing plays until markerFeno and markerStand are connected.
        if (isConnected(markerFeno, markerStand))
        {
            fenoStand.Play();
            StartCoroutine(NextStepOnEndSequence(fenoStand));
        }

    }


    void step08()
    {

        if (IsFirst())
        {
            textManager.playVoice(false, "experiment-02_step-08", true);
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step08");
        }

        if (isConnected(markerHCl, markerStand))
        {
            HClStand.Play();
            StartCoroutine(NextStepOnEndSequence(HClStand));
        }

    }


    void step09()
    {

        if (IsFirst())
        {
            textManager.playVoice(false, "experiment-02_step-09", true);
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step09");
        }

        if (isConnected(markerH2O, markerStand))
        {
            wodaStand.Play();
            StartCoroutine(NextStepOnEndSequence(wodaStand));
        }
    }


    void step10()
    {

        if (IsFirst())
        {
            textManager.playVoice(false, "experiment-02_step-10", true);
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step10");
        }

        if (isConnected(markerNaOH, markerStand))
        {
            NaOHStand.Play();
            StartCoroutine(NextStepOnEndSequence(NaOHStand));
        }

    }


    void step11()
    {
        if (IsFirst())
        {
            textManager.playVoice("experiment-02_step-11");
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step11)");
            textManager.playSfx(SFXType.Marker2D);
            // All three rows are filled in a single first call, each preceded by the same sound
            // effect, using fixed keys into textManager.texts.
            tracker.showTracker(0, textManager.texts["Feno+HCL"].text);
            textManager.playSfx(SFXType.Marker2D);
            tracker.showTracker(1, textManager.texts["Feno+Woda"].text);
            textManager.playSfx(SFXType.Marker2D);
            tracker.showTracker(2, textManager.texts["Feno+NAOH"].text);
            StartCoroutine(NextStepOnCheckPoint());
        }
    }

    void step11a()
    {
        if (IsFirst())
        {
            // Closing step that only waits for audio to end.
            StartCoroutine(NextStepOnEndAudio());
        }
    }



}
