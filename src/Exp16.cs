/*
 * Runs a lesson as an ordered list of step methods registered in initialization and called one at
 * a time through the Experiment base class. Most steps reveal objects on card markers, play a
 * voice clip, and advance when a checkpoint, a clip, a timed wait or a sequence ends. After the
 * card gate and the optional professor intro, markers are revealed one by one. Then pairings of
 * markerDiox, markerDeter, markerKi and markerSpoon with other markers each start a USSequencer.
 * The foam helpers detach foam from its parent while keeping its world pose.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml.XPath;

public class Exp16 : Experiment {

	public USSequencer sequence1TubeDiox;
	public USSequencer sequence2TubeDeter;
	public USSequencer sequence3KiSpoon;
	public USSequencer sequence4SpoonTube;
	public Marker markerDiox;
	public Marker markerDeter;
	public Marker markerTube;
	public Marker markerSpoon;
	public Marker markerKi;
	public TrackerVert tracker_v1;
	public Transform foam; //used for new position of your foam, if you want it to be bounded to marker
	
	/// <summary>
	/// Name of the integer Animator parameter on animatorProf: step01 sets it to 2 and step01b sets
	/// it to 3.
	/// </summary>
	string customAnimation = "CustomAnimation";

	/// <summary>
	/// Builds the step list in the order the lesson runs; the professor intro steps are added only
	/// when GameStatic.playIntroProfessor is set.
	/// </summary>
	protected override void initialization () {
		base.initialization ();

		addStep (waitForMarkers);

		if (GameStatic.playIntroProfessor) {
			addStep (step01 ); // Profesor pojawia się w jednym miejscu i przemawia
			addStep (stop);
			addStep (step01a );
			addStep (step01b );
		}
		addStep (step02 ); // Otrzymacie proszek do uzyskania tlenku cynku.
		addStep (step02a ); // Na znaczniku probówki
		addStep (step02b );
		addStep (step02c );
		addStep (step02d );
		addStep (step02e );
		addStep (step04 ); // Dodaj duiotlenek siarki. Przeprowadza sie te czynnosc delikatnie.
		addStep (step05 ); // Dodaj teraz deteregent.
		addStep (step06 ); // Lacz retorte z plutpna z fiolka w której się znajduje chlorek siarki (I). Powstanie piana.
		addStep (step07 ); // Otwormy suwak i dodaj chlorek zelaza (III) tak wiele , aby na flamastrze pojawil się napis.
		addStep (step07a );
		addStep (step07b );
		addStep (step08 ); // Zredukujemy siarczany (VI) za pomoca sody w tym celu wykorzystamy lyzeczke.

		block = false;
	}

	#region Steps definitions

	/// <summary>
	/// Shows the card prompt once, then on each call compares the markers in view with
	/// textManager.howMuchCards(); only when at least that many are seen does it hide and register
	/// the markers and advance. markerKi is not registered here: step02d gives it markerProfessor's
	/// place through bg.changeObjectOnMarker.
	/// </summary>
	private void waitForMarkers() {
		if (IsFirst())
		{
			textManager.setWhiteMessageOnTag("showCards");
			textManager.setTitleMessage();
			textManager.showSymbol(SymbolType.SymbolIntro);
		}
		if(bg.getMarkerNumberInView() >= textManager.howMuchCards()){

			textManager.hideSymbol(SymbolType.SymbolIntro);

			markerProfessor.hideObjects();
			bg.registerMarkerOnFreeId(markerProfessor);

			markerDeter.hideObjects();
			bg.registerMarkerOnFreeId(markerDeter);
			
			markerTube.hideObjects();
			bg.registerMarkerOnFreeId(markerTube);
			
			markerDiox.hideObjects();
			bg.registerMarkerOnFreeId(markerDiox);
			
			markerSpoon.hideObjects();
			bg.registerMarkerOnFreeId(markerSpoon);
			
			NextStep();

		}
	}
	
	private void step01() {
		
		markerProfessor.showObjects();
		
		// NextStep sits inside the animatorProf null check, so with no animator this step does not
		// advance itself.
		if(animatorProf != null && IsFirst ()){
			if(GlDeb.step)
				Debug.Log("Play SEQUENCE: step01");
			animatorProf.SetInteger(customAnimation, 2);
			Debug.Log("animatorProf.SetInteger   " + customAnimation);
			NextStep();
		}
	}
	
	private void stop() {
		if(IsFirst ()){
			if(GlDeb.step)
				Debug.Log("Stop");
		}
	}
	
	private void next() {
		NextStep();
	}
	
	private void step01a() {
		if(IsFirst ()){
			if(GlDeb.step)
				Debug.Log("Play SEQUENCE: step01a");

			textManager.playVoice ("experiment-16_step-01");
			StartCoroutine(NextStepOnEndAudio());
		}
	}
	
	private void step01b() {
		if(animatorProf != null && IsFirst ()){
			animatorProf.SetInteger(customAnimation, 3);

		}
		sequenceExitProfesor.Play ();
		StartCoroutine(NextStepOnEndSequence(sequenceExitProfesor));
	}
	
	private void step02() {
		if(IsFirst ()){
			markerProfessor.hideObjects();
			textManager.playVoice ("experiment-16_step-02");
			StartCoroutine(NextStepOnCheckPoint());
		}
	}
	
	/// <summary>
	/// step02a to step02e reveal markerTube, markerDiox, markerDeter, markerKi and markerSpoon, one
	/// per step, each waiting on a checkpoint; step02e instead waits for the end of audio.
	/// </summary>
	private void step02a() {
		markerTube.showObjects();
		markerTube.showTracker("markerTube");
		
		StartCoroutine(NextStepOnCheckPoint());
	}

	private void step02b() {
		markerDiox.showObjects();
		markerDiox.showTracker ("markerDiox");
		StartCoroutine(NextStepOnCheckPoint());
	}
	
	private void step02c() {
		markerDeter.showObjects();
		markerDeter.showTracker("markerDeter");
		StartCoroutine(NextStepOnCheckPoint());
	}
	
	private void step02d() {
		bg.changeObjectOnMarker(markerProfessor,markerKi);
		markerProfessor.reset ();
		markerKi.showObjects();
		markerKi.showTracker("markerKi");
		StartCoroutine(NextStepOnCheckPoint());
	}
	
	private void step02e() {
		markerSpoon.showObjects();
		markerSpoon.showTracker("markerSpoon");
		StartCoroutine(NextStepOnEndAudio());
	}
	
	private void step04() {
		if(IsFirst ()){
			textManager.playVoice ("experiment-16_step-04");
		}
		// The voice is limited by IsFirst, but the pairing test is outside it, so it is checked on
		// every call until markerDiox and markerTube connect; then sequence1TubeDiox plays and the
		// step advances when it ends.
		if(isConnected(markerDiox, markerTube))
		{
			sequence1TubeDiox.Play();
			StartCoroutine(NextStepOnEndSequence(sequence1TubeDiox));
		}
	}
	
	private void step05() {
		if(IsFirst ()){
			textManager.playVoice ("experiment-16_step-05");
			textManager.playSfx(SFXType.Marker2D);
			// Slot 0 of tracker_v1 is reused: step05, step06 and step07a each write new text into
			// it, and step07b hides it.
			tracker_v1.showTracker(0, textManager.texts["trackerDiox"].text);
		}
		if(isConnected(markerDeter, markerTube))
		{
			sequence2TubeDeter.Play();
			StartCoroutine(NextStepOnEndSequence(sequence2TubeDeter));
		}
	}
	
	private void step06() {
		if(IsFirst ()){
			textManager.playVoice ("experiment-16_step-06");
			textManager.playSfx(SFXType.Marker2D);
			tracker_v1.showTracker(0, textManager.texts["trackerDioxDeter"].text);
		}
		if(isConnected(markerKi, markerSpoon)){
			
			sequence3KiSpoon.Play();
			StartCoroutine(NextStepOnEndSequence(sequence3KiSpoon));
		}
	}
	
	private void step07() {
		if(IsFirst ()){
			textManager.playVoice ("experiment-16_step-07");
		}
		if(isConnected(markerSpoon, markerTube)){
			
			sequence4SpoonTube.Play();
			// sequence4SpoonTube keeps playing across three steps: this one advances after 3 s,
			// step07a shows a label for 2 s, and step07b hides it and waits for the same sequence
			// to end.
			StartCoroutine(NextStepSec(3f));
		}
	}

	private void step07a() {
		textManager.playSfx(SFXType.Marker2D);
		tracker_v1.showTracker(0, textManager.texts["trackerDioxDeterKi"].text);
		StartCoroutine(NextStepSec(2f));
	}
	
	private void step07b() {
		tracker_v1.hideTracker(0);
		StartCoroutine(NextStepOnEndSequence(sequence4SpoonTube));
	}
	
	private void step08() {
		if(IsFirst ()){
			textManager.playVoice ("experiment-16_step-08");
		}

		StartCoroutine(NextStepOnEndAudio());
	}

	private void startNewPosition(){
		
		// The coroutine is started by its string name, so renaming waitForMarker breaks this call
		// at run time, not at compile time.
		StartCoroutine("waitForMarker");
		
	}
	
	IEnumerator waitForMarker(){

		// In camera mode the coroutine yields one frame at a time until markerTube reports active,
		// so the foam is detached only once the tube is tracked; otherwise it detaches at once.
		if(GameStatic.cameraMode){
			while(!markerTube.isActive())
				yield return null;
			
			newPosition();
		}
		else{
			newPosition();
			yield return null;
		}
	}
	
	private void newPosition(){
		
		// World position, rotation and lossy scale are saved before unparenting and written back
		// afterwards, so the foam stays where it appeared. Example: a parent scale of 2 and a foam
		// local scale of 0.5 give lossyScale 1; with no parent, localScale 1 keeps the same size.
		Vector3 tmpPos = foam.position;
		Vector3 tmpRot = foam.eulerAngles;
		Vector3 tmpScale = foam.lossyScale;
		
		foam.parent = null;
		foam.localScale = tmpScale;
		foam.eulerAngles = tmpRot;
		foam.position = tmpPos;

	}
	
	#endregion
}
