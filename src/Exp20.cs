/*
 * Runs a seven-marker lab lesson as an ordered list of steps registered in initialization. It
 * opens with waitForMarkers, the optional professor intro, and a step02 series that reveals each
 * marker one at a time. From step04 to step10 the lesson is strictly linear: each step plays its
 * voice once, then waits for one specific pair of markers through isConnected, plays that pair's
 * sequence and advances when the sequence ends. A pairing made before its step is current is not
 * acted on. tracker_v1 slot 0 receives four successive beaker texts, and step11 closes with a last
 * narration.
 */
using UnityEngine;

public class Exp20 : Experiment
{

    /// <summary>
    /// Each sequencer is played by exactly one of step04 to step10, in field order.
    /// </summary>
    public USSequencer sequence1PipetteIodine;
    public USSequencer sequence2PipetteBeaker;
    public USSequencer sequence3CylinderAcid;
    public USSequencer sequence4CylinderBeaker;
    public USSequencer sequence5StarchBeaker;
    public USSequencer sequence6PeroxideCylinder;
    public USSequencer sequence7CylinderBeaker;
    public Marker markerAcid;
    public Marker markerBeaker;
    public Marker markerCylinder;
    public Marker markerIodine;
    public Marker markerPeroxide;
    public Marker markerPipette;
    public Marker markerStarch;
    /// <summary>
    /// Every showTracker call in this class uses slot 0, each time with a different text key.
    /// </summary>
    public TrackerVert tracker_v1;

    /// <summary>
    /// Name of the Animator integer parameter that step01 and step01b set on animatorProf.
    /// </summary>
    private string customAnimation = "CustomAnimation";

    protected override void initialization()
    {
        base.initialization();

        // The order of addStep calls is the run order, so waitForMarkers always runs first.
        addStep(waitForMarkers);
        // Same gating as Exp19: the professor intro runs only when playIntroProfessor is true, and
        // stop holds the sequence until it is advanced from outside.
        if (GameStatic.playIntroProfessor)
        {
            addStep(step01);
            addStep(stop);
            addStep(step01a);
            addStep(step01b);
        }
        addStep(step02);
        addStep(step02a);
        addStep(step02b);
        addStep(step02c);
        addStep(step02d);
        addStep(step02e);
        addStep(step02f);
        addStep(step02g);
        addStep(step03);
        addStep(step04);
        addStep(step05);
        addStep(step06);
        addStep(step07);
        addStep(step08);
        addStep(step09);
        addStep(step10);
        addStep(step10a);
        addStep(step11);

        block = false;
    }

    private void waitForMarkers()
    {
        if (IsFirst())
        {
            textManager.setWhiteMessageOnTag("showCards");
            textManager.setTitleMessage();
            textManager.showSymbol(SymbolType.SymbolIntro);
        }

        // The step stays here until the number of markers in view reaches howMuchCards; only then
        // are the markers hidden and registered.
        if (bg.getMarkerNumberInView() >= textManager.howMuchCards())
        {
            textManager.hideSymbol(SymbolType.SymbolIntro);

            markerProfessor.hideObjects ();
            bg.registerMarkerOnFreeId(markerProfessor);

            // The peroxide marker is hidden but not registered here; step02a places it on the
            // marker that markerProfessor held.
            markerPeroxide.hideObjects();

            markerAcid.hideObjects();
            bg.registerMarkerOnFreeId(markerAcid);

            markerBeaker.hideObjects();
            bg.registerMarkerOnFreeId(markerBeaker);

            markerCylinder.hideObjects();
            bg.registerMarkerOnFreeId(markerCylinder);

            markerIodine.hideObjects();
            bg.registerMarkerOnFreeId(markerIodine);

            markerPipette.hideObjects();
            bg.registerMarkerOnFreeId(markerPipette);

            markerStarch.hideObjects();
            bg.registerMarkerOnFreeId(markerStarch);

            NextStep();
        }

    }

    private void step01()
    {
        markerProfessor.showObjects();
        // NextStep sits inside this guard, so if animatorProf is not assigned, this step never
        // advances.
        if (animatorProf && IsFirst())
        {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step01");

            animatorProf.SetInteger(customAnimation, 2); // Fala Direita

            NextStep();
        }
    }
    private void stop()
    {
        if (IsFirst())
            if (GlDeb.step) Debug.Log("Stop");
    }
    private void next()
    {
        NextStep();
    }
    private void step01a()
    {
        if (IsFirst())
        {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step01a");
            textManager.playVoice("experiment-20_step-01");
            // Both the voice and its coroutine are started only on the first call.
            StartCoroutine(NextStepOnEndAudio());
        }
    }
    private void step01b()
    {
        if (animatorProf && IsFirst()) animatorProf.SetInteger(customAnimation, 3); // Recua

        sequenceExitProfesor.Play();
        StartCoroutine(NextStepOnEndSequence(sequenceExitProfesor));
    }

    private void step02()
    {
        if (IsFirst())
        {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step02");
            textManager.playVoice("experiment-20_step-02");
        }
        markerProfessor.hideObjects();
        StartCoroutine(NextStepOnCheckPoint());
    }
    private void step02a()
    {
        if (GlDeb.step) Debug.Log("Play SEQUENCE: step02a");
        // The peroxide object takes over the professor's marker, and markerProfessor is reset
        // after the hand-over.
        bg.changeObjectOnMarker(markerProfessor, markerPeroxide);
        markerProfessor.reset();
        markerPeroxide.showObjects();

        markerPeroxide.showTracker("markerPeroxide");
        StartCoroutine(NextStepOnCheckPoint());
    }
    /// <summary>
    /// step02b to step02f show one marker and its tracker label each and advance on
    /// NextStepOnCheckPoint. They reveal iodine, acid, starch, beaker and pipette in that order.
    /// </summary>
    private void step02b()
    {
        if (GlDeb.step) Debug.Log("Play SEQUENCE: step02b");
        markerIodine.showObjects();
        markerIodine.showTracker("markerIodine");
        StartCoroutine(NextStepOnCheckPoint());
    }
    private void step02c()
    {
        if (GlDeb.step) Debug.Log("Play SEQUENCE: step02c");
        markerAcid.showObjects();
        markerAcid.showTracker("markerAcid");
        StartCoroutine(NextStepOnCheckPoint());
    }
    private void step02d()
    {
        if (GlDeb.step) Debug.Log("Play SEQUENCE: step02d");
        markerStarch.showObjects();
        markerStarch.showTracker("markerStarch");
        StartCoroutine(NextStepOnCheckPoint());
    }
    private void step02e()
    {
        if (GlDeb.step) Debug.Log("Play SEQUENCE: step02e");
        markerBeaker.showObjects();
        markerBeaker.showTracker("markerBeaker");
        StartCoroutine(NextStepOnCheckPoint());
    }
    private void step02f()
    {
        if (GlDeb.step) Debug.Log("Play SEQUENCE: step02f");
        markerPipette.showObjects();
        markerPipette.showTracker("markerPipette");
        StartCoroutine(NextStepOnCheckPoint());
    }
    private void step02g()
    {
        if (GlDeb.step) Debug.Log("Play SEQUENCE: step02g");
        markerCylinder.showObjects();
        markerCylinder.showTracker("markerCylinder");
        // The last reveal, cylinder, advances with NextStepOnEndAudio rather than a checkpoint.
        StartCoroutine(NextStepOnEndAudio());
    }
    private void step03()
    {
        if (IsFirst())
        {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step03");
            textManager.playVoice("experiment-20_step-03");
        }
        StartCoroutine(NextStepOnEndAudio());
    }
    /// <summary>
    /// The voice plays once, while the isConnected check runs on every call. The step moves on only
    /// through NextStepOnEndSequence, after iodine and pipette have been found connected.
    /// </summary>
    private void step04()
    {
        if (IsFirst())
        {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step04");
            textManager.playVoice("experiment-20_step-04");
        }
        // The pipette is used twice in a row: first with iodine here, then with the beaker in
        // step05.
        if (isConnected(markerIodine, markerPipette))
        {
            sequence1PipetteIodine.Play();
            StartCoroutine(NextStepOnEndSequence(sequence1PipetteIodine));
        }
    }
    private void step05()
    {
        if (IsFirst())
        {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step05");
            textManager.playVoice("experiment-20_step-05");
        }
        if (isConnected(markerBeaker, markerPipette))
        {
            sequence2PipetteBeaker.Play();
            StartCoroutine(NextStepOnEndSequence(sequence2PipetteBeaker));
        }
    }
    private void step06()
    {
        if (IsFirst())
        {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step06");
            textManager.playVoice("experiment-20_step-06");
            textManager.playSfx(SFXType.Marker2D);
            // This step sets the first beaker text in slot 0 before waiting on cylinder and acid.
            tracker_v1.showTracker(0, textManager.texts["trackerBeaker_1"].text);
        }
        if (isConnected(markerCylinder, markerAcid))
        {
            sequence3CylinderAcid.Play();
            StartCoroutine(NextStepOnEndSequence(sequence3CylinderAcid));
        }
    }
    private void step07()
    {
        if (IsFirst())
        {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step07");
            textManager.playVoice("experiment-20_step-07");
        }
        // The cylinder goes from the acid (step06) to the beaker here. It returns in step09 with
        // peroxide and in step10 with the beaker again.
        if (isConnected(markerCylinder, markerBeaker))
        {
            sequence4CylinderBeaker.Play();
            StartCoroutine(NextStepOnEndSequence(sequence4CylinderBeaker));
        }
    }
    private void step08()
    {
        if (IsFirst())
        {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step08");
            textManager.playVoice("experiment-20_step-08");
            textManager.playSfx(SFXType.Marker2D);
            // Slot 0 is written again, now with the second beaker text.
            tracker_v1.showTracker(0, textManager.texts["trackerBeaker_2"].text);
        }
        if (isConnected(markerStarch, markerBeaker))
        {
            sequence5StarchBeaker.Play();
            StartCoroutine(NextStepOnEndSequence(sequence5StarchBeaker));
        }
    }
    private void step09()
    {
        if (IsFirst())
        {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step09");
            textManager.playVoice("experiment-20_step-09");
            textManager.playSfx(SFXType.Marker2D);
            // The third beaker text goes into slot 0 before the peroxide pairing.
            tracker_v1.showTracker(0, textManager.texts["trackerBeaker_3"].text);
        }
        if (isConnected(markerPeroxide, markerCylinder))
        {
            sequence6PeroxideCylinder.Play();
            StartCoroutine(NextStepOnEndSequence(sequence6PeroxideCylinder));
        }
    }
    private void step10()
    {
        if (IsFirst())
        {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step10");
            textManager.playVoice("experiment-20_step-10");
        }
        // This second cylinder-to-beaker pour uses its own sequencer, sequence7, separate from
        // step07's sequence4.
        if (isConnected(markerBeaker, markerCylinder))
        {
            sequence7CylinderBeaker.Play();
            StartCoroutine(NextStepOnEndSequence(sequence7CylinderBeaker));
        }
    }
    private void step10a()
    {
        if (IsFirst())
        {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step10a");
            textManager.playSfx(SFXType.Marker2D);
            // The fourth and last beaker text written to slot 0.
            tracker_v1.showTracker(0, textManager.texts["trackerBeaker_4"].text);
        }
        // This step plays no voice, so it advances on a NextStepSec(3) timer rather than on audio.
        StartCoroutine(NextStepSec(3));
    }
    private void step11()
    {
        if (IsFirst())
        {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step11");
            textManager.playVoice("experiment-20_step-11");
        }
        // The last registered step, which waits on the closing step-11 narration.
        StartCoroutine(NextStepOnEndAudio());
    }
}
