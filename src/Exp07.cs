/*
 * Runs a marker-driven experiment whose connection steps mostly target markerMieszadloMagnetyczne.
 * initialization queues the steps and, depending on GameStatic.scale and cameraMode, may override
 * the particle emitter's size and lifetime. Once the cards are in view and the markers are hidden
 * and registered, an optional professor intro plays and eight markers are revealed one by one with
 * trackers. Each connection step then waits for one pairing, plays its USSequencer and hands it to
 * NextStepOnEndSequence. The three steps after the first pairing each drop the marker used just
 * before. tracker1 labels follow the metanol, KwasBorowy and KwasSiarkowy sequences.
 */
using UnityEngine;

public class Exp07: Experiment
{
    public USSequencer sequence1FlaskReduktorPlaszcz;
    public USSequencer sequence2PlaszczMieszadlo;
    public USSequencer sequence3MieszadelkoMieszadlo;
    public USSequencer sequence4MetanolMieszadlo;
    public USSequencer sequence5MieszadloKwasBorowy;
    public USSequencer sequence6MieszadloKwasSiarkowy;
    public USSequencer sequence7MieszadloON;
    public USSequencer sequence8LighterMieszadlo;

    public Marker markerFlaskReduktor;
    public Marker markerKwasBorowy;
    public Marker markerKwasSiarkowy;
    public Marker markerLighter;
    public Marker markerMetanol;
    public Marker markerMieszadelko;
    public Marker markerMieszadloMagnetyczne;
    public Marker markerPlaszcz;

    public TrackerVert tracker1;
    /// <summary>
    /// Legacy particle emitter, where minEnergy and maxEnergy bound each particle's lifetime.
    /// initialization overrides them, together with maxSize, at extreme scales.
    /// </summary>
    public ParticleEmitter emitter;

    string customAnimation = "CustomAnimation";

    protected override void initialization()
    {
        base.initialization();

        // Steps run in the order queued, so all eight reveals come before step03's first pairing
        // check.
        addStep(waitForMarkers);

        // The professor intro steps are added only when GameStatic.playIntroProfessor is true.
        if (GameStatic.playIntroProfessor)
        {
            addStep(step01);
            addStep(stop);
            addStep(step01a);
            addStep(step01b);
        }

        // Voice clips run one number ahead of the method names from step020 on: step020 plays
        // experiment-07_step-03, step03 plays step-04, and step10 plays step-11.
        addStep(step02);
        addStep(step020);
        addStep(step02_0);//flask
        addStep(step02_1);
        addStep(step02_2);
        addStep(step02_4);//mieszadelko
        addStep(step02_5);//metanol
        addStep(step02_6);//kw borowy
        addStep(step02_7);//kwas siarkowy
        addStep(step02_7a);//lighter
        addStep(step03);
        addStep(step04);
        addStep(step04b);//mieszadelko
        addStep(step05);//metanol
        addStep(step05_a);
        addStep(step06);//Acid Bor
        addStep(step06_a);
        addStep(step07);//Acid Sulfuric
        addStep(step07_a);
        addStep(step08);//On!
        addStep(step08_a);
        addStep(step09);//lighter
        addStep(step09_a);
        addStep(step10);//outro        

        block = false;

        // Large scale counts only in camera mode. At scale 1.5 with cameraMode on, maxSize becomes
        // 1 and energy spans 0.55 to 1.1. At scale 1.5 without cameraMode, or at any scale from
        // 0.9 to 1.3 inclusive, the emitter keeps its existing values.
        if (GameStatic.scale > 1.3 && GameStatic.cameraMode)
        {
            emitter.maxSize = 1f;
            emitter.minEnergy = 0.55f;
            emitter.maxEnergy = 1.1f;
        }

        // The two ranges never overlap, so at most one block applies. Below 0.9, for example at
        // scale 0.8, particles get maxSize 0.55 and an energy range of 0.5 to 0.62.
        if (GameStatic.scale < 0.9)
        {
            emitter.maxSize = 0.55f;
            emitter.minEnergy = 0.5f;
            emitter.maxEnergy = 0.62f;
        }
    }
    /// <summary>
    /// Advances once the markers in view reach howMuchCards(). The count check runs on each call,
    /// while the intro message setup sits under IsFirst(). With, say, 8 cards expected and 7 in
    /// view, it keeps waiting.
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

            // markerFlaskReduktor is hidden but, unlike the other markers, not registered here;
            // step02_0 links it to markerProfessor through bg.changeObjectOnMarker.
            markerFlaskReduktor.hideObjects();
            markerKwasBorowy.hideObjects();
            bg.registerMarkerOnFreeId(markerKwasBorowy);
            markerLighter.hideObjects();
            bg.registerMarkerOnFreeId(markerLighter);
            markerKwasSiarkowy.hideObjects();
            bg.registerMarkerOnFreeId(markerKwasSiarkowy);
            markerMetanol.hideObjects();
            bg.registerMarkerOnFreeId(markerMetanol);
            markerMieszadelko.hideObjects();
            bg.registerMarkerOnFreeId(markerMieszadelko);
            markerMieszadloMagnetyczne.hideObjects();
            bg.registerMarkerOnFreeId(markerMieszadloMagnetyczne);
            markerPlaszcz.hideObjects();
            bg.registerMarkerOnFreeId(markerPlaszcz);

            NextStep();
        }
    }

    void next_step()
    {
        NextStep();
    }

    void step01()
    {
        markerProfessor.showObjects();
        // NextStep is reached only when animatorProf is set and IsFirst() is true, so without a
        // professor animator this method never advances.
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
        // Only logs under GlDeb.step and never calls NextStep, so this method does not move on to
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

            textManager.playVoice("experiment-07_step-01");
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
            if (GlDeb.step)
            {
                Debug.Log("Play SEQUENCE: step02");
            }
            textManager.playVoice("experiment-07_step-02");
        }

        // step02 advances on NextStepOnEndAudio, while step020 after it uses NextStepOnCheckPoint.
        StartCoroutine(NextStepOnEndAudio());
    }
    void step020()
    {
        if (IsFirst())
        {
            if (GlDeb.step)
            {
                Debug.Log("Play SEQUENCE: step020");
            }
            textManager.playVoice("experiment-07_step-03");
        }
        StartCoroutine(NextStepOnCheckPoint());
    }
    void step02_0()//flask
    {
        if (IsFirst())
        {
            if (GlDeb.step)
            {
                Debug.Log("Play SEQUENCE: step02_0");
            }
        }

        // markerProfessor's objects are hidden before it is linked to markerFlaskReduktor and
        // reset. Only then are the flask objects and tracker shown.
        markerProfessor.hideObjects();
        bg.changeObjectOnMarker(markerProfessor, markerFlaskReduktor);
        markerProfessor.reset();

        markerFlaskReduktor.showObjects();
        markerFlaskReduktor.showTracker("markerFlaskReduktor");
        StartCoroutine(NextStepOnCheckPoint());
    }
    /// <summary>
    /// This and the following reveal steps show one marker's objects and tracker, then advance on
    /// NextStepOnCheckPoint; only step02_7a, the last, uses NextStepOnEndAudio.
    /// </summary>
    void step02_1()
    {
        if (IsFirst())
        {
            if (GlDeb.step)
            {
                Debug.Log("Play SEQUENCE: step02_1");
            }
        }

        markerPlaszcz.showObjects();
        markerPlaszcz.showTracker("markerPlaszcz");
        StartCoroutine(NextStepOnCheckPoint());
    }
    void step02_2()
    {
        if (IsFirst())
        {
            if (GlDeb.step)
            {
                Debug.Log("Play SEQUENCE: step02_2");
            }
        }

        markerMieszadloMagnetyczne.showObjects();
        markerMieszadloMagnetyczne.showTracker("markerMieszadloMagnetyczne");
        StartCoroutine(NextStepOnCheckPoint());
    }
    void step02_4()//mieszadelko
    {
        if (IsFirst())
        {
            if (GlDeb.step)
            {
                Debug.Log("Play SEQUENCE: step02_4");
            }
        }

        markerMieszadelko.showObjects();
        markerMieszadelko.showTracker("markerMieszadelko");
        StartCoroutine(NextStepOnCheckPoint());
    }
    void step02_5()//metanol
    {
        if (IsFirst())
        {
            if (GlDeb.step)
            {
                Debug.Log("Play SEQUENCE: step02_5");
            }
        }
        markerMetanol.showObjects();
        markerMetanol.showTracker("markerMetanol");
        StartCoroutine(NextStepOnCheckPoint());
    }
    void step02_6()//kwasKrysztalyBorowego
    {
        if (IsFirst())
        {
            if (GlDeb.step)
            {
                Debug.Log("Play SEQUENCE: step02_6");
            }
        }

        markerKwasBorowy.showObjects();
        markerKwasBorowy.showTracker("markerKwasBorowy");
        StartCoroutine(NextStepOnCheckPoint());
    }
    void step02_7()//kwas siarkowy
    {
        if (IsFirst())
        {
            if (GlDeb.step)
            {
                Debug.Log("Play SEQUENCE: step02_7");
            }
        }

        markerKwasSiarkowy.showObjects();
        markerKwasSiarkowy.showTracker("markerKwasSiarkowy");
        StartCoroutine(NextStepOnCheckPoint());
    }
    void step02_7a()//lighter
    {
        if (IsFirst())
        {
            if (GlDeb.step)
            {
                Debug.Log("Play SEQUENCE: step02_7a");
            }
        }

        markerLighter.showObjects();
        markerLighter.showTracker("markerLighter");

        StartCoroutine(NextStepOnEndAudio());
    }
    void step03()
    {
        if (IsFirst())
        {
            if (GlDeb.step)
            {
                Debug.Log("Play SEQUENCE: step2_9");
            }
            textManager.playVoice("experiment-07_step-04");
        }

        // The first pairing, markerFlaskReduktor with markerPlaszcz, is the only one that does not
        // involve markerMieszadloMagnetyczne. Each pairing plays its sequencer and hands that
        // sequencer to NextStepOnEndSequence.
        if (isConnected(markerFlaskReduktor, markerPlaszcz))
        {
            sequence1FlaskReduktorPlaszcz.Play();
            StartCoroutine(NextStepOnEndSequence(sequence1FlaskReduktorPlaszcz));
        }
    }
    void step04()
    {
        if (IsFirst())
        {
            if (GlDeb.step)
            {
                Debug.Log("Play SEQUENCE: step04");
            }
            textManager.playVoice("experiment-07_step-05");

            // The flask marker, which no later step uses, is hidden, unregistered and reset under
            // IsFirst(), before the markerPlaszcz with markerMieszadloMagnetyczne check.
            markerFlaskReduktor.hideObjects();
            bg.unregisterMarker(markerFlaskReduktor);
            markerFlaskReduktor.reset();
        }

        if (isConnected(markerPlaszcz, markerMieszadloMagnetyczne))
        {
            sequence2PlaszczMieszadlo.Play();
            StartCoroutine(NextStepOnEndSequence(sequence2PlaszczMieszadlo));
        }
    }
    void step04b()
    {
        if (IsFirst())
        {
            if (GlDeb.step)
            {
                Debug.Log("Play SEQUENCE: step04b");
            }
            textManager.playSfx(SFXType.Marker2D);
            // markerPlaszcz, last used in step04, is released the same way before
            // markerMieszadelko must reach markerMieszadloMagnetyczne. step05 does the same for
            // markerMieszadelko.
            markerPlaszcz.hideObjects();
            bg.unregisterMarker(markerPlaszcz);
            markerPlaszcz.reset();
        }

        if (isConnected(markerMieszadelko, markerMieszadloMagnetyczne))
        {
            sequence3MieszadelkoMieszadlo.Play();
            StartCoroutine(NextStepOnEndSequence(sequence3MieszadelkoMieszadlo));
        }
    }
    void step05()
    {
        if (IsFirst())
        {
            if (GlDeb.step)
            {
                Debug.Log("Play SEQUENCE: step05");
            }
            textManager.playVoice("experiment-07_step-06");

            markerMieszadelko.hideObjects();
            bg.unregisterMarker(markerMieszadelko);
            markerMieszadelko.reset();
        }

        // From here on, every pairing targets markerMieszadloMagnetyczne, which is never
        // unregistered.
        if (isConnected(markerMetanol, markerMieszadloMagnetyczne))
        {
            sequence4MetanolMieszadlo.Play();
            StartCoroutine(NextStepOnEndSequence(sequence4MetanolMieszadlo));
        }
    }
    void step05_a()
    {
        if (IsFirst())
        {
            if (GlDeb.step)
            {
                Debug.Log("Play SEQUENCE: step05_a");
            }
        }
        // Shows the trackermetanol label after the metanol sequence and advances on
        // NextStepOnEndAudio. step06_a and step07_a do the same with the trackerkwasborowy and
        // trackerkwassiarkowy texts, each passing index 0 to tracker1.showTracker.
        textManager.playSfx(SFXType.Marker2D);
        tracker1.showTracker(0, textManager.texts["trackermetanol"].text);
        StartCoroutine(NextStepOnEndAudio());
    }
    void step06()
    {
        if (IsFirst())
        {
            if (GlDeb.step)
            {
                Debug.Log("Play SEQUENCE: step06");
            }
            textManager.playVoice("experiment-07_step-07");
        }

        // markerKwasBorowy here, and markerKwasSiarkowy in step07, must each be connected to
        // markerMieszadloMagnetyczne before their own sequence plays.
        if (isConnected(markerKwasBorowy, markerMieszadloMagnetyczne))
        {
            sequence5MieszadloKwasBorowy.Play();
            StartCoroutine(NextStepOnEndSequence(sequence5MieszadloKwasBorowy));
        }
    }
    void step06_a()
    {
        if (IsFirst())
        {
            if (GlDeb.step)
            {
                Debug.Log("Play SEQUENCE: step06_a");
            }
        }
        textManager.playSfx(SFXType.Marker2D);
        tracker1.showTracker(0, textManager.texts["trackerkwasborowy"].text);
        StartCoroutine(NextStepOnEndAudio());
    }
    void step07()
    {
        if (IsFirst())
        {
            if (GlDeb.step)
            {
                Debug.Log("Play SEQUENCE: step07");
            }
            textManager.playVoice("experiment-07_step-08");
        }

        if (isConnected(markerKwasSiarkowy, markerMieszadloMagnetyczne))
        {
            sequence6MieszadloKwasSiarkowy.Play();
            StartCoroutine(NextStepOnEndSequence(sequence6MieszadloKwasSiarkowy));
        }
    }
    void step07_a()
    {
        if (IsFirst())
        {
            if (GlDeb.step)
            {
                Debug.Log("Play SEQUENCE: step07_a");
            }
        }
        textManager.playSfx(SFXType.Marker2D);
        tracker1.showTracker(0, textManager.texts["trackerkwassiarkowy"].text);
        StartCoroutine(NextStepOnEndAudio());
    }

    void step08()
    {
        if (IsFirst())
        {
            if (GlDeb.step)
            {
                Debug.Log("Play SEQUENCE: step08");
            }
            textManager.playVoice("experiment-07_step-09");
        }
        // There is no marker check here: sequence7MieszadloON plays as soon as step08 runs, and
        // step08_a then advances on NextStepOnEndAudio.
        sequence7MieszadloON.Play();
        StartCoroutine(NextStepOnEndSequence(sequence7MieszadloON));
    }
    void step08_a()
    {
        if (IsFirst())
        {
            if (GlDeb.step)
            {
                Debug.Log("Play SEQUENCE: step08_a");
            }    
        }
        StartCoroutine(NextStepOnEndAudio());
    }

    void step09()
    {
        if (IsFirst())
        {
            if (GlDeb.step)
            {
                Debug.Log("Play SEQUENCE: step09");
            }
            textManager.playVoice("experiment-07_step-10");
        }

        // This is the last pairing, markerLighter with markerMieszadloMagnetyczne. After its
        // sequence, step09_a and step10 only advance on NextStepOnEndAudio, with step10 playing
        // the closing voice clip.
        if (isConnected(markerLighter, markerMieszadloMagnetyczne))
        {
            sequence8LighterMieszadlo.Play();
            StartCoroutine(NextStepOnEndSequence(sequence8LighterMieszadlo));
        }
    }
    void step09_a()
    {
        if (IsFirst())
        {
            if (GlDeb.step)
            {
                Debug.Log("Play SEQUENCE: step09_a");
            }
        }
        StartCoroutine(NextStepOnEndAudio());
    }
    void step10()
    {
        if (IsFirst())
        {
            if (GlDeb.step)
            {
                Debug.Log("Play SEQUENCE: step10");
            }
            textManager.playVoice("experiment-07_step-11");
        }
        StartCoroutine(NextStepOnEndAudio());
    }
    
}
