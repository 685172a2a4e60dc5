/*
 * Runs a marker-card chemistry lesson as a list of step methods registered with addStep and
 * advanced through NextStep and the NextStepOn coroutines of the Experiment base class. It first
 * waits for enough cards in view and registers the reagent markers hidden. It can then play the
 * professor intro. Next it reveals the stand and each reagent marker while voice lines play. Four
 * connection steps each wait until one reagent marker touches the stand and play that pair's
 * sequencer, and the final steps fill three tracker rows with chemical names.
 */
using UnityEngine;

public class Exp01 : Experiment
{
    /// <summary>
    /// Each sequencer is played by one connection step, step07 through step10, once its reagent
    /// marker is connected to standMarker.
    /// </summary>
    public USSequencer oranzStand;
    public USSequencer HClStand;
    public USSequencer wodaStand;
    public USSequencer NaOHStand;

    /// <summary>
    /// waitFor5Markers hides and registers all of these except standMarker, which step02a reveals
    /// through changeObjectOnMarker.
    /// </summary>
    public Marker standMarker;
    public Marker HClMarker;
    public Marker NaOHMarker;
    public Marker OranzMarker;
    public Marker WodaMarker;

    /// <summary>
    /// Rows 0, 1 and 2 are filled by step11a, step11b and step11c in that order.
    /// </summary>
    public TrackerVert tracker;

    /// <summary>
    /// Name of the animator parameter that step01 and step01b set on animatorProf.
    /// </summary>
    string customAnimation = "CustomAnimation";
    protected override void initialization(){
        base.initialization();
		addStep(waitFor5Markers);
        
        // The professor intro steps are added only when playIntroProfessor is true;
        // otherwise the lesson starts straight at step02.
        if (GameStatic.playIntroProfessor){
		    addStep(step01);
            addStep(stop);
		    addStep(step01a);
		    addStep(step01b);
        }
        
		addStep(step02);
		addStep(step02a);
		addStep(step03);
		addStep(step03a);
		addStep(step04);
		addStep(step04a);
		addStep(step05);
		addStep(step05a);
		addStep(step06);
		addStep(step07);
		addStep(step07a);
		addStep(step08);
		addStep(step08a);
		addStep(step09);
		addStep(step09a);
		addStep(step10);
		addStep(step10a);
		addStep(step11);
		addStep(step11a);
		addStep(step11b);
		addStep(step11c);
       

        // block is set to false only after the full step list has been built.
        block = false;

	}



	/// <summary>
	/// Setup inside the IsFirst guard runs once. The marker check runs on every call, so with five
	/// cards required and four in view the step does not advance.
	/// </summary>
	void waitFor5Markers ()
	{
        if (IsFirst()){
            textManager.setWhiteMessageOnTag("showCards");
            textManager.setTitleMessage();
            textManager.showSymbol(SymbolType.SymbolIntro);
        }

        if (bg.getMarkerNumberInView() >= textManager.howMuchCards()){
            textManager.hideSymbol(SymbolType.SymbolIntro);
            markerProfessor.hideObjects();
            // Markers are hidden before registration so that nothing shows until a later step
            // calls showObjects.
            bg.registerMarkerOnFreeId(markerProfessor);

            HClMarker.hideObjects();
            bg.registerMarkerOnFreeId(HClMarker);

            NaOHMarker.hideObjects();
            bg.registerMarkerOnFreeId(NaOHMarker);

            WodaMarker.hideObjects();
            bg.registerMarkerOnFreeId(WodaMarker);

            OranzMarker.hideObjects();
            bg.registerMarkerOnFreeId(OranzMarker);

            NextStep();
        }
	}

	void step01 ()
	{
        markerProfessor.showObjects();
		
		if ( animatorProf != null && IsFirst() )
		{
            if (GlDeb.step) Debug.Log ("Play SEQUENCE: step01");

            // When animatorProf is null the guarded block never runs, so this step does not call
            // NextStep.
            animatorProf.SetInteger(customAnimation, 02);
            NextStep();


		}
	}

    void stop (){
        if (IsFirst()){
            if (GlDeb.step) Debug.Log ("Stop");
        }
    }

    void next (){
        NextStep();
    }

 	void step01a ()
	{

        if (IsFirst()) {
            if (GlDeb.step) Debug.Log ("Play SEQUENCE: step01a");
            textManager.playVoice("experiment-01_step-01");
            StartCoroutine (NextStepOnEndAudio ());
        }
	}

	void step01b ()
	{
        // The animation change happens only on the first call and only if animatorProf exists, but
        // the exit sequence is played regardless.
        if (animatorProf != null && IsFirst()) animatorProf.SetInteger(customAnimation, 03);

        sequenceExitProfesor.Play();
        StartCoroutine(NextStepOnEndSequence(sequenceExitProfesor));
       
	}

	void step02 ()
	{
        if (IsFirst()) {
         textManager.playVoice("experiment-01_step-02");

            if (GlDeb.step) Debug.Log ("Play SEQUENCE: step02");
            markerProfessor.hideObjects();

        }

        // The voice line started above does not decide the advance. It waits on a checkpoint.
        StartCoroutine(NextStepOnCheckPoint());
	}

    void step02a()
    {
        if (IsFirst()) {
            if (GlDeb.step) Debug.Log ("Play SEQUENCE: step02");
             
            // The professor marker is reset only after changeObjectOnMarker has moved content to
            // the stand marker, and then the stand is shown with its "stand" label.
            bg.changeObjectOnMarker(markerProfessor, standMarker);
            markerProfessor.reset();

            standMarker.showObjects();
            standMarker.showTracker("stand");
        }

        StartCoroutine(NextStepOnEndAudio());
    }

	void step03 ()
	{

        if (IsFirst())
        {
            textManager.playVoice("experiment-01_step-03");
        }

        StartCoroutine(NextStepOnCheckPoint());
	}

    /// <summary>
    /// Each reveal step shows one reagent marker, labelled with a Chemicals value, and advances
    /// when audio ends.
    /// </summary>
    void step03a ()
    {

        if (IsFirst()) {
            if (GlDeb.step) Debug.Log ("Play SEQUENCE: step02");
            HClMarker.showObjects();
            HClMarker.showTracker(Chemicals.HCl);
        }

        StartCoroutine(NextStepOnEndAudio());
    }

	void step04 ()
	{

        if (IsFirst()) {
         textManager.playVoice("experiment-01_step-04");
        }

        StartCoroutine(NextStepOnCheckPoint());
	}

 	void step04a ()
	{

        if (IsFirst()) {
            if (GlDeb.step) Debug.Log ("Play SEQUENCE: step02");
            NaOHMarker.showObjects();
            NaOHMarker.showTracker(Chemicals.NaOH);
        }

        StartCoroutine(NextStepOnEndAudio());
    }

	void step05 ()
	{
        if (IsFirst()) {
            textManager.playVoice("experiment-01_step-05");
        }

        StartCoroutine(NextStepOnCheckPoint());
	}

	void step05a ()
	{

        if (IsFirst()) {
            if (GlDeb.step) Debug.Log ("Play SEQUENCE: step02");
            WodaMarker.showObjects();
            WodaMarker.showTracker(Chemicals.WodaDestylowana);
        }

        StartCoroutine(NextStepOnEndAudio());
	}

	void step06 ()
	{
        if (IsFirst()) {
         textManager.playVoice("experiment-01_step-06");
        }

		// Unlike step02a to step05a, this reveal sits outside the IsFirst guard and shares its
		// step with the voice line.
		OranzMarker.showObjects();
		OranzMarker.showTracker(Chemicals.OranzMetylowy);
        StartCoroutine(NextStepOnEndAudio());
    }

    void step07() {

        if (IsFirst()) {
            // This overload of playVoice, with the extra false and true arguments, is used by all
            // four connection steps.
            textManager.playVoice(false, "experiment-01_step-07", true);
        }

		// The connection is checked on each call. Until OranzMarker meets standMarker nothing
		// plays, and the step advances only after oranzStand has finished.
		if (isConnected (OranzMarker, standMarker)) {
		    oranzStand.Play ();
		    StartCoroutine (NextStepOnEndSequence (oranzStand));
		}
		
	}

	/// <summary>
	/// The follow-up step only waits for audio to end before the next connection step begins.
	/// </summary>
	void step07a() {

        if (IsFirst()) {
            StartCoroutine(NextStepOnEndAudio());
        }

	}

	void step08() {

        if (IsFirst()) {
            textManager.playVoice(false, "experiment-01_step-08", true);
        }

        if (isConnected (HClMarker, standMarker)) {
		    HClStand.Play ();
		    StartCoroutine (NextStepOnEndSequence (HClStand));
		}

	}

	void step08a() {

        if (IsFirst()) {
            StartCoroutine(NextStepOnEndAudio());
        }
	}

	void step09() {

        if (IsFirst()) {
            textManager.playVoice(false, "experiment-01_step-09", true);
        }
		
		if (isConnected (WodaMarker, standMarker)) {
		    wodaStand.Play ();
		    StartCoroutine (NextStepOnEndSequence (wodaStand));
		}
	}

	void step09a() {

        if (IsFirst()) {
            StartCoroutine(NextStepOnEndAudio());
        }
	}

    void step10() {

        if (IsFirst()) {
            textManager.playVoice(false, "experiment-01_step-10", true);
        }

        if (isConnected (NaOHMarker, standMarker)) {
		    NaOHStand.Play ();
		    StartCoroutine (NextStepOnEndSequence (NaOHStand));
		}

	}

	void step10a() {

        if (IsFirst()) {
            StartCoroutine(NextStepOnEndAudio());
        }
		
	}

	void step11() {
        if (IsFirst())
        {
            textManager.playVoice("experiment-01_step-11");
            StartCoroutine(NextStepOnCheckPoint());
        }
	}

	void step11a() {
        if (IsFirst())
        {
            // The label is the textManager.texts entry keyed by chemicalInfo[4].showName. If that
            // entry's text is null, the showName string itself is shown in row 0.
            string text = textManager.texts[bg.chemicalInfo[4].showName].text;
            if (text == null)
            {
                text = bg.chemicalInfo[4].showName;
            }
            textManager.playSfx(SFXType.Marker2D);
            tracker.showTracker(0, text);

            StartCoroutine(NextStepOnCheckPoint());
        }
	}

    void step11b()
    {
        if (IsFirst())
        {

            // Same lookup as step11a, using chemicalInfo[6] for row 1.
            string text = textManager.texts[bg.chemicalInfo[6].showName].text;
            if (text == null)
            {
                text = bg.chemicalInfo[6].showName;
            }
            textManager.playSfx(SFXType.Marker2D);
            tracker.showTracker(1, text);

            StartCoroutine(NextStepOnCheckPoint());
        }
    }

	void step11c()
	{
        if (IsFirst())
        {
            // Same lookup with chemicalInfo[5] for row 2. As the last step, it advances when audio
            // ends instead of on a checkpoint.
            string text = textManager.texts[bg.chemicalInfo[5].showName].text;
            if (text == null)
            {
                text = bg.chemicalInfo[5].showName;
            }
            textManager.playSfx(SFXType.Marker2D);
            tracker.showTracker(2, text);

            StartCoroutine(NextStepOnEndAudio());
        }
	}
}
