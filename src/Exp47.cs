/*
 * Runs a marker-card distillation lesson. The learner first connects the distiller and then the
 * cooler to the mantle, then fills three flasks one after another; each fill ends by showing the
 * mantle to the professor. matchConnections holds the three mantle-flask pairs, and the inherited
 * blockConnection array remembers which flasks are taken, so step05, step06 and step07_1 each
 * accept only a flask not used before. Each professor step finds the flask sequence that has
 * already run by checking RunningTime. It then records that flask in flags that the following
 * tracker step uses to label that flask.
 */
using UnityEngine;
using System.Collections.Generic;


public class Exp47 : Experiment {

    /// <summary>
    /// Sequences 5, 7 and 9 play for a flask's first, second and third fill. The two Professor
    /// sequences belong to the mantle-professor steps.
    /// </summary>
    public USSequencer sequence1DistillerMantle;
    public USSequencer sequence2MantleCooler;
    public USSequencer sequence5FlaskAPrzelewanie;
    public USSequencer sequence5FlaskBPrzelewanie;
    public USSequencer sequence5FlaskCPrzelewanie;
    public USSequencer sequence7FlaskAPrzelewanie;
    public USSequencer sequence7FlaskBPrzelewanie;
    public USSequencer sequence7FlaskCPrzelewanie;
    public USSequencer sequence9FlaskAPrzelewanie;
    public USSequencer sequence9FlaskBPrzelewanie;
    public USSequencer sequence9FlaskCPrzelewanie;
    public USSequencer SequenceProfessorMantleOFF;
    public USSequencer SequenceProfessorMantleON;

    public Marker markerMantle;
    public Marker markerFlaskA;
    public Marker markerFlaskB;
    public Marker markerFlaskC;
    public Marker markerCooler;
    public Marker markerDistiller;

    /// <summary>
    /// Label trackers for flasks A, B and C, in that order.
    /// </summary>
    public TrackerVert tracker_v1;
    public TrackerVert tracker_v2;
    public TrackerVert tracker_v3;

    /// <summary>
    /// Hidden in each professor step and shown again by enabletext.
    /// </summary>
    public GameObject Text;

    /// <summary>
    /// Set when a flask is chosen in any fill step and never cleared, so once step05 has run, one
    /// of these stays true for the rest of the lesson.
    /// </summary>
    private bool A = false;
    private bool B = false;
    private bool C = false;

    /// <summary>
    /// Set in step07_a for the flask whose second-fill sequence has run; step07_b labels only that
    /// flask.
    /// </summary>
    private bool A2 = false;
    private bool B2 = false;
    private bool C2 = false;

    /// <summary>
    /// Set in step07_2 for the flask whose third-fill sequence has run; step08 labels only that
    /// flask.
    /// </summary>
    private bool A3 = false;
    private bool B3 = false;
    private bool C3 = false;


    private string customAnimation = "CustomAnimation";
    /// <summary>
    /// The three mantle-flask pairs, built once in step05 and reused by step06 and step07_1.
    /// Indices 0 to 2 stand for flasks A to C.
    /// </summary>
    private List<Marker[]> matchConnections = new List<Marker[]>();


    /// <summary>
    /// Steps in order: card check and intro, assembly (step03 group), first fill (step05 group),
    /// second fill (step06, step07_a, step07_b), third fill (step07_1, step07_2, step08), and a
    /// closing voice line (step09).
    /// </summary>
    override protected void initialization()
    {
        base.initialization();

        addStep(waitForMarkers);
        addStep(step01);
        addStep(stop);
        addStep(step01a);
        addStep(step02);
        addStep(step03);
        addStep(step03a);
        addStep(step03c);
        addStep(step03d);
        addStep(step03e);
        addStep(step03_1);
        addStep(step03_2);

        addStep(step05);
        addStep(step05_b);
        addStep(step05_1);
        addStep(step06);

        addStep(step07_a);
        addStep(step07_b);
        addStep(step07_1);
        addStep(step07_2);
        addStep(step08);

        addStep(step09);

      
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

        // Moves on once the number of markers in view reaches the card count reported by
        // textManager. All seven markers are hidden and registered before any of them is revealed.
        if (bg.getMarkerNumberInView() >= textManager.howMuchCards())
        {
            textManager.hideSymbol(SymbolType.SymbolIntro);
            markerProfessor.hideObjects();
            bg.registerMarkerOnFreeId(markerProfessor);
            markerFlaskA.hideObjects();
            bg.registerMarkerOnFreeId(markerFlaskA);
            markerFlaskB.hideObjects();
            bg.registerMarkerOnFreeId(markerFlaskB);
            markerFlaskC.hideObjects();
            bg.registerMarkerOnFreeId(markerFlaskC);
            markerCooler.hideObjects();
            bg.registerMarkerOnFreeId(markerCooler);
            markerMantle.hideObjects();
            bg.registerMarkerOnFreeId(markerMantle);
            markerDistiller.hideObjects();
            bg.registerMarkerOnFreeId(markerDistiller);

            this.NextStep();
        }
    }

    void step01()
    {
        this.markerProfessor.showObjects();

        // Advances only if animatorProf exists; otherwise every call to step01 repeats without
        // moving on.
        if ((animatorProf != null) && (this.IsFirst()))
        {
            this.animatorProf.SetInteger(this.customAnimation, 2);
            this.NextStep();
        }
    }

    /// <summary>
    /// Never calls NextStep, so the lesson waits here until NextStep is called from outside this
    /// step; next is the member here that calls it without any condition.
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
            this.textManager.playVoice("experiment-47_step-01");
            StartCoroutine(NextStepOnEndAudio());

        }
    }

    void step02()
    {
      

        if (this.IsFirst())
        {
            if (GlDeb.step)
            { Debug.Log("Play SEQUENCE: step02"); }

            this.textManager.playVoice("experiment-47_step-02");

        }

        StartCoroutine(NextStepOnEndAudio());
    }

    void step03()
    {
        if (this.IsFirst())
        {
            if (GlDeb.step)
            { Debug.Log("Play SEQUENCE: step03"); }

            this.textManager.playVoice("experiment-47_step-03");

        }

        StartCoroutine(NextStepOnCheckPoint());
    }

    void step03a()
    {
        if (this.IsFirst())
        {
            if (GlDeb.step)
            { Debug.Log("Play SEQUENCE: step03a"); }

            // The reveal steps show one card each (the distiller, then the cooler), then all three
            // flasks together, then the mantle.
            markerDistiller.showObjects();
			markerDistiller.showTracker("markerDistiller");

            StartCoroutine(NextStepOnCheckPoint());
        }
    }

    void step03c()
    {
        if (this.IsFirst())
        {
            if (GlDeb.step)
            { Debug.Log("Play SEQUENCE: step03c"); }

            markerCooler.showObjects();
			markerCooler.showTracker("markerCooler");

            StartCoroutine(NextStepOnCheckPoint());
        }
    }

    void step03d()
    {
        if (this.IsFirst())
        {
            if (GlDeb.step)
            { Debug.Log("Play SEQUENCE: step03d"); }

            markerFlaskA.showObjects();
			markerFlaskA.showTracker("markerFlaskA");

            markerFlaskB.showObjects();
			markerFlaskB.showTracker("markerFlaskB");

            markerFlaskC.showObjects();
			markerFlaskC.showTracker("markerFlaskC");

            StartCoroutine(NextStepOnCheckPoint());
        }
    }

    void step03e()
    {
        if (this.IsFirst())
        {
            if (GlDeb.step)
            { Debug.Log("Play SEQUENCE: step03b"); }

            markerMantle.showObjects();
			markerMantle.showTracker("markerMantle");

            // The mantle reveal waits for the end of the audio, not a checkpoint, before the
            // connection steps start.
            StartCoroutine(NextStepOnEndAudio());
        }
    }

    void step03_1()
    {
        if (this.IsFirst())
        {
            if (GlDeb.step)
            { Debug.Log("Play SEQUENCE: step03_1"); }

            this.textManager.playVoice("experiment-47_step-04");

        }

        // Tested on every call. Once the distiller and mantle cards are connected, their animation
        // plays and the step ends when that sequence ends.
        if (isConnected(this.markerDistiller, this.markerMantle))
        {
            sequence1DistillerMantle.Play();
            StartCoroutine(NextStepOnEndSequence(sequence1DistillerMantle));
            

        }
    }
  

	void unregisterMarkerDistiller(){
		bg.unregisterMarker(this.markerDistiller);
		this.markerDistiller.reset();
	}


    void step03_2()
    {
        if (this.IsFirst())
        {
            if (GlDeb.step)
            { Debug.Log("Play SEQUENCE: step03_2"); }

            this.textManager.playVoice("experiment-47_step-10");

        }

        // Follows the same pattern as step03_1, this time for the mantle-cooler pair.
        if (isConnected(this.markerMantle, this.markerCooler))
        {
            sequence2MantleCooler.Play();
            StartCoroutine(NextStepOnEndSequence(sequence2MantleCooler));
        }
    }


    /// <summary>
    /// First fill. Voice 11 plays, and the three mantle-flask pairs are built once with
    /// blockConnection all false. A connected flask claims its index, sets its flag and plays its
    /// first-fill sequence, and the step ends when that sequence ends. Example: connecting flask B
    /// sets blockConnection[1] and B, so step06 and step07_1 can no longer pick B.
    /// </summary>
    void step05()
    {
        if (this.IsFirst())
        {
            if (GlDeb.step)
            { Debug.Log("Play SEQUENCE: step05"); }
            this.textManager.playVoice("experiment-47_step-11");

            this.matchConnections.Add(new Marker[] { this.markerMantle, this.markerFlaskA });
            this.matchConnections.Add(new Marker[] { this.markerMantle, this.markerFlaskB });
            this.matchConnections.Add(new Marker[] { this.markerMantle, this.markerFlaskC });
            this.blockConnection = new bool[this.matchConnections.Count];

        }



		bool[] matches = areConnected(this.matchConnections, true, this.blockConnection);


		// The cooler is unregistered and reset on every call of this step, not only the first.
		bg.unregisterMarker(this.markerCooler);
		this.markerCooler.reset();

        if (matches[0])
        {
            this.blockConnection[0] = true;
            A= true;
            this.sequence5FlaskAPrzelewanie.Play();
            StartCoroutine(NextStepOnEndSequence(sequence5FlaskAPrzelewanie));

           

        }
        else if (matches[1])
        {
            this.blockConnection[1] = true;
            B = true;
            this.sequence5FlaskBPrzelewanie.Play();
            StartCoroutine(NextStepOnEndSequence(sequence5FlaskBPrzelewanie));

           

        }
        else if (matches[2])
        {
            this.blockConnection[2] = true;
            C= true;
            this.sequence5FlaskCPrzelewanie.Play();
            StartCoroutine(NextStepOnEndSequence(sequence5FlaskCPrzelewanie));

            

        }
    }

    void step05_b()
    {
        if (this.IsFirst())
        {
            if (GlDeb.step)
            { Debug.Log("Play SEQUENCE: step05_b"); }

            this.textManager.playVoice("experiment-47_step-05");
        }


        // Showing the mantle to the professor turns the mantle on, plays voice 06, hides Text, and
        // plays again the first-fill sequence that has already run, ending the step when it
        // finishes.
        if (isConnected(this.markerMantle, this.markerProfessor))
        {

            this.SequenceProfessorMantleON.Play();
            this.textManager.playVoice("experiment-47_step-06");
            this.Text.SetActive(false);

            // The flask whose sequence was started in step05 is found by a RunningTime above zero,
            // checking A, then B, then C.
            if (sequence5FlaskAPrzelewanie.RunningTime > 0f)
            {
                sequence5FlaskAPrzelewanie.Play();
                StartCoroutine(NextStepOnEndSequence(sequence5FlaskAPrzelewanie));
            }
            else if (sequence5FlaskBPrzelewanie.RunningTime > 0f)
            {
                sequence5FlaskBPrzelewanie.Play();
                StartCoroutine(NextStepOnEndSequence(sequence5FlaskBPrzelewanie));
            }

            else if (sequence5FlaskCPrzelewanie.RunningTime > 0f)
            {
                sequence5FlaskCPrzelewanie.Play();
                StartCoroutine(NextStepOnEndSequence(sequence5FlaskCPrzelewanie));
            }
        }

    }



    /// <summary>
    /// Labels the chosen flask's tracker with the "poziom1" text. At this point A, B and C can only
    /// have been set by the single match in step05.
    /// </summary>
    void step05_1()
    {
        if (this.IsFirst())
        {
            if (GlDeb.step)
            { Debug.Log("Play SEQUENCE: step05_1"); }


            if (A == true)
            {
                this.tracker_v1.showTracker(0, this.textManager.texts["poziom1"].text);
            }

            if (B == true)
            {
                this.tracker_v2.showTracker(0, this.textManager.texts["poziom1"].text);
            }

            if (C == true)
            {
                this.tracker_v3.showTracker(0, this.textManager.texts["poziom1"].text);
            }
        }


        StartCoroutine(NextStepOnEndAudio());
    }

    void step06()
    {
        if (this.IsFirst())
        {
            if (GlDeb.step)
            { Debug.Log("Play SEQUENCE: step06"); }

        }


        // The second fill reuses the same pairs and block array, so the flask from step05 stays
        // blocked and only the other two can match.
        bool[] matches = areConnected(this.matchConnections, true, this.blockConnection);
        if (matches[0])
        {
            this.blockConnection[0] = true;
            A = true;
            this.sequence7FlaskAPrzelewanie.Play();
            StartCoroutine(NextStepOnEndSequence(sequence7FlaskAPrzelewanie));
           

        }
        else if (matches[1])
        {
            this.blockConnection[1] = true;
            B = true;
            this.sequence7FlaskBPrzelewanie.Play();
            StartCoroutine(NextStepOnEndSequence(sequence7FlaskBPrzelewanie));
            
        }

        else if (matches[2])
        {
            this.blockConnection[2] = true;
            C = true;
            this.sequence7FlaskCPrzelewanie.Play();
            StartCoroutine(NextStepOnEndSequence(sequence7FlaskCPrzelewanie));

            



        }
    }



    void step07_a()
    {
        if (this.IsFirst())
        {
            if (GlDeb.step)
            { Debug.Log("Play SEQUENCE: step07_a"); }


        }


        // Same check as step05_b, but the professor sequence is first rewound to zero so it
        // replays from the start. The flask is recorded in A2, B2 or C2 because A, B and C may
        // already hold the first flask.
        if (isConnected(this.markerMantle, this.markerProfessor))
        {

			this.SequenceProfessorMantleON.SetPlaybackTime(0f);
            this.SequenceProfessorMantleON.Play();
            this.textManager.playVoice("experiment-47_step-07");
            this.Text.SetActive(false);

            if (sequence7FlaskAPrzelewanie.RunningTime > 0f)
            {
                this.A2 = true;
                sequence7FlaskAPrzelewanie.Play();
                StartCoroutine(NextStepOnEndSequence(sequence7FlaskAPrzelewanie));
            }
            else if (sequence7FlaskBPrzelewanie.RunningTime > 0f)
            {
                this.B2 = true;
                sequence7FlaskBPrzelewanie.Play();
                StartCoroutine(NextStepOnEndSequence(sequence7FlaskBPrzelewanie));
            }

            else if (sequence7FlaskCPrzelewanie.RunningTime > 0f)
            {
                this.C2 = true;
                sequence7FlaskCPrzelewanie.Play();
                StartCoroutine(NextStepOnEndSequence(sequence7FlaskCPrzelewanie));
            }
        }

    }


    void step07_b()
    {
        if (this.IsFirst())
        {
            if (GlDeb.step)
            { Debug.Log("Play SEQUENCE: step07_b"); }


            // Uses A2 to C2 instead of A to C, because the first flask's flag is still set and
            // would get this label as well.
            if (A2 == true)
            {
                this.tracker_v1.showTracker(0, this.textManager.texts["poziom2"].text);
            }

            if (B2 == true)
            {
                this.tracker_v2.showTracker(0, this.textManager.texts["poziom2"].text);
            }

            if (C2 == true)
            {
                this.tracker_v3.showTracker(0, this.textManager.texts["poziom2"].text);
            }
        }

        StartCoroutine(NextStepOnEndAudio());
    }



    void step07_1()
    {
        if (this.IsFirst() && GlDeb.step)
        { Debug.Log("Play SEQUENCE: step07_1"); }


        // Third fill: with two pairs already blocked, only the remaining flask can match.
        bool[] matches = areConnected(this.matchConnections, true, this.blockConnection);
        if (matches[0])
        {
            this.blockConnection[0] = true;
            A = true;
            this.sequence9FlaskAPrzelewanie.Play();
            StartCoroutine(NextStepOnEndSequence(sequence9FlaskAPrzelewanie));
            

        }
        else if (matches[1])
        {
            this.blockConnection[1] = true;
            B = true;
            this.sequence9FlaskBPrzelewanie.Play();
            StartCoroutine(NextStepOnEndSequence(sequence9FlaskBPrzelewanie));
          

        }

        else if (matches[2])
        {
            this.blockConnection[2] = true;
            C = true;
            this.sequence9FlaskCPrzelewanie.Play();
            StartCoroutine(NextStepOnEndSequence(sequence9FlaskCPrzelewanie));

           

        }
    }

    void step07_2()
    {
        if (this.IsFirst())
        {
            if (GlDeb.step)
            { Debug.Log("Play SEQUENCE: step05_b"); }
        }



        // Third mantle-professor check. It plays voice 08 and records the flask in A3, B3 or C3
        // for step08.
        if (isConnected(this.markerMantle, this.markerProfessor))
        {
            this.textManager.playVoice("experiment-47_step-08");
            this.SequenceProfessorMantleON.SetPlaybackTime(0f);
            this.SequenceProfessorMantleON.Play();

            if (sequence9FlaskAPrzelewanie.RunningTime > 0f)
            {
                this.A3 = true;
                sequence9FlaskAPrzelewanie.Play();
                StartCoroutine(NextStepOnEndSequence(sequence9FlaskAPrzelewanie));
            }
            else if (sequence9FlaskBPrzelewanie.RunningTime > 0f)
            {
                this.B3 = true;
                sequence9FlaskBPrzelewanie.Play();
                StartCoroutine(NextStepOnEndSequence(sequence9FlaskBPrzelewanie));
            }
            else if (sequence9FlaskCPrzelewanie.RunningTime > 0f)
            {
                this.C3 = true;
                sequence9FlaskCPrzelewanie.Play();
                StartCoroutine(NextStepOnEndSequence(sequence9FlaskCPrzelewanie));
            }
        }

    }

    void step08()
    {
        if (this.IsFirst())
        {
            if (GlDeb.step)
            { Debug.Log("Play SEQUENCE: step08"); }


            // Labels only the third flask, using the "poziom3" text.
            if (A3 == true)
            {
                this.tracker_v1.showTracker(0, this.textManager.texts["poziom3"].text);
            }

            if (B3 == true)
            {
                this.tracker_v2.showTracker(0, this.textManager.texts["poziom3"].text);
            }

            if (C3 == true)
            {
                this.tracker_v3.showTracker(0, this.textManager.texts["poziom3"].text);
            }

        }


        StartCoroutine(NextStepOnEndAudio());
    }

    void step09()
    {
        if (this.IsFirst())
        {
            if (GlDeb.step)
            { Debug.Log("Play SEQUENCE: step09"); }



            this.textManager.playVoice("experiment-47_step-09");

        }

        // The lesson ends when the step-09 voice line finishes.
        StartCoroutine(NextStepOnEndAudio());
    }



    void enabletext()
    {
        this.Text.SetActive(true);
    }

}
