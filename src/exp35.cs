/*
 * Runs experiment 35, a choose-the-right-tool exercise built as steps on the base Experiment.
 * After the cards are found and the separator, filter and magnet are revealed, three rounds each
 * show one mixture marker (lemonade, Petri dish, milk) and accept a connection with any of the
 * three tools. The chosen tool's timeline objects are activated and the round's sequence replays
 * from the start, and a wrong tool adds a mistake through addWrong. The check step after each
 * round either waits for the sequence to end when the right tool was used, or plays a hint voice
 * and moves step back so the round repeats. stopSeq, cleared only by the public stopSeqFalse,
 * keeps a second connection from starting meanwhile.
 */
using System.Collections.Generic;
using UnityEngine;

public class Exp35 : Experiment
{
    /// <summary>
    /// sequence1Lemonade, sequence2Petri and sequence3Milkr are rewound to 0 and replayed for every
    /// tool tried in step02b, step03b and step04b respectively.
    /// </summary>
    public USSequencer sequence1Lemonade;
    public USSequencer sequence2Petri;
    public USSequencer sequence3Milkr;
    public USSequencer sequenceBad;
    public USSequencer sequenceGood;

    const string customAnimation = "CustomAnimation";

    public Marker markerSeparator;
    public Marker markerFilter;
    public Marker markerMagnet;
    public Marker markerLemonade;
    public Marker markerMilk;
    public Marker markerPetri;

    /// <summary>
    /// Record which tool was connected in step02b: one02 is the separator, two02 the filter and
    /// three02 the magnet; the 03 and 04 sets do the same for step03b and step04b.
    /// </summary>
    bool one02 = false;
    bool two02 = false;
    bool three02 = false;
    /// <summary>
    /// Set when a connection starts a sequence; connection checks stay off until stopSeqFalse
    /// clears it.
    /// </summary>
    bool stopSeq;

    /// <summary>
    /// Per-tool object groups: all are deactivated when a round starts and only the chosen tool's
    /// group is reactivated, so the sequence shows the tool actually used.
    /// </summary>
    public GameObject[] separatorTimelines;
    public GameObject[] filterTimelines;
    public GameObject[] magnetTimelines;

    bool one03 = false;
    bool two03 = false;
    bool three03 = false;

    bool one04 = false;
    bool two04 = false;
    bool three04 = false;

    /// <summary>
    /// Each list holds three pairs in the order separator, filter, magnet, and that order fixes the
    /// indices 0, 1 and 2 checked below.
    /// </summary>
    List<Marker[]> step02Connections = new List<Marker[]>();
    List<Marker[]> step03Connections = new List<Marker[]>();
    List<Marker[]> step04Connections = new List<Marker[]>();


    /// <summary>
    /// Only step01, stop and the exit step01e depend on playIntroProfessor; the tool reveals in
    /// step01a to step01d are registered in both cases.
    /// </summary>
    protected override void initialization()
    {
        base.initialization();
        addStep(waitForMarkers);
        if (GameStatic.playIntroProfessor)
        {
            addStep(step01);
            addStep(stop);
        }
        addStep(step01a);
        addStep(step01b);
        addStep(step01c);
        addStep(step01d);
        if (GameStatic.playIntroProfessor)
        {
            addStep(step01e);
        }
        addStep(step02);
        addStep(step02a);
        addStep(step02b);
        addStep(step02c);
        addStep(step03);
        addStep(step03a);
        addStep(step03b);
        addStep(step03c);
        addStep(step04);
        addStep(step04a);
        addStep(step04b);
        addStep(step04c);
        addStep(step05);
        block = false;
    }

    void waitForMarkers()
    {
        if (IsFirst())
        {
            textManager.setWhiteMessageOnTag("showCards");
            textManager.setTitleMessage();
            textManager.showSymbol(SymbolType.SymbolIntro);
        }
        if (bg.getMarkerNumberInView() >= textManager.howMuchCards())
        {
            textManager.hideSymbol(SymbolType.SymbolIntro);
            markerProfessor.hideObjects();
            bg.registerMarkerOnFreeId(markerProfessor);
            markerLemonade.hideObjects();
            // markerLemonade is hidden without a free id; step02a gives it the professor's slot
            // through changeObjectOnMarker.
            markerMilk.hideObjects();
            bg.registerMarkerOnFreeId(markerMilk);
            markerPetri.hideObjects();
            bg.registerMarkerOnFreeId(markerPetri);
            markerSeparator.hideObjects();
            bg.registerMarkerOnFreeId(markerSeparator);
            markerFilter.hideObjects();
            bg.registerMarkerOnFreeId(markerFilter);
            markerMagnet.hideObjects();
            bg.registerMarkerOnFreeId(markerMagnet);
            NextStep();
        }
    }

    void step01()
    {
        markerProfessor.showObjects();
        if (animatorProf != null)
        {
            if (IsFirst())
            {
                if (GlDeb.step) Debug.Log("Play SEQUENCE: step01");
                animatorProf.SetInteger(customAnimation, 2);
                // Advances only on the first call with an animator assigned.
                NextStep();
            }
        }
    }

    void stop()
    {
        // Only logs; the run stays here until NextStep is invoked elsewhere, for example through
        // next().
        if (IsFirst())
            if (GlDeb.step) Debug.Log("Stop");
    }

    void next()
    {
        NextStep();
    }

    void step01a()
    {
        if (IsFirst())
        {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step01a");
            textManager.playVoice("experiment-35_step-01");
            // The three reveals that follow hang off this voice line: step01b and step01c advance
            // through NextStepOnCheckPoint, and step01d through NextStepOnEndAudio.
            StartCoroutine(NextStepOnCheckPoint());
        }
    }

    void step01b()
    {
        if (GlDeb.step) Debug.Log("Play SEQUENCE: step01b");
        markerFilter.showObjects();
        markerFilter.showTracker("markerFilter");
        StartCoroutine(NextStepOnCheckPoint());
    }
    void step01c()
    {
        if (GlDeb.step) Debug.Log("Play SEQUENCE: step01c");
        markerMagnet.showObjects();
        markerMagnet.showTracker("markerMagnet");
        StartCoroutine(NextStepOnCheckPoint());
    }

    void step01d()
    {
        if (GlDeb.step) Debug.Log("Play SEQUENCE: step01d");
        markerSeparator.showObjects();
        markerSeparator.showTracker("markerSeparator");
        StartCoroutine(NextStepOnEndAudio());
    }

    /// <summary>
    /// Professor exit, registered only with the intro; without it step01d is followed directly by
    /// step02.
    /// </summary>
    void step01e()
    {
        if (animatorProf != null)
        {
            if (IsFirst())
            {
                animatorProf.SetInteger(customAnimation, 3);
            }
        }
        sequenceExitProfesor.Play();
        StartCoroutine(NextStepOnEndSequence(sequenceExitProfesor));
    }

    void step02()
    {
        if (IsFirst())
        {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step02");
            textManager.playVoice("experiment-35_step-02");
            StartCoroutine(NextStepOnCheckPoint());
        }
    }

    void step02a()
    {
        if (GlDeb.step) Debug.Log("Play SEQUENCE: step02a");
        // The professor's marker passes to the lemonade, and the professor marker is reset.
        bg.changeObjectOnMarker(markerProfessor, markerLemonade);
        markerProfessor.reset();
        markerLemonade.showObjects();
        markerLemonade.showTracker("markerLemonade");
        StartCoroutine(NextStepOnEndAudio());
    }

    void step02b()
    {
        if (IsFirst())
        {

            // All tool timelines are switched off first, so that later only the group of the tool
            // actually connected is visible.
            foreach (var Timeline in separatorTimelines)
            {
                Timeline.SetActive(false);
            }

            foreach (var Timeline in filterTimelines)
            {
                Timeline.SetActive(false);
            }

            foreach (var Timeline in magnetTimelines)
            {
                Timeline.SetActive(false);
            }

            step02Connections.Add(new Marker[] { markerLemonade, markerSeparator });
            step02Connections.Add(new Marker[] { markerLemonade, markerFilter });
            step02Connections.Add(new Marker[] { markerLemonade, markerMagnet });
            // Three pairs give a blockConnection of length 3, one flag per tool.
            blockConnection = new bool[step02Connections.Count];
        }

        if (!textManager.voiceAudioSource.isPlaying && !stopSeq)
        {
            bool[] connectedMarkers = areConnected(step02Connections, true, blockConnection);
            // For lemonade the separator is the right tool, so this branch adds no mistake, while
            // the filter and magnet branches below each call addWrong(1).
            if (connectedMarkers[0] == true && !sequence1Lemonade.IsPlaying)
            {
                blockConnection[0] = true;      //для того щоб потім можно було розвязати з'єднання і задіяти його ще раз
                stopSeq = true;
                one02 = true;
                foreach (var Timeline in separatorTimelines)
                {
                    Timeline.SetActive(true);
                }
                // Rewinding to 0 lets the same sequence replay from its start when another tool is
                // tried.
                sequence1Lemonade.SetPlaybackTime(0);
                sequence1Lemonade.Play();
                // Returning handles only one tool per call, checked in the order separator,
                // filter, magnet.
                return;
            }
            if (connectedMarkers[1] == true && !sequence1Lemonade.IsPlaying)
            {
                blockConnection[1] = true;      //для того щоб потім можно було розвязати з'єднання і задіяти його ще раз
                stopSeq = true;
                two02 = true;
                foreach (var Timeline in filterTimelines)
                {
                    Timeline.SetActive(true);
                }
                sequence1Lemonade.SetPlaybackTime(0);
                sequence1Lemonade.Play();
                textManager.addWrong(1);
                return;
            }
            if (connectedMarkers[2] == true && !sequence1Lemonade.IsPlaying)
            {
                blockConnection[2] = true;      //для того щоб потім можно було розвязати з'єднання і задіяти його ще раз
                stopSeq = true;
                three02 = true;
                foreach (var Timeline in magnetTimelines)
                {
                    Timeline.SetActive(true);
                }
                sequence1Lemonade.SetPlaybackTime(0);
                sequence1Lemonade.Play();
                textManager.addWrong(1);
                return;
            }
        }
    }

    public void stopSeqFalse()
    {
        // Only clears stopSeq, which re-enables the connection checks of the current round.
        stopSeq = false;
    }
    /// <summary>
    /// Decides the lemonade round. With the separator (one02) the advance waits for
    /// sequence1Lemonade to end. Otherwise the filter plays step-06 or the magnet plays step-07,
    /// that flag is cleared, and step is lowered by two before NextStep.
    /// </summary>
    void step02c()
    {
        if (IsFirst())
        {
            // one02 is never cleared and is tested first, so once the separator has been used this
            // branch is always taken.
            if (one02)
            {
                StartCoroutine(NextStepOnEndSequence(sequence1Lemonade));
            }
            else
            {
                if (two02)
                {
                    two02 = false;
                    textManager.playVoice("experiment-35_step-06");
                }
                else if (three02)
                {
                    textManager.playVoice("experiment-35_step-07");
                    three02 = false;
                }
                // Example: with step02b at index n and step02c at n+1, step becomes n-1, and a
                // NextStep that adds one lands on step02b again for another try.
                step -= 2;
                NextStep();
            }
        }
    }

    void step03()
    {

        if (IsFirst())
        {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step03");
            textManager.playVoice("experiment-35_step-03");
            StartCoroutine(NextStepOnCheckPoint());
        }
    }

    void step03a()
    {

        if (GlDeb.step) Debug.Log("Play SEQUENCE: step03a");
        markerPetri.showObjects();
        markerPetri.showTracker("markerPetriDish");
        StartCoroutine(NextStepOnEndAudio());
    }

    void step03b()
    {
        if (IsFirst())
        {
            foreach (var Timeline in separatorTimelines)
            {
                Timeline.SetActive(false);
            }

            foreach (var Timeline in filterTimelines)
            {
                Timeline.SetActive(false);
            }

            foreach (var Timeline in magnetTimelines)
            {
                Timeline.SetActive(false);
            }

            // In the Petri round the magnet (index 2) is the right tool; the separator and filter
            // branches each call addWrong(1).
            step03Connections.Add(new Marker[] { markerPetri, markerSeparator });
            step03Connections.Add(new Marker[] { markerPetri, markerFilter });
            step03Connections.Add(new Marker[] { markerPetri, markerMagnet });
            // blockConnection is replaced by a new three-element array, so the flags from the
            // lemonade round no longer apply.
            blockConnection = new bool[step03Connections.Count];
        }

        // Same gating as in step02b: no check runs while a voice plays or stopSeq is set.
        if (!textManager.voiceAudioSource.isPlaying && !stopSeq)
        {
            bool[] connectedMarkers = areConnected(step03Connections, true, blockConnection);
            if (connectedMarkers[0] == true && !sequence2Petri.IsPlaying)
            {
                blockConnection[0] = true;      //для того щоб потім можно було розвязати з'єднання і задіяти його ще раз
                stopSeq = true;
                one03 = true;
                foreach (var Timeline in separatorTimelines)
                {
                    Timeline.SetActive(true);
                }
                sequence2Petri.SetPlaybackTime(0);
                sequence2Petri.Play();
                textManager.addWrong(1);
                return;
            }
            if (connectedMarkers[1] == true && !sequence2Petri.IsPlaying)
            {
                blockConnection[1] = true;      //для того щоб потім можно було розвязати з'єднання і задіяти його ще раз
                stopSeq = true;
                two03 = true;
                foreach (var Timeline in filterTimelines)
                {
                    Timeline.SetActive(true);
                }
                sequence2Petri.SetPlaybackTime(0);
                sequence2Petri.Play();
                textManager.addWrong(1);
                return;
            }
            if (connectedMarkers[2] == true && !sequence2Petri.IsPlaying)
            {
                blockConnection[2] = true;      //для того щоб потім можно було розвязати з'єднання і задіяти його ще раз
                stopSeq = true;
                three03 = true;
                foreach (var Timeline in magnetTimelines)
                {
                    Timeline.SetActive(true);
                }
                sequence2Petri.SetPlaybackTime(0);
                sequence2Petri.Play();
                return;
            }
        }
    }

    /// <summary>
    /// Decides the Petri round. The magnet (three03) advances after sequence2Petri ends. The
    /// separator plays step-06 and the filter step-07, and the round is re-entered by lowering step
    /// by two as in step02c.
    /// </summary>
    void step03c()
    {
        if (IsFirst())
        {
            if (three03)
            {
                StartCoroutine(NextStepOnEndSequence(sequence2Petri));
            }
            else
            {
                if (one03)
                {
                    textManager.playVoice("experiment-35_step-06");
                    one03 = false;
                }
                else if (two03)
                {
                    textManager.playVoice("experiment-35_step-07");
                    two03 = false;
                }
                step -= 2;
                NextStep();
            }
        }
    }

    void step04()
    {

        if (IsFirst())
        {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step04");
            textManager.playVoice("experiment-35_step-04");
            StartCoroutine(NextStepOnCheckPoint());
        }
    }

    void step04a()
    {

        if (GlDeb.step) Debug.Log("Play SEQUENCE: step04a");
        markerMilk.showObjects();
        markerMilk.showTracker("markerMilk");
        StartCoroutine(NextStepOnEndAudio());
    }

    void step04b()
    {
        if (IsFirst())
        {
            // Logged regardless of GlDeb.step.
            Debug.Log("Play SEQUENCE: step04n");

            foreach (var Timeline in separatorTimelines)
            {
                Timeline.SetActive(false);
            }

            foreach (var Timeline in filterTimelines)
            {
                Timeline.SetActive(false);
            }

            foreach (var Timeline in magnetTimelines)
            {
                Timeline.SetActive(false);
            }

            step04Connections.Add(new Marker[] { markerMilk, markerSeparator });
            step04Connections.Add(new Marker[] { markerMilk, markerFilter });
            step04Connections.Add(new Marker[] { markerMilk, markerMagnet });
            // Fresh blockConnection for the milk pairs, again of length 3.
            blockConnection = new bool[step04Connections.Count];
        }

        if (!textManager.voiceAudioSource.isPlaying && !stopSeq)
        {
            bool[] connectedMarkers = areConnected(step04Connections, true, blockConnection);
            if (connectedMarkers[0] == true && !sequence3Milkr.IsPlaying)
            {
                blockConnection[0] = true;      //для того щоб потім можно було розвязати з'єднання і задіяти його ще раз
                stopSeq = true;
                one04 = true;
                foreach (var Timeline in separatorTimelines)
                {
                    Timeline.SetActive(true);
                }
                sequence3Milkr.SetPlaybackTime(0);
                sequence3Milkr.Play();
                textManager.addWrong(1);
                return;
            }
            // For milk the filter is correct, and its branch is the only one here without
            // addWrong.
            if (connectedMarkers[1] == true && !sequence3Milkr.IsPlaying)
            {
                blockConnection[1] = true;      //для того щоб потім можно було розвязати з'єднання і задіяти його ще раз
                stopSeq = true;
                two04 = true;
                foreach (var Timeline in filterTimelines)
                {
                    Timeline.SetActive(true);
                }
                sequence3Milkr.SetPlaybackTime(0);
                sequence3Milkr.Play();
                return;
            }
            if (connectedMarkers[2] == true && !sequence3Milkr.IsPlaying)
            {
                blockConnection[2] = true;      //для того щоб потім можно було розвязати з'єднання і задіяти його ще раз
                stopSeq = true;
                three04 = true;
                foreach (var Timeline in magnetTimelines)
                {
                    Timeline.SetActive(true);
                }
                sequence3Milkr.SetPlaybackTime(0);
                sequence3Milkr.Play();
                textManager.addWrong(1);
                return;
            }
        }
    }

    /// <summary>
    /// Decides the milk round. The filter (two04) advances when sequence3Milkr ends. The separator
    /// gives step-06 and the magnet step-07, then step is moved back by two so step04b runs again.
    /// </summary>
    void step04c()
    {
        if (IsFirst())
        {
            if (two04)
            {
                StartCoroutine(NextStepOnEndSequence(sequence3Milkr));
            }
            else
            {
                if (one04)
                {
                    textManager.playVoice("experiment-35_step-06");
                    one04 = false;
                }
                else if (three04)
                {
                    textManager.playVoice("experiment-35_step-07");
                    three04 = false;
                }
                step -= 2;
                NextStep();
            }

        }
    }

    /// <summary>
    /// Closing voice; the step advances through NextStepOnEndAudio, with no teacher-mode branch.
    /// </summary>
    void step05()
    {
        if (IsFirst())
        {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step04");
            textManager.playVoice("experiment-35_step-05");
            StartCoroutine(NextStepOnEndAudio());
        }
    }
}
