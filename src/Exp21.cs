/*
 * Runs a marker-based experiment as a list of steps. After enough cards are seen, an optional
 * professor intro plays, and then the flask markers and the torch marker are revealed one per
 * checkpoint. The experiment alternates narration steps, which advance when the voice ends, with
 * steps that play a voice once and wait for the torch marker to touch a given flask, in the order
 * N, CO2, H, He, O. Each touch plays that pair's sequence, and the step advances when it ends. The
 * tracker methods show each flask's label with a sound at most once, each guarded by its own flag.
 */
using UnityEngine;

public class Exp21 : Experiment
{
    public USSequencer  sequence2TorchCO2;
    public USSequencer  sequence3TorchH;
    public USSequencer  sequence4TorchHe;
    public USSequencer  sequence5TorchN;
    public USSequencer  sequence6TorchO;
    public Marker       markerFlaskCO2;
    public Marker       markerFlaskH;
    public Marker       markerFlaskHe;
    public Marker       markerFlaskN;
    public Marker       markerFlaskO;
    public Marker       markerTorch;
    public TrackerVert  tracker_v2;
    public TrackerVert  tracker_v3;
    public TrackerVert  tracker_v4;
    public TrackerVert  tracker_v5;
    public TrackerVert  tracker_v6;

    /// <summary>
    /// Latch flags for the tracker methods: each is set on first show and never cleared, not even
    /// by the _hide methods.
    /// </summary>
    private bool    FlaskCO2 = false;
    private bool    FlaskH = false;
    private bool    FlaskHe = false;
    private bool    FlaskN = false;
    private bool    FlaskO = false;

    private string customAnimation = "CustomAnimation";

    /// <summary>
    /// Intro steps are added only when GameStatic.playIntroProfessor is true, so the step list is
    /// shorter without the intro.
    /// </summary>
    protected override void initialization()
    {
        base.initialization();

        addStep(new System.Action(waitForMarkers));

        if (GameStatic.playIntroProfessor)
        {
            addStep(new System.Action(step01));
            addStep(new System.Action(stop));
            addStep(new System.Action(step01a));
            addStep(new System.Action(step01b));
        }
        
        addStep(new System.Action(step02));     // ukazanie markerów
        addStep(new System.Action(step02a));    // ukazanie markerów -> O
        addStep(new System.Action(step02c));    // ukazanie markerów -> H
        addStep(new System.Action(step02d));    // ukazanie markerów -> CO2
        addStep(new System.Action(step02e));    // ukazanie markerów -> N
        addStep(new System.Action(step02f));    // ukazanie markerów -> He
        addStep(new System.Action(step02g));    // ostateczne ukazanie markerów i objaśnienie

        addStep (new System.Action (step03));

        addStep(new System.Action(step04));      
        addStep(new System.Action(step04a));

        addStep (new System.Action (step05));

        addStep(new System.Action(step06));

        addStep(new System.Action(step07));

        addStep(new System.Action(step08));

        addStep(new System.Action(step09));

        addStep (new System.Action (step10));

        addStep (new System.Action (step11));
        addStep (new System.Action (step12));

        block = false;
    }

    /// <summary>
    /// Waits until the number of markers in view reaches the card count from textManager, then
    /// hides each marker's objects and advances.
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

            // markerFlaskO is hidden but, unlike the other markers, not registered on a free id;
            // step02a places it through changeObjectOnMarker instead.
            markerFlaskO.hideObjects();

            markerFlaskCO2.hideObjects();
            bg.registerMarkerOnFreeId(markerFlaskCO2);

            markerFlaskH.hideObjects();
            bg.registerMarkerOnFreeId(markerFlaskH);

            markerFlaskHe.hideObjects();
            bg.registerMarkerOnFreeId(markerFlaskHe);

            markerFlaskN.hideObjects();
            bg.registerMarkerOnFreeId(markerFlaskN);

            markerTorch.hideObjects();
            bg.registerMarkerOnFreeId(markerTorch);

            NextStep();
        }

    }

    /// <summary>
    /// The animation and the advance need both the first call and an assigned animatorProf.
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
    /// No NextStep here, so the flow holds at this step until it is advanced from elsewhere.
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
            textManager.playVoice("experiment-21_step-01");
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step01a");
        }
        StartCoroutine(NextStepOnEndAudio());
        
    }
    /// <summary>
    /// Switches the professor animation once, then plays sequenceExitProfesor and moves on when
    /// that sequence ends.
    /// </summary>
    private void step01b()
    {
        if (animatorProf && IsFirst())
        {
            animatorProf.SetInteger(customAnimation, 3);
        }
        sequenceExitProfesor.Play();
        StartCoroutine(NextStepOnEndSequence(sequenceExitProfesor));
    }

    /// <summary>
    /// Hides the professor's objects and waits for the next checkpoint; step02a then hands that
    /// marker over to flask O.
    /// </summary>
    private void step02()
    {
        if (IsFirst())
        {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step02");
            textManager.playVoice("experiment-21_step-02");
        }
        markerProfessor.hideObjects();
        StartCoroutine(NextStepOnCheckPoint());
        
    }

    /// <summary>
    /// Flask O is put on the professor's marker with changeObjectOnMarker before markerProfessor is
    /// reset. This is the only place in this class that gives markerFlaskO a marker.
    /// </summary>
    private void step02a()
    {

        if (GlDeb.step) Debug.Log("Play SEQUENCE: step02a");
        bg.changeObjectOnMarker(markerProfessor, markerFlaskO);
        markerProfessor.reset();
        markerFlaskO.showObjects();
        markerFlaskO.showTracker("markerFlaskO");
        StartCoroutine(NextStepOnCheckPoint());
    }
    private void step02c()
    {
        if (GlDeb.step) Debug.Log("Play SEQUENCE: step02c");
        markerFlaskH.showObjects();
        markerFlaskH.showTracker("markerFlaskH");
        StartCoroutine(NextStepOnCheckPoint());
    }
    private void step02d()
    {
        if (GlDeb.step) Debug.Log("Play SEQUENCE: step02d");
        markerFlaskCO2.showObjects();
        markerFlaskCO2.showTracker("markerFlaskCO2");
        StartCoroutine(NextStepOnCheckPoint());
    }

    private void step02e()
    {
        if (GlDeb.step) Debug.Log("Play SEQUENCE: step02e");
        markerFlaskN.showObjects();
        markerFlaskN.showTracker("markerFlaskN");
        StartCoroutine(NextStepOnCheckPoint());
    }

    private void step02f()
    {
        if (GlDeb.step) Debug.Log("Play SEQUENCE: step02f");
        markerFlaskHe.showObjects();
        markerFlaskHe.showTracker("markerFlaskHe");
        StartCoroutine(NextStepOnCheckPoint());
    }

    /// <summary>
    /// The last reveal shows the torch and waits for the voice to end rather than for a checkpoint.
    /// </summary>
    private void step02g()
    {
        if (GlDeb.step) Debug.Log("Play SEQUENCE: step02g");
        markerTorch.showObjects();
        markerTorch.showTracker("markerTorch");
        StartCoroutine(NextStepOnEndAudio());
    }

    /// <summary>
    /// First interactive check: the voice starts once, and the torch to flask N connection is
    /// tested on every call. The step advances when sequence5TorchN ends.
    /// </summary>
    private void step03()
    {
            if (IsFirst())
            {
                if (GlDeb.step) Debug.Log("Play SEQUENCE: step03");
                textManager.playVoice("experiment-21_step-03");
            }
            
            if (isConnected(markerTorch, markerFlaskN))
            {
                sequence5TorchN.Play();
                StartCoroutine(NextStepOnEndSequence(sequence5TorchN));
            }
    }

    private void step04()
    {
        if(IsFirst())
        {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step04");
            textManager.playVoice("experiment-21_step-04");
        }
        StartCoroutine(NextStepOnEndAudio());
    }

    /// <summary>
    /// Only a 0.5 second pause, started on the first call alone.
    /// </summary>
    private void step04a()
    {
        if (IsFirst())
        {
            StartCoroutine(NextStepSec(0.5f));
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step04a");
        }
    }

    /// <summary>
    /// Same pattern as step03, for flask CO2 and sequence2TorchCO2.
    /// </summary>
    private void step05()
    {
        if (IsFirst())
        {
            textManager.playVoice("experiment-21_step-05");

            if (GlDeb.step) Debug.Log("Play SEQUENCE: step05");
        }

        if (isConnected(markerTorch, markerFlaskCO2))
        {
            sequence2TorchCO2.Play();
            StartCoroutine(NextStepOnEndSequence(sequence2TorchCO2));
        }
        
    }


    private void step06()
    {
        if (IsFirst())
        {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step06"); 
            textManager.playVoice("experiment-21_step-06");

        }
        StartCoroutine(NextStepOnEndAudio());
    }

    /// <summary>
    /// Same pattern as step03, for flask H and sequence3TorchH.
    /// </summary>
    private void step07()
    {
        if (IsFirst())
        {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step07");
            textManager.playVoice("experiment-21_step-07");

        }
        if (isConnected(markerTorch, markerFlaskH))
        {
            sequence3TorchH.Play();
            StartCoroutine(NextStepOnEndSequence(sequence3TorchH));
        }

    }

    private void step08()
    {
        if (IsFirst())
        {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step08");
   
            textManager.playVoice("experiment-21_step-08");

        }
        StartCoroutine(NextStepOnEndAudio());
    }

    /// <summary>
    /// Same pattern as step03, for flask He and sequence4TorchHe.
    /// </summary>
    private void step09()
    {
        if (IsFirst())
        {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step09");

            textManager.playVoice("experiment-21_step-09");

        }
        if (isConnected(markerTorch, markerFlaskHe))
        {
            sequence4TorchHe.Play();
            StartCoroutine(NextStepOnEndSequence(sequence4TorchHe));
        }

    }

    private void step10()
    {
        if (IsFirst())
        {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step10");
            textManager.playVoice("experiment-21_step-10");

        }
        StartCoroutine(NextStepOnEndAudio());
    }

    /// <summary>
    /// Last interactive step, for flask O, which sits on the professor's former marker since
    /// step02a.
    /// </summary>
    private void step11()
    {
        if (IsFirst())
        {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step11");
            textManager.playVoice("experiment-21_step-11");

        }
        if (isConnected(markerTorch, markerFlaskO))
        {
            sequence6TorchO.Play();
            StartCoroutine(NextStepOnEndSequence(sequence6TorchO));
        }
    }

    /// <summary>
    /// Closing narration; advances when the voice ends.
    /// </summary>
    private void step12()
    {
        if (IsFirst())
        {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step12");
            textManager.playVoice("experiment-21_step-12");
        }
        StartCoroutine(NextStepOnEndAudio());
    }

    /// <summary>
    /// Shows the CO2 label in slot 0 of tracker_v2 with a sound, only the first time it is called.
    /// </summary>
    private void trackerFlaskCO2()
    {
        if (GlDeb.step && IsFirst()) Debug.Log("Play: trackerFlaskCO2");
        if (!FlaskCO2)
        {
            FlaskCO2 = true;
            textManager.playSfx(SFXType.Marker2D);
            tracker_v2.showTracker(0, textManager.texts["trackerFlaskCO2"].text);
        }
    }

    /// <summary>
    /// Hides slot 0 only; FlaskCO2 stays true, so calling trackerFlaskCO2 again will not show the
    /// label again.
    /// </summary>
    private void trackerFlaskCO2_hide()
    {
        
                tracker_v2.hideTracker(0);
        
    }

    /// <summary>
    /// Same once-only pattern as trackerFlaskCO2, using FlaskH and tracker_v3.
    /// </summary>
    private void trackerFlaskH()
    {
        if (GlDeb.step && IsFirst()) Debug.Log("Play: trackerFlaskH");
        if (!FlaskH)
        {
            FlaskH = true;
            textManager.playSfx(SFXType.Marker2D);
            tracker_v3.showTracker(0,textManager.texts["trackerFlaskH"].text);
        }
    }

    /// <summary>
    /// Hides the label but leaves FlaskH set, so it is not shown again.
    /// </summary>
    private void trackerFlaskH_hide()
    {
        
            
                tracker_v3.hideTracker(0);
            
        
    }

    /// <summary>
    /// Same once-only pattern, using FlaskHe and tracker_v4.
    /// </summary>
    private void trackerFlaskHe()
    {
        if (GlDeb.step && IsFirst()) Debug.Log("Play: trackerFlaskHe");
        if (!FlaskHe)
        {
            FlaskHe = true;
            textManager.playSfx(SFXType.Marker2D);
            tracker_v4.showTracker(0,textManager.texts["trackerFlaskHe"].text);
        }
    }

    /// <summary>
    /// Hides the label but leaves FlaskHe set.
    /// </summary>
    private void trackerFlaskHe_hide()
    {
        
            
                tracker_v4.hideTracker(0);
            
        
    }

    /// <summary>
    /// Same once-only pattern, using FlaskN and tracker_v5.
    /// </summary>
    private void trackerFlaskN()
    {
        if (GlDeb.step && IsFirst()) Debug.Log("Play: trackerFlaskN");
        if (!FlaskN)
        {
            FlaskN = true;
            textManager.playSfx(SFXType.Marker2D);
            tracker_v5.showTracker(0, textManager.texts["trackerFlaskN"].text);
        }
    }

    /// <summary>
    /// Hides the label but leaves FlaskN set.
    /// </summary>
    private void trackerFlaskN_hide()
    {
       
            
                tracker_v5.hideTracker(0);
            
        
    }

    /// <summary>
    /// Same once-only pattern, using FlaskO and tracker_v6.
    /// </summary>
    private void trackerFlaskO()
    {
        if (GlDeb.step && IsFirst()) Debug.Log("Play: trackerFlaskO");
        if (!FlaskO)
        {
            FlaskO = true;
            textManager.playSfx(SFXType.Marker2D);
            tracker_v6.showTracker(0,textManager.texts["trackerFlaskO"].text);
        }
    }
    /// <summary>
    /// Hides the label but leaves FlaskO set.
    /// </summary>
    private void trackerFlaskO_hide()
    {
        
            
                tracker_v6.hideTracker(0);
            
        
    }

}
