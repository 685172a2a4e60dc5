/*
 * Runs the magnesium, bubbles and match experiment as a list of step methods queued in
 * initialization. waitForMarkers waits for the cards and registers most of them with bg. An
 * optional professor intro follows, then each card is revealed through checkpoints. Finally, card
 * pairs must connect to play five sequences: magnesium into flask A, bubbles into flask B, flask A
 * with flask B, C2H4O2 into flask A, and the match with flask A. Flask B is unregistered before
 * the C2H4O2 step. The one flag keeps the match sequence from starting twice.
 */
using UnityEngine;

public class Exp26 : Experiment    // SCIENCE
{
	/// <summary>
	/// Each cutscene is played on its card connection, and NextStepOnEndSequence waits for it
	/// before moving on.
	/// </summary>
	public USSequencer sequence1MagnesiumFlaskA;
	public USSequencer sequence2BubblesFlaskB;
	public USSequencer sequence3FlaskAFlaskB;
	public USSequencer sequence4C2H4O2FlaskA;
	public USSequencer sequence5MatchFlaskA;

	public Marker markerBubbles;
	public Marker markerC2H4O2;
	public Marker markerFlaskA;
	public Marker markerFlaskB;
	public Marker markerMagnesium;
	public Marker markerMatch;

	/// <summary>
	/// tracker_v1 carries the hints for step05 and step08, and tracker_v2 carries the hint for
	/// step06.
	/// </summary>
	public TrackerVert tracker_v1;
	public TrackerVert tracker_v2;

	/// <summary>
	/// This flag is set the first time the match and flask A connect in step08a. Later calls then
	/// skip the check, so sequence5MatchFlaskA is started only once.
	/// </summary>
	bool one;

		/// <summary>
		/// The professor's animator gets this integer parameter set to 2 in step01 and to 3 in
		/// step01b.
		/// </summary>
		string customAnimation = "CustomAnimation";

	protected override void initialization()
	{
		base.initialization();
		
		addStep(waitForMarkers);
		// In this list, step02 is queued before step01b, so the professor's second voice plays
		// before his exit sequence.
		if (GameStatic.playIntroProfessor)
		{
		addStep(step01);
		addStep(stop);
		addStep(step01a);
		addStep(step02);
		addStep(step01b);
		}
				
		// These steps run whether or not the intro was queued. step03 hides the professor and
		// starts the card reveals.
		addStep(step03);
		addStep(step03a);
		addStep(step03b);
		addStep(step03c);
		addStep(step03d);
		addStep(step03e);
		addStep(step03f);
		
		addStep(step04);
		addStep(step05);
		addStep(step06);
		addStep(step07);
		addStep(step08);
		addStep(step08a);
		addStep(step09);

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
		
		// This step advances only when the markers in view reach the expected card count. For
		// example, with 7 expected and 6 seen, it keeps waiting.
		if (bg.getMarkerNumberInView() >= textManager.howMuchCards())
		{
			textManager.hideSymbol(SymbolType.SymbolIntro);
			
			// nasconde le card
			
			markerProfessor.hideObjects();
			bg.registerMarkerOnFreeId(markerProfessor);
			
			// The C2H4O2 card is hidden but not registered here. step03a later passes it to
			// bg.changeObjectOnMarker with the professor marker.
			markerC2H4O2.hideObjects();

			markerBubbles.hideObjects();
			bg.registerMarkerOnFreeId(markerBubbles);
			
			markerFlaskA.hideObjects();
			bg.registerMarkerOnFreeId(markerFlaskA);
				
				markerFlaskB.hideObjects();
				bg.registerMarkerOnFreeId(markerFlaskB);
				
			markerMagnesium.hideObjects();
			bg.registerMarkerOnFreeId(markerMagnesium);
			
			markerMatch.hideObjects();
			bg.registerMarkerOnFreeId(markerMatch);
				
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

			textManager.playVoice("experiment-26_step-01");
			
			StartCoroutine(NextStepOnEndAudio());
		}
	}

	void step02()    // ESPLORE MAGIC MOLECULES CON Professore
	{
		if (IsFirst())
		{
			if (GlDeb.step)
				Debug.Log("Play SEQUENCE: step02");

			textManager.playVoice("experiment-26_step-02");
			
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
		
		// The next step starts only when the exit sequence finishes.
		StartCoroutine(NextStepOnEndSequence(sequenceExitProfesor));
	}
	
	void step03()     // Professor fa intro e introduce carte
	{
		if (IsFirst())
		{
			if (GlDeb.step)
				Debug.Log("Play SEQUENCE: step03");

			textManager.playVoice("experiment-26_step-03");
		}
		
		markerProfessor.hideObjects();
		//abilita presa di questa card 
		StartCoroutine(NextStepOnCheckPoint());
	}

	
	void step03a()   // C2H4O2
	{		
		if (GlDeb.step)
			Debug.Log("Play SEQUENCE: step03a");

		// The professor marker is handed over to the C2H4O2 card and then reset, before that card
		// is shown with its tracker.
		bg.changeObjectOnMarker(markerProfessor, markerC2H4O2);
		markerProfessor.reset();
		
		markerC2H4O2.showObjects();
		markerC2H4O2.showTracker("markerC2H4O2");
		
		//abilita presa di questa card 
		StartCoroutine(NextStepOnCheckPoint());
	}

	
	void step03b()   // magnesium
	{
		if (GlDeb.step)
			Debug.Log("Play SEQUENCE: step03b");
		
		markerMagnesium.showObjects();
		markerMagnesium.showTracker("markerMagnesium");
		
		//abilita presa di questa card 
		StartCoroutine(NextStepOnCheckPoint());
	}
	

	
	void step03c()   // bubbles
	{
		if (GlDeb.step)
			Debug.Log("Play SEQUENCE: step03c");

		markerBubbles.showObjects();
		markerBubbles.showTracker("markerBubbles");
		
		//abilita presa di questa card 
		StartCoroutine(NextStepOnCheckPoint());
	}

	
	void step03d()     // flaskA 
	{
		if (GlDeb.step)
			Debug.Log("Play SEQUENCE: step03d");
		
		markerFlaskA.showObjects();
		markerFlaskA.showTracker("markerFlaskA");
		
		//abilita presa di questa card 
		StartCoroutine(NextStepOnCheckPoint());
	}
	

		void step03e()      // flaskb
	{
		if (GlDeb.step)
			Debug.Log("Play SEQUENCE: step03e");
		
		markerFlaskB.showObjects();
		markerFlaskB.showTracker("markerFlaskB");
		
		//abilita presa di questa card 
		StartCoroutine(NextStepOnCheckPoint());
	}
	

		void step03f()      // match
	{
		if (GlDeb.step)
			Debug.Log("Play SEQUENCE: step03f");

		markerMatch.showObjects();
		markerMatch.showTracker("markerMatch");
		
		// The last reveal waits for the current voice to end instead of a checkpoint.
		StartCoroutine(NextStepOnEndAudio());
	}


	void step04 ()   // Avviso per unire con flaskA e magnesium 
	{		
		if (IsFirst())
		{
			if (GlDeb.step)
				Debug.Log("Play SEQUENCE: step04");

			textManager.playVoice("experiment-26_step-04");
		}
			
		// This check runs outside the IsFirst guard, so the step holds until flask A and the
		// magnesium card are joined.
		if (isConnected(markerFlaskA, markerMagnesium))
		{			
			sequence1MagnesiumFlaskA.Play();
		
			StartCoroutine(NextStepOnEndSequence(sequence1MagnesiumFlaskA));
		}
	}


	void step05 ()   // Avviso per unire bubbles e flaskB 
	{
		if (IsFirst())
		{
			if (GlDeb.step)
				Debug.Log("Play SEQUENCE: step05");

			textManager.playVoice("experiment-26_step-05");

			textManager.playSfx(SFXType.Marker2D);
			// The hint text is read from textManager.texts by key and shown on tracker_v1 at index
			// 0.
			tracker_v1.showTracker(0, textManager.texts["trackerFlaskA_1"].text);
		}
		
		if (isConnected(markerBubbles, markerFlaskB))
		{
			sequence2BubblesFlaskB.Play();
		
			StartCoroutine(NextStepOnEndSequence(sequence2BubblesFlaskB));
		}
	}


		void step06 ()   // Avviso per unire flaskA con flaskB 
	{
		if (IsFirst())
		{
			if (GlDeb.step)
				Debug.Log("Play SEQUENCE: step06");

			textManager.playVoice("experiment-26_step-06");

			textManager.playSfx(SFXType.Marker2D);
			// This hint goes to the second tracker, tracker_v2, unlike the flask A hints.
			tracker_v2.showTracker(0, textManager.texts["trackerFlaskB_1"].text);
		}
		
		if (isConnected(markerFlaskA, markerFlaskB))
		{
			sequence3FlaskAFlaskB.Play();
			
			StartCoroutine(NextStepOnEndSequence(sequence3FlaskAFlaskB));
		}
	}


		void step07 ()   // Avviso per unire C2H4O2 con flaskA 
	{
		if (IsFirst())
		{
			if (GlDeb.step)
				Debug.Log("Play SEQUENCE: step07");

			textManager.playVoice("experiment-26_step-07");
			
			// Flask A's tracker switches to the "markerKit" entry.
			markerFlaskA.showTracker("markerKit");

			// unregister
			markerFlaskB.hideObjects();
			// Flask B is hidden, unregistered and reset once, before the C2H4O2 and flask A
			// connection is awaited.
			bg.unregisterMarker(markerFlaskB);
			markerFlaskB.reset();
		}
		
		if (isConnected(markerC2H4O2, markerFlaskA))
		{
			sequence4C2H4O2FlaskA.Play();
		
			StartCoroutine(NextStepOnEndSequence(sequence4C2H4O2FlaskA));
		}
	}


	void step08 ()
		{
			if (IsFirst())
			{
				if (GlDeb.step)
					Debug.Log("Play SEQUENCE: step08");

				textManager.playVoice("experiment-26_step-08");

				textManager.playSfx(SFXType.Marker2D);
				tracker_v1.showTracker(0, textManager.texts["trackerFlaskA_2"].text);
			}
			
			// This step has no connection check; it advances when the step-08 voice ends.
			StartCoroutine(NextStepOnEndAudio());
	}

		void step08a ()     // Avviso per unire match con flaskA 
		{
			if (IsFirst()) 
				if (GlDeb.step)
					Debug.Log("Play SEQUENCE: step08a");
			
			// The flag is tested before isConnected. Once the pair has connected, the sequence and
			// its coroutine are not started again, even if the cards stay joined.
			if (!one && isConnected(markerMatch, markerFlaskA))
			{
				one = true;
				sequence5MatchFlaskA.Play();
				
				StartCoroutine(NextStepOnEndSequence(sequence5MatchFlaskA));
			}

		}

	void step09 ()     // End
		{
			if (IsFirst())
			{
				if (GlDeb.step)
					Debug.Log("Play SEQUENCE: step09");

				textManager.playVoice("experiment-26_step-09");
			
				// The final step only plays the closing voice and advances when it ends.
				StartCoroutine(NextStepOnEndAudio());
			}
	}

}
