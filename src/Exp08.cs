/*
 * Runs a marker-card lesson as a queue of steps: a card wait, an optional professor intro, a tool
 * tour, then pairing steps. The tour steps step02_0 to step02_6 each show one marker with a
 * tracker labelled by its field name. Each waits on NextStepOnCheckPoint, except the last, which
 * waits for the end of audio. The pairing steps play a voice on their first call; once isConnected
 * sees the two required markers joined, they play a USSequencer and advance when it ends. Between
 * pairings, tracker_v1 shows captions looked up in textManager.texts.
 */
using UnityEngine;

public class Exp08 : Experiment
{
	public USSequencer Sequence1PerhydrolCylinder;
	public USSequencer Sequence3LejekFlask;
	public USSequencer Sequence4CylinderFlask;
	public USSequencer Sequence5SzpatulkaManganianPot;
	public USSequencer Sequence6SzpatulkaFlask;

	public Marker markerFlask;
	public Marker markerLejek;
	public Marker markerPerhydrol;
	public Marker markerManganianPot;
	public Marker markerLyzeczka;
	public Marker markerCylinder;

	/// <summary>
	/// Caption tracker used at index 0 for tekst1 in step06a, tekst2 in step08_1 and tekst3 in
	/// step11.
	/// </summary>
	public TrackerVert tracker_v1;


  /// <summary>
  /// Animator parameter name, set to 2 in step01 and to 3 in step01b.
  /// </summary>
  private string customAnimation = "CustomAnimation";

  #region Experiment


  /// <summary>
  /// step08 and step08_1 are queued back to back because step08 advances on a timer while the
  /// spatula-flask sequence is still playing, and step08_1 then waits for that same sequence.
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
    addStep(step02_2);

    addStep(step02_4);
    addStep(step02_5);
    addStep(step02_6);

    addStep(step04);
    addStep(step05b);
    addStep(step06);
    addStep(step06a);
    addStep(step07);
    addStep(step07a);
    addStep(step08);
    addStep(step08_1);
    addStep(step08a);
    addStep(step10);
    addStep(step11);

    block = false;
  }

  #endregion

  #region Init'ing
  /// <summary>
  /// The card count is tested on every call, the first included. If enough cards are already in
  /// view, the prompt and intro symbol are shown and cleared in the same call before NextStep.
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
      //Flasks
      markerFlask.hideObjects();
      markerLejek.hideObjects();
      bg.registerMarkerOnFreeId(markerLejek);
      markerPerhydrol.hideObjects();
      bg.registerMarkerOnFreeId(markerPerhydrol);
      markerManganianPot.hideObjects();
      bg.registerMarkerOnFreeId(markerManganianPot);
      markerLyzeczka.hideObjects();
      bg.registerMarkerOnFreeId(markerLyzeczka);
      markerCylinder.hideObjects();
      bg.registerMarkerOnFreeId(markerCylinder);

      NextStep();
    }
    
  }

  #endregion
  private void next_step()
  {
    NextStep();
  }

  #region Section One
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

  private void step01a()
  {

    if (IsFirst())
    {
      if (GlDeb.step)
        Debug.Log("Play SEQUENCE: step01a");

      textManager.playVoice("experiment-08_step-01");
      StartCoroutine(NextStepOnEndAudio());
    }
  }

  private void step01b()
  {
    if (animatorProf && IsFirst())
    {
      animatorProf.SetInteger(customAnimation, 3);
    }

    sequenceExitProfesor.Play();
    StartCoroutine(NextStepOnEndSequence(sequenceExitProfesor));
  }
  #endregion

  #region Section Two
  private void step02()
  {
    if (IsFirst())
    {
      if (GlDeb.step)
        Debug.Log("Play SEQUENCE: step02");

      textManager.playVoice("experiment-08_step-02");
    }

    StartCoroutine(NextStepOnEndAudio());
  }

    /// <summary>
    /// Plays the tour introduction, then waits on NextStepOnCheckPoint rather than on the audio.
    /// </summary>
    private void step02a()
  {
    if (IsFirst())
    {
      if (GlDeb.step)
        Debug.Log("Play SEQUENCE: step02a");

      textManager.playVoice("experiment-08_step-03");

    }
    StartCoroutine(NextStepOnCheckPoint());
  }



  /// <summary>
  /// The marker changes run on every call, not only the first. The professor marker is hidden,
  /// handed with markerFlask to bg.changeObjectOnMarker and reset, and then the flask and its
  /// tracker are shown.
  /// </summary>
  private void step02_0()
  {

    if (IsFirst())
    {
      if (GlDeb.step)
        Debug.Log("Play SEQUENCE: step02_0");
    }

    markerProfessor.hideObjects();
    bg.changeObjectOnMarker(markerProfessor, markerFlask);
    markerProfessor.reset();
    markerFlask.showObjects();
    markerFlask.showTracker("markerFlask");

    StartCoroutine(NextStepOnCheckPoint());

  }


  /// <summary>
  /// This step and the next four repeat the same pattern for one marker each: markerLejek,
  /// markerPerhydrol, markerCylinder, markerManganianPot and markerLyzeczka.
  /// </summary>
  private void step02_1()
  {

    if (IsFirst())
    {
      if (GlDeb.step)
        Debug.Log("Play SEQUENCE: step02_1");
    }

    markerLejek.showObjects();
    markerLejek.showTracker("markerLejek");
    StartCoroutine(NextStepOnCheckPoint());

  }

  private void step02_2() {

    if (IsFirst())
    {
      if (GlDeb.step)
        Debug.Log("Play SEQUENCE: step02_2");
    }

    markerPerhydrol.showObjects();
    markerPerhydrol.showTracker("markerPerhydrol");
    StartCoroutine(NextStepOnCheckPoint());

  }


  private void step02_4()
  {

    if (IsFirst())
    {
      if (GlDeb.step)
        Debug.Log("Play SEQUENCE: step02_4");
    }

    markerCylinder.showObjects();
    markerCylinder.showTracker("markerCylinder");
    StartCoroutine(NextStepOnCheckPoint());

  }

  private void step02_5()
  {

    if (IsFirst())
    {
      if (GlDeb.step)
        Debug.Log("Play SEQUENCE: step02_5");
    }

    markerManganianPot.showObjects();
    markerManganianPot.showTracker("markerManganianPot");
    StartCoroutine(NextStepOnCheckPoint());

  }


  private void step02_6()
  {

    if (IsFirst())
    {
      if (GlDeb.step)
        Debug.Log("Play SEQUENCE: step02_6");
    }

    markerLyzeczka.showObjects();
    markerLyzeczka.showTracker("markerLyzeczka");
		// The last tour step waits for the end of audio instead of a checkpoint.
		StartCoroutine(NextStepOnEndAudio());
  }
  #endregion

  #region Section 3
  private void step04()
  {

    if (IsFirst())
    {
      if (GlDeb.step)
        Debug.Log("Play SEQUENCE: step04");

      textManager.playVoice("experiment-08_step-04");
    }

    // Perhydrol joined to the cylinder starts Sequence1PerhydrolCylinder.
    if (isConnected(markerPerhydrol, markerCylinder))
    {
      Sequence1PerhydrolCylinder.Play();
      StartCoroutine(NextStepOnEndSequence(Sequence1PerhydrolCylinder));
    }
  }

  private void step05b()
  {
    if (IsFirst())
    {
      if (GlDeb.step)
        Debug.Log("Play SEQUENCE: step05b");

      textManager.playVoice("experiment-08_step-05");
    }

    if (isConnected(markerFlask, markerLejek))
    {
      Sequence3LejekFlask.Play();
      StartCoroutine(NextStepOnEndSequence(Sequence3LejekFlask));
    }

  }

  private void step05c()
  {
    if (IsFirst())
    {
      if (GlDeb.step)
        Debug.Log("Play SEQUENCE: step05c");


    }

    StartCoroutine(NextStepOnEndAudio());

  }


  private void step06()
  {
    if (IsFirst())
    {
      if (GlDeb.step)
        Debug.Log("Play SEQUENCE: step06");

      textManager.playVoice("experiment-08_step-06");

    }

    if (isConnected(markerCylinder, markerFlask))
    {
      Sequence4CylinderFlask.Play();
      StartCoroutine(NextStepOnEndSequence(Sequence4CylinderFlask));
    }

  }
  #endregion

  #region section 4
  /// <summary>
  /// The Marker2D sound and the tekst1 caption fire only on the first call. The step then advances
  /// when the audio ends.
  /// </summary>
  private void step06a()
  {
    if (IsFirst())
    {
      if (GlDeb.step)
        Debug.Log("Play SEQUENCE: step06a");

      textManager.playSfx(SFXType.Marker2D);
      tracker_v1.showTracker(0, textManager.texts["tekst1"].text);

    }
    StartCoroutine(NextStepOnEndAudio());

  }

  private void step07()
  {

    if (IsFirst())
    {
      if (GlDeb.step)
        Debug.Log("Play SEQUENCE: step07");
      textManager.playVoice("experiment-08_step-07");
    }

    if (isConnected(markerManganianPot, markerLyzeczka))
    {
			Sequence5SzpatulkaManganianPot.Play();
      StartCoroutine(NextStepOnEndSequence(Sequence5SzpatulkaManganianPot));
    }
  }

  private void step07a()
  {

    if (IsFirst())
    {
      if (GlDeb.step)
        Debug.Log("Play SEQUENCE: step07a");

		}
		StartCoroutine(NextStepOnEndAudio());
  }


  private void step08()
  {

    if (IsFirst())
    {
      if (GlDeb.step)
        Debug.Log("Play SEQUENCE: step08");

      textManager.playVoice("experiment-08_step-08");
    }

    if (isConnected(markerLyzeczka, markerFlask))
    {
      Sequence6SzpatulkaFlask.Play();
      // Advances 5 seconds after the sequence starts instead of at its end, so step08_1 can show
      // its caption while the sequence continues.
      StartCoroutine(NextStepSec(5.0f));
    }


  }

  private void step08_1()
  {

    if (IsFirst())
    {
      if (GlDeb.step)
        Debug.Log("Play SEQUENCE: step08a");
    }

    // Unlike step06a, the sound and caption here sit outside the IsFirst block.
    textManager.playSfx(SFXType.Marker2D);
    tracker_v1.showTracker(0, textManager.texts["tekst2"].text);
    StartCoroutine(NextStepOnEndSequence(Sequence6SzpatulkaFlask));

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

  private void step10()
  {

    if (IsFirst())
    {
      if (GlDeb.step)
        Debug.Log("Play SEQUENCE: step10");

      textManager.playVoice("experiment-08_step-09");


    }
		StartCoroutine(NextStepOnEndAudio());

  }

  private void step11()
  {

    if (IsFirst())
    {

      if (GlDeb.step)
        Debug.Log("Play SEQUENCE: step11");

      textManager.playVoice("experiment-08_step-10");
    }

    // The wait on the spatula-flask sequence and the end-of-audio advance are started side by
    // side, so the advance is not ordered after that wait.
    StartCoroutine(waitForEndSequence(Sequence6SzpatulkaFlask));
    textManager.playSfx(SFXType.Marker2D);
    tracker_v1.showTracker(0, textManager.texts["tekst3"].text);
		StartCoroutine(NextStepOnEndAudio());

  }
}
