/*
 * Runs a second guided lesson in the same step-list form: each registered step is re-entered until
 * it advances, with once-only work behind IsFirst. After the card wait, it reveals two solutions
 * with randomly assigned labels for testing against the phenolphthalein card. It then reveals
 * three more with rotated labels for testing against methyl orange, using con flags and the
 * inherited blockConnection array to record pairings already played. Steps 07 to 09a accept
 * answers made by touching the professor marker to a solution card, with principle carrying the
 * step-09 choice into step09a. The final voice step is registered only for language value 0.
 */
using System.Collections.Generic;
using UnityEngine;
using Random = System.Random;

public class Exp04 : Experiment
{
    /// <summary>
    /// Name of the integer parameter set on animatorProf in step01.
    /// </summary>
    private string customAnimation = "CustomAnimation";

    private Stand standHCl;
    private Stand standNaOH;
    private Stand standWoda;
    private Stand standKwas2;
    private Stand standZasada2;
    private Flask tube;

    public USSequencer sequenceFhenolphthaleinAcid, sequenceFhenolphthaleinAlkaline,
        sequenceOrangeHCl, sequenceOrangeH2O, sequenceOrangeNaOH,
        sequenceCorrectAnswer1, sequenceCorrectAnswer2;
    public Marker marker0Fhenolphthalein, marker1Acid, marker2Alkaline,
        marker5MethylOrange, marker6HCl, marker7H2O, marker8NaOH;

    /// <summary>
    /// The using alias at the top makes Random mean System.Random rather than UnityEngine.Random,
    /// so this is an instance with Next(min, max). One instance serves both label shuffles.
    /// </summary>
    private Random random = new Random();
    /// <summary>
    /// con1 and con2 mark the acid and alkaline phenolphthalein tests of step05. con3 to con5 mark
    /// the HCl, H2O and NaOH methyl orange tests of step06c. con6 marks the step07 answer and con7
    /// the step09 answer, and principle is set when step09 sees the NaOH card connected.
    /// </summary>
    private bool con1, con2, con3, con4, con5, con6, con7, principle;

    /// <summary>
    /// Each list is filled inside its step's IsFirst block, so its pairs are added once. A pair's
    /// index is also its index in the areConnected result and, for the first two lists, in
    /// blockConnection.
    /// </summary>
    private List<Marker[]> fhenolphthaleinConnections = new List<Marker[]>();
    private List<Marker[]> methylOrangeConnections = new List<Marker[]>();
    private List<Marker[]> step07Connections = new List<Marker[]>();
    private List<Marker[]> step09Connections = new List<Marker[]>();

    public TrackerVert tracker_v1, tracker_v2, tracker_v3, tracker_v4;

    protected override void initialization()
    {
        base.initialization();

        // In this lesson the professor marker also serves as an answer card in step07 to step09a.
        markerProfessor.disableGlow();

        addStep(waitForMarkers);
        addStep(step01);
        addStep(stop);
        addStep(step01a);
        addStep(step02);
        addStep(step03);
        addStep(step04);
        addStep(step05);
        addStep(step06);
        addStep(step06a);
        addStep(step06b);
        addStep(step06c);
        addStep(step07);
        addStep(step08);
        addStep(step09);
        addStep(step09a);
        addStep(step10);
        addStep(step10a);
        // Compares the language's underlying integer value. Only value 0 gets step11; otherwise
        // the list ends at step10a.
        if ((int)GameStatic.language == 0)
        {
            addStep(step11);
        }

        block = false;
    }

    private void waitForMarkers()
    {
        if (IsFirst())
        {
            textManager.setWhiteMessageOnTag("showCards");
            textManager.setTitleMessage();
            textManager.showSymbol(SymbolType.SymbolIntro);
        }

        // This is the same card-count gate as in Exp03. Once it passes, every marker, including
        // the professor, is hidden and registered.
        if (bg.getMarkerNumberInView() >= textManager.howMuchCards())
        {
            textManager.hideSymbol(SymbolType.SymbolIntro);

            markerProfessor.hideObjects();
            bg.registerMarkerOnFreeId(markerProfessor);

            marker0Fhenolphthalein.hideObjects();
            bg.registerMarkerOnFreeId(marker0Fhenolphthalein);

            marker1Acid.hideObjects();
            bg.registerMarkerOnFreeId(marker1Acid);

            marker2Alkaline.hideObjects();
            bg.registerMarkerOnFreeId(marker2Alkaline);

            marker5MethylOrange.hideObjects();
            bg.registerMarkerOnFreeId(marker5MethylOrange);

            marker6HCl.hideObjects();
            bg.registerMarkerOnFreeId(marker6HCl);

            marker7H2O.hideObjects();
            bg.registerMarkerOnFreeId(marker7H2O);

            marker8NaOH.hideObjects();
            bg.registerMarkerOnFreeId(marker8NaOH);

            NextStep();
        }
    }

    private void step01()
    {
        markerProfessor.showObjects();

        // Without an animator, step01 does not call NextStep.
        if (animatorProf && IsFirst())
        {
            if (GlDeb.step)
            {
                Debug.Log("Play SEQUENCE: step01");
            }

            animatorProf.SetInteger(customAnimation, 2);
            NextStep();
        }
    }

    private void stop()
    {
        // stop has no NextStep call, so progress past it does not come from this method.
        if (IsFirst() && GlDeb.step)
        {
            Debug.Log("Stop");
        }
    }

    private void next()
    {
        NextStep();
    }

    private void step01a()
    {
        if (IsFirst())
        {
            if (GlDeb.step)
            {
                Debug.Log("Play SEQUENCE: step01a");
            }

            textManager.playVoice("experiment-04_step-01");
            StartCoroutine(NextStepOnEndAudio());
        }
    }

    /// <summary>
    /// Both the voice and the coroutine are inside IsFirst, so neither is started twice.
    /// </summary>
    private void step02()
    {
        if (IsFirst())
        {
            if (GlDeb.step)
            {
                Debug.Log("Play SEQUENCE: step02");
            }

            textManager.playVoice("experiment-04_step-02");
            StartCoroutine(NextStepOnEndAudio());
        }
    }

    private void step03()
    {
        if (IsFirst())
        {
            if (GlDeb.step)
            {
                Debug.Log("Play SEQUENCE: step03");
            }

            textManager.playVoice("experiment-04_step-03");
        }

        marker1Acid.showObjects();
        marker2Alkaline.showObjects();

        // Next(0, 2) returns 0 or 1 because the upper bound is excluded. Both branches are
        // reachable, and the labels solution1 and solution2 go to the acid and alkaline markers in
        // either order.
        int random = this.random.Next(0, 2);

        if (random == 0)
        {
            marker1Acid.showTracker("solution1");
            marker2Alkaline.showTracker("solution2");
        }
        else if (random == 1)
        {
            marker1Acid.showTracker("solution2");
            marker2Alkaline.showTracker("solution1");
        }

        StartCoroutine(NextStepOnEndAudio());
    }

    private void step04()
    {
        if (IsFirst())
        {
            if (GlDeb.step)
            {
                Debug.Log("Play SEQUENCE: step04");
            }

            textManager.playVoice("experiment-04_step-04");

            // The phenolphthalein marker is shown only inside IsFirst, unlike the two solution
            // markers in step03.
            marker0Fhenolphthalein.showObjects();
            marker0Fhenolphthalein.showTracker("marker0Fhenolphthalein");
        }
        StartCoroutine(NextStepOnEndAudio());
    }

    private void step05()
    {
        if (IsFirst())
        {
            if (GlDeb.step)
            {
                Debug.Log("Play SEQUENCE: step05");
            }

            // Index 0 pairs phenolphthalein with the acid card and index 1 with the alkaline card.
            // blockConnection is replaced with a new two-element array for this step.
            fhenolphthaleinConnections.Add(new Marker[] { marker0Fhenolphthalein, marker1Acid });
            fhenolphthaleinConnections.Add(new Marker[] { marker0Fhenolphthalein, marker2Alkaline });
            blockConnection = new bool[fhenolphthaleinConnections.Count];

            textManager.playVoice("experiment-04_step-05");
        }
        // The finish check runs before the connection test, so the step moves on only on an entry
        // after both flags are already set.
        if (con1 && con2)
        {
            StartCoroutine(NextStepOnEndAudio());
        }

        bool[] results = areConnected(fhenolphthaleinConnections, true, blockConnection);

        // The else-if lets at most one sequence start per entry. If both solutions touch the
        // phenolphthalein card at once, the acid sequence starts now, and the alkaline one can
        // start only on a later entry once con1 is true.
        if (!con1 && results[0] == true)
        {
            blockConnection[0] = true;
            con1 = true;
            sequenceFhenolphthaleinAcid.Play();
            StartCoroutine(waitForEndSequence(sequenceFhenolphthaleinAcid));
        }
        else if (!con2 && results[1] == true)
        {
            blockConnection[1] = true;
            con2 = true;
            sequenceFhenolphthaleinAlkaline.Play();
            StartCoroutine(waitForEndSequence(sequenceFhenolphthaleinAlkaline));
        }
    }

    private void step06()
    {
        if (IsFirst())
        {
            if (GlDeb.step)
            {
                Debug.Log("Play SEQUENCE: step06");
            }

            textManager.playVoice("experiment-04_step-06");
        }
        // step06 and step06a both wait on NextStepOnCheckPoint, with the methyl orange marker
        // revealed between them.
        StartCoroutine(NextStepOnCheckPoint());
    }

    private void step06a()
    {
        if (GlDeb.step)
        {
            Debug.Log("Play SEQUENCE: step06a");
        }

        marker5MethylOrange.showObjects();
        marker5MethylOrange.showTracker("marker5MethylOrange");

        StartCoroutine(NextStepOnCheckPoint());
    }

    private void step06b()
    {

        if (IsFirst())
        {
            if (GlDeb.step)
            {
                Debug.Log("Play SEQUENCE: step06b");
            }

            marker6HCl.showObjects();
            marker7H2O.showObjects();
            marker8NaOH.showObjects();

            // Next(0, 3) returns 0, 1 or 2, each a rotation of solution3, solution4 and solution5
            // over the HCl, H2O and NaOH markers, so each label is used once. For example, 1 gives
            // HCl solution4, H2O solution5 and NaOH solution3.
            int random = this.random.Next(0, 3);

            if (random == 0)
            {
                marker6HCl.showTracker("solution3");
                marker7H2O.showTracker("solution4");
                marker8NaOH.showTracker("solution5");
            }
            else if (random == 1)
            {
                marker6HCl.showTracker("solution4");
                marker7H2O.showTracker("solution5");
                marker8NaOH.showTracker("solution3");
            }
            else if (random == 2)
            {
                marker6HCl.showTracker("solution5");
                marker7H2O.showTracker("solution3");
                marker8NaOH.showTracker("solution4");
            }
            StartCoroutine(NextStepOnEndAudio());
        }
    }

    private void step06c()
    {
        if (IsFirst())
        {
            // A three-element blockConnection replaces the one from step05. Indices 0 to 2 are
            // HCl, H2O and NaOH against methyl orange, matching con3, con4 and con5.
            methylOrangeConnections.Add(new Marker[] { marker5MethylOrange, marker6HCl });
            methylOrangeConnections.Add(new Marker[] { marker5MethylOrange, marker7H2O });
            methylOrangeConnections.Add(new Marker[] { marker5MethylOrange, marker8NaOH });
            blockConnection = new bool[methylOrangeConnections.Count];

            if (GlDeb.step)
            {
                Debug.Log("Play SEQUENCE: step06c");
            }
        }
        // The order matches step05: completion is checked first, then at most one new pairing
        // starts per entry.
        if (con3 && con4 && con5)
        {
            StartCoroutine(NextStepOnEndAudio());
        }

        bool[] results = areConnected(methylOrangeConnections, true, blockConnection);

        if (!con3 && results[0] == true)
        {
            blockConnection[0] = true;
            con3 = true;
            sequenceOrangeHCl.Play();
            StartCoroutine(waitForEndSequence(sequenceOrangeHCl));
        }
        else if (!con4 && results[1] == true)
        {
            blockConnection[1] = true;
            con4 = true;
            sequenceOrangeH2O.Play();
            StartCoroutine(waitForEndSequence(sequenceOrangeH2O));
        }
        else if (!con5 && results[2] == true)
        {
            blockConnection[2] = true;
            con5 = true;
            sequenceOrangeNaOH.Play();
            StartCoroutine(waitForEndSequence(sequenceOrangeNaOH));
        }
    }

    private void step07()
    {
        if (IsFirst())
        {
            if (GlDeb.step)
            {
                Debug.Log("Play SEQUENCE: step07");
            }

            // The only accepted pair is the professor marker with the H2O card. areConnected is
            // called here without a block array.
            step07Connections.Add(new Marker[] { markerProfessor, marker7H2O });
            textManager.playVoice("experiment-04_step-07");
        }

        bool[] results = areConnected(step07Connections, true);

        // con6 makes the feedback happen once: the neutralTracker1 text on tracker_v2 and the
        // correct-answer sequence. The step advances when sequenceCorrectAnswer1 ends.
        if (!con6 && results[0] == true)
        {
            con6 = true;

            if (results[0])
            {
                textManager.playSfx(SFXType.Marker2D);
                tracker_v2.showTracker(0, textManager.texts["neutralTracker1"].text);
            }

            sequenceCorrectAnswer1.Play();
            StartCoroutine(NextStepOnEndSequence(sequenceCorrectAnswer1));
        }

    }

    private void step08()
    {
        if (IsFirst())
        {
            if (GlDeb.step)
            {
                Debug.Log("Play SEQUENCE: step08");
            }

            textManager.playVoice("experiment-04_step-08");
        }
        StartCoroutine(NextStepOnEndAudio());
    }

    private void step09()
    {
        if (IsFirst())
        {
            if (GlDeb.step)
            {
                Debug.Log("Play SEQUENCE: step09");
            }

            step09Connections.Add(new Marker[] { markerProfessor, marker2Alkaline });
            step09Connections.Add(new Marker[] { markerProfessor, marker8NaOH });
            textManager.playVoice("experiment-04_step-09");
        }

        // Either the alkaline card (index 0) or the NaOH card (index 1) is accepted. principle records
        // whether NaOH was chosen, so step09a can ask for the other one.
        bool[] results = areConnected(step09Connections, true);

        // con7 prevents a second trigger on later entries. If both cards are connected in one
        // entry, both trackers are filled and principle is set, so step09a then waits for the
        // alkaline card.
        if (!con7)
        {
            if (results[0] || results[1])
            {
                con7 = true;

                if (results[0])
                {
                    textManager.playSfx(SFXType.Marker2D);
                    tracker_v3.showTracker(0, textManager.texts["alkalineTracker1"].text);
                }
                if (results[1])
                {
                    principle = true;
                    textManager.playSfx(SFXType.Marker2D);
                    tracker_v4.showTracker(0, textManager.texts["alkalineTracker2"].text);
                }
                sequenceCorrectAnswer2.Play();
                StartCoroutine(NextStepOnEndSequence(sequenceCorrectAnswer2));
            }
        }
    }

    private void step09a()
    {
        if (IsFirst())
        {
            if (GlDeb.step)
            {
                Debug.Log("Play SEQUENCE: step09a");
            }

            // Plays the voice stored under the step-12 key.
            textManager.playVoice("experiment-04_step-12");
        }

        // Waits for whichever card step09 did not take. If principle is true, NaOH was already
        // shown, so the alkaline card is awaited and its text goes to tracker_v3; otherwise the
        // NaOH card is awaited for tracker_v4.
        if (principle)
        {
            if (isConnected(markerProfessor, marker2Alkaline))
            {
                textManager.playSfx(SFXType.Marker2D);
                tracker_v3.showTracker(0, textManager.texts["alkalineTracker1"].text);

                // The sequence already played in step09, so its playback time is reset to 0 before
                // Play runs it again from the start.
                sequenceCorrectAnswer2.SetPlaybackTime(0);
                sequenceCorrectAnswer2.Play();
                StartCoroutine(NextStepOnEndSequence(sequenceCorrectAnswer2));
            }
        }
        else
        {
            if (isConnected(markerProfessor, marker8NaOH))
            {
                textManager.playSfx(SFXType.Marker2D);
                tracker_v4.showTracker(0, textManager.texts["alkalineTracker2"].text);

                sequenceCorrectAnswer2.SetPlaybackTime(0);
                sequenceCorrectAnswer2.Play();
                StartCoroutine(NextStepOnEndSequence(sequenceCorrectAnswer2));
            }
        }
    }

    private void step10()
    {
        if (IsFirst())
        {
            if (GlDeb.step)
            {
                Debug.Log("Play SEQUENCE: step10");
            }

            textManager.playVoice("experiment-04_step-10");
        }

        StartCoroutine(NextStepOnEndAudio());
    }

    private void step10a()
    {
        // Only waits through NextStepSec with 0.4 seconds. When step11 is not registered, this is
        // the last step.
        StartCoroutine(NextStepSec(0.4f));
    }

    private void step11()
    {
        if (IsFirst())
        {
            if (GlDeb.step)
            {
                Debug.Log("Play SEQUENCE: step11");
            }
            textManager.playVoice("experiment-04_step-11");
        }
        // Waits for the step-11 voice to end through NextStepOnEndAudio.
        StartCoroutine(NextStepOnEndAudio());
    }
}
