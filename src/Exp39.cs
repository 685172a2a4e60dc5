/*
 * Runs a second marker experiment on the same Experiment step machinery: steps registered in
 * initialization run in order, and each one advances through NextStep or a NextStepOn coroutine.
 * After the markers are counted, hidden and registered, they are revealed one by one. markerMortar
 * is then paired with markerCopper and markerCoal in either order, which is tracked by the Copper,
 * Coal and stopSeq flags shared by step06a, showtracker and stopSeqFalse. After that, markerMortar
 * goes onto markerStand, followed by the markerBurner and markerPan pairings. Each pairing plays
 * its USSequencer and advances when that sequence ends.
 */
using UnityEngine;
using System.Collections.Generic;

public class Exp39 : Experiment
{
    public USSequencer sequence1MortarCopper;
    /// <summary>
    /// Copper and Coal record which mortar pairing in step06a has already played, and showtracker
    /// reads them to choose a label.
    /// </summary>
    bool Copper;
    public USSequencer sequence2MortarCoal;
    bool Coal;
    /// <summary>
    /// While this is true, step06a skips its connection checks. It is set when a mortar sequence
    /// starts and is cleared only by stopSeqFalse.
    /// </summary>
    bool stopSeq = false;
    public USSequencer sequence3Mortar;
    public USSequencer sequence4MortarStand;
    public USSequencer sequence5BurnerStand;
    public USSequencer sequence6StandPan;

    public Marker markerBurner;
    public Marker markerCoal;
    public Marker markerCopper;
    public Marker markerMortar;
    public Marker markerPan;
    public Marker markerStand;
    public TrackerVert tracker_v1;
    public TrackerVert tracker_v2;
    public TrackerVert tracker_v3;

    /// <summary>
    /// Two burner flame objects. initialization switches to burner_smallOn when GameStatic.scale is
    /// below 0.9.
    /// </summary>
    public GameObject burner_smallOn;
    public GameObject burner_normalOn;

    string customAnimation = "CustomAnimation";

    /// <summary>
    /// Marker pairs checked by step06a, filled on its first call. Index 0 is mortar with copper and
    /// index 1 is mortar with coal, and these indices match blockConnection and the areConnected
    /// result.
    /// </summary>
    private List<Marker[]> step06Connections = new List<Marker[]>();

    public Exp39() : base() { }

    /// <summary>
    /// The order of the addStep calls is the run order. The professor steps are optional, and
    /// step05 follows step02f directly.
    /// </summary>
    protected override void initialization()
    {
        base.initialization();

        addStep(waitForMarkers);
        // The professor steps are added only when playIntroProfessor is true.
        if (GameStatic.playIntroProfessor)
        {
            addStep(step01);
            addStep(stop);
            addStep(step01a);
            addStep(step01b);
            addStep(step01c);
            addStep(step01d);
        }
        addStep(step02);
        addStep(step02a);
        addStep(step02b);
        addStep(step02c);
        addStep(step02d);
        addStep(step02e);
        addStep(step02f);
        addStep(step05);
        addStep(step06);
        addStep(step06a);
        addStep(step06b);
        addStep(step07);
        addStep(step08);
        addStep(step09);
        addStep(step10);

        block = false;

        // For example, a scale of 0.8 turns burner_smallOn on and burner_normalOn off. At 0.9 or
        // above, neither object is touched, so they keep their scene state.
        if (GameStatic.scale < 0.9)
        {
            burner_smallOn.SetActive(true);
            burner_normalOn.SetActive(false);
        }        

    }

    /// <summary>
    /// Waits until the markers in view reach textManager.howMuchCards(). markerCopper is hidden but
    /// not registered, because step02a passes it to changeObjectOnMarker together with
    /// markerProfessor.
    /// </summary>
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
            markerCopper.hideObjects();
            markerBurner.hideObjects();
            bg.registerMarkerOnFreeId(markerBurner);
            markerCoal.hideObjects();
            bg.registerMarkerOnFreeId(markerCoal);
            markerMortar.hideObjects();
            bg.registerMarkerOnFreeId(markerMortar);
            markerPan.hideObjects();
            bg.registerMarkerOnFreeId(markerPan);
            markerStand.hideObjects();
            bg.registerMarkerOnFreeId(markerStand);
            NextStep();
        }
    }

    /// <summary>
    /// Without animatorProf, NextStep is never called here and the step does not advance.
    /// </summary>
    void step01()
    {
        markerProfessor.showObjects();

        if (animatorProf && IsFirst())
        {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step01");
            animatorProf.SetInteger(customAnimation, 2);
            NextStep();
        }
    }

    /// <summary>
    /// Nothing in this method calls NextStep, so moving past it has to come from outside.
    /// </summary>
    void stop()
    {
        if (IsFirst() && GlDeb.step) Debug.Log("Stop");
    }

    void next()
    {
        NextStep();
    }

    /// <summary>
    /// step01a to step01c each play one voice line and advance when it ends. The coroutine is
    /// started inside the IsFirst block.
    /// </summary>
    void step01a()
    {
        if (IsFirst())
        {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step01a");
            textManager.playVoice("experiment-39_step-01");
            StartCoroutine(NextStepOnEndAudio());
        }
    }

    void step01b()
    {
        if (IsFirst())
        {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step01b");
            textManager.playVoice("experiment-39_step-02");
            StartCoroutine(NextStepOnEndAudio());
        }
    }

    void step01c()
    {
        if (IsFirst())
        {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step01c");
            textManager.playVoice("experiment-39_step-03");
            StartCoroutine(NextStepOnEndAudio());
        }
    }

    /// <summary>
    /// Sets the animator parameter to 3 only when an animator exists, then advances when
    /// sequenceExitProfesor finishes.
    /// </summary>
    void step01d()
    {
        if (animatorProf && IsFirst())
        {
            animatorProf.SetInteger(customAnimation, 3);
        }
        sequenceExitProfesor.Play();
        StartCoroutine(NextStepOnEndSequence(sequenceExitProfesor));
    }

    /// <summary>
    /// The step-04 voice line starts once while the step waits on a checkpoint. The professor's
    /// objects are hidden on every call.
    /// </summary>
    void step02()
    {
        if (IsFirst())
        {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step02");
            textManager.playVoice("experiment-39_step-04");
        }
        markerProfessor.hideObjects();
        StartCoroutine(NextStepOnCheckPoint());
    }

    /// <summary>
    /// Passes markerProfessor and markerCopper to changeObjectOnMarker, resets markerProfessor and
    /// reveals markerCopper with its tracker text. This step has no IsFirst guard.
    /// </summary>
    void step02a()
    {
        if (GlDeb.step) Debug.Log("Play SEQUENCE: step02a");

        bg.changeObjectOnMarker(markerProfessor, markerCopper);
        markerProfessor.reset();

        markerCopper.showObjects();

        markerCopper.showTracker("markerCopper");
        StartCoroutine(NextStepOnCheckPoint());
    }

    /// <summary>
    /// step02b to step02e each reveal one marker with its tracker text and wait on a checkpoint.
    /// </summary>
    void step02b()
    {
        if (GlDeb.step) Debug.Log("Play SEQUENCE: step02b");

        markerCoal.showObjects();

        markerCoal.showTracker("markerCoal");
        StartCoroutine(NextStepOnCheckPoint());
    }

    void step02c()
    {
        if (GlDeb.step) Debug.Log("Play SEQUENCE: step02c");

        markerStand.showObjects();

        markerStand.showTracker("markerStand");
        StartCoroutine(NextStepOnCheckPoint());
    }

    void step02d()
    {
        if (GlDeb.step) Debug.Log("Play SEQUENCE: step02d");

        markerMortar.showObjects();

        markerMortar.showTracker("markerMortar");
        StartCoroutine(NextStepOnCheckPoint());
    }

    void step02e()
    {
        if (GlDeb.step) Debug.Log("Play SEQUENCE: step02e");

        markerPan.showObjects();

        markerPan.showTracker("markerPan");
        StartCoroutine(NextStepOnCheckPoint());
    }

    /// <summary>
    /// This last reveal waits for audio to end instead of a checkpoint.
    /// </summary>
    void step02f()
    {
        if (GlDeb.step) Debug.Log("Play SEQUENCE: step02f");

        markerBurner.showObjects();

        markerBurner.showTracker("markerBurner");
        StartCoroutine(NextStepOnEndAudio());
    }

    void step05()
    {
        if (IsFirst())
        {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step05");
            textManager.playVoice("experiment-39_step-05");
        }
        StartCoroutine(NextStepOnEndAudio());
    }

    /// <summary>
    /// Unlike step05, this step starts its NextStepOnEndAudio coroutine only inside IsFirst.
    /// </summary>
    void step06()
    {
        if (IsFirst())
        {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step06");
            textManager.playVoice("experiment-39_step-06");
            StartCoroutine(NextStepOnEndAudio());
        }
    }

    /// <summary>
    /// Shows a tracker_v1 label only when exactly one of Copper and Coal is set:
    /// trackerTlenekMiedzi for copper alone and trackerWegielDrzewny for coal alone. When both or
    /// neither are set, nothing is shown here; step06b shows the combined label.
    /// </summary>
    void showtracker()
    {
        if (Copper && !Coal)
        {
            textManager.playSfx(SFXType.Marker2D);
            tracker_v1.showTracker(0, textManager.texts["trackerTlenekMiedzi"].text);
        }
        if (Coal && !Copper)
        {
            textManager.playSfx(SFXType.Marker2D);
            tracker_v1.showTracker(0, textManager.texts["trackerWegielDrzewny"].text);
        }
    }

    /// <summary>
    /// The pair list and a blockConnection array of the same length, 2, are built on the first
    /// call. Connections are read only while no voice is playing and stopSeq is false, and each
    /// pairing plays once. For example, connecting coal first sets Coal and plays
    /// sequence2MortarCoal without advancing. After stopSeqFalse, connecting copper sets Copper,
    /// plays sequence1MortarCopper and, since Coal is already set, advances when that sequence
    /// ends.
    /// </summary>
    void step06a()
    {
        if (IsFirst())
        {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step06a");
            step06Connections.Add(new Marker[] { markerMortar, markerCopper });
            step06Connections.Add(new Marker[] { markerMortar, markerCoal });

            blockConnection = new bool[step06Connections.Count];
        }
        if (!textManager.voiceAudioSource.isPlaying && !stopSeq)
        {
            // areConnected returns one flag per pair, in step06Connections order. blockConnection
            // is passed along, and its entries are set to true below once a pairing has played.
            bool[] step06ConnectionsArray = areConnected(step06Connections, true, blockConnection);
            if (step06ConnectionsArray[0] && !Copper)
            {
                stopSeq = true;
                blockConnection[0] = true;
                Copper = true;
                sequence1MortarCopper.Play();
                if (Coal)
                {
                    StartCoroutine(NextStepOnEndSequence(sequence1MortarCopper));
                }
            }
            // Both branches can fire in the same call. Copper is handled first and does not
            // advance. Coal then sees Copper set and schedules the advance after
            // sequence2MortarCoal, so both sequences have been started.
            if (step06ConnectionsArray[1] && !Coal)
            {
                stopSeq = true;
                blockConnection[1] = true;
                Coal = true;
                sequence2MortarCoal.Play();
                if (Copper)
                {
                    StartCoroutine(NextStepOnEndSequence(sequence2MortarCoal));
                }
            }
        }
    }

    /// <summary>
    /// Shows the single-ingredient label through showtracker before clearing stopSeq. Clearing
    /// stopSeq turns the connection checks in step06a back on.
    /// </summary>
    public void stopSeqFalse()
    {
        showtracker();
        stopSeq = false;
    }



    /// <summary>
    /// Shows the combined label on tracker_v1, plays sequence3Mortar and advances when it ends.
    /// </summary>
    void step06b()
    {
        if (IsFirst())
        {
            if (GlDeb.step) Debug.Log("Play STEP: step06b");
            textManager.playSfx(SFXType.Marker2D);
            tracker_v1.showTracker(0, textManager.texts["trackerWegiel+Tlenek"].text);
            sequence3Mortar.Play();
            StartCoroutine(NextStepOnEndSequence(sequence3Mortar));
        }
    }

    /// <summary>
    /// The voice line plays once, then every call checks whether markerMortar is connected to
    /// markerStand.
    /// </summary>
    void step07()
    {
        if (IsFirst())
        {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step07");
            textManager.playVoice("experiment-39_step-07");
        }

        if (isConnected(markerMortar, markerStand))
        {
            sequence4MortarStand.Play();
            StartCoroutine(NextStepOnEndSequence(sequence4MortarStand));
        }
    }

    /// <summary>
    /// tracker_v2 gets the same combined label, and the step waits for markerBurner to connect with
    /// markerStand.
    /// </summary>
    void step08()
    {
        if (IsFirst())
        {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step08");
            textManager.playSfx(SFXType.Marker2D);
            tracker_v2.showTracker(0, textManager.texts["trackerWegiel+Tlenek"].text);
            textManager.playVoice("experiment-39_step-08");
        }

        if (isConnected(markerBurner, markerStand))
        {
            sequence5BurnerStand.Play();
            StartCoroutine(NextStepOnEndSequence(sequence5BurnerStand));
        }
    }

    /// <summary>
    /// Hides slot 0 of tracker_v2, the slot that step08 and step09 fill.
    /// </summary>
    void hideTracker()
    {
        tracker_v2.hideTracker(0);
    }

    /// <summary>
    /// tracker_v2 switches to trackerMiedz, and markerBurner is hidden, reset and unregistered
    /// before the step waits for the pan pairing.
    /// </summary>
    void step09()
    {
        if (IsFirst())
        {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step09");
            textManager.playSfx(SFXType.Marker2D);
            tracker_v2.showTracker(0, textManager.texts["trackerMiedz"].text);
            markerBurner.hideObjects();
            markerBurner.reset();
            bg.unregisterMarker(markerBurner);
            textManager.playVoice("experiment-39_step-09");
        }

        if (isConnected(markerPan, markerStand))
        {
            sequence6StandPan.Play();
            StartCoroutine(NextStepOnEndSequence(sequence6StandPan));
        }
    }

    /// <summary>
    /// Last registered step: shows trackerMiedz on tracker_v3 as well, plays the final voice line
    /// and advances when the audio ends.
    /// </summary>
    void step10()
    {
        if (IsFirst())
        {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step10");
            textManager.playSfx(SFXType.Marker2D);
            tracker_v3.showTracker(0, textManager.texts["trackerMiedz"].text);
            textManager.playVoice("experiment-39_step-10");
        }
        StartCoroutine(NextStepOnEndAudio());
    }
}
