/*
 * Runs a linear, marker-based demonstration: initialization registers step methods in a fixed
 * order, and each step does one-time setup inside an IsFirst block, then waits on a voice line, a
 * sequence or a connection between two markers before advancing. Once enough cards are in view,
 * the demonstration markers are hidden and registered. In step02 the professor marker is handed
 * over to the orange marker, and all six demonstration markers are shown with their trackers. The
 * sulphate marker is then paired in turn with orange, limewater, candle, cloche and matches. Each
 * pairing plays its own sequence, and the following step hides, unregisters and resets the partner
 * just used. The last four steps play narration and label the four vertical trackers.
 */
using UnityEngine;


public class Exp28 : Experiment
{
    // sequence of the marker and object animations
    public USSequencer sequence1SulphateOrange;
    public USSequencer sequence2SulphateLimewater;
    public USSequencer sequence3SulphateCandle;
    public USSequencer sequence4SulphateCloche;
    public USSequencer sequence5SulphateMatches;
    public Marker markerOrange;
    public Marker markerLimewater;
    public Marker markerSulphate;
    public Marker markerCandle;
    public Marker markerMatches;
    public Marker markerCloche;

    // trackers for substances
    public TrackerVert tracker_v1;
    public TrackerVert tracker_v2;
    public TrackerVert tracker_v3;
    public TrackerVert tracker_v4;

    /// <summary>
    /// STEP ANIMATION LIST
    /// 0 - Missing
    /// 1 - Idle
    /// 2 - Presentation_start
    /// 3 - Presentation_end
    /// </summary>
    private string customAnimation = "CustomAnimation";

    /// <summary>
    /// Steps run in the order they are added here, so reordering these calls reorders the lesson;
    /// with playIntroProfessor false the flow goes straight from waitForMarkers to step02.
    /// </summary>
    protected override void initialization()
    {
        base.initialization();

        addStep(waitForMarkers);

        // The professor intro steps are only added when playIntroProfessor is set.
        if (GameStatic.playIntroProfessor)
        {
            addStep(step01);
            addStep(stop);
            addStep(step01a);
            addStep(step01b);
        }

        addStep(step02);

        addStep(step03);
        addStep(step03a);
        addStep(step03b);
        addStep(step03c);

        addStep(step04);
        addStep(step05);
        addStep(step06);
        addStep(step07);
        addStep(step08);
        
        block = false;
    }

    // markers check
    void waitForMarkers()
    {
        // The prompt and intro symbol are set up only when IsFirst is true, while the card-count
        // check below sits outside that block and runs on every call of this step.
        if (IsFirst())
        {
            textManager.setWhiteMessageOnTag("showCards");
            textManager.setTitleMessage();
            textManager.showSymbol(SymbolType.SymbolIntro);
        }

        //debug on number of markers
        if (bg.getMarkerNumberInView() >= textManager.howMuchCards())
        {
            // Reached only when the markers in view are at least the number textManager expects,
            // e.g. 6 in view against 6 expected; with 5 in view nothing below runs and NextStep is
            // not called.
            textManager.hideSymbol(SymbolType.SymbolIntro);
            
            // Each marker is hidden before it is registered, so its objects stay invisible until a
            // later step calls showObjects on it.
            markerProfessor.hideObjects();
            bg.registerMarkerOnFreeId(markerProfessor);

            markerOrange.hideObjects();
            markerLimewater.hideObjects();
            bg.registerMarkerOnFreeId(markerLimewater);
            markerSulphate.hideObjects();
            bg.registerMarkerOnFreeId(markerSulphate);
            markerCandle.hideObjects();
            bg.registerMarkerOnFreeId(markerCandle);
            markerMatches.hideObjects();
            bg.registerMarkerOnFreeId(markerMatches);           
            markerCloche.hideObjects();
            bg.registerMarkerOnFreeId(markerCloche);

            NextStep();
        }
    }

    void step01()
    {
        // showObjects runs on every call, but the animation value 2 and the advance happen only
        // when animatorProf is set and IsFirst is true; without an animator this step does not
        // advance.
        markerProfessor.showObjects();

        if (animatorProf && IsFirst())
        {
            if (GlDeb.step)
                Debug.Log("Play SEQUENCE: step01");

            animatorProf.SetInteger(customAnimation, 2);

            NextStep();
        }
    }

    // waiting for next!
    void stop()
    {
        if (IsFirst() && GlDeb.step)
        {
            Debug.Log("Stop");
        }
    }

    // waiting for next!
    void next()
    {
        NextStep();
    }

    // professor explanation
    void step01a()
    {
        if (IsFirst())
        {
            if (GlDeb.step)
                Debug.Log("Play SEQUENCE: step01a");

            // The coroutine is started after playVoice, so the step ends when this voice line
            // finishes.
            textManager.playVoice("experiment-28_step-01");

            StartCoroutine(NextStepOnEndAudio());
        }
    }

    void step01b()
    {
        if (animatorProf && IsFirst())
        {
            // Writes the presentation-end value from the list above before the professor's exit
            // sequence is played and awaited.
            animatorProf.SetInteger(customAnimation, 3);
        }

        sequenceExitProfesor.Play();

        StartCoroutine(NextStepOnEndSequence(sequenceExitProfesor));
    }

    void step02()
    {
        if (IsFirst())
        {
            if (GlDeb.step)
                Debug.Log("Play SEQUENCE: step02");

            // The professor's objects are hidden first, then bg.changeObjectOnMarker is called
            // with the professor and orange markers and markerProfessor is reset before the orange
            // content is shown.
            markerProfessor.hideObjects();
            textManager.playVoice("experiment-28_step-02");

            bg.changeObjectOnMarker(markerProfessor, markerOrange);
            markerProfessor.reset();

            // All six demonstration markers get their objects and trackers in one pass, and the
            // step advances only when the voice line ends.
            markerOrange.showObjects();
            markerOrange.showTracker("markerOrange");

            markerLimewater.showObjects();
            markerLimewater.showTracker("markerLimewater");

            markerSulphate.showObjects();
            markerSulphate.showTracker("markerSulphate");

            markerCandle.showObjects();
            markerCandle.showTracker("markerCandle");

            markerMatches.showObjects();
            markerMatches.showTracker("markerMatches");

            markerCloche.showObjects();
            markerCloche.showTracker("markerCloche");

            StartCoroutine(NextStepOnEndAudio());
        }
    }

    void step03()
    {
        if (IsFirst())
        {
            if (GlDeb.step)
                Debug.Log("Play SEQUENCE: step03");

            textManager.playVoice("experiment-28_step-03");
        }

        // This check is outside IsFirst, so it is evaluated on every call and the lesson stays
        // here until sulphate and orange are connected; the sequence then plays and its end
        // advances the step.
        if (isConnected(markerSulphate, markerOrange))
        {
            sequence1SulphateOrange.Play();
            StartCoroutine(NextStepOnEndSequence(sequence1SulphateOrange));
        }
    }

    void step03a()
    {
        if (IsFirst())
        {
            if (GlDeb.step)
                Debug.Log("Play SEQUENCE: step03b");

            // The previous partner, orange, is retired once, in the order hide, unregister, reset,
            // before the sulphate marker's tracker is switched to markerKit.
            markerOrange.hideObjects();
            bg.unregisterMarker(markerOrange);
            markerOrange.reset();

            markerSulphate.showTracker("markerKit");
        }

        if (isConnected(markerSulphate, markerLimewater))
        {
            sequence2SulphateLimewater.Play();
            StartCoroutine(NextStepOnEndSequence(sequence2SulphateLimewater));
        }
    }
    void step03b()
    {
        if (IsFirst())
        {
            if (GlDeb.step)
                Debug.Log("Play SEQUENCE: step03b");

            textManager.playVoice("experiment-28_step-09");

            // Each pairing step first retires the partner of the step before it, here limewater,
            // in the same hide, unregister, reset order.
            markerLimewater.hideObjects();
            bg.unregisterMarker(markerLimewater);
            markerLimewater.reset();
        }

        if (isConnected(markerSulphate, markerCandle))
        {
            sequence3SulphateCandle.Play();
            StartCoroutine(NextStepOnEndSequence(sequence3SulphateCandle));
        }
    }

    void step03c()
    {
        if (IsFirst())
        {
            if (GlDeb.step)
                Debug.Log("Play SEQUENCE: step03c");

            textManager.playVoice("experiment-28_step-10");

            // Candle is retired here before sulphate is paired with the cloche.
            markerCandle.hideObjects();
            bg.unregisterMarker(markerCandle);
            markerCandle.reset();
        }

        if (isConnected(markerSulphate, markerCloche))
        {
            sequence4SulphateCloche.Play();
            StartCoroutine(NextStepOnEndSequence(sequence4SulphateCloche));
        }
    }

    void step04()
    {
        if (IsFirst())
        {
            if (GlDeb.step)
                Debug.Log("Play SEQUENCE: step04");

            textManager.playVoice("experiment-28_step-04");

            // Cloche is retired, leaving sulphate and matches for the last pairing of the marker
            // part of the lesson.
            markerCloche.hideObjects();
            bg.unregisterMarker(markerCloche);
            markerCloche.reset();
        }

        if (isConnected(markerSulphate, markerMatches))
        {
            sequence5SulphateMatches.Play();
            StartCoroutine(NextStepOnEndSequence(sequence5SulphateMatches));
        }
    }

    // wait for audio message to end and start the appropriate animation for the page
    void step05()
    {
        if (IsFirst())
        {
            if (GlDeb.step)
                Debug.Log("Play SEQUENCE: step05");

            textManager.playVoice("experiment-28_step-05");
            textManager.playSfx(SFXType.Marker2D);
            // Steps 05 to 08 each play a voice, a marker sound and one tracker label; the text
            // keys do not follow tracker order, e.g. tracker_v1 gets tracker_3 and tracker_v2 gets
            // tracker_1.
            tracker_v1.showTracker(0, textManager.texts["tracker_3"].text);

            StartCoroutine(NextStepOnEndAudio());
        }
    }

    // wait for audio message to end and start the appropriate animation for the page
    void step06()
    {
        if (IsFirst())
        {
            if (GlDeb.step)
                Debug.Log("Play SEQUENCE: step06");

            textManager.playVoice("experiment-28_step-06");
            textManager.playSfx(SFXType.Marker2D);
            tracker_v2.showTracker(0, textManager.texts["tracker_1"].text);

            StartCoroutine(NextStepOnEndAudio());
        }
    }

    // wait for audio message to end and start the appropriate animation for the page
    void step07()
    {
        if (IsFirst())
        {
            if (GlDeb.step)
                Debug.Log("Play SEQUENCE: step07");

            textManager.playVoice("experiment-28_step-07");
            textManager.playSfx(SFXType.Marker2D);
            tracker_v3.showTracker(0, textManager.texts["tracker_2"].text);

            StartCoroutine(NextStepOnEndAudio());
        }
    }

    // wait for audio message to end and start the appropriate animation for the page
    void step08()
    {
        if (IsFirst())
        {
            if (GlDeb.step)
                Debug.Log("Play SEQUENCE: step08");

            textManager.playVoice("experiment-28_step-08");
            textManager.playSfx(SFXType.Marker2D);
            // As the last registered step it fills tracker_v4 and waits for its voice line to end.
            tracker_v4.showTracker(0, textManager.texts["tracker_4"].text);

            StartCoroutine(NextStepOnEndAudio());
        }
    }
}
