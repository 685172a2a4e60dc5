/*
 * Runs the cylinder, ice, balloon and candle experiment as a list of step methods queued in
 * initialization. waitForMarkers waits for the cards and registers most of them with bg. An
 * optional professor intro follows, then seven cards are revealed through checkpoints. Card pairs
 * must then connect to play the rate, solution, ice, balloon and candle sequences, with two timed
 * voice steps in between. When GameStatic.scale is below 0.9, initialization switches the scene to
 * its small object variants and shrinks the ice particles.
 */
using UnityEngine;

public class Exp27 : Experiment    // SCIENCE
{
	/// <summary>
	/// Each cutscene is played when its card pair connects and is awaited by NextStepOnEndSequence.
	/// The ice scene has two parts: 3a for pliers with ice, and 3b for cylinder with pliers.
	/// </summary>
	public USSequencer sequence1CylinderRate;
	public USSequencer sequence2CylinderSolution;
	public USSequencer sequence3aCylinderIce;
	public USSequencer sequence3bCylinderIce;
	public USSequencer sequence4CylinderBalloon;
	public USSequencer sequence5BalloonCandle;

	public Marker markerBalloon;
	public Marker markerCandle;
	public Marker markerCylinder;
	public Marker markerIce;
	public Marker markerPliers;
	public Marker markerRate;
	public Marker markerSolution;

	/// <summary>
	/// tracker_v1 shows the tracker1, tracker2 and tracker3 hint texts.
	/// </summary>
	public TrackerVert tracker_v1;
	public TrackerVert tracker_v2;

	/// <summary>
	/// The professor's animator gets this integer parameter set to 2 in step01 and to 3 in step01b.
	/// </summary>
	string customAnimation = "CustomAnimation";

	/// <summary>
	/// These are on/off object variants in a small and a normal set. initialization turns on the
	/// small set and turns off the normal set only when the scale is below 0.9.
	/// </summary>
	public GameObject small_1on;
	public GameObject small_2on;
	public GameObject small_3on;

	public GameObject normal_1on;
	public GameObject normal_2on;
	public GameObject normal_3on;
	
	public GameObject small_1off;
	public GameObject small_2off;
	public GameObject small_3off;
	
	public GameObject normal_1off;
	public GameObject normal_2off;
	public GameObject normal_3off;

	public GameObject normal;
	public GameObject small;
	
	/// <summary>
	/// For small scales, initialization sets this particle system to start size 1 and start
	/// lifetime 1.5.
	/// </summary>
	public ParticleSystem iceParticle;

	protected override void initialization()
	{
		base.initialization();
		
		addStep(waitForMarkers);

		if (GameStatic.playIntroProfessor)
		{			
		addStep(step01);
		addStep(stop);
		addStep(step01a);
		// step02 is queued before step01b, so the second professor voice plays before his exit.
		addStep(step02);
		addStep(step01b);
		}
		
		addStep(step03);
		addStep(step03a);
		addStep(step03b);
		addStep(step03c);
		addStep(step03d);
		addStep(step03e);
		addStep(step03f);
		addStep(step03g);
		
		addStep(step04);
		addStep(step05);
		// step12 is queued between step05 and step06, so the pliers–ice connection comes right
		// after the solution step, despite its number.
		addStep(step12);
		addStep(step06);
		addStep(step07);
		addStep(step08);
		addStep(step09);
		addStep(step10);
		addStep(step11);

		block = false;
		
		// With a scale of 0.85, for example, all six small objects and the small root are
		// activated, and all six normal objects and the normal root are deactivated. A scale of
		// 0.9 or more leaves the scene as set up.
		if (GameStatic.scale < 0.9)
		{
			iceParticle.startSize = 1f;
			iceParticle.startLifetime = 1.5f;

			small_1on.SetActive(true);
			small_2on.SetActive(true);
			small_3on.SetActive(true);
			
			small_1off.SetActive(true);
			small_2off.SetActive(true);
			small_3off.SetActive(true);
			
			normal_1on.SetActive(false);
			normal_2on.SetActive(false);
			normal_3on.SetActive(false);
			
			normal_1off.SetActive(false);
			normal_2off.SetActive(false);
			normal_3off.SetActive(false);

			normal.SetActive(false);
			small.SetActive(true);
		}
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
		
		// This step advances only once the markers in view reach the expected card count. For
		// example, with 8 expected and 7 seen, it waits.
		if (bg.getMarkerNumberInView() >= textManager.howMuchCards())
		{
			textManager.hideSymbol(SymbolType.SymbolIntro);
			
			// nasconde le card
			
			markerProfessor.hideObjects();
			bg.registerMarkerOnFreeId(markerProfessor);
			
			// The ice card is hidden but not registered here. step03a later passes it to
			// bg.changeObjectOnMarker with the professor marker.
			markerIce.hideObjects();

			markerBalloon.hideObjects();
			bg.registerMarkerOnFreeId(markerBalloon);
				
			markerCandle.hideObjects();
			bg.registerMarkerOnFreeId(markerCandle);
				
			markerCylinder.hideObjects();
			bg.registerMarkerOnFreeId(markerCylinder);

			markerPliers.hideObjects();
			bg.registerMarkerOnFreeId(markerPliers);

			markerRate.hideObjects();
			bg.registerMarkerOnFreeId(markerRate);
				
			markerSolution.hideObjects();
			bg.registerMarkerOnFreeId(markerSolution);
				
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

			textManager.playVoice("experiment-27_step-01");
			
			StartCoroutine(NextStepOnEndAudio());
		}
	}

	void step02()    // ESPLORE MAGIC MOLECULES CON Professore
	{
		if (IsFirst())
		{
			if (GlDeb.step)
				Debug.Log("Play SEQUENCE: step02");

			textManager.playVoice("experiment-27_step-02");
			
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
	
	void step03()     // Professor fa intro e introduce carte
	{
		if (IsFirst())
		{
			if (GlDeb.step)
				Debug.Log("Play SEQUENCE: step03");

			textManager.playVoice("experiment-27_step-03");
		}
		
		markerProfessor.hideObjects();
		//abilita presa di questa card 
		StartCoroutine(NextStepOnCheckPoint());
	}

	
	void step03a()   // Ice
	{		
		if (GlDeb.step)
			Debug.Log("Play SEQUENCE: step03a");

		// The professor marker is handed over to the ice card and then reset, before the ice card
		// is shown with its tracker.
		bg.changeObjectOnMarker(markerProfessor, markerIce);
		markerProfessor.reset();
		
		markerIce.showObjects();
		markerIce.showTracker("markerIce");
		
		//abilita presa di questa card 
		StartCoroutine(NextStepOnCheckPoint());
	}

	
	void step03b()   // solution
	{
		if (GlDeb.step)
			Debug.Log("Play SEQUENCE: step03b");
		
		markerSolution.showObjects();
		markerSolution.showTracker("markerSolution");
		
		//abilita presa di questa card 
		StartCoroutine(NextStepOnCheckPoint());
	}
	

	
	void step03c()   // rate
	{
		if (GlDeb.step)
			Debug.Log("Play SEQUENCE: step03c");

		markerRate.showObjects();
		markerRate.showTracker("markerRate");
		
		//abilita presa di questa card 
		StartCoroutine(NextStepOnCheckPoint());
	}

	
	void step03d()     // molcylinder 
	{
		if (GlDeb.step)
			Debug.Log("Play SEQUENCE: step03d");
		
		markerCylinder.showObjects();
		markerCylinder.showTracker("markerCylinder");
		
		//abilita presa di questa card 
		StartCoroutine(NextStepOnCheckPoint());
	}
	

		void step03e()      // pliers
	{
		if (GlDeb.step)
			Debug.Log("Play SEQUENCE: step03e");

		markerPliers.showObjects();
		markerPliers.showTracker("markerPliers");
		
		//abilita presa di questa card 
		StartCoroutine(NextStepOnCheckPoint());
	}
	

		void step03f()      // balloon
	{
		if (GlDeb.step)
			Debug.Log("Play SEQUENCE: step03f");
		
		markerBalloon.showObjects();
		markerBalloon.showTracker("markerBalloon");
		
		//abilita presa di questa card 
		StartCoroutine(NextStepOnCheckPoint());
	}
	
		void step03g()      // candle
	{
		if (GlDeb.step)
			Debug.Log("Play SEQUENCE: step03g");
		
		markerCandle.showObjects();
		markerCandle.showTracker("markerCandle");
		
		// The final reveal, for the candle, waits for the current voice to end rather than a
		// checkpoint.
		StartCoroutine(NextStepOnEndAudio());
	}


	void step04 ()   // Avviso per unire con cylinder e rate 
	{		
		if (IsFirst())
		{
			if (GlDeb.step)
				Debug.Log("Play SEQUENCE: step04");

			textManager.playVoice("experiment-27_step-04");
		}
			
		// This check runs outside the IsFirst guard, so the step holds until the cylinder and rate
		// cards are joined.
		if (isConnected(markerCylinder, markerRate))
		{			
			sequence1CylinderRate.Play();
		
			StartCoroutine(NextStepOnEndSequence(sequence1CylinderRate));
		}
	}


	void step05 ()   // Avviso per unire cylinder e solution 
	{
		if (IsFirst())
		{
			if (GlDeb.step)
				Debug.Log("Play SEQUENCE: step05");

			textManager.playVoice("experiment-27_step-05");

			textManager.playSfx(SFXType.Marker2D);
			// The hint text is read from textManager.texts by key and shown on tracker_v1 at index
			// 0.
			tracker_v1.showTracker(0, textManager.texts["tracker1"].text);
		}
		
		if (isConnected(markerCylinder, markerSolution))
		{
			sequence2CylinderSolution.Play();
		
			StartCoroutine(NextStepOnEndSequence(sequence2CylinderSolution));
		}
	}

	void step12 ()   // Avviso per unire pliers e ice 
	{
		if (IsFirst())
		{
			if (GlDeb.step)
				Debug.Log("Play SEQUENCE: step12");

			textManager.playVoice("experiment-27_step-12");

			textManager.playSfx(SFXType.Marker2D);
			tracker_v1.showTracker(0, textManager.texts["tracker2"].text);
		}
		
		// Joining pliers and ice plays sequence3aCylinderIce. step06 then needs cylinder and
		// pliers for sequence3bCylinderIce.
		if (isConnected(markerPliers, markerIce))
		{
			sequence3aCylinderIce.Play();
		
			StartCoroutine(NextStepOnEndSequence(sequence3aCylinderIce));
		}
	}

	void step06 ()     // Avviso per unire cylinder e pliers 
		{
			if (IsFirst())
			{
				if (GlDeb.step)
					Debug.Log("Play SEQUENCE: step06");

				textManager.playVoice("experiment-27_step-06");
			}
			
			if (isConnected(markerCylinder, markerPliers))
			{
				sequence3bCylinderIce.Play();
				
				StartCoroutine(NextStepOnEndSequence(sequence3bCylinderIce));
			}
	}

	void step07 ()     // Avviso per potenziamento
		{
			if (IsFirst())
			{
				if (GlDeb.step)
					Debug.Log("Play SEQUENCE: step07");

				textManager.playSfx(SFXType.Marker2D);
				tracker_v1.showTracker(0, textManager.texts["tracker3"].text);
				textManager.playVoice("experiment-27_step-07");
			
				// This step has no connection check; it shows the tracker3 hint and advances when
				// the step-07 voice ends.
				StartCoroutine(NextStepOnEndAudio());
			}
	}


	void step08 ()
		{
			if (IsFirst())
			{
				if (GlDeb.step)
					Debug.Log("Play SEQUENCE: step08");

				textManager.playVoice("experiment-27_step-08");
			
				// This voice-only step also advances when its audio ends.
				StartCoroutine(NextStepOnEndAudio());
			}
	}

		void step09 ()   // Avviso per unire cylinder e balloon
	{
		if (IsFirst())
		{
			if (GlDeb.step)
				Debug.Log("Play SEQUENCE: step09");

			textManager.playVoice("experiment-27_step-09");
		}
		
		if (isConnected(markerCylinder, markerBalloon))
		{
			sequence4CylinderBalloon.Play();
			
			StartCoroutine(NextStepOnEndSequence(sequence4CylinderBalloon));
		}
	}

		void step10 ()   // Avviso per unire cylinder e candle
	{
		if (IsFirst())
		{
			if (GlDeb.step)
				Debug.Log("Play SEQUENCE: step10");

			textManager.playVoice("experiment-27_step-10");
		}
		
		// Connecting the cylinder and the candle plays sequence5BalloonCandle.
		if (isConnected(markerCylinder, markerCandle))
		{
			sequence5BalloonCandle.Play();
		
			StartCoroutine(NextStepOnEndSequence(sequence5BalloonCandle));
		}
	}

		void step11 ()     // END
	{
		if (IsFirst())
		{
			if (GlDeb.step)
				Debug.Log("Play SEQUENCE: step11");

			// The closing voice plays once, and the step list advances when it ends.
			textManager.playVoice("experiment-27_step-11");
			
			StartCoroutine(NextStepOnEndAudio());
		}
	}
}
