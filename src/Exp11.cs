/*
 * Runs a marker-driven lesson as an ordered list of step methods registered in initialization. The
 * player first shows all the cards, then an optional professor intro plays, and each ingredient or
 * tool marker is revealed in turn. After that the player must bring given marker pairs together,
 * and each pair starts an animated sequence. Each step does its one-time setup inside IsFirst()
 * and is written to be re-entered until its condition holds; it then hands control on through
 * NextStep or one of the NextStepOn coroutines. The two beaker pours share the EtOH, H2O and
 * stopSeq flags with stopSeqFalse and showtracker, which set the liquid-level ranges and the hint
 * text.
 */
using UnityEngine;
using System.Collections.Generic;

public class Exp11 : Experiment {
    public USSequencer sequencePrepare;
    public USSequencer sequence1BeakerEtOH;
    public USSequencer sequence2BeakerH2O;
    public USSequencer sequence3BeakerNaCl;
    public USSequencer sequence4BeakerBaguette;
    public USSequencer sequence5PliersBanknote;
    public USSequencer sequence6PliersBeaker;
    public USSequencer sequence7PliersMatches;
    public Marker markerBaguette;
    public Marker markerBanknote;
    public Marker markerBeaker;
    public Marker markerEtOH;
    public Marker markerH2O;
    public Marker markerMatches;
    public Marker markerNaCl;
    public Marker markerPliers;
    public TrackerVert tracker_v1;
    /// <summary>
    /// Level animators for the two liquids in the beaker; step03a rewrites their
    /// animationStart/animationEnd so that whichever liquid is poured first fills the lower half.
    /// </summary>
    public EXPLegacyAnimator levelBeakerEtOH;
    public EXPLegacyAnimator levelBeakerH2O;
    /// <summary>
    /// Only one of these two particle objects stays in use; initialization picks it from
    /// GameStatic.scale.
    /// </summary>
    public GameObject particleSmall;
    public GameObject particleNormal;
    /// <summary>
    /// Each flag is set once the pour of that liquid into the beaker has started, and stays set;
    /// step03a and showtracker read the pair together.
    /// </summary>
    private bool EtOH;
    private bool H2O;
    private string customAnimation = "CustomAnimation";
    private bool asFirst = true;
    /// <summary>
    /// Index 0 is beaker+EtOH and index 1 is beaker+H2O; the same indices are used in the bool
    /// array from areConnected and in blockConnection.
    /// </summary>
    private List<Marker[]> beakerConnections = new List<Marker[]>();
    /// <summary>
    /// Set while a pour sequence runs so step03a ignores new connections; only stopSeqFalse clears
    /// it.
    /// </summary>
    private bool stopSeq;

    override protected void initialization () {
        base.initialization();
        // Steps run in the order they are added, so moving an addStep line changes the lesson
        // flow.
        addStep(waitForMarkers);
        // The four intro steps are registered only when playIntroProfessor is set; otherwise the
        // flow goes from waitForMarkers straight to step02.
        if (GameStatic.playIntroProfessor) {
            addStep(step01);
            addStep(stop);
            addStep(step01a);
            addStep(step01b);
        }
        addStep(step02);
        addStep(step02_0);
        addStep(step02_1);
        addStep(step02_2);
        addStep(step02_3);
        addStep(step02_4);
        addStep(step02_5);
        addStep(step02_6);
        addStep(step02_7);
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
        block = false;
        // Below a scale of 0.9 the small particle object replaces the normal one; at 0.9 or above
        // neither object's active state is touched here.
        if (GameStatic.scale < 0.9) {
            particleSmall.SetActive(true);
            particleNormal.SetActive(false);
        }
    }

    /// <summary>
    /// Shows the card prompt once, then checks on each call whether enough markers are visible
    /// before hiding and registering them.
    /// </summary>
    void waitForMarkers () {
        if (IsFirst()) {
            sequencePrepare.Play();
            textManager.setWhiteMessageOnTag("showCards");
            textManager.setTitleMessage();
            textManager.showSymbol(SymbolType.SymbolIntro);
        }
        // Advances only when the number of markers in view reaches howMuchCards(); with fewer
        // visible the step keeps waiting.
        if (bg.getMarkerNumberInView() >= (textManager.howMuchCards())) {
            textManager.hideSymbol(SymbolType.SymbolIntro);
            markerProfessor.hideObjects();
            // markerEtOH is hidden but not registered on a free id; it gets its object later, when
            // step02_0 moves it onto the professor marker.
            markerEtOH.hideObjects();
            markerBeaker.hideObjects();
            bg.registerMarkerOnFreeId(markerBeaker);
            markerBanknote.hideObjects();
            bg.registerMarkerOnFreeId(markerBanknote);
            markerPliers.hideObjects();
            bg.registerMarkerOnFreeId(markerPliers);
            markerMatches.hideObjects();
            bg.registerMarkerOnFreeId(markerMatches);
            bg.registerMarkerOnFreeId(markerProfessor);
            markerH2O.hideObjects();
            bg.registerMarkerOnFreeId(markerH2O);
            markerNaCl.hideObjects();
            bg.registerMarkerOnFreeId(markerNaCl);
            markerBaguette.hideObjects();
            bg.registerMarkerOnFreeId(markerBaguette);
            NextStep();
        }
    }
    private void next_step()
    {
        NextStep();
    }
    /// <summary>
    /// Professor objects are shown on every call, but animation state 2 and the advance happen only
    /// on the first call and only when an animator is assigned.
    /// </summary>
    void step01()
    {
        markerProfessor.showObjects();
        if (animatorProf && IsFirst()) {
            if (GlDeb.step) { Debug.Log("Play SEQUENCE: step01"); }
            animatorProf.SetInteger(customAnimation, 2);
            NextStep();
        }
    }
    void stop(){
        if (IsFirst()) {
            if (GlDeb.step) { Debug.Log("Stop"); }
        }
    }
    private void next()
    {
        NextStep();
    }
    void step01a()
    {
        if (IsFirst()) {
            if (GlDeb.step) { Debug.Log("Play SEQUENCE: step01a"); }
            textManager.playVoice("experiment-11_step-01");
            StartCoroutine(NextStepOnEndAudio());
        }
    }
    /// <summary>
    /// Switches the professor to animation state 3, plays the exit sequence and moves on once that
    /// sequence has finished.
    /// </summary>
    void step01b()
    {
        if (animatorProf && IsFirst()) {
            animatorProf.SetInteger(customAnimation, 3);
        }
        sequenceExitProfesor.Play();
        StartCoroutine(NextStepOnEndSequence(sequenceExitProfesor));
    }
    /// <summary>
    /// Starts the step-02 narration once and then waits for the next checkpoint before revealing
    /// the first marker.
    /// </summary>
    void step02()
    {
        if (IsFirst()) {
            if (GlDeb.step) { Debug.Log("Play SEQUENCE: step02"); }
            textManager.playVoice("experiment-11_step-02");
        }
        StartCoroutine(NextStepOnCheckPoint());
    }
    /// <summary>
    /// Puts markerEtOH's object onto the professor's card via changeObjectOnMarker, then resets the
    /// professor marker, so that card now shows EtOH.
    /// </summary>
    void step02_0()
    {
        if (IsFirst()) {
            if (GlDeb.step) { Debug.Log("Play SEQUENCE: step02_0"); }
        }
        markerProfessor.hideObjects();
        bg.changeObjectOnMarker(markerProfessor, markerEtOH);
        markerProfessor.reset();
        markerEtOH.showObjects();
        markerEtOH.showTracker("markerEtOH");
        StartCoroutine(NextStepOnCheckPoint());
    }
    /// <summary>
    /// step02_1 to step02_6 each reveal one marker and its tracker label and then wait for the next
    /// checkpoint.
    /// </summary>
    void step02_1()
    {
        if (IsFirst()) {
            if (GlDeb.step) { Debug.Log("Play SEQUENCE: step02_1"); }
        }
        markerH2O.showObjects();
        markerH2O.showTracker("markerH2O");
        StartCoroutine(NextStepOnCheckPoint());
    }
    void step02_2()
    {
        if (IsFirst()) {
            if (GlDeb.step) { Debug.Log("Play SEQUENCE: step02_2"); }
        }
        markerNaCl.showObjects();
        markerNaCl.showTracker("markerNaCl");
        StartCoroutine(NextStepOnCheckPoint());
    }
    void step02_3()
    {
        if (IsFirst()) {
            if (GlDeb.step) { Debug.Log("Play SEQUENCE: step02_3"); }
        }
        markerBeaker.showObjects();
        markerBeaker.showTracker("markerBeaker");
        StartCoroutine(NextStepOnCheckPoint());
    }
    void step02_4()
    {
        if (IsFirst()) {
            if (GlDeb.step) { Debug.Log("Play SEQUENCE: step02_4"); }
        }
        markerBaguette.showObjects();
        markerBaguette.showTracker("markerBaguette");
        StartCoroutine(NextStepOnCheckPoint());
    }
    void step02_5()
    {
        if (IsFirst()) {
            if (GlDeb.step) { Debug.Log("Play SEQUENCE: step02_5"); }
        }
        markerBanknote.showObjects();
        markerBanknote.showTracker("markerBanknote");
        StartCoroutine(NextStepOnCheckPoint());
    }
    void step02_6()
    {
        if (IsFirst()) {
            if (GlDeb.step) { Debug.Log("Play SEQUENCE: step02_6"); }
        }
        markerPliers.showObjects();
        markerPliers.showTracker("markerPliers");
        StartCoroutine(NextStepOnCheckPoint());
    }
    void step02_7()
    {
        if (IsFirst()) {
            if (GlDeb.step) { Debug.Log("Play SEQUENCE: step02_7"); }
        }
        markerMatches.showObjects();
        markerMatches.showTracker("markerMatches");
        // Unlike the earlier reveal steps, the last reveal waits for the current voice clip to end
        // rather than for a checkpoint.
        StartCoroutine(NextStepOnEndAudio());
    }
    void step03()
    {
        if (IsFirst()) {
            if (GlDeb.step) { Debug.Log("Play SEQUENCE: step03"); }
            textManager.playVoice("experiment-11_step-03");
            StartCoroutine(NextStepOnEndAudio());
        }
    }
    /// <summary>
    /// Chooses the hint after a single pour: EtOH alone shows trackerBeaker_2 and H2O alone shows
    /// trackerBeaker_1. With both or neither poured, no hint is shown.
    /// </summary>
    void showtracker() {
        if (EtOH && !H2O) {
            textManager.playSfx(SFXType.Marker2D);
            tracker_v1.showTracker(0, textManager.texts[("trackerBeaker_2")].text);
        }
        if (H2O && !EtOH) {
            textManager.playSfx(SFXType.Marker2D);
            tracker_v1.showTracker(0, textManager.texts[("trackerBeaker_1")].text);
        }
    }
    /// <summary>
    /// Lets the player pour EtOH and H2O into the beaker in either order, one pour at a time, and
    /// moves on after the second pour's sequence ends.
    /// </summary>
    void step03a()
    {
        if (IsFirst()) {
            if (GlDeb.step) { Debug.Log("Play SEQUENCE: step03a"); }
            beakerConnections.Add(new Marker[] {markerBeaker, markerEtOH});
            beakerConnections.Add(new Marker[] {markerBeaker, markerH2O});
            // One block flag per pair, so the array length follows beakerConnections.
            blockConnection = new bool[beakerConnections.Count];
        }
        // No connection is checked while narration is playing or while a pour is still running
        // (stopSeq).
        if (!textManager.voiceAudioSource.isPlaying && !stopSeq) {
            bool[] connection = areConnected(beakerConnections, true, blockConnection);
            // The H2O sequence must also be idle, so the two pour animations never overlap.
            if (connection[0] && !EtOH && !sequence2BeakerH2O.IsPlaying) {
                blockConnection[0] = true;
                stopSeq = true;
                // Example: if EtOH goes first, EtOH's level plays 0.0 to 0.45 and H2O's 0.45 to
                // 0.9. When H2O is poured later, EtOH is already set, so these ranges stay as they
                // are.
                if (!H2O){
                    levelBeakerEtOH.animationStart = 0.0f;
                    levelBeakerEtOH.animationEnd = 0.45f;
                    levelBeakerH2O.animationStart = 0.45f;
                    levelBeakerH2O.animationEnd = 0.9f;
                }
                EtOH = true;
                sequence1BeakerEtOH.Play();
                // True only when this is the second pour, so the lesson advances after the later
                // of the two sequences ends.
                if (EtOH && H2O) {
                    StartCoroutine(NextStepOnEndSequence(sequence1BeakerEtOH));
                }
                // Returning here handles at most one pour per call.
                return;
            }
            if (connection[1] && !H2O && !sequence1BeakerEtOH.IsPlaying)
            {
                blockConnection[1] = true;
                stopSeq = true;
                // Mirror of the EtOH branch: pouring H2O first gives H2O the lower range (0.0 to
                // 0.45) and moves EtOH to 0.45 to 0.9.
                if (!EtOH)
                {
                    asFirst = false;
                    levelBeakerH2O.animationStart = 0.0f;
                    levelBeakerH2O.animationEnd = 0.45f;
                    levelBeakerEtOH.animationStart = 0.45f;
                    levelBeakerEtOH.animationEnd = 0.9f;
                }
                H2O = true;
                sequence2BeakerH2O.Play();
                if (EtOH && H2O){
                    StartCoroutine(NextStepOnEndSequence(sequence2BeakerH2O));
                }
                return;
            }
        }
    }
    /// <summary>
    /// Shows the trackerBeaker_4 hint and narration once, then plays the NaCl sequence when the
    /// beaker and NaCl cards are connected.
    /// </summary>
    void step04()
    {
        if (IsFirst()) {
            if (GlDeb.step) { Debug.Log("Play SEQUENCE: step04"); }
            textManager.playSfx(SFXType.Marker2D);
            tracker_v1.showTracker(0, textManager.texts[("trackerBeaker_4")].text);
            textManager.playVoice("experiment-11_step-04");
        }
        if (isConnected(markerBeaker, markerNaCl)) {
            sequence3BeakerNaCl.Play();
            StartCoroutine(NextStepOnEndSequence(sequence3BeakerNaCl));
        }
    }
    /// <summary>
    /// Changes the hint to trackerBeaker_3 and moves on when the voice clip ends.
    /// </summary>
    void step04a() {
        if (IsFirst()) {
            if (GlDeb.step) { Debug.Log("Play SEQUENCE: step04a"); }
            textManager.playSfx(SFXType.Marker2D);
            tracker_v1.showTracker(0, textManager.texts["trackerBeaker_3"].text);
            StartCoroutine(NextStepOnEndAudio());
        }
    }
    /// <summary>
    /// Waits for the beaker and baguette cards to meet, then plays that sequence and advances when
    /// it ends.
    /// </summary>
    void step05()
    {
        if (IsFirst()) {
            if (GlDeb.step) { Debug.Log("Play SEQUENCE: step05"); }
            textManager.playVoice("experiment-11_step-05");
        }
        if (isConnected(markerBeaker, markerBaguette)) {
            sequence4BeakerBaguette.Play();
            StartCoroutine(NextStepOnEndSequence(sequence4BeakerBaguette));
        }
    }
    void step05a() {
        if (IsFirst()) {
            if (GlDeb.step) { Debug.Log("Play SEQUENCE: step05a"); }
        }
        StartCoroutine(NextStepOnEndAudio());
    }
    /// <summary>
    /// Same pattern for the pliers and banknote pair.
    /// </summary>
    void step06()
    {
        if (IsFirst()) {
            if (GlDeb.step) { Debug.Log("Play SEQUENCE: step06"); }
            textManager.playVoice("experiment-11_step-06");
        }
        if (isConnected(markerPliers, markerBanknote)) {
            sequence5PliersBanknote.Play();
            StartCoroutine(NextStepOnEndSequence(sequence5PliersBanknote));
        }
    }
    void step06a() {
        if (IsFirst()) {
            if (GlDeb.step) { Debug.Log("Play SEQUENCE: step06a"); }
            StartCoroutine(NextStepOnEndAudio());
        }

    }
    /// <summary>
    /// Same pattern for the pliers and beaker pair.
    /// </summary>
    void step07()
    {
        if (IsFirst()) {
            if (GlDeb.step) { Debug.Log("Play SEQUENCE: step07"); }
            textManager.playVoice("experiment-11_step-07");
        }
        if (isConnected(markerPliers, markerBeaker)) {
            sequence6PliersBeaker.Play();
            StartCoroutine(NextStepOnEndSequence(sequence6PliersBeaker));
        }
    }
    void step07a() {
        if (IsFirst()) {
            if (GlDeb.step) { Debug.Log("Play SEQUENCE: step07a"); }
            StartCoroutine(NextStepOnEndAudio());
        }
    }

    /// <summary>
    /// Public entry that reopens step03a's connection checks and shows the hint that matches the
    /// pours done so far.
    /// </summary>
    public void stopSeqFalse() {
        showtracker();
        stopSeq = false;
    }

    /// <summary>
    /// Same pattern for the pliers and matches pair, the last interaction in the lesson.
    /// </summary>
    void step08()
    {
        if (IsFirst()) {
            if (GlDeb.step) { Debug.Log("Play SEQUENCE: step08"); }
            textManager.playVoice("experiment-11_step-08");
        }
        if (isConnected(markerPliers, markerMatches)) {
            sequence7PliersMatches.Play();
            StartCoroutine(NextStepOnEndSequence(sequence7PliersMatches));
        }
    }
    void step08a() {
        if (IsFirst()) {
            if (GlDeb.step) { Debug.Log("Play SEQUENCE: step08a"); }
            StartCoroutine(NextStepOnEndAudio());
        }
    }
    /// <summary>
    /// Plays the closing narration and advances when it ends.
    /// </summary>
    void step09()
    {
        if (IsFirst()) {
            if (GlDeb.step) { Debug.Log("Play SEQUENCE: step09"); }
            textManager.playVoice("experiment-11_step-09");
            StartCoroutine(NextStepOnEndAudio());
        }
    }

}
