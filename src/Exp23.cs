using UnityEngine;

public class Exp23 : Experiment 
{
    /// <summary>
    /// One sequence per action. sequence0CylinderBottle is played by step13 and again by each
    /// step14 entry, so it is rewound before each play.
    /// </summary>
    public USSequencer sequence0CylinderBottle;
    public USSequencer sequence1MagnesiumSpoon;
    public USSequencer sequence2CylinderSpoonMagnesium;
    public USSequencer sequence3SpoonMagnesiumDumpster;
    public USSequencer sequence4SulphurSpoon;
    public USSequencer sequence5CylinderSpoonSulphur;
    public USSequencer sequence6SpoonSulphurDumpster;
    public USSequencer sequence7SpiralSpoon;
    public USSequencer sequence8CylinderSpoonSpiral;
    public USSequencer sequence9SpoonSpiralDumpster;
    public USSequencer sequence10PhosphorusSpoon;
    public USSequencer sequence11CylinderSpoonPhosphorus;
    public USSequencer sequence12SpoonPhosphorusDumpster;
    
    /// <summary>
    /// markerCylinder is the only card that is hidden but not registered in waitForMarkers; step01c
    /// places it on the professor card instead.
    /// </summary>
    public Marker markerBottle;
    public Marker markerCylinder;
    public Marker markerDumpster;
    public Marker markerMagnesium;
    public Marker markerSpiral;
    public Marker markerSpoon;
    public Marker markerSulphur;
    public Marker markerPhosphorus;

    /// <summary>
    /// Label tracker that only trackerFlaskAir fills.
    /// </summary>
    public TrackerVert tracker_v1;
    
    /// <summary>
    /// One-shot latch that lets trackerFlaskAir show its label just once; it starts false and is
    /// never cleared.
    /// </summary>
    private bool FlaskAir;

    private string customAnimation = "CustomAnimation";

    
    /// <summary>
    /// step14 is queued three times, after the magnesium, sulphur and spiral rounds, so the bottle
    /// refill runs before sulphur, spiral and phosphorus but not after phosphorus. Within each
    /// round the narration step (step03, step05, step09, step11) sits between the cylinder step and
    /// the dumpster step.
    /// </summary>
    protected override void initialization ()
    {
        base.initialization ();
        addStep (waitForMarkers);
        if (GameStatic.playIntroProfessor)
        {
            addStep (step01);
            addStep (stop);
            addStep (step01a);
            
            addStep (step01b);
        }

		addStep (step01c);
		addStep (step13);
		
        addStep (step02);
		addStep (step15Magnesium);
        addStep (step03);
		addStep (step16Magnesium);
        addStep (step14);
		addStep (step04);
		addStep (step15Sulphur);
        addStep (step05);
        addStep (step16Sulphur);
        addStep (step14);

        addStep (step08);
        addStep (step15Spiral);
        addStep (step09);
        addStep (step16Spiral);
        addStep (step14);

        addStep (step10);
        addStep (step15Phosphorus);
        addStep (step11);
        addStep (step16Phosphorus);

        addStep (step12);
        
        block = false;
    }

    /// <summary>
    /// Prompts once, then compares the markers in view with howMuchCards; for example, with 8
    /// required and 7 in view it keeps waiting, and at 8 every card is hidden and the run moves on.
    /// </summary>
    private void waitForMarkers ()
    {
        if (IsFirst ()) {
            textManager.setWhiteMessageOnTag ("showCards");
			textManager.setTitleMessage();
			textManager.showSymbol (SymbolType.SymbolIntro);
        }
		if (bg.getMarkerNumberInView () >= textManager.howMuchCards ()) {
			textManager.hideSymbol (SymbolType.SymbolIntro);
            markerSpiral.hideObjects();
			bg.registerMarkerOnFreeId(markerSpiral);
            markerSpoon.hideObjects();
			bg.registerMarkerOnFreeId(markerSpoon);
            markerDumpster.hideObjects();
			bg.registerMarkerOnFreeId(markerDumpster);
            markerMagnesium.hideObjects();
			bg.registerMarkerOnFreeId(markerMagnesium);
            markerCylinder.hideObjects();
            markerProfessor.hideObjects();
			bg.registerMarkerOnFreeId(markerProfessor);
            markerBottle.hideObjects();
			bg.registerMarkerOnFreeId(markerBottle);
            markerSulphur.hideObjects();                    
			bg.registerMarkerOnFreeId(markerSulphur);
            markerPhosphorus.hideObjects();
			bg.registerMarkerOnFreeId(markerPhosphorus);
			
            NextStep ();
        }

    }

    /// <summary>
    /// Shows the presenter and starts animation state 2; NextStep is called only inside the
    /// animatorProf check.
    /// </summary>
    private void step01 ()
    {
        markerProfessor.showObjects();
        if (animatorProf && IsFirst ()) {
            if (GlDeb.step)
                Debug.Log ("Play SEQUENCE: step01"); 
            animatorProf.SetInteger (customAnimation, 2);
            NextStep ();
        }
        
    }
    
    /// <summary>
    /// Only logs, on its first call with GlDeb.step set; it makes no NextStep call of its own.
    /// </summary>
    private void stop ()
    {
        if (IsFirst () && GlDeb.step)
            Debug.Log ("Stop");
    }
    
    private void next ()
    {
        NextStep ();
    }


    /// <summary>
    /// Plays the intro narration and starts a single NextStepOnEndAudio coroutine, both guarded by
    /// IsFirst.
    /// </summary>
    private void step01a ()
    {
        if (IsFirst ()) {
            if (GlDeb.step)
                Debug.Log ("Play SEQUENCE: step01a"); 
            textManager.playVoice ("experiment-23_step-01");
            StartCoroutine (NextStepOnEndAudio ());
        }
    }
    
    /// <summary>
    /// Only the animation state is set under IsFirst; the exit sequence and its coroutine are
    /// started outside that check.
    /// </summary>
    private void step01b ()
    {
        if (animatorProf && IsFirst ()) {
            animatorProf.SetInteger (customAnimation, 3);
        }
		if (GlDeb.step)
                Debug.Log ("Play SEQUENCE: step01b"); 
        
        sequenceExitProfesor.Play ();
        StartCoroutine (NextStepOnEndSequence (sequenceExitProfesor));
    }

	/// <summary>
	/// Does all its work in one call and calls NextStep directly with no wait, so all eight cards
	/// and their labels appear together.
	/// </summary>
	private void step01c()
	{
		if (IsFirst() && GlDeb.step)
            Debug.Log ("Play SEQUENCE: step01c");
		
		markerProfessor.hideObjects();
		
		bg.changeObjectOnMarker(markerProfessor, markerCylinder);	//	put cylinder on professor        
        
		markerProfessor.reset();
		
		//	Show markers with trackers
		//  Cylinder
		markerCylinder.showObjects();
        markerCylinder.showTracker ("markerCylinder");
        
		//  Bottle
		markerBottle.showObjects ();
        markerBottle.showTracker ("markerBottle");
		
		//	Dumpster
		markerDumpster.showObjects ();
        markerDumpster.showTracker ("markerDumpster");
        
		//	Magnesium
		markerMagnesium.showObjects ();
        markerMagnesium.showTracker ("markerMagnesium");
        
		//  Spiral
		markerSpiral.showObjects ();
        markerSpiral.showTracker ("markerSpiral");
        
		//	Spoon
		markerSpoon.showObjects ();
        markerSpoon.showTracker ("markerSpoon");
        
		//  Sulphur
		markerSulphur.showObjects ();
        markerSulphur.showTracker ("markerSulphur");
        
		//  Phosphorus
		markerPhosphorus.showObjects ();
        markerPhosphorus.showTracker ("markerPhosphorus");
		
		NextStep();
	}
	
	
    /// <summary>
    /// First filling of the cylinder from the bottle. The sequence is rewound to time 0 before Play
    /// because the same sequence is replayed by every step14 entry.
    /// </summary>
    private void step13 ()
    {
            if (IsFirst ()) {
                if (GlDeb.step)
                    Debug.Log ("Play SEQUENCE: step13");
                textManager.playVoice ("experiment-23_step-13");
            }
            if (isConnected (markerBottle, markerCylinder))
                {
					sequence0CylinderBottle.SetPlaybackTime(0);
					sequence0CylinderBottle.Play ();
                    StartCoroutine (NextStepOnEndSequence (sequence0CylinderBottle));
                }
    }
 
    /// <summary>
    /// Loads magnesium on the spoon. Like the other spoon-loading sequences, this one is played
    /// without a rewind.
    /// </summary>
    private void step02 ()
    {
        if (IsFirst ())
            {
                if (GlDeb.step)
                    Debug.Log ("Play SEQUENCE: step02");
                textManager.playVoice ("experiment-23_step-02");
            }
        if (isConnected (markerMagnesium, markerSpoon))
            {
                sequence1MagnesiumSpoon.Play ();
                StartCoroutine (NextStepOnEndSequence (sequence1MagnesiumSpoon));
            }
    }
    
    private void step15Magnesium ()
    {
        if (IsFirst ())
            {
                if (GlDeb.step)
                    Debug.Log ("Play SEQUENCE: step15Magnesium");
                textManager.playVoice ("experiment-23_step-15");
            }
        if (isConnected (markerSpoon, markerCylinder))
            {
				sequence2CylinderSpoonMagnesium.SetPlaybackTime(0);
                sequence2CylinderSpoonMagnesium.Play ();
                StartCoroutine (NextStepOnEndSequence (sequence2CylinderSpoonMagnesium));    
            }
    }

    /// <summary>
    /// Narration only, with no marker check; advancing goes through NextStepOnEndAudio, started
    /// outside the IsFirst check.
    /// </summary>
    private void step03 ()
    {
        if (IsFirst ())
        {
			if (GlDeb.step)
				{
					Debug.Log ("Play SEQUENCE: step03"); 
				}
			textManager.playVoice ("experiment-23_step-03");
		}
        StartCoroutine (NextStepOnEndAudio ());
    }
    
    /// <summary>
    /// Empties the spoon: the check pairs the dumpster with the cylinder card, not with the spoon
    /// card.
    /// </summary>
    private void step16Magnesium ()
    {
        if (IsFirst ())
            {
                if (GlDeb.step)
                    Debug.Log ("Play SEQUENCE: step16Magnesium");
                textManager.playVoice ("experiment-23_step-16");
            }   
        if (isConnected (markerDumpster, markerCylinder))
            {
					sequence3SpoonMagnesiumDumpster.SetPlaybackTime(0);
                sequence3SpoonMagnesiumDumpster.Play ();
                StartCoroutine (NextStepOnEndSequence (sequence3SpoonMagnesiumDumpster));
            }
    }
    
    /// <summary>
    /// Refill between rounds, replaying sequence0CylinderBottle from time 0; all three queued
    /// entries run this same body.
    /// </summary>
    private void step14 ()
    {
        if (IsFirst ())
        {
            if (GlDeb.step)
                Debug.Log ("Play SEQUENCE: step14");
            textManager.playVoice ("experiment-23_step-14");
        }
        if (isConnected (markerBottle, markerCylinder))
            {
				sequence0CylinderBottle.SetPlaybackTime(0);
				sequence0CylinderBottle.Play ();
				StartCoroutine (NextStepOnEndSequence (sequence0CylinderBottle));
            }
    }
    
    /// <summary>
    /// Sulphur round starts by joining the sulphur and spoon cards.
    /// </summary>
    private void step04 ()
    {
        if (IsFirst ())
        {
            if (GlDeb.step)
                Debug.Log ("Play SEQUENCE: step04"); 
            textManager.playVoice ("experiment-23_step-04");
        }
        if (isConnected (markerSulphur, markerSpoon))
            {
                sequence4SulphurSpoon.Play ();
                StartCoroutine (NextStepOnEndSequence (sequence4SulphurSpoon));
            }
    }
    
    /// <summary>
    /// Same shape as step15Magnesium, using the sulphur sequence.
    /// </summary>
    private void step15Sulphur ()
    {
        if (IsFirst ())
            {
                if (GlDeb.step)
                    Debug.Log ("Play SEQUENCE: step15Sulphur");
                textManager.playVoice ("experiment-23_step-15");
            }
        if (isConnected (markerSpoon, markerCylinder))
            {
				sequence5CylinderSpoonSulphur.SetPlaybackTime(0);
                sequence5CylinderSpoonSulphur.Play ();
                StartCoroutine (NextStepOnEndSequence (sequence5CylinderSpoonSulphur));    
            }
    }

    /// <summary>
    /// Sulphur narration; advances through NextStepOnEndAudio.
    /// </summary>
    private void step05 ()
    {
        if (IsFirst ())
        {
            if (GlDeb.step)
                Debug.Log ("Play SEQUENCE: step05"); 
            textManager.playVoice ("experiment-23_step-05");
        }
        StartCoroutine (NextStepOnEndAudio ());
    }
    
    /// <summary>
    /// Dumps the sulphur spoon when the dumpster and cylinder are joined.
    /// </summary>
    private void step16Sulphur ()
    {
        if (IsFirst ())
            {
                if (GlDeb.step)
                    Debug.Log ("Play SEQUENCE: step16Sulphur");
                textManager.playVoice ("experiment-23_step-16");
            }
        if (isConnected (markerDumpster, markerCylinder))
            {
				sequence6SpoonSulphurDumpster.SetPlaybackTime(0);
                sequence6SpoonSulphurDumpster.Play ();
                StartCoroutine (NextStepOnEndSequence (sequence6SpoonSulphurDumpster));
            }
    }
    
  
    /// <summary>
    /// Spiral round starts by joining the spiral and spoon cards.
    /// </summary>
    private void step08 ()
    {
        if (IsFirst ())
        {
            if (GlDeb.step)
                Debug.Log ("Play SEQUENCE: step08");
            textManager.playVoice ("experiment-23_step-08");
        }
        if (isConnected (markerSpiral, markerSpoon))
            {
                sequence7SpiralSpoon.Play ();
                StartCoroutine (NextStepOnEndSequence (sequence7SpiralSpoon));
            }
    }
    
    /// <summary>
    /// Same shape as the other step15 methods, with the spiral sequence.
    /// </summary>
    private void step15Spiral ()
    {
        if (IsFirst ())
            {
                if (GlDeb.step)
                    Debug.Log ("Play SEQUENCE: step15Spiral");
                textManager.playVoice ("experiment-23_step-15");
            }
         if (isConnected (markerSpoon, markerCylinder))
            {
                sequence8CylinderSpoonSpiral.SetPlaybackTime(0);
                sequence8CylinderSpoonSpiral.Play ();
                StartCoroutine (NextStepOnEndSequence (sequence8CylinderSpoonSpiral));    
            }
    }

    /// <summary>
    /// Spiral narration; advances through NextStepOnEndAudio.
    /// </summary>
    private void step09 ()
    {
        if (IsFirst ())
        {
            if (GlDeb.step)
                Debug.Log ("Play SEQUENCE: step09"); 
            textManager.playVoice ("experiment-23_step-09");
        }
        StartCoroutine (NextStepOnEndAudio ());
    }
    
    /// <summary>
    /// Dumps the spiral spoon when the dumpster and cylinder are joined.
    /// </summary>
    private void step16Spiral ()
    {
        if (IsFirst ())
            {
                if (GlDeb.step)
                    Debug.Log ("Play SEQUENCE: step16Spiral");
                textManager.playVoice ("experiment-23_step-16");
            }
        if (isConnected (markerDumpster, markerCylinder))
            {
                sequence9SpoonSpiralDumpster.SetPlaybackTime(0);
                sequence9SpoonSpiralDumpster.Play ();
                StartCoroutine (NextStepOnEndSequence (sequence9SpoonSpiralDumpster));
            }   

    }
    
    /// <summary>
    /// Phosphorus round; here isConnected gets the spoon first and the substance second.
    /// </summary>
    private void step10 ()
    {
        if (IsFirst ())
        {
            if (GlDeb.step)
                Debug.Log ("Play SEQUENCE: step10");
            textManager.playVoice ("experiment-23_step-10");   
        }
        if (isConnected (markerSpoon, markerPhosphorus))
            {
                sequence10PhosphorusSpoon.Play ();
                StartCoroutine (NextStepOnEndSequence (sequence10PhosphorusSpoon));
            }
    }
    
    /// <summary>
    /// Spoon into the cylinder for the phosphorus round.
    /// </summary>
    private void step15Phosphorus ()
    {
        if (IsFirst ())
            {
                if (GlDeb.step)
                    Debug.Log ("Play SEQUENCE: step15Phosphorus");
                textManager.playVoice ("experiment-23_step-15");
            }
        if (isConnected (markerSpoon, markerCylinder))
            {
                sequence11CylinderSpoonPhosphorus.SetPlaybackTime(0);
                sequence11CylinderSpoonPhosphorus.Play ();
                StartCoroutine (NextStepOnEndSequence (sequence11CylinderSpoonPhosphorus));    
            }
    }

    /// <summary>
    /// Phosphorus narration; advances through NextStepOnEndAudio.
    /// </summary>
    private void step11 ()
    {
        if (IsFirst ())
        {
            if (GlDeb.step)
                Debug.Log ("Play SEQUENCE: step11");
            textManager.playVoice ("experiment-23_step-11");
        }
        StartCoroutine (NextStepOnEndAudio ());
    }
    
    /// <summary>
    /// Last dumpster step; no step14 refill follows it.
    /// </summary>
    private void step16Phosphorus ()
    {
        if (IsFirst ())
            {
                if (GlDeb.step)
                    Debug.Log ("Play SEQUENCE: step16Phosphorus");
                textManager.playVoice ("experiment-23_step-16");
            }
        if (isConnected (markerDumpster, markerCylinder))
            {
                sequence12SpoonPhosphorusDumpster.SetPlaybackTime(0);
                sequence12SpoonPhosphorusDumpster.Play ();
                StartCoroutine (NextStepOnEndSequence (sequence12SpoonPhosphorusDumpster));    
            }
    }
    
    /// <summary>
    /// Closing narration after the last round.
    /// </summary>
    private void step12 ()
    {
        if (IsFirst ())
        {
            if (GlDeb.step)
                Debug.Log ("Play SEQUENCE: step12");
            textManager.playVoice ("experiment-23_step-12");
        }
        
        StartCoroutine (NextStepOnEndAudio ());    
    }


    /// <summary>
    /// On the first call, sets FlaskAir, plays the marker sound and fills slot 0 of tracker_v1 from
    /// the trackerFlaskAir text; later calls pass the FlaskAir check and change nothing.
    /// </summary>
    private void trackerFlaskAir ()
    {
        if (GlDeb.step && IsFirst ())
            {
            Debug.Log ("Play: trackerFlaskAir");
            }
        if (!FlaskAir) {
            FlaskAir = true;
            textManager.playSfx (SFXType.Marker2D);
            tracker_v1.showTracker (0, textManager.texts ["trackerFlaskAir"].text);
        }
    }
}
