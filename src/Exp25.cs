/*
 * Runs one marker-card lab experiment as a list of step methods, queued in initialization and
 * advanced through NextStep and the NextStepOn… coroutines. waitForMarkers waits until enough
 * cards are in view, hides them and registers most of them with bg. If
 * GameStatic.playIntroProfessor is set, a professor intro runs next. After that, each card's
 * objects and tracker are shown in turn. The last steps wait for card pairs to connect and then
 * play the Na2CO3–flask, acid–pipette, pipette–flask and flask–aquarium sequences. One-time
 * actions sit behind IsFirst(), while the connection checks sit outside it, so a step advances
 * only once its pair is joined.
 */
using UnityEngine;

public class Exp25 : Experiment    // SCIENCE
{

	/// <summary>
	/// Each cutscene is played when its card pair connects, and NextStepOnEndSequence waits for it
	/// to finish before the following step starts.
	/// </summary>
	public USSequencer sequence1Na2CO3Flask;
	public USSequencer sequence2AcidPipette;
	public USSequencer sequence3PipetteFlask;
	public USSequencer sequence4FlaskAquarium;
	
	public Marker markerAcid;
	public Marker markerAquarium;
	public Marker markerFlask;
	public Marker markerNa2CO3;
	public Marker markerPipette;

	/// <summary>
	/// tracker_v1 shows the localized hint texts in step04 and step05.
	/// </summary>
	public TrackerVert tracker_v1;
	public TrackerVert tracker_v2;

	/// <summary>
	/// The professor's animator gets this integer parameter set to 2 in step01 and to 3 in step01b.
	/// </summary>
	string customAnimation = "CustomAnimation";

	protected override void initialization()
	{
		base.initialization();
		
		// Steps run in the order they are added here. When playIntroProfessor is false, the intro
		// block is never queued and step02 follows waitForMarkers directly.
		addStep(waitForMarkers);
		if (GameStatic.playIntroProfessor)
		{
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

		addStep(step03);
		addStep(step04);
		addStep(step04a);
		addStep(step05);
		addStep(step06);

		block = false;
	}

	void waitForMarkers()    // CONTROLLO MARKER
	{
		if (IsFirst())
		{
			// messaggio mostra carte
			textManager.setWhiteMessageOnTag("showCards");
			textManager.setTitleMessage();
			textManager.showSymbol(SymbolType.SymbolIntro);
		}
		
		// This step advances only when the markers in view are at least the expected card count.
		// For example, with 5 cards expected and 4 in view, it keeps waiting and the intro symbol
		// stays visible.
		if (bg.getMarkerNumberInView() >= textManager.howMuchCards())
		{
			textManager.hideSymbol(SymbolType.SymbolIntro);
			
			// nasconde le card
			
			markerProfessor.hideObjects();
			bg.registerMarkerOnFreeId(markerProfessor);
			
			// The aquarium card is hidden but not registered here. Instead, step02a passes it to
			// bg.changeObjectOnMarker together with the professor marker.
			markerAquarium.hideObjects();

			markerAcid.hideObjects();
			bg.registerMarkerOnFreeId(markerAcid);
			
			markerFlask.hideObjects();
			bg.registerMarkerOnFreeId(markerFlask);
				
			markerNa2CO3.hideObjects();
			bg.registerMarkerOnFreeId(markerNa2CO3);

			markerPipette.hideObjects();
			bg.registerMarkerOnFreeId(markerPipette);
				
			NextStep();
		}
	}

	void step01()   // Al contatto del marker Professore, si attiva l'intro
	{
		markerProfessor.showObjects();

		//animo il professor	
		if (animatorProf && IsFirst())
		{
			if (GlDeb.step)
				Debug.Log("Play SEQUENCE: step01");
			
			animatorProf.SetInteger(customAnimation, 2);
			
			NextStep();
		}
	}   

		/// <summary>
		/// This step only logs on its first call and calls no NextStep variant, so the step list
		/// holds here until something else advances it.
		/// </summary>
		void stop()
	{
		if (IsFirst())
			if (GlDeb.step)
				Debug.Log("Stop");
	}   

		void next()
	{
		NextStep ();
	}   


	void step01a()    // FA PARTIRE AUDIO BENVENUTO NEL LAB con Professore	
	{
		if (IsFirst())
		{
			if (GlDeb.step)
				Debug.Log("Play SEQUENCE: step01a");

			textManager.playVoice("experiment-25_step-01");
			
			StartCoroutine(NextStepOnEndAudio());
		}
	}

	void step01b()    // Professore esce di scena	
	{
		if (animatorProf && IsFirst())
		{
			animatorProf.SetInteger(customAnimation, 3);
		}
		
		sequenceExitProfesor.Play();
		
		// The next step starts when the professor's exit sequence finishes.
		StartCoroutine(NextStepOnEndSequence(sequenceExitProfesor));
	}
	
	void step02()     // Professor fa intro e introduce carte
	{
		if (IsFirst())
		{
			if (GlDeb.step)
				Debug.Log("Play SEQUENCE: step02");

			textManager.playVoice("experiment-25_step-02");
		}
		
		// The professor's objects are hidden before step02a hands his marker over to the aquarium
		// card and resets him.
		markerProfessor.hideObjects();
		//abilita presa di questa card 
		StartCoroutine(NextStepOnCheckPoint());
	}

	
	void step02a()   // aquarium 
	{		
		if (GlDeb.step)
			Debug.Log("Play SEQUENCE: step02a");

		// The professor marker is passed together with the aquarium card, then reset, before the
		// aquarium's objects and tracker are shown.
		bg.changeObjectOnMarker(markerProfessor, markerAquarium);
		markerProfessor.reset();
		
		markerAquarium.showObjects();
		markerAquarium.showTracker("markerAquarium");
		
		//abilita presa di questa card 
		StartCoroutine(NextStepOnCheckPoint());
	}

	
	void step02b()   // beaker
	{
		if (GlDeb.step)
			Debug.Log("Play SEQUENCE: step02b");
		
		markerFlask.showObjects();
		markerFlask.showTracker("markerFlask");
		
		//abilita presa di questa card 
		StartCoroutine(NextStepOnCheckPoint());
	}
	

	
	void step02c()   // na2co3
	{
		if (GlDeb.step)
			Debug.Log("Play SEQUENCE: step02c");

		markerNa2CO3.showObjects();
		markerNa2CO3.showTracker("markerNa2CO3");
		
		//abilita presa di questa card 
		StartCoroutine(NextStepOnCheckPoint());
	}

	
	void step02d()     // acido 
	{
		if (GlDeb.step)
			Debug.Log("Play SEQUENCE: step02d");

		markerAcid.showObjects();
		markerAcid.showTracker("markerAcid");
		
		//abilita presa di questa card 
		StartCoroutine(NextStepOnCheckPoint());
	}
	

	void step02e()      // pipetta
	{
		if (GlDeb.step)
			Debug.Log("Play SEQUENCE: step02e");

		markerPipette.showObjects();
		markerPipette.showTracker("markerPipette");
		
		// The last card reveal waits for the current voice to end rather than a checkpoint, so
		// step03's voice cannot overlap it.
		StartCoroutine(NextStepOnEndAudio());
	}


	void step03 ()   // Avviso per unire con na2Co3 e beaker - none
	{		
		if (IsFirst())
		{
			if (GlDeb.step)
				Debug.Log("Play SEQUENCE: step03");

			textManager.playVoice("experiment-25_step-03");
		}
			
		// This check runs outside the IsFirst guard, so the step stays here until the Na2CO3 card
		// and the flask are joined.
		if (isConnected(markerNa2CO3, markerFlask))
		{			
			sequence1Na2CO3Flask.Play();
		
			StartCoroutine(NextStepOnEndSequence(sequence1Na2CO3Flask));
		}
	}


	void step04 ()   // Avviso per unire acid con pipetta
	{
		if (IsFirst())
		{
			if (GlDeb.step)
				Debug.Log("Play SEQUENCE: step04");

			textManager.playSfx(SFXType.Marker2D);
			// The hint text is looked up by key in textManager.texts and shown on tracker_v1 at
			// index 0.
			tracker_v1.showTracker(0, textManager.texts["trackerFlask_1"].text);
			textManager.playVoice("experiment-25_step-04");
		}
		
		if (isConnected(markerAcid, markerPipette))
		{
			sequence2AcidPipette.Play();
		
			StartCoroutine(NextStepOnEndSequence(sequence2AcidPipette));
		}
	}


	void step04a ()   // Avviso per unire beaker con pipetta
	{
		if (IsFirst())
			if (GlDeb.step)
				Debug.Log("Play SEQUENCE: step04a");

		// There is no voice or hint here; the step only waits for the flask and pipette to
		// connect.
		if (isConnected(markerFlask, markerPipette))
		{
			sequence3PipetteFlask.Play();
				
			StartCoroutine(NextStepOnEndSequence(sequence3PipetteFlask));
		}
	}

	void step05 ()   // Avviso per unire flask con aquarium - none 
	{
		if (IsFirst())
		{
			if (GlDeb.step)
				Debug.Log("Play SEQUENCE: step05");

			textManager.playVoice("experiment-25_step-05");

			textManager.playSfx(SFXType.Marker2D);
			tracker_v1.showTracker(0, textManager.texts["trackerFlask_2"].text);
		}
		
		if (isConnected(markerAquarium, markerFlask))
		{
			sequence4FlaskAquarium.Play();
			
			StartCoroutine(NextStepOnEndSequence(sequence4FlaskAquarium));
		}
	}


	void step06 ()     // Avviso per sparire marker aquarium - none
		{
			if (IsFirst())
			{
				if (GlDeb.step)
					Debug.Log("Play SEQUENCE: step06");

				textManager.playVoice("experiment-25_step-06");

				// unregister
				markerAquarium.hideObjects();
				bg.unregisterMarker(markerAquarium);
				markerAquarium.reset();
			}			
			
			// In teacher mode the experiment advances after a fixed 23 seconds instead of waiting
			// for the step-06 voice to end.
			if (GameStatic.teacherMode)
				StartCoroutine(NextStepSec(23f));
			else
				StartCoroutine(NextStepOnEndAudio());
	}

}
