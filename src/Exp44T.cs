/*
 * Runs a marker-card lesson in which each of four metal cards is taken with the pliers card and
 * then put into the water card, followed by a step where two of the metals are shown to the
 * professor. initialization registers the step methods in order. Each step keeps its one-off work
 * (voice lines, logging, building connection lists) inside an IsFirst() check and re-tests its
 * remaining conditions on later calls. A step moves on with NextStep or one of the NextStep
 * coroutines. The metal flags, their "2" counterparts, stopSeq and the inherited blockConnection
 * array carry state from one call of step02_7 to the next, and blockConnection is rebuilt for
 * step02_13.
 */
using UnityEngine;
using System.Collections.Generic;


public class Exp44T : Experiment {

    /// <summary>
    /// Sequences 1 to 4 play when a metal meets the pliers, and 5 to 8 when the pliers holding that
    /// metal meet the water. SequenceYeahh is replayed for each professor match in step02_13.
    /// </summary>
    public USSequencer Sequence1PliersSodium;
    public USSequencer Sequence2PliersPotassium;
    public USSequencer Sequence3PliersCopper;
    public USSequencer Sequence4PliersSilver;
    public USSequencer Sequence5WaterSodium;
    public USSequencer Sequence6WaterPotassium;
    public USSequencer Sequence7WaterCopper;
    public USSequencer Sequence8WaterSilver;
    public USSequencer SequenceYeahh;

    public Marker markerSodium;
    public Marker markerPotassium;
    public Marker markerCopper;
    public Marker markerSilver;
    public Marker markerWater;
    public Marker markerPliers;

    private bool connected = false;
    /// <summary>
    /// Set when that metal is picked up with the pliers and never reset, so it also marks the metal
    /// as used; CheckBlocker leaves the pickup pair of a used metal blocked.
    /// </summary>
    private bool sodium = false;
    private bool potassium = false;
    private bool copper = false;
    private bool silver = false;
    /// <summary>
    /// Set once that metal's water sequence has been started; when all four are true, step02_7 can
    /// advance.
    /// </summary>
    private bool sodium2 = false;
    private bool potassium2 = false;
    private bool copper2 = false;
    private bool silver2 = false;
    private bool OnPliers = false;
    /// <summary>
    /// Pauses the connection checks in step02_7 and step02_13 while a reaction plays. It is set in
    /// every match branch and cleared only in stopSeqFalse.
    /// </summary>
    private bool stopSeq = false;
    /// <summary>
    /// Animator integer parameter that step01 sets to 2.
    /// </summary>
    private string customAnimation = "CustomAnimation";
    private List<Marker[]> matchConnections = new List<Marker[]>();
    /// <summary>
    /// Selects which voice line playAudioSteps plays. It runs from 1 to 4 and stops increasing at
    /// 4.
    /// </summary>
    private int audioNum = 1;
    /// <summary>
    /// Set when sodium or potassium, respectively, has been connected to the professor in
    /// step02_13; both must be true to end that step.
    /// </summary>
    bool sod = false;
    bool potas = false;
    /// <summary>
    /// Pairs for step02_13, kept apart from matchConnections so that indices 0 and 1 mean
    /// sodium-professor and potassium-professor.
    /// </summary>
    List<Marker[]> matchConnections2 = new List<Marker[]>();

    override protected void initialization()
    {
        base.initialization();
        markerProfessor.disableGlow();

        // Order of the lesson: card check, professor intro, a hold at stop, voice lines, one card
        // revealed per step, then the pliers-and-water puzzle and the professor puzzle.
        addStep(waitForMarkers);
        addStep(step01);
        addStep(stop);
        addStep(step01a);
        addStep(step02);
        addStep(step02_0);
        addStep(step02_1);
        addStep(step02_2);
        addStep(step02_4);
        addStep(step02_5);
        addStep(step02_6);
        addStep(step02_61);
        addStep(step02_7);
        addStep(step02_13);

      
        block = false;
    }

    void waitForMarkers()
    {
        if (this.IsFirst())
        {
            textManager.setWhiteMessageOnTag("showCards");
            textManager.setTitleMessage();
            textManager.showSymbol(SymbolType.SymbolIntro);
        }

        // Returns without advancing until the number of markers in view reaches the card count
        // reported by textManager.
        if (bg.getMarkerNumberInView() >= textManager.howMuchCards())
        {
            
            // All seven markers, the professor included, are hidden and registered at the same
            // time; the later steps reveal them one at a time.
            textManager.hideSymbol(SymbolType.SymbolIntro);
            markerProfessor.hideObjects();
            bg.registerMarkerOnFreeId(markerProfessor);

            markerSodium.hideObjects();
            bg.registerMarkerOnFreeId(markerSodium);

            markerPotassium.hideObjects();
            bg.registerMarkerOnFreeId(markerPotassium);

            markerCopper.hideObjects();
            bg.registerMarkerOnFreeId(markerCopper);

            markerSilver.hideObjects();
            bg.registerMarkerOnFreeId(markerSilver);

            markerWater.hideObjects();
            bg.registerMarkerOnFreeId(markerWater);

            markerPliers.hideObjects();
            bg.registerMarkerOnFreeId(markerPliers);

            

            this.NextStep();
        }
    }

    void next_step()
    {
        this.NextStep();
    }

    void step01()
    {
        // Runs on every call. If animatorProf is null, NextStep is never reached and the lesson
        // stays on step01.
        this.markerProfessor.showObjects();

        if ((animatorProf != null) && (this.IsFirst()))
        {
            if (GlDeb.step) { Debug.Log("Play SEQUENCE: step01"); }

            this.animatorProf.SetInteger(this.customAnimation, 2);
            this.NextStep();
        }
    }

    /// <summary>
    /// Only logs. Because it never calls NextStep, the lesson stays here until NextStep is called
    /// from outside this step; next and next_step are the members here that call it without any
    /// condition.
    /// </summary>
    void stop()
    {
        if (this.IsFirst() && GlDeb.step)
        { Debug.Log("Stop"); }
    }

    void next()
    {
        this.NextStep();
    }

    void step01a()
    {
        if (IsFirst())
        {
            if (GlDeb.step) { Debug.Log("Play SEQUENCE: step01a"); }

            this.textManager.playVoice("experiment-44T_step-01");
            StartCoroutine(NextStepOnEndAudio());

        }
    }

    void step02()
    {
        if (IsFirst())
        {
            if (GlDeb.step) { Debug.Log("Play SEQUENCE: step02"); }

            this.textManager.playVoice("experiment-44T_step-02");

        }

        StartCoroutine(NextStepOnCheckPoint());
    }

    void step02_0()
    {
        if (this.IsFirst() && GlDeb.step)
        { Debug.Log("Play SEQUENCE: step02_0"); }

        // Shows the sodium card with its tracker label; the steps from step02_1 to step02_6 do the
        // same for each of the other cards, one card per step.
        markerSodium.showObjects();
		markerSodium.showTracker("markerSodium");

        StartCoroutine(NextStepOnCheckPoint());
    }

    void step02_1()
    {
        if (this.IsFirst() && GlDeb.step)
        { Debug.Log("Play SEQUENCE: step02_1"); }

		markerPotassium.showObjects();
		markerPotassium.showTracker("markerPotassium");


        StartCoroutine(NextStepOnCheckPoint());
    }

    void step02_2()
    {
        if (this.IsFirst() && GlDeb.step)
        { Debug.Log("Play SEQUENCE: step02_2"); }

		markerCopper.showObjects();
		markerCopper.showTracker("markerCopper");

        StartCoroutine(NextStepOnCheckPoint());
    }

    void step02_4()
    {
        if (this.IsFirst() && GlDeb.step)
        { Debug.Log("Play SEQUENCE: step02_4"); }

		markerSilver.showObjects();
		markerSilver.showTracker("markerSilver");

        StartCoroutine(NextStepOnCheckPoint());
    }

    void step02_5()
    {
        if (this.IsFirst() && GlDeb.step)
        { Debug.Log("Play SEQUENCE: step02_5"); }

		markerWater.showObjects();
		markerWater.showTracker("markerWater");

        StartCoroutine(NextStepOnCheckPoint());
    }

    void step02_6()
    {
        if (this.IsFirst() && GlDeb.step)
        { Debug.Log("Play SEQUENCE: step02_6"); }

		markerPliers.showObjects();
		markerPliers.showTracker("markerPliers");

        // After revealing the pliers, this step waits for the end of the audio rather than a
        // checkpoint, so that the step-03 voice follows.
        StartCoroutine(NextStepOnEndAudio());
    }

    void step02_61()
    {
        if (this.IsFirst())
        {
            if (GlDeb.step)
            { Debug.Log("Play SEQUENCE: step2_61"); }

            this.textManager.playVoice("experiment-44T_step-03");

        }

        StartCoroutine(NextStepOnEndAudio());
    }


    /// <summary>
    /// Lets the learner pick up one metal at a time with the pliers and put it in water until all
    /// four have been used. A metal-pliers match opens the pliers-water pair and blocks every metal
    /// pair. The water match closes that pair again, and CheckBlocker reopens only the metals not
    /// yet used. Example: picking sodium first sets sodium and blocks indices 0 to 3; putting it in
    /// water sets sodium2, and CheckBlocker then reopens indices 1 to 3 while index 0 stays
    /// blocked.
    /// </summary>
    void step02_7()
    {
        if (this.IsFirst())
        {

            matchConnections.Add(new Marker[] { this.markerSodium, this.markerPliers });
            matchConnections.Add(new Marker[] { this.markerPotassium, this.markerPliers });
            matchConnections.Add(new Marker[] { this.markerCopper, this.markerPliers });
            matchConnections.Add(new Marker[] { this.markerSilver, this.markerPliers });
            matchConnections.Add(new Marker[] { this.markerPliers, this.markerWater });

            // Index 4 (pliers-water) starts blocked, so putting the pliers in water cannot count
            // before a metal is held.
            this.blockConnection = new bool[this.matchConnections.Count];
            this.blockConnection[4] = true;

            if (GlDeb.step)
            { Debug.Log("Play SEQUENCE: step02_7"); }
        }

        // Checks run only while no voice line is playing and stopSeq shows no pending reaction.
        if (this.textManager.voiceAudioSource.isPlaying == false && !stopSeq)
        {
            bool[] matches = areConnected(this.matchConnections, true, this.blockConnection);
            if (matches[0])
            {
                blockConnection[4] = false;
                stopSeq = true;
                this.Sequence1PliersSodium.Play();
                sodium = true;
                OnPliers = true;
                StartCoroutine(this.waitForEndSequenceAndAudio(Sequence1PliersSodium));

                // Blocking all four metal pairs stops a second metal from being picked while one
                // is held. Because of the else-if chain, only the first true match in index order
                // is handled on any one call.
                blockConnection[0] = true;
                blockConnection[1] = true;
                blockConnection[2] = true;
                blockConnection[3] = true;



            }
            else if (matches[1])
            {
                blockConnection[4] = false;
                stopSeq = true;
                this.Sequence2PliersPotassium.Play();
                potassium = true;
                OnPliers = true;
                StartCoroutine(this.waitForEndSequenceAndAudio(Sequence2PliersPotassium));

                blockConnection[0] = true;
                blockConnection[1] = true;
                blockConnection[2] = true;
                blockConnection[3] = true;

            }
            else if (matches[2])
            {
                blockConnection[4] = false;
                stopSeq = true;
                this.Sequence3PliersCopper.Play();
                copper = true;
                OnPliers = true;
                StartCoroutine(this.waitForEndSequenceAndAudio(Sequence3PliersCopper));

                blockConnection[0] = true;
                blockConnection[1] = true;
                blockConnection[2] = true;
                blockConnection[3] = true;

            }
            else if (matches[3])
            {
                blockConnection[4] = false;
                stopSeq = true;
                this.Sequence4PliersSilver.Play();
                silver = true;
                OnPliers = true;
                StartCoroutine(this.waitForEndSequenceAndAudio(Sequence4PliersSilver));

                blockConnection[0] = true;
                blockConnection[1] = true;
                blockConnection[2] = true;
                blockConnection[3] = true;

            }
            else if (matches[4] && sodium2 == false && sodium == true && this.textManager.voiceAudioSource.isPlaying == false)
            {

                Sequence5WaterSodium.Play();
                blockConnection[4] = true;
                stopSeq = true;
                // Reopens the pickup pairs of metals whose flags are still false. The metal just
                // put in water stays blocked because its flag remains true.
                CheckBlocker();
                sodium = true;
                OnPliers = false;
                sodium2 = true;
                

            }
            else if (matches[4] && potassium2 == false && potassium == true && this.textManager.voiceAudioSource.isPlaying == false)
            {
                Sequence6WaterPotassium.Play();
                blockConnection[4] = true;
                stopSeq = true;
                CheckBlocker();
                potassium = true;
                OnPliers = false;
                potassium2 = true;
               

            }
            else if (matches[4] && copper2 == false && copper == true && this.textManager.voiceAudioSource.isPlaying == false)
            {
                Sequence7WaterCopper.Play();
                blockConnection[4] = true;
                stopSeq = true;
                CheckBlocker();
                copper = true;
                OnPliers = false;
                copper2 = true;
               

            }

            else if (matches[4] && silver2 == false && silver == true && this.textManager.voiceAudioSource.isPlaying == false)
            {
                Sequence8WaterSilver.Play();
                blockConnection[4] = true;
                stopSeq = true;
                CheckBlocker();
                silver = true;
                OnPliers = false;
                silver2 = true;

            }
            else if (sodium2 == true && potassium2 == true & copper2 == true && silver2 == true && this.textManager.voiceAudioSource.isPlaying == false)
            {
                StartCoroutine(NextStepSec(3f));
            }


        }
    }


    /// <summary>
    /// Clearing stopSeq lets the next call of the current connection step evaluate connections
    /// again.
    /// </summary>
    public void stopSeqFalse()
    {
        this.stopSeq = false;
    }

    /// <summary>
    /// Only unblocks, never blocks. A metal already used stays blocked because the pickup branch in
    /// step02_7 blocked it and its flag is true.
    /// </summary>
    void CheckBlocker()
    {
        if (sodium == false)
        { blockConnection[0] = false; }

        if (potassium == false)
        { blockConnection[1] = false; }

        if (copper == false)
        { blockConnection[2] = false; }

        if (silver == false)
        { blockConnection[3] = false; }
    }


    /// <summary>
    /// Asks for sodium and potassium to be shown to the professor, once each, in either order. A
    /// match blocks its own pair so it cannot fire again, and it rewinds SequenceYeahh to time zero
    /// so the second match restarts the animation. When both flags are set, the step-08 voice plays
    /// and the step ends when that audio ends.
    /// </summary>
    void step02_13()
    {
        if (this.IsFirst())
        {
            matchConnections2.Add(new Marker[] { this.markerSodium, this.markerProfessor });
            matchConnections2.Add(new Marker[] { this.markerPotassium, this.markerProfessor });




            if (GlDeb.step)
            { Debug.Log("Play SEQUENCE: step2_13"); }

            // Replaces the five-entry array from step02_7 with a new two-entry array, all false,
            // so both professor pairs start open.
            this.blockConnection = new bool[this.matchConnections2.Count];

        }

        if (this.textManager.voiceAudioSource.isPlaying == false && !stopSeq)
        {
            
            bool[] matches = areConnected(this.matchConnections2, true, this.blockConnection);
            if (matches[0])
            {
                blockConnection[0] = true;
                stopSeq = true;
                this.SequenceYeahh.SetPlaybackTime(0f);
                this.SequenceYeahh.Play();

                sod = true;


            }
            else if (matches[1])
            {
                blockConnection[1] = true;
                stopSeq = true;
                this.SequenceYeahh.SetPlaybackTime(0f);
                this.SequenceYeahh.Play();

                potas = true;
                

            }
            else if (sod == true && potas == true)
            {
                this.textManager.playVoice("experiment-44T_step-08");
                StartCoroutine(NextStepOnEndAudio());



            }

        
        }
    }


    void playAudioSteps()
    {
        switch (this.audioNum)
        {
            case 1:
                
                this.textManager.playVoice("experiment-44T_step-04");
                this.audioNum++;
                break;
            case 2:

                this.textManager.playVoice("experiment-44T_step-05");
                this.audioNum++;
                break;
            case 3:
                

                this.textManager.playVoice("experiment-44T_step-06");
                this.audioNum++;
                break;
            case 4:
                

                this.textManager.playVoice("experiment-44T_step-07");
               
                break;
            default:
                
                break;
            

        }

    }

}
