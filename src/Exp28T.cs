/*
 * Runs a guided test built around one scaffolding marker and four substance markers. After all
 * cards are in view and the professor intro plays, the substance markers are revealed one per
 * checkpoint. The player then connects a substance to the scaffolding twice. step04a records the
 * first choice in the first* flags, and step05a, which skips the substance already used, records
 * the second in the second* flags; each choice activates that substance's objects and replays the
 * shared pouring sequence. step06 judges the pair, step07 waits until audio and outcome sequences
 * have stopped, and step07a either plays the closing voice or resets the display and rewinds the
 * step counter to repeat the test.
 */
using System.Collections.Generic;
using UnityEngine;


public class Exp28T : Experiment
{
    // sequence of the marker and object animations
    public USSequencer sequence1Substance;
    /// <summary>
    /// sequence1Substance is shared by all four substances, with its Duration set per substance
    /// before each rewind and Play; sequence2Correctly, sequence3Effect1 and sequence4Effect2 are
    /// the outcome sequences of step06, and sequence5Reset plays when the test is repeated.
    /// </summary>
    public USSequencer sequence2Correctly;
    public USSequencer sequence3Effect1;
    public USSequencer sequence4Effect2;
    public USSequencer sequence5Reset;

    /// <summary>
    /// Only rewound to time zero, in step04b, and not played in this class.
    /// </summary>
    public USSequencer SequenceResetAudio;

    public Marker markerHCl;
    public Marker markerNa2CO3;
    public Marker markerNa2SiO3;
    public Marker markerNiNO32;
    public Marker markerScaffolding;
    public Animator animatorBaloon;

    // tracker for substance
    public TrackerVert tracker_v1;

    /// <summary>
    /// Each array holds the objects of one substance, switched on when that substance is chosen and
    /// off again at the start of each round; erroraudio is switched off in step04a and back on
    /// there in teacher mode.
    /// </summary>
    public GameObject[] hcl;
    public GameObject[] na2CO3;
    public GameObject[] na2SiO3;
    public GameObject[] niNO32;
    public GameObject[] erroraudio;

    /// <summary>
    /// Flask animators whose playback range is set by SetAnimationLiquid, first half for the first
    /// pour and second half for the second.
    /// </summary>
    public EXPLegacyAnimator[] flaskLevel;

    /// <summary>
    /// Active only from the first call of step05a until step06, i.e. while the second choice is
    /// awaited.
    /// </summary>
    public GameObject timelinesNextStep;

    /// <summary>
    /// False until step04b first runs; after that, a pass through step04 in teacher mode advances
    /// on a two-second timer instead of at the voice end.
    /// </summary>
    private bool CanReset = false;
    /// <summary>
    /// Which substance was poured first: step04a clears all four and its else-if chain sets one,
    /// which step05, step05a and step06 then read.
    /// </summary>
    private bool firstHCl = false;
    private bool firstNa2CO3 = false;
    private bool firstNa2SiO3 = false;
    private bool firstNiNO32 = false;

    /// <summary>
    /// Label of the first substance, set in step05 and used in step06 as the prefix of the combined
    /// label, e.g. the HCl text + " + " + the Na2CO3 text.
    /// </summary>
    private string tracker;

    /// <summary>
    /// Which substance was poured second, cleared in step05 and set by step05a.
    /// </summary>
    private bool secondHCl = false;
    private bool secondNa2CO3 = false;
    private bool secondNa2SiO3 = false;
    private bool secondNiNO32 = false;

    /// <summary>
    /// Alternates the wrong-answer voice: it starts false, so the first wrong pair plays step-08
    /// and sets it true, the next plays step-06 and sets it false, and so on.
    /// </summary>
    private bool textProfOne = false;
    /// <summary>
    /// Set only when step06 finds the correct pair; step07a reads it to choose between finishing
    /// and repeating.
    /// </summary>
    private bool finisch = false;


    /// <summary>
    /// Marker pairs passed to areConnected; the returned array is read by index in the order the
    /// pairs are added: HCl, Na2CO3, Na2SiO3, NiNO32.
    /// </summary>
    private List<Marker[]> step04Connections = new List<Marker[]>();
    private List<Marker[]> step05Connections = new List<Marker[]>();

    /// <summary>
    /// STEP ANIMATION LIST
    /// 0 - Missing
    /// 1 - Idle
    /// 2 - Presentation_start
    /// 3 - Presentation_end
    /// </summary>
    private string customAnimation = "CustomAnimation";

    protected override void initialization()
    {
        base.initialization();

        // Glow on the professor marker is disabled before any step is registered.
        markerProfessor.disableGlow();

        //WAIT FOR MARKERS, VOICE
        addStep(waitForMarkers);

        //PROF CAN EXPLAIN NEW EXPERIMENT
        addStep(step01);
        addStep(stop);
        addStep(step01a);

        //PERSONALITY VOICE... WHAT IS YOUR PROCEDURE
        addStep(step02);

        //HOW TO WORK -> PER HCL MARKERS WITH SUBSTANCES APPEARED FROM SCAFFOLDING CONNECTED TO MARKERS
        addStep(step03);
        addStep(step03a);
        addStep(step03b);
        addStep(step03c);
        addStep(step03d);

        //WAIT UNTIL MARKERS ARE CONNECTED AND PROCEDURE
        addStep(step04);
        addStep(step04a);
        addStep(step04b);

        //INFORMATION ABOUT TEST MODE
        addStep(step05);
        addStep(step05a);
        addStep(step05b);

        //TRACKER IF ANSWER IS CORRECT
        addStep(step06);
        addStep(step07);
        addStep(step07a);

        // The next-step timeline and every substance object start inactive and only appear once a
        // substance is chosen.
        timelinesNextStep.SetActive(false);

        foreach (GameObject item in hcl)
        {
            item.SetActive(false);
        }

        foreach (GameObject item in na2CO3)
        {
            item.SetActive(false);
        }

        foreach (GameObject item in na2SiO3)
        {
            item.SetActive(false);
        }

        foreach (GameObject item in niNO32)
        {
            item.SetActive(false);
        }

        block = false;
    }

    // markers check
    void waitForMarkers()
    {
        // The prompt is set up once, while the card-count check below is evaluated on every call
        // until enough markers are in view.
        if (IsFirst())
        {
            textManager.setWhiteMessageOnTag("showCards");
            textManager.setTitleMessage();
            textManager.showSymbol(SymbolType.SymbolIntro);
        }

        //debug on number of markers
        if (bg.getMarkerNumberInView() >= textManager.howMuchCards())
        {
            textManager.hideSymbol(SymbolType.SymbolIntro);

            // Every marker, professor and scaffolding included, is hidden and registered here, so
            // later steps only call showObjects and showTracker.
            markerProfessor.hideObjects();
            bg.registerMarkerOnFreeId(markerProfessor);

            markerHCl.hideObjects();
            bg.registerMarkerOnFreeId(markerHCl);

            markerNa2CO3.hideObjects();
            bg.registerMarkerOnFreeId(markerNa2CO3);

            markerNa2SiO3.hideObjects();
            bg.registerMarkerOnFreeId(markerNa2SiO3);

            markerNiNO32.hideObjects();
            bg.registerMarkerOnFreeId(markerNiNO32);

            markerScaffolding.hideObjects();
            bg.registerMarkerOnFreeId(markerScaffolding);

            NextStep();
        }
    }

    // professor explanation
    void step01()
    {
        // The scaffolding appears with the professor on every call; the balloon gets the same
        // value 2 as the professor, but only when animatorProf is set and IsFirst is true.
        markerProfessor.showObjects();

        markerScaffolding.showObjects();
        markerScaffolding.showTracker("markerScaffolding");

        if (animatorProf && IsFirst())
        {
            if (GlDeb.step)
                Debug.Log("Play SEQUENCE: step01");

            animatorProf.SetInteger(customAnimation, 2);

            animatorBaloon.SetInteger(customAnimation, 2);

            NextStep();
        }
    }

    // waiting for next!
    void stop()
    {
        if (IsFirst() && GlDeb.step)
        {
            Debug.Log("Stop");
        }
    }

    // waiting for next!
    void next()
    {
        // Sets the balloon back to 0, the Missing entry of the list, before advancing.
        animatorBaloon.SetInteger(customAnimation, 0);

        NextStep();
    }

    // professor explanation
    void step01a()
    {
        if (IsFirst())
        {
            if (GlDeb.step)
                Debug.Log("Play SEQUENCE: step01a");

            textManager.playVoice("experiment-28T_step-01");

            StartCoroutine(NextStepOnEndAudio());
        }
    }

    // professor explanation
    void step02()
    {
        if (IsFirst())
        {
            if (GlDeb.step)
                Debug.Log("Play SEQUENCE: step02");

            textManager.playVoice("experiment-28T_step-02");

            StartCoroutine(NextStepOnEndAudio());
        }
    }

    // professor explanation
    void step03()
    {
        if (IsFirst())
        {
            if (GlDeb.step)
                Debug.Log("Play SEQUENCE: step03");

            textManager.playVoice("experiment-28T_step-03");
        }

        // step03 to step03c advance on checkpoints rather than on the voice end, so the substance
        // markers are revealed one per checkpoint in the order Na2SiO3, NiNO32, Na2CO3, HCl.
        StartCoroutine(NextStepOnCheckPoint());
    }

    void step03a()
    {
        if (GlDeb.step)
            Debug.Log("Play SEQUENCE: step03a");

        markerNa2SiO3.showObjects();
        markerNa2SiO3.showTracker("markerNa2SiO3");

        StartCoroutine(NextStepOnCheckPoint());
    }

    void step03b()
    {
        if (GlDeb.step)
            Debug.Log("Play SEQUENCE: step03b");

        markerNiNO32.showObjects();
        markerNiNO32.showTracker("markerNiNO32");
        
        StartCoroutine(NextStepOnCheckPoint());
    }

    void step03c()
    {
        if (GlDeb.step)
            Debug.Log("Play SEQUENCE: step03c");

        markerNa2CO3.showObjects();
        markerNa2CO3.showTracker("markerNa2CO3");

        StartCoroutine(NextStepOnCheckPoint());
    }

    void step03d()
    {
        if (GlDeb.step)
            Debug.Log("Play SEQUENCE: step03d");

        markerHCl.showObjects();
        markerHCl.showTracker("markerHCl");

        // The last reveal waits for the voice end instead of another checkpoint.
        StartCoroutine(NextStepOnEndAudio());
    }

    void step04()
    {
        if (IsFirst())
        {
            if (GlDeb.step)
                Debug.Log("Play SEQUENCE: step04");

            textManager.playVoice("experiment-28T_step-04");
            
            // On the first pass CanReset is still false, so the step waits for the voice; after a
            // repeat in teacher mode it advances after 2 seconds.
            if (GameStatic.teacherMode && CanReset)
                StartCoroutine(NextStepSec(2f)); //after endAudio to prevent stopping audio
            else
                StartCoroutine(NextStepOnEndAudio());
        }
    }
    void step04a()
    {
        if (IsFirst())
        {
            // Clearing the flags and hiding all substance objects makes a repeated round start
            // from the same state as the first.
            firstHCl = false;
            firstNa2CO3 = false;
            firstNa2SiO3 = false;
            firstNiNO32 = false;

            // Sets the flasks to the first half of their animation, 0 to 0.5.
            SetAnimationLiquid(true);

            foreach (GameObject item in hcl)
            {
                item.SetActive(false);
            }
            foreach (GameObject item in na2CO3)
            {
                item.SetActive(false);
            }
            foreach (GameObject item in na2SiO3)
            {
                item.SetActive(false);
            }
            foreach (GameObject item in niNO32)
            {
                item.SetActive(false);
            }
            foreach (GameObject item in erroraudio)
            {
                item.SetActive(false);
            }

            step04Connections.Add(new Marker[] { markerScaffolding, markerHCl });
            step04Connections.Add(new Marker[] { markerScaffolding, markerNa2CO3 });
            step04Connections.Add(new Marker[] { markerScaffolding, markerNa2SiO3 });
            step04Connections.Add(new Marker[] { markerScaffolding, markerNiNO32 });

            if (GameStatic.teacherMode)
            {
                foreach (GameObject item in erroraudio)
                {
                    item.SetActive(true);
                }
            }
        }

        // Evaluated on every call; the first connected pair in index order wins, so with HCl and
        // Na2SiO3 both connected HCl is chosen, and no pour starts while sequence1Substance is
        // still playing.
        bool[] pepared = areConnected(step04Connections, true);

        if (pepared[0] && !sequence1Substance.IsPlaying)
        {
            // The flag records the choice; the shared sequence then gets this substance's
            // duration, is rewound to 0 and played, and the step advances while it plays. Na2CO3
            // uses 9.0 and the other three use 8.1.
            firstHCl = true;
            foreach (GameObject item in hcl)
            {
                item.SetActive(true);
            }
            //play sequence with pouring liquid
            sequence1Substance.Duration = 8.1f;
            sequence1Substance.SetPlaybackTime(0);
            sequence1Substance.Play();
            NextStep();
        }
        else if (pepared[1] && !sequence1Substance.IsPlaying)
        {
            firstNa2CO3 = true;
            foreach (GameObject item in na2CO3)
            {
                item.SetActive(true);
            }
            //play sequence with pouring liquid
            sequence1Substance.Duration = 9.0f;
            sequence1Substance.SetPlaybackTime(0);
            sequence1Substance.Play();
            NextStep();
        }
        else if (pepared[2] && !sequence1Substance.IsPlaying)
        {
            firstNa2SiO3 = true;
            foreach (GameObject item in na2SiO3)
            {
                item.SetActive(true);
            }
            //play sequence with pouring liquid
            sequence1Substance.Duration = 8.1f;
            sequence1Substance.SetPlaybackTime(0);
            sequence1Substance.Play();
            NextStep();
        }
        else if (pepared[3] && !sequence1Substance.IsPlaying)
        {
            firstNiNO32 = true;
            foreach (GameObject item in niNO32)
            {
                item.SetActive(true);
            }
            //play sequence with pouring liquid
            sequence1Substance.Duration = 8.1f;
            sequence1Substance.SetPlaybackTime(0);
            sequence1Substance.Play();
            NextStep();
        }
    }
    void step04b()
    {
        if (IsFirst())
        {
            if (GlDeb.step)
                Debug.Log("Play SEQUENCE: step04b");

            //wait until end sequence with liquids - set reset sequence end to start, so no buton skaking appears
            SequenceResetAudio.SetPlaybackTime(0);
            // From here on, a later pass through step04 in teacher mode can use the timed advance;
            // this step itself waits for the pour to end.
            CanReset = true;

            StartCoroutine(NextStepOnEndSequence(sequence1Substance));
        }
    }

    void step05()
    {
        if (IsFirst())
        {
            if (GlDeb.step)
                Debug.Log("Play SEQUENCE: step05");

            // step04a sets only one first* flag, so exactly one of these assignments runs.
            if (firstHCl)
                tracker = textManager.texts["markerHCl"].text;
            if (firstNa2CO3)
                tracker = textManager.texts["markerNa2CO3"].text;
            if (firstNa2SiO3)
                tracker = textManager.texts["markerNa2SiO3"].text;
            if (firstNiNO32)
                tracker = textManager.texts["markerNiNO32"].text;

            textManager.playSfx(SFXType.Marker2D);
            tracker_v1.showTracker(0, tracker);

            // The second* flags are cleared here, after the first choice is labelled and before
            // step05a can set one.
            secondHCl = false;
            secondNa2CO3 = false;
            secondNa2SiO3 = false;
            secondNiNO32 = false;

            // Flasks now use the second half, 0.5 to 1, for the second pour.
            SetAnimationLiquid(false);

            foreach (GameObject item in hcl)
            {
                item.SetActive(false);
            }
            foreach (GameObject item in na2CO3)
            {
                item.SetActive(false);
            }
            foreach (GameObject item in na2SiO3)
            {
                item.SetActive(false);
            }
            foreach (GameObject item in niNO32)
            {
                item.SetActive(false);
            }

            // Substance objects are hidden before this voice, so the second choice starts with
            // none of them shown.
            textManager.playVoice("experiment-28T_step-05");

            StartCoroutine(NextStepOnEndAudio());
        }
    }

    void step05a()
    {
        if (IsFirst())
        {

            step05Connections.Add(new Marker[] { markerScaffolding, markerHCl });
            step05Connections.Add(new Marker[] { markerScaffolding, markerNa2CO3 });
            step05Connections.Add(new Marker[] { markerScaffolding, markerNa2SiO3 });
            step05Connections.Add(new Marker[] { markerScaffolding, markerNiNO32 });

            // The next-step timeline is switched on once, when the wait for the second choice
            // begins.
            timelinesNextStep.SetActive(true);
        }

        //disable disconected marker
        bool[] pepared = areConnected(step05Connections, true);

        // The !first* test skips the substance already poured, so reconnecting it has no effect;
        // among the rest, the first connected in index order wins.
        if (!firstHCl && pepared[0] && !sequence1Substance.IsPlaying)
        {
            secondHCl = true;
            foreach (GameObject item in hcl)
            {
                item.SetActive(true);
            }
            //play sequence with pouring liquid
            sequence1Substance.Duration = 8.1f;
            sequence1Substance.SetPlaybackTime(0);
            sequence1Substance.Play();
            NextStep();
        }
        else if (!firstNa2CO3 && pepared[1] && !sequence1Substance.IsPlaying)
        {
            secondNa2CO3 = true;
            foreach (GameObject item in na2CO3)
            {
                item.SetActive(true);
            }
            //play sequence with pouring liquid
            sequence1Substance.Duration = 9.0f;
            sequence1Substance.SetPlaybackTime(0);
            sequence1Substance.Play();           
            NextStep();
        }
        else if (!firstNa2SiO3 && pepared[2] && !sequence1Substance.IsPlaying)
        {
            secondNa2SiO3 = true;
            foreach (GameObject item in na2SiO3)
            {
                item.SetActive(true);
            }
            //play sequence with pouring liquid
            sequence1Substance.Duration = 8.1f;
            sequence1Substance.SetPlaybackTime(0);
            sequence1Substance.Play();
            NextStep();
        }
        else if (!firstNiNO32 && pepared[3] && !sequence1Substance.IsPlaying)
        {
            secondNiNO32 = true;
            foreach (GameObject item in niNO32)
            {
                item.SetActive(true);
            }
            //play sequence with pouring liquid
            sequence1Substance.Duration = 8.1f;
            sequence1Substance.SetPlaybackTime(0);
            sequence1Substance.Play();
            NextStep();
        }
    }

    void step05b()
    {
        if (IsFirst() && GlDeb.step)
        {
            Debug.Log("Play SEQUENCE: step05b");
        }
    }

    void step06()
    {
        if (IsFirst())
        {
            if (GlDeb.step)
                Debug.Log("Play SEQUENCE: step06");

            // The timeline is switched off as soon as the pair is judged.
            timelinesNextStep.SetActive(false);

            textManager.playSfx(SFXType.Marker2D);
            // Only one second* flag is set, so only one combined label is shown on tracker_v1.
            if (secondHCl)
                tracker_v1.showTracker(0, tracker + " + " + textManager.texts["markerHCl"].text);
            if (secondNa2CO3)
                tracker_v1.showTracker(0, tracker + " + " + textManager.texts["markerNa2CO3"].text);
            if (secondNa2SiO3)
                tracker_v1.showTracker(0, tracker + " + " + textManager.texts["markerNa2SiO3"].text);
            if (secondNiNO32)
                tracker_v1.showTracker(0, tracker + " + " + textManager.texts["markerNiNO32"].text);

            // Both orders of each pair are checked, and && binds before ||: HCl with Na2CO3 is
            // correct and plays sequence2Correctly; NiNO32 with Na2CO3 and Na2SiO3 with NiNO32
            // each add one wrong answer and play their own effect sequence; any other pair adds
            // one wrong answer with no effect sequence.
            if (firstHCl && secondNa2CO3 || secondHCl && firstNa2CO3)
            {
                finisch = true;
                sequence2Correctly.Play();
                NextStep();
            }
            else if (firstNiNO32 && secondNa2CO3 || secondNiNO32 && firstNa2CO3)
            {
                textManager.addWrong(1);

                if (textProfOne)
                {
                    textProfOne = false;
                    textManager.playVoice("experiment-28T_step-06");
                }
                else
                {
                    textProfOne = true;
                    textManager.playVoice("experiment-28T_step-08");
                }

                sequence3Effect1.SetPlaybackTime(0);
                sequence3Effect1.Play();
                NextStep();
            }
            else if (firstNa2SiO3 && secondNiNO32 || secondNa2SiO3 && firstNiNO32)
            {
                textManager.addWrong(1);

                if (textProfOne)
                {
                    textProfOne = false;
                    textManager.playVoice("experiment-28T_step-06");
                }
                else
                {
                    textProfOne = true;
                    textManager.playVoice("experiment-28T_step-08");
                }

                sequence4Effect2.SetPlaybackTime(0);
                sequence4Effect2.Play();
                NextStep();
            }
            else
            {
                textManager.addWrong(1);

                if (textProfOne)
                {
                    textProfOne = false;
                    textManager.playVoice("experiment-28T_step-06");
                }
                else
                {
                    textProfOne = true;
                    textManager.playVoice("experiment-28T_step-08");
                }

                // No effect sequence plays in this branch, so step07 waits only for the voice.
                NextStep();
            }
        }
    }

    void step07()
    {
        // Advances one second after the voice and all three outcome sequences have stopped;
        // IsFirst is evaluated last, only once nothing is playing.
        if (!textManager.voiceAudioSource.isPlaying && !sequence2Correctly.IsPlaying && !sequence3Effect1.IsPlaying && !sequence4Effect2.IsPlaying && IsFirst())
        {
            if (GlDeb.step)
                Debug.Log("Play SEQUENCE: step07");

            StartCoroutine(NextStepSec(1f));
        }
    }

    void step07a()
    {
        // A correct pair plays the closing voice and ends on its completion; otherwise the test is
        // reset and repeated.
        if (finisch)
        {
            if (IsFirst())
            {
                textManager.playVoice("experiment-28T_step-07");

                StartCoroutine(NextStepOnEndAudio());
            }
        }
        else
        {
            if (IsFirst())
            {
                tracker_v1.hideTracker(0);

                sequence5Reset.SetPlaybackTime(0);
                sequence5Reset.Play();
                // Counting steps from zero in the order added in initialization, step07a is at
                // index 18; 18 - 9 = 9 is step03d, so one further advance lands on step04 and the
                // test restarts with its voice and a new first choice.
                step -= 9;

                // In teacher mode the advance waits for the reset sequence to end; otherwise it
                // happens at once.
                if (GameStatic.teacherMode)
                    StartCoroutine(NextStepOnEndSequence(sequence5Reset));// wait till end timeline
                else
                    NextStep();
            }
        }
    }

    /// <summary>
    /// Both branches set playback speed 1.3; true selects the range 0 to 0.5 (used in step04a) and
    /// false selects 0.5 to 1 (used in step05).
    /// </summary>
    void SetAnimationLiquid(bool emptyFlask)
    {
        if (emptyFlask)
        {
            foreach (EXPLegacyAnimator item in flaskLevel)
            {
                item.playbackSpeed = 1.3f;
                item.animationStart = 0;
                item.animationEnd = .5f;
            }
        }
        else
        {
            foreach (EXPLegacyAnimator item in flaskLevel)
            {
                item.playbackSpeed = 1.3f;
                item.animationStart = .5f;
                item.animationEnd = 1;
            }
        }
    }
}
