/*
 * Runs a marker-card lesson as a queue of steps: a card wait, an optional professor intro, a tour
 * of five markers, then pairing steps. In the pairing steps MarkerStirrer is one side of every
 * isConnected check. It is paired first with MarkerFlask, then, after the flask marker is
 * unregistered, with the suppository, solution A and solution B markers. The tour steps start
 * their advancing coroutine only on the first call. The last step moves on after 25 seconds in
 * teacher mode, or otherwise at the end of audio.
 */
using UnityEngine;

public class Exp10 : Experiment
{
	public USSequencer sequence1FlaskStirrer;
	public USSequencer sequence2SuppositoryFlask;
	public USSequencer sequence3SolutionAFlask;
	public USSequencer sequence4SolutionBFlask;


  public Marker MarkerFlask;
  public Marker MarkerSolutionA;
  public Marker MarkerSolutionB;
  public Marker MarkerStirrer;
  public Marker MarkerSuppository;
  /// <summary>
  /// Shows the caption stored under the key tracker1, at index 0, in step07.
  /// </summary>
  public TrackerVert tracker1;

  /// <summary>
  /// Animator parameter name, set to 2 in step01 and to 3 in step01b.
  /// </summary>
  private string customAnimation = "CustomAnimation";

  #region Experiment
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
    addStep(step02_0);
    addStep(step02_1);
    addStep(step02_2);
    addStep(step02_3);

    addStep(step02_4);

    addStep(step03);
    addStep(step04);
    addStep(step04a);
    addStep(step05);
    addStep(step05a);
    addStep(step06);
    addStep(step06a);
    addStep(step07);

    block = false;
  }

  #endregion

  #region Init'ing
  /// <summary>
  /// The card count is tested on every call, the first included. Passing requires at least
  /// textManager.howMuchCards() markers in view.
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

      MarkerSuppository.hideObjects();
      bg.registerMarkerOnFreeId(MarkerSuppository);
      markerProfessor.hideObjects();
      bg.registerMarkerOnFreeId(markerProfessor);
      // MarkerSolutionA is hidden but not registered on a free id. step02_0 passes it to
      // bg.changeObjectOnMarker with markerProfessor.
      MarkerSolutionA.hideObjects();
      MarkerSolutionB.hideObjects();
      bg.registerMarkerOnFreeId(MarkerSolutionB);
      MarkerFlask.hideObjects();
      bg.registerMarkerOnFreeId(MarkerFlask);
      MarkerStirrer.hideObjects();
      bg.registerMarkerOnFreeId(MarkerStirrer);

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

            textManager.playVoice("experiment-10_step-01");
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

    private void step01c()
    {
        if (IsFirst())
        {
            if (GlDeb.step)
                Debug.Log("Play SEQUENCE: step02");

            textManager.playVoice("experiment-10_step-02");
            StartCoroutine(NextStepOnEndAudio());
        }
    }


    #endregion

    #region Section Two
    /// <summary>
    /// The checkpoint waiter starts inside the IsFirst block, so only one is created for this step.
    /// </summary>
    private void step02()
  {
    if (IsFirst())
    {
      if (GlDeb.step)
        Debug.Log("Play SEQUENCE: step02");

      textManager.playVoice("experiment-10_step-03");
      StartCoroutine(NextStepOnCheckPoint());
    }
  }

  /// <summary>
  /// The professor marker is hidden, handed with MarkerSolutionA to bg.changeObjectOnMarker and
  /// reset, all on the first call only.
  /// </summary>
  private void step02_0()
  {

    if (IsFirst())
    {
      if (GlDeb.step)
        Debug.Log("Play SEQUENCE: step02_0");

      markerProfessor.hideObjects();
      bg.changeObjectOnMarker(markerProfessor, MarkerSolutionA);
      markerProfessor.reset();
      MarkerSolutionA.showObjects();
      MarkerSolutionA.showTracker("MarkerSolutionA");
      StartCoroutine(NextStepOnCheckPoint());
    }

  }


  private void step02_1()
  {
    if (IsFirst())
    {
      if (GlDeb.step)
        Debug.Log("Play SEQUENCE: step02_1");

      MarkerSolutionB.showObjects();
      MarkerSolutionB.showTracker("MarkerSolutionB");
      StartCoroutine(NextStepOnCheckPoint());
    }
  }

  private void step02_2()
  {

    if (IsFirst())
    {
      if (GlDeb.step)
        Debug.Log("Play SEQUENCE: step02_2");

      MarkerFlask.showObjects();
      MarkerFlask.showTracker("MarkerFlask");
      StartCoroutine(NextStepOnCheckPoint());
    }

  }

  private void step02_3()
  {
    if (IsFirst())
    {
      if (GlDeb.step)
        Debug.Log("Play SEQUENCE: step02_3");

      MarkerStirrer.showObjects();
      MarkerStirrer.showTracker("MarkerStirrer");
      StartCoroutine(NextStepOnCheckPoint());
    }
  }


  private void step02_4()
  {
    if (IsFirst())
    {
      if (GlDeb.step)
        Debug.Log("Play SEQUENCE: step02_4");

      MarkerSuppository.showObjects();
      MarkerSuppository.showTracker("MarkerSuppository");
      // The last tour step waits for the end of audio instead of a checkpoint.
      StartCoroutine(NextStepOnEndAudio());
    }
  }
  #endregion  

  /// <summary>
  ///Placing stirrer on flask 
  /// </summary>
  private void step03()
    {
        if (IsFirst())
        {
            if (GlDeb.step)
                Debug.Log("Play SEQUENCE: step03a");

        textManager.playVoice("experiment-10_step-04");
    }
        // The stirrer must be joined to the flask before sequence1FlaskStirrer plays.
        if (isConnected(MarkerStirrer, MarkerFlask))
        {
            sequence1FlaskStirrer.Play();
            StartCoroutine(NextStepOnEndSequence(sequence1FlaskStirrer));
        }

    }

    private void step04()
    {
        if (IsFirst())
        {
            if (GlDeb.step)
                Debug.Log("Play SEQUENCE: step04");

            textManager.playVoice("experiment-10_step-05");
            // The flask marker is hidden, unregistered and reset here. From this point the
            // suppository is checked against MarkerStirrer rather than the flask.
            MarkerFlask.hideObjects();
            bg.unregisterMarker(MarkerFlask);
            MarkerFlask.reset();
        }
        if (isConnected(MarkerStirrer, MarkerSuppository))
        {
            sequence2SuppositoryFlask.Play();
            StartCoroutine(NextStepOnEndSequence(sequence2SuppositoryFlask));
        }

    }
  private void step04a()
    {
        if (IsFirst())
        {
            if (GlDeb.step)
                Debug.Log("Play SEQUENCE: step05a");
        }
        StartCoroutine(NextStepOnEndAudio());
    }
    private void step05()
    {

        if (IsFirst())
        {
            if (GlDeb.step)
                Debug.Log("Play SEQUENCE: step05");
            textManager.playVoice("experiment-10_step-06");
      // The suppository marker is unregistered and reset in the same way before solution A is
      // paired with the stirrer.
      MarkerSuppository.hideObjects();
      bg.unregisterMarker(MarkerSuppository);
      MarkerSuppository.reset();
    }
    if (isConnected(MarkerSolutionA, MarkerStirrer))
    {
      sequence3SolutionAFlask.Play();
      StartCoroutine(NextStepOnEndSequence(sequence3SolutionAFlask));
    }

  }
    private void step05a()
    {
        if (IsFirst())
        {
            if (GlDeb.step)
                Debug.Log("Play SEQUENCE: step05a");
        }
        StartCoroutine(NextStepOnEndAudio());
    }

    private void step06()
    {

        if (IsFirst())
        {
            if (GlDeb.step)
                Debug.Log("Play SEQUENCE: step06");
            textManager.playVoice("experiment-10_step-07");
        }

    // Solution B joined to the stirrer starts sequence4SolutionBFlask.
    if (isConnected(MarkerSolutionB, MarkerStirrer))
    {
      sequence4SolutionBFlask.Play();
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
            textManager.playVoice("experiment-10_step-08");
            textManager.playSfx(SFXType.Marker2D);
            // The voice, the Marker2D sound and the caption all fire only on the first call.
            tracker1.showTracker(0, textManager.texts["tracker1"].text);
        }


  // In teacher mode the step moves on 25.0 seconds after the coroutine starts, whatever the audio
  // length. Otherwise it moves on when the audio ends.
  if (GameStatic.teacherMode) { StartCoroutine(NextStepSec(25.0f)); } else { StartCoroutine(NextStepOnEndAudio()); }

  }
}
