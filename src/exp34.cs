/*
 * Runs experiment 34 as a linear chain of steps registered with the base Experiment. The steps
 * wait for all cards, play an optional professor intro and reveal two beakers, the oil flask, the
 * stand and the water flask. Four connection checks follow, and each one plays one USSequencer and
 * advances when that sequence ends. Each step watches a single marker pair with isConnected and
 * keeps no shared flags, so the order is fixed: beaker 1 with the water flask, beaker 1 with the
 * oil flask, beaker 2 with the stand, then beaker 1 with the stand.
 */
using UnityEngine;

public class Exp34 : Experiment
{
    //seq
    public USSequencer Sequence1BeakerWater;
    public USSequencer Sequence2BeakerOil;
    public USSequencer Sequence3BeakerUnderDivider;
    public USSequencer Sequence4MixtureIntoBeaker;

    const string customAnimation = "CustomAnimation";

    public Marker markerBeaker1;        // мензурка чиста
    public Marker markerBeaker2;        // мензурка чиста
    public Marker markerOilFlask;       // олія
    public Marker markerStandWithHub;   // штатив з гачком
    public Marker markerH2OFlask;       // колба з водою
    /// <summary>
    /// Gates this class's step logs in place of the global GlDeb.step switch.
    /// </summary>
    public bool debugShow;

    bool Oil = false;
    bool H20 = false;
    bool isFail;

    public TrackerVert tracker1;
    public TrackerVert tracker2;
    public TrackerVert tracker3;

    protected override void initialization()
    {
        base.initialization();
        // Gives the professor marker a fully transparent bad color (alpha 0).
        markerProfessor.changeBadColor(new Color(0, 0, 0, 0));
        addStep(waitForMarkers);
        if (GameStatic.playIntroProfessor)
        {
            addStep(step01);
            addStep(stop);
            addStep(step01a);
            addStep(step01b);
        }
        addStep(step01c);
        addStep(step02);
        addStep(step03a);
        addStep(step03b);
        addStep(step04);
        addStep(step05);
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

        if (bg.getMarkerNumberInView() >= textManager.howMuchCards())
        {
            textManager.hideSymbol(SymbolType.SymbolIntro);
            markerProfessor.hideObjects();
            bg.registerMarkerOnFreeId(markerProfessor);
            // markerBeaker1 is hidden without a free id; step01c later passes the professor's slot
            // to it through changeObjectOnMarker.
            markerBeaker1.hideObjects();
            markerBeaker2.hideObjects();
            bg.registerMarkerOnFreeId(markerBeaker2);
            markerOilFlask.hideObjects();
            bg.registerMarkerOnFreeId(markerOilFlask);
            markerStandWithHub.hideObjects();
            bg.registerMarkerOnFreeId(markerStandWithHub);
            markerH2OFlask.hideObjects();
            bg.registerMarkerOnFreeId(markerH2OFlask);

            NextStep();
        }
    }

    void step01()
    {
        markerProfessor.showObjects();

        if (animatorProf != null)
        {
            if (IsFirst())
            {
                if (GlDeb.step) Debug.Log("Play SEQUENCE: step01");
                // NextStep runs only on the first call and only with an animator assigned, so
                // without animatorProf this step does not advance.
                animatorProf.SetInteger(customAnimation, 2);
                NextStep();
            }
        }
    }

    void stop()
    {
        // Only logs and never advances, so the run stays here until another caller invokes
        // NextStep, for instance next().
        if (IsFirst())
            if (GlDeb.step) Debug.Log("Stop");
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
            textManager.playVoice("experiment-34_step-01");
            StartCoroutine(NextStepOnEndAudio());
        }
    }

    void step01b()
    {
        if (animatorProf != null)
        {
            if (IsFirst())
            {
                animatorProf.SetInteger(customAnimation, 3);
            }
        }
        sequenceExitProfesor.Play();
        StartCoroutine(NextStepOnEndSequence(sequenceExitProfesor));
    }

    void step01c()
    {
        if (IsFirst())
        {

            if (debugShow) Debug.Log("Play SEQUENCE: step01");
            // Beaker 1 takes over the professor's marker, then all five objects and their tracker
            // labels are shown at once under a single voice line.
            bg.changeObjectOnMarker(markerProfessor, markerBeaker1);
            markerProfessor.reset();
            textManager.playVoice("experiment-34_step-02");
            markerBeaker1.showObjects();
            markerBeaker1.showTracker("markerBeaker1");
            markerBeaker2.showObjects();
            markerBeaker2.showTracker("markerBeaker2");
            markerOilFlask.showObjects();
            markerOilFlask.showTracker("markerOilFlask");
            markerStandWithHub.showObjects();
            markerStandWithHub.showTracker("markerStandWithHub");
            markerH2OFlask.showObjects();
            markerH2OFlask.showTracker("markerH2OFlask");
        }
        StartCoroutine(NextStepOnEndAudio());
    }


    void step02()
    {

        if (IsFirst() && debugShow) Debug.Log("Play SEQUENCE: step02");
        // Polled on each call; once beaker 1 and the water flask are connected, the sequence
        // starts and the advance is tied to its end.
        if (isConnected(markerBeaker1, markerH2OFlask))
        {
            Sequence1BeakerWater.Play();
            StartCoroutine(NextStepOnEndSequence(Sequence1BeakerWater));
        }
    }

    void step03a()
    {
        if (IsFirst())
        {
            if (debugShow) Debug.Log("Play SEQUENCE: step03a");
            textManager.playSfx(SFXType.Marker2D);
            // Water label, shown once before waiting for the oil connection.
            tracker1.showTracker(0, textManager.texts["trackerW"].text);
        }
        if (isConnected(markerBeaker1, markerOilFlask))
        {
            Sequence2BeakerOil.Play();
            StartCoroutine(NextStepOnEndSequence(Sequence2BeakerOil));
        }
    }

    void step03b()
    {

        if (IsFirst())
        {
            if (debugShow) Debug.Log("Play SEQUENCE: step03b");
            textManager.playSfx(SFXType.Marker2D);
            // After the oil sequence the label switches to water plus oil.
            tracker1.showTracker(0, textManager.texts["trackerW+O"].text);
            textManager.playVoice("experiment-34_step-03");
        }
        if (isConnected(markerBeaker2, markerStandWithHub))
        {
            Sequence3BeakerUnderDivider.Play();
            StartCoroutine(NextStepOnEndSequence(Sequence3BeakerUnderDivider));
        }
    }

    void step04()
    {

        if (IsFirst())
        {
            textManager.playVoice("experiment-34_step-04");
            // Beaker 2 is unregistered and reset once, before beaker 1 is checked against the
            // stand.
            bg.unregisterMarker(markerBeaker2);
            markerBeaker2.reset();
        }
        if (isConnected(markerBeaker1, markerStandWithHub))
        {
            Sequence4MixtureIntoBeaker.Play();
            StartCoroutine(NextStepOnEndSequence(Sequence4MixtureIntoBeaker));
        }
    }

    void step05()
    {
        if (IsFirst())
        {
            textManager.playSfx(SFXType.Marker2D);
            // Final labels: tracker2 gets the oil label and tracker3 the water label.
            tracker2.showTracker(0, textManager.texts["trackerO"].text);
            tracker3.showTracker(0, textManager.texts["trackerW"].text);
            textManager.playVoice("experiment-34_step-05");
        }
        // Teacher mode advances through NextStepSec(5) instead of waiting for the voice.
        if (GameStatic.teacherMode)
        {
            StartCoroutine(NextStepSec(5));
        }
        else
        {
            StartCoroutine(NextStepOnEndAudio());
        }
    }


}
