/*
 * Runs a marker-card lesson as a queue of step methods built in initialization, opening with a
 * wait until enough cards are in view. Most steps do their one-time work (voice line, prompt, log)
 * under IsFirst() and move on by calling NextStep directly or by starting an inherited coroutine
 * that waits for audio or a USSequencer to end. The experiment steps play a sequence only once
 * isConnected reports that two specific markers are joined. The stop entries in the queue only log
 * and never call NextStep themselves.
 */
using UnityEngine;




/// <summary>
/// Pokaż znaczniki obiektów; chemik, zlewka, probówka, żelazko
/// Wód za profesorem
/// Ustaw chemik i zlewka oraz żelazko, rusz zlewką
/// Skapywanie wodoru do probówki i oglądaj
/// Animacja zlewnia pojdzi i studenci sie rozejdą
/// Łyżka galwanizacja
/// </summary>
public class Exp06 : Experiment
{
	// PUBLIC
	public Marker MarkerChemik;
	/// <summary>
	/// Cards paired in the connection checks of step04, step06, step08 and step09b, and registered
	/// on free ids during the card wait.
	/// </summary>
	public Marker MarkerTubka;
	public Marker MarkerZlewkaWodor;
	public Marker MarkerZelazko;
	
	/// <summary>
	/// Each sequence is played when its marker pair connects and is then handed to
	/// NextStepOnEndSequence, so the step moves on once the sequence ends.
	/// </summary>
	public USSequencer sequence1_chemikZlewkaWodor;
	public USSequencer sequence2_skapujWodor;
	public USSequencer sequence4_zelazkoProbowka;
	public USSequencer sequence5_tubkaWodor;

  TrackerVert trackerTubka;
  TrackerVert trackerZelazko;
  TrackerVert trackerChemik;

  TrackerVert showTracker;
  TextMesh[] tekstyZoomData;
	Transform zoomData;


	#region Experiment
	/// <summary>
	/// The addStep order is the lesson order. Three stop entries in a row hold the queue, because
	/// stop does nothing on its own to advance.
	/// </summary>
	protected override void initialization()
	{
		base.initialization();

    addStep(initWaitForCards);

    // The professor intro (step01 to step01b) is queued only when this flag is set; otherwise the
    // lesson goes from the card wait to step02.
    if (GameStatic.playIntroProfessor)
    {

      addStep(step01);
      addStep(stop);
      addStep(step01a);
      addStep(step01b);
    }


    addStep(step02);
    addStep(step04);
    addStep(stop);
    addStep(step06);
    addStep(stop);
    addStep(stop);
    addStep(stop);
    addStep(step09);
    addStep(hideTrackers);

    block = false;
  }
	#endregion
	
	#region Initializers
	/// <summary>
	/// On the first call only the card prompt and intro symbol are shown; because of the else-if,
	/// the card count is checked from the second call on. The test is &gt;=, so 6 cards in view
	/// against 5 required passes just as 5 does. When it passes, the professor and the four lesson
	/// markers are hidden and registered on free ids before NextStep.
	/// </summary>
	private void initWaitForCards()
	{

    if (IsFirst()) {

      textManager.setWhiteMessageOnTag("showCards");
      textManager.setTitleMessage();
      textManager.showSymbol(SymbolType.SymbolIntro);

    } else if (bg.getMarkerNumberInView() >= textManager.howMuchCards())
    {
      textManager.hideSymbol(SymbolType.SymbolIntro);

      markerProfessor.hideObjects();
      bg.registerMarkerOnFreeId(markerProfessor);
      MarkerChemik.hideObjects();
      bg.registerMarkerOnFreeId(MarkerChemik);
      MarkerTubka.hideObjects();
      bg.registerMarkerOnFreeId(MarkerTubka);
      MarkerZlewkaWodor.hideObjects();
      bg.registerMarkerOnFreeId(MarkerZlewkaWodor);
      MarkerZelazko.hideObjects();
      bg.registerMarkerOnFreeId(MarkerZelazko);

      NextStep();

    }
		
	}

	private void initRemoveCards()
	{
	}
	
	private void initFirst()
	{
		MarkerChemik.showObjects();
	}
	
	/// <summary>
	/// Ukrycie oznaczników nie używanych w reakcji
	/// </summary>
	private void initSecond()
	{
		MarkerZelazko.hideObjects();
		MarkerZlewkaWodor.hideObjects();
		
	}
	
	private void initSeventh()
	{
	}
	
	private void initFourth()
	{
	}

	private void initFifth()
	{
		MarkerZelazko.showObjects();
	}	
	#endregion

  #region Trackers
  /// <summary>
  /// Hides all three trackers at index 0. The trackers are never assigned in this class, so any
  /// that are unset are skipped.
  /// </summary>
  private void hideTrackers()
  {

    if (trackerTubka != null) trackerTubka.hideTracker(0);
      if (trackerZelazko != null) trackerZelazko.hideTracker(0);
      if (trackerChemik != null) trackerChemik.hideTracker(0);
   
  }
  #endregion

  #region Init
  /// <summary>
  /// showObjects runs on every call. The animator value 2 and the immediate NextStep happen only on
  /// the first call, and only when animatorProf is set.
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
  /// Only logs, on its first call and only when GlDeb.step is on; it has no NextStep, so the queue
  /// stays on this entry.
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

  /// <summary>
  /// The voice and its end-of-audio waiter both start only on the first call, so a single waiter
  /// advances the step.
  /// </summary>
  private void step01a()
  {

    if (IsFirst())
    {
      if (GlDeb.step)
        Debug.Log("Play SEQUENCE: step01a");

      textManager.playVoice("experiment-06_step-01");
      StartCoroutine(NextStepOnEndAudio());
    }
  }

  /// <summary>
  /// The animator value 3 is set on the first call, but Play and the end-of-sequence waiter sit
  /// outside the IsFirst block.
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


      textManager.playVoice("experiment-06_step-02");
    }

    StartCoroutine(NextStepOnEndAudio());
  }
  #endregion

  #region Experiment 6
  private void step04()
  {

    if (IsFirst())
    {
      if (GlDeb.step)
        Debug.Log("Play SEQUENCE: step04");

      textManager.playVoice("experiment-06_step-03");
    }

    // Until the chemist and hydrogen-beaker cards are connected, this step only repeats its check.
    // Once they are, the sequence plays and the step moves on when it ends.
    if (isConnected(MarkerChemik, MarkerZlewkaWodor))
    {
      sequence1_chemikZlewkaWodor.Play();
      StartCoroutine(NextStepOnEndSequence(sequence1_chemikZlewkaWodor));
    }
  }

  private void step06()
  {

    if (IsFirst())
    {
      if (GlDeb.step)
        Debug.Log("Play SEQUENCE: step06");
      textManager.playVoice("experiment-06_step-04");
    }

    if (isConnected(MarkerChemik, MarkerZlewkaWodor))
    {
      sequence2_skapujWodor.Play();
      StartCoroutine(NextStepOnEndSequence(sequence2_skapujWodor));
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
      textManager.playVoice("experiment-06_step-05");
      // The global GlDeb.stepAddNextStep flag is cleared here on the first call.
      GlDeb.stepAddNextStep = false;
    }
    StartCoroutine(NextStepOnEndAudio());

  }

  private void step08()
  {

    if (IsFirst())
    {
      if (GlDeb.step)
        Debug.Log("Play SEQUENCE: step08");

      textManager.playVoice("experiment-06_step-06");
    }

    // The iron and tube cards must be joined before sequence4_zelazkoProbowka plays.
    if (isConnected(MarkerZelazko, MarkerTubka))
    {
      sequence4_zelazkoProbowka.Play();
      StartCoroutine(NextStepOnEndSequence(sequence4_zelazkoProbowka));
    }


  }

  private void step09()
  {

    if (IsFirst())
    {
      if (GlDeb.step)
        Debug.Log("Play SEQUENCE: step09");

      textManager.playVoice("doswiadczenie1_polecenie1");
    }

    StartCoroutine(NextStepOnEndAudio());

  }

  private void step09b()
  {

    if (IsFirst())
    {
      if (GlDeb.step)
        Debug.Log("Play SEQUENCE: step09b");

    }

    // Checks the same pair as step08, with the markers passed in the opposite order.
    if (isConnected(MarkerTubka, MarkerZelazko))
    {
      sequence5_tubkaWodor.Play();
      StartCoroutine(NextStepOnEndSequence(sequence5_tubkaWodor));
    }

  }
  #endregion 
}
