/*
 * Runs a scripted augmented-reality lesson as an ordered list of step methods that initialization
 * registers with addStep. Each step does its one-time work inside IsFirst(), such as starting a
 * voice line or showing a card's objects or tracker label. It then chooses how to move on: at a
 * checkpoint, at the end of audio, or at the end of a USSequencer. From step04 on, most steps wait
 * until isConnected reports a given pair of markers, then play the matching sequence. The marker
 * and tracker fields are shared by all steps, so the order in which cards and labels appear
 * follows the addStep order.
 */
using UnityEngine;

public class Exp36 : Experiment
{
	public USSequencer sequence2SulphurFolia;
	public USSequencer sequence3FoliaBeaker;
	public USSequencer sequence4IronFolia;
	public USSequencer sequence5FoliaBeaker2;
	public USSequencer sequence6BaguetteBeaker;
	public USSequencer sequence7BeakerStand;
	public USSequencer sequence8BurnerStand;
	public Marker MarkerBaguette;
	public Marker MarkerBeaker;
	public Marker MarkerBurner;
	public Marker MarkerIron;
	public Marker MarkerScales;
	public Marker MarkerStand;
	public Marker MarkerSulphur;
	/// <summary>
	/// tracker_Beaker1 carries the beaker label in step05b and step07 and is hidden in step08,
	/// after which tracker2 shows labels in step08a and step09a.
	/// </summary>
	public TrackerVert tracker_Beaker1;
	public TrackerVert tracker2;
	/// <summary>
	/// Animator integer parameter on animatorProf: step01 sets it to 2 and step01b sets it to 3.
	/// </summary>
	private string customAnimation = "CustomAnimation";
	protected override void initialization ()
	{
		base.initialization ();
			addStep (waitForMarkers);
			// The professor intro steps are added only when GameStatic.playIntroProfessor is true;
			// otherwise the lesson goes straight to step02.
			if (GameStatic.playIntroProfessor) {
					addStep (step01);
					addStep (stop);
					addStep (step01a);
					addStep (step01b);
			}

			addStep (step02);
			addStep (step02_0);
			addStep (step02_1);
			addStep (step02_2);
			addStep (step02_4);
			addStep (step02_5);
			addStep (step02_6);
			addStep (step02_7);
			addStep (step02_8);
			addStep (step02_9);
			addStep (step03a);
			addStep (step03b);
			addStep (step04);
			addStep (step04a);
			addStep (step05);
			addStep (step05a);
			addStep (step05b);
			addStep (step06);
			addStep (step06a);
			addStep (step07);
			addStep (step07a);
			addStep (step08);
			addStep (step08a);
			addStep (step09);
			addStep (step09a);
			addStep (step10);
			addStep (step11);

			// block is cleared only after base.initialization has run and the whole step list has
			// been appended in run order.
			block = false;
	}



	/// <summary>
	/// Shows the intro prompt once, then on each call compares the number of markers in view with
	/// howMuchCards().
	/// </summary>
	void waitForMarkers ()
	{
		if (IsFirst ()) {
			textManager.setWhiteMessageOnTag ("showCards");
			textManager.setTitleMessage ();
			textManager.showSymbol (SymbolType.SymbolIntro);
		}

		// For example, if howMuchCards() returns 7, six cards in view keep the lesson here and a
		// seventh lets it hide every card and advance.
		if (bg.getMarkerNumberInView () >= textManager.howMuchCards ()) {
			textManager.hideSymbol (SymbolType.SymbolIntro);
			markerProfessor.hideObjects ();
			bg.registerMarkerOnFreeId (markerProfessor);
			// MarkerSulphur is hidden but not passed to registerMarkerOnFreeId; step02_0 pairs it
			// with markerProfessor through bg.changeObjectOnMarker instead.
			MarkerSulphur.hideObjects();
			MarkerBeaker.hideObjects();
			bg.registerMarkerOnFreeId (MarkerBeaker);
			MarkerBurner.hideObjects();
			bg.registerMarkerOnFreeId (MarkerBurner);
			MarkerIron.hideObjects();
			bg.registerMarkerOnFreeId (MarkerIron);
			MarkerBaguette.hideObjects();
			bg.registerMarkerOnFreeId (MarkerBaguette);
			MarkerStand.hideObjects();
			bg.registerMarkerOnFreeId (MarkerStand);
			MarkerScales.hideObjects();
			bg.registerMarkerOnFreeId (MarkerScales);
			NextStep ();
		} 
	}

	void next_step()
	{
		NextStep ();
	}
	/// <summary>
	/// showObjects runs on every call, but the advance sits inside the animatorProf null check, so
	/// with no animator this step does not advance here.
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
	/// stop never calls NextStep itself, so the lesson stays on this step until something outside
	/// this method advances it.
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
			// The voice and its end-of-audio coroutine start only once, because both are inside
			// the IsFirst() block.
			textManager.playVoice("experiment-36_step-01");
			StartCoroutine (NextStepOnEndAudio());
		}
	}

	void step01b()
	{
		if (animatorProf != null && IsFirst ()) {
			animatorProf.SetInteger(customAnimation,3);
		}
		sequenceExitProfesor.Play ();
		StartCoroutine (NextStepOnEndSequence (sequenceExitProfesor));
	}
	/// <summary>
	/// The voice line starts once, and the step hands off to NextStepOnCheckPoint; step02_0 through
	/// step02_6 use the same hand-off, each revealing one more card.
	/// </summary>
	void step02 ()
	{
		if (IsFirst ()) {
			if (GlDeb.step)
								Debug.Log ("Play SEQUENCE: step02");
			textManager.playVoice ("experiment-36_step-02");
		}
			StartCoroutine (NextStepOnCheckPoint()); 
	}
	void step02_0 ()
	{
		if (IsFirst ())
				if (GlDeb.step)
						Debug.Log ("Play SEQUENCE: step02_0");
		// The professor's objects are hidden and markerProfessor is linked with MarkerSulphur
		// before markerProfessor is reset, so the sulphur objects appear only after that link is
		// made.
		markerProfessor.hideObjects ();
		bg.changeObjectOnMarker (markerProfessor, MarkerSulphur);
		markerProfessor.reset ();
		MarkerSulphur.showObjects ();
		MarkerSulphur.showTracker ("markerSulfur");
			StartCoroutine (NextStepOnCheckPoint()); 
	}

	void step02_1 ()
	{
		if (IsFirst ())
				if (GlDeb.step)
						Debug.Log ("Play SEQUENCE: step02_1");
		MarkerIron.showObjects ();
		MarkerIron.showTracker ("markerIron");
			StartCoroutine (NextStepOnCheckPoint()); 
	}
	void step02_2 ()
	{
		if (IsFirst ())
				if (GlDeb.step)
						Debug.Log ("Play SEQUENCE: step02_2");
		MarkerStand.showObjects ();
		MarkerStand.showTracker ("markerStand");
			StartCoroutine (NextStepOnCheckPoint()); 
	}

	void step02_4 ()
	{
		if (IsFirst ())
				if (GlDeb.step)
						Debug.Log ("Play SEQUENCE: step02_4");
		MarkerBurner.showObjects ();
		MarkerBurner.showTracker ("markerBurner");
			StartCoroutine (NextStepOnCheckPoint()); 
	}
	void step02_5 ()
	{
		if (IsFirst ())
				if (GlDeb.step)
						Debug.Log ("Play SEQUENCE: step02_5");
		MarkerBaguette.showObjects ();
		MarkerBaguette.showTracker ("markerBaguette");
			StartCoroutine (NextStepOnCheckPoint()); 
	}
	void step02_6 ()
	{
		if (IsFirst ())
				if (GlDeb.step)
						Debug.Log ("Play SEQUENCE: step02_6");
		MarkerScales.showObjects ();
		MarkerScales.showTracker ("markerScales");
			StartCoroutine (NextStepOnCheckPoint()); 
	}
	/// <summary>
	/// The beaker is the last card revealed, and unlike the earlier reveals this step advances on
	/// the end of audio rather than at a checkpoint.
	/// </summary>
	void step02_7 ()
	{
		if (IsFirst ())
				if (GlDeb.step)
						Debug.Log ("Play SEQUENCE: step02_7");
		MarkerBeaker.showObjects ();
		MarkerBeaker.showTracker ("markerBeaker");
			StartCoroutine (NextStepOnEndAudio ()); 

	}

	/// <summary>
	/// step02_8 and step02_9 each play one voice line and advance only when it ends.
	/// </summary>
	void step02_8 ()
	{
		if (IsFirst ()) {
			if (GlDeb.step)
				Debug.Log ("Play SEQUENCE: step2_8");
			textManager.playVoice ("experiment-36_step-03");
		
		}
		StartCoroutine (NextStepOnEndAudio());

	}

	void step02_9 ()
	{
		if (IsFirst ()) {
			if (GlDeb.step)
				Debug.Log ("Play SEQUENCE: step2_9");
			textManager.playVoice ("experiment-36_step-04");

		}
		StartCoroutine (NextStepOnEndAudio());
		}


	/// <summary>
	/// Plays no new voice and only waits through NextStepOnEndAudio.
	/// </summary>
	void step03a ()
	{
		if (IsFirst ())
			if (GlDeb.step)
								Debug.Log ("Play SEQUENCE: step03a");
		StartCoroutine (NextStepOnEndAudio());
	}

	void step03b ()
	{
		if (IsFirst ()) {
			textManager.playVoice ("experiment-36_step-13");
			if (GlDeb.step) {
								Debug.Log ("Play SEQUENCE: step03a");
			}
		}
		StartCoroutine (NextStepOnEndAudio());
	}

	/// <summary>
	/// The voice line starts once; from here on most steps pair one-time narration with a
	/// connection check that is repeated on every call.
	/// </summary>
	void step04 ()
	{
		if (IsFirst ()) {
			if (GlDeb.step)
								Debug.Log ("Play SEQUENCE: step04");
			
			textManager.playVoice ("experiment-36_step-14");
		}

			// This check sits outside IsFirst(), so it is evaluated on every call until the
			// sulphur and scales cards are connected; only then does the sequence play and the
			// advance wait for its end.
			if (isConnected (MarkerSulphur, MarkerScales)) {
					sequence2SulphurFolia.Play ();
					StartCoroutine (NextStepOnEndSequence (sequence2SulphurFolia));
			}
	}

	void step04a ()
	{
		if (IsFirst ())
						if (GlDeb.step)
								Debug.Log ("Play SEQUENCE: step04a");
		StartCoroutine (NextStepOnEndAudio ());
	}

	void step05 ()
	{
		if (IsFirst ()) {
			if (GlDeb.step)
								Debug.Log ("Play SEQUENCE: step05");
			textManager.playVoice ("experiment-36_step-05");

		}

			if (isConnected (MarkerScales, MarkerBeaker)) {
					sequence3FoliaBeaker.Play ();
					StartCoroutine (NextStepOnEndSequence (sequence3FoliaBeaker));
			}
	}

	void step05a ()
	{
		if (IsFirst ())
						if (GlDeb.step)
								Debug.Log ("Play SEQUENCE: step05a");
		StartCoroutine (NextStepOnEndAudio ());
	}

	/// <summary>
	/// Besides the voice, the first beaker label goes on tracker_Beaker1 slot 0, and the step then
	/// waits for the scales and iron cards.
	/// </summary>
	void step05b ()
	{
		if (IsFirst ()) {
			if (GlDeb.step)
								Debug.Log ("Play SEQUENCE: step05b");
			textManager.playVoice ("experiment-36_step-06");
			textManager.playSfx (SFXType.Marker2D);
			tracker_Beaker1.showTracker (0, textManager.texts ["trackerBeaker_1"].text);
		}

			if (isConnected (MarkerScales, MarkerIron)) {
					sequence4IronFolia.Play ();
					StartCoroutine (NextStepOnEndSequence (sequence4IronFolia));
			}
	}

	void step06 ()
	{
		if (IsFirst ()) {
			if (GlDeb.step)
								Debug.Log ("Play SEQUENCE: step06");
			textManager.playVoice ("experiment-36_step-07");

		}

			// The scales and beaker pair was already used in step05; here it plays
			// sequence5FoliaBeaker2 instead of sequence3FoliaBeaker.
			if (isConnected (MarkerScales, MarkerBeaker)) {
					sequence5FoliaBeaker2.Play ();
					StartCoroutine (NextStepOnEndSequence (sequence5FoliaBeaker2));
			}
	}

	void step06a ()
	{
		if (IsFirst ())
						if (GlDeb.step)
								Debug.Log ("Play SEQUENCE: step06a");
		StartCoroutine (NextStepOnEndAudio ());
	}

	void step07 ()
	{
		if (IsFirst ()) {
			if (GlDeb.step)
								Debug.Log ("Play SEQUENCE: step07");
			textManager.playVoice ("experiment-36_step-08");
			textManager.playSfx (SFXType.Marker2D);
			tracker_Beaker1.showTracker (0, textManager.texts ["trackerBeaker_2"].text);
			
		}

			if (isConnected (MarkerBaguette, MarkerBeaker)) {
					sequence6BaguetteBeaker.Play ();
					StartCoroutine (NextStepOnEndSequence (sequence6BaguetteBeaker));
			}
	}

	void step07a ()
	{
		if (IsFirst ())
						if (GlDeb.step)
								Debug.Log ("Play SEQUENCE: step07a");
		StartCoroutine (NextStepOnEndAudio ());
	}

	void step08 ()
	{
		if (IsFirst ()) {
			if (GlDeb.step)
								Debug.Log ("Play SEQUENCE: step08");
			textManager.playVoice ("experiment-36_step-09");
		}

			// When the beaker reaches the stand, the tracker_Beaker1 label is hidden as the
			// sequence starts; step08a then shows a label on tracker2.
			if (isConnected (MarkerBeaker, MarkerStand)) {
					sequence7BeakerStand.Play ();
			tracker_Beaker1.hideTracker (0);
						StartCoroutine (NextStepOnEndSequence (sequence7BeakerStand));
			}
	}

	void step08a ()
	{
		if (IsFirst ())
						if (GlDeb.step)
								Debug.Log ("Play SEQUENCE: step08a");
		textManager.playSfx (SFXType.Marker2D);
		tracker2.showTracker (0, textManager.texts ["trackerBeaker_2"].text);
		StartCoroutine (NextStepOnEndAudio ());
	}

	void step09 ()
	{
		if (IsFirst ()) {
			if (GlDeb.step)
								Debug.Log ("Play SEQUENCE: step09");
			textManager.playVoice ("experiment-36_step-10");
		}

			// The last connection check pairs the burner with the stand.
			if (isConnected (MarkerBurner, MarkerStand)) {
					sequence8BurnerStand.Play ();
					StartCoroutine (NextStepOnEndSequence (sequence8BurnerStand));
			}
	}

	void step09a ()
	{
		if (IsFirst ()) {
						if (GlDeb.step)
								Debug.Log ("Play SEQUENCE: step09a");
			textManager.playSfx (SFXType.Marker2D);
			tracker2.showTracker (0, textManager.texts ["trackerBeaker_3"].text);
		}
		StartCoroutine (NextStepOnEndAudio ());
	}

	void step10 ()
	{
		if (IsFirst ()) {
			if (GlDeb.step)
								Debug.Log ("Play SEQUENCE: step10");
			textManager.playVoice ("experiment-36_step-11");

		}
		StartCoroutine (NextStepOnEndAudio ());
	}

	/// <summary>
	/// In teacher mode the final step advances through NextStepSec(4f) instead of waiting for the
	/// closing voice line to finish.
	/// </summary>
	void step11()
	{
		if (IsFirst ()) {
		if (GlDeb.step)
								Debug.Log ("Play SEQUENCE: step11");
			textManager.playVoice ("experiment-36_step-12");
		}
		if (GameStatic.teacherMode)
				StartCoroutine (NextStepSec (4f));
		else	
		StartCoroutine (NextStepOnEndAudio ());
	}
}
