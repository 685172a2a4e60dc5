/*
 * Runs a marker-card lesson as a queue of step methods, with no card-wait step; step01 goes into
 * the queue whether or not the professor intro is on. After the voice introductions, step02b hands
 * the professor's marker over to the burner setup and shows the tool markers. The later steps move
 * on when the tongs connect first to the bugs card and then to the spatula. Each connection plays
 * its USSequencer and advances when it ends.
 */
using UnityEngine;


public class Exp07 : Experiment
{

  public Marker markerBurner;
  public Marker markerBugs;
  public Marker markerTongs;
  public Marker markerSpatula;
  public Marker markerDish;

  public USSequencer StartBurner;
  public USSequencer BugHereBugThere;
  public USSequencer SpoonPlaced;


  #region Initialize Steps
  protected override void initialization()
  {
    base.initialization();


    // step01 is always queued here, while the rest of the intro depends on playIntroProfessor.
    addStep(step01);

    if (GameStatic.playIntroProfessor)
    {

      addStep(step01a);
      addStep(step01b);
    }


    addStep(step02);
    addStep(stop);

    addStep(step02b);
    addStep(step04);
    addStep(step06a);

  }

  /// <summary>
  /// Guard for the second voice line in step06a. It is set once and not cleared in this class, so
  /// that line plays at most once per instance.
  /// </summary>
  bool hasFired;


  #endregion
  #region First Section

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

      textManager.playVoice("experiment-07_step-01");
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

  private void step02()
  {

    if (IsFirst())
    {
      if (GlDeb.step)
        Debug.Log("Play SEQUENCE: step02");

      textManager.playVoice("experiment-07_step-02");

    }

    StartCoroutine(NextStepOnEndAudio());

  }

  /// <summary>
  /// The marker changes run only on the first call. The professor marker is hidden, passed with
  /// markerBurner to bg.changeObjectOnMarker and reset, and then the four tool markers are shown.
  /// </summary>
  private void step02b()
  {
    
    if (IsFirst())
    {
      if (GlDeb.step)
        Debug.Log("Play SEQUENCE: step02b");
      markerProfessor.hideObjects();
      bg.changeObjectOnMarker(markerProfessor, markerBurner);
      markerProfessor.reset();

      markerBugs.showObjects();

      markerTongs.showObjects();

      markerDish.showObjects();

      markerSpatula.showObjects();
    }

    StartCoroutine(NextStepOnEndAudio());
  }


  private void step04()
  {

    if (IsFirst())
    {
      if (GlDeb.step)
        Debug.Log("Play SEQUENCE: step04");

      textManager.playVoice("experiment-07_step-03");
    }

    // When the tongs are joined to the bugs card, the burner sequence starts and the step advances
    // once it ends.
    if (isConnected(markerTongs, markerBugs))
    {
      StartBurner.Play();
      StartCoroutine(NextStepOnEndSequence(StartBurner));
    }

  }

  private void step06a()
  {

    if (IsFirst())
    {
      if (GlDeb.step)
        Debug.Log("Play SEQUENCE: step06a");

      textManager.playVoice("experiment-07_step-04");

      // The bugs card has served its purpose in step04, so here it is hidden and unregistered.
      markerBugs.hideObjects();
      bg.unregisterMarker(markerBugs);
    }
      // Plays once, after the step-04 voice has ended.
      if (!hasFired && !textManager.voiceAudioSource.isPlaying && !textManager.GetIsPaused())
      {
        hasFired = true;
        textManager.playVoice("experiment-07_step-05");
      }

    // This check does not wait for hasFired, so joining the tongs and spatula starts SpoonPlaced
    // even if the second voice line has not played yet.
    if (isConnected(markerTongs, markerSpatula))
    {
      SpoonPlaced.Play();
      StartCoroutine(NextStepOnEndSequence(SpoonPlaced));

    }
  }
}
