/*
 * Runs a flame-colour lesson as an ordered list of step methods registered in initialization, with
 * the particle look tuned there by GameStatic.scale. After the card gate and the optional
 * professor intro, the burner and six spray markers are revealed one per step. Then step04 stays
 * active while the learner pairs sprays with the burner. Each pairing replays its own sequence,
 * and its voice clip plays the first time. The lesson moves on only after all six pairings have
 * been seen. The tracker methods show one label per spray on its own TrackerVert, each at most
 * once.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.XPath;

public class Exp17 : Experiment {

	/// <summary>
	/// Each entry pairs markerBurner with one spray, and the order fixes the index of the flags
	/// that areConnected returns in step04: 0 for BaNO32 through 5 for RbNO3. The list is filled in
	/// step04 under IsFirst.
	/// </summary>
	private List<Marker[]> burnerSprayConnections = new List<Marker[]>();
	
	public USSequencer sprayerSound;
	public USSequencer sequence1BurnerBaNO32;
	public USSequencer sequence2BurnerCuCl2;
	public USSequencer sequence3BurnerKNO3;
	public USSequencer sequence4BurnerLiNO3;
	public USSequencer sequence5BurnerNaNO3;
	public USSequencer sequence6BurnerRbNO3;
	
	public Marker markerBurner;
	public Marker markerSprayBaNO32;
	public Marker markerSprayCuCl2;
	public Marker markerSprayKNO3;
	public Marker markerSprayLiNO3;
	public Marker markerSprayNaNO3;
	public Marker markerSprayRbNO3;
	
	/// <summary>
	/// spray1 to spray6 record which burner pairing in step04 has fired. A pairing's voice plays
	/// only while its flag is false, and all six must be true before the step advances.
	/// </summary>
	private bool spray1 = false;
	private bool spray2 = false;
	private bool spray3 = false;
	private bool spray4 = false;
	private bool spray5 = false;
	private bool spray6 = false;
	/// <summary>
	/// trSpray1 to trSpray6 are set by the tracker methods and never cleared in this class, so each
	/// label and its sound appear at most once.
	/// </summary>
	private bool trSpray1 = false;
	private bool trSpray2 = false;
	private bool trSpray3 = false;
	private bool trSpray4 = false;
	private bool trSpray5 = false;
	private bool trSpray6 = false;
	
	public TrackerVert tracker_v1;
	public TrackerVert tracker_v2;
	public TrackerVert tracker_v3;
	public TrackerVert tracker_v4;
	public TrackerVert tracker_v5;
	public TrackerVert tracker_v6;
	
	public ParticleSystem burner;
	
	string customAnimation = "CustomAnimation";
	
	protected override void initialization () {
		base.initialization ();
		
		addStep (waitForMarkers);
		if (GameStatic.playIntroProfessor) {
			addStep (step01 ); // Profesor pojawia się w jednym miejscu i przemawia
			addStep (stop);
			addStep (step01a );
			addStep (step01b );
		}
		addStep (step02 ); // Witajcie w laboratorium. Dzis będziemy określać kolor płomienia emitowanego przez różne substancje.
		addStep (step02a ); // Na znaczniku palinka
		addStep (step02b );
		addStep (step02c );
		addStep (step02d ); //lampa
		addStep (step02e );
		addStep (step02f );
		addStep (step02g );
		addStep (step03 ); // Zaczniemy od metalu pochodzącego z pierwszego reagenta.

		addStep (step03a ); // sprayer
		addStep (step04 ); // Marker palinka w poblizu znacznika 5
		addStep (step10 ); // ta szesc sekund
		addStep (step10a ); // Zapewne zauważyliście, 
		
		block = false;
		// Particle tuning by GameStatic.scale. Above 1.3 in camera mode, every legacy
		// ParticleEmitter gets size 12–17 and energy 0.6–1.1, and the burner gets lifetime and
		// size 2. Below 0.9 they get 3–8 and 0.3–0.7, and the burner 0.8 and 1. Example: a scale
		// of 1.0, or 1.5 outside camera mode, matches neither test and keeps the scene's values.
		if( GameStatic.scale > 1.3 && GameStatic.cameraMode){
			var smoke = FindObjectsOfType(typeof(ParticleEmitter));
			foreach(ParticleEmitter cam in smoke)
			{
				cam.minSize = 12f;
				cam.maxSize = 17f;
				cam.minEnergy = 0.6f;
				cam.maxEnergy = 1.1f;
			}
			burner.startLifetime = 2f;
			burner.startSize = 2f;
		}

		if( GameStatic.scale < 0.9 ){
			var smoke = FindObjectsOfType(typeof(ParticleEmitter));
			foreach(ParticleEmitter cam in smoke)
			{
				cam.minSize = 3f;
				cam.maxSize = 8f;
				cam.minEnergy = 0.3f;
				cam.maxEnergy = 0.7f;
			}
			burner.startLifetime = 0.8f;
			burner.startSize = 1f;
		}
	}
	
	#region Steps definitions
	
	private void waitForMarkers() {
		if (IsFirst())
		{
			textManager.setWhiteMessageOnTag("showCards");
			textManager.setTitleMessage();
			textManager.showSymbol(SymbolType.SymbolIntro);
		}
		// Same gate as the other experiments: it waits until the markers in view reach
		// textManager.howMuchCards(). markerBurner is hidden but not registered; step02a moves it
		// onto markerProfessor's place.
		if(bg.getMarkerNumberInView() >= textManager.howMuchCards()){
			
			textManager.hideSymbol(SymbolType.SymbolIntro);
			markerProfessor.hideObjects();
			bg.registerMarkerOnFreeId(markerProfessor);
			
			markerBurner.hideObjects();
			
			markerSprayBaNO32.hideObjects();
			bg.registerMarkerOnFreeId(markerSprayBaNO32);
			
			markerSprayCuCl2.hideObjects();
			bg.registerMarkerOnFreeId(markerSprayCuCl2);
			
			markerSprayKNO3.hideObjects();
			bg.registerMarkerOnFreeId(markerSprayKNO3);
			
			markerSprayLiNO3.hideObjects();
			bg.registerMarkerOnFreeId(markerSprayLiNO3);
			
			markerSprayNaNO3.hideObjects();
			bg.registerMarkerOnFreeId(markerSprayNaNO3);
			
			markerSprayRbNO3.hideObjects();
			bg.registerMarkerOnFreeId(markerSprayRbNO3);
			
			NextStep();
			
		}
	}
	
	private void step01() {
		
		
		markerProfessor.showObjects();
		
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
	
	private void step01a() {
		if(IsFirst ()){
			if(GlDeb.step)
				Debug.Log("Play SEQUENCE: step01a");
			
			textManager.playVoice ("experiment-17_step-01");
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
			if(GlDeb.step)
				Debug.Log("Play SEQUENCE: step02");
			
			textManager.playVoice ("experiment-17_step-02");
		}
		// hideObjects and the checkpoint coroutine run on every call, outside the IsFirst guard
		// that limits the voice.
		markerProfessor.hideObjects();
		StartCoroutine(NextStepOnCheckPoint());
	}
	
	private void step02a() {
		if(GlDeb.step)
			Debug.Log("Play SEQUENCE: step02a");
		
		// The professor's marker is handed to markerBurner, and markerProfessor is reset before
		// the burner is shown.
		bg.changeObjectOnMarker(markerProfessor,markerBurner);
		
		markerProfessor.reset ();
		
		markerBurner.showObjects();
		markerBurner.showTracker("markerBurner");
		StartCoroutine(NextStepOnCheckPoint());
	}

	private void step02b() {
		if(GlDeb.step)
			Debug.Log("Play SEQUENCE: step02b");
		
		// step02b to step02g reveal the six sprays one per step on checkpoints. The reveal order
		// (NaNO3, BaNO32, LiNO3, CuCl2, KNO3, RbNO3) differs from the index order in
		// burnerSprayConnections. step02g waits for audio instead of a checkpoint.
		markerSprayNaNO3.showObjects();
		markerSprayNaNO3.showTracker("markerSprayNaNO3");
		StartCoroutine(NextStepOnCheckPoint());
	}
	
	private void step02c() {
		if(GlDeb.step)
			Debug.Log("Play SEQUENCE: step02c");
		
		markerSprayBaNO32.showObjects();
		markerSprayBaNO32.showTracker("markerSprayBaNO32");
		StartCoroutine(NextStepOnCheckPoint());
	}
	
	private void step02d() {
		if(GlDeb.step)
			Debug.Log("Play SEQUENCE: step02d");
		
		markerSprayLiNO3.showObjects();
		markerSprayLiNO3.showTracker("markerSprayLiNO3");
		StartCoroutine(NextStepOnCheckPoint());
	}
	
	private void step02e() {
		if(GlDeb.step)
			Debug.Log("Play SEQUENCE: step02e");
		
		markerSprayCuCl2.showObjects();
		markerSprayCuCl2.showTracker("markerSprayCuCl2");
		StartCoroutine(NextStepOnCheckPoint());
	}
	
	private void step02f() {
		if(GlDeb.step)
			Debug.Log("Play SEQUENCE: step02f");
		
		markerSprayKNO3.showObjects();
		markerSprayKNO3.showTracker("markerSprayKNO3");
		StartCoroutine(NextStepOnCheckPoint());
	}
	

	private void step02g() {
		if(GlDeb.step)
			Debug.Log("Play SEQUENCE: step02g");
		
		markerSprayRbNO3.showObjects();
		markerSprayRbNO3.showTracker("markerSprayRbNO3");
		StartCoroutine(NextStepOnEndAudio());
	}	

	
	private void step03() {
		if(IsFirst ()){
			if(GlDeb.step)
				Debug.Log("Play SEQUENCE: step03");
			
			textManager.playVoice ("experiment-17_step-03");
		}
		StartCoroutine(NextStepOnEndAudio());
	}
	
	private void step03a() {
		if(IsFirst ()){
			if(GlDeb.step)
				Debug.Log("Play SEQUENCE: step03a");
			
			sprayerSound.Play();
		}
		// NextStep is called unconditionally, so this step starts sprayerSound once and moves
		// straight on.
		NextStep();
	}
	
	private void step04() {
		if(IsFirst ()){
			burnerSprayConnections.Add(new Marker[]{ markerBurner, markerSprayBaNO32 });
			burnerSprayConnections.Add(new Marker[]{ markerBurner, markerSprayCuCl2 });
			burnerSprayConnections.Add(new Marker[]{ markerBurner, markerSprayKNO3 });
			burnerSprayConnections.Add(new Marker[]{ markerBurner, markerSprayLiNO3 });
			burnerSprayConnections.Add(new Marker[]{ markerBurner, markerSprayNaNO3 });
			burnerSprayConnections.Add(new Marker[]{ markerBurner, markerSprayRbNO3 });
			
			if(GlDeb.step)
				Debug.Log("Play SEQUENCE: step04");
		}
		
		// Indices follow burnerSprayConnections. Only the first connected pair in index order is
		// handled per call: if BaNO32 and KNO3 are both connected, only sequence1BurnerBaNO32
		// plays.
		bool[] connections = areConnected(burnerSprayConnections, true);
		
		if(connections[0]){
			// Rewinding to 0 before Play makes a repeated pairing replay from the start.
			sequence1BurnerBaNO32.SetPlaybackTime(0f);
			sequence1BurnerBaNO32.Play ();
			// Clip numbers do not follow index order: BaNO32 uses step-06, LiNO3 uses step-04 and
			// NaNO3 uses step-05.
			if(!spray1)
				textManager.playVoice ("experiment-17_step-06");
			spray1 = true;
			StartCoroutine(waitForEndSequenceAndAudio(sequence1BurnerBaNO32));
			// This branch returns at once, so after a BaNO32 pairing the completion check below
			// runs only on a later call.
			return;
		}else if(connections[1]){
			sequence2BurnerCuCl2.SetPlaybackTime(0f);
			sequence2BurnerCuCl2.Play ();
			if(!spray2)
				textManager.playVoice ("experiment-17_step-07");
			spray2 = true;
			StartCoroutine(waitForEndSequenceAndAudio(sequence2BurnerCuCl2));
		}else if(connections[2]){
			sequence3BurnerKNO3.SetPlaybackTime(0f);
			sequence3BurnerKNO3.Play ();
			if(!spray3)
				textManager.playVoice ("experiment-17_step-08");
			spray3 = true;
			StartCoroutine(waitForEndSequenceAndAudio(sequence3BurnerKNO3));
		}else if(connections[3]){
			sequence4BurnerLiNO3.SetPlaybackTime(0f);
			sequence4BurnerLiNO3.Play ();
			if(!spray4)
				textManager.playVoice ("experiment-17_step-04");
			spray4 = true;
			StartCoroutine(waitForEndSequenceAndAudio(sequence4BurnerLiNO3));
		}else if(connections[4]){
			sequence5BurnerNaNO3.SetPlaybackTime(0f);
			sequence5BurnerNaNO3.Play ();
			if(!spray5)
				textManager.playVoice ("experiment-17_step-05");
			spray5 = true;
			StartCoroutine(waitForEndSequenceAndAudio(sequence5BurnerNaNO3));
		}else if(connections[5]){
			sequence6BurnerRbNO3.SetPlaybackTime(0f);
			sequence6BurnerRbNO3.Play ();
			if(!spray6)
				textManager.playVoice ("experiment-17_step-09");
			spray6 = true;
			StartCoroutine(waitForEndSequenceAndAudio(sequence6BurnerRbNO3));
		}
		// Advances once all six pairings have played at least once; in teacher mode it first waits
		// 5 s through NextStepSec.
		if(spray1 && spray2 && spray3 && spray4 && spray5 && spray6){
			if(GameStatic.teacherMode){
				StartCoroutine(NextStepSec(5f));
			}
			else{
				NextStep();
			}
		}
		
	}

	private void step10() {
		if(IsFirst ()){
			
			if(GlDeb.step)
				Debug.Log("Play SEQUENCE: step10");
		}
		StartCoroutine(NextStepOnEndAudio());
	}
	
	/// <summary>
	/// step10 only waits for the current audio to end; step10a then plays the closing voice once
	/// and waits for it.
	/// </summary>
	private void step10a() {
		if(IsFirst ()){
			
			if(GlDeb.step)
				Debug.Log("Play SEQUENCE: step10a");
			
			textManager.playVoice ("experiment-17_step-10");
		}
		StartCoroutine(NextStepOnEndAudio());
	}
	

	
	#region methods for trackers
	
	/// <summary>
	/// Each tracker method writes its label into slot 0 of its own TrackerVert, tracker_v1 to
	/// tracker_v6, with a Marker2D sound, guarded by its trSpray flag.
	/// </summary>
	private void trackerSprayBaNO32() {

		if(GlDeb.step && IsFirst ())
			Debug.Log("Play: trackerSprayBaNO32");
		
		if(!trSpray1){
			trSpray1 = true;
			textManager.playSfx(SFXType.Marker2D);
			tracker_v1.showTracker(0, textManager.texts["trackerSprayBaNO32"].text);
		}
	}
	
	private void trackerSprayCuCl2() {

		if(GlDeb.step && IsFirst ())
			Debug.Log("Play: trackerSprayCuCl2");
		
		if(!trSpray2){
			trSpray2 = true;
			textManager.playSfx(SFXType.Marker2D);
			tracker_v2.showTracker(0, textManager.texts["trackerSprayCuCl2"].text);
		}
	}
	
	private void trackerSprayKNO3() {

		if(GlDeb.step && IsFirst ())
			Debug.Log("Play: trackerSprayKNO3");
		
		if(!trSpray3){
			trSpray3 = true;
			textManager.playSfx(SFXType.Marker2D);
			tracker_v3.showTracker(0, textManager.texts["trackerSprayKNO3"].text);
		}
	}
	
	private void trackerSprayLiNO3() {

		if(GlDeb.step && IsFirst ())
			Debug.Log("Play: trackerSprayLiNO3");
		
		if(!trSpray4){
			trSpray4 = true;
			textManager.playSfx(SFXType.Marker2D);
			tracker_v4.showTracker(0, textManager.texts["trackerSprayLiNO3"].text);
		}
	}
	
	private void trackerSprayNaNO3() {

		if(GlDeb.step && IsFirst ())
			Debug.Log("Play: trackerSprayNaNO3");
		
		if(!trSpray5){
			trSpray5 = true;
			textManager.playSfx(SFXType.Marker2D);
			tracker_v5.showTracker(0, textManager.texts["trackerSprayNaNO3"].text);
		}
	}
	
	private void trackerSprayRbNO3() {

		if(GlDeb.step && IsFirst ())
			Debug.Log("Play: trackerSprayRbNO3");
		
		if(!trSpray6){
			trSpray6 = true;
			textManager.playSfx(SFXType.Marker2D);
			tracker_v6.showTracker(0, textManager.texts["trackerSprayRbNO3"].text);
		}
	}
	
	
	#endregion
	
	
	#endregion
}
