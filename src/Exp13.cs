/*
 * Runs one AR experiment as an ordered list of step actions built in initialization. The list
 * first waits for enough marker cards to be in view and can play a professor intro. It then
 * reveals the ingredient markers one by one. After that, for each ingredient in a fixed order, it
 * waits until that ingredient's marker is connected to crystallizerMarker, plays the ingredient's
 * sequence and updates a tracker label. Steps move on by calling NextStep or by starting one of
 * the inherited NextStep coroutines, so a step that starts neither holds the list where it is.
 */
using System;
using UnityEngine;



public class Exp13 : Experiment
{

    /// <summary>
    /// Played by step03 once sandMarker is connected to crystallizerMarker; the four sequencers
    /// after it follow the same pattern in steps 04 to 07.
    /// </summary>
    public USSequencer sandCrystallizer;

    public USSequencer sugarCrystallizer;

    public USSequencer wsCrystallizer;

    public USSequencer ethanolCrystallizer;

    public USSequencer matchesCrystallizer;

    /// <summary>
    /// Shared target of every ingredient step: each of steps 03 to 07 tests isConnected between one
    /// ingredient marker and this one.
    /// </summary>
    public Marker crystallizerMarker;

    public Marker sugarMarker;

    public Marker sandMarker;

    public Marker wsMarker;

    public Marker ethanolMarker;

    /// <summary>
    /// Left out of the registration in waitForMarkers; step02 passes it, together with
    /// markerProfessor, to bg.changeObjectOnMarker before step02f shows it.
    /// </summary>
    public Marker matchesMarker;

    /// <summary>
    /// Label written at slot 0 by steps 03a to 06a, each with a longer text key, so later text
    /// replaces earlier text; step07a hides that slot.
    /// </summary>
    public TrackerVert tracker_v1;

    public TrackerVert tracker_v2;

    /// <summary>
    /// Animator integer parameter; step01 sets it to 2 and step01b sets it to 3.
    /// </summary>
    private string customAnimation = "CustomAnimation";


    /// <summary>
    /// Registers the steps in the order they run. With GameStatic.playIntroProfessor false the four
    /// intro steps are never added, and the list goes from waitForMarkers straight to step02.
    /// </summary>
    protected override void initialization()
    {
        base.initialization();
        // Passes a Color whose four components, alpha included, are zero.
        markerProfessor.changeBadColor(new Color(0f, 0f, 0f, 0f));
        addStep(new Action(waitForMarkers));
        if (GameStatic.playIntroProfessor)
        {
            addStep(new Action(step01));
            addStep(new Action(stop));
            addStep(new Action(step01a));
            addStep(new Action(step01b));
        }
        addStep(new Action(step02));
        addStep(new Action(step02a));
        addStep(new Action(step02b));
        addStep(new Action(step02c));
        addStep(new Action(step02d));
        addStep(new Action(step02e));
        addStep(new Action(step02f));
        addStep(new Action(step03));
        addStep(new Action(step03a));
        addStep(new Action(step04));
        addStep(new Action(step04a));
        addStep(new Action(step05));
        addStep(new Action(step05a));
        addStep(new Action(step06));
        addStep(new Action(step06a));
        addStep(new Action(step07));
        addStep(new Action(step07a));
        addStep(new Action(step08));
        addStep(new Action(step09));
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
        // Advances only when the count of markers in view reaches howMuchCards(). With, say, 6
        // cards required and 5 in view, the method returns without calling NextStep and nothing
        // here changes.
        if (bg.getMarkerNumberInView() >= textManager.howMuchCards())
        {
            textManager.hideSymbol(SymbolType.SymbolIntro);
            // Each marker is hidden before being handed to bg.registerMarkerOnFreeId;
            // matchesMarker is not among them.
            markerProfessor.hideObjects();
            bg.registerMarkerOnFreeId(markerProfessor);
            wsMarker.hideObjects();
            bg.registerMarkerOnFreeId(wsMarker);
            ethanolMarker.hideObjects();
            bg.registerMarkerOnFreeId(ethanolMarker);
            sugarMarker.hideObjects();
            bg.registerMarkerOnFreeId(sugarMarker);
            crystallizerMarker.hideObjects();
            bg.registerMarkerOnFreeId(crystallizerMarker);
            sandMarker.hideObjects();
            bg.registerMarkerOnFreeId(sandMarker);
            NextStep();
        }
    }

    private void step01()
    {
        markerProfessor.showObjects();
        // The advance needs animatorProf to be non-null, through Unity's object-to-bool check, and
        // IsFirst() to be true; if animatorProf is missing this step never calls NextStep.
        if (animatorProf && IsFirst())
        {
            if (GlDeb.step)
            {
                Debug.Log("Play SEQUENCE: step01");
            }
            animatorProf.SetInteger(customAnimation, 2);
            NextStep();
        }
    }

    /// <summary>
    /// Starts no advance of any kind, so nothing in this class moves the list past this step; its
    /// only effect is the debug log.
    /// </summary>
    private void stop()
    {
        if (IsFirst() && GlDeb.step)
        {
            Debug.Log("Stop");
        }
    }

    private void next()
    {
        NextStep();
    }

    private void step01a()
    {
        if (IsFirst())
        {
            if (GlDeb.step)
            {
                Debug.Log("Play SEQUENCE: step01a");
            }
            textManager.playVoice("experiment-13_step-01");
            // The voice and its wait coroutine are both inside the IsFirst() guard, so the wait is
            // started only when that guard passes.
            StartCoroutine(NextStepOnEndAudio());
        }
    }

    private void step01b()
    {
        if (animatorProf && IsFirst())
        {
            animatorProf.SetInteger(customAnimation, 3);
        }
        // Play and the wait coroutine sit outside the IsFirst() guard; only the animator parameter
        // change depends on it.
        sequenceExitProfesor.Play();
        StartCoroutine(NextStepOnEndSequence(sequenceExitProfesor));
    }

    private void step02()
    {
        if (IsFirst())
        {
            textManager.playVoice("experiment-13_step-02");
        }
        matchesMarker.hideObjects();
        // Hands markerProfessor and matchesMarker to bg.changeObjectOnMarker and then resets
        // markerProfessor; the step waits on NextStepOnCheckPoint to move on.
        bg.changeObjectOnMarker(markerProfessor, matchesMarker);
        markerProfessor.reset();
        StartCoroutine(NextStepOnCheckPoint());
    }

    private void step02a()
    {
        // Steps 02a to 02e each show one marker and its tracker under a text key, then wait on
        // NextStepOnCheckPoint; step02f waits on NextStepOnEndAudio instead.
        crystallizerMarker.showObjects();
        crystallizerMarker.showTracker("evaporator");
        StartCoroutine(NextStepOnCheckPoint());
    }

    private void step02b()
    {
        sandMarker.showObjects();
        sandMarker.showTracker("sand");
        StartCoroutine(NextStepOnCheckPoint());
    }

    private void step02c()
    {
        sugarMarker.showObjects();
        sugarMarker.showTracker("sugar");
        StartCoroutine(NextStepOnCheckPoint());
    }

    private void step02d()
    {
        wsMarker.showObjects();
        wsMarker.showTracker("NaHCO3");
        StartCoroutine(NextStepOnCheckPoint());
    }

    private void step02e()
    {
        ethanolMarker.showObjects();
        ethanolMarker.showTracker("EtOH");
        StartCoroutine(NextStepOnCheckPoint());
    }

    private void step02f()
    {
        matchesMarker.showObjects();
        matchesMarker.showTracker("matches");
        StartCoroutine(NextStepOnEndAudio());
    }

    private void step03()
    {
        // Only the voice is guarded by IsFirst(). The connection test sits outside the guard, and
        // the sequence and its end wait start only once the two markers are connected.
        if (IsFirst())
        {
            textManager.playVoice("experiment-13_step-03");
        }
        if (isConnected(sandMarker, crystallizerMarker))
        {
            sandCrystallizer.Play();
            StartCoroutine(NextStepOnEndSequence(sandCrystallizer));
        }
    }

    private void step03a()
    {
        textManager.playSfx(SFXType.Marker2D);
        // Writes the text stored under trackerSand in textManager.texts to slot 0 of tracker_v1,
        // then advances at once with NextStep.
        tracker_v1.showTracker(0, textManager.texts["trackerSand"].text);
        NextStep();
    }

    private void step04()
    {
        if (IsFirst())
        {
            textManager.playVoice("experiment-13_step-04");
        }
        if (isConnected(sugarMarker, crystallizerMarker))
        {
            sugarCrystallizer.Play();
            StartCoroutine(NextStepOnEndSequence(sugarCrystallizer));
        }
    }

    private void step04a()
    {
        textManager.playSfx(SFXType.Marker2D);
        tracker_v1.showTracker(0, textManager.texts["trackerSandSugar"].text);
        NextStep();
    }

    private void step05()
    {
        if (IsFirst())
        {
            textManager.playVoice("experiment-13_step-05");
        }
        if (isConnected(wsMarker, crystallizerMarker))
        {
            wsCrystallizer.Play();
            StartCoroutine(NextStepOnEndSequence(wsCrystallizer));
        }
    }

    private void step05a()
    {
        textManager.playSfx(SFXType.Marker2D);
        tracker_v1.showTracker(0, textManager.texts["trackerSandSugarWs"].text);
        NextStep();
    }

    private void step06()
    {
        if (IsFirst())
        {
            textManager.playVoice("experiment-13_step-06");
        }
        if (isConnected(ethanolMarker, crystallizerMarker))
        {
            ethanolCrystallizer.Play();
            StartCoroutine(NextStepOnEndSequence(ethanolCrystallizer));
        }
    }

    private void step06a()
    {
        // Here the sound, the label and NextStep all sit under IsFirst(), unlike steps 03a to 05a,
        // where they are unguarded.
        if (IsFirst())
        {
            textManager.playSfx(SFXType.Marker2D);
            tracker_v1.showTracker(0, textManager.texts["trackerSandSugarWsEthanol"].text);
            NextStep();
        }
    }

    private void step07()
    {
        if (IsFirst())
        {
            textManager.playVoice("experiment-13_step-07");
        }
        if (isConnected(matchesMarker, crystallizerMarker))
        {
            matchesCrystallizer.Play();
            // Advances through NextStepSec(9f) rather than waiting for matchesCrystallizer to
            // finish; step07a then waits on the end of that same sequence.
            StartCoroutine(NextStepSec(9f));
        }
    }

    private void step07a()
    {
        if (IsFirst())
        {
            textManager.playSfx(SFXType.Marker2D);
            // Writes slot 0 of tracker_v2 and hides slot 0 of tracker_v1, so the ingredient label
            // built in steps 03a to 06a is replaced.
            tracker_v2.showTracker(0, textManager.texts["trackerFloamySubstance"].text);
            tracker_v1.hideTracker(0);
            StartCoroutine(NextStepOnEndSequence(matchesCrystallizer));
        }
    }

    private void step08()
    {
        if (IsFirst())
        {
            textManager.playVoice("experiment-13_step-08");
        }
        // The wait coroutine is started outside the IsFirst() guard, and step09 does the same.
        StartCoroutine(NextStepOnEndAudio());
    }

    private void step09()
    {
        if (IsFirst())
        {
            textManager.playVoice("experiment-13_step-09");
        }
        StartCoroutine(NextStepOnEndAudio());
    }
}
