/*
 * Runs a marker-card lesson as an ordered list of step methods queued in initialization.
 * waitForMarkers waits for enough cards, an optional professor intro plays voice lines, and each
 * apparatus marker is then revealed in turn. After that, each connection step plays a USSequencer
 * once two named markers are connected. A step ends either on a direct NextStep call or by
 * starting one of the base class helpers NextStepOnEndAudio, NextStepOnCheckPoint or
 * NextStepOnEndSequence. The marker, sequencer, tracker and particle fields are shared by all the
 * steps.
 */
using UnityEngine;

public class Exp43 : Experiment
{
	/// <summary>
	/// Each sequencer belongs to one marker pair: step03, step04, step05, step06, step08 and step10
	/// play them in the order the fields are declared here.
	/// </summary>
	public USSequencer Sequence1SulphurSpoon;
	public USSequencer Sequence2SpoonFlask;
	public USSequencer Sequence3FlaskTripod;
	public USSequencer Sequence4BurnerTripod;
	public USSequencer Sequence5TripodBotle;
	public USSequencer Sequence6TripodLighter;
	
	/// <summary>
	/// These markers are revealed one per step from step02a to step02g and are then paired in the
	/// connection steps.
	/// </summary>
	public Marker markerBootle;
	public Marker markerBurner;
	public Marker markerFlask;
	public Marker markerSpoon;
	public Marker markerSulphur;
	public Marker markerTripod;
	public Marker markerLighter;
	
	/// <summary>
	/// Slot 0 of this tracker gets the text under "trackerSiarka" in step05 and the text under
	/// "trackerSiarkowodor" in step09.
	/// </summary>
	public TrackerVert tracker_v1;
	public GameObject text;

	public ParticleSystem burnerEmiter;
	public ParticleSystem dymSiarkiDolny;

	/// <summary>
	/// Animator integer parameter: step01 sets it to 2 and step01b sets it to 3.
	/// </summary>
	private string customAnimation = "CustomAnimation";

	protected override void initialization()
	{
		base.initialization();

		// Steps run in the order they are added, so the list order is the lesson order; the
		// professor intro steps are added only when GameStatic.playIntroProfessor is set.
		addStep(waitForMarkers);
		if (GameStatic.playIntroProfessor) {
			addStep(step01);
			addStep(stop);
			addStep(step01a);
			addStep(step01aa);
			addStep(step01aaa);
			addStep(step01aaaa);
			addStep(step01b);
		}
		addStep(step02);
		addStep(step02a);
		addStep(step02b);
		addStep(step02c);
		addStep(step02d);
		addStep(step02e);
		addStep(step02f);
		addStep(step02g);
		addStep(step03);
		addStep(step04);
		addStep(step05);
		addStep(step05a);
		addStep(step06);
		addStep(step07);
		addStep(step08);
		addStep(step09);
		addStep(step10);
		addStep(step10a);					// koniec

		block = false;

		// Particle settings follow GameStatic.scale in three bands. Below 0.9 both systems shrink,
		// and above 1.3 both grow. In between, only dymSiarkiDolny is changed, so burnerEmiter
		// keeps the values it already had. For example, a scale of 1.0 falls to the else branch
		// and gives dymSiarkiDolny a lifetime of 6 and a size of 4.
		if (GameStatic.scale < 0.9) {
			burnerEmiter.startLifetime = 0.7f;
			burnerEmiter.startSize = 0.9f;
			dymSiarkiDolny.startLifetime = 4.1f;
			dymSiarkiDolny.startSize = 2.4f;
		} else if (GameStatic.scale > 1.3) {
			burnerEmiter.startLifetime = 2.0f;
			burnerEmiter.startSize = 2.2f;
			dymSiarkiDolny.startLifetime = 12.0f;
			dymSiarkiDolny.startSize = 7.5f;
		} else {
			dymSiarkiDolny.startLifetime = 6.0f;
			dymSiarkiDolny.startSize = 4.0f;
		}
	}

	/// <summary>
	/// Shows the card prompt in the IsFirst() block. The lesson moves on only when bg sees at least
	/// textManager.howMuchCards() markers; then every marker's objects are hidden before NextStep.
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
			// markerBootle is hidden but gets no free id here; step02a puts it on the professor's
			// marker instead.
			markerBootle.hideObjects();
			markerSulphur.hideObjects();
			bg.registerMarkerOnFreeId(markerSulphur);
			markerFlask.hideObjects();
			bg.registerMarkerOnFreeId(markerFlask);
			markerLighter.hideObjects();
			bg.registerMarkerOnFreeId(markerLighter);
			markerTripod.hideObjects();
			bg.registerMarkerOnFreeId(markerTripod);
			markerBurner.hideObjects();
			bg.registerMarkerOnFreeId(markerBurner);
			markerSpoon.hideObjects();
			bg.registerMarkerOnFreeId(markerSpoon);
			NextStep();
		}
	}

	/// <summary>
	/// NextStep sits inside the animatorProf check, so without an animator this step never advances
	/// itself, though the professor's objects are shown either way.
	/// </summary>
	private void step01()
	{
		markerProfessor.showObjects();
		if (animatorProf && IsFirst()) {
			animatorProf.SetInteger(customAnimation, 2);
			NextStep();
		}
	}
	
	/// <summary>
	/// Calls none of the NextStep helpers, and the log appears only when GlDeb.step is set.
	/// </summary>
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
	
	/// <summary>
	/// Each of the four intro steps plays one voice clip and starts NextStepOnEndAudio, both inside
	/// the IsFirst() block.
	/// </summary>
	private void step01a()
	{
		if (IsFirst()) {
			if (GlDeb.step) {
				Debug.Log("Play SEQUENCE: step01a");
			}
			textManager.playVoice("experiment-43_step-01");
			StartCoroutine(NextStepOnEndAudio());
		}
	}

	private void step01aa()
	{
		if (IsFirst()) {
			if (GlDeb.step) {
				Debug.Log("Play SEQUENCE: step01aa");
			}
			textManager.playVoice("experiment-43_step-02");
			StartCoroutine(NextStepOnEndAudio());
		}
	}
	
	private void step01aaa()
	{
		if (IsFirst()) {
			if (GlDeb.step) {
				Debug.Log("Play SEQUENCE: step0101");
			}
			textManager.playVoice("experiment-43_step-03");
			StartCoroutine(NextStepOnEndAudio());
		}
	}
	private void step01aaaa()
	{
		if (IsFirst()) {
			if (GlDeb.step) {
				Debug.Log("Play SEQUENCE: step0102");
			}
			textManager.playVoice("experiment-43_step-04");
			StartCoroutine(NextStepOnEndAudio());
		}
	}

	/// <summary>
	/// Sets exit value 3 only when an animator exists, then plays sequenceExitProfesor and waits on
	/// NextStepOnEndSequence for that same sequence.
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
	/// Hides the professor and waits for a checkpoint. step02a to step02f repeat the same
	/// show-marker-then-checkpoint pattern, with one apparatus marker each.
	/// </summary>
	private void step02()
	{
		if (IsFirst()) {
			if (GlDeb.step) {
				Debug.Log("Play SEQUENCE: step02");
			}
			textManager.playVoice("experiment-43_step-05");
		}
		markerProfessor.hideObjects();
		StartCoroutine(NextStepOnCheckPoint());
	}
	
	private void step02a()
	{
		if (GlDeb.step) {
			Debug.Log("Play SEQUENCE: step02a");
		}
		// The bottle is put on the professor's marker before that marker is reset; markerBootle
		// has no id of its own from waitForMarkers.
		bg.changeObjectOnMarker(markerProfessor, markerBootle);
		markerProfessor.reset();
		markerBootle.showObjects();
		markerBootle.showTracker("markerBootle");
		StartCoroutine(NextStepOnCheckPoint());
	}

	private void step02b()
	{
		if (GlDeb.step) {
			Debug.Log("Play SEQUENCE: step02b");
		}
		markerSulphur.showObjects();
		markerSulphur.showTracker("markerSulphur");
		StartCoroutine(NextStepOnCheckPoint());
	}
	private void step02c()
	{
		if (GlDeb.step) {
			Debug.Log("Play SEQUENCE: step02c");
		}
		markerFlask.showObjects();
		markerFlask.showTracker("markerFlask");
		StartCoroutine(NextStepOnCheckPoint());
	}
	private void step02d()
	{
		if (GlDeb.step) {
			Debug.Log("Play SEQUENCE: step02d");
		}
		markerLighter.showObjects();
		markerLighter.showTracker("markerLighter");
		StartCoroutine(NextStepOnCheckPoint());
	}
	private void step02e()
	{
		if (GlDeb.step) {
			Debug.Log("Play SEQUENCE: step02e");
		}
		markerTripod.showObjects();
		markerTripod.showTracker("markerTripod");
		StartCoroutine(NextStepOnCheckPoint());
	}
	private void step02f()
	{
		if (GlDeb.step) {
			Debug.Log("Play SEQUENCE: step02e");
		}
		markerBurner.showObjects();
		markerBurner.showTracker("markerBurner");
		StartCoroutine(NextStepOnCheckPoint());
	}
	/// <summary>
	/// The last reveal ends on NextStepOnEndAudio instead of a checkpoint.
	/// </summary>
	private void step02g()
	{
		if (GlDeb.step) {
			Debug.Log("Play SEQUENCE: step02e");
		}
		markerSpoon.showObjects();
		markerSpoon.showTracker("markerSpoon");
		StartCoroutine(NextStepOnEndAudio());
	}

	/// <summary>
	/// The voice plays in the IsFirst() block, while the sequence starts only once markerSulphur
	/// and markerSpoon are connected. step04 (without a voice), step05, step06, step08 and step10
	/// follow this pattern with other marker pairs.
	/// </summary>
	private void step03()
	{
		if (IsFirst()) {
			if (GlDeb.step) {
				Debug.Log("Play SEQUENCE: step03");
			}
			textManager.playVoice("experiment-43_step-06");
		}
		if (isConnected(markerSulphur, markerSpoon)) {
			Sequence1SulphurSpoon.Play();
			StartCoroutine(NextStepOnEndSequence(Sequence1SulphurSpoon));
		}
	}

	private void step04()
	{
		if (IsFirst() && GlDeb.step) {
			Debug.Log("Play SEQUENCE: step04");
		}

		if (isConnected(markerFlask, markerSpoon)) {
			Sequence2SpoonFlask.Play();
			StartCoroutine(NextStepOnEndSequence(Sequence2SpoonFlask));
		}
	}

	private void step05()
	{
		if (IsFirst()) {
			if (GlDeb.step) {
				Debug.Log("Play SEQUENCE: step05");
			}
			textManager.playSfx(SFXType.Marker2D);
			tracker_v1.showTracker(0, textManager.texts ["trackerSiarka"].text);
			textManager.playVoice("experiment-43_step-07");
		}
		if (isConnected(markerFlask, markerTripod)) {
			Sequence3FlaskTripod.Play();
			StartCoroutine(NextStepOnEndSequence(Sequence3FlaskTripod));
		}
	}

	/// <summary>
	/// After the flask and tripod sequence, the flask marker is unregistered and reset, and the
	/// tripod tracker switches to the "trackerTripod2" text.
	/// </summary>
	private void step05a()
	{
		if (IsFirst() && GlDeb.step) {
			Debug.Log("Play SEQUENCE: step08");
		}
		markerTripod.showTracker("trackerTripod2");
		bg.unregisterMarker (markerFlask);
		markerFlask.reset ();
		StartCoroutine(NextStepOnEndAudio());
	}

	private void step06()
	{
		if (IsFirst()) {
			if (GlDeb.step) {
				Debug.Log("Play SEQUENCE: step06");
			}
			textManager.playVoice("experiment-43_step-08");
		}
		if (isConnected(markerBurner, markerTripod)) {
			Sequence4BurnerTripod.Play();
			StartCoroutine(NextStepOnEndSequence(Sequence4BurnerTripod));
		}
	}

	/// <summary>
	/// Retires the burner marker (reset, then unregistered) once Sequence4BurnerTripod has
	/// finished.
	/// </summary>
	private void step07()
	{
		if (IsFirst() && GlDeb.step) {
			Debug.Log("Play SEQUENCE: step07");
		}
		markerBurner.reset ();
		bg.unregisterMarker (markerBurner);
		StartCoroutine(NextStepOnEndAudio());
	}
	
	private void step08()
	{
		if (IsFirst()) {
			if (GlDeb.step) {
				Debug.Log("Play SEQUENCE: step08");
			}
			textManager.playVoice("experiment-43_step-09");
		}
		if (isConnected(markerTripod, markerBootle)) {
			Sequence5TripodBotle.Play();
			StartCoroutine(NextStepOnEndSequence(Sequence5TripodBotle));
		}
	}
	/// <summary>
	/// The unregister, reset and tracker text sit in the IsFirst() block, but NextStepOnEndAudio is
	/// started outside it.
	/// </summary>
	private void step09()
	{
		if (IsFirst()) {
			if (GlDeb.step) {
				Debug.Log("Play SEQUENCE: step08");
			}
			bg.unregisterMarker (markerBootle);
			markerBootle.reset ();
			textManager.playSfx(SFXType.Marker2D);
			tracker_v1.showTracker (0, textManager.texts ["trackerSiarkowodor"].text);
		}

		StartCoroutine(NextStepOnEndAudio());
	}

	private void step10()
	{
		if (IsFirst())
		{
			if (GlDeb.step)
			{
				Debug.Log("Play SEQUENCE: step10");
			}
			
			textManager.playVoice("experiment-43_step-10");
		}
		
		if (isConnected (markerTripod, markerLighter))
		{
			Sequence6TripodLighter.Play();
			StartCoroutine(NextStepOnEndSequence(Sequence6TripodLighter));
		}
	}

	/// <summary>
	/// Final step: hides the text object and advances through NextStepOnEndAudio.
	/// </summary>
	private void step10a()
	{
		if (IsFirst() && GlDeb.step) {
			Debug.Log("Play SEQUENCE: step08");
		}
		text.SetActive(false);
		StartCoroutine(NextStepOnEndAudio());
	}
}
