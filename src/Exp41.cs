/*
 * Runs one scripted experiment as an ordered list of step methods registered with the Experiment
 * base class. The steps wait for enough cards in view, play an optional professor intro, reveal
 * each marker with its tracker label, play narration clips, and then run two interactive phases
 * driven by marker connections. Work inside an IsFirst() guard runs once per step, while the rest
 * of each step body runs every time the step is invoked, so the connection checks work as polls.
 * In step05 the bool fields form a small state machine: MarkerSzczypce picks up one metal at a
 * time and drops it on MarkerKrystalizatorDoMetali, and the step advances only after all five
 * metals have been dropped.
 */
using System.Collections.Generic;
using UnityEngine;

//Krystalizator
public class Exp41 : Experiment {
    /// <summary>
    /// Sequence1 belongs to step04. Sequences 2 to 6 play when MarkerSzczypce picks up a metal, and
    /// 8 to 12 play when that metal is dropped on MarkerKrystalizatorDoMetali.
    /// </summary>
    public USSequencer Sequence1KrystalizatorTryskawka;
    public USSequencer Sequence2POTASSzczypce;
    public USSequencer Sequence3LITSzczypce;
    public USSequencer Sequence4CEZSzczypce;
    public USSequencer Sequence5RUBINSzczypce;
    public USSequencer Sequence6SODSzczypce;
    public USSequencer Sequence7SzczypceKrystalizator;
    public USSequencer Sequence8POTASKrystalizator;
    public USSequencer Sequence9LITKrystalizator;
    public USSequencer Sequence10CEZKrystalizator;
    public USSequencer Sequence11RUBINKrystalizator;
    public USSequencer Sequence12SODKrystalizator;
    public Marker MarkerCEZ;
    public Marker MarkerKrystalizatorDoMetali;
    public Marker MarkerLIT;
    public Marker MarkerPOTAS;
    public Marker MarkerRUBIN;
    public Marker MarkerSOD;
    public Marker MarkerSzczypce;
    public Marker MarkerTryskawka;
    public TrackerVert tracker_Beaker1;
    public GameObject text;
    /// <summary>
    /// Set when a metal's drop sequence starts in step05. A set flag stops that metal from being
    /// picked up again, and all five being true is the exit condition of step05.
    /// </summary>
    private bool potas;
    private bool lit;
    private bool cez;
    private bool rubin;
    private bool sod;
    /// <summary>
    /// Records which metal MarkerSzczypce currently carries. At most one is true at a time, because
    /// each pickup needs szczypceZajete clear and then sets it, and each drop clears both.
    /// </summary>
    private bool szczypcePOTAS;
    private bool szczypceLIT;
    private bool szczypceSOD;
    private bool szczypceZajete;
    private bool szczypceCez;
    private bool szczypceRubin;
    /// <summary>
    /// Name of the Animator integer parameter for the professor. Value 2 is set when the intro
    /// starts and 3 before the exit sequence.
    /// </summary>
    string customAnimation = "CustomAnimation";
    /// <summary>
    /// Marker pairs checked by areConnected in step05. The list order fixes what each index means
    /// in both the returned connections array and blockConnection: 0 to 4 pair the tongs with each
    /// metal, and 5 pairs them with MarkerKrystalizatorDoMetali.
    /// </summary>
    List<Marker[]> matchConnections = new List<Marker[]>();

    /// <summary>
    /// Steps run in the order registered here. The four professor steps are added only when
    /// GameStatic.playIntroProfessor is set; otherwise waitForMarkers leads straight to step02.
    /// </summary>
    protected override void initialization() {
        base.initialization();
        addStep(waitForMarkers);
        if (GameStatic.playIntroProfessor) {
            addStep(step01);
            addStep(stop);
            addStep(step01a);
            addStep(step01b);
        }
        addStep(step02);
        addStep(step02_0);
        addStep(step02_1);
        addStep(step02_2);
        addStep(step02_4);
        addStep(step02_5);
        addStep(step02_6);
        addStep(step02_7);
        addStep(step02_71);
        addStep(step02_8);
        addStep(step02_9);
        addStep(step02_10);
        addStep(step02_11);
        addStep(step04);
        addStep(step04a);
        addStep(step05);
        addStep(step11);
        block = false;
    }

    /// <summary>
    /// Shows the intro prompt once, then compares the visible marker count with the card count the
    /// text manager expects on each call. For example, if 9 cards are required, nothing proceeds
    /// until 9 markers are in view.
    /// </summary>
    private void waitForMarkers() {
        if(IsFirst()) {
            textManager.setWhiteMessageOnTag("showCards");
            textManager.setTitleMessage();
            textManager.showSymbol(SymbolType.SymbolIntro);
        }
        if(bg.getMarkerNumberInView() >= textManager.howMuchCards()) {
            textManager.hideSymbol(SymbolType.SymbolIntro);
            markerProfessor.hideObjects();
            // Every marker is hidden here so that the reveal steps from step02_0 onward can show
            // them one at a time.
            bg.registerMarkerOnFreeId(markerProfessor);
            // MarkerLIT is hidden but not passed to registerMarkerOnFreeId here. Instead, step02_0
            // passes it, together with markerProfessor, to bg.changeObjectOnMarker.
            MarkerLIT.hideObjects();
            MarkerSOD.hideObjects();
            bg.registerMarkerOnFreeId(MarkerSOD);
            MarkerPOTAS.hideObjects();
            bg.registerMarkerOnFreeId(MarkerPOTAS);
            MarkerRUBIN.hideObjects();
            bg.registerMarkerOnFreeId(MarkerRUBIN);
            MarkerCEZ.hideObjects();
            bg.registerMarkerOnFreeId(MarkerCEZ);
            MarkerKrystalizatorDoMetali.hideObjects();
            bg.registerMarkerOnFreeId(MarkerKrystalizatorDoMetali);
            MarkerTryskawka.hideObjects();
            bg.registerMarkerOnFreeId(MarkerTryskawka);
            MarkerSzczypce.hideObjects();
            bg.registerMarkerOnFreeId(MarkerSzczypce);
            NextStep();
        }
    }

    private void next_step() {
        NextStep();
    }

    /// <summary>
    /// showObjects runs on every call. NextStep is reached only on the first call and only when
    /// animatorProf tests true, so this step never advances itself when there is no animator.
    /// </summary>
    private void step01() {
        markerProfessor.showObjects();
        if(animatorProf && IsFirst()) {
            if(GlDeb.step) Debug.Log("Play SEQUENCE: step01");
            animatorProf.SetInteger(customAnimation, 2);
            NextStep();
        }
    }

    /// <summary>
    /// Only logs, and only once. It never calls NextStep itself.
    /// </summary>
    private void stop() {
        if(IsFirst() && GlDeb.step) Debug.Log("Stop");
    }

    private void next() {
        NextStep();
    }

    private void step01a() {
        if(IsFirst()) {
            if(GlDeb.step) Debug.Log("Play SEQUENCE: step01a");
            textManager.playVoice("experiment-41_step-01");
            // The coroutine starts only on the first call, which ties the advance to the end of
            // this voice clip.
            StartCoroutine(NextStepOnEndAudio());
        }
    }

    private void step01b() {
        if(animatorProf && IsFirst()) {
            animatorProf.SetInteger(customAnimation, 3);
        }
        // The step advances when sequenceExitProfesor finishes.
        sequenceExitProfesor.Play();
        StartCoroutine(NextStepOnEndSequence(sequenceExitProfesor));
    }

    /// <summary>
    /// Plays the step-02 narration once and leaves the advance to NextStepOnCheckPoint.
    /// </summary>
    private void step02() {
        if(IsFirst()) {
            if(GlDeb.step) Debug.Log("Play SEQUENCE: step02");
            textManager.playVoice("experiment-41_step-02");
        }
        StartCoroutine(NextStepOnCheckPoint());
    }

    /// <summary>
    /// First reveal: markerProfessor is hidden, passed with MarkerLIT to bg.changeObjectOnMarker
    /// and reset, and then MarkerLIT is shown with its tracker label. step02_1 through step02_71
    /// repeat this show-and-label pattern for the remaining markers.
    /// </summary>
    private void step02_0() {
        if(IsFirst() && GlDeb.step) Debug.Log("Play SEQUENCE: step02_0");
        markerProfessor.hideObjects();
        bg.changeObjectOnMarker(markerProfessor, MarkerLIT);
        markerProfessor.reset();
        MarkerLIT.showObjects();
        MarkerLIT.showTracker("MarkerLIT");
        StartCoroutine(NextStepOnCheckPoint());
    }

    private void step02_1() {
        if(IsFirst() && GlDeb.step) Debug.Log("Play SEQUENCE: step02_1");
        MarkerSOD.showObjects();
        MarkerSOD.showTracker("MarkerSOD");
        StartCoroutine(NextStepOnCheckPoint());
    }

    private void step02_2() {
        if(IsFirst() && GlDeb.step) Debug.Log("Play SEQUENCE: step02_2");
        MarkerPOTAS.showObjects();
        MarkerPOTAS.showTracker("MarkerPOTAS");
        StartCoroutine(NextStepOnCheckPoint());
    }

    private void step02_4() {
        if(IsFirst() && GlDeb.step) Debug.Log("Play SEQUENCE: step02_4");
        MarkerRUBIN.showObjects();
        MarkerRUBIN.showTracker("MarkerRUBIN");
        StartCoroutine(NextStepOnCheckPoint());
    }

    private void step02_5() {
        if(IsFirst() && GlDeb.step) Debug.Log("Play SEQUENCE: step02_5");
        MarkerCEZ.showObjects();
        MarkerCEZ.showTracker("MarkerCEZ");
        StartCoroutine(NextStepOnCheckPoint());
    }

    private void step02_6() {
        if(IsFirst() && GlDeb.step) Debug.Log("Play SEQUENCE: step02_6");
        MarkerKrystalizatorDoMetali.showObjects();
        MarkerKrystalizatorDoMetali.showTracker("MarkerKrystalizatorDoMetali");
        StartCoroutine(NextStepOnCheckPoint());
    }

    private void step02_7() {
        if(IsFirst() && GlDeb.step) Debug.Log("Play SEQUENCE: step02_7");
        MarkerTryskawka.showObjects();
        MarkerTryskawka.showTracker("MarkerTryskawka");
        StartCoroutine(NextStepOnCheckPoint());
    }

    private void step02_71() {
        if(IsFirst() && GlDeb.step) Debug.Log("Play SEQUENCE: step02_71");
        MarkerSzczypce.showObjects();
        MarkerSzczypce.showTracker("MarkerSzczypce");
        // This last reveal advances at the end of audio rather than at a checkpoint, and the
        // narration steps follow it.
        StartCoroutine(NextStepOnEndAudio());
    }

    /// <summary>
    /// step02_8 through step02_11 play narration clips 03 to 06 in turn. Each advances when its
    /// clip ends.
    /// </summary>
    private void step02_8() {
        if(IsFirst()) {
            if(GlDeb.step) Debug.Log("Play SEQUENCE: step2_8");
            textManager.playVoice("experiment-41_step-03");
        }
        StartCoroutine(NextStepOnEndAudio());
    }

    private void step02_9() {
        if(IsFirst()) {
            if(GlDeb.step) Debug.Log("Play SEQUENCE: step2_9");
            textManager.playVoice("experiment-41_step-04");
        }
        StartCoroutine(NextStepOnEndAudio());
    }

    private void step02_10() {
        if(IsFirst()) {
            if(GlDeb.step) Debug.Log("Play SEQUENCE: step2_9");
            textManager.playVoice("experiment-41_step-05");
        }
        StartCoroutine(NextStepOnEndAudio());
    }

    private void step02_11() {
        if(IsFirst()) {
            if(GlDeb.step) Debug.Log("Play SEQUENCE: step2_9");
            textManager.playVoice("experiment-41_step-06");
        }
        StartCoroutine(NextStepOnEndAudio());
    }

    /// <summary>
    /// Narration plays once. After that, each call checks whether MarkerTryskawka is connected to
    /// MarkerKrystalizatorDoMetali, so the flow waits here until it is and advances when Sequence1
    /// ends.
    /// </summary>
    private void step04() {
        if(IsFirst()) {
            if(GlDeb.step) Debug.Log("Play SEQUENCE: step04");
            textManager.playVoice("experiment-41_step-07");
        }
        if(isConnected(MarkerTryskawka, MarkerKrystalizatorDoMetali)) {
            Sequence1KrystalizatorTryskawka.Play();
            StartCoroutine(NextStepOnEndSequence(Sequence1KrystalizatorTryskawka));
        }
    }

    /// <summary>
    /// Holds the flow until current audio ends, before the interactive phase in step05 begins.
    /// </summary>
    private void step04a() {
        if(IsFirst() && GlDeb.step) Debug.Log("Play SEQUENCE: step04a");
        StartCoroutine(NextStepOnEndAudio());
    }

    /// <summary>
    /// On the first call this builds the six pairs and a blockConnection array of the same length.
    /// Each call then polls areConnected and takes at most one branch of the if/else chain. Pickups
    /// (indexes 0 to 4) are tried before drops (index 5), and every branch also requires the voice
    /// audio source to be silent.
    /// </summary>
    private void step05() {
        if(IsFirst()) {
            matchConnections.Add(new Marker[] {
                MarkerSzczypce,
                MarkerPOTAS
            });
            matchConnections.Add(new Marker[] {
                MarkerSzczypce,
                MarkerLIT
            });
            matchConnections.Add(new Marker[] {
                MarkerSzczypce,
                MarkerCEZ
            });
            matchConnections.Add(new Marker[] {
                MarkerSzczypce,
                MarkerRUBIN
            });
            matchConnections.Add(new Marker[] {
                MarkerSzczypce,
                MarkerSOD
            });
            matchConnections.Add(new Marker[] {
                MarkerSzczypce,
                MarkerKrystalizatorDoMetali
            });
            blockConnection = new bool[matchConnections.Count];
            if(GlDeb.step) Debug.Log("Play SEQUENCE: step05");
            textManager.playVoice("experiment-41_step-08");
        }
        // blockConnection is passed in on every call, so the slots set by the pickup branches feed
        // into later results.
        var connections = areConnected(matchConnections, true, blockConnection);
        // A pickup is allowed only if this metal has not been dropped yet and the tongs are empty.
        // For example, connecting the tongs with POTAS sets szczypcePOTAS and szczypceZajete;
        // while the tongs stay busy, touching LIT triggers nothing.
        if (connections[0] && !potas && !szczypceZajete && !textManager.voiceAudioSource.isPlaying) {
            blockConnection[0] = true;
            szczypcePOTAS = true;
            // szczypceZajete marks the tongs as holding a metal; every pickup requires it to be
            // clear.
            szczypceZajete = true;
            Sequence2POTASSzczypce.Play();
            StartCoroutine(waitForEndSequenceAndAudio(Sequence2POTASSzczypce));
        } else if (connections[1] && !lit && !szczypceZajete && !textManager.voiceAudioSource.isPlaying) {
            blockConnection[1] = true;
            szczypceLIT = true;
            szczypceZajete = true;
            Sequence3LITSzczypce.Play();
            StartCoroutine(waitForEndSequenceAndAudio(Sequence3LITSzczypce));
        } else if (connections[2] && !cez && !szczypceZajete && !textManager.voiceAudioSource.isPlaying) {
            blockConnection[2] = true;
            szczypceCez = true;
            szczypceZajete = true;
            Sequence4CEZSzczypce.Play();
            StartCoroutine(waitForEndSequenceAndAudio(Sequence4CEZSzczypce));
        } else if (connections[3] && !rubin && !szczypceZajete && !textManager.voiceAudioSource.isPlaying) {
            blockConnection[3] = true;
            szczypceRubin = true;
            szczypceZajete = true;
            Sequence5RUBINSzczypce.Play();
            StartCoroutine(waitForEndSequenceAndAudio(Sequence5RUBINSzczypce));
        } else if (connections[4] && !sod && !szczypceZajete && !textManager.voiceAudioSource.isPlaying) {
            blockConnection[4] = true;
            szczypceSOD = true;
            szczypceZajete = true;
            Sequence6SODSzczypce.Play();
            StartCoroutine(waitForEndSequenceAndAudio(Sequence6SODSzczypce));
        } else if (connections[5] && szczypcePOTAS && !textManager.voiceAudioSource.isPlaying) {
            potas = true;
            szczypcePOTAS = false;
            szczypceZajete = false;
            Sequence8POTASKrystalizator.Play();
            StartCoroutine(waitForEndSequenceAndAudio(Sequence8POTASKrystalizator));
        } else if (connections[5] && szczypceLIT && !textManager.voiceAudioSource.isPlaying) {
            lit = true;
            szczypceLIT = false;
            szczypceZajete = false;
            Sequence9LITKrystalizator.Play();
            StartCoroutine(waitForEndSequenceAndAudio(Sequence9LITKrystalizator));
        } else if (connections[5] && szczypceSOD && !textManager.voiceAudioSource.isPlaying) {
            sod = true;
            szczypceSOD = false;
            szczypceZajete = false;
            Sequence12SODKrystalizator.Play();
            StartCoroutine(waitForEndSequenceAndAudio(Sequence12SODKrystalizator));
        } else if (connections[5] && szczypceCez && !textManager.voiceAudioSource.isPlaying) {
            cez = true;
            szczypceCez = false;
            szczypceZajete = false;
            Sequence10CEZKrystalizator.Play();
            StartCoroutine(waitForEndSequenceAndAudio(Sequence10CEZKrystalizator));
        } else if (connections[5] && szczypceRubin && !textManager.voiceAudioSource.isPlaying) {
            rubin = true;
            szczypceRubin = false;
            szczypceZajete = false;
            Sequence11RUBINKrystalizator.Play();
            StartCoroutine(waitForEndSequenceAndAudio(Sequence11RUBINKrystalizator));
        } else {
            // Once cez or rubin has been dropped, its marker is hidden, unregistered and reset
            // here. The other metal markers are left registered.
            if (cez) {
                MarkerCEZ.hideObjects();
                bg.unregisterMarker(MarkerCEZ);
                MarkerCEZ.reset();
            }
            if (rubin) {
                MarkerRUBIN.hideObjects();
                bg.unregisterMarker(MarkerRUBIN);
                MarkerRUBIN.reset();
            }
            // Exits only after all five drops: text is deactivated and NextStepSec advances the
            // flow after 1.5 seconds.
            if (potas && lit && cez && rubin && sod) {
                text.SetActive(false);
                StartCoroutine(NextStepSec(1.5f));
            }
        }
    }

    /// <summary>
    /// Plays closing narration clip 09 and advances when it ends.
    /// </summary>
    private void step11() {
        if(IsFirst()) {
            if(GlDeb.step) Debug.Log("Play SEQUENCE: step11");
            textManager.playVoice("experiment-41_step-09");
        }
        StartCoroutine(NextStepOnEndAudio());
    }
}
