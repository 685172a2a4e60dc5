/*
 * Runs a marker-driven experiment in which either the NaCl or the CuNO marker can be connected to
 * the crystallizer, and later steps follow that choice. After the cards are in view and the
 * markers are hidden and registered, an optional professor intro plays and each equipment marker
 * is revealed with its tracker. Connection steps then wait for a marker pairing and play the
 * matching USSequencer. step06 accepts either pairing and stores the choice in isNaCl, which
 * step07 and step08 read to build tracker labels and to pick the lighter sequence. The queue order
 * differs from the step numbering.
 */
using UnityEngine;
using System.Collections.Generic;

public class Exp06 : Experiment
{
    public USSequencer cylinderCrystallizer;
    
    public USSequencer NaClCrystallizer;
    public USSequencer CuNOCrystallizer;
    
    public USSequencer spatulaCrystallizer;

    public USSequencer lighterCrystallizerNaCl;
    public USSequencer lighterCrystallizerCuNO;

    public USSequencer bottleCrystallizer;
    public USSequencer handCrystallizer;

    public Marker NaClMarker;
    public Marker CuNOMarker;
    public Marker crystallizerMarker;
    public Marker spatulaMarker;
    public Marker lighterMarker;
    public Marker cylinderMarker;
    public Marker bottleMarker;

    public TrackerVert tracker_v1;

    /// <summary>
    /// Written only by step06, which sets it for the NaCl pairing. Left false, it makes step07 and
    /// step08 take the CuNO labels and lighterCrystallizerCuNO.
    /// </summary>
    bool isNaCl = false;//true=NaCl,false=CuNO3

    string customAnimation = "CustomAnimation";

    /// <summary>
    /// Filled by step06: index 0 pairs crystallizer with NaCl and index 1 pairs crystallizer with
    /// CuNO. The array that areConnected returns is read by these same indices.
    /// </summary>
    List<Marker[]> step06Connections = new List<Marker[]>();


    protected override void initialization()
    {
        base.initialization();

        addStep(waitForMarkers);     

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
        addStep(step04);
        addStep(step05);
        addStep(step06);   
        addStep(step07);

        // Run order follows the queue, not the numbers: step07 is followed by step03 and step03a,
        // then step11 and step11a, and only then step08 to step10.
        addStep(step03);
        addStep(step03a);

        addStep(step11);
        addStep(step11a);

        addStep(step08);
        addStep(step09);        
        addStep(step10);


        block = false;
    }

    /// <summary>
    /// Advances once the markers in view reach howMuchCards(). crystallizerMarker stays out of
    /// registration here; step02 instead links it to markerProfessor.
    /// </summary>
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

            CuNOMarker.hideObjects();
            bg.registerMarkerOnFreeId(CuNOMarker);
            cylinderMarker.hideObjects();
            bg.registerMarkerOnFreeId(cylinderMarker);
            lighterMarker.hideObjects();
            bg.registerMarkerOnFreeId(lighterMarker);
            NaClMarker.hideObjects();
            bg.registerMarkerOnFreeId(NaClMarker);
            bottleMarker.hideObjects();
            bg.registerMarkerOnFreeId(bottleMarker);
            spatulaMarker.hideObjects();
            bg.registerMarkerOnFreeId(spatulaMarker);

            NextStep();
        }
    }

    void step01()
    {
        markerProfessor.showObjects();
        // NextStep is reached only when animatorProf is set, so without a professor animator this
        // method never advances. The log line appears only when GlDeb.step is on.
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

    void stop()
    {
        // Only logs under GlDeb.step; with no NextStep call, this method does not move on to
        // step01a by itself.
        if (IsFirst())
        {
            if (GlDeb.step)
            {
                Debug.Log("Stop");
            }            
        }
    }

    void next()
    {
        NextStep();
    }

    void step01a()
    {
        if (IsFirst())
        {
            if (GlDeb.step)
            {
                Debug.Log("Play SEQUENCE: step01a");
            }
            textManager.playVoice("experiment-06_step-01");
            StartCoroutine(NextStepOnEndAudio());
        }
    }
    void step01b()
    {
        if (animatorProf && IsFirst())
        {
            animatorProf.SetInteger(customAnimation, 3);
        }
        sequenceExitProfesor.Play();
        StartCoroutine(NextStepOnEndSequence(sequenceExitProfesor));
    }
    void step02()
    {
        if (IsFirst())
        {
            textManager.playVoice("experiment-06_step-02");
        }
        // crystallizerMarker's objects stay hidden until step02b shows them with the crystallizer
        // tracker.
        crystallizerMarker.hideObjects();
        markerProfessor.reset();
        bg.changeObjectOnMarker(markerProfessor, crystallizerMarker);
        StartCoroutine(NextStepOnCheckPoint());
    }
    void step02a()
    {
        cylinderMarker.showObjects();
        cylinderMarker.showTracker("measuringCylinder");
        StartCoroutine(NextStepOnCheckPoint());
    }
    void step02b()
    {
        crystallizerMarker.showObjects();
        crystallizerMarker.showTracker("crystallizer");
        StartCoroutine(NextStepOnCheckPoint());
    }
    void step02c()
    {
        NaClMarker.showObjects();
        NaClMarker.showTracker("NaCl");
        StartCoroutine(NextStepOnCheckPoint());
    }
    void step02d()
    {
        CuNOMarker.showObjects();
        CuNOMarker.showTracker("CuNO32");
        StartCoroutine(NextStepOnCheckPoint());
    }
    void step02e()
    {
        spatulaMarker.showObjects();
        spatulaMarker.showTracker("spatula");
        StartCoroutine(NextStepOnCheckPoint());
    }
    void step02f()
    {
        lighterMarker.showObjects();
        lighterMarker.showTracker("lighter");
        StartCoroutine(NextStepOnCheckPoint());
    }
    void step02g()
    {
        bottleMarker.showObjects();
        bottleMarker.showTracker("bottleMarker");
        // The last reveal advances with NextStepOnEndAudio; the earlier reveals use
        // NextStepOnCheckPoint.
        StartCoroutine(NextStepOnEndAudio());
    }
    void step04()
    {
        if (IsFirst())
        {
            textManager.playVoice("experiment-06_step-04");
        }

        // Advancing needs the cylinder and crystallizer connected; it then waits on
        // NextStepOnEndSequence for the cylinder sequence.
        if (isConnected(cylinderMarker, crystallizerMarker))
        {
            cylinderCrystallizer.Play();
            StartCoroutine(NextStepOnEndSequence(cylinderCrystallizer));
        }
    }
    void step05()
    {
        if (IsFirst())
        {
            textManager.playVoice("experiment-06_step-05");
            textManager.playSfx(SFXType.Marker2D);
            tracker_v1.showTracker(0, textManager.texts["trackerBubble"].text);
        }
        StartCoroutine(NextStepOnEndAudio());     
    }
    void step06()
    {
        // The pair list and a blockConnection array of the same length, two entries, are built
        // under IsFirst(), before areConnected reads blockConnection below.
        if (IsFirst())
        {
            textManager.playVoice("experiment-06_step-06");

            if (GlDeb.step)
            {
                Debug.Log("Play SEQUENCE: step06");
            }
            step06Connections.Add(new Marker[] { crystallizerMarker, NaClMarker });
            step06Connections.Add(new Marker[] { crystallizerMarker, CuNOMarker });
            blockConnection = new bool[step06Connections.Count];
        }

        bool[] val = areConnected(step06Connections, true, blockConnection);

        // The branches are checked with else-if, so if both pairings report connected in the same
        // call, val is [true, true] and the NaCl branch wins: blockConnection[0] and isNaCl become
        // true.
        if (val[0])
        {
            blockConnection[0] = true;
            isNaCl = true;
            NaClCrystallizer.Play();
            StartCoroutine(NextStepOnEndSequence(NaClCrystallizer));
        }

        else if (val[1])
        {
            // The CuNO branch leaves isNaCl at its default false, which step07 and step08 read as
            // the CuNO choice.
            blockConnection[1] = true;
            CuNOCrystallizer.Play();
            StartCoroutine(NextStepOnEndSequence(CuNOCrystallizer));
        }

    }
    void step07()
    {
        if (IsFirst())
        {
            textManager.playVoice("experiment-06_step-07");

            // The label joins the trackerBubble text, " + ", and the chosen marker's text, so when
            // isNaCl is true it reads trackerBubble, " + ", then NaCl. step08 adds " + " and
            // trackerGaz to the same pattern.
            if (isNaCl)
            {
                textManager.playSfx(SFXType.Marker2D);
                tracker_v1.showTracker(0, textManager.texts["trackerBubble"].text + " + " + textManager.texts["NaCl"].text);
            }
            else
            {
                textManager.playSfx(SFXType.Marker2D);
                tracker_v1.showTracker(0, textManager.texts["trackerBubble"].text + " + " + textManager.texts["CuNO32"].text);
            }
        }

        // Advancing then needs the spatula and crystallizer markers connected.
        if (isConnected(spatulaMarker, crystallizerMarker))
        {
            spatulaCrystallizer.Play();
            StartCoroutine(NextStepOnEndSequence(spatulaCrystallizer));
        }
    }

    void step03()
    {
        // Though numbered 03, this runs after step07 and comes before step03a's
        // bottle-with-crystallizer check.
        if (IsFirst())
        {
            textManager.playVoice("experiment-06_step-03");
        }
        StartCoroutine(NextStepOnEndAudio());
    }
    void step03a()
    {
        if (isConnected(bottleMarker, crystallizerMarker))
        {
            bottleCrystallizer.Play();
            StartCoroutine(NextStepOnEndSequence(bottleCrystallizer));
        }
    }
    void step11()
    {
        // The hand sequence starts under IsFirst() with no marker check, unlike the connection
        // steps around it.
        if (IsFirst())
        {
            textManager.playVoice("experiment-06_step-11");
            handCrystallizer.Play();
        }

        StartCoroutine(NextStepOnEndSequence(handCrystallizer));   

    }
    void step11a()
    {
        StartCoroutine(NextStepOnEndAudio());
    }

    void step08()
    {
        if (IsFirst())
        {
            textManager.playVoice("experiment-06_step-08");
          
            if (isNaCl)
            {
                textManager.playSfx(SFXType.Marker2D);
                tracker_v1.showTracker(0, textManager.texts["trackerBubble"].text + " + " + textManager.texts["NaCl"].text + " + " + textManager.texts["trackerGaz"].text);
            }
            else
            {
                textManager.playSfx(SFXType.Marker2D);
                tracker_v1.showTracker(0, textManager.texts["trackerBubble"].text + " + " + textManager.texts["CuNO32"].text + " + " + textManager.texts["trackerGaz"].text);
            }
        }

        // isNaCl also picks which lighter sequence plays and which one NextStepOnEndSequence is
        // given.
        if (isConnected(lighterMarker, crystallizerMarker))
        {
            if (isNaCl)
            {
                lighterCrystallizerNaCl.Play();
                StartCoroutine(NextStepOnEndSequence(lighterCrystallizerNaCl));
            }
            else
            {
                lighterCrystallizerCuNO.Play();
                StartCoroutine(NextStepOnEndSequence(lighterCrystallizerCuNO));
            }
        }

    }

    /// <summary>
    /// step09 and step10 close the run with voice clips only, and each advances through
    /// NextStepOnEndAudio.
    /// </summary>
    void step09()
    {
        if (IsFirst())
        {
            textManager.playVoice("experiment-06_step-09");
        }
        StartCoroutine(NextStepOnEndAudio());
    }
    void step10()
    {
        if (IsFirst())
        {
            textManager.playVoice("experiment-06_step-10");
        }
        StartCoroutine(NextStepOnEndAudio());
    }
}
