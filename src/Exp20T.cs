/*
 * Runs a marker-based experiment as a chain of steps registered in initialization. One-time work
 * in each step sits under IsFirst(), and the interactive steps poll for a marker connection or for
 * the narration to end. The four salt markers get their tracker labels rotated by a random offset.
 * Each salt is then connected to markerRynna, and every match records a particle name, moves that
 * salt's object onto the next boat slot and plays its pour sequence. The shared counter order ties
 * these together: it indexes color and boatPos and selects the boat sequence.
 */
using System.Collections.Generic;
using UnityEngine;

public class Exp20T : Experiment
{
    public USSequencer sequence2Sol1Rynna;
    public USSequencer SequenceYeah;
    public USSequencer sequence3Sol2Rynna;
    public USSequencer sequence4Sol3Rynna;
    public USSequencer sequence5Sol4Rynna;
    public USSequencer sequence6ZapalniczkaRynna;

    public USSequencer sequence7Sol1Lodka;
    public USSequencer sequence8Sol2Lodka;
    public USSequencer sequence9Sol3Lodka;
    public USSequencer sequence10Sol4Lodka;
    public USSequencer Sequence11BagietkaRynna;

    public Marker       markerSolA;
    public Marker       markerSolB;
    public Marker       markerSolC;
    public Marker       markerRynna;
    public Marker       markerSolD;
    public Marker       markerZapalniczka;
    public Marker       markerBagietka;
    public TrackerVert  trackerCu;
    public TrackerVert  trackerNa;
    public TrackerVert  trackerSr;
    public TrackerVert  trackerBa;
    public Material matToSwap;
    
    private bool oneProf = false;
    private System.Random random = new System.Random();

    /// <summary>
    /// Tracker names shown on markerSolA to markerSolD, chosen once per run in step02a and reused
    /// on later calls.
    /// </summary>
    private string sA;
    private string sB;
    private string sC;
    private string sD;

    private string customAnimation = "CustomAnimation";

    private string cA;
    private string cB;
    private string cC;
    private string cD;

    private bool solA;
    private bool solB;
    private bool solC;
    private bool solD;

    /// <summary>
    /// Raised only for the third salt branch; setSaltPos consumes it through changeMaterial, which
    /// clears it again.
    /// </summary>
    private bool changeMat;
    /// <summary>
    /// Set when a salt match starts its sequence and cleared only through the public stopSeqFalse,
    /// so step04a accepts no new match while a pour is running.
    /// </summary>
    private bool stopSeq = false;

    public GameObject[]        saltPos;
    public GameObject[]        boatPos;

    /// <summary>
    /// Number of salts already placed, incremented only in setSaltPos; the value before
    /// incrementing indexes color and boatPos.
    /// </summary>
    private int order;
    /// <summary>
    /// Marker pairs passed to areConnected; entry i lines up with match[i] and blockConnection[i]
    /// in step04a.
    /// </summary>
    private List<Marker[]> matchConnections = new List<Marker[]>();

    /// <summary>
    /// Particle object names in the order the salts were poured: color[0] belongs to the first salt
    /// connected, not necessarily to markerSolA.
    /// </summary>
    private string[] color = new string[4];

    /// <summary>
    /// Counts down in startFire, so slots are lit from 3 to 0, pairing rynnaDummyParticle[i] with
    /// color[i].
    /// </summary>
    private int fire = 3;
    public GameObject[] rynnaDummyParticle;

    /// <summary>
    /// Steps are registered in the order they run, with stop placed right after the professor
    /// animation starts.
    /// </summary>
    protected override void initialization()
    {
        base.initialization();

        addStep(new System.Action(waitForMarkers));

        markerProfessor.disableGlow();
        markerRynna.disableGlow();

        addStep(new System.Action(step01));
        addStep(new System.Action(stop));
        addStep(new System.Action(step01a));


        addStep(new System.Action(step02));
        addStep(new System.Action(step02a));

        addStep(new System.Action(step03));

        addStep(new System.Action(step04));      
        addStep(new System.Action(step04a));
        addStep(new System.Action(step04b));

        addStep(new System.Action(step05));

        addStep(new System.Action(step06));
        addStep(new System.Action(step07));

        addStep(new System.Action(step08));
        addStep(new System.Action(step09));

        addStep(new System.Action(step10));

        block = false;
    }

    /// <summary>
    /// Shows the intro prompt once, then waits until at least as many markers are in view as
    /// textManager expects cards. At that point it hides every marker's objects, registers each on
    /// a free id and advances.
    /// </summary>
    private void waitForMarkers()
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

            markerBagietka.hideObjects();
            bg.registerMarkerOnFreeId(markerBagietka);

            markerSolA.hideObjects();
            bg.registerMarkerOnFreeId(markerSolA);

            markerSolB.hideObjects();
            bg.registerMarkerOnFreeId(markerSolB);

            markerSolC.hideObjects();
            bg.registerMarkerOnFreeId(markerSolC);

            markerRynna.hideObjects();
            bg.registerMarkerOnFreeId(markerRynna);

            markerSolD.hideObjects();
            bg.registerMarkerOnFreeId(markerSolD);

            markerZapalniczka.hideObjects();
            bg.registerMarkerOnFreeId(markerZapalniczka);

            NextStep();
        }

    }

    /// <summary>
    /// Objects are shown on every call, but the animation and the advance need both the first call
    /// and an assigned animatorProf.
    /// </summary>
    private void step01()
    {
        markerProfessor.showObjects();

        if (animatorProf && IsFirst())
        {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step01");
            animatorProf.SetInteger(customAnimation, 2);
            NextStep();
        }
    }

    /// <summary>
    /// Does not call NextStep, so the flow holds at this step until something outside this method
    /// advances it.
    /// </summary>
    private void stop()
    {
        if (IsFirst() && GlDeb.step) Debug.Log("Stop");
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
            textManager.playVoice("experiment-20T_step-01");
            StartCoroutine(NextStepOnEndAudio());
        }
    }

    private void step02()
    {
        if (IsFirst())
        {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step02");
            textManager.playVoice("experiment-20T_step-02");           
        }
        StartCoroutine(NextStepSec(0.5f));
        
    }

    private void step02a()
    {
        if (IsFirst()){

            // Next(0, 4) yields 0 to 3, picking one of four rotations of the tracker names. For
            // example, nr = 2 makes markerSolA show markerSolC and markerSolD show markerSolB.
            int nr = random.Next(0, 4);
            if (nr == 0){
                sA = "markerSolA";
                sB = "markerSolB";
                sC = "markerSolC";
                sD = "markerSolD";
            }
            else if (nr == 1){
                sA = "markerSolB";
                sB = "markerSolC";
                sC = "markerSolD";
                sD = "markerSolA";
            }
            else if (nr == 2){
                sA = "markerSolC";
                sB = "markerSolD";
                sC = "markerSolA";
                sD = "markerSolB";

            }
            else if (nr == 3){
                sA = "markerSolD";
                sB = "markerSolA";
                sC = "markerSolB";
                sD = "markerSolC";

            }
            if (GlDeb.step)
            {
                Debug.Log("Play SEQUENCE: step02b");
                Debug.Log("................. NR   " + nr);
            }
        }

        // These run on every call with the stored names, showing all seven markers before the step
        // waits for the voice to end.
        markerSolA.showObjects();
        markerSolA.showTracker(sA);
        markerSolB.showObjects();
        markerSolB.showTracker(sB);
        markerSolC.showObjects();
        markerSolC.showTracker(sC);
        markerSolD.showObjects();
        markerSolD.showTracker(sD);

        markerBagietka.showObjects();
        markerBagietka.showTracker("markerBagietka");

        markerRynna.showObjects();
        markerRynna.showTracker("markerRynna");

        markerZapalniczka.showObjects();
        markerZapalniczka.showTracker("markerZapalniczka");

        StartCoroutine(NextStepOnEndAudio());
    }

    private void step03()
    {
        if (IsFirst())
        {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step03a");
            textManager.playVoice("experiment-20T_step-03");
        }
        StartCoroutine(NextStepOnEndAudio());
    }
    private void step04()
    {
        if (IsFirst())
        {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step04");
            textManager.playVoice("experiment-20T_step-04");
        }
        StartCoroutine(NextStepOnEndAudio());
    }

    /// <summary>
    /// Builds the four markerRynna pairs and a blockConnection array of the same length once. On
    /// later calls, while no voice plays and stopSeq is clear, it accepts at most one new salt
    /// connection per call.
    /// </summary>
    private void step04a()
    {
        if (IsFirst())
        {
            matchConnections.Clear();

            matchConnections.Add(new Marker[] { markerRynna, markerSolA });
            matchConnections.Add(new Marker[] { markerRynna, markerSolB });
            matchConnections.Add(new Marker[] { markerRynna, markerSolC });
            matchConnections.Add(new Marker[] { markerRynna, markerSolD });

            blockConnection = new bool[matchConnections.Count];

            if (GlDeb.step) Debug.Log("Play SEQUENCE: step04a");
        }

        if (!textManager.voiceAudioSource.isPlaying && !stopSeq)
        {
            // Each branch below sets its blockConnection entry, and that array is passed back into
            // areConnected on every later call.
            bool[] match = areConnected(matchConnections, true,blockConnection);

            if (match[0] && !solA && !textManager.voiceAudioSource.isPlaying)
            {
                blockConnection[0] = true;
      
                stopSeq = true;
                // color is written at order before setSaltPos increments it; if markerSolB is
                // poured first, color[0] becomes Particle_zielony.
                color[order] = "Particle_czerwony";

                setSaltPos(saltPos[0]);
                solA = true;
                sequence2Sol1Rynna.Play();

                StartCoroutine(waitForEndSequenceAndAudio(sequence2Sol1Rynna));
            }
            else if (match[1] && !solB && !textManager.voiceAudioSource.isPlaying)
            {
                blockConnection[1] = true;
                stopSeq = true;
                color[order] = "Particle_zielony";

                setSaltPos(saltPos[1]);
                solB = true;
                StartCoroutine(waitForEndSequenceAndAudio(sequence3Sol2Rynna));
                sequence3Sol2Rynna.Play();

            }
            else if (match[2] && !solC && !textManager.voiceAudioSource.isPlaying)
            {
                blockConnection[2] = true;
                stopSeq = true;
                color[order] = "Particle_niebieski";
                // changeMat must be set before setSaltPos, because setSaltPos is where the
                // material swap happens.
                changeMat = true;

                setSaltPos(saltPos[2]);

                solC = true;
                StartCoroutine(waitForEndSequenceAndAudio(sequence4Sol3Rynna));
                sequence4Sol3Rynna.Play();

            }
            else if (match[3] && !solD && !textManager.voiceAudioSource.isPlaying)
            {
                blockConnection[3] = true;
                stopSeq = true;
                color[order] = "Particle_zolty";
                setSaltPos(saltPos[3]);
                solD = true;

                StartCoroutine(waitForEndSequenceAndAudio(sequence5Sol4Rynna));
                sequence5Sol4Rynna.Play();

            }

            else if (solA && solB && solC && solD)
            {
                // Reached only when no branch above fired; once all four flags are set, it starts
                // the 3 second delay to the next step.
                StartCoroutine(NextStepSec(3f));
            }
        }
    }
    /// <summary>
    /// Public so it can be called from outside this class; step04a stays blocked after each pour
    /// until this clears stopSeq.
    /// </summary>
    public void stopSeqFalse()
    {
        stopSeq = false;
    }
    /// <summary>
    /// The voice starts once, and the markerBagietka to markerRynna connection is tested on every
    /// call; the step advances when Sequence11BagietkaRynna ends.
    /// </summary>
    private void step04b()
    {
        if (IsFirst())
        {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step04b");
            textManager.playVoice("experiment-20T_step-14");
        }
        if (isConnected(markerBagietka, markerRynna))
        {
            Sequence11BagietkaRynna.Play();
            StartCoroutine(NextStepOnEndSequence(Sequence11BagietkaRynna));
        }
    }

    /// <summary>
    /// Same pattern as step04b, for markerZapalniczka and sequence6ZapalniczkaRynna.
    /// </summary>
    private void step05()
    {
        if (IsFirst())
        {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step05");
            textManager.playVoice("experiment-20T_step-05");
        }
        if (isConnected(markerZapalniczka, markerRynna))
        {
            sequence6ZapalniczkaRynna.Play();
            StartCoroutine(NextStepOnEndSequence(sequence6ZapalniczkaRynna));
        }
    }
    private void step06()
    {
        if (IsFirst())
        {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step06");
            textManager.playVoice("experiment-20T_step-07");

        }
        StartCoroutine(NextStepOnEndAudio());
    }

    /// <summary>
    /// The first call lights rynnaDummyParticle[3] with color[3], the last salt poured, and lowers
    /// fire to 2; the fourth call uses index 0.
    /// </summary>
    private void startFire()
    {
        if (GlDeb.step) Debug.Log("startFire ()     " + fire);
        setFlameColor(rynnaDummyParticle[fire], color[fire]);
        fire--;
    }

    /// <summary>
    /// Connecting markerSolD to the professor plays SequenceYeah and shows the Na label. In teacher
    /// mode the step waits for the sequence to end, otherwise for the voice.
    /// </summary>
    private void step07()
    {
        if (IsFirst())
        {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step07");
            textManager.playVoice("experiment-20T_step-08");

        }
        if (isConnected(markerSolD, markerProfessor))
        {
            SequenceYeah.Play();
            textManager.playSfx(SFXType.Marker2D);
            trackerNa.showTracker(0, textManager.texts["trackerSolNa"].text);
            if (GameStatic.teacherMode)
            {
                StartCoroutine(NextStepOnEndSequence(SequenceYeah));
            }
            else
            {
                StartCoroutine(NextStepOnEndAudio());
            }
        }
    }

    private void step08()
    {
        if (IsFirst())
        {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step08");
            textManager.playVoice("experiment-20T_step-09");

        }
        if (isConnected(markerSolB, markerProfessor))
        {
            // SequenceYeah was already played in step07, so it is rewound to the start before it
            // plays again.
            SequenceYeah.SetPlaybackTime(0);
            SequenceYeah.Play();
            textManager.playSfx(SFXType.Marker2D);
            trackerBa.showTracker(0, textManager.texts["trackerSolBa"].text);
            if (GameStatic.teacherMode)
            {
                StartCoroutine(NextStepOnEndSequence(SequenceYeah));
            }
            else
            {
                StartCoroutine(NextStepOnEndAudio());
            }
        }
    }

    private void step09()
    {
        if (IsFirst())
        {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step09");
            textManager.playVoice("experiment-20T_step-10");

        }
        if (isConnected(markerSolC, markerProfessor))
        {
            SequenceYeah.SetPlaybackTime(0);
            SequenceYeah.Play();
            textManager.playSfx(SFXType.Marker2D);
            trackerCu.showTracker(0, textManager.texts["trackerSolCu"].text);
            if (GameStatic.teacherMode)
            {
                StartCoroutine(NextStepOnEndSequence(SequenceYeah));
            }
            else
            {
                StartCoroutine(NextStepOnEndAudio());
            }
        }
    }
    /// <summary>
    /// Everything, including the Sr label, is done on the first call; the step then advances when
    /// the voice ends, with no connection needed.
    /// </summary>
    private void step10()
    {
        if (IsFirst())
        {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step10");
            textManager.playSfx(SFXType.Marker2D);
            trackerSr.showTracker(0, textManager.texts["trackerSolSr"].text);
            textManager.playVoice("experiment-20T_step-11");
        }
        StartCoroutine(NextStepOnEndAudio());
    }

    /// <summary>
    /// Moves a salt's object onto the boat slot for the current order, so the first salt connected
    /// goes to boatPos[0] whichever marker it was. It then advances order, which reaches 4 once all
    /// salts are placed.
    /// </summary>
    private void setSaltPos(GameObject solPos)
    {
        solPos.transform.position = boatPos[order].transform.position;

        if (changeMat)
        {
            changeMaterial(markerRynna);
        }

        order++;
    }

    /// <summary>
    /// Runs before order is incremented, so the target name uses order + 1; with order 2 it looks
    /// for S_sol_Plywak_003bialy. Every child renderer with that exact name gets matToSwap.
    /// </summary>
    private void changeMaterial(Marker m)
    {
        Renderer[] r = m.GetComponentsInChildren<Renderer>();
        foreach (Renderer re in r)
        {
            if (re.transform.name== "S_sol_Plywak_00"+(order+1)+"bialy")
            { 
                re.material = matToSwap;
            }
        }
        changeMat = false;
    }

    /// <summary>
    /// Passing true includes inactive children, which matters because the matching object is
    /// switched on here. Every descendant whose name equals particleColor is activated, the
    /// particle root included if its name matches.
    /// </summary>
    private void setFlameColor(GameObject particle, string particleColor)
    {
        Transform[] t = particle.GetComponentsInChildren<Transform>(true);
        foreach (Transform tr in t)
        {
            if (tr.name == particleColor)
            {
                tr.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Uses order - 1, the index of the most recently placed salt; after the first setSaltPos order
    /// is 1, so sequence7Sol1Lodka plays. With order 0 or above 4, nothing plays.
    /// </summary>
    private void sequenceSolLodka()
    {
        switch (order - 1)
        {
            case 0:
                sequence7Sol1Lodka.Play();
                break;
            case 1:
                sequence8Sol2Lodka.Play();
                break;
            case 2:
                sequence9Sol3Lodka.Play();
                break;
            case 3:
                sequence10Sol4Lodka.Play();
                break;
            default:
                break;
        }

    }

}
