/*
 * Runs one marker-driven experiment as a list of step methods queued in initialization and
 * advanced through NextStep and the NextStepOn helpers. First the cards must be in view, after
 * which the markers are hidden and registered. An optional professor intro follows, then the
 * crystallizer, pipette, KMnO4 and glycerine markers are revealed with their trackers. The
 * reaction needs three pairings in a fixed order: manganian with crystallizer, pipette with
 * glicerine, then pipette with crystallizer, and each one plays its USSequencer before the next
 * step. Tracker labels, the smoke sequence and the fireOff sequence close it.
 */
using UnityEngine;

public class Exp05 : Experiment
{
    public USSequencer manganianCrystallizer;
    public USSequencer glycerinePipette;
    public USSequencer pipetteCrystallizer;
    public USSequencer smokeStart;
    public USSequencer fireOff;

    public Marker manganianMarker;
    public Marker glicerineMarker;
    public Marker crystallizerMarker;
    public Marker pipetteMarker;

    public TrackerVert tracker_v1;

    string customAnimation = "CustomAnimation";

    protected override void initialization()
    {
        base.initialization();

        // Queue order is run order, so every reveal step sits before the connection steps that
        // test those markers.
        addStep(waitForMarkers);

        // The professor intro steps are added only when GameStatic.playIntroProfessor is true.
        if (GameStatic.playIntroProfessor)
        {
            addStep(step01);
            addStep(stop);
            addStep(step01a);
            addStep(step01aa);
            addStep(step01b);
        }
        // Without the intro, step03 comes straight after waitForMarkers and still pairs
        // crystallizerMarker with markerProfessor.
        addStep(step03);
        addStep(step03a);
        addStep(step03b);
        addStep(step04);
        addStep(step05);
        addStep(step06);
        addStep(step07);
        addStep(step08);
        addStep(step09);
        addStep(step09a);
        addStep(step10);

        block = false;
    }

    /// <summary>
    /// The count check runs on each call, and only the message and symbol setup sits under
    /// IsFirst(). With, say, 4 cards expected and 3 markers in view, nothing further happens until
    /// a fourth appears.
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

            // crystallizerMarker is not hidden or registered here; step03 hides it and links it to
            // markerProfessor through bg.changeObjectOnMarker.
            manganianMarker.hideObjects();
            bg.registerMarkerOnFreeId(manganianMarker);
            glicerineMarker.hideObjects();
            bg.registerMarkerOnFreeId(glicerineMarker);
            pipetteMarker.hideObjects();
            bg.registerMarkerOnFreeId(pipetteMarker);

            NextStep();
        }
    }

    void step01()
    {      
        markerProfessor.showObjects();
        // NextStep is reached only when animatorProf is set and IsFirst() is true, so without a
        // professor animator this method never advances the list.
        if (animatorProf && IsFirst())
        {
            animatorProf.SetInteger(customAnimation, 2);
            NextStep();
        }  
    }

    void stop()
    {
        // Only IsFirst() is called and NextStep never is, so this method does not move on to
        // step01a by itself.
        IsFirst();
    }
    void next()
    {
        NextStep();
    }

    void step01a()
    {
        if (IsFirst()) { 
            textManager.playVoice("experiment-05_step-01");
            StartCoroutine(NextStepOnEndAudio());
        }
    }
    void step01aa()
    {
        if (IsFirst())
        {
            textManager.playVoice("experiment-05_step-02");
            StartCoroutine(NextStepOnEndAudio());
        }
    }
    void step01b()
    {
        if (animatorProf && IsFirst())          
        {
            animatorProf.SetInteger(customAnimation, 3);
        }
        // The exit sequence plays whether or not animatorProf exists; only the animator value 3
        // depends on it.
        sequenceExitProfesor.Play();
        StartCoroutine(NextStepOnEndSequence(sequenceExitProfesor));
    }

    void step03()
    {
        if (IsFirst())
        {
            textManager.playVoice("experiment-05_step-03");
        }

        crystallizerMarker.hideObjects();
        bg.changeObjectOnMarker(markerProfessor, crystallizerMarker);
        markerProfessor.reset();
        StartCoroutine(NextStepOnCheckPoint());
    }
    void step03a()
    {
        crystallizerMarker.showObjects();
        crystallizerMarker.showTracker("evaporator");
        StartCoroutine(NextStepOnCheckPoint());
    }
    void step03b()
    {
        pipetteMarker.showObjects();
        pipetteMarker.showTracker("pipette");
        // The last reveal advances with NextStepOnEndAudio, while step03 and step03a use
        // NextStepOnCheckPoint.
        StartCoroutine(NextStepOnEndAudio());
    }
    void step04()
    {
        if (IsFirst())
        {
            textManager.playVoice("experiment-05_step-04");
        }
        manganianMarker.showObjects();
        manganianMarker.showTracker(Chemicals.KMnO4);
        StartCoroutine(NextStepOnEndAudio());
    }
    void step05()
    {
        if (IsFirst())
        {
            textManager.playVoice("experiment-05_step-05");
        }
        glicerineMarker.showObjects();
        glicerineMarker.showTracker(Chemicals.Gliceryna);
        StartCoroutine(NextStepOnEndAudio());
    }

    void step06()
    {
        if (IsFirst())
        {
            textManager.playVoice("experiment-05_step-06");
        }
        // Advancing needs manganian and crystallizer connected; the sequencer then plays and is
        // handed to NextStepOnEndSequence. step07 and step08 repeat this for pipette with
        // glicerine and for pipette with crystallizer.
        if (isConnected(manganianMarker, crystallizerMarker))
        {
            manganianCrystallizer.Play();
            StartCoroutine(NextStepOnEndSequence(manganianCrystallizer));          
        }
    }
    void step07()
    {
        if (IsFirst())
        {
            textManager.playVoice("experiment-05_step-07");
            textManager.playSfx(SFXType.Marker2D);
            // The label shows the KMNO4 text until step09 replaces it with the KMNO4+gli text.
            tracker_v1.showTracker(0, textManager.texts["KMNO4"].text);
        }

        if (isConnected(pipetteMarker, glicerineMarker))
        {
            glycerinePipette.Play();
            StartCoroutine(NextStepOnEndSequence(glycerinePipette));            
        }
    }
    void step08()
    {
        if (IsFirst())
        {
            textManager.playVoice("experiment-05_step-08");
        }

        if (isConnected(pipetteMarker, crystallizerMarker))
        {
            pipetteCrystallizer.Play();
            StartCoroutine(NextStepOnEndSequence(pipetteCrystallizer));
        }
    }
    void step09()
    {
        if (IsFirst())
        {
            textManager.playVoice("experiment-05_step-09");
            textManager.playSfx(SFXType.Marker2D);
            tracker_v1.showTracker(0, textManager.texts["KMNO4+gli"].text);
        }
       
        StartCoroutine(NextStepOnCheckPoint());
    }
    void step09a()
    {
        smokeStart.Play();
        StartCoroutine(NextStepOnEndAudio());
    }
    void step10()
    {
        if (IsFirst())
        {
            textManager.playVoice("experiment-05_step-10");
        }
        fireOff.Play();
        // Teacher mode advances through NextStepSec(14); otherwise it uses NextStepOnEndAudio like
        // the other voice steps.
        if (GameStatic.teacherMode)
        {
            StartCoroutine(NextStepSec(14));
        }
        else
        {
            StartCoroutine(NextStepOnEndAudio());
        }
    }
}
