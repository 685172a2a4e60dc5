/*
 * Runs experiment 33 as an ordered list of step methods registered with the base Experiment. The
 * steps wait for all cards, play an optional professor intro and reveal chalk, water flask and
 * beaker 1. Two connection rounds then play USSequencer animations, and a closing voice ends the
 * run. Each step does its one-time setup behind IsFirst, while code outside that guard, such as
 * the marker connection checks, runs on every call of the step. Within a round the Water/Chalk and
 * Funnel/Beaker2 flags record which pair has been played, and the advance is scheduled only when
 * the second pair starts. The shared stopSeq flag blocks new connections while a sequence runs and
 * is cleared only through the public stopSeqFalse.
 */
using System.Collections.Generic;
using UnityEngine;


public class Exp33 : Experiment
{
    /// <summary>
    /// Sequences played when a pair of markers is connected: 1 and 2 in step02d, 3 and 4 in
    /// step03d, and 5 in step04.
    /// </summary>
    public USSequencer Sequence1Beaker1FlaskH2O;
    public USSequencer Sequence2Beaker1Chalk;
    public USSequencer Sequence3StandFunnel;
    public USSequencer Sequence4StandBeaker2;
    public USSequencer Sequence5StandBeaker1;



    /// <summary>
    /// Name of the animator integer parameter; step01 sets it to 2 and step01b sets it to 3.
    /// </summary>
    const string customAnimation = "CustomAnimation";

    public Marker markerBeaker1;
    public Marker markerBeaker2;
    public Marker markerStand;
    public Marker markerFunnel;
    public Marker markerFlaskH2O;
    public Marker markerChalk;

    /// <summary>
    /// Each flag is set once its pair has started a sequence and is never cleared here, so each
    /// pair plays at most once and the second pair to start triggers the advance.
    /// </summary>
    bool Water = false;
    bool Chalk = false;
    bool Funnel = false;
    bool Beaker2 = false;

    public TrackerVert tracker1;
    public TrackerVert tracker2;
    public TrackerVert tracker3;

    /// <summary>
    /// True from the moment a connection starts a sequence; step02d and step03d ignore all
    /// connections until stopSeqFalse clears it.
    /// </summary>
    bool stopSeq;


    /// <summary>
    /// Marker pairs checked by areConnected; a pair's position in the list is the index read from
    /// the returned bool array and from blockConnection.
    /// </summary>
    List<Marker[]> step02Connections = new List<Marker[]>();
    List<Marker[]> step03Connections = new List<Marker[]>();

    /// <summary>
    /// Steps run in the order of the addStep calls; the four professor steps are left out when
    /// playIntroProfessor is off, so step02 then follows waitForMarkers directly.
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
        addStep(step02d);
        addStep(step03);
        addStep(step03a);
        addStep(step03b);
        addStep(step03c);
        addStep(step03d);
        addStep(step04);
        addStep(step04a);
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
        // Proceeds once at least as many markers are in view as the text manager expects cards;
        // until then the intro symbol stays up and this check repeats on each call.
        if (bg.getMarkerNumberInView() >= textManager.howMuchCards())
        {
            textManager.hideSymbol(SymbolType.SymbolIntro);
            markerProfessor.hideObjects();
            bg.registerMarkerOnFreeId(markerProfessor);
            markerBeaker1.hideObjects();
            bg.registerMarkerOnFreeId(markerBeaker1);
            markerBeaker2.hideObjects();
            bg.registerMarkerOnFreeId(markerBeaker2);
            markerStand.hideObjects();
            bg.registerMarkerOnFreeId(markerStand);
            markerFunnel.hideObjects();
            bg.registerMarkerOnFreeId(markerFunnel);
            markerFlaskH2O.hideObjects();
            bg.registerMarkerOnFreeId(markerFlaskH2O);
            // markerChalk is hidden but not given a free id here; step02a later moves the
            // professor's object over to it through changeObjectOnMarker.
            markerChalk.hideObjects();

            NextStep();
        }
    }

    void step01()
    {
        markerProfessor.showObjects();
        // NextStep is reached only with an animator assigned and only on the first call, so this
        // step does not advance without animatorProf.
        if (animatorProf != null)
        {
            if (IsFirst())
            {
                if (GlDeb.step) Debug.Log("Play SEQUENCE: step01");
                animatorProf.SetInteger(customAnimation, 2);
                NextStep();
            }
        }
    }

    /// <summary>
    /// Only logs and never calls NextStep, so the run stays here until something else advances the
    /// step, such as a call to next().
    /// </summary>
    void stop()
    {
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
            textManager.playVoice("experiment-33_step-01");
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

    void step02()
    {
        if (IsFirst())
        {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step02");
            textManager.playVoice("experiment-33_step-02");
            StartCoroutine(NextStepOnCheckPoint());
        }
    }

    void step02a()
    {
        if (IsFirst())
        {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step02a");
            // The professor's marker slot is handed to markerChalk and the professor marker is
            // reset, so the chalk takes the place the professor held.
            bg.changeObjectOnMarker(markerProfessor, markerChalk);
            markerProfessor.reset();
            markerChalk.showObjects();
            markerChalk.showTracker("markerChalk");
            StartCoroutine(NextStepOnCheckPoint());
        }

    }

    void step02b()
    {
        if (IsFirst())
        {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step02b");
            markerFlaskH2O.showObjects();
            markerFlaskH2O.showTracker("markerFlaskH2O");
            StartCoroutine(NextStepOnCheckPoint());
        }
    }

    void step02c()
    {
        if (IsFirst())
        {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step02c");
            markerBeaker1.showObjects();
            markerBeaker1.showTracker("markerBeaker1");
            // Unlike the two reveals before it, this one advances through NextStepOnEndAudio
            // instead of NextStepOnCheckPoint.
            StartCoroutine(NextStepOnEndAudio());
        }
    }

    void step02d()
    {
        if (IsFirst())
        {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step02Connections");
            // Index 0 is beaker 1 with the water flask and index 1 is beaker 1 with the chalk;
            // blockConnection is sized to match (2), so both indices are valid.
            step02Connections.Add(new Marker[] { markerBeaker1, markerFlaskH2O });
            step02Connections.Add(new Marker[] { markerBeaker1, markerChalk });
            blockConnection = new bool[step02Connections.Count];
        }

        // Connections are evaluated only while no voice line is playing and no sequence holds
        // stopSeq.
        if (!textManager.voiceAudioSource.isPlaying && !stopSeq)
        {
            bool[] connectedMarkers = areConnected(step02Connections, true, blockConnection);
            // Water is refused while the chalk sequence is still playing, and chalk below is
            // refused while the water sequence plays, so the two animations never overlap.
            if (connectedMarkers[0] == true && !Water && !Sequence2Beaker1Chalk.IsPlaying)
            {
                blockConnection[0] = true;    //для того щоб потім можно було розвязати з'єднання і задіяти його ще раз
                stopSeq = true;
                Water = true;
                Sequence1Beaker1FlaskH2O.Play();
                // Only the pair that comes second schedules the advance. Example: connecting chalk
                // first sets Chalk and plays sequence 2 without advancing; after stopSeqFalse,
                // connecting water sets Water, sees Chalk already true and advances when sequence
                // 1 ends.
                if (Chalk)
                {
                    StartCoroutine(NextStepOnEndSequence(Sequence1Beaker1FlaskH2O));
                }
                // Returning here handles at most one new connection per call.
                return;
            }
            if (connectedMarkers[1] == true && !Chalk && !Sequence1Beaker1FlaskH2O.IsPlaying)
            {
                blockConnection[1] = true;     //для того щоб потім можно було розвязати з'єднання і задіяти його ще раз
                stopSeq = true;
                Chalk = true;
                Sequence2Beaker1Chalk.Play();
                if (Water)
                {
                    StartCoroutine(NextStepOnEndSequence(Sequence2Beaker1Chalk));
                }
                return;
            }
        }
    }


    /// <summary>
    /// Shows the label for whichever single ingredient is in the beaker. When both flags or neither
    /// are set, nothing is shown, and that is the case throughout step03d because both are true by
    /// then.
    /// </summary>
    void showtracker()
    {
        if (Water && !Chalk)
        {
            textManager.playSfx(SFXType.Marker2D);
            tracker1.showTracker(0, textManager.texts["trackerW"].text);
        }
        if (Chalk && !Water)
        {
            textManager.playSfx(SFXType.Marker2D);
            tracker1.showTracker(0, textManager.texts["trackerK"].text);
        }
    }

    /// <summary>
    /// Public entry that re-enables connection handling; it refreshes the tracker first and then
    /// clears stopSeq.
    /// </summary>
    public void stopSeqFalse()
    {
        showtracker();
        stopSeq = false;
    }
    void step03()
    {
        if (IsFirst())
        {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step03");
            textManager.playSfx(SFXType.Marker2D);
            // Combined label, shown once both water and chalk are in beaker 1.
            tracker1.showTracker(0, textManager.texts["trackerW+K"].text);
            textManager.playVoice("experiment-33_step-03");
            StartCoroutine(NextStepOnCheckPoint());
        }
    }

    void step03a()
    {
        if (IsFirst())
        {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step03a");
            markerFunnel.showObjects();
            markerFunnel.showTracker("markerFunnel");
            StartCoroutine(NextStepOnCheckPoint());
        }
    }

    void step03b()
    {
        if (IsFirst())
        {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step03b");
            markerStand.showObjects();
            markerStand.showTracker("markerStand");
            StartCoroutine(NextStepOnCheckPoint());
        }

    }

    void step03c()
    {
        if (IsFirst())
        {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step03c");
            markerBeaker2.showObjects();
            markerBeaker2.showTracker("markerBeaker2");
            StartCoroutine(NextStepOnEndAudio());
        }

    }

    void step03d()
    {
        if (IsFirst())
        {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step03d");
            step03Connections.Add(new Marker[] { markerStand, markerFunnel });
            step03Connections.Add(new Marker[] { markerStand, markerBeaker2 });
            // blockConnection is replaced with a fresh two-element array for the new pair list, so
            // the flags set in step02d no longer apply.
            blockConnection = new bool[step03Connections.Count];
        }

        if (!textManager.voiceAudioSource.isPlaying && !stopSeq)
        {
            bool[] connectedMarkers = areConnected(step03Connections, true, blockConnection);
            // Unlike step02d there is no return and no IsPlaying check, so both pairs can start in
            // one call. Example: with the stand touching the funnel and beaker 2 at once, the
            // funnel branch sets Funnel and plays sequence 3 without advancing. The beaker branch
            // then sets Beaker2, sees Funnel true and advances when sequence 4 ends.
            if (connectedMarkers[0] == true && !Funnel)
            {
                stopSeq = true;
                blockConnection[0] = true;      //для того щоб потім можно було розвязати з'єднання і задіяти його ще раз
                Funnel = true;
                Sequence3StandFunnel.Play();
                if (Beaker2)
                {
                    StartCoroutine(NextStepOnEndSequence(Sequence3StandFunnel));
                }
            }
            if (connectedMarkers[1] == true && !Beaker2)
            {
                stopSeq = true;
                blockConnection[1] = true;      //для того щоб потім можно було розвязати з'єднання і задіяти його ще раз
                Beaker2 = true;
                // Switches the stand's tracker label once beaker 2 is mounted.
                markerStand.showTracker("markerKit");
                Sequence4StandBeaker2.Play();
                if (Funnel)
                {
                    StartCoroutine(NextStepOnEndSequence(Sequence4StandBeaker2));
                }
            }
        }

    }

    /// <summary>
    /// Hides and resets the funnel, then unregisters it from bg so its registration is freed.
    /// </summary>
    void hideMarkerFunnel()
    {
        markerFunnel.hideObjects();
        markerFunnel.reset();
        bg.unregisterMarker(markerFunnel);
    }

    /// <summary>
    /// Same release as hideMarkerFunnel, applied to beaker 2.
    /// </summary>
    void hideMarkerBeaker2()
    {
        markerBeaker2.hideObjects();
        markerBeaker2.reset();
        bg.unregisterMarker(markerBeaker2);
    }

    void step04()
    {
        if (IsFirst())
        {
            textManager.playVoice("experiment-33_step-04");
        }
        // Checked on every call after the voice starts; once the stand and beaker 1 are connected,
        // sequence 5 plays and the advance is tied to its end.
        if (isConnected(markerStand, markerBeaker1))
        {
            Sequence5StandBeaker1.Play();
            StartCoroutine(NextStepOnEndSequence(Sequence5StandBeaker1));
        }
    }

    void step04a()
    {
        if (IsFirst())
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step04a");
        textManager.playSfx(SFXType.Marker2D);
        // Result labels: tracker2 shows the chalk label and tracker3 the water label, the same
        // keys showtracker uses for each single ingredient.
        tracker2.showTracker(0, textManager.texts["trackerK"].text);
        tracker3.showTracker(0, textManager.texts["trackerW"].text);
        StartCoroutine(NextStepOnEndAudio());
    }

    void step05()
    {
        if (IsFirst())
        {
            textManager.playVoice("experiment-33_step-05");
        }
        // In teacher mode the step advances through the fixed delay NextStepSec(6) instead of
        // waiting for the voice to end.
        if (GameStatic.teacherMode)
        {
            StartCoroutine(NextStepSec(6));
        }
        else
        {
            StartCoroutine(NextStepOnEndAudio());
        }
    }

}
