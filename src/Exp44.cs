/*
 * Runs a marker-card lesson as a queue of step methods. waitForMarkers waits for enough cards, an
 * optional professor intro plays, and six apparatus markers are revealed one at a time. Then
 * markerNails, markerZinc and markerMagnesium are each connected to markerPilers, and after each
 * of those sequences markerPilers is connected to markerTubes. Finally markerAcid is connected to
 * markerTubes. Each "a" step hides, resets and unregisters the marker just used before waiting for
 * the second connection. Steps advance through NextStep or base helpers that wait for audio, a
 * checkpoint, a sequence's end or a set time.
 */
using UnityEngine;

public class Exp44 : Experiment {
	/// <summary>
	/// Sequences come in a/b pairs. The a sequence plays when the nails, zinc or magnesium marker
	/// meets markerPilers, and the b sequence plays when markerPilers then meets markerTubes.
	/// </summary>
	public USSequencer sequence1aNailsTubes;
	public USSequencer sequence1bNailsTubes;
	public USSequencer sequence2aZincTubes;
	public USSequencer sequence2bZincTubes;
	public USSequencer sequence3aMagnesiumTubes;
	public USSequencer sequence3bMagnesiumTubes;
	public USSequencer sequence4AcidTubes;
	public Marker markerAcid;
	public Marker markerMagnesium;
	public Marker markerNails;
	public Marker markerPilers;
	public Marker markerTubes;
	public Marker markerZinc;
	/// <summary>
	/// Slots 0 to 2 of this tracker receive the texts under "trackerA", "trackerB" and "trackerC"
	/// in step07.
	/// </summary>
	public TrackerVert tracker1;

	private string customAnimation = "CustomAnimation";

	protected override void initialization() {
		base.initialization();
		
		addStep(waitForMarkers);

		// The intro is added only when GameStatic.playIntroProfessor is set; otherwise the lesson
		// starts at step02 straight after the markers.
		if (GameStatic.playIntroProfessor) {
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
		addStep(step02e);
		addStep(step02f);
		addStep(step03);
		addStep(step03a);
		addStep(step04);
		addStep(step04a);
		addStep(step05);
		addStep(step05a);
		addStep(step06);
		addStep(step07);
		addStep(step08);
		addStep(step09);							// koniec
		
		block = false;
	}

	/// <summary>
	/// Shows the card prompt in the IsFirst() block. Once bg sees at least
	/// textManager.howMuchCards() markers, all markers are hidden and all but markerAcid are
	/// registered on free ids before NextStep.
	/// </summary>
	private void waitForMarkers()
	{
		if (IsFirst ()) {
			textManager.setWhiteMessageOnTag("showCards");
			textManager.setTitleMessage();
			textManager.showSymbol(SymbolType.SymbolIntro);
		}

		if (bg.getMarkerNumberInView() >= textManager.howMuchCards()) {
			textManager.hideSymbol(SymbolType.SymbolIntro);
			markerProfessor.hideObjects();
			bg.registerMarkerOnFreeId(markerProfessor);
			// markerAcid is only hidden here; step02a puts it on the professor's marker.
			markerAcid.hideObjects();
			markerMagnesium.hideObjects();
			bg.registerMarkerOnFreeId(markerMagnesium);
			markerNails.hideObjects();
			bg.registerMarkerOnFreeId(markerNails);
			markerPilers.hideObjects();
			bg.registerMarkerOnFreeId(markerPilers);
			markerTubes.hideObjects();
			bg.registerMarkerOnFreeId(markerTubes);
			markerZinc.hideObjects();
			bg.registerMarkerOnFreeId(markerZinc);
			NextStep();
		}
	}

	private void next_step()
	{
		NextStep();
	}

	/// <summary>
	/// Advances only when animatorProf is set, so without an animator the lesson stays on this
	/// step.
	/// </summary>
	private void step01()
	{
		markerProfessor.showObjects();
		if (animatorProf && IsFirst()) {
			if (GlDeb.step) {
				Debug.Log("Play SEQUENCE: step01");
			}
			animatorProf.SetInteger(customAnimation, 2);
			NextStep();
		}
	}
	
	private void stop()
	{
		if (IsFirst() && GlDeb.step) {
			Debug.Log("Stop");
		}
	}
	
	private void next()
	{
		NextStep();
	}

	private void step01a()
	{
		if (IsFirst()) {
			if (GlDeb.step) {
				Debug.Log("Play SEQUENCE: step01a");
			}
			textManager.playVoice("experiment-44_step-01");
			StartCoroutine(NextStepOnEndAudio());
		}
	}

	/// <summary>
	/// Exit value 3 is set only when an animator exists; the step then waits for
	/// sequenceExitProfesor to end.
	/// </summary>
	private void step01b()
	{
		if (animatorProf && IsFirst()) {
			animatorProf.SetInteger(customAnimation, 3);
		}
		sequenceExitProfesor.Play();
		StartCoroutine(NextStepOnEndSequence (sequenceExitProfesor));
	}

	/// <summary>
	/// Plays voice step-02 and waits for a checkpoint. The professor is hidden in step02a, not
	/// here.
	/// </summary>
	private void step02()
	{
		if (IsFirst()) {
			if (GlDeb.step) {
				Debug.Log("Play SEQUENCE: step02");
			}
			textManager.playVoice("experiment-44_step-02");
		}

		StartCoroutine(NextStepOnCheckPoint());
	}

	private void step02a()
	{
		if (IsFirst() && GlDeb.step) {
			Debug.Log("Play SEQUENCE: step02a");
		}
		markerProfessor.hideObjects();
		// The acid object moves onto the professor's marker first, and the professor marker is
		// reset after.
		bg.changeObjectOnMarker(markerProfessor, markerAcid);
		markerProfessor.reset();
		markerAcid.showObjects();
		markerAcid.showTracker("markerAcid");
		StartCoroutine(NextStepOnCheckPoint());
	}
	
	private void step02b()
	{
		if (IsFirst() && GlDeb.step) {
			Debug.Log("Play SEQUENCE: step02b");
		}
		markerTubes.showObjects();
		markerTubes.showTracker("markerTubes");
		StartCoroutine(NextStepOnCheckPoint());
	}

	private void step02c()
	{
		if (IsFirst() && GlDeb.step) {
			Debug.Log("Play SEQUENCE: step02c");
		}
		markerNails.showObjects();
		markerNails.showTracker("markerNails");
		StartCoroutine(NextStepOnCheckPoint());
	}
	
	private void step02d()
	{
		if (IsFirst() && GlDeb.step) {
			Debug.Log("Play SEQUENCE: step02d");
		}
		markerZinc.showObjects();
		markerZinc.showTracker("markerZinc");
		StartCoroutine(NextStepOnCheckPoint());
	}
	
	private void step02e()
	{
		if (IsFirst() && GlDeb.step) {
			Debug.Log("Play SEQUENCE: step02e");
		}
		markerMagnesium.showObjects();
		markerMagnesium.showTracker("markerMagnesium");
		StartCoroutine(NextStepOnCheckPoint());
	}
	
	/// <summary>
	/// The last reveal ends on NextStepOnEndAudio rather than a checkpoint, before step03 asks for
	/// the first connection.
	/// </summary>
	private void step02f()
	{
		if (IsFirst() && GlDeb.step) {
			Debug.Log("Play SEQUENCE: step02f");
		}
		markerPilers.showObjects();
		markerPilers.showTracker("markerPliers");
		StartCoroutine(NextStepOnEndAudio());
	}

	/// <summary>
	/// The voice plays once, while sequence1aNailsTubes starts only when markerNails and
	/// markerPilers are connected, and the step advances at the sequence's end.
	/// </summary>
	private void step03()
	{
		if (IsFirst()) {
			if (GlDeb.step) {
				Debug.Log("Play SEQUENCE: step03");
			}
			textManager.playVoice("experiment-44_step-03");
		}
		if (isConnected(markerNails, markerPilers)) {
			sequence1aNailsTubes.Play();
			StartCoroutine(NextStepOnEndSequence(sequence1aNailsTubes));
		}
	}

	/// <summary>
	/// Retires markerNails in the IsFirst() block, leaving markerPilers to be connected to
	/// markerTubes for sequence1bNailsTubes. step04a and step05a do the same for zinc and
	/// magnesium.
	/// </summary>
	private void step03a()
	{
		if (IsFirst()) {
			if (GlDeb.step) {
				Debug.Log("Play SEQUENCE: step03a");
			}
			markerNails.hideObjects ();
			markerNails.reset ();
			bg.unregisterMarker (markerNails);
		}
		if (isConnected(markerPilers, markerTubes)) {
			sequence1bNailsTubes.Play();
			StartCoroutine(NextStepOnEndSequence(sequence1bNailsTubes));
		}
	}
	
	private void step04()
	{
		if (IsFirst()) {
			if (GlDeb.step) {
				Debug.Log("Play SEQUENCE: step04");
			}
			textManager.playVoice("experiment-44_step-04");
		}
		if (isConnected(markerZinc, markerPilers)) {
			sequence2aZincTubes.Play();
			StartCoroutine(NextStepOnEndSequence(sequence2aZincTubes));
		}
	}
	private void step04a()
	{
		if (IsFirst()) {
			if (GlDeb.step) {
				Debug.Log("Play SEQUENCE: step04a");
			}
			markerZinc.hideObjects ();
			markerZinc.reset ();
			bg.unregisterMarker (markerZinc);
		}
		if (isConnected(markerPilers, markerTubes)) {
			sequence2bZincTubes.Play();
			StartCoroutine(NextStepOnEndSequence(sequence2bZincTubes));
		}
	}
	
	private void step05()
	{
		if (IsFirst()) {
			if (GlDeb.step) {
				Debug.Log("Play SEQUENCE: step05");
			}
			textManager.playVoice("experiment-44_step-05");
		}
		if (isConnected(markerMagnesium, markerPilers)) {
			sequence3aMagnesiumTubes.Play();
			StartCoroutine(NextStepOnEndSequence(sequence3aMagnesiumTubes));
		}
	}
	private void step05a()
	{
		if (IsFirst()) {
			if (GlDeb.step) {
				Debug.Log("Play SEQUENCE: step05a");
			}
			markerMagnesium.hideObjects ();
			markerMagnesium.reset ();
			bg.unregisterMarker (markerMagnesium);
		}
		if (isConnected(markerPilers, markerTubes)) {
			sequence3bMagnesiumTubes.Play();
			StartCoroutine(NextStepOnEndSequence(sequence3bMagnesiumTubes));
		}
	}
	
	private void step06()
	{
		if (IsFirst()) {
			if (GlDeb.step) {
				Debug.Log("Play SEQUENCE: step06");
			}
			textManager.playVoice("experiment-44_step-06");
		}
		// Needs markerAcid and markerTubes connected; this comes after all three a/b pairs have
		// played.
		if (isConnected(markerAcid, markerTubes)) {
			sequence4AcidTubes.Play();
			StartCoroutine(NextStepOnEndSequence(sequence4AcidTubes));
		}
	}

	/// <summary>
	/// Plays voice step-07 and fills tracker slots 0, 1 and 2 in that order, with a Marker2D sound
	/// before each.
	/// </summary>
	private void step07()
	{
		if (IsFirst()) {
			if (GlDeb.step) {
				Debug.Log("Play SEQUENCE: step07");
			}
			textManager.playVoice("experiment-44_step-07");
			textManager.playSfx(SFXType.Marker2D);
			tracker1.showTracker (0, textManager.texts ["trackerA"].text);
			textManager.playSfx(SFXType.Marker2D);
			tracker1.showTracker (1, textManager.texts ["trackerB"].text);
			textManager.playSfx(SFXType.Marker2D);
			tracker1.showTracker (2, textManager.texts ["trackerC"].text);
		}

		StartCoroutine(NextStepOnEndAudio());
	}

	private void step08()
	{
		if (IsFirst()) {
			if (GlDeb.step) {
				Debug.Log("Play SEQUENCE: step08");
			}
			textManager.playVoice("experiment-44_step-08");
		}

		StartCoroutine(NextStepOnEndAudio());
	}
	/// <summary>
	/// In the last step, GameStatic.teacherMode advances through NextStepSec with 6.0f; otherwise
	/// the step waits on NextStepOnEndAudio.
	/// </summary>
	private void step09()
	{
		if (IsFirst()) {
			if (GlDeb.step) {
				Debug.Log("Play SEQUENCE: step09");
			}
			textManager.playVoice("experiment-44_step-09");
		}

		if (GameStatic.teacherMode) {
			StartCoroutine (NextStepSec (6.0f));
		} else {
			StartCoroutine(NextStepOnEndAudio());
		}
	}
}
