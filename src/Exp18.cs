/*
 * Runs a lesson as an ordered list of step methods registered in initialization. A card gate and
 * an optional five-step professor intro come first. Then the reagent, beaker and cylinder markers
 * are revealed one per step. After that, a chain of marker pairings is checked each time a step is
 * called. KSCN goes into CylinderA, then CylinderA into the beaker, FeCl3 into CylinderB, then
 * CylinderB into the beaker, and finally NaF into the beaker. Each pairing plays its USSequencer
 * and advances when it ends, while voice clips and one shared tracker label narrate between
 * pairings.
 */
using UnityEngine;
using System.Xml.XPath;

public class Exp18 : Experiment {

	public USSequencer sequence1KSCN_CylinderA;
	public USSequencer sequence2CylinderA_Beaker;
	public USSequencer sequence3FeCl3_CylinderB;
	public USSequencer sequence4CylinderB_Beaker;
	public USSequencer sequence5NaF_Beaker;
	
	public Marker markerBeaker;
	public Marker markerCylinderA;
	public Marker markerCylinderB;
	public Marker markerFeCl3;
	public Marker markerKSCN;
	public Marker markerNaF;
	
	public TrackerVert tracker_v1;
	
	string customAnimation = "CustomAnimation";
	
	/// <summary>
	/// Builds the step list; the five professor intro steps are added only when
	/// GameStatic.playIntroProfessor is set.
	/// </summary>
	protected override void initialization () {
		base.initialization ();

		addStep (waitForMarkers);
		if (GameStatic.playIntroProfessor) {
			addStep (step01 ); // Profesor pojawia się w jednym miejscu i przemawia
			addStep (stop);
			addStep (step01a ); // O co chodzi,..
			addStep (step01b ); //..
			addStep (step01c ); // ..
			addStep (step01d ); // stano
			addStep (step01e ); // Profesor opuszcza miejscę
		}
		addStep (step05 ); // ... Wprowadzamy po kolei reagent A.
		addStep (step05a ); // na markerze tiocyjaninian potasu
		addStep (step05b ); // na markerze chlorek zelazowy
		addStep (step05c ); // na markerze bezwodny fluorek sodowy
		addStep (step05e ); // trzcia stolowa ustaw na markerze
		addStep (step05f ); // walce kolumny na tackach
		addStep (step06 ); // Chwilę po wyciągnięciu kołnierzyków kolumny zaczynają się ciągnąć - wydłużanie sekundnik
		
		addStep (step07 ); // W tej chwili stanowisko jest gotowe do pracy ... działanie reagent B
		addStep (step08 );
		addStep (step09 ); // Strzykawkę napełniamy KSCN i dodajemy do kolumny z reagentem A
		addStep (step10 );
		addStep (step11 ); // Kiedy tylko zmiana nastąpi delikatnie podgrzewamy kolumnę.
		addStep (step12 ); // Teraz dodajemy reagent C wyznaczając w ten sposób pole tam gdzie będzie pianka
		addStep (step13 ); // Woda wewnątrz zlewki zaczyna wrzeć - temperatura wrzenia to ~24o C.
		
		block = false;
	}
	
	#region Steps definitions
	
	private void waitForMarkers() {
		if (IsFirst())
		{
			textManager.setWhiteMessageOnTag("showCards");
			textManager.setTitleMessage();
			textManager.showSymbol(SymbolType.SymbolIntro);
		}
		// Waits until the markers in view reach textManager.howMuchCards(). markerBeaker is hidden
		// but not registered; step05e gives it markerProfessor's place.
		if(bg.getMarkerNumberInView() >= textManager.howMuchCards()){
			
			textManager.hideSymbol(SymbolType.SymbolIntro);
			
			markerProfessor.hideObjects();
			bg.registerMarkerOnFreeId(markerProfessor);

			markerBeaker.hideObjects();
			
			markerCylinderA.hideObjects();
			bg.registerMarkerOnFreeId(markerCylinderA);

			markerCylinderB.hideObjects();
			bg.registerMarkerOnFreeId(markerCylinderB);
			
			markerFeCl3.hideObjects();
			bg.registerMarkerOnFreeId(markerFeCl3);

			markerKSCN.hideObjects();
			bg.registerMarkerOnFreeId(markerKSCN);
			
			markerNaF.hideObjects();
			bg.registerMarkerOnFreeId(markerNaF);
			
			NextStep();
			
		}
	}
	
	private void step01() {
		
		
		markerProfessor.showObjects();
		
		// NextStep is inside the animatorProf null check, so with no animator this step does not
		// advance itself.
		if(animatorProf != null && IsFirst ()){
			if(GlDeb.step)
				Debug.Log("Play SEQUENCE: step01");
			animatorProf.SetInteger(customAnimation, 2);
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
	
	/// <summary>
	/// step01a to step01d each play one voice clip under IsFirst and advance when that clip ends.
	/// </summary>
	private void step01a() {
		if(IsFirst ()){
			if(GlDeb.step)
				Debug.Log("Play SEQUENCE: step01a()");
			textManager.playVoice ("experiment-18_step-01");
			StartCoroutine(NextStepOnEndAudio());
		}
	}
	
	private void step01b() {
		if(IsFirst ()){
			if(GlDeb.step)
				Debug.Log("Play SEQUENCE: step01b()");
			textManager.playVoice ("experiment-18_step-02");
			StartCoroutine(NextStepOnEndAudio());
		}
	}
	
	private void step01c() {
		if(IsFirst ()){
			if(GlDeb.step)
				Debug.Log("Play SEQUENCE: step01c()");
			textManager.playVoice ("experiment-18_step-03");
			StartCoroutine(NextStepOnEndAudio());
		}
	}
	
	private void step01d() {
		if(IsFirst ()){
			if(GlDeb.step)
				Debug.Log("Play SEQUENCE: step01c()");
			textManager.playVoice ("experiment-18_step-04");
			StartCoroutine(NextStepOnEndAudio());
		}
	}
	
	/// <summary>
	/// Only the animator change is guarded; the exit sequence's Play and its coroutine start run on
	/// each call.
	/// </summary>
	private void step01e() {
		if(animatorProf != null && IsFirst ()){
			animatorProf.SetInteger(customAnimation, 3);
		}
		sequenceExitProfesor.Play ();
		StartCoroutine(NextStepOnEndSequence(sequenceExitProfesor));
	}
	
	private void step05() {
		if(IsFirst ()){
			if(GlDeb.step)
				Debug.Log("Play SEQUENCE: step05");
			
			textManager.playVoice ("experiment-18_step-05");
		}
		// hideObjects and the checkpoint coroutine run on every call, outside the guard that
		// limits the voice.
		markerProfessor.hideObjects();
		StartCoroutine(NextStepOnCheckPoint());
	}
	
	private void step05a() {
		
		if(GlDeb.step)
			Debug.Log("Play SEQUENCE: step05a");
		
		markerKSCN.showObjects();
		markerKSCN.showTracker("markerKSCN");
		StartCoroutine(NextStepOnCheckPoint());
	}
	
	private void step05b() {
		
		if(GlDeb.step)
			Debug.Log("Play SEQUENCE: step05b");
		
		markerFeCl3.showObjects();
		markerFeCl3.showTracker("markerFeCl3");
		StartCoroutine(NextStepOnCheckPoint());
	}
	
	private void step05c() {

		if(GlDeb.step)
			Debug.Log("Play SEQUENCE: step05c");
		
		markerNaF.showObjects();
		markerNaF.showTracker("markerNaF");
		StartCoroutine(NextStepOnCheckPoint());
	}
	
	private void step05e() {
		
		if(GlDeb.step)
			Debug.Log("Play SEQUENCE: step05e");
		
		// The professor's marker is handed to markerBeaker, and markerProfessor is reset before
		// the beaker is shown.
		bg.changeObjectOnMarker(markerProfessor,markerBeaker);
		
		markerProfessor.reset ();
		
		markerBeaker.showObjects();
		markerBeaker.showTracker("markerBeaker");
		StartCoroutine(NextStepOnCheckPoint());
	}

	private void step05f() {
		if(GlDeb.step)
			Debug.Log("Play SEQUENCE: step05f");
		
		// Both cylinders are revealed in one step, which advances at the end of audio rather than
		// on a checkpoint.
		markerCylinderA.showObjects();
		
		markerCylinderA.showTracker("markerCylinderA");
		
		markerCylinderB.showObjects();
		
		markerCylinderB.showTracker("markerCylinderB");
		StartCoroutine(NextStepOnEndAudio());
	}
	
	private void step06() {
		if(IsFirst ()){
			if(GlDeb.step)
				Debug.Log("Play SEQUENCE: step06");
			textManager.playVoice ("experiment-18_step-06");
		}
		StartCoroutine(NextStepOnEndAudio());
	}
	
	
	private void step07() {
		if(IsFirst ()){
			if(GlDeb.step)
				Debug.Log("Play SEQUENCE: step07");
			
			textManager.playVoice ("experiment-18_step-07");
		}
		// Steps 07, 08, 09, 10 and 12 share one pattern: the voice plays once, the pairing is
		// tested on each call, and a match plays its sequence and advances when it ends. Until a
		// match, the step just keeps checking.
		if(isConnected(markerKSCN, markerCylinderA))
		{
			sequence1KSCN_CylinderA.Play();
			StartCoroutine(NextStepOnEndSequence(sequence1KSCN_CylinderA));
		}
	}
	

	private void step08() {
		if(IsFirst ()){
			if(GlDeb.step)
				Debug.Log("Play SEQUENCE: step08");
			
			textManager.playVoice ("experiment-18_step-08");
		}
		if(isConnected(markerBeaker, markerCylinderA))
		{
			sequence2CylinderA_Beaker.Play();
			StartCoroutine(NextStepOnEndSequence(sequence2CylinderA_Beaker));
		}
	}
	
	private void step09() {
		if(IsFirst ()){
			if(GlDeb.step)
				Debug.Log("Play SEQUENCE: step09");
			
			textManager.playVoice ("experiment-18_step-09");
			textManager.playSfx(SFXType.Marker2D);
			// Slot 0 of tracker_v1 is reused: step11 and step13 overwrite this text with
			// trackerBeaker_2 and trackerBeaker_3, and it is not hidden anywhere in this class.
			tracker_v1.showTracker(0, textManager.texts["trackerBeaker_1"].text);
		}
		if(isConnected(markerFeCl3, markerCylinderB))
		{
			sequence3FeCl3_CylinderB.Play();
			StartCoroutine(NextStepOnEndSequence(sequence3FeCl3_CylinderB));
		}
	}
	
	private void step10() {
		if(IsFirst ()){
			if(GlDeb.step)
				Debug.Log("Play SEQUENCE: step10");
			
			textManager.playVoice ("experiment-18_step-10");
		}
		if(isConnected(markerBeaker, markerCylinderB))
		{
			sequence4CylinderB_Beaker.Play();
			StartCoroutine(NextStepOnEndSequence(sequence4CylinderB_Beaker));
		}
	}
	
	private void step11() {
		if(IsFirst ()){
			if(GlDeb.step)
				Debug.Log("Play SEQUENCE: step11");

			textManager.playSfx(SFXType.Marker2D);
			// The label, sound and voice are set together once, and the step then waits for the
			// voice to end.
			tracker_v1.showTracker(0, textManager.texts["trackerBeaker_2"].text);
			textManager.playVoice ("experiment-18_step-11");
		}
		StartCoroutine(NextStepOnEndAudio());
	}
	
	private void step12() {
		if(IsFirst ()){
			if(GlDeb.step)
				Debug.Log("Play SEQUENCE: step12");
			
			textManager.playVoice ("experiment-18_step-12");
		}
		if(isConnected(markerBeaker, markerNaF))
		{
			sequence5NaF_Beaker.Play();
			StartCoroutine(NextStepOnEndSequence(sequence5NaF_Beaker));
		}
	}
	
	private void step13() {
		if(IsFirst ()){
			if(GlDeb.step)
				Debug.Log("Play SEQUENCE: step13");

			textManager.playVoice ("experiment-18_step-13");
			textManager.playSfx(SFXType.Marker2D);
			tracker_v1.showTracker(0, textManager.texts["trackerBeaker_3"].text);
		}
		// Last step in the list; it advances when the closing voice ends.
		StartCoroutine(NextStepOnEndAudio());
		
		
	}
	
	#endregion
}
