/*
 * Runs a demo with eight cards. It waits until at least eight cards are in view, then hides each
 * marker and registers it on a free id. Next it reveals the markers one per step, in the order
 * ice, solution, rate, cylinder, pliers, balloon, candle, orange, each step advancing after half a
 * second. The other step methods in the class play a voice once and start a sequence when two
 * given cards meet, advancing when that sequence ends, or advance when narration ends.
 */
using UnityEngine;

// Demo
public class ExpDemo : Experiment {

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
	public Marker markerOranz;

    public TrackerVert tracker_v1;
    public TrackerVert tracker_v2;

	private string customAnimation = "CustomAnimation";
    /// <summary>
    /// waitForMarkers and step03 to step03h are registered, in this order, and block is cleared
    /// after them.
    /// </summary>
    protected override void initialization() {
        base.initialization();

        addStep(waitForMarkers); 

        addStep(step03); 
        addStep(step03a);
        addStep(step03b);
        addStep(step03c);
        addStep(step03d);
        addStep(step03e);
        addStep(step03f);
        addStep(step03g);
        addStep(step03h);

        block = false;
    }

    void waitForMarkers() {
        if (IsFirst()) {
            textManager.setWhiteMessageOnTag("showCards");
            textManager.setTitleMessage();
            textManager.showSymbol(SymbolType.SymbolIntro);
        }

        // Fixed threshold of eight cards, one per marker field, instead of a count from
        // textManager.
        if (bg.getMarkerNumberInView() >= 8) {
            textManager.hideSymbol(SymbolType.SymbolIntro);

            markerIce.hideObjects();
            bg.registerMarkerOnFreeId(markerIce);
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
            markerOranz.hideObjects();
            bg.registerMarkerOnFreeId(markerOranz);
            // Advances after a 0.5 s delay rather than at once.
            StartCoroutine(NextStepSec(0.5f));
        }
    }

    /// <summary>
    /// Shows the professor on every call; when an animator exists, the first call sets the
    /// animation value 2 and schedules the next step after 0.5 s.
    /// </summary>
    private void step01() {
        markerProfessor.showObjects();
        if (animatorProf && IsFirst()) {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step01");                         
            animatorProf.SetInteger(customAnimation, 2);
            StartCoroutine(NextStepSec(0.5f));
        }
    }

    private void stop() {
        if (IsFirst() && GlDeb.step) Debug.Log("Stop");
    }
    private void next() {
        StartCoroutine(NextStepSec(0.5f));
    }
    
    /// <summary>
    /// Narration step: the voice starts on the first call, and the step advances when the audio
    /// ends; step02, step07, step08 and step11 follow the same pattern.
    /// </summary>
    private void step01a() {
        if (IsFirst()) {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step01a");             
            textManager.playVoice("experiment-27_step-01");            
            StartCoroutine(NextStepOnEndAudio());
        }
    }

    private void step02() {
        if (IsFirst()) {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step02");            
            textManager.playVoice("experiment-27_step-02");            
            StartCoroutine(NextStepOnEndAudio());
        }
    }

    /// <summary>
    /// Sets the animation value 3 on the first call when an animator exists, then plays the
    /// inherited sequenceExitProfesor and advances once it finishes.
    /// </summary>
    private void step01b() {
        if (animatorProf && IsFirst()) {
            animatorProf.SetInteger(customAnimation, 3);
        }            
        sequenceExitProfesor.Play();
        StartCoroutine(NextStepOnEndSequence(sequenceExitProfesor));
    }

	/// <summary>
	/// Pause step that only schedules the next step after 0.5 s.
	/// </summary>
	private void step03() {
		StartCoroutine(NextStepSec(0.5f));
	}
	
	/// <summary>
	/// step03a to step03h each show one card's objects and its name label, then schedule the next
	/// step after 0.5 s; they have no IsFirst guard, so this runs on each call.
	/// </summary>
	private void step03a() {
		if (GlDeb.step) Debug.Log("Play SEQUENCE: step03a");
		markerIce.showObjects();
        markerIce.showTracker("markerIce");
		StartCoroutine(NextStepSec(0.5f));
	}

	private void step03b() {
		if (GlDeb.step) Debug.Log("Play SEQUENCE: step03b");
		markerSolution.showObjects();
        markerSolution.showTracker("markerSolution");
		StartCoroutine(NextStepSec(0.5f));
	}

	private void step03c() {
		if (GlDeb.step) Debug.Log("Play SEQUENCE: step03c");
		markerRate.showObjects();
        markerRate.showTracker("markerRate");
		StartCoroutine(NextStepSec(0.5f));
	}

	private void step03d() {
		if (GlDeb.step) Debug.Log("Play SEQUENCE: step03d");
		markerCylinder.showObjects();
        markerCylinder.showTracker("markerCylinder");
		StartCoroutine(NextStepSec(0.5f));
	}
	
	private void step03e() {
		if (GlDeb.step) Debug.Log("Play SEQUENCE: step03e");
		markerPliers.showObjects();
        markerPliers.showTracker("markerPliers");
		StartCoroutine(NextStepSec(0.5f));
	}
	
	private void step03f() {
		if (GlDeb.step) Debug.Log("Play SEQUENCE: step03f");
		markerBalloon.showObjects();
        markerBalloon.showTracker("markerBalloon");
		StartCoroutine(NextStepSec(0.5f));
	}
	
	private void step03g() {
		if (GlDeb.step) Debug.Log("Play SEQUENCE: step03g");
		markerCandle.showObjects();
        markerCandle.showTracker("markerCandle");
		StartCoroutine(NextStepSec(0.5f));
	}

    private void step03h()
    {
        if (GlDeb.step) Debug.Log("Play SEQUENCE: step03g");
        markerOranz.showObjects();
        markerOranz.showTracker("markerOranz");
        StartCoroutine(NextStepSec(0.5f));
    }

    /// <summary>
    /// The voice plays once; the connection test runs on every call, and joining the cylinder to
    /// the rate card plays sequence1CylinderRate and advances when it ends.
    /// </summary>
    private void step04() {
        if (IsFirst()) {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step04");                           
            textManager.playVoice("experiment-27_step-04");            
        }

		if (isConnected(markerCylinder, markerRate)) {
			sequence1CylinderRate.Play();
    		StartCoroutine(NextStepOnEndSequence(sequence1CylinderRate));
		}
    }
    
    private void step05() {
        if (IsFirst()) {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step05");                              
            textManager.playVoice("experiment-27_step-05");            
        }

		// Joining the cylinder to the solution card plays sequence2CylinderSolution.
		if (isConnected(markerCylinder, markerSolution)) {
			sequence2CylinderSolution.Play();
    		StartCoroutine(NextStepOnEndSequence(sequence2CylinderSolution));
		}
    }
    
    private void step12() {
        if (IsFirst()) {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step12");                              
            textManager.playVoice("experiment-27_step-12");            
        }

		// Pliers and ice start sequence3aCylinderIce; step06 then needs the cylinder and pliers
		// for sequence3bCylinderIce.
		if (isConnected(markerPliers, markerIce)) {
			sequence3aCylinderIce.Play();
    		StartCoroutine(NextStepOnEndSequence(sequence3aCylinderIce));
		}
    }

    private void step06() {
        if (IsFirst()) {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step06");                
            textManager.playVoice("experiment-27_step-06");            
        }

		if (isConnected(markerCylinder, markerPliers)) {
			sequence3bCylinderIce.Play();
    		StartCoroutine(NextStepOnEndSequence(sequence3bCylinderIce));
		}
    }
    
    private void step07() {
        if (IsFirst()) {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step07");                             
            textManager.playVoice("experiment-27_step-07");            
            StartCoroutine(NextStepOnEndAudio());
        }
    }
    
    private void step08() {
        if (IsFirst()) {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step08");            
            textManager.playVoice("experiment-27_step-08");            
            StartCoroutine(NextStepOnEndAudio());
        }
    }

    private void step09() {
        if (IsFirst()) {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step09");            
            textManager.playVoice("experiment-27_step-09");            
        }

		// Joining the cylinder to the balloon card plays sequence4CylinderBalloon.
		if (isConnected(markerCylinder, markerBalloon)) {
			sequence4CylinderBalloon.Play();
    		StartCoroutine(NextStepOnEndSequence(sequence4CylinderBalloon));
		}
    }
    
    private void step10() {
        if (IsFirst()) {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step10");                      
            textManager.playVoice("experiment-27_step-10");            
        }

		// The cylinder and candle cards start sequence5BalloonCandle.
		if (isConnected(markerCylinder, markerCandle)) {
			sequence5BalloonCandle.Play();
    		StartCoroutine(NextStepOnEndSequence(sequence5BalloonCandle));
		}
    }

    private void step11() {
        if (IsFirst()) {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step11");                              
            textManager.playVoice("experiment-27_step-11");
            StartCoroutine(NextStepOnEndAudio());
        }
    }
}
