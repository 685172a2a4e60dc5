/*
 * Runs an AR experiment as an ordered list of step actions built in initialization. The list waits
 * for enough marker cards to be in view and can play a professor intro. It then swaps markerJod in
 * for markerProfessor and reveals the other markers one by one. The main steps set tracker labels
 * when the IsFirst() guard passes, then wait for a pair of markers to be connected, play the
 * matching sequence and wait for its end; step07 instead plays sequence5Suszenie with no
 * connection test. Steps move on through NextStep or one of the inherited NextStep coroutines, and
 * a step that starts neither holds the list in place.
 */
using System;
using UnityEngine;



public class Exp15 : Experiment
{
    /// <summary>
    /// Played in step03 once markerJod and markerZlewka are connected; the next five sequencers are
    /// played in field order by steps 04 to 08.
    /// </summary>
    public USSequencer sequence1JodZlewka;

    public USSequencer sequence2AmoniakalnaZlewka;

    public USSequencer sequence3ZlewkaZestawSaczek;

    public USSequencer sequence4DestylowanaZestawSaczek;

    /// <summary>
    /// The only sequencer played without a connection check; step07 starts it and moves on when
    /// audio ends, not when the sequence ends.
    /// </summary>
    public USSequencer sequence5Suszenie;

    public USSequencer sequence6WskaznikPiorkoZestawSaczek;

    public Marker markerAmoniakalna;

    public Marker markerDestylowana;

    public Marker markerJod;

    public Marker markerWskaznikPiorko;

    /// <summary>
    /// Tested for connection with markerZlewka in step05, markerDestylowana in step06 and
    /// markerWskaznikPiorko in step08.
    /// </summary>
    public Marker markerZestawSaczek;

    /// <summary>
    /// Tested for connection with markerJod in step03, markerAmoniakalna in step04 and
    /// markerZestawSaczek in step05.
    /// </summary>
    public Marker markerZlewka;

    /// <summary>
    /// Three label trackers written at slot 0: tracker1 in steps 04 and 05, tracker2 and tracker3
    /// in step06, and tracker3 again in step07.
    /// </summary>
    public TrackerVert tracker1;

    public TrackerVert tracker2;

    public TrackerVert tracker3;

    private string customAnimation = "CustomAnimation";
    
    /// <summary>
    /// Registers the steps in run order, and with GameStatic.playIntroProfessor false the four
    /// intro steps are skipped. There is no separate label step after a connection: the labels for
    /// one stage are set at the start of the next.
    /// </summary>
    protected override void initialization()
    {
        base.initialization();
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
        addStep(new Action(step04));
        addStep(new Action(step05));
        addStep(new Action(step06));
        addStep(new Action(step07));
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
        // Advances only once the markers in view reach howMuchCards(). With 6 required and 5 in
        // view, the method returns and the list stays here.
        if (bg.getMarkerNumberInView() >= textManager.howMuchCards())
        {
            textManager.hideSymbol(SymbolType.SymbolIntro);
            markerProfessor.hideObjects();
            bg.registerMarkerOnFreeId(markerProfessor);
            markerAmoniakalna.hideObjects();
            bg.registerMarkerOnFreeId(markerAmoniakalna);
            markerDestylowana.hideObjects();
            bg.registerMarkerOnFreeId(markerDestylowana);
            // markerJod is hidden but not passed to bg.registerMarkerOnFreeId; step02a hands it,
            // with markerProfessor, to bg.changeObjectOnMarker.
            markerJod.hideObjects();
            markerWskaznikPiorko.hideObjects();
            bg.registerMarkerOnFreeId(markerWskaznikPiorko);
            markerZestawSaczek.hideObjects();
            bg.registerMarkerOnFreeId(markerZestawSaczek);
            markerZlewka.hideObjects();
            bg.registerMarkerOnFreeId(markerZlewka);
            NextStep();
        }
    }

    private void step01()
    {
        markerProfessor.showObjects();
        // The advance needs animatorProf to be non-null, through Unity's object-to-bool check, and
        // IsFirst() to be true; without an animator NextStep is never called here.
        if (animatorProf && IsFirst())
        {
            animatorProf.SetInteger(customAnimation, 2);
            NextStep();
        }
    }

    /// <summary>
    /// Starts no advance, so nothing in this class moves the list past this step.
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
            textManager.playVoice("experiment-15_step-01");
            StartCoroutine(NextStepOnEndAudio());
        }
    }

    private void step01b()
    {
        if (animatorProf && IsFirst())
        {
            animatorProf.SetInteger(customAnimation, 3);
        }
        // Play and its wait sit outside the IsFirst() guard; only the animator parameter change
        // depends on it.
        sequenceExitProfesor.Play();
        StartCoroutine(NextStepOnEndSequence(sequenceExitProfesor));
    }

    private void step02()
    {
        if (IsFirst())
        {
            if (GlDeb.step)
            {
                Debug.Log("Play SEQUENCE: step02");
            }
            textManager.playVoice("experiment-15_step-02");
        }

        // The check-point wait is started outside the IsFirst() guard.
        StartCoroutine(NextStepOnCheckPoint());
    }

    private void step02a()
    {
        // Everything here, the wait included, sits under IsFirst(), so the swap of markerJod with
        // markerProfessor and the reset happen only when the guard passes; steps 02b to 02d have
        // the same shape.
        if (IsFirst())
        {
            if (GlDeb.step)
            {
                Debug.Log("Play SEQUENCE: step02a");
            }
            bg.changeObjectOnMarker(markerProfessor, markerJod);
            markerProfessor.reset();
            markerJod.showObjects();
            markerJod.showTracker("markerJod");
            StartCoroutine(NextStepOnCheckPoint());
        }
    }

    private void step02b()
    {
        if (IsFirst())
        {
            if (GlDeb.step)
            {
                Debug.Log("Play SEQUENCE: step02b");
            }
            markerAmoniakalna.showObjects();
            markerAmoniakalna.showTracker("markerAmoniakalna");
            StartCoroutine(NextStepOnCheckPoint());
        }
    }

    private void step02c()
    {
        if (IsFirst())
        {
            if (GlDeb.step)
            {
                Debug.Log("Play SEQUENCE: step02c");
            }
            markerDestylowana.showObjects();
            markerDestylowana.showTracker("markerDestylowana");
            StartCoroutine(NextStepOnCheckPoint());
        }
    }

    private void step02d()
    {
        if (IsFirst())
        {
            if (GlDeb.step)
            {
                Debug.Log("Play SEQUENCE: step02d");
            }
            markerZlewka.showObjects();
            markerZlewka.showTracker("markerZlewka");
            StartCoroutine(NextStepOnCheckPoint());
        }
    }

    private void step02e()
    {
        if (IsFirst() && GlDeb.step)
        {
            Debug.Log("Play SEQUENCE: step02e");
        }
        // Here only the log is guarded, while showing the marker, its tracker and the wait are
        // not. step02f has this shape too but waits for audio instead of a check point.
        markerZestawSaczek.showObjects();
        markerZestawSaczek.showTracker("markerZestawSaczek");
        StartCoroutine(NextStepOnCheckPoint());
    }

    private void step02f()
    {
        if (IsFirst() && GlDeb.step)
        {
            Debug.Log("Play SEQUENCE: step02f");
        }
        markerWskaznikPiorko.showObjects();
        markerWskaznikPiorko.showTracker("markerWskaznikPiorko");
        StartCoroutine(NextStepOnEndAudio());
    }

    private void step03()
    {
        if (IsFirst())
        {
            if (GlDeb.step)
            {
                Debug.Log("Play SEQUENCE: step03");
            }
            textManager.playVoice("experiment-15_step-03");
        }
        if (isConnected(markerJod, markerZlewka))
        {
            sequence1JodZlewka.Play();
            StartCoroutine(NextStepOnEndSequence(sequence1JodZlewka));
        }
    }

    private void step04()
    {
        if (IsFirst())
        {
            if (GlDeb.step)
            {
                Debug.Log("Play SEQUENCE: step04");
            }
            // Labels for the previous stage are set on entry: tracker1 gets the text under
            // tracker1 after sequence1JodZlewka has ended, and the voice for this stage starts
            // with it.
            textManager.playSfx(SFXType.Marker2D);
            tracker1.showTracker(0, textManager.texts["tracker1"].text);
            textManager.playVoice("experiment-15_step-04");
        }
        // The sequence and its end wait start only once both markers are connected; the test sits
        // outside the guard.
        if (isConnected(markerAmoniakalna, markerZlewka))
        {
            sequence2AmoniakalnaZlewka.Play();
            StartCoroutine(NextStepOnEndSequence(sequence2AmoniakalnaZlewka));
        }
    }

    private void step05()
    {
        if (IsFirst())
        {
            if (GlDeb.step)
            {
                Debug.Log("Play SEQUENCE: step05");
            }
            textManager.playSfx(SFXType.Marker2D);
            // Rewrites slot 0 of tracker1 with the text under tracker2, replacing the label from
            // step04.
            tracker1.showTracker(0, textManager.texts["tracker2"].text);
            textManager.playVoice("experiment-15_step-05");
        }
        if (isConnected(markerZestawSaczek, markerZlewka))
        {
            sequence3ZlewkaZestawSaczek.Play();
            StartCoroutine(NextStepOnEndSequence(sequence3ZlewkaZestawSaczek));
        }
    }

    private void step06()
    {
        if (IsFirst())
        {
            if (GlDeb.step)
            {
                Debug.Log("Play SEQUENCE: step06");
            }
            // tracker2 gets the tracker3 text and tracker1 is hidden, while tracker3 takes the
            // tracker2 text that tracker1 showed, so that label moves from tracker1 to tracker3.
            textManager.playSfx(SFXType.Marker2D);
            tracker2.showTracker(0, textManager.texts["tracker3"].text);
            tracker1.hideTracker(0);
            tracker3.showTracker(0, textManager.texts["tracker2"].text);
            textManager.playVoice("experiment-15_step-06");
        }
        if (isConnected(markerZestawSaczek, markerDestylowana))
        {
            sequence4DestylowanaZestawSaczek.Play();
            StartCoroutine(NextStepOnEndSequence(sequence4DestylowanaZestawSaczek));
        }
    }

    private void step07()
    {
        if (IsFirst())
        {
            if (GlDeb.step)
            {
                Debug.Log("Play SEQUENCE: step07");
            }
            textManager.playSfx(SFXType.Marker2D);
            // Overwrites the label that step06 put on tracker3 with the text under tracker4.
            tracker3.showTracker(0, textManager.texts["tracker4"].text);
            textManager.playVoice("experiment-15_step-07");
        }
        // Played outside the IsFirst() guard with no connection test, and the step moves on when
        // audio ends rather than when the sequence ends.
        sequence5Suszenie.Play();
        StartCoroutine(NextStepOnEndAudio());
    }

    private void step08()
    {
        if (IsFirst())
        {
            if (GlDeb.step)
            {
                Debug.Log("Play SEQUENCE: step08");
            }
            textManager.playVoice("experiment-15_step-08");
        }
        // Last connection test; markerWskaznikPiorko was revealed in step02f, the final reveal
        // step.
        if (isConnected(markerZestawSaczek, markerWskaznikPiorko))
        {
            sequence6WskaznikPiorkoZestawSaczek.Play();
            StartCoroutine(NextStepOnEndSequence(sequence6WskaznikPiorkoZestawSaczek));
        }
    }

    private void step09()
    {
        if (IsFirst())
        {
            if (GlDeb.step)
            {
                Debug.Log("Play SEQUENCE: step09");
            }
            textManager.playVoice("experiment-15_step-09");
        }
        // Final registered step: the voice starts under IsFirst(), and the audio wait starts
        // outside that guard.
        StartCoroutine(NextStepOnEndAudio());
    }
}
