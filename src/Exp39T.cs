/*
 * Runs a guided marker-card experiment as an ordered list of step methods registered in
 * initialization. After the card check and an optional professor intro, each equipment marker is
 * revealed in turn. The student then pairs markerTygle with one of four markers twice (the Tygiel1
 * and Tygiel2 sequences), connects markerTygle with markerTrojnog, then markerTrojnog with
 * markerBlackPaper, and finally markerBlackPaper with markerAquarium. Two sets of four flags carry
 * the choices between steps: step04 and step05 set them, step05 and step05a turn them into tracker
 * labels, and step09 and step09_1 pick the outcome from NH3aq and HCL. A bad outcome reaches
 * step10, which clears the flags and moves the step index back so both pairings are done again.
 */
using System.Collections.Generic;
using UnityEngine;

public class Exp39T : Experiment
{
    /// <summary>
    /// Sequences 1 to 4 play for the first pairing with markerTygle and 5 to 8 for the second.
    /// Their numbering runs NH3aq, HCL, KwasAzotowy, WodaWapienna, which is not the index order of
    /// matchConnections.
    /// </summary>
    public USSequencer sequence1Tygiel1NH3aq;
    public USSequencer sequence2Tygiel1HCL;
    public USSequencer sequence3Tygiel1KwasAzotowy;
    public USSequencer sequence4Tygiel1WodaWapienna;
    public USSequencer sequence5Tygiel2NH3aq;
    public USSequencer sequence6Tygiel2HCL;
    public USSequencer sequence7Tygiel2KwasAzotowy;
    public USSequencer sequence8Tygiel2WodaWapienna;
    public USSequencer sequence9TrojnogTygle;
    public USSequencer sequence10TrojnogBlackPaper;
    public USSequencer sequence11BlackPaperAquariumGood;
    public USSequencer sequence12BlackPaperAquariumBad;
    public USSequencer sequence13Reset;
    public Marker markerNH3aq;
    public Marker markerAquarium;
    public Marker markerBlackPaper;
    public Marker markerHCL;
    public Marker markerKwasAzotowy;
    public Marker markerTrojnog;
    public Marker markerTygle;
    public Marker markerWodaWapienna;
    /// <summary>
    /// tracker1 labels the marker from the first pairing, tracker2 the one from the second, and
    /// tracker3 the result after a good step09. All three use slot 0.
    /// </summary>
    public TrackerVert tracker1;
    public TrackerVert tracker2;
    public TrackerVert tracker3;

    /// <summary>
    /// A flag becomes true once its marker has been paired with markerTygle in step04 or step05.
    /// step05 uses these flags to refuse a marker chosen twice, and step09 needs NH3aq and HCL both
    /// true. Example: HCL in step04 and NH3aq in step05 leave exactly those two true, so step09
    /// plays the good sequence.
    /// </summary>
    bool NH3aq = false;
    bool HCL = false;
    bool KwasAzotowy = false;
    bool WodaWapienna = false;

    /// <summary>
    /// These flags are set only in step05, so step05a labels tracker2 with the second marker alone.
    /// NH3aq2 has no initializer, but a bool field starts as false.
    /// </summary>
    bool NH3aq2;
    bool HCL2 = false;
    bool KwasAzotowy2 = false;
    bool WodaWapienna2 = false;

    string customAnimation = "CustomAnimation";
	/// <summary>
	/// Each entry is a marker pair checked by areConnected. After step04's setup, index 0 pairs
	/// markerTygle with NH3aq, 1 with KwasAzotowy, 2 with WodaWapienna and 3 with HCL. The arrays
	/// returned by areConnected and held in blockConnection use the same indexes.
	/// </summary>
	List<Marker[]> matchConnections = new List<Marker[]>();

	/// <summary>
	/// step09, step09_1 and step10 change step directly, so these jumps depend on the exact order
	/// below. Adding or removing an entry between step02_6 and step10 shifts where the rewind of 14
	/// in step10 lands.
	/// </summary>
	protected override void initialization ()
	{
		base.initialization ();
        markerProfessor.disableGlow();

        addStep(new System.Action(waitForMarkers));
        if (GameStatic.playIntroProfessor) {
            addStep(new System.Action(step01));
            addStep(new System.Action(stop));
            addStep(new System.Action(step01a));
            addStep(new System.Action(step01b));
        }
        addStep (new System.Action (step02));
		addStep (new System.Action (step02_0));
		addStep (new System.Action (step02_1));
		addStep (new System.Action (step02_2));
		addStep (new System.Action (step02_4));
		addStep (new System.Action (step02_5));
		addStep (new System.Action (step02_6));
		addStep (new System.Action (step02_7));
		addStep (new System.Action (step02_71));
		addStep (new System.Action (step04));
		addStep (new System.Action (step05));
        addStep(new System.Action(step05a));
		addStep (new System.Action (step06));
        addStep(new System.Action(step06a));
        addStep(new System.Action(step07));
        addStep(new System.Action(step07a));
        addStep (new System.Action (step08));
        addStep(new System.Action(step09));
        addStep(new System.Action(step09_01));
        addStep(new System.Action(step09_1));
        addStep(new System.Action(step10));

        block = false;
	}

	/// <summary>
	/// Called until enough cards are in view. The prompt is set up on the first call only. Once
	/// getMarkerNumberInView reaches howMuchCards, every marker's objects are hidden and the step
	/// advances.
	/// </summary>
	void waitForMarkers ()
	{
		if (IsFirst ()) {
			textManager.setWhiteMessageOnTag ("showCards");
			textManager.setTitleMessage ();
			textManager.showSymbol (SymbolType.SymbolIntro);
		}
        if (bg.getMarkerNumberInView() >= textManager.howMuchCards())
        {
			textManager.hideSymbol (SymbolType.SymbolIntro);
			markerProfessor.hideObjects ();
			bg.registerMarkerOnFreeId (markerProfessor);
            // markerNH3aq is hidden but not registered on a free id, because step02_0 puts its
            // object on the professor's marker instead.
            markerNH3aq.hideObjects();
            markerAquarium.hideObjects ();
            bg.registerMarkerOnFreeId (markerAquarium);
            markerBlackPaper.hideObjects();
            bg.registerMarkerOnFreeId(markerBlackPaper);
            markerHCL.hideObjects();
            bg.registerMarkerOnFreeId(markerHCL);
            markerKwasAzotowy.hideObjects();
            bg.registerMarkerOnFreeId(markerKwasAzotowy);
            markerTrojnog.hideObjects ();
            bg.registerMarkerOnFreeId (markerTrojnog);
            markerTygle.hideObjects ();
            bg.registerMarkerOnFreeId (markerTygle);
            markerWodaWapienna.hideObjects ();
            bg.registerMarkerOnFreeId (markerWodaWapienna);
            NextStep ();
		}
	}

	void next_step ()
	{
		NextStep ();
	}

	/// <summary>
	/// Sets professor animation state 2 and advances at once. It advances only when animatorProf is
	/// set.
	/// </summary>
	void step01 ()
	{
		markerProfessor.showObjects ();
		if (animatorProf && IsFirst ()) {
            if(GlDeb.step) Debug.Log("Play SEQUENCE: step01");
			animatorProf.SetInteger (customAnimation, 2);
			NextStep ();
		}
	}

	/// <summary>
	/// Logs once and does not call NextStep. next and next_step are the methods here that advance
	/// with no condition.
	/// </summary>
	void stop ()
	{
		if (IsFirst () && GlDeb.step)
			Debug.Log ("Stop");
    }

	void next ()
	{
		NextStep ();
	}
    void step01a()
    {
        if (IsFirst())
        {
            if(GlDeb.step) Debug.Log("Play SEQUENCE: step01a");
            textManager.playVoice("experiment-39T_step-01");
            StartCoroutine(NextStepOnEndAudio());
        }
    }
    /// <summary>
    /// Sets professor animation state 3 and plays the exit sequence. The step advances when that
    /// sequence ends.
    /// </summary>
    void step01b()
    {
        if (animatorProf && IsFirst())
        {
            animatorProf.SetInteger(customAnimation, 3);
        }
        sequenceExitProfesor.Play();
        StartCoroutine(NextStepOnEndSequence(sequenceExitProfesor));
    }

    /// <summary>
    /// Starts the step-02 voice on the first call, then waits on the checkpoint before the marker
    /// reveals begin.
    /// </summary>
    void step02 ()
	{
        if (IsFirst())
        {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step02");
            textManager.playVoice("experiment-39T_step-02");
        }
        StartCoroutine(NextStepOnCheckPoint());
    }

    /// <summary>
    /// The professor is hidden first. Then markerNH3aq's object is moved onto the professor's
    /// tracked marker, and the professor is reset, so the intro card now serves as the NH3aq card.
    /// </summary>
    void step02_0()
    {
        if (IsFirst() && GlDeb.step)
            Debug.Log("Play SEQUENCE: step02_0");
        markerProfessor.hideObjects();
        bg.changeObjectOnMarker(markerProfessor, markerNH3aq);
        markerProfessor.reset();
        markerNH3aq.showObjects();
        markerNH3aq.showTracker("markerNH3aq");
        StartCoroutine(NextStepOnCheckPoint());
    }
    /// <summary>
    /// step02_1 through step02_7 each show one marker with its tracker label and wait on the
    /// checkpoint, so the markers appear one per step.
    /// </summary>
    void step02_1()
    {
        if (IsFirst() && GlDeb.step)
            Debug.Log("Play SEQUENCE: step02_1");
        markerHCL.showObjects();
        markerHCL.showTracker("markerHCL");
        StartCoroutine(NextStepOnCheckPoint());
    }
    void step02_2()
    {
        if (IsFirst() && GlDeb.step)
            Debug.Log("Play SEQUENCE: step02_2");
        markerKwasAzotowy.showObjects();
        markerKwasAzotowy.showTracker("markerKwasAzotowy");
        StartCoroutine(NextStepOnCheckPoint());
    }
    void step02_4()
    {
        if (IsFirst() && GlDeb.step)
            Debug.Log("Play SEQUENCE: step02_4");
        markerWodaWapienna.showObjects();
        markerWodaWapienna.showTracker("markerWodaWapienna");
        StartCoroutine(NextStepOnCheckPoint());
    }
    void step02_5()
    {
        if (IsFirst() && GlDeb.step)
            Debug.Log("Play SEQUENCE: step02_5");
        markerTygle.showObjects();
        markerTygle.showTracker("markerTygle");
        StartCoroutine(NextStepOnCheckPoint());
    }
    void step02_6()
    {
        if (IsFirst() && GlDeb.step)
            Debug.Log("Play SEQUENCE: step02_6");
        markerAquarium.showObjects();
        markerAquarium.showTracker("markerAquarium");
        StartCoroutine(NextStepOnCheckPoint());
    }
    void step02_7()
    {
        if (IsFirst() && GlDeb.step)
            Debug.Log("Play SEQUENCE: step02_7");
        markerTrojnog.showObjects();
        markerTrojnog.showTracker("markerTrojnog");
        StartCoroutine(NextStepOnCheckPoint());
    }
    /// <summary>
    /// As the last reveal, this step advances on the end of audio instead of the checkpoint wait
    /// used by the earlier reveals.
    /// </summary>
    void step02_71()
    {
        if (IsFirst() && GlDeb.step)
            Debug.Log("Play SEQUENCE: step02_71");
        markerBlackPaper.showObjects();
        markerBlackPaper.showTracker("markerBlackPaper");
        StartCoroutine(NextStepOnEndAudio());
    }

    /// <summary>
    /// First pairing. On the first call, the four markerTygle pairs are listed and blockConnection
    /// is sized to match. On later calls, the first index found connected wins, checked from 0 to
    /// 3, but only after the voice has stopped. The winning branch marks that index in
    /// blockConnection, restarts its Tygiel1 sequence from time 0, sets the marker's flag, and
    /// advances when the sequence ends.
    /// </summary>
    void step04()
    {
        if (IsFirst())
        {
            matchConnections.Add(new Marker[] { markerTygle, markerNH3aq });
            matchConnections.Add(new Marker[] { markerTygle, markerKwasAzotowy });
            matchConnections.Add(new Marker[] { markerTygle, markerWodaWapienna });
            matchConnections.Add(new Marker[] { markerTygle, markerHCL });
            blockConnection = new bool[matchConnections.Count];
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step04");
            textManager.playVoice("experiment-39T_step-03");
        }
        // s1 follows matchConnections order, so s1[3] means HCL even though its sequence is
        // sequence2.
        bool[] s1 = areConnected(matchConnections, true, blockConnection);
        // Because each branch requires isPlaying to be false, no pairing is taken while the
        // step-03 instructions are still playing.
        if (s1[0] && textManager.voiceAudioSource.isPlaying == false)
        {
            blockConnection[0] = true;
            sequence1Tygiel1NH3aq.SetPlaybackTime(0);
            sequence1Tygiel1NH3aq.Play();

            NH3aq = true;

            StartCoroutine(NextStepOnEndSequence(sequence1Tygiel1NH3aq));
        }
        else if (s1[1] && textManager.voiceAudioSource.isPlaying == false)
        {
            blockConnection[1] = true;
            sequence3Tygiel1KwasAzotowy.SetPlaybackTime(0);
            sequence3Tygiel1KwasAzotowy.Play();

            KwasAzotowy = true;

            StartCoroutine(NextStepOnEndSequence(sequence3Tygiel1KwasAzotowy));
        }
        else if (s1[2] && textManager.voiceAudioSource.isPlaying == false)
        {
            blockConnection[2] = true;
            sequence4Tygiel1WodaWapienna.SetPlaybackTime(0);
            sequence4Tygiel1WodaWapienna.Play();

            WodaWapienna = true;

            StartCoroutine(NextStepOnEndSequence(sequence4Tygiel1WodaWapienna));
        }
        else if (s1[3] && textManager.voiceAudioSource.isPlaying == false)
        {
            blockConnection[3] = true;
            sequence2Tygiel1HCL.SetPlaybackTime(0);
            sequence2Tygiel1HCL.Play();

            HCL = true;

            StartCoroutine(NextStepOnEndSequence(sequence2Tygiel1HCL));
        }
    }
    void showtracker()
    {
      
    }
    /// <summary>
    /// Second pairing. On the first call, tracker1 shows a label, with the marker sound, for each
    /// flag already set, then the step-04 voice starts. The checks mirror step04 but refuse a
    /// marker already used. At index 0 a repeat counts one wrong answer. At indexes 1 to 3 a repeat
    /// matches no branch, so nothing happens.
    /// </summary>
    void step05()
    {
        if (IsFirst())
        {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step05");
            if (NH3aq)
            {
                textManager.playSfx(SFXType.Marker2D);
                tracker1.showTracker(0, textManager.texts["trackerNH3aq"].text);
            }
            if (KwasAzotowy)
            {
                textManager.playSfx(SFXType.Marker2D);
                tracker1.showTracker(0, textManager.texts["trackerKwasAzotowy"].text);
            }
            if (WodaWapienna)
            {
                textManager.playSfx(SFXType.Marker2D);
                tracker1.showTracker(0, textManager.texts["trackerWodaWapienna"].text);
            }
            if (HCL)
            {
                textManager.playSfx(SFXType.Marker2D);
                tracker1.showTracker(0, textManager.texts["trackerHCL"].text);
            }
            textManager.playVoice("experiment-39T_step-04");
        }
        bool[] s2 = areConnected(matchConnections, true, blockConnection);
        if (s2[0] && textManager.voiceAudioSource.isPlaying == false)
        {
            blockConnection[0] = true;
            // NH3aq still false means it was not chosen in step04, so it becomes the second
            // marker. Otherwise the repeat adds one wrong answer and the step does not advance.
            if (NH3aq == false && textManager.voiceAudioSource.isPlaying == false)
            {
                sequence5Tygiel2NH3aq.SetPlaybackTime(0);
                sequence5Tygiel2NH3aq.Play();
                NH3aq2 = true;
                NH3aq = true;
                StartCoroutine(NextStepOnEndSequence(sequence5Tygiel2NH3aq));
            }
            else if (NH3aq == true && textManager.voiceAudioSource.isPlaying == false)
            {
                textManager.addWrong(1);
            }
            // Runs after either outcome of the index-0 check and sets markerNH3aq's good color to
            // all-zero RGBA.
            markerNH3aq.changeGoodColor(new Color(0, 0, 0, 0));
        }
        else if (s2[1] && KwasAzotowy == false && textManager.voiceAudioSource.isPlaying == false)
        {
            blockConnection[1] = true;
            sequence7Tygiel2KwasAzotowy.SetPlaybackTime(0);
            sequence7Tygiel2KwasAzotowy.Play();

            KwasAzotowy = true;
            KwasAzotowy2 = true;
            StartCoroutine(NextStepOnEndSequence(sequence7Tygiel2KwasAzotowy));
        }
        else if (s2[2] && WodaWapienna == false && textManager.voiceAudioSource.isPlaying == false)
        {
            blockConnection[2] = true;
            sequence8Tygiel2WodaWapienna.SetPlaybackTime(0);
            sequence8Tygiel2WodaWapienna.Play();
            WodaWapienna2 = true;
            WodaWapienna = true;
            StartCoroutine(NextStepOnEndSequence(sequence8Tygiel2WodaWapienna));
        }
        else if (s2[3] && HCL == false && textManager.voiceAudioSource.isPlaying == false)
        {
            blockConnection[3] = true;
            sequence6Tygiel2HCL.SetPlaybackTime(0);
            sequence6Tygiel2HCL.Play();
            HCL2 = true;
            HCL = true;
            StartCoroutine(NextStepOnEndSequence(sequence6Tygiel2HCL));
        }
    }

    /// <summary>
    /// Labels tracker2 from the flags set only in step05, then advances when the audio ends.
    /// </summary>
    void step05a()
    {
        if (IsFirst())
        {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step05a");
            if (NH3aq2)
            {
                textManager.playSfx(SFXType.Marker2D);
                tracker2.showTracker(0, textManager.texts["trackerNH3aq"].text);
            }
            if (KwasAzotowy2)
            {
                textManager.playSfx(SFXType.Marker2D);
                tracker2.showTracker(0, textManager.texts["trackerKwasAzotowy"].text);
            }
            if (WodaWapienna2)
            {
                textManager.playSfx(SFXType.Marker2D);
                tracker2.showTracker(0, textManager.texts["trackerWodaWapienna"].text);
            }
            if (HCL2)
            {
                textManager.playSfx(SFXType.Marker2D);
                tracker2.showTracker(0, textManager.texts["trackerHCL"].text);
            }
        }
        StartCoroutine(NextStepOnEndAudio());
    }

    /// <summary>
    /// Starts the step-05 voice once, then waits for markerTygle and markerTrojnog to be connected.
    /// That connection starts the step-06 voice together with sequence9.
    /// </summary>
    void step06()
    {
        if (IsFirst())
        {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step06");
            textManager.playVoice("experiment-39T_step-05");
        }

        if (isConnected(markerTygle, markerTrojnog))
        {
            textManager.playVoice("experiment-39T_step-06");
            sequence9TrojnogTygle.SetPlaybackTime(0);
            sequence9TrojnogTygle.Play();
            StartCoroutine(NextStepOnEndSequence(sequence9TrojnogTygle));
        }
    }
    /// <summary>
    /// Adds a wait for the end of audio after sequence9, before step07. step07a does the same after
    /// step07.
    /// </summary>
    void step06a()
    {
        if (IsFirst() && GlDeb.step)
            Debug.Log("Play SEQUENCE: step06a");
        StartCoroutine(NextStepOnEndAudio());
    }

    /// <summary>
    /// Waits for markerTrojnog and markerBlackPaper to be connected, then plays the step-07 voice
    /// with sequence10.
    /// </summary>
    void step07()
    {
        if (IsFirst() && GlDeb.step)
            Debug.Log("Play SEQUENCE: step07");
        if (isConnected(markerTrojnog, markerBlackPaper))
        {
            textManager.playVoice("experiment-39T_step-07");
            sequence10TrojnogBlackPaper.SetPlaybackTime(0);
            sequence10TrojnogBlackPaper.Play();
            StartCoroutine(NextStepOnEndSequence(sequence10TrojnogBlackPaper));
        }
    }
    void step07a()
    {
        if (IsFirst() && GlDeb.step)
            Debug.Log("Play SEQUENCE: step07a");
        StartCoroutine(NextStepOnEndAudio());
    }

    /// <summary>
    /// Plays the step-08 voice and advances when the audio ends.
    /// </summary>
    void step08()
    {
        if (IsFirst())
        {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step08");
            textManager.playVoice("experiment-39T_step-08");
        }

        StartCoroutine(NextStepOnEndAudio());
    }

    /// <summary>
    /// Once the black paper meets the aquarium, the outcome depends only on NH3aq and HCL both
    /// being set, no matter which pairing chose each. On the good path, sequence11 plays and step
    /// is incremented, so the advance at the end of the sequence passes over step09_01. On the bad
    /// path, sequence12 plays and the flow goes on to step09_01.
    /// </summary>
    void step09()
    {
        if (IsFirst() && GlDeb.step)
            Debug.Log("Play SEQUENCE: step09");
        if (isConnected(markerBlackPaper, markerAquarium))
        {
            textManager.playVoice("experiment-39T_step-09");
            if (NH3aq && HCL)
            {

                sequence11BlackPaperAquariumGood.SetPlaybackTime(0);
                sequence11BlackPaperAquariumGood.Play();
                step++;
                StartCoroutine(NextStepOnEndSequence(sequence11BlackPaperAquariumGood));
            }
            else
            {
                sequence12BlackPaperAquariumBad.SetPlaybackTime(0);
                sequence12BlackPaperAquariumBad.Play();

                StartCoroutine(NextStepOnEndSequence(sequence12BlackPaperAquariumBad));
            }
        }
    }

    /// <summary>
    /// Reached only on the bad path, where it waits for the end of the step-09 voice.
    /// </summary>
    void step09_01()
    {
        if (IsFirst() && GlDeb.step)
            Debug.Log("Play SEQUENCE: step09_01");
        StartCoroutine(NextStepOnEndAudio());
    }

    /// <summary>
    /// On the good path, this shows the tracker3 label, starts the step-10 voice, and increments
    /// step, so the advance at the end of the audio moves past step10, the last entry. On the bad
    /// path, it advances at once to step10.
    /// </summary>
    void step09_1()
    {
        if (NH3aq && HCL)
        {
            textManager.playSfx(SFXType.Marker2D);
            tracker3.showTracker(0, textManager.texts["trackerKrysztalki"].text);
            step++;
            textManager.playVoice("experiment-39T_step-10");
            StartCoroutine(NextStepOnEndAudio());
        }
        else
            NextStep();
    }
    /// <summary>
    /// Reset after a bad outcome. It plays the step-11 voice and the reset sequence, counts one
    /// wrong answer, hides the first two tracker labels, and clears all eight flags.
    /// </summary>
    void step10()
    {
        textManager.playVoice("experiment-39T_step-11");
        textManager.addWrong(1);
        sequence13Reset.SetPlaybackTime(0);
        sequence13Reset.Play();

        tracker1.hideTracker(0);
        tracker2.hideTracker(0);
        // blockConnection is not cleared here. The next pass through step04 rebuilds it.
        NH3aq2 = HCL2 = KwasAzotowy2 = WodaWapienna2 = false;
        NH3aq = false;
        HCL = false;
        KwasAzotowy = false;
        WodaWapienna = false;
        // Fourteen entries before step10 in the list is step02_6, with or without the intro steps,
        // since both lie after them. The flow then moves forward from there through step04 and
        // step05 again, so both pairings are redone.
        step -= 14;
        NextStep();
        StartCoroutine(NextStepOnEndSequence(sequence13Reset));
    }
    void resetBlockConnection()
    {
        for(int i=0;i< blockConnection.Length;i++)
        {
            blockConnection[i] = true;
        }

    }
}
