/*
 * Runs a card-based experiment as a fixed list of step methods, queued with addStep and moved
 * along by NextStep. It waits until enough cards are in view, then registers the equipment markers
 * and can play a presenter intro. It then reveals each piece of equipment with a label and asks
 * the user to bring each piece to the stand, playing the matching USSequencer once the two cards
 * are connected. Each step does its one-time work under IsFirst and leaves advancing to coroutines
 * that wait on audio, a sequence or a checkpoint. Cards the story has used up are hidden,
 * unregistered and reset as later steps begin.
 */
using UnityEngine;

public class Exp22 : Experiment 
{
    /// <summary>
    /// Animations played when the stand is joined to the named item; each is started by the step
    /// that checks that pair with isConnected.
    /// </summary>
    public USSequencer sequence1StandManganate;
    public USSequencer sequence2StandAquarium;
    public USSequencer sequence3StandTubes;
    public USSequencer sequence4StandBurner;
    public USSequencer sequence5StandTorch;

    /// <summary>
    /// Equipment cards; all but markerStand get a free id in waitForMarkers, and markerStand takes
    /// over the professor card in step02a.
    /// </summary>
    public Marker markerAquarium;
    public Marker markerBurner;
    public Marker markerManganate;
    public Marker markerStand;
    public Marker markerTorch;
    public Marker markerTubes;

    /// <summary>
    /// Label trackers whose slot 0 is filled from textManager.texts: trackerKMnO4 in step04 and
    /// trackerBabel in showtracker.
    /// </summary>
    public TrackerVert trackerBabel;
    public TrackerVert trackerKMnO4;

    /// <summary>
    /// Animator integer parameter name; step01 sets it to 2 and step01b sets it to 3.
    /// </summary>
    private string customAnimation = "CustomAnimation";

    /// <summary>
    /// The order of the addStep calls below is the order the experiment plays in, so inserting or
    /// moving a step changes what each later step can assume is on screen.
    /// </summary>
    protected override void initialization ()
    {
        base.initialization ();

        addStep (waitForMarkers);
        // The presenter intro steps are added only when GameStatic.playIntroProfessor is true.
        // Without them the run goes straight from waitForMarkers to step02.
        if (GameStatic.playIntroProfessor)
        {
            addStep (step01);
            addStep (stop);
            addStep (step01a);
            
            addStep (step01b);
        }
        addStep (step02);
        addStep (step02a);
        addStep (step02b);
        addStep (step02c);
        addStep (step02d);
        addStep (step02e);
        addStep (step02f);
        addStep (step03);
        addStep (step04);
        addStep (step05);
        addStep (step06);
        addStep (step07);
        addStep (step08);
		addStep (step09);

        // Cleared only once the whole step list has been queued.
        block = false;
    }

    /// <summary>
    /// Shows the card prompt once, then compares the markers in view with howMuchCards; for
    /// example, with 3 cards required and 2 in view nothing happens, and at 3 the cards are hidden
    /// and registered and the run moves on.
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
            markerProfessor.hideObjects();
            bg.registerMarkerOnFreeId(markerProfessor);

            // markerStand is hidden but gets no id here; it gets its object later, in step02a,
            // through changeObjectOnMarker with the professor card.
            markerStand.hideObjects();

            markerAquarium.hideObjects();
            bg.registerMarkerOnFreeId(markerAquarium);
            markerBurner.hideObjects();
            bg.registerMarkerOnFreeId(markerBurner);
            markerManganate.hideObjects();
            bg.registerMarkerOnFreeId(markerManganate);
            markerTorch.hideObjects();
            bg.registerMarkerOnFreeId(markerTorch);
            markerTubes.hideObjects();
            bg.registerMarkerOnFreeId(markerTubes);


            NextStep ();
        }

    }

    /// <summary>
    /// Shows the presenter and starts animation state 2; the NextStep call sits inside the
    /// animatorProf check, so advancing from here needs an animator to be set.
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
    /// Only logs, and only on its first call with GlDeb.step set; it makes no NextStep call of its
    /// own.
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
    /// Plays the first narration line and starts a single NextStepOnEndAudio coroutine, both inside
    /// the IsFirst check.
    /// </summary>
    private void step01a ()
    {
        if (IsFirst ()) {
            if (GlDeb.step)
                Debug.Log ("Play SEQUENCE: step01a"); 
            textManager.playVoice ("experiment-22_step-01");
            StartCoroutine (NextStepOnEndAudio ());
        }
    }
    
    /// <summary>
    /// Only the animation state is guarded by IsFirst; the exit sequence Play and its coroutine sit
    /// outside that check.
    /// </summary>
    private void step01b ()
    {
        if (animatorProf && IsFirst ()) {
            animatorProf.SetInteger (customAnimation, 3);
        }
        
        sequenceExitProfesor.Play ();
        StartCoroutine (NextStepOnEndSequence (sequenceExitProfesor));
    }

    private void step02 ()
    {
        if (IsFirst ()) {
            if (GlDeb.step)
                Debug.Log ("Play SEQUENCE: step02");
           textManager.playVoice ("experiment-22_step-08");
        }
        markerProfessor.hideObjects();
        StartCoroutine (NextStepOnCheckPoint ());
    }

    /// <summary>
    /// First of six reveal steps, each showing one card with its label. The stand comes first
    /// because every later connection check pairs with it.
    /// </summary>
    private void step02a ()
    {
        if (GlDeb.step)
            Debug.Log ("Play SEQUENCE: step02a"); 
        bg.changeObjectOnMarker(markerProfessor, markerStand);
        markerProfessor.reset();
        markerStand.showObjects ();
        markerStand.showTracker ("markerStand");

        StartCoroutine (NextStepOnCheckPoint ());
    }

    private void step02b ()
    {
        if (GlDeb.step)
            Debug.Log ("Play SEQUENCE: step02b"); 
        markerManganate.showObjects ();
        
        markerManganate.showTracker ("markerManganate");
        StartCoroutine (NextStepOnCheckPoint ());
    }

    private void step02c ()
    {
        if (GlDeb.step)
            Debug.Log ("Play SEQUENCE: step02c"); 
        markerBurner.showObjects ();
        markerBurner.showTracker ("markerBurner");
        StartCoroutine (NextStepOnCheckPoint ());
    }

    private void step02d ()
    {
        if (GlDeb.step)
            Debug.Log ("Play SEQUENCE: step02d"); 
        markerAquarium.showObjects ();
        markerAquarium.showTracker ("markerAquarium");
        StartCoroutine (NextStepOnCheckPoint ());
    }

    private void step02e ()
    {
        if (GlDeb.step)
            Debug.Log ("Play SEQUENCE: step02e"); 
        
        markerTubes.showObjects ();
        markerTubes.showTracker ("markerTubes");
        StartCoroutine (NextStepOnCheckPoint ());
    }

    /// <summary>
    /// Ends the reveal chain with NextStepOnEndAudio rather than a checkpoint; the only voice line
    /// started since step02 is that step's narration.
    /// </summary>
    private void step02f ()
    {
        if (GlDeb.step)
            Debug.Log ("Play SEQUENCE: step02e"); 
        
        markerTorch.showObjects ();
        markerTorch.showTracker ("markerTorch");
        StartCoroutine (NextStepOnEndAudio ());

    }


    /// <summary>
    /// Narrates once, then checks the stand and manganate cards; only when they are connected does
    /// sequence1 play and its end advance the run.
    /// </summary>
    private void step03 ()
    {
        if (IsFirst ()) {
            if (GlDeb.step)
                Debug.Log ("Play SEQUENCE: step03"); 
            textManager.playVoice ("experiment-22_step-02");
        }
        if (isConnected (markerStand, markerManganate)) {
            sequence1StandManganate.Play ();
            StartCoroutine (NextStepOnEndSequence (sequence1StandManganate));
        }

    }

    /// <summary>
    /// Plays the marker sound and shows the KMnO4 label once, reading its text under the key
    /// trackerKMNo4, before waiting for the stand to meet the aquarium.
    /// </summary>
    private void step04 ()
    {
        if (IsFirst ()) {
            if (GlDeb.step)
                Debug.Log ("Play SEQUENCE: step04"); 
            textManager.playSfx (SFXType.Marker2D);
            trackerKMnO4.showTracker (0, textManager.texts ["trackerKMNo4"].text);
            textManager.playVoice ("experiment-22_step-03");
        }
        
        
        if (isConnected (markerStand, markerAquarium)) {
            sequence2StandAquarium.Play ();
            StartCoroutine (NextStepOnEndSequence (sequence2StandAquarium));
        }
    }


    /// <summary>
    /// Takes the aquarium out of play (hide, unregister, reset) and relabels the stand with
    /// markerKit before the tubes check.
    /// </summary>
    private void step05 ()
    {
        if (IsFirst ()) {
            if (GlDeb.step)
                Debug.Log ("Play SEQUENCE: step05"); 
           textManager.playVoice ("experiment-22_step-09");
            markerAquarium.hideObjects ();
			bg.unregisterMarker(markerAquarium);
			markerAquarium.reset();
            markerStand.showTracker ("markerKit");
        }
        if (isConnected (markerStand, markerTubes)) {
            sequence3StandTubes.Play ();
            StartCoroutine (NextStepOnEndSequence (sequence3StandTubes));
        }
    }

    /// <summary>
    /// After removing the tubes card, waits for the stand and burner; here the advance is tied to
    /// NextStepOnEndAudio and not to the end of sequence4StandBurner.
    /// </summary>
    private void step06 ()
    {
        if (IsFirst ()) {
            if (GlDeb.step)
                Debug.Log ("Play SEQUENCE: step06"); 
           textManager.playVoice ("experiment-22_step-04");

            markerTubes.hideObjects ();
			bg.unregisterMarker(markerTubes);
			markerTubes.reset();
        }

        if (isConnected (markerStand, markerBurner)) {
            sequence4StandBurner.Play ();
            StartCoroutine (NextStepOnEndAudio ());
        }
    }

    /// <summary>
    /// Plays the marker sound and fills slot 0 of trackerBabel from the trackerBabel text;
    /// hidetracker clears that same slot.
    /// </summary>
    private void showtracker ()
    {
        textManager.playSfx (SFXType.Marker2D);
        trackerBabel.showTracker (0, textManager.texts ["trackerBabel"].text);
    }

    private void hidetracker ()
    {
        trackerBabel.hideTracker (0);
    }

    /// <summary>
    /// Narration only, with no marker check; advancing goes through NextStepOnEndAudio.
    /// </summary>
    private void step07 ()
    {
        if (IsFirst ()) {
            if (GlDeb.step)
                Debug.Log ("Play SEQUENCE: step07"); 
            textManager.playVoice ("experiment-22_step-05");
        }
        StartCoroutine (NextStepOnEndAudio ());

    }

    /// <summary>
    /// Removes the burner card before waiting for the stand and torch, the last connection in the
    /// run.
    /// </summary>
    private void step08 ()
    {
        if (IsFirst ()) {
            if (GlDeb.step)
                Debug.Log ("Play SEQUENCE: step08"); 
            textManager.playVoice ("experiment-22_step-06");

            markerBurner.hideObjects ();
			bg.unregisterMarker(markerBurner);
			markerBurner.reset();
        }

        if (isConnected (markerStand, markerTorch)) {
            sequence5StandTorch.Play ();
            StartCoroutine (NextStepOnEndSequence (sequence5StandTorch));
        }
    }
	
	/// <summary>
	/// Final narration step, advanced through NextStepOnEndAudio.
	/// </summary>
	private void step09 ()
    {
        if (IsFirst ()) {
            if (GlDeb.step)
                Debug.Log ("Play SEQUENCE: step08"); 
            textManager.playVoice ("experiment-22_step-07");
        }
        StartCoroutine (NextStepOnEndAudio ());
    }
}
