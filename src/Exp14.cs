/*
 * Runs an AR experiment as an ordered list of step actions built in initialization. The list waits
 * for enough marker cards to be in view and can play a professor intro. It then swaps
 * MarkerChloranPotasu in for markerProfessor and reveals the other markers one by one. The main
 * steps each wait until a given pair of markers is connected, then play the matching sequence and
 * wait for its end; most pairs include MarkerPliers, and the pair MarkerStand with MarkerPliers is
 * required twice. Steps move on through NextStep or one of the inherited NextStep coroutines, and
 * a step that starts neither holds the list in place.
 */
using System;
using UnityEngine;



public class Exp14 : Experiment
{
    /// <summary>
    /// Played in step03 once MarkerChloranPotasu and MarkerProbowka are connected; the sequencers
    /// below are played in field order by steps 04 to 07a.
    /// </summary>
    public USSequencer Sequence1ChloranPotasuProbowka;

    public USSequencer Sequence2ProbowkaPliers;

    public USSequencer Sequence3PliersBurner;

    /// <summary>
    /// Sequence4PliersStand and Sequence6PliersStand are both started by a MarkerStand–MarkerPliers
    /// connection, in step06 and step07a, so that same pair must connect twice.
    /// </summary>
    public USSequencer Sequence4PliersStand;

    public USSequencer Sequence5PliersJelly;

    public USSequencer Sequence6PliersStand;

    /// <summary>
    /// Revealed last, in step02e; its connection to MarkerPliers in step05 starts
    /// Sequence3PliersBurner.
    /// </summary>
    public Marker MarkerBurner;

    public Marker MarkerChloranPotasu;

    public Marker MarkerJelly;

    /// <summary>
    /// Partner marker in steps 04 to 07a; each of those tests isConnected with MarkerPliers as one
    /// side.
    /// </summary>
    public Marker MarkerPliers;

    public Marker MarkerProbowka;

    public Marker MarkerStand;

    /// <summary>
    /// Single label tracker; step03_1 writes the text under the tracker1 key to its slot 0.
    /// </summary>
    public TrackerVert tracker1;

    /// <summary>
    /// Deactivated by step07a in the same call that starts Sequence6PliersStand.
    /// </summary>
    public GameObject text;

    private string customAnimation = "CustomAnimation";

    /// <summary>
    /// Registers the steps in run order, and with GameStatic.playIntroProfessor false the four
    /// intro steps are skipped. Each step_1 entry that follows a connection step waits on the end
    /// of audio before the next connection step runs.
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
        addStep(new Action(step02aa));
        addStep(new Action(step02a));
        addStep(new Action(step02b));
        addStep(new Action(step02c));
        addStep(new Action(step02d));
        addStep(new Action(step02e));
        addStep(new Action(step03));
        addStep(new Action(step03_1));
        addStep(new Action(step04));
        addStep(new Action(step04_1));
        addStep(new Action(step05));
        addStep(new Action(step05_1));
        addStep(new Action(step06));
        addStep(new Action(step06_1));
        addStep(new Action(step07));
        addStep(new Action(step07_1));
        addStep(new Action(step07a));
        addStep(new Action(step07_12));
        addStep(new Action(step08));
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
        // Advances only once the markers in view reach howMuchCards(). With 6 required and 5 in
        // view, the method returns and the list stays on this step.
        if (bg.getMarkerNumberInView() >= textManager.howMuchCards())
        {
            textManager.hideSymbol(SymbolType.SymbolIntro);
            markerProfessor.hideObjects();
            bg.registerMarkerOnFreeId(markerProfessor);
            // MarkerChloranPotasu is hidden but not passed to bg.registerMarkerOnFreeId; step02aa
            // later hands it, with markerProfessor, to bg.changeObjectOnMarker.
            MarkerChloranPotasu.hideObjects();
            MarkerJelly.hideObjects();
            bg.registerMarkerOnFreeId(MarkerJelly);
            MarkerProbowka.hideObjects();
            bg.registerMarkerOnFreeId(MarkerProbowka);
            MarkerStand.hideObjects();
            bg.registerMarkerOnFreeId(MarkerStand);
            MarkerPliers.hideObjects();
            bg.registerMarkerOnFreeId(MarkerPliers);
            MarkerBurner.hideObjects();
            bg.registerMarkerOnFreeId(MarkerBurner);
            NextStep();
        }
    }

    private void step01()
    {
        markerProfessor.showObjects();
        // The advance needs animatorProf to be non-null, through Unity's object-to-bool check, and
        // IsFirst() to be true; without an animator this step never calls NextStep.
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
    /// Starts no advance, so nothing in this class moves the list past this step; it only logs when
    /// GlDeb.step is set.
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
            textManager.playVoice("experiment-14_step-01");
            StartCoroutine(NextStepOnEndAudio());
        }
    }

    private void step01b()
    {
        if (animatorProf && IsFirst())
        {
            animatorProf.SetInteger(customAnimation, 3);
        }
        // Play and the wait sit outside the IsFirst() guard; only the animator parameter change
        // depends on it.
        sequenceExitProfesor.Play();
        StartCoroutine(NextStepOnEndSequence(sequenceExitProfesor));
    }

    private void step02()
    {
        if (IsFirst())
        {
            textManager.playVoice("experiment-14_step-02");
        }
        // Only resets markerProfessor here; the object swap onto it happens in the next registered
        // step, step02aa.
        markerProfessor.reset();
        StartCoroutine(NextStepOnCheckPoint());
    }

    private void step02aa()
    {
        // Hides markerProfessor, hands it and MarkerChloranPotasu to bg.changeObjectOnMarker and
        // resets it again, then shows MarkerChloranPotasu with its tracker.
        markerProfessor.hideObjects();
        bg.changeObjectOnMarker(markerProfessor, MarkerChloranPotasu);
        markerProfessor.reset();
        MarkerChloranPotasu.showObjects();
        MarkerChloranPotasu.showTracker("MarkerChloranPotasu");
        StartCoroutine(NextStepOnCheckPoint());
    }

    private void step02a()
    {
        // Steps 02a to 02d each reveal one marker and its tracker and wait on
        // NextStepOnCheckPoint; step02e waits on NextStepOnEndAudio instead.
        MarkerJelly.showObjects();
        MarkerJelly.showTracker("MarkerJelly");
        StartCoroutine(NextStepOnCheckPoint());
    }

    private void step02b()
    {
        MarkerProbowka.showObjects();
        MarkerProbowka.showTracker("MarkerProbowka");
        StartCoroutine(NextStepOnCheckPoint());
    }

    private void step02c()
    {
        MarkerStand.showObjects();
        MarkerStand.showTracker("MarkerStand");
        StartCoroutine(NextStepOnCheckPoint());
    }

    private void step02d()
    {
        MarkerPliers.showObjects();
        MarkerPliers.showTracker("MarkerPliers");
        StartCoroutine(NextStepOnCheckPoint());
    }

    private void step02e()
    {
        MarkerBurner.showObjects();
        MarkerBurner.showTracker("MarkerBurner");
        StartCoroutine(NextStepOnEndAudio());
    }

    private void step03()
    {
        if (IsFirst())
        {
            // Only the voice is guarded. The connection test sits outside the guard, and the
            // sequence and its end wait start only once both markers are connected; steps 04 to
            // 07a repeat this pattern.
            textManager.playVoice("experiment-14_step-03");
        }
        if (isConnected(MarkerChloranPotasu, MarkerProbowka))
        {
            Sequence1ChloranPotasuProbowka.Play();
            StartCoroutine(NextStepOnEndSequence(Sequence1ChloranPotasuProbowka));
        }
    }

    private void step03_1()
    {
        if (IsFirst() && GlDeb.step)
        {
            Debug.Log("Play SEQUENCE: step03_1");
        }
        textManager.playSfx(SFXType.Marker2D);
        // Looks up the text under tracker1 in textManager.texts and writes it to slot 0, then
        // waits for audio to end rather than advancing at once.
        tracker1.showTracker(0, textManager.texts["tracker1"].text);
        StartCoroutine(NextStepOnEndAudio());
    }

    private void step04()
    {
        if (IsFirst())
        {
            textManager.playVoice("experiment-14_step-04");
        }
        if (isConnected(MarkerProbowka, MarkerPliers))
        {
            Sequence2ProbowkaPliers.Play();
            StartCoroutine(NextStepOnEndSequence(Sequence2ProbowkaPliers));
        }
    }

    private void step04_1()
    {
        if (IsFirst())
        {
            if (GlDeb.step)
            {
                Debug.Log("Play SEQUENCE: step04_1");
            }
            // Switches MarkerProbowka's tracker to the MarkerProbowka2 key under IsFirst() only,
            // while the audio wait below is unguarded.
            MarkerProbowka.showTracker("MarkerProbowka2");
        }
        StartCoroutine(NextStepOnEndAudio());
    }

    private void step05()
    {
        if (IsFirst()) 
        {
            textManager.playVoice("experiment-14_step-05");
        }
        
        if (isConnected(MarkerBurner, MarkerPliers))
        {
            Sequence3PliersBurner.Play();
            StartCoroutine(NextStepOnEndSequence(Sequence3PliersBurner));
        }
    }

    private void step05_1()
    {
        if (IsFirst() && GlDeb.step)
        {
            Debug.Log("Play SEQUENCE: step05_1");
        }
        // Its only effects are the optional log and starting the audio wait before step06 runs.
        StartCoroutine(NextStepOnEndAudio());
    }

    private void step06()
    {
        if (IsFirst())
        {
            textManager.playVoice("experiment-14_step-06");
        }
        if (isConnected(MarkerStand, MarkerPliers))
        {
            Sequence4PliersStand.Play();
            StartCoroutine(NextStepOnEndSequence(Sequence4PliersStand));
        }
    }
    
    private void step06_1()
    {
        if (IsFirst() && GlDeb.step)
        {
            Debug.Log("Play SEQUENCE: step06_1");
        }
        StartCoroutine(NextStepOnEndAudio());
    }

    private void step07()
    {
        if (IsFirst())
        {
            textManager.playVoice("experiment-14_step-07");
        }
        if (isConnected(MarkerJelly, MarkerPliers))
        {
            Sequence5PliersJelly.Play();
            StartCoroutine(NextStepOnEndSequence(Sequence5PliersJelly));
        }
    }
    
    private void step07_1()
    {
        if (IsFirst() && GlDeb.step)
        {
            Debug.Log("Play SEQUENCE: step07_1");
        }
        StartCoroutine(NextStepOnEndAudio());
    }

    private void step07a()
    {
        if (IsFirst())
        {
            // This step plays the clip keyed experiment-14_step-08, and step08 below plays
            // experiment-14_step-09.
            textManager.playVoice("experiment-14_step-08");
        }
        if (isConnected(MarkerStand, MarkerPliers))
        {
            Sequence6PliersStand.Play();
            // Switched off together with the start of Sequence6PliersStand, which needs
            // MarkerStand and MarkerPliers connected once more.
            text.SetActive (false);
            StartCoroutine(NextStepOnEndSequence(Sequence6PliersStand));
        }
    }

    private void showtracker()
    {
        textManager.playSfx(SFXType.Marker2D);
        tracker1.showTracker(0, textManager.texts["tracker2"].text);
    }
    
    private void step07_12()
    {
        if (IsFirst() && GlDeb.step)
        {
            Debug.Log("Play SEQUENCE: step07_1");
        }
        StartCoroutine(NextStepOnEndAudio());
    }

    /// <summary>
    /// Last registered step: it starts the final voice under IsFirst() and starts the audio wait
    /// outside that guard.
    /// </summary>
    private void step08()
    {
        if (IsFirst())
        {
            textManager.playVoice("experiment-14_step-09");
        }
        StartCoroutine(NextStepOnEndAudio());
    }
}
