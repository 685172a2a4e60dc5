/*
 * Runs a marker-driven lesson as a fixed list of step methods. The player shows all cards, an
 * optional professor intro plays, and the markers are revealed one at a time, with both beakers
 * shown together. After that the player brings given marker pairs together, and each pair plays a
 * sequence. Each step does its one-time setup inside IsFirst(), then keeps checking its condition
 * and advances through NextStep or a NextStepOn coroutine. Voice keys are numbered apart from the
 * method names (step04 plays clip 03, step10 plays clip 10), so go by the key string when changing
 * narration.
 */
using UnityEngine;

public class Exp12 : Experiment {
    public USSequencer Sequence1BeakerAKwasSiarkowy;
    public USSequencer Sequence2LejekCylinder;
    public USSequencer Sequence3BeakerACylinder;
    public USSequencer Sequence4BeakerBEtOH;
    public USSequencer Sequence5BeakerBCylinder;
    public USSequencer Sequence6SzpatulkaKMnO4;
    public USSequencer Sequence7SzpatulkaCylinder;
    public Marker MarkerBeakerA;
    public Marker MarkerBeakerB;
    public Marker MarkerCylinder;
    public Marker MarkerEtOH;
    public Marker MarkerKMnO4;
    public Marker MarkerKwasSiarkowy;
    public Marker MarkerLejek;
    public Marker MarkerSzpatulka;
    public TrackerVert tracker_v1;
    private string customAnimation = "CustomAnimation";

    /// <summary>
    /// Steps run in the order added. There is no step03 or step02_4, and step09 has no matching "a"
    /// step, so step10 follows it directly.
    /// </summary>
    override protected void initialization () {
        base.initialization();
        addStep(waitForMarkers);
        // The four intro steps are registered only when playIntroProfessor is set.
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
        addStep(step02_5);
        addStep(step02_6);
        addStep(step02_7);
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
        addStep(step10);
        addStep(step11);
        block = false;
    }

    /// <summary>
    /// Shows the card prompt once, then advances when the number of markers in view reaches
    /// howMuchCards(), after hiding and registering the cards.
    /// </summary>
    void waitForMarkers () {
        if (IsFirst()) {
            textManager.setWhiteMessageOnTag("showCards");
            textManager.setTitleMessage();
            textManager.showSymbol(SymbolType.SymbolIntro);
        }
        if (bg.getMarkerNumberInView() >= (textManager.howMuchCards())) {
            textManager.hideSymbol(SymbolType.SymbolIntro);
            markerProfessor.hideObjects();
            bg.registerMarkerOnFreeId(markerProfessor);
            // MarkerKwasSiarkowy is hidden but not registered on a free id; step02_0 later puts
            // its object onto the professor's card.
            MarkerKwasSiarkowy.hideObjects();
            MarkerKMnO4.hideObjects();
            bg.registerMarkerOnFreeId(MarkerKMnO4);
            MarkerEtOH.hideObjects();
            bg.registerMarkerOnFreeId(MarkerEtOH);
            MarkerBeakerA.hideObjects();
            bg.registerMarkerOnFreeId(MarkerBeakerA);
            MarkerBeakerB.hideObjects();
            bg.registerMarkerOnFreeId(MarkerBeakerB);
            MarkerLejek.hideObjects();
            bg.registerMarkerOnFreeId(MarkerLejek);
            MarkerSzpatulka.hideObjects();
            bg.registerMarkerOnFreeId(MarkerSzpatulka);
            MarkerCylinder.hideObjects();
            bg.registerMarkerOnFreeId(MarkerCylinder);
            NextStep();
        }
    }

    private void next_step()
    {
        NextStep();
    }

    /// <summary>
    /// Professor objects are shown on every call; animation state 2 and the advance need both the
    /// first call and an assigned animator.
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
            textManager.playVoice("experiment-12_step-01");
            StartCoroutine(NextStepOnEndAudio());
        }
    }

    /// <summary>
    /// Switches the professor to animation state 3, plays the exit sequence and moves on once it
    /// has finished.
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
    /// Starts the opening narration once, then waits for a checkpoint before the reveals begin.
    /// </summary>
    void step02()
    {
        if (IsFirst()) {
            if (GlDeb.step) { Debug.Log("Play SEQUENCE: step02"); }
            textManager.playVoice("experiment-12_step-02");
        }
        StartCoroutine(NextStepOnCheckPoint());
    }

    /// <summary>
    /// Moves MarkerKwasSiarkowy's object onto the professor's card and resets the professor marker,
    /// so that card now stands for MarkerKwasSiarkowy.
    /// </summary>
    void step02_0()
    {
		if (IsFirst()) {
            if (GlDeb.step) { Debug.Log("Play SEQUENCE: step02_0"); }
        }
		markerProfessor.hideObjects();
        bg.changeObjectOnMarker(markerProfessor, MarkerKwasSiarkowy);
        markerProfessor.reset();
        MarkerKwasSiarkowy.showObjects();
        MarkerKwasSiarkowy.showTracker("MarkerKwasSiarkowy");
        StartCoroutine(NextStepOnCheckPoint());
    }

    void step02_1()
    {
        if (IsFirst()) {
            if (GlDeb.step) { Debug.Log("Play SEQUENCE: step02_1"); }
        }
        MarkerKMnO4.showObjects();
        MarkerKMnO4.showTracker("MarkerKMnO4");
        StartCoroutine(NextStepOnCheckPoint());
    }

    void step02_2()
    {
        if (IsFirst()) {
            if (GlDeb.step) { Debug.Log("Play SEQUENCE: step02_2"); }
        }
        MarkerEtOH.showObjects();
        MarkerEtOH.showTracker("MarkerEtOH");
        StartCoroutine(NextStepOnCheckPoint());
    }

    /// <summary>
    /// Both beakers are revealed in this one step, each with its own tracker label.
    /// </summary>
    void step02_3()
    {
        if (IsFirst()) {
            if (GlDeb.step) { Debug.Log("Play SEQUENCE: step02_3"); }
        }
        MarkerBeakerA.showObjects();
        MarkerBeakerA.showTracker("MarkerBeakerA");
        MarkerBeakerB.showObjects();
        MarkerBeakerB.showTracker("MarkerBeakerB");
        StartCoroutine(NextStepOnCheckPoint());
    }

    void step02_5()
    {
        if (IsFirst()) {
            if (GlDeb.step) { Debug.Log("Play SEQUENCE: step02_5"); }
        }
        MarkerLejek.showObjects();
        MarkerLejek.showTracker("MarkerLejek");
        StartCoroutine(NextStepOnCheckPoint());
    }

    void step02_6()
    {
		if (IsFirst()) {
            if (GlDeb.step) { Debug.Log("Play SEQUENCE: step02_6"); }
        }
        MarkerSzpatulka.showObjects();
        MarkerSzpatulka.showTracker("MarkerSzpatulka");
        StartCoroutine(NextStepOnCheckPoint());
    }

    void step02_7()
    {
		if (IsFirst()) {
            if (GlDeb.step) { Debug.Log("Play SEQUENCE: step02_7"); }
        }
        MarkerCylinder.showObjects();
        MarkerCylinder.showTracker("MarkerCylinder");
        // The last reveal waits for the current voice clip to end instead of a checkpoint.
        StartCoroutine(NextStepOnEndAudio());
    }

    /// <summary>
    /// Narrates once, then plays Sequence1 when MarkerBeakerA and MarkerKwasSiarkowy are connected,
    /// advancing when the sequence ends.
    /// </summary>
    void step04()
    {
		if (IsFirst()) {
            if (GlDeb.step) { Debug.Log("Play SEQUENCE: step04"); }
            textManager.playVoice("experiment-12_step-03");
        }
        if (isConnected(MarkerBeakerA, MarkerKwasSiarkowy)) {
            Sequence1BeakerAKwasSiarkowy.Play();
            StartCoroutine(NextStepOnEndSequence(Sequence1BeakerAKwasSiarkowy));
        }
    }

    /// <summary>
    /// Waits for the current voice clip to end before the next pairing.
    /// </summary>
    void step04a()
    {
		if (IsFirst()) {
            if (GlDeb.step) { Debug.Log("Play SEQUENCE: step04a"); }
            StartCoroutine(NextStepOnEndAudio());
        }
    }

    /// <summary>
    /// Same pattern for MarkerLejek with MarkerCylinder.
    /// </summary>
    void step05()
    {
		if (IsFirst()) {
            if (GlDeb.step) { Debug.Log("Play SEQUENCE: step05"); }
            textManager.playVoice("experiment-12_step-04");
        }
        if (isConnected(MarkerLejek, MarkerCylinder)) {
            Sequence2LejekCylinder.Play();
            StartCoroutine(NextStepOnEndSequence(Sequence2LejekCylinder));
        }
	}

	void step05a() {
		if (IsFirst()) {
            if (GlDeb.step) { Debug.Log("Play SEQUENCE: step05a"); }
		}
		StartCoroutine(NextStepOnEndAudio());

	}

	/// <summary>
	/// Same pattern for MarkerCylinder with MarkerBeakerA.
	/// </summary>
	void step06()
    {
		if (IsFirst()) {
            if (GlDeb.step) { Debug.Log("Play SEQUENCE: step06"); }
            textManager.playVoice("experiment-12_step-05");
        }
        if (isConnected(MarkerCylinder, MarkerBeakerA)) {
            Sequence3BeakerACylinder.Play();
            StartCoroutine(NextStepOnEndSequence(Sequence3BeakerACylinder));
        }
    }

    void step06a()
    {
		if (IsFirst()) {
            if (GlDeb.step) { Debug.Log("Play SEQUENCE: step06a"); }
            StartCoroutine(NextStepOnEndAudio());
        }
    }

    /// <summary>
    /// Same pattern for MarkerBeakerB with MarkerEtOH.
    /// </summary>
    void step07()
    {
		if (IsFirst()) {
            if (GlDeb.step) { Debug.Log("Play SEQUENCE: step07"); }
            textManager.playVoice("experiment-12_step-06");
        }
        if (isConnected(MarkerBeakerB, MarkerEtOH)) {
            Sequence4BeakerBEtOH.Play();
            StartCoroutine(NextStepOnEndSequence(Sequence4BeakerBEtOH));
        }
    }

    void step07a()
    {
		if (IsFirst()) {
            if (GlDeb.step) { Debug.Log("Play SEQUENCE: step07a"); }
            StartCoroutine(NextStepOnEndAudio());
        }
    }

    /// <summary>
    /// Same pattern for MarkerBeakerB with MarkerCylinder.
    /// </summary>
    void step08()
    {
		if (IsFirst()) {
            if (GlDeb.step) { Debug.Log("Play SEQUENCE: step08"); }
            textManager.playVoice("experiment-12_step-07");
        }
        if (isConnected(MarkerBeakerB, MarkerCylinder)) {
            Sequence5BeakerBCylinder.Play();
            StartCoroutine(NextStepOnEndSequence(Sequence5BeakerBCylinder));
        }
    }

    void step08a()
    {
		if (IsFirst()) {
            if (GlDeb.step) { Debug.Log("Play SEQUENCE: step08a"); }
            StartCoroutine(NextStepOnEndAudio());
        }
    }

    /// <summary>
    /// Same pattern for MarkerSzpatulka with MarkerKMnO4; once the sequence ends, the flow goes
    /// straight to step10.
    /// </summary>
    void step09()
    {
		if (IsFirst()) {
            if (GlDeb.step) { Debug.Log("Play SEQUENCE: step09"); }
            textManager.playVoice("experiment-12_step-08");
        }
        if (isConnected(MarkerSzpatulka, MarkerKMnO4)) {
            Sequence6SzpatulkaKMnO4.Play();
            StartCoroutine(NextStepOnEndSequence(Sequence6SzpatulkaKMnO4));
        }
    }

    /// <summary>
    /// Same pattern for MarkerSzpatulka with MarkerCylinder, the last pairing before the closing
    /// narration.
    /// </summary>
    void step10()
    {
		if (IsFirst()) {
            if (GlDeb.step) { Debug.Log("Play SEQUENCE: step10"); }
            textManager.playVoice("experiment-12_step-10");
        }
        if (isConnected(MarkerSzpatulka, MarkerCylinder)) {
            Sequence7SzpatulkaCylinder.Play();
            StartCoroutine(NextStepOnEndSequence(Sequence7SzpatulkaCylinder));
        }
	}

	/// <summary>
	/// Final step: plays the closing narration; the lesson ends when it ends.
	/// </summary>
	void step11()
    {
		if (IsFirst()) {
            if (GlDeb.step) { Debug.Log("Play SEQUENCE: step10"); }
            textManager.playVoice("experiment-12_step-11");
            StartCoroutine(NextStepOnEndAudio());
        }
    }
}
