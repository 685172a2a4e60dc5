/*
 * Runs a marker-card lesson as a queue of steps: a card wait, an optional professor intro, a tool
 * tour from step02_0 to step02_7, then pairing steps. Each tour step shows one marker with a
 * tracker labelled by its field name and waits on NextStepOnCheckPoint, except step02_7, which
 * waits for audio. Each pairing step plays its voice once and, when isConnected sees its two
 * markers joined, plays a USSequencer and advances when it ends. Between the pairings, tracker_v1
 * shows the captions tekst1, tekst3 and tekst2 in that order.
 */
using UnityEngine;


public class Exp09 : Experiment
{

	public USSequencer sequence2TygielDichromian;
	public USSequencer sequence3TygielTluczek;
	public USSequencer sequence4PipetteAceton;
	public USSequencer sequence5PipetteTygiel;
	public USSequencer sequence6LighterTygiel;


	public Marker markerAceton;
	public Marker markerDichromian;
	public Marker markerLighter;
	public Marker markerPipette;
	public Marker markerTluczek;
	public Marker markerTygiel;

	public TrackerVert tracker_Beaker1;
	/// <summary>
	/// Caption tracker shown at index 0 in step05a, step07a and step10.
	/// </summary>
	public TrackerVert tracker_v1;

	/// <summary>
	/// Animator parameter name, set to 2 in step01 and to 3 in step01b.
	/// </summary>
	private string customAnimation = "CustomAnimation";

  #region Experiment
  /// <summary>
  /// The tour runs step02_0, step02_1, then step02_4 to step02_7. The caption steps step05a,
  /// step07a and step10 follow the pairings they belong to.
  /// </summary>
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
    addStep(step02_0);
    addStep(step02_1);

    addStep(step02_4);
    addStep(step02_5);
    addStep(step02_6);
    addStep(step02_7);

    addStep(step05);
    addStep(step05a);
    addStep(step05b);
    addStep(step06);
    addStep(step06a);
    addStep(step07);
    addStep(step07a);
    addStep(step08);
    addStep(step08a);
    addStep(step10);


    block = false;
  }


  #endregion



  #region Section One Introduction to use of Tygiel
  /// <summary>
  /// The card count is tested on every call, the first included. Passing requires at least
  /// textManager.howMuchCards() markers in view, so 7 in view against 6 required also passes.
  /// </summary>
  private void waitForMarkers()
  {

    if (IsFirst())
    {
      textManager.setWhiteMessageOnTag("showCards");
      textManager.setTitleMessage();
      textManager.showSymbol(SymbolType.SymbolIntro);
    }



    if (bg.getMarkerNumberInView() >= textManager.howMuchCards()) {

      textManager.hideSymbol(SymbolType.SymbolIntro);

      markerProfessor.hideObjects();
      bg.registerMarkerOnFreeId(markerProfessor);
      // markerTygiel is hidden but not registered on a free id. step02_0 passes it to
      // bg.changeObjectOnMarker with markerProfessor.
      markerTygiel.hideObjects();
      markerTluczek.hideObjects();
      bg.registerMarkerOnFreeId(markerTluczek);
      markerLighter.hideObjects();
      bg.registerMarkerOnFreeId(markerLighter);
      markerDichromian.hideObjects();
      bg.registerMarkerOnFreeId(markerDichromian);
      markerAceton.hideObjects();
      bg.registerMarkerOnFreeId(markerAceton);
      markerPipette.hideObjects();
      bg.registerMarkerOnFreeId(markerPipette);

      NextStep();
    }

  }

  #endregion

  private void next_step()
  {
    NextStep();
  }

  #region Section Two Explanation of Trackers
  /// <summary>
  /// showObjects runs on every call. The animator value 2 and the immediate NextStep need both
  /// animatorProf and a first call.
  /// </summary>
  private void step01()
  {

    markerProfessor.showObjects();

    if (animatorProf && IsFirst())
    {
      if (GlDeb.step)
        Debug.Log("Play SEQUENCE: step01");

      animatorProf.SetInteger(customAnimation, 2);
      NextStep();
    }

  }


  /// <summary>
  /// Only logs, on its first call when GlDeb.step is on; it has no NextStep of its own.
  /// </summary>
  private void stop()
  {

    if (IsFirst())
      if (GlDeb.step)
        Debug.Log("Stop");


  }


  private void next()
  {
    NextStep();
  }


  #region Introduction of tools
  private void step01a()
  {

    if (IsFirst())
    {
      if (GlDeb.step)
        Debug.Log("Play SEQUENCE: step01a");

      textManager.playVoice("experiment-09_step-01");
      StartCoroutine(NextStepOnEndAudio());
    }
  }

  /// <summary>
  /// The animator value 3 is set on the first call. Play and the end-of-sequence waiter run outside
  /// that block.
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

  private void step02()
  {
    if (IsFirst())
    {
      if (GlDeb.step)
        Debug.Log("Play SEQUENCE: step02");

      textManager.playVoice("experiment-09_step-02");
    }
    StartCoroutine(NextStepOnEndAudio());

  }


  private void step02a()
  {
    if (IsFirst())
    {
      if (GlDeb.step)
        Debug.Log("Play SEQUENCE: step02a");

      textManager.playVoice("experiment-09_step-03");
    }
    StartCoroutine(NextStepOnCheckPoint());

  }

  /// <summary>
  /// The marker changes run on every call. The professor marker is hidden, handed with markerTygiel
  /// to bg.changeObjectOnMarker and reset, and then the crucible marker and its tracker are shown.
  /// </summary>
  private void step02_0()
  {

    if (IsFirst())
    {
      if (GlDeb.step)
        Debug.Log("Play SEQUENCE: step02_0");
    }

    markerProfessor.hideObjects();
    bg.changeObjectOnMarker(markerProfessor, markerTygiel);
    markerProfessor.reset();
    markerTygiel.showObjects();
    markerTygiel.showTracker("markerTygiel");
    StartCoroutine(NextStepOnCheckPoint());
  }

  private void step02_1()
  {

    if (IsFirst())
    {
      if (GlDeb.step)
        Debug.Log("Play SEQUENCE: step02_1");
    }

    markerTluczek.showObjects();
    markerTluczek.showTracker("markerTluczek");
    StartCoroutine(NextStepOnCheckPoint());
  }

  private void step02_4()
  {

    if (IsFirst())
    {
      if (GlDeb.step)
        Debug.Log("Play SEQUENCE: step02_4");
    }

    markerLighter.showObjects();
    markerLighter.showTracker("markerLighter");
    StartCoroutine(NextStepOnCheckPoint());
  }

  private void step02_5()
  {

    if (IsFirst())
    {
      if (GlDeb.step)
        Debug.Log("Play SEQUENCE: step02_5");
    }

    markerDichromian.showObjects();
    markerDichromian.showTracker("markerDichromian");
    StartCoroutine(NextStepOnCheckPoint());
  }

  private void step02_6()
  {

    if (IsFirst())
    {
      if (GlDeb.step)
        Debug.Log("Play SEQUENCE: step02_6");
    }

    markerAceton.showObjects();
    markerAceton.showTracker("markerAceton");
    StartCoroutine(NextStepOnCheckPoint());
  }

  private void step02_7()
  {

    if (IsFirst())
    {
      if (GlDeb.step)
        Debug.Log("Play SEQUENCE: step02_7");
    }

    markerPipette.showObjects();
    markerPipette.showTracker("markerPipette");
    // The last tour step waits for the end of audio instead of a checkpoint.
    StartCoroutine(NextStepOnEndAudio());
  }
  #endregion 
  #endregion

  #region k9 Section Three: Putting things together
  private void step05()
  {

    if (IsFirst())
    {
      if (GlDeb.step)
        Debug.Log("Play SEQUENCE: step05b");

      textManager.playVoice("experiment-09_step-04");
    }

    // The crucible joined to the dichromian card starts sequence2TygielDichromian.
    if (isConnected(markerTygiel, markerDichromian))
    {
      sequence2TygielDichromian.Play();
      StartCoroutine(NextStepOnEndSequence(sequence2TygielDichromian));
    }

  }

      private void step05a()
    {

        if (IsFirst())
        {
            if (GlDeb.step)
                Debug.Log("Play SEQUENCE: step05a");
        }

        // The sound and tekst1 caption run on every call, not only the first.
        textManager.playSfx(SFXType.Marker2D);
        tracker_v1.showTracker(0, textManager.texts["tekst1"].text);
        StartCoroutine(NextStepOnEndAudio());
    }

  private void step05b()
  {

    if (IsFirst())
    {
      if (GlDeb.step)
        Debug.Log("Play SEQUENCE: step05b");

      textManager.playVoice("experiment-09_step-05");
    }

    // The crucible is paired again, this time with markerTluczek.
    if (isConnected(markerTygiel, markerTluczek))
    {
      sequence3TygielTluczek.Play();
      StartCoroutine(NextStepOnEndSequence(sequence3TygielTluczek));
    }

  }

  private void step06()
  {

    if (IsFirst())
    {
      if (GlDeb.step)
        Debug.Log("Play SEQUENCE: step06");

      textManager.playVoice("experiment-09_step-06");
    }
    // The pipette must touch the acetone card before it is paired with the crucible in step07.
    if (isConnected(markerPipette, markerAceton))
    {
      sequence4PipetteAceton.Play();
      StartCoroutine(NextStepOnEndSequence(sequence4PipetteAceton));
    }


  }

  private void step06a()
  {
    if (IsFirst())
    {
      if (GlDeb.step)
        Debug.Log("Play SEQUENCE: step06a");

    }
    StartCoroutine(NextStepOnEndAudio());
  }

  private void step07()
  {

    if (IsFirst())
    {

      if (GlDeb.step)
        Debug.Log("Play SEQUENCE: step07");

      textManager.playVoice("experiment-09_step-07");


    }

    if (isConnected(markerTygiel, markerPipette))
    {
      sequence5PipetteTygiel.Play();
      StartCoroutine(NextStepOnEndSequence(sequence5PipetteTygiel));
    }
  }

  private void step07a()
  {

    if (IsFirst())
    {
      if (GlDeb.step)
        Debug.Log("Play SEQUENCE: step07a");

      // Here the sound and tekst3 caption fire only on the first call.
      textManager.playSfx(SFXType.Marker2D);
      tracker_v1.showTracker(0, textManager.texts["tekst3"].text);
    }
    StartCoroutine(NextStepOnEndAudio());
  }

  private void step08()
  {

    if (IsFirst())
    {
      if (GlDeb.step)
        Debug.Log("Play SEQUENCE: step08");
      textManager.playVoice("experiment-09_step-08");
    }

    // The lighter joined to the crucible plays the last sequence of the lesson.
    if (isConnected(markerLighter, markerTygiel))
    {
      sequence6LighterTygiel.Play();
      StartCoroutine(NextStepOnEndSequence(sequence6LighterTygiel));
    }

  }

  private void step08a()
  {
    if (IsFirst())
    {
      if (GlDeb.step)
        Debug.Log("Play SEQUENCE: step08a");

    }
    StartCoroutine(NextStepOnEndAudio());
  }
  #endregion

  #region Section Four Completing the puzzle
  private void step10()
  {


    if (IsFirst())
    {
      if (GlDeb.step)
        Debug.Log("Play SEQUENCE: step10");

      textManager.playVoice("experiment-09_step-09");
    }


		// The sound and tekst2 caption sit outside the IsFirst block, so they run on every call.
		textManager.playSfx(SFXType.Marker2D);
		tracker_v1.showTracker(0, textManager.texts["tekst2"].text);
		StartCoroutine(NextStepOnEndAudio());
	}


  #endregion

}
