/*
 * Runs a marker-driven lesson as an ordered list of step methods that initialization registers
 * with addStep, pairing one aquarium marker with six salt markers. The run starts in
 * waitForMarkers, which waits until enough cards are in view, then hides and registers their
 * objects. The optional professor intro comes next, then the step02 series reveals the aquarium
 * and each salt one at a time. In step06 one flag per salt lets each aquarium pairing play its
 * sequence and voice once, in whatever order the cards are brought together; the closing steps
 * narrate and fill six tracker_v1 slots.
 */
using System.Collections.Generic;
using UnityEngine;

public class Exp19 : Experiment
{

    /// <summary>
    /// The six sequencers are numbered in the same order that step06 adds pairs to
    /// aquariumConnections, so sequenceN plays when result[N-1] is true.
    /// </summary>
    public USSequencer sequence1AquariumAlCl3;
    public USSequencer sequence2AquariumCoCl2;
    public USSequencer sequence3AquariumCuCl2;
    public USSequencer sequence4AquariumCuSO4;
    public USSequencer sequence5AquariumMnCl2;
    public USSequencer sequence6AquariumNiNO32;
    public Marker markerAlCl3;
    public Marker markerAquarium;
    public Marker markerCoCl2;
    public Marker markerCuCl2;
    public Marker markerCuSO4;
    public Marker markerMnCl2;
    public Marker markerNiNO32;
    /// <summary>
    /// step13a to step13f fill this tracker's slots 0 to 5 in turn.
    /// </summary>
    public TrackerVert tracker_v1;

    /// <summary>
    /// Each flag becomes true once its aquarium pairing has started playing, and nothing in this
    /// class clears it. step06 moves on only after all six are true.
    /// </summary>
    private bool sequence1;
    private bool sequence2;
    private bool sequence3;
    private bool sequence4;
    private bool sequence5;
    private bool sequence6;

    /// <summary>
    /// Name of the Animator integer parameter that step01 and step01b set on animatorProf.
    /// </summary>
    private string customAnimation = "CustomAnimation";

    /// <summary>
    /// Filled on the first call of step06 with six two-marker pairs, each with the aquarium first.
    /// Index i in this list is also index i in areConnected's result and in blockConnection, so
    /// reordering the Add calls remaps every branch in step06.
    /// </summary>
    private List<Marker[]> aquariumConnections = new List<Marker[]>();

    protected override void initialization()
    {
        base.initialization();

        // The order of addStep calls is the run order, so waitForMarkers always runs before any
        // other step.
        addStep(waitForMarkers);
        // The professor intro steps are added only when playIntroProfessor is true, so without it
        // the run goes straight from marker detection to step02.
        if (GameStatic.playIntroProfessor)
        {
            addStep(step01);
            addStep(stop);
            addStep(step01a);
            addStep(step01b);
        }
        addStep(step02);
        addStep(step02a);
        addStep(step02b);
        addStep(step02c);
        addStep(step02d);
        addStep(step02e);
        addStep(step02f);
        addStep(step02g);
        addStep(step03);
        addStep(step05);
        addStep(step06);
        addStep(step12);
        addStep(step12a);
        addStep(step13);
        addStep(step13a);
        addStep(step13b);
        addStep(step13c);
        addStep(step13d);
        addStep(step13e);
        addStep(step13f);

        block = false;
    }

    private void waitForMarkers()
    {
        // The prompt and symbol are set up only on the first call, while the marker count check
        // below runs on every call of this step.
        if (IsFirst())
        {
            textManager.setWhiteMessageOnTag("showCards");
            textManager.setTitleMessage();
            textManager.showSymbol(SymbolType.SymbolIntro);
        }

        // The step stays here until the number of markers in view reaches howMuchCards. For
        // example, with a required count of 7 and only 6 markers in view, nothing below runs and
        // the step does not advance.
        if (bg.getMarkerNumberInView() >= textManager.howMuchCards())
        {
            textManager.hideSymbol(SymbolType.SymbolIntro);

            markerProfessor.hideObjects ();
            bg.registerMarkerOnFreeId(markerProfessor);

            // The aquarium marker is hidden but not registered here; step02a later places it on
            // the marker that markerProfessor held.
            markerAquarium.hideObjects();

            markerCuCl2.hideObjects();
            bg.registerMarkerOnFreeId(markerCuCl2);

            markerAlCl3.hideObjects();
            bg.registerMarkerOnFreeId(markerAlCl3);

            markerCoCl2.hideObjects();
            bg.registerMarkerOnFreeId(markerCoCl2);

            markerCuSO4.hideObjects();
            bg.registerMarkerOnFreeId(markerCuSO4);

            markerMnCl2.hideObjects();
            bg.registerMarkerOnFreeId(markerMnCl2);

            markerNiNO32.hideObjects();
            bg.registerMarkerOnFreeId(markerNiNO32);

            NextStep();
        }

    }

    private void step01()
    {
        markerProfessor.showObjects();
        // NextStep sits inside this guard, so if animatorProf is not assigned, this step never
        // advances.
        if (animatorProf && IsFirst())
        {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step01");

            animatorProf.SetInteger(customAnimation, 2); // Fala Direita

            NextStep();
        }
    }
    private void stop()
    {
        if (IsFirst())
            if (GlDeb.step) Debug.Log("Stop");
    }
    private void next()
    {
        NextStep();
    }
    private void step01a()
    {
        if (IsFirst())
        {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step01a");
            textManager.playVoice("experiment-19_step-01");
            // Both the voice and its coroutine are started only on the first call, so a single
            // wait on the intro audio is set up.
            StartCoroutine(NextStepOnEndAudio());
        }
    }
    private void step01b()
    {
        if (animatorProf && IsFirst()) animatorProf.SetInteger(customAnimation, 3); // Recua

        sequenceExitProfesor.Play();
        StartCoroutine(NextStepOnEndSequence(sequenceExitProfesor));
    }

    private void step02()
    {
        if (IsFirst())
        {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step02");
            textManager.playVoice("experiment-19_step-02");
        }
        markerProfessor.hideObjects();
        StartCoroutine(NextStepOnCheckPoint());
    }
    private void step02a()
    {
        if (GlDeb.step) Debug.Log("Play SEQUENCE: step02a");
        // The aquarium takes over the professor's marker through changeObjectOnMarker.
        // markerProfessor is reset only after that hand-over.
        bg.changeObjectOnMarker(markerProfessor, markerAquarium);
        markerProfessor.reset();
        markerAquarium.showObjects();

        markerAquarium.showTracker("markerAquarium");
        StartCoroutine(NextStepOnCheckPoint());
    }
    /// <summary>
    /// step02b to step02f share one shape: show one salt, show its tracker label, and advance on
    /// NextStepOnCheckPoint. Together they reveal CuCl2, CoCl2, NiNO32, CuSO4 and MnCl2 in that
    /// order.
    /// </summary>
    private void step02b()
    {
        if (GlDeb.step) Debug.Log("Play SEQUENCE: step02b");
        markerCuCl2.showObjects();
        markerCuCl2.showTracker("markerCuCl2");
        StartCoroutine(NextStepOnCheckPoint());
    }
    private void step02c()
    {
        if (GlDeb.step) Debug.Log("Play SEQUENCE: step02c");
        markerCoCl2.showObjects();
        markerCoCl2.showTracker("markerCoCl2");
        StartCoroutine(NextStepOnCheckPoint());
    }
    private void step02d()
    {
        if (GlDeb.step) Debug.Log("Play SEQUENCE: step02d");
        markerNiNO32.showObjects();
        markerNiNO32.showTracker("markerNiNO32");
        StartCoroutine(NextStepOnCheckPoint());
    }
    private void step02e()
    {
        if (GlDeb.step) Debug.Log("Play SEQUENCE: step02e");
        markerCuSO4.showObjects();
        markerCuSO4.showTracker("markerCuSO4");
        StartCoroutine(NextStepOnCheckPoint());
    }
    private void step02f()
    {
        if (GlDeb.step) Debug.Log("Play SEQUENCE: step02f");
        markerMnCl2.showObjects();
        markerMnCl2.showTracker("markerMnCl2");
        StartCoroutine(NextStepOnCheckPoint());
    }
    private void step02g()
    {
        if (GlDeb.step) Debug.Log("Play SEQUENCE: step02g");
        markerAlCl3.showObjects();
        markerAlCl3.showTracker("markerAlCl3");
        // The last reveal, AlCl3, advances with NextStepOnEndAudio instead of a checkpoint, unlike
        // the other reveal steps.
        StartCoroutine(NextStepOnEndAudio());
    }
    private void step03()
    {
        if (IsFirst())
        {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step03");
            textManager.playVoice("experiment-19_step-03");
        }
        StartCoroutine(NextStepOnEndAudio());
    }
    private void step05()
    {
        if (IsFirst())
        {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step05");
            textManager.playVoice("experiment-19_step-05");
        }
        StartCoroutine(NextStepOnEndAudio());
    }
    private void step06()
    {
        if (IsFirst())
        {
            // The pair order set here fixes the index each branch below tests: 0 AlCl3, 1 CoCl2, 2
            // CuCl2, 3 CuSO4, 4 MnCl2, 5 NiNO32.
            aquariumConnections.Add(new Marker[] { markerAquarium, markerAlCl3 });
            aquariumConnections.Add(new Marker[] { markerAquarium, markerCoCl2 });
            aquariumConnections.Add(new Marker[] { markerAquarium, markerCuCl2 });
            aquariumConnections.Add(new Marker[] { markerAquarium, markerCuSO4 });
            aquariumConnections.Add(new Marker[] { markerAquarium, markerMnCl2 });
            aquariumConnections.Add(new Marker[] { markerAquarium, markerNiNO32 });

            // Holds one flag per pair, so its length is 6, matching aquariumConnections. It is
            // passed to areConnected, and each branch sets its own entry once that pairing starts.
            blockConnection = new bool[aquariumConnections.Count];

            if (GlDeb.step) Debug.Log("Play SEQUENCE: step06");
        }
        // result[i] reports whether pair i of aquariumConnections is connected on this call.
        var result = areConnected(aquariumConnections, true, blockConnection);
        // The else-if chain gives list order priority. If the aquarium touches AlCl3 and CuSO4 in
        // the same call, AlCl3 plays first; CuSO4 can still play on a later call because its flag
        // is still false. Each branch returns, so at most one sequence starts per call.
        if (result[0] && !sequence1)
        {
            blockConnection[0] = true;
            sequence1AquariumAlCl3.Play();
            // Voice clips do not follow list order: AlCl3 uses step-11, CoCl2 step-07, CuCl2
            // step-06, CuSO4 step-10, MnCl2 step-09 and NiNO32 step-08.
            textManager.playVoice("experiment-19_step-11");
            sequence1 = true;

            // The wait is handed this pairing's own sequencer.
            StartCoroutine(waitForEndSequenceAndAudio(sequence1AquariumAlCl3));
            return;
        }
        else if (result[1] && !sequence2)
        {
            blockConnection[1] = true;
            sequence2AquariumCoCl2.Play();
            textManager.playVoice("experiment-19_step-07");
            sequence2 = true;

            StartCoroutine(waitForEndSequenceAndAudio(sequence2AquariumCoCl2));
            return;
        }
        else if (result[2] && !sequence3)
        {
            blockConnection[2] = true;
            sequence3AquariumCuCl2.Play();
            textManager.playVoice("experiment-19_step-06");
            sequence3 = true;

            StartCoroutine(waitForEndSequenceAndAudio(sequence3AquariumCuCl2));
            return;
        }
        else if (result[3] && !sequence4)
        {
            blockConnection[3] = true;
            sequence4AquariumCuSO4.Play();
            textManager.playVoice("experiment-19_step-10");
            sequence4 = true;

            StartCoroutine(waitForEndSequenceAndAudio(sequence4AquariumCuSO4));
            return;
        }
        else if (result[4] && !sequence5)
        {
            blockConnection[4] = true;
            sequence5AquariumMnCl2.Play();
            textManager.playVoice("experiment-19_step-09");
            sequence5 = true;

            StartCoroutine(waitForEndSequenceAndAudio(sequence5AquariumMnCl2));
            return;
        }
        else if (result[5] && !sequence6)
        {
            blockConnection[5] = true;
            sequence6AquariumNiNO32.Play();
            textManager.playVoice("experiment-19_step-08");
            sequence6 = true;

            StartCoroutine(waitForEndSequenceAndAudio(sequence6AquariumNiNO32));
            return;
        }
        else if (sequence1 && sequence2 && sequence3 && sequence4 && sequence5 && sequence6)
        {
            StartCoroutine(NextStepSec(0.2f));
        }
    }
    private void step12()
    {
        if (IsFirst())
        {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step12");
        }

        // Plays no clip of its own before starting NextStepOnEndAudio.
        StartCoroutine(NextStepOnEndAudio());
    }
    private void step12a()
    {
        if (IsFirst())
        {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step12a");

            textManager.playVoice("experiment-19_step-12");
        }

        StartCoroutine(NextStepOnEndAudio());
    }
    private void step13()
    {
        if (IsFirst())
        {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step13");

            textManager.playVoice("experiment-19_step-13");
        }

        // In teacher mode the step advances on a fixed NextStepSec(9) timer instead of waiting on
        // the step-13 voice.
        if (GameStatic.teacherMode)
        {
            StartCoroutine(NextStepSec(9));
        }
        else
        {
            StartCoroutine(NextStepOnEndAudio());
        }
    }

    /// <summary>
    /// step13a to step13f each play the Marker2D sound once, write one text from textManager.texts
    /// into tracker_v1 slot 0 to 5, and chain to the next step after NextStepSec(0.5f). The slot
    /// order (CoCl2, CuSO4, NiNO32, MnCl2, CuCl2, AlCl3) differs from the pairing order in
    /// aquariumConnections.
    /// </summary>
    private void step13a()
    {
        if (IsFirst())
        {
            if (GlDeb.step) Debug.Log("Tracker_v1 - step13a");
            textManager.playSfx(SFXType.Marker2D);
            tracker_v1.showTracker(0, textManager.texts["trackerCoCl2"].text);
        }
        StartCoroutine(NextStepSec(0.5f));
    }
    private void step13b()
    {
        if (IsFirst())
        {
            if (GlDeb.step) Debug.Log("Tracker_v1 - step13b");
            textManager.playSfx(SFXType.Marker2D);
            tracker_v1.showTracker(1, textManager.texts["trackerCuSO4"].text);
        }
        StartCoroutine(NextStepSec(0.5f));
    }
    private void step13c()
    {
        if (IsFirst())
        {
            if (GlDeb.step) Debug.Log("Tracker_v1 - step13c");
            textManager.playSfx(SFXType.Marker2D);
            tracker_v1.showTracker(2, textManager.texts["trackerNiNO32"].text);
        }
        StartCoroutine(NextStepSec(0.5f));
    }
    private void step13d()
    {
        if (IsFirst())
        {
            if (GlDeb.step) Debug.Log("Tracker_v1 - step13d");
            textManager.playSfx(SFXType.Marker2D);
            tracker_v1.showTracker(3, textManager.texts["trackerMnCl2"].text);
        }
        StartCoroutine(NextStepSec(0.5f));
    }
    private void step13e()
    {
        if (IsFirst())
        {
            if (GlDeb.step) Debug.Log("Tracker_v1 - step13e");
            textManager.playSfx(SFXType.Marker2D);
            tracker_v1.showTracker(4, textManager.texts["trackerCuCl2"].text);
        }
        StartCoroutine(NextStepSec(0.5f));
    }
    private void step13f()
    {
        if (IsFirst())
        {
            if (GlDeb.step) Debug.Log("Tracker_v1 - step13f");
            textManager.playSfx(SFXType.Marker2D);
            tracker_v1.showTracker(5, textManager.texts["trackerAlCl3"].text);
        }
        StartCoroutine(NextStepSec(0.5f));
    }
}
