/*
 * Runs a guided lesson as a list of step methods registered in initialization and executed in that
 * order, starting with a wait until enough cards are in view. Each step body is written to be
 * entered repeatedly: one-time work such as voice playback sits behind IsFirst, while checks such
 * as marker connections run on every entry until the step calls NextStep or starts one of the
 * NextStep coroutines. Markers are hidden and registered up front, then revealed one by one with
 * tracker labels. The later steps play a sequence when the matching cards are brought together,
 * and step10a builds the shared paperConnections list and blockConnection array that its
 * completion check reads.
 */
using System.Collections.Generic;
using UnityEngine;

public class Exp03 : Experiment
{
    /// <summary>
    /// Name of the integer parameter set on animatorProf; step01 sets it to 2 and step01b to 3.
    /// </summary>
    private string customAnimation = "CustomAnimation";
    public Marker markerH2OCrystallizer, markerH2OFlask,
        markerHClCrystallizer, markerHClFlask, markerNaOHCrystallizer, markerNaOHFlask, markerPaper;
    public USSequencer sequence1H2OCrystallizerFlask, sequence1HClCrystallizerFlask,
        sequence1NaOHCrystallizerFlask, sequence2H2OCrystallizerPaper,
        sequence2HClrystallizerPaper, sequence2NaOHCrystallizerPaper;

    /// <summary>
    /// Filled once in step10a. Index 0 pairs the H2O crystallizer with the paper card, index 1 the
    /// HCl crystallizer and index 2 the NaOH crystallizer; the same indices are used in
    /// blockConnection and in the result of areConnected.
    /// </summary>
    private List<Marker[]> paperConnections = new List<Marker[]>();
    /// <summary>
    /// Receive the paper texts in trackerPaperH2O, trackerPaperHCl and trackerPaperNaOH
    /// respectively.
    /// </summary>
    public TrackerVert tracker_v1, tracker_v2, tracker_v3;

    /// <summary>
    /// Step order is the lesson order. The professor intro steps are added only when
    /// playIntroProfessor is true, and step02 runs either way.
    /// </summary>
    protected override void initialization()
    {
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
        addStep(step02a);
        addStep(step02b);
        addStep(step02c);
        addStep(step03);
        addStep(step03a);
        addStep(step04);
        addStep(step04a);
        addStep(step05);
        addStep(step05a);
        addStep(step06);
        addStep(step06a);
        addStep(step07);
        addStep(step07a);
        addStep(step08);
        addStep(step08a);
        addStep(step09);
        addStep(step09a);
        addStep(step10);
        addStep(step10a);
        addStep(step10b);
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

        // Nothing moves on until the number of markers in view reaches the card count from
        // textManager.howMuchCards(). For example, with four cards expected and three in view, the
        // intro symbol stays on and the step repeats.
        if (bg.getMarkerNumberInView() >= textManager.howMuchCards())
        {
            textManager.hideSymbol(SymbolType.SymbolIntro);

            markerProfessor.hideObjects();
            bg.registerMarkerOnFreeId(markerProfessor);

            // markerH2OCrystallizer is hidden but not registered here. It reaches bg only in
            // step02a, through changeObjectOnMarker with the professor marker.
            markerH2OCrystallizer.hideObjects();
            markerH2OFlask.hideObjects();
            bg.registerMarkerOnFreeId(markerH2OFlask);

            markerHClCrystallizer.hideObjects();
            bg.registerMarkerOnFreeId(markerHClCrystallizer);

            markerHClFlask.hideObjects();
            bg.registerMarkerOnFreeId(markerHClFlask);

            markerNaOHCrystallizer.hideObjects();
            bg.registerMarkerOnFreeId(markerNaOHCrystallizer);

            markerNaOHFlask.hideObjects();
            bg.registerMarkerOnFreeId(markerNaOHFlask);

            markerPaper.hideObjects();
            bg.registerMarkerOnFreeId(markerPaper);

            // Every marker stays hidden after this until a later step calls showObjects on it.
            NextStep();
        }
    }

    private void step01()
    {
        markerProfessor.showObjects();

        // animatorProf is a Unity object, so this test is false when no animator is assigned or it
        // has been destroyed. In that case step01 does not call NextStep.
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

    private void stop()
    {
        // stop contains no NextStep call, so progress past this step does not come from this
        // method.
        if (IsFirst() && GlDeb.step)
        {
            Debug.Log("Stop");
        }
    }

    /// <summary>
    /// Advances on every call, with no condition.
    /// </summary>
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

            textManager.playVoice("experiment-03_step-01");
            // The coroutine starts inside the IsFirst block, so re-entering the step does not
            // start another one.
            StartCoroutine(NextStepOnEndAudio());
        }
    }

    private void step01b()
    {
        if (animatorProf && IsFirst())
        {
            animatorProf.SetInteger(customAnimation, 3);
        }
        // The exit sequence runs whether or not an animator is assigned. The step advances from
        // the end of this sequence, not from the animation.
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

            textManager.playVoice("experiment-03_step-02");
        }
        // The professor objects are hidden here even when the intro steps were skipped and the
        // professor was never shown.
        markerProfessor.hideObjects();

        StartCoroutine(NextStepOnCheckPoint());
    }

    private void step02a()
    {
        if (GlDeb.step)
        {
            Debug.Log("Show markerCrystallizer");
        }
        // Passes both markers to bg.changeObjectOnMarker and then resets the professor marker.
        // This is the only place markerH2OCrystallizer is handed to bg.
        bg.changeObjectOnMarker(markerProfessor, markerH2OCrystallizer);
        markerProfessor.reset();
        markerH2OCrystallizer.showObjects();
        markerH2OCrystallizer.showTracker("markerH2OCrystallizer");

        // The crystallizers appear half a second apart in step02a and step02b, while step02c waits
        // for the step-02 voice to end instead.
        StartCoroutine(NextStepSec(0.5f));
    }

    private void step02b()
    {
        if (GlDeb.step)
        {
            Debug.Log("Show markerHClCrystallizer");
        }
        markerHClCrystallizer.showObjects();
        markerHClCrystallizer.showTracker("markerHClCrystallizer");

        StartCoroutine(NextStepSec(0.5f));
    }

    private void step02c()
    {
        if (GlDeb.step)
        {
            Debug.Log("Show markerNaOHCrystallizer");
        }
        markerNaOHCrystallizer.showObjects();
        markerNaOHCrystallizer.showTracker("markerNaOHCrystallizer");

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

            textManager.playVoice("experiment-03_step-03");
        }
        // step03, step04 and step05 share one pattern: they play their voice once and then wait on
        // NextStepOnCheckPoint. The following a-step reveals one flask and waits for the voice to
        // end.
        StartCoroutine(NextStepOnCheckPoint());
    }

    private void step03a()
    {
        if (GlDeb.step)
        {
            Debug.Log("Show markerHClFlask");
        }
        // Flasks are revealed in the order HCl, NaOH, H2O, which differs from the crystallizer
        // order.
        markerHClFlask.showObjects();
        markerHClFlask.showTracker("markerHClFlask");
        StartCoroutine(NextStepOnEndAudio());
    }

    private void step04()
    {
        if (IsFirst())
        {
            if (GlDeb.step)
            {
                Debug.Log("Play SEQUENCE: step04");
            }
            textManager.playVoice("experiment-03_step-04");
        }
        StartCoroutine(NextStepOnCheckPoint());
    }

    private void step04a()
    {
        if (GlDeb.step)
        {
            Debug.Log("Show markerNaOHFlask");
        }
        markerNaOHFlask.showObjects();
        markerNaOHFlask.showTracker("markerNaOHFlask");

        StartCoroutine(NextStepOnEndAudio());
    }

    private void step05()
    {
        if (IsFirst())
        {
            if (GlDeb.step)
            {
                Debug.Log("Play SEQUENCE: step05");
            }

            textManager.playVoice("experiment-03_step-05");
        }
        StartCoroutine(NextStepOnCheckPoint());
    }

    private void step05a()
    {
        if (GlDeb.step)
        {
            Debug.Log("Show markerH2OFlask");
        }
        markerH2OFlask.showObjects();
        markerH2OFlask.showTracker("markerH2OFlask");

        StartCoroutine(NextStepOnEndAudio());
    }

    private void step06()
    {
        if (IsFirst())
        {
            if (GlDeb.step)
            {
                Debug.Log("Play SEQUENCE: step06");
            }

            textManager.playVoice("experiment-03_step-06");
        }
        StartCoroutine(NextStepOnEndAudio());
    }

    private void step06a()
    {
        if (GlDeb.step)
        {
            Debug.Log("Show markerPaper");
        }
        markerPaper.showObjects();
        markerPaper.showTracker("markerPaper");

        // Advances at once rather than waiting on audio or a checkpoint.
        NextStep();
    }

    private void step07()
    {
        if (IsFirst())
        {
            if (GlDeb.step)
            {
                Debug.Log("Play SEQUENCE: step07");
            }

            textManager.playVoice("experiment-03_step-07");
        }
        // The connection test repeats on each entry until the HCl crystallizer and HCl flask are
        // connected. The pairing order across steps 07 to 09 is HCl, H2O, NaOH.
        if (isConnected(markerHClCrystallizer, markerHClFlask))
        {
            sequence1HClCrystallizerFlask.Play();
            StartCoroutine(NextStepOnEndSequence(sequence1HClCrystallizerFlask));
        }
    }

    private void step07a()
    {
        // step07a, step08a and step09a only wait through NextStepOnEndAudio before the next
        // pairing step.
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

            textManager.playVoice("experiment-03_step-08");
        }
        if (isConnected(markerH2OCrystallizer, markerH2OFlask))
        {
            sequence1H2OCrystallizerFlask.Play();
            StartCoroutine(NextStepOnEndSequence(sequence1H2OCrystallizerFlask));
        }
    }

    private void step08a()
    {
        StartCoroutine(NextStepOnEndAudio());
    }

    private void step09()
    {
        if (IsFirst())
        {
            if (GlDeb.step)
            {
                Debug.Log("Play SEQUENCE: step09");
            }

            textManager.playVoice("experiment-03_step-09");
        }
        if (isConnected(markerNaOHCrystallizer, markerNaOHFlask))
        {
            sequence1NaOHCrystallizerFlask.Play();
            StartCoroutine(NextStepOnEndSequence(sequence1NaOHCrystallizerFlask));
        }
    }

    private void step09a()
    {
        StartCoroutine(NextStepOnEndAudio());
    }

    private void step10()
    {
        if (IsFirst())
        {
            if (GlDeb.step)
            {
                Debug.Log("Play: step10");
            }
            textManager.playVoice("experiment-03_step-10");
        }
        StartCoroutine(NextStepOnCheckPoint());
    }

    private void step10a()
    {
        // The pair list and a blockConnection array of matching length (three) are built once.
        // Building them on every entry would append duplicate pairs and clear flags already set.
        if (IsFirst())
        {
            if (GlDeb.step)
            {
                Debug.Log("Play: step10a");
            }

            paperConnections.Add(new Marker[] { markerH2OCrystallizer, markerPaper });
            paperConnections.Add(new Marker[] { markerHClCrystallizer, markerPaper });
            paperConnections.Add(new Marker[] { markerNaOHCrystallizer, markerPaper });

            blockConnection = new bool[paperConnections.Count];
        }

        // blockConnection is passed along with the pairs. The result has one entry per pair, in
        // list order.
        var result = areConnected(paperConnections, true, blockConnection);
        // Only the first connected pair is handled, and the method returns, so one sequence plays
        // per entry. For example, if the H2O and NaOH crystallizers both touch the paper, index 0
        // plays now and index 2 can only be handled on a later entry.
        if (result[0])
        {
            // The flag is set before playing, which marks this pair done for the completion check
            // below.
            blockConnection[0] = true;
            sequence2H2OCrystallizerPaper.Play();
            StartCoroutine(waitForEndSequenceAndAudio(sequence2H2OCrystallizerPaper));
            return;
        }

        if (result[1])
        {
            blockConnection[1] = true;
            sequence2HClrystallizerPaper.Play();
            StartCoroutine(waitForEndSequenceAndAudio(sequence2HClrystallizerPaper));
            return;
        }

        if (result[2])
        {
            blockConnection[2] = true;
            sequence2NaOHCrystallizerPaper.Play();
            StartCoroutine(waitForEndSequenceAndAudio(sequence2NaOHCrystallizerPaper));
            return;
        }

        // all connected
        if (blockConnection[0] && blockConnection[1] && blockConnection[2])
        {
            // This is reached only on an entry where no pair reports a connection and all three
            // flags are already set. The step then moves on after 0.2 seconds.
            StartCoroutine(NextStepSec(0.2f));
        }
    }

    private void step10b()
    {
        if (IsFirst() && GlDeb.step)
        {
            Debug.Log("Play SEQUENCE: step10b");
        }
        StartCoroutine(NextStepOnEndAudio());
    }

    private void step11()
    {
        if (IsFirst())
        {
            if (GlDeb.step)
            {
                Debug.Log("Play SEQUENCE: step11");
            }
            textManager.playVoice("experiment-03_step-11");
        }
        StartCoroutine(NextStepOnEndAudio());
    }

    /// <summary>
    /// Plays the 2D marker sound and writes the text stored under the key trackerPaperH2O into
    /// tracker_v1 at index 0. trackerPaperHCl and trackerPaperNaOH do the same with tracker_v2 and
    /// tracker_v3.
    /// </summary>
    private void trackerPaperH2O()
    {
        if (GlDeb.step)
        {
            Debug.Log("Play: trackerPaperH2O");
        }

        textManager.playSfx(SFXType.Marker2D);
        tracker_v1.showTracker(0, textManager.texts["trackerPaperH2O"].text);
    }

    private void trackerPaperHCl()
    {
        if (GlDeb.step)
        {
            Debug.Log("Play: trackerPaperHCl");
        }

        textManager.playSfx(SFXType.Marker2D);
        tracker_v2.showTracker(0, textManager.texts["trackerPaperHCl"].text);
    }

    private void trackerPaperNaOH()
    {
        if (GlDeb.step)
        {
            Debug.Log("Play: trackerPaperNaOH");
        }

        textManager.playSfx(SFXType.Marker2D);
        tracker_v3.showTracker(0, textManager.texts["trackerPaperNaOH"].text);
    }
}
