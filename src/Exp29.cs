/*
 * Runs a card experiment in which a kit card is paired in turn with seven material cards. Each
 * pairing plays its own voice line and sequencer animation. initialization queues the steps in a
 * fixed order: wait for enough cards in view, an optional professor intro, then show the kit and
 * each material marker. Next comes a loop of step02_l, step02n and step02m that repeats until all
 * seven pairings are made, and then a closing voice in step16. The material flags, blockConnection
 * and the counter i are shared across that loop, so finished pairings stay blocked and the
 * follow-up voice matches how many pairs are done.
 */
using UnityEngine;
using System.Timers;
using System.Collections.Generic;

public class Exp29 : Experiment {

    /// <summary>
    /// Name of the integer animator parameter: step01 sets it to 2 for the professor's walk-in, and
    /// step01b sets it to 3 before the exit sequence.
    /// </summary>
    string customAnimation = "CustomAnimation";
    /// <summary>
    /// Each sequence is played when the kit is paired with the named material; the numbering
    /// follows the matchConnections order copper, zinc, aluminum, iron, wood, polymer, ceramics.
    /// </summary>
    public USSequencer sequence1KitCopper;
    public USSequencer sequence2KitZinc;
    public USSequencer sequence3KitAluminum;
    public USSequencer sequence4KitIron;
    public USSequencer sequence5KitWood;
    public USSequencer sequence6KitPolymer;
    public USSequencer sequence7KitCeramics;
    
    public Marker markerAluminum;
    public Marker markerCeramics;
    public Marker markerCopper;
    public Marker markerIron;
    public Marker markerKit;
    public Marker markerPolymer;
    public Marker markerWood;
    public Marker markerZinc;

    /// <summary>
    /// tracker_v1 to tracker_v7 follow the alphabetical material order aluminum, ceramics, copper,
    /// iron, polymer, wood, zinc, not the numbering of the sequence fields.
    /// </summary>
    public TrackerVert tracker_v1;
    public TrackerVert tracker_v2;
    public TrackerVert tracker_v3;
    public TrackerVert tracker_v4;
    public TrackerVert tracker_v5;
    public TrackerVert tracker_v6;
    public TrackerVert tracker_v7;

    /// <summary>
    /// Each flag is set once its material has been paired. The flags outlive each pass through
    /// step02_l, so rebuilding blockConnection keeps finished pairs blocked and the final checks
    /// can see all seven.
    /// </summary>
    private bool copper = false;
    private bool zinc = false;
    private bool aluminum = false;
    private bool iron = false;
    private bool wood = false;
    private bool polymer = false;
    private bool ceramics = false;

    /// <summary>
    /// Kit/material pairs; index k in this list is index k in blockConnection and in the array
    /// returned by areConnected, so the order of the Add calls must match the flag checks.
    /// </summary>
    List<Marker[]> matchConnections = new List<Marker[]>();
    /// <summary>
    /// Count of pairings made so far, raised in step02_l and read by step02m to pick the follow-up
    /// voice; e.g. after the third pairing, whatever its material, step02m plays step-08.
    /// </summary>
    int i;

    protected override void initialization() {
        base.initialization();

        addStep(waitForMarkers);
        // Without the intro, the professor steps are left out and waitForMarkers is followed
        // directly by step02.
        if (GameStatic.playIntroProfessor) {
            addStep(step01);
            addStep(stop);
            addStep(step01a);

            addStep(step01b);
        }

        addStep(step02);

        addStep(step02_1);

        addStep(step02_2);

        addStep(step02_3);

        addStep(step02_4);

        addStep(step02_5);

        addStep(step02_6);

        addStep(step02_7);

        // step02_l, step02n and step02m must stay adjacent in this order, because step02m moves
        // step back by a fixed amount to return to step02_l.
        addStep(step02_8);
        addStep(step02_l);

        addStep(step02n);
        addStep(step02m);

        addStep(step16);

        block=false;
    }

     private void waitForMarkers()
    {
        if (this.IsFirst())
        {            
             textManager.setWhiteMessageOnTag("showCards");
             textManager.setTitleMessage();

             textManager.showSymbol(SymbolType.SymbolIntro);            
        }

        // The step only advances once at least howMuchCards() markers are seen; until then it
        // leaves the intro symbol up and does nothing else, so it relies on being called again
        // while it waits.
        if (bg.getMarkerNumberInView() >= textManager.howMuchCards())
        {
            textManager.hideSymbol(SymbolType.SymbolIntro);

            markerProfessor.hideObjects();
            bg.registerMarkerOnFreeId(markerProfessor); //Restore marker on freed id.

            // markerKit is hidden but not registered here; instead, step02 passes it together with
            // markerProfessor to bg.changeObjectOnMarker.
            markerKit.hideObjects();
            markerAluminum.hideObjects();
            bg.registerMarkerOnFreeId(markerAluminum); //Restore marker on freed id.

            
            markerCeramics.hideObjects();
            bg.registerMarkerOnFreeId(markerCeramics); //Restore marker on freed id.

            
            markerCopper.hideObjects();
            bg.registerMarkerOnFreeId(markerCopper); //Restore marker on freed id.

            
            markerIron.hideObjects();
            bg.registerMarkerOnFreeId(markerIron); //Restore marker on freed id.

            
            markerPolymer.hideObjects();
            bg.registerMarkerOnFreeId(markerPolymer); //Restore marker on freed id.

           
            markerWood.hideObjects();
            bg.registerMarkerOnFreeId(markerWood); //Restore marker on freed id.

            
            markerZinc.hideObjects();
            bg.registerMarkerOnFreeId(markerZinc); //Restore marker on freed id.


            NextStep();
        }
    }

    /// <summary>
    /// Parameterless wrapper around NextStep, used by step02m after it rewinds step.
    /// </summary>
    private void next_step() {
        NextStep();
    }
    /// <summary>
    /// Prof1_ Walk in
    /// </summary>
    private void step01()
    {
        //Play Walk in profesor
        markerProfessor.showObjects();
        // If animatorProf is missing, NextStep is never reached and the run stays on step01 with
        // the professor shown.
        if (animatorProf && this.IsFirst()) { 
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step01");
            animatorProf.SetInteger(customAnimation, 2);
            NextStep();
        }
    }

    
    /// <summary>
    /// Nothing here calls NextStep, so the run holds on this step until step is advanced from
    /// outside this method.
    /// </summary>
    private void stop() { 
        if (IsFirst() && GlDeb.step) Debug.Log("Stop");
    }

    private void next() {
        NextStep();
    }

     /// <summary>
    /// Voice first waiting
    /// </summary>
    private void step01a()
    {
        //When the voice ends do NextStep()
        if (this.IsFirst()) {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step01a");
            textManager.playVoice("experiment-29_step-01");
            // The coroutine advances once the voice finishes, so this step itself only starts
            // playback.
            StartCoroutine(NextStepOnEndAudio());
        }
    }

    private void step01b() {
       if (animatorProf && this.IsFirst())
        {
            animatorProf.SetInteger(customAnimation, 3);    
        }        

        // Unlike the animator change, playing the exit sequence and starting the coroutine that
        // waits for its end are outside the IsFirst() check.
        sequenceExitProfesor.Play();

        StartCoroutine(NextStepOnEndSequence(sequenceExitProfesor));

   }

    private void step02()
    {
        if (this.IsFirst() && GlDeb.step) Debug.Log("Play SEQUENCE: step02");
        markerProfessor.hideObjects();
        bg.changeObjectOnMarker(markerProfessor, markerKit);
        markerProfessor.reset();
        markerKit.showObjects();
        markerKit.showTracker("markerKit");

        // Outside teacher mode each marker appears half a second after the previous one; in
        // teacher mode step02 to step02_6 follow each other without delay.
        if (!GameStatic.teacherMode) {
            StartCoroutine(NextStepSec(0.5f));
        } else {
            NextStep();
        }
    }

    private void step02_1()
    {
        if (this.IsFirst() && GlDeb.step) Debug.Log("Play SEQUENCE: step02_1");

        markerAluminum.showObjects();
        markerAluminum.showTracker("markerAluminum");

        if (!GameStatic.teacherMode) {
            StartCoroutine(NextStepSec(0.5f));
         } else {
            NextStep();
        }
    }

    private void step02_2()
    {
        if (this.IsFirst() && GlDeb.step) Debug.Log("Play SEQUENCE: step02_2");

        markerCeramics.showObjects();
        markerCeramics.showTracker("markerCeramics");

        if (!GameStatic.teacherMode) {
            StartCoroutine(NextStepSec(0.5f));
        } else {
            NextStep();
        }
    }

    private void step02_3()
    {
        if (this.IsFirst() && GlDeb.step) Debug.Log("Play SEQUENCE: step02_3");

        markerCopper.showObjects();
        markerCopper.showTracker("markerCopper");

        if (!GameStatic.teacherMode) {
            StartCoroutine(NextStepSec(0.5f));
        } else {
            NextStep();
        }
    }

    private void step02_4()
    {
        if (this.IsFirst() && GlDeb.step) Debug.Log("Play SEQUENCE: step02_4");

        markerIron.showObjects();
        markerIron.showTracker("markerIron");

        if (!GameStatic.teacherMode) {
            StartCoroutine(NextStepSec(0.5f));
        } else {
            NextStep();
        }
    }

    private void step02_5()
    {
        if (this.IsFirst() && GlDeb.step) Debug.Log("Play SEQUENCE: step02_5");

        markerPolymer.showObjects();
        markerPolymer.showTracker("markerPolymer");

        if (!GameStatic.teacherMode) {
            StartCoroutine(NextStepSec(0.5f));
        } else {
            NextStep();
        }
    }

    private void step02_6()
    {
        if (this.IsFirst() && GlDeb.step) Debug.Log("Play SEQUENCE: step02_6");

        markerWood.showObjects();
        markerWood.showTracker("markerWood");
        
        if (!GameStatic.teacherMode) {
            StartCoroutine(NextStepSec(0.5f));
        } else {
            NextStep();
        }
    }

    private void step02_7()
    {
        if (this.IsFirst() && GlDeb.step) Debug.Log("Play SEQUENCE: step02_7");

        markerZinc.showObjects();
        markerZinc.showTracker("markerZinc");

        // The last marker advances at once in both modes, so step02_8's voice follows without the
        // half-second gap.
        NextStep();
    }

    private void step02_8()
    {
        if (this.IsFirst()) {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step16");
            textManager.playVoice("experiment-29_step-02");
        }
        
        // The voice starts only on first entry, but the wait for its end sits outside that check.
        StartCoroutine(NextStepOnEndAudio());
    }

   private void step02_l()
    {
        if (this.IsFirst())
        {
            // Clearing first keeps the list at seven pairs when step02m loops back and this block
            // runs again.
            matchConnections.Clear();

            matchConnections.Add(new Marker[] { markerKit, markerCopper });
            matchConnections.Add(new Marker[] { markerKit, markerZinc });
            matchConnections.Add(new Marker[] { markerKit, markerAluminum });
            matchConnections.Add(new Marker[] { markerKit, markerIron });
            matchConnections.Add(new Marker[] { markerKit, markerWood });
            matchConnections.Add(new Marker[] { markerKit, markerPolymer });
            matchConnections.Add(new Marker[] { markerKit, markerCeramics });

            // blockConnection is rebuilt from the material flags on each entry, so pairs made on
            // earlier passes stay excluded when areConnected is called.
            blockConnection = new bool[matchConnections.Count];

            if (copper) { blockConnection[0] = true; }
            if (zinc) { blockConnection[1] = true; }
            if (aluminum) { blockConnection[2] = true; }
            if (iron) { blockConnection[3] = true; }
            if (wood) { blockConnection[4] = true; }
            if (polymer) { blockConnection[5] = true; }
            if (ceramics) { blockConnection[6] = true; }

            if (GlDeb.step) Debug.Log("Play SEQUENCE: step02_l");
        }

        // Each call handles at most one pair: the first one that is connected and not yet used, in
        // list order, and none while a voice is playing. For example, if copper and iron are both
        // connected, copper is taken now and iron waits for a later pass.
        bool[] conn = areConnected(matchConnections, true, blockConnection);
        if (conn[0] && !copper && !textManager.voiceAudioSource.isPlaying)
        {
            // Blocking the pair, counting it, setting its flag and starting its voice and sequence
            // happen together; once the sequence ends the run moves on to step02n and step02m.
            blockConnection[0] = true;
            i++;
            textManager.playVoice("experiment-29_step-03");
            copper = true;
            sequence1KitCopper.Play();

            StartCoroutine(NextStepOnEndSequence(sequence1KitCopper));

            return;
        }
        if (conn[1] && !zinc && !textManager.voiceAudioSource.isPlaying)
        {
            blockConnection[1] = true;
            i++;
            textManager.playVoice("experiment-29_step-05");
            zinc = true;
            sequence2KitZinc.Play();

            StartCoroutine(NextStepOnEndSequence(sequence2KitZinc));

            return;
        }
        if (conn[2] && !aluminum && !textManager.voiceAudioSource.isPlaying)
        {
            blockConnection[2] = true;
            i++;
            textManager.playVoice("experiment-29_step-07");
            aluminum = true;
            sequence3KitAluminum.Play();

            StartCoroutine(NextStepOnEndSequence(sequence3KitAluminum));

            return;
        }
        if (conn[3] && !iron && !textManager.voiceAudioSource.isPlaying)
        {
            blockConnection[3] = true;
            i++;
            textManager.playVoice("experiment-29_step-09");
            iron = true;
            sequence4KitIron.Play();

            StartCoroutine(NextStepOnEndSequence(sequence4KitIron));

            return;
        }
        if (conn[4] && !wood && !textManager.voiceAudioSource.isPlaying)
        {
            blockConnection[4] = true;
            i++;
            textManager.playVoice("experiment-29_step-11");
            wood = true;
            sequence5KitWood.Play();

            StartCoroutine(NextStepOnEndSequence(sequence5KitWood));

            return;
        }
        if (conn[5] && !polymer && !textManager.voiceAudioSource.isPlaying)
        {
            blockConnection[5] = true;
            i++;
            textManager.playVoice("experiment-29_step-13");
            polymer = true;
            sequence6KitPolymer.Play();

            StartCoroutine(NextStepOnEndSequence(sequence6KitPolymer));

            return;
        }
        if (conn[6] && !ceramics && !textManager.voiceAudioSource.isPlaying)
        {
            blockConnection[6] = true;
            i++;
            textManager.playVoice("experiment-29_step-15");
            ceramics = true;
            sequence7KitCeramics.Play();

            StartCoroutine(NextStepOnEndSequence(sequence7KitCeramics));

            return;
        }
        // Reached only when no new pair was taken this call: once all seven flags are set and no
        // voice is playing, the loop advances after one second.
        if (copper && zinc && aluminum && iron && wood && polymer && ceramics && !textManager.voiceAudioSource.isPlaying)
        {
            StartCoroutine(NextStepSec(1f));
            return;
        }
    }

    
    private void step02n()
    {
        // Waits for the material voice started in step02_l to finish before step02m plays its
        // follow-up.
        if (this.IsFirst() && GlDeb.step) Debug.Log("Play SEQUENCE: step161");

        StartCoroutine(NextStepOnEndAudio());
    }

    private void step02m()
    {
        if (this.IsFirst())
        {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step162");
            // The follow-up voice depends on how many pairs are done, not on which material was
            // just paired; at 7 nothing is played, and i can rise at most seven times because each
            // flag lets it rise once.
            switch (i)
            {
                case 1:
                    textManager.playVoice("experiment-29_step-04");
                    break;

                case 2:
                    textManager.playVoice("experiment-29_step-06");
                    break;

                case 3:
                    textManager.playVoice("experiment-29_step-08");
                    break;

                case 4:
                    textManager.playVoice("experiment-29_step-10");
                    break;

                case 5:
                    textManager.playVoice("experiment-29_step-12");
                    break;

                case 6:
                    textManager.playVoice("experiment-29_step-14");
                    break;

                case 7:
                    break;
            }

            // After case 7 no voice starts, so with all flags set this normally advances after one
            // second to step16; in every other case the loop continues.
            if (copper && zinc && aluminum && iron && wood && polymer && ceramics && !textManager.voiceAudioSource.isPlaying)
            {
                StartCoroutine(NextStepSec(1f));
            }
            else
            {
                // step is wound back by three so that NextStep's advance by one lands two entries
                // earlier, on step02_l, where the next pairing is awaited. If all seven are done
                // but a voice is still playing, this also returns to step02_l, whose final check
                // advances once the voice ends.
                step = step - 3;
                next_step();
            }
        }
    }

    private void step16()
    {
        if (this.IsFirst()) {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step163");
            textManager.playVoice("experiment-29_step-16");          
        }       

        // In teacher mode the closing step waits for sequence7KitCeramics to end instead of for
        // the voice.
        if (!GameStatic.teacherMode) {
            StartCoroutine(NextStepOnEndAudio());
        } else {
             StartCoroutine(NextStepOnEndSequence(sequence7KitCeramics));
        }
    }

    /// <summary>
    /// Plays the Marker2D sound, shows tracker_v1 with the text stored under trackerAluminum and
    /// pauses the kit–aluminum sequence; no method in this class resumes it.
    /// </summary>
    private void trackerAluminum()
    {
        if (GlDeb.step) Debug.Log("Tracker: trackerAluminum");

        textManager.playSfx(SFXType.Marker2D);
        tracker_v1.showTracker(0, textManager.texts["trackerAluminum"].text);

        sequence3KitAluminum.Pause();
    }

    /// <summary>
    /// Same pattern as trackerAluminum, using tracker_v2 and pausing sequence7KitCeramics.
    /// </summary>
    private void trackerCeramics()
    {
        if (GlDeb.step) Debug.Log("Tracker: trackerCeramics");

        textManager.playSfx(SFXType.Marker2D);
        tracker_v2.showTracker(0, textManager.texts["trackerCeramics"].text);

        sequence7KitCeramics.Pause();
    }

    /// <summary>
    /// Same pattern, using tracker_v3 and pausing sequence1KitCopper.
    /// </summary>
    private void trackerCopper()
    {
        if (GlDeb.step) Debug.Log("Tracker: trackerCopper ");

        textManager.playSfx(SFXType.Marker2D);
        tracker_v3.showTracker(0, textManager.texts["trackerCopper"].text);

        sequence1KitCopper.Pause();
    }

    /// <summary>
    /// Same pattern, using tracker_v4 and pausing sequence4KitIron.
    /// </summary>
    private void trackerIron()
    {
        if (GlDeb.step) Debug.Log("Tracker: trackerIron");

        textManager.playSfx(SFXType.Marker2D);
        tracker_v4.showTracker(0, textManager.texts["trackerIron"].text);

        sequence4KitIron.Pause();
    }

    /// <summary>
    /// Same pattern, using tracker_v5 and pausing sequence6KitPolymer.
    /// </summary>
    private void trackerPolymer()
    {
        if (GlDeb.step) Debug.Log("Tracker: trackerPolymer");

        textManager.playSfx(SFXType.Marker2D);
        tracker_v5.showTracker(0, textManager.texts["trackerPolymer"].text);

        sequence6KitPolymer.Pause();
    }

    /// <summary>
    /// Same pattern, using tracker_v6 and pausing sequence5KitWood.
    /// </summary>
    private void trackerWood()
    {
        if (GlDeb.step) Debug.Log("Tracker: trackerWood");

        textManager.playSfx(SFXType.Marker2D);
        tracker_v6.showTracker(0, textManager.texts["trackerWood"].text);

        sequence5KitWood.Pause();
    }

    /// <summary>
    /// Same pattern, using tracker_v7 and pausing sequence2KitZinc.
    /// </summary>
    private void trackerZinc()
    {
        if (GlDeb.step) Debug.Log("Tracker: trackerZinc");

        textManager.playSfx(SFXType.Marker2D);
        tracker_v7.showTracker(0, textManager.texts["trackerZinc"].text);

        sequence2KitZinc.Pause();
    }

}
