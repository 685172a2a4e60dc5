/*
 * Runs a scripted chemistry lesson as an ordered list of step methods that initialization builds
 * with addStep. During step02 to step02f, cards are revealed one at a time. In most later steps,
 * the step waits until isConnected reports a pair of cards, then plays a USSequencer and advances
 * when it ends. The Crucible1 and Crucible2 flags let step05 accept the two crucibles in either
 * order and advance only after both have been connected to the burner. Marker, tracker and tygiel
 * fields are shared across steps, so hiding, resetting or unregistering a marker in one step
 * affects all later steps.
 */
using UnityEngine;

public class Exp37 : Experiment
{

	public USSequencer Sequence1Crucible1FlaskAmmonia;
	public USSequencer Sequence2Crucible2FlaskHydrochloric;
	public USSequencer Sequence3BurnerCrucible1;
	public USSequencer Sequence4BurnerCrucible2;
	public USSequencer Sequence5BlackCardBurner;
	public USSequencer Sequence6BlackCardBeaker;

	public Marker markerFlaskAmmonia;
	public Marker markerFlaskHydrochloric;
	public Marker markerCrucible1;
	public Marker markerCrucible2;
	public Marker markerBurner;
	public Marker markerBlackCard;
	public Marker markerBeaker;
	/// <summary>
	/// Set in step05 when the matching crucible is first connected to the burner; no step in this
	/// class clears them.
	/// </summary>
	private bool Crucible1 = false;
	private bool Crucible2 = false;
	public TrackerVert tracker_v1;
	public TrackerVert tracker_v2;
	public TrackerVert tracker_v3;
	/// <summary>
	/// The tygiel objects are deactivated in step05 for whichever crucible is connected to the
	/// burner second.
	/// </summary>
	public UnityEngine.GameObject tygiel1;
	public UnityEngine.GameObject tygiel1sfx;
	public UnityEngine.GameObject tygiel2sfx;
	public UnityEngine.GameObject tygiel2;
	private string customAnimation = "CustomAnimation";
	protected override void initialization ()
	{
		base.initialization ();

		addStep (waitForMarkers);
		// The professor intro steps are added only when GameStatic.playIntroProfessor is true.
		if (GameStatic.playIntroProfessor) {
			addStep (step01);
			addStep (stop);
			addStep (step01a);
			addStep (step01b);
		}
		addStep(step02);
		addStep(step02a);
		addStep(step02b);
		addStep(step02c);
		addStep(step02d);
		addStep(step02e);
		addStep(step02f);
		addStep(step03);
		addStep(step04);
		addStep(step05);
		addStep(step05a);
		addStep(step06);
		addStep(step07);
		addStep(step08);
		
		block = false;
	}



	/// <summary>
	/// markerBeaker is neither hidden nor registered here; step02d links it to markerProfessor
	/// through bg.changeObjectOnMarker.
	/// </summary>
	void waitForMarkers ()
	{
		if (IsFirst ()) {
			textManager.setWhiteMessageOnTag ("showCards");
			textManager.setTitleMessage ();
			textManager.showSymbol (SymbolType.SymbolIntro);
		}

		if (bg.getMarkerNumberInView () >= textManager.howMuchCards ()) {
			textManager.hideSymbol (SymbolType.SymbolIntro);
			markerProfessor.hideObjects ();
			bg.registerMarkerOnFreeId (markerProfessor);
			markerFlaskAmmonia.hideObjects();
			bg.registerMarkerOnFreeId (markerFlaskAmmonia);
			markerFlaskHydrochloric.hideObjects();
			bg.registerMarkerOnFreeId (markerFlaskHydrochloric);
			markerCrucible1.hideObjects();
			bg.registerMarkerOnFreeId (markerCrucible1);
			markerCrucible2.hideObjects();
			bg.registerMarkerOnFreeId (markerCrucible2);
			markerBurner.hideObjects();
			bg.registerMarkerOnFreeId (markerBurner);
			markerBlackCard.hideObjects();
			bg.registerMarkerOnFreeId (markerBlackCard);
			NextStep ();
		} 
	}

	/// <summary>
	/// The advance is inside the animatorProf null check, so with no animator this step does not
	/// advance here.
	/// </summary>
	void step01 ()
	{
		markerProfessor.showObjects();
		if (animatorProf != null && IsFirst ()) {
				if (GlDeb.step)
						Debug.Log ("Play SEQUENCE: step01");
			animatorProf.SetInteger(customAnimation,2);
			NextStep ();
		}
	}
	/// <summary>
	/// stop never calls NextStep, so the lesson stays here until something outside this method
	/// advances it.
	/// </summary>
	void stop ()
	{
		if (IsFirst ())
				if (GlDeb.step)
						Debug.Log ("Stop");
	}
	void next ()
	{
		NextStep ();
	}
	void step01a()
	{
		if (IsFirst ()) {
						if (GlDeb.step)
								Debug.Log ("Play SEQUENCE: step01a");
						textManager.playVoice ("experiment-37_step-01");
						StartCoroutine (NextStepOnEndAudio ());
		}
	}

	void step01b()
	{
		if (animatorProf != null && IsFirst ()) {
			animatorProf.SetInteger (customAnimation, 3);
		}
		sequenceExitProfesor.Play ();
		StartCoroutine (NextStepOnEndSequence (sequenceExitProfesor));
	}


	#region new
	/// <summary>
	/// Hides the professor's objects on every call, clearing the scene before the cards are
	/// revealed one by one.
	/// </summary>
	void step02(){
		if (IsFirst()){
			if (GlDeb.step)
				Debug.Log ("Play SEQUENCE: step02"); 
			textManager.playVoice ("experiment-37_step-02");
		}
		markerProfessor.hideObjects ();
		StartCoroutine (NextStepOnCheckPoint());
	}
	void step02a ()
	{
		if(GlDeb.step)
			Debug.Log ("Play SEQUENCE: step02a");
			markerFlaskAmmonia.showObjects ();
			markerFlaskAmmonia.showTracker("markerFlaskAmmonia"); 
		StartCoroutine (NextStepOnCheckPoint());
	}

	void step02b ()
	{
		if (GlDeb.step&&IsFirst())
			Debug.Log ("Play SEQUENCE: step02b");
			markerFlaskHydrochloric.showObjects ();
			markerFlaskHydrochloric.showTracker("markerFlaskHydrochloric");
		StartCoroutine (NextStepOnCheckPoint());
	}
	void step02c ()
	{
		if (GlDeb.step&&IsFirst())
			Debug.Log ("Play SEQUENCE: step02c");
			markerCrucible1.showObjects ();
			markerCrucible1.showTracker("markerCrucible1");
			markerCrucible2.showObjects ();
			markerCrucible2.showTracker("markerCrucible2");
		StartCoroutine (NextStepOnCheckPoint());
	}
	/// <summary>
	/// markerBeaker takes over from markerProfessor through changeObjectOnMarker, and only
	/// afterwards is markerProfessor reset.
	/// </summary>
	void step02d ()
	{
		if (GlDeb.step&&IsFirst())
			Debug.Log ("Play SEQUENCE: step02d");
			bg.changeObjectOnMarker (markerProfessor,markerBeaker);
			markerBeaker.showObjects ();
			markerBeaker.showTracker("markerBeaker");
			markerProfessor.reset ();
		StartCoroutine (NextStepOnCheckPoint());
	}
	void step02e ()
	{
		if (GlDeb.step&&IsFirst())
			Debug.Log ("Play SEQUENCE: step02e");
			markerBurner.showObjects ();
			markerBurner.showTracker("markerBurner");
		StartCoroutine (NextStepOnCheckPoint());
	}
	/// <summary>
	/// Unlike the other reveal steps, the coroutine is started inside IsFirst(), so it is started
	/// only once.
	/// </summary>
	void step02f()
	{
		if (IsFirst()) {
			if (GlDeb.step)
				Debug.Log ("Play SEQUENCE: step06");
			markerBlackCard.showObjects();
			markerBlackCard.showTracker("markerBlackCard");
			StartCoroutine (NextStepOnEndAudio());
		}
	}

	void step03 ()
	{

		if (IsFirst()) {
					if (GlDeb.step)
							Debug.Log ("Play SEQUENCE: step03");
						textManager.playVoice ("experiment-37_step-03");
		}

					// Repeated on every call until crucible 1 and the ammonia flask are connected.
					if (isConnected (markerCrucible1, markerFlaskAmmonia)) {
							Sequence1Crucible1FlaskAmmonia.Play ();
							StartCoroutine (NextStepOnEndSequence (Sequence1Crucible1FlaskAmmonia));
					}
	}

	void step04 ()
	{
		if (IsFirst()) {
					if (GlDeb.step)
							Debug.Log ("Play SEQUENCE: step04");
					// The label text comes from textManager.texts under the key
					// trackerWodaAmoniakalna and is shown in slot 0 of tracker_v2.
					textManager.playSfx (SFXType.Marker2D);
					tracker_v2.showTracker (0, textManager.texts ["trackerWodaAmoniakalna"].text);
			textManager.playVoice ("experiment-37_step-04");
		}

					if (isConnected (markerCrucible2, markerFlaskHydrochloric)) {
							Sequence2Crucible2FlaskHydrochloric.Play ();
							StartCoroutine (NextStepOnEndSequence (Sequence2Crucible2FlaskHydrochloric));
					}
	}

	/// <summary>
	/// Both crucibles must be connected to the burner before the lesson moves on, in either order
	/// and possibly in the same call.
	/// </summary>
	void step05 ()
	{
		if (IsFirst()) {
					if (GlDeb.step)
							Debug.Log ("Play SEQUENCE: step05");
					textManager.playSfx (SFXType.Marker2D);
					tracker_v3.showTracker (0, textManager.texts ["trackekKwasSolny"].text);
			textManager.playVoice ("experiment-37_step-05");
		}
		// Trace: if crucible 1 connects first, Crucible2 is false, so its tygiel objects stay
		// active and only the flag is set. When crucible 2 connects later, the second block sees
		// Crucible1 true, deactivates tygiel2 and tygiel2sfx, plays Sequence4 and advances when it
		// ends.
		if (!Crucible1 && isConnected (markerCrucible1, markerBurner,false)) {

						if (Crucible2) {
								tygiel1sfx.SetActive (false);
								tygiel1.SetActive (false);
						}
						Sequence3BurnerCrucible1.Play ();
						Crucible1 = true;
						if (Crucible2) {
								StartCoroutine (NextStepOnEndSequence (Sequence3BurnerCrucible1));
						}
		}
		// If both are connected in one call, the first block has already set Crucible1, so this
		// block deactivates the tygiel2 objects and advances.
		if (!Crucible2 && isConnected (markerCrucible2, markerBurner,false)) {

						if (Crucible1) {
								tygiel2.SetActive (false);
								tygiel2sfx.SetActive (false);
						}
						Sequence4BurnerCrucible2.Play ();
						Crucible2 = true;
						if (Crucible1) {
								StartCoroutine (NextStepOnEndSequence (Sequence4BurnerCrucible2));
						}
		}

	}
	/// <summary>
	/// Runs once: both crucible cards are hidden, reset and unregistered from bg before a fixed
	/// NextStepSec(5) wait.
	/// </summary>
	void step05a ()
	{
		if (IsFirst ()) {
						markerCrucible1.hideObjects ();
						markerCrucible1.reset ();
						bg.unregisterMarker (markerCrucible1);
						markerCrucible2.hideObjects ();
						markerCrucible2.reset ();
						bg.unregisterMarker (markerCrucible2);
						if (GlDeb.step)
								Debug.Log ("Play SEQUENCE: step05a.....   CZEKAMY 5s ");
						StartCoroutine (NextStepSec (5));
				}
	
	}

	void step06()
	{
		if (IsFirst()) {
					if (GlDeb.step)
							Debug.Log ("Play SEQUENCE: step06");
			textManager.playVoice ("experiment-37_step-06");
		}
		// Checked on every call until the black card and burner are connected.
		if (isConnected(markerBlackCard, markerBurner))
		{
			Sequence5BlackCardBurner.Play ();

			StartCoroutine(NextStepOnEndSequence(Sequence5BlackCardBurner ));
		}
	}


	void step07()
	{
		if (IsFirst()) {
					if (GlDeb.step)
							Debug.Log ("Play SEQUENCE: step07");
			textManager.playVoice ("experiment-37_step-07");
		}
		// The black card is paired with the beaker that step02d attached.
		if (isConnected(markerBlackCard, markerBeaker))
		{
			Sequence6BlackCardBeaker.Play ();
		
			StartCoroutine(NextStepOnEndSequence(Sequence6BlackCardBeaker ));
		}
	}

	/// <summary>
	/// All work is inside IsFirst(): the beaker card is hidden, reset and unregistered, the
	/// salt-crystal label is shown, and teacher mode advances through NextStepSec(8f) instead of
	/// waiting for the voice line.
	/// </summary>
	void step08()
	{
		if (IsFirst()) {
					if (GlDeb.step)
							Debug.Log ("Play SEQUENCE: step08");
					markerBeaker.hideObjects ();
					markerBeaker.reset ();
					bg.unregisterMarker (markerBeaker);
			textManager.playVoice ("experiment-37_step-08");
			textManager.playSfx (SFXType.Marker2D);
			tracker_v1.showTracker (0, textManager.texts ["trackerSaltCrystals"].text);
			if (GameStatic.teacherMode)
					StartCoroutine (NextStepSec (8f));
			else	
			StartCoroutine (NextStepOnEndAudio ());
		}
	
	}
	#endregion
}
