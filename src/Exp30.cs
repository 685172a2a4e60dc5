/*
 * Runs the sodium chloride experiment as a fixed list of step methods, registered with addStep in
 * initialization and moved on by NextStep and the NextStepOn... coroutines. Once enough cards are
 * in view, every marker's objects are hidden and most markers are registered with bg, the optional
 * professor intro plays, and the kit and seven reagent markers are revealed one after another. For
 * each reagent a check step plays that reagent's sequence once markerKit is connected to its
 * marker, and a narration step then waits for the voice, or in teacher mode for the sequence. For
 * every reagent except hydrochloric acid, a replay step then plays the sequence again and waits
 * for it to end. The tracker methods play a sound, write a text label on a TrackerVert and, all
 * but one, pause the matching sequence.
 */
using UnityEngine;

/**
 * Código da experiência Cloreto de Sódio
 */
public class Exp30 : Experiment {
    // SEQUENCERS
    public USSequencer sequence1KitDistilled;
    public USSequencer sequence2KitTap;
    public USSequencer sequence3KitSodium;
    public USSequencer sequence4KitHydrochloric;
    public USSequencer sequence5KitSulfur;
    public USSequencer sequence6KitChloride;
    public USSequencer sequence7KitMagnesium;

    // MARKERS
    public Marker markerChloride;
    /// <summary>
    /// All of these markers except markerKit are registered through bg in waitForMarkers; markerKit
    /// is instead passed to bg.changeObjectOnMarker together with markerProfessor in step02.
    /// </summary>
    public Marker markerDistilled;
    public Marker markerHydrochloric;
    public Marker markerKit;
    public Marker markerMagnesium;
    public Marker markerSodium;
    public Marker markerSulfur;
    public Marker markerTap;

    /// <summary>
    /// The number of each TrackerVert matches the reagent's sequence number, so tracker_v3 carries
    /// the sodium label and is shown by trackerSodium, which pauses sequence3KitSodium.
    /// </summary>
    public TrackerVert tracker_v1;
    public TrackerVert tracker_v2;
    public TrackerVert tracker_v3;
    public TrackerVert tracker_v4;
    public TrackerVert tracker_v5;
    public TrackerVert tracker_v6;
    public TrackerVert tracker_v7;

    /// <summary>
    /// Name of the animator integer parameter that drives the professor; step01 sets it to 2 and
    /// step01b sets it to 3.
    /// </summary>
    string customAnimation = "CustomAnimation";

    /// <summary>
    /// Steps run in the order they are added here, not in the order of their names, so step17 and
    /// step17a run before step15, step15a and step16.
    /// </summary>
    protected override void initialization() {
        base.initialization();

        // CUSTOMIZADO:
        addStep(waitForMarkers);

        // The four intro steps are added only when GameStatic.playIntroProfessor is true while
        // initialization runs; otherwise waitForMarkers leads straight into step02.
        if (GameStatic.playIntroProfessor) {
            addStep(step01);
            addStep(stop);
            addStep(step01a);
            addStep(step01b);
        }

        addStep(step02);
        addStep(step02_1);
        addStep(step02_2);
        addStep(step02_3);
        addStep(step02_4);
        addStep(step02_5);
        addStep(step02_6);
        addStep(step02_7);
        addStep(step02a);
        addStep(step03);
        addStep(step03a);
        addStep(step04);
        addStep(step05);
        addStep(step05a);
        addStep(step06);
        addStep(step06a);
        addStep(step07);
        addStep(step07a);
        addStep(step10);
        addStep(step10a);
        addStep(step11);
        addStep(step12);
        addStep(step12a);
        addStep(step13);
        addStep(step13a);
        addStep(step14);
        addStep(step14a);
        addStep(step17);
        addStep(step17a);
        addStep(step15);
        addStep(step15a);
        addStep(step16);
        block = false;
    }

    /// <summary>
    /// Gates the experiment on the number of cards seen. For example, with howMuchCards() returning
    /// 8 and 7 markers in view, only the intro prompt is shown; at 8 or more the marker objects are
    /// hidden and the list moves on.
    /// </summary>
    void waitForMarkers() {
        // initial message
        if (IsFirst()) {
            textManager.setWhiteMessageOnTag("showCards");
            textManager.setTitleMessage();
            textManager.showSymbol(SymbolType.SymbolIntro);

        }

        if (bg.getMarkerNumberInView() >=  textManager.howMuchCards()) {
            textManager.hideSymbol(SymbolType.SymbolIntro);

            markerProfessor.hideObjects();
            bg.registerMarkerOnFreeId(markerProfessor);


            // markerKit is hidden but not registered here, because step02 hands markerProfessor's
            // registration over to it.
            markerKit.hideObjects();

            markerChloride.hideObjects();
            bg.registerMarkerOnFreeId(markerChloride);


            markerDistilled.hideObjects();
            bg.registerMarkerOnFreeId(markerDistilled);


            markerHydrochloric.hideObjects(); 
            bg.registerMarkerOnFreeId(markerHydrochloric);


            markerMagnesium.hideObjects();
            bg.registerMarkerOnFreeId(markerMagnesium);


            markerSodium.hideObjects();
            bg.registerMarkerOnFreeId(markerSodium);


            markerSulfur.hideObjects();
            bg.registerMarkerOnFreeId(markerSulfur);


            markerTap.hideObjects();
            bg.registerMarkerOnFreeId(markerTap);

            NextStep();
        }
    }


    /// <summary>
    /// next_step and next both just forward to NextStep, giving parameterless methods that advance
    /// the list.
    /// </summary>
    void next_step() {
        NextStep();
    }

    /// <summary>
    /// NextStep is called only inside the guard, so when animatorProf is null this step shows the
    /// professor objects but does not advance by itself.
    /// </summary>
    void step01() {
        markerProfessor.showObjects();

        if (animatorProf != null && IsFirst()) {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step01");

            animatorProf.SetInteger(customAnimation, 2);

            NextStep();
        }
    }

    /// <summary>
    /// Only logs. It has no NextStep call, so the list leaves this step only when NextStep is
    /// called from outside it.
    /// </summary>
    void stop() {
        if (IsFirst() && GlDeb.step) Debug.Log("Stop");
    }

    void next() {
        NextStep();
    }

    /// <summary>
    /// Plays the intro voice and advances when that audio ends.
    /// </summary>
    void step01a() {
        if (IsFirst()) {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step01a");
            textManager.playVoice("experiment-30_step-01");
            StartCoroutine(NextStepOnEndAudio());
        }
    }

    /// <summary>
    /// The exit sequence plays even when animatorProf is null, and the list advances once that
    /// sequence finishes.
    /// </summary>
    void step01b() {
        if (animatorProf != null && IsFirst()) {
            animatorProf.SetInteger(customAnimation, 3);
        }

        sequenceExitProfesor.Play();
        StartCoroutine(NextStepOnEndSequence(sequenceExitProfesor));
    }

    /// <summary>
    /// Swaps the professor for the kit: the professor objects are hidden, both markers go to
    /// bg.changeObjectOnMarker, and markerProfessor is reset before markerKit and its label are
    /// shown.
    /// </summary>
    void step02() {
        if (IsFirst()) {
            if(GlDeb.step) Debug.Log("Play SEQUENCE: step02");
            textManager.playVoice("experiment-30_step-02");
        }

        markerProfessor.hideObjects();
        bg.changeObjectOnMarker(markerProfessor, markerKit);
        markerProfessor.reset();
        markerKit.showObjects();
        markerKit.showTracker("markerKit");

        // Outside teacher mode, step02 to step02_6 each wait 0.5 before advancing, which adds
        // seven 0.5 delays (3.5 in total) before markerTap appears. In teacher mode they advance
        // at once.
        if (!GameStatic.teacherMode) StartCoroutine(NextStepSec(0.5f));
        else NextStep();
    }

    void step02_1() {
        if (IsFirst() && GlDeb.step) Debug.Log("Play SEQUENCE: step02_1");

        markerChloride.showObjects();
        markerChloride.showTracker("markerChloride");

        if (!GameStatic.teacherMode) StartCoroutine(NextStepSec(0.5f));
        else NextStep();
    }

    void step02_2() {
        if (IsFirst() && GlDeb.step) Debug.Log("Play SEQUENCE: step02_2");

        markerDistilled.showObjects();
        markerDistilled.showTracker("markerDistilled");

        if (!GameStatic.teacherMode) StartCoroutine(NextStepSec(0.5f));
        else NextStep();
    }

    void step02_3() {
        if (IsFirst() && GlDeb.step) Debug.Log("Play SEQUENCE: step02_3");

        markerHydrochloric.showObjects();
        markerHydrochloric.showTracker("markerHydrochloric");

        if (!GameStatic.teacherMode) StartCoroutine(NextStepSec(0.5f));
        else NextStep();
    }

    void step02_4() {
        if (IsFirst() && GlDeb.step) Debug.Log("Play SEQUENCE: step02_4");

        markerMagnesium.showObjects();
        markerMagnesium.showTracker("markerMagnesium");

        if (!GameStatic.teacherMode) StartCoroutine(NextStepSec(0.5f));
        else NextStep();
    }

    void step02_5() {
        if (IsFirst() && GlDeb.step) Debug.Log("Play SEQUENCE: step02_5");

        markerSodium.showObjects();
        markerSodium.showTracker("markerSodium");

        if (!GameStatic.teacherMode) StartCoroutine(NextStepSec(0.5f));
        else NextStep();
    }

    void step02_6() {
        if (IsFirst() && GlDeb.step) Debug.Log("Play SEQUENCE: step02_6");

        markerSulfur.showObjects();
        markerSulfur.showTracker("markerSulfur");

        if (!GameStatic.teacherMode) StartCoroutine(NextStepSec(0.5f));
        else NextStep();
    }

    void step02_7() {
        if (IsFirst() && GlDeb.step) Debug.Log("Play SEQUENCE: step02_7");

        markerTap.showObjects();
        markerTap.showTracker("markerTap");

        // The last reveal advances immediately in both modes.
        NextStep();
    }

    /// <summary>
    /// Conecta o Kit de Cloreto de Sódio com a Água Destilada.
    /// </summary>
    void step02a() {
        // The sequence starts only when markerKit and markerDistilled are connected and it is not
        // already playing, so calling this again does not restart it mid-play. This step does not
        // call NextStep.
        if (!sequence1KitDistilled.IsPlaying && isConnected(markerKit, markerDistilled)) {
            sequence1KitDistilled.Play();
        }
    }


    /// <summary>
    /// Outside teacher mode the list advances when the step-03 voice ends; in teacher mode it waits
    /// for sequence1KitDistilled to finish instead.
    /// </summary>
    void step03() {
        if (IsFirst()) {
            if(GlDeb.step) Debug.Log("Play SEQUENCE: step03");
            textManager.playVoice("experiment-30_step-03");
        }

        if (!GameStatic.teacherMode) StartCoroutine(NextStepOnEndAudio());
        else StartCoroutine(NextStepOnEndSequence(sequence1KitDistilled));
    }

    /// <summary>
    /// Plays the distilled water sequence again and advances only when it ends.
    /// </summary>
    void step03a() {
        if (IsFirst()) {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step03a");
            sequence1KitDistilled.Play();
            
            StartCoroutine(NextStepOnEndSequence(sequence1KitDistilled));
        }
    }

    /// <summary>
    /// Combines the step-04 voice with the tap water connection check; like step02a, it starts
    /// sequence2KitTap but does not advance by itself.
    /// </summary>
    void step04() {
        if (IsFirst()) {
            if(GlDeb.step) Debug.Log("Play SEQUENCE: step04");
            
            textManager.playVoice("experiment-30_step-04");
        }

        if (!sequence2KitTap.IsPlaying && isConnected(markerKit, markerTap)) {
            sequence2KitTap.Play();
        }
    }

    /// <summary>
    /// Uses the same audio-or-sequence wait as step03, this time on sequence2KitTap.
    /// </summary>
    void step05() {
        if (IsFirst()) {
            if(GlDeb.step) Debug.Log("Play SEQUENCE: step05");
            textManager.playVoice("experiment-30_step-05");
        }

        if (!GameStatic.teacherMode) StartCoroutine(NextStepOnEndAudio());
        else StartCoroutine(NextStepOnEndSequence(sequence2KitTap));
    }

    void step05a() {
        if (IsFirst()) {
            if(GlDeb.step) Debug.Log("Play SEQUENCE: step05a");
            sequence2KitTap.Play();

            StartCoroutine(NextStepOnEndSequence(sequence2KitTap));
        }
    }

    /// <summary>
    /// Second narration for tap water, run after the replay in step05a and waiting on the same
    /// sequence in teacher mode.
    /// </summary>
    void step06() {
        if (IsFirst()) {
            if(GlDeb.step) Debug.Log("Play SEQUENCE: step06");
            textManager.playVoice("experiment-30_step-06");
        }

        if (!GameStatic.teacherMode) StartCoroutine(NextStepOnEndAudio());
        else StartCoroutine(NextStepOnEndSequence(sequence2KitTap));
    }

    void step06a() {
        if (IsFirst() && GlDeb.step) Debug.Log("Play SEQUENCE: step06a");

        // Sodium connection check, using the same IsPlaying guard as the other check steps.
        if (!sequence3KitSodium.IsPlaying && isConnected(markerKit, markerSodium)) {
            sequence3KitSodium.Play();
        }
    }

    void step07() {
        if (IsFirst()) {
            if(GlDeb.step) Debug.Log("Play SEQUENCE: step07");
            textManager.playVoice("experiment-30_step-07");
        }

        // Teacher mode waits on sequence3KitSodium, which step06a started.
        if (!GameStatic.teacherMode) StartCoroutine(NextStepOnEndAudio());
        else StartCoroutine(NextStepOnEndSequence(sequence3KitSodium));
    }

    /// <summary>
    /// Replays the sodium sequence and advances when it ends.
    /// </summary>
    void step07a() {
        if (IsFirst()) {
            if(GlDeb.step) Debug.Log("Play SEQUENCE: step07a");
            sequence3KitSodium.Play();

            StartCoroutine(NextStepOnEndSequence(sequence3KitSodium));
        }
    }

    void step10() {
        if (IsFirst()) {
            if(GlDeb.step) Debug.Log("Play SEQUENCE: step10");
            textManager.playVoice("experiment-30_step-10");
        }

        // Second sodium narration, run after the replay in step07a.
        if(!GameStatic.teacherMode) StartCoroutine(NextStepOnEndAudio());
        else StartCoroutine(NextStepOnEndSequence(sequence3KitSodium));
    }

    void step10a() {
        // Hydrochloric acid has only this check step: no narration waits on
        // sequence4KitHydrochloric, and the list moves on to sulfur in step11.
        if (!sequence4KitHydrochloric.IsPlaying && isConnected(markerKit, markerHydrochloric)) {
            sequence4KitHydrochloric.Play();
        }
    }

    void step11() {
        if (IsFirst()) {
            if(GlDeb.step) Debug.Log("Play SEQUENCE: step11");
            textManager.playVoice("experiment-30_step-11");
        }

        // The step-11 voice is followed by the sulfur connection check, which starts
        // sequence5KitSulfur but does not advance.
        if (!sequence5KitSulfur.IsPlaying && isConnected(markerKit, markerSulfur)) {
            sequence5KitSulfur.Play();
        }
    }

    void step12() {
        if (IsFirst()) {
            if(GlDeb.step) Debug.Log("Play SEQUENCE: step12");
            textManager.playVoice("experiment-30_step-12");
        }

        // Waits for the voice, or in teacher mode for the sulfur sequence.
        if (!GameStatic.teacherMode) StartCoroutine(NextStepOnEndAudio());
        else StartCoroutine(NextStepOnEndSequence(sequence5KitSulfur));
    }

    /// <summary>
    /// Replays the sulfur sequence and advances when it ends.
    /// </summary>
    void step12a() {
        if (IsFirst()) {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step12a");
            sequence5KitSulfur.Play();

            StartCoroutine(NextStepOnEndSequence(sequence5KitSulfur));
        }
    }

    void step13() {
        if (IsFirst()) {
            if(GlDeb.step) Debug.Log("Play SEQUENCE: step13");
            textManager.playVoice("experiment-30_step-13");
        }

        // Second sulfur narration, run after the replay in step12a.
        if (!GameStatic.teacherMode) StartCoroutine(NextStepOnEndAudio());
        else StartCoroutine(NextStepOnEndSequence(sequence5KitSulfur));
    }

    void step13a() {
        if (IsFirst() && GlDeb.step) Debug.Log("Play SEQUENCE: step13a");
        // Chloride connection check; it plays sequence6KitChloride only while that sequence is
        // idle.
        if (!sequence6KitChloride.IsPlaying && isConnected(markerKit, markerChloride)) {
            sequence6KitChloride.Play();
        }
    }

    void step14() {
        if (IsFirst()) {
            if(GlDeb.step) Debug.Log("Play SEQUENCE: step14");
            textManager.playVoice("experiment-30_step-14");
        }

        // Waits for the voice, or in teacher mode for the chloride sequence.
        if (!GameStatic.teacherMode) StartCoroutine(NextStepOnEndAudio());
        else StartCoroutine(NextStepOnEndSequence(sequence6KitChloride));
    }

    /// <summary>
    /// Replays the chloride sequence and advances when it ends.
    /// </summary>
    void step14a() {
        if (IsFirst() && GlDeb.step) Debug.Log("Play SEQUENCE: step14a");

        sequence6KitChloride.Play();

        StartCoroutine(NextStepOnEndSequence(sequence6KitChloride));
    }

    /// <summary>
    /// Runs before step15 because of the addStep order, and narrates over the chloride sequence.
    /// </summary>
    void step17() {
        if (IsFirst()) {
            if(GlDeb.step) Debug.Log("Play SEQUENCE: step17");
            textManager.playVoice("experiment-30_step-17");
        }

        if (!GameStatic.teacherMode) StartCoroutine(NextStepOnEndAudio());
        else StartCoroutine(NextStepOnEndSequence(sequence6KitChloride));
    }

    void step17a() {
        if (IsFirst() && GlDeb.step) Debug.Log("Play SEQUENCE: step17a");
        // Magnesium connection check, the last reagent in the list.
        if (!sequence7KitMagnesium.IsPlaying && isConnected(markerKit, markerMagnesium)) {
            sequence7KitMagnesium.Play();
        }
    }

    void step15() {
        if (IsFirst()) {
            if(GlDeb.step) Debug.Log("Play SEQUENCE: step15");
            textManager.playVoice("experiment-30_step-15");
        }

        // Waits for the voice, or in teacher mode for the magnesium sequence.
        if (!GameStatic.teacherMode) StartCoroutine(NextStepOnEndAudio());
        else StartCoroutine(NextStepOnEndSequence(sequence7KitMagnesium));
    }

    /// <summary>
    /// Replays the magnesium sequence and advances when it ends.
    /// </summary>
    void step15a() {
        if (IsFirst()) {
            if(GlDeb.step) Debug.Log("Play SEQUENCE: step15a");

            sequence7KitMagnesium.Play();

            StartCoroutine(NextStepOnEndSequence(sequence7KitMagnesium));
        }
    }

    /// <summary>
    /// Last step added in initialization; it narrates over the magnesium sequence.
    /// </summary>
    void step16() {

        if (IsFirst()) {
            if(GlDeb.step) Debug.Log("Play SEQUENCE: step16");
            textManager.playVoice("experiment-30_step-16");
        }

        if (!GameStatic.teacherMode) StartCoroutine(NextStepOnEndAudio());
        else StartCoroutine(NextStepOnEndSequence(sequence7KitMagnesium));
    }
    
    // TRACKERS
    void trackerDistilled() {
        // Each tracker method plays the Marker2D sound and writes the text stored under its own
        // name in textManager.texts onto index 0 of its TrackerVert. It then pauses its sequence,
        // so the animation holds while the label is shown.
        if (GlDeb.step) Debug.Log("Tracker: trackerDistilled");

        textManager.playSfx(SFXType.Marker2D);
        tracker_v1.showTracker(0, textManager.texts["trackerDistilled"].text);
        sequence1KitDistilled.Pause();
    }

    void trackerTap() {
        if (GlDeb.step) Debug.Log("Tracker: trackerTap");

        textManager.playSfx(SFXType.Marker2D);
        tracker_v2.showTracker(0, textManager.texts["trackerTap"].text);
        sequence2KitTap.Pause();
    }

    void trackerSodium() {
        if (GlDeb.step) Debug.Log("Tracker: trackerSodium");

        textManager.playSfx(SFXType.Marker2D);
        tracker_v3.showTracker(0, textManager.texts["trackerSodium"].text);
        sequence3KitSodium.Pause();
    }

    void trackerHydrochloric() {
        if (GlDeb.step) Debug.Log("Tracker: trackerHydrochloric");

        textManager.playSfx(SFXType.Marker2D);
        // This label is shown without pausing any sequence.
        tracker_v4.showTracker(0, textManager.texts["trackerHydrochloric"].text);
    }

    void trackerSulfur() {
        if (GlDeb.step) Debug.Log("Tracker: trackerSulfur");

        textManager.playSfx(SFXType.Marker2D);
        tracker_v5.showTracker(0, textManager.texts["trackerSulfur"].text);
        sequence5KitSulfur.Pause();
    }

    void trackerChloride() {
        if (GlDeb.step) Debug.Log("Tracker: trackerChloride");

        textManager.playSfx(SFXType.Marker2D);
        tracker_v6.showTracker(0, textManager.texts["trackerChloride"].text);
        sequence6KitChloride.Pause();
    }

    void trackerMagnesium() {
        if (GlDeb.step) Debug.Log("Tracker: trackerMagnesium");

        textManager.playSfx(SFXType.Marker2D);
        tracker_v7.showTracker(0, textManager.texts["trackerMagnesium"].text);
        sequence7KitMagnesium.Pause();
    }

}
