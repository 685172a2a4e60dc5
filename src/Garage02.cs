/*
 * Runs a garage scene as a list of steps registered with the Experiment base class. It waits for
 * two markers, then plays an opening sequence chosen by the player's total points. After that it
 * loops once per collected part, showing the part, playing its voice and sequence, then raising
 * GameStatic.partsLevel and saving. step01a, step04 and step04a change the step counter directly
 * to skip or repeat entries. At partsLevel 10 or 11 the finish coroutine plays the closing
 * cutscene, sets the level to 11 and unlocks a Steam achievement.
 */
using UnityEngine;
using System.Collections;
using System;

// Garage 02 
// > volume vehicle transformation
// > parts montage

public class Garage02 : Experiment {

	public Marker markerParts;
	public Marker markerVehicle;

	[Header("Animations")]
	public USSequencer setOnStartSequence;
	/// <summary>
	/// Indexed by partsLevel: waitForMarkers turns on the first partsLevel entries, never more than
	/// ten.
	/// </summary>
	public GameObject[] partsAnimations;

	/// <summary>
	/// partsObject, partsSequence and partsRotation are read at index GameStatic.partsLevel only
	/// while it is below 10, so they need an entry for every level from 0 to 9 that is reached.
	/// </summary>
	[Header("Parts")]
	public GameObject[] partsObject;
	public USSequencer[] partsSequence;

	[Header("Animations")]
	public USSequencer open1Sequence;
	public USSequencer open2Sequence;
	public USSequencer open3Sequence;
	public USSequencer open4Sequence;

	[Header("Rotations")]
	public Vector3[] partsRotation;


	// MANAGEMENT

	private TextManager tm;
	private Background bgd;
	private RotationHandler rh;

	private System.Random random = new System.Random();

	/// <summary>
	/// Set by step03 when a new part is available; step04 and step05 read it to choose between the
	/// mount path and the skip path.
	/// </summary>
	private bool mount;

	/// <summary>
	/// finish plays entries 0, 1 and 2, so this array needs at least three sequences.
	/// </summary>
	[Header("Finich")]
	public USSequencer[] finischSequence;
	public bool pauseFinish = false;
	public Animator finischProfessor;
	private string fpa = "animation";
	

	protected override void initialization (){

		// Applies the stored effects volume to every UIPlaySound before the flow is built.
		foreach (UIPlaySound UPS in FindObjectsOfType(typeof(UIPlaySound))) {
			UPS.volume = GameStatic.sfxVolume;
		}

		base.initialization ();

		// flow
		addStep (waitForMarkers); //00"
		addStep (step01);		// play animation volume vehicle
		addStep (step01a);  	// voice "garage-02_part-01"

		addStep (step02);		// ..
		addStep (pause02s);		//..
		addStep (step03);		// play voice [text in markers]
		addStep (pause02s);		//..
		addStep (step04);		// mount PART 01 / play animation
		addStep (step04a);		// remove last part / step--
		addStep (pause02s);		//..
		addStep (step05);		// text in markers: "part to do"

		addStep (end);			//**04
		// ---
		
		setOnStartSequence.Play();
		block = false;

		tm = FindObjectOfType (typeof(TextManager)) as TextManager;
		// The exit stays blocked until waitForMarkers sees two markers in view.
		tm.blockExitButton (true);
	}

    // ====== INITIALIZATION ======  
    void waitForMarkers() {

        // LOAD GAME
        GameStatic.loadGame();

		// MANAGERS 
		bgd = FindObjectOfType (typeof(Background)) as Background;
		rh = FindObjectOfType (typeof(RotationHandler)) as RotationHandler;
		
		// INACTIVE PARTS ANIMATOINS PROFESSOR
		foreach (GameObject gO in partsAnimations) {
			gO.SetActive(false);
		}
		// Turns the earlier parts back on. Example: partsLevel 3 activates entries 0, 1 and 2, and
		// the checks keep the index inside the array and below 10.
		for (int i=0; i<GameStatic.partsLevel; i++) {
			if (i < partsAnimations.Length) {
				if (i < 10) {
					partsAnimations[i].SetActive(true);
				}
			}
		}
		
		if (IsFirst ()){
			textManager.setWhiteMessageOnTag("showCards");
			textManager.setTitleMessage();
			textManager.showSymbol (SymbolType.SymbolIntro);
		}
		// Two markers in view are needed to move on; until then this step only shows the intro
		// prompts on its first call.
		if (bgd.getMarkerNumberInView() >= 2) {
			tm.blockExitButton (false);
			setAllowPhoto(true);
			textManager.hideSymbol (SymbolType.SymbolIntro);
			markerParts.hideObjects();
			markerVehicle.hideObjects();

			// Outside camera mode the parts marker is registered at id 2 and the vehicle marker at
			// id 5.
			if (!GameStatic.cameraMode) {
                bgd.registerMarker(markerParts, 2);
                bgd.registerMarker(markerVehicle, 5);
			} else {
				// DEBUG MODE: if camera on - register on first free id
				bgd.registerMarkerOnFreeId(markerParts);
				bgd.registerMarkerOnFreeId(markerVehicle);
			}
			NextStep ();
		}

	}


	// ====== CORE ======  
	void step01 () { // show vehicle 

		if (IsFirst ()) {

			if (GlDeb.step) {
				Debug.Log ("Play SEQUENCE: step01");
			}

			markerParts.showObjects();
			// The parts tracker shows markerParts1 while a new part is waiting, and otherwise
			// markerParts2. The label comparison avoids resetting a tracker that already shows
			// that text. At partsLevel 10 or above, neither is set.
			if (GameStatic.hasNewParts2() && GameStatic.partsLevel < 10) {
				markerParts.showTracker("markerParts1");
			} else {
				if (GameStatic.partsLevel < 10 && markerParts.tracker.label.text.Trim() != textManager.texts["markerParts2"].text.Trim()) {
					markerParts.showTracker("markerParts2");
				}
			}
			markerVehicle.showObjects();
			markerVehicle.showTracker("markerVehicle");
	        // voice
	        if (GameStatic.totalPoints < GameStatic.partsLevels[2]) {
	            // The sequence is chosen by the first threshold totalPoints falls below:
	            // partsLevels[2], then [5], then [7]. For example, a total of at least
	            // partsLevels[2] but below partsLevels[5] plays open2Sequence, and the flow
	            // advances when the chosen sequence ends.
	            open1Sequence.Play();
	            StartCoroutine(NextStepOnEndSequence(open1Sequence));
				if (GlDeb.step) { 
					Debug.Log (string.Format ("{0} GameStatic.totalPoints < GameStatic.partsLevels 2 {1}", GameStatic.totalPoints, GameStatic.partsLevels [2]));
				}
            }
	        else if (GameStatic.totalPoints < GameStatic.partsLevels[5]) {
	            open2Sequence.Play();
	            StartCoroutine(NextStepOnEndSequence(open2Sequence));
                if (GlDeb.step) { 
					Debug.Log (string.Format ("[{0}] GameStatic.totalPoints < GameStatic.partsLevels 5 [{1}]", GameStatic.totalPoints, GameStatic.partsLevels [5]));
				}
            }
	        else if (GameStatic.totalPoints < GameStatic.partsLevels[7]) {
	            open3Sequence.Play();
	            StartCoroutine(NextStepOnEndSequence(open3Sequence));
                if (GlDeb.step) { 
					Debug.Log (string.Format ("[{0}] GameStatic.totalPoints < GameStatic.partsLevels 7 [{1}]", GameStatic.totalPoints, GameStatic.partsLevels[7]));
				}
            }
	        else {
	            open4Sequence.Play();
	            StartCoroutine(NextStepOnEndSequence(open4Sequence));
                if (GlDeb.step) { 
					Debug.Log (string.Format ("[{0}] GameStatic.totalPoints < GameStatic.partsLevels [{1}]", GameStatic.totalPoints, GameStatic.partsLevels.Length));
				}
            }
		}
    }

    void step01a () {  // voice "garage-02_part-01" -

        if (IsFirst()) {

			if (GlDeb.step) {
				Debug.Log ("Play SEQUENCE: step1a");
			}

			// Only a fresh start, partsLevel 0 with totalPoints at most partsLevels[1], plays the
			// intro voice and moves the counter 8 entries ahead. Later calls to this step go
			// straight to NextStep.
			if (GameStatic.partsLevel==0 && GameStatic.totalPoints <= GameStatic.partsLevels[1]) {
				textManager.playVoice ("garage-02_part-01");
                step += 8;
			}  
			StartCoroutine (NextStepOnEndAudio ());
		}
		else {NextStep();}
    }

	void step02 () { // show vehicle part

		// Set on every call, outside the IsFirst guard, so the vehicle keeps turning toward the
		// current part's angle.
		if (GameStatic.hasNewParts2() && GameStatic.partsLevel < 10){ 
			rh.rotation = partsRotation [GameStatic.partsLevel];
			rh.handler = true;
		}

		if (IsFirst ()) {

			if (GameStatic.hasNewParts2() && GameStatic.partsLevel < 10){ 
				partsObject [GameStatic.partsLevel].SetActive (true);
			}

			if (GlDeb.step) {Debug.Log ("Play SEQUENCE: step02  ::: GameStatic.partsLevel: "+ GameStatic.partsLevel);}

			// Each level from 0 to 9 has its own fixed clip; with no new part, no clip is started
			// before waiting on audio.
			if (GameStatic.hasNewParts2() && GameStatic.partsLevel < 10) {
				// voice
				if (GameStatic.partsLevel == 0) {textManager.playVoice ("garage-02_part-04");}
				if (GameStatic.partsLevel == 1) {textManager.playVoice ("garage-02_part-06");}
				if (GameStatic.partsLevel == 2) {textManager.playVoice ("garage-02_part-02");}
				if (GameStatic.partsLevel == 3) {textManager.playVoice ("garage-02_part-05");}
				if (GameStatic.partsLevel == 4) {textManager.playVoice ("garage-02_part-03");}
				if (GameStatic.partsLevel == 5) {textManager.playVoice ("garage-02_part-10");}
				if (GameStatic.partsLevel == 6) {textManager.playVoice ("garage-02_part-08");}
				if (GameStatic.partsLevel == 7) {textManager.playVoice ("garage-02_part-07");}
				if (GameStatic.partsLevel == 8) {textManager.playVoice ("garage-02_part-09");}
				if (GameStatic.partsLevel == 9) {textManager.playVoice ("end-lab2_step-01");}
			}
			StartCoroutine (NextStepOnEndAudio ());
        }
	}
	
	void step03 () { // load PART anim (sequence)

		if (GameStatic.hasNewParts2() && GameStatic.partsLevel < 10){ 
			rh.rotation = partsRotation [GameStatic.partsLevel];
			rh.handler = true;
		}

		if (IsFirst ()) {

			if (GlDeb.step) {Debug.Log ("Play SEQUENCE: step03");}

			// ###### PART
			if (GameStatic.hasNewParts2() && GameStatic.partsLevel < 10){ 
				// SHOW PART
				mount = true;
			} else {
				// Without a new part, a random no-part voice plays below level 10, and finish
				// starts at level 10 or 11.
				if (GameStatic.partsLevel < 11) {
					// VOICE I'VE GOT NOTHING
					if (GameStatic.partsLevel < 10) {
						TimemachineNopart ();
					}

					if (GameStatic.partsLevel == 10) { StartCoroutine(finish());}
				}
				
				if (GameStatic.partsLevel == 11) {StartCoroutine(finish());}
			}
			// At level 10 or 11 nothing advances the flow here, so it stays on this step while
			// finish runs.
			if (GameStatic.partsLevel < 10) { // NO UNNEEDED VOICE
				StartCoroutine (NextStepOnEndAudio ());
			}
		}
	}	

	void step04 () { // show PART animation (sequence)

		if (IsFirst ()) {

			if (GlDeb.step) {Debug.Log ("Play SEQUENCE: step04");}

			if (GameStatic.hasNewParts2() && GameStatic.partsLevel < 10){
				rh.rotation = partsRotation [GameStatic.partsLevel];
				rh.handler = true;
			}

			// With a new part, only its sequence is started here. Without one, the rotation is
			// released and the counter moves one extra entry, past step04a, before NextStep.
			if (GameStatic.hasNewParts2() && GameStatic.partsLevel < 10){
				// play sequence = part
				partsSequence [GameStatic.partsLevel].Play ();
			} else {
				if (GlDeb.step) {Debug.Log ("No new parts");}
				rh.handler = false;
				step++;
				NextStep();
			}

			// mount is false when step03 found no part, and then one more entry is skipped.
			if (!mount) {
				// skip the mounting step
				step++;
				NextStep();
			}
		}
	}

	void step04a () { // NEXT PART

		if (IsFirst ()) {
			// next part
			if (GlDeb.step) {
				Debug.Log ("step04a");
			}
			// The new level is saved right after the increment, before any jump in the flow.
			GameStatic.partsLevel++;
			GameStatic.saveGame ();

			// jump to set next part
			if (GameStatic.partsLevel < 10) { // jump to next part <= 9
				// Levels 1 to 9 rewind to step01's position so the next part gets the full
				// sequence; at level 10 the flow carries on forward.
				step -= 7;
			}

			// When all ten parts are mounted and none are pending, the parts tracker is hidden.
			if (!GameStatic.hasNewParts () && GameStatic.partsLevel == 10) {
				markerParts.hideTracker(false);
				if (GlDeb.step) {
					Debug.Log ("text markera- HIDE");
				}
			}

			if (!GameStatic.hasNewParts2() && GameStatic.partsLevel < 10) {
				if (markerParts.tracker.label.text.Trim() != textManager.texts["markerParts2"].text.Trim()) {
					markerParts.showTracker("markerParts2");
				}
				if (GlDeb.step) {
					Debug.Log ("text markera- brak czesci");
				}
			}
			NextStep();
		}
	}
	
	void step05 () { // round text

		if (IsFirst ()) {

			if (GlDeb.step) {Debug.Log ("Play SEQUENCE: step05");}

			// add Marker Tracker with Vehicle
			if (GameStatic.partsLevel < 10 && markerParts.tracker.label.text.Trim() != textManager.texts["markerParts2"].text.Trim()) {
				markerParts.showTracker("markerParts2");
			}

			// ==== OBSLUGA ANIMACJI I KONCA GRY

			if(GameStatic.partsLevel == 10) { StartCoroutine(finish());}

			// ##### TIMEMACHINE #####
			if (mount) {
				// A mounted part gets one of five random done voices while parts remain below
				// level 10; otherwise mount is cleared. Both paths advance the flow.
				if (GameStatic.hasNewParts2() && GameStatic.partsLevel < 10) {
					mount = true;
					TimemachineDone ();	
					NextStep();
				} else {
					mount = false;
					NextStep();
				} 

			} else {
				NextStep();
			}
		}
	}

	void end () { // nothing

		if (GlDeb.step && IsFirst()) {
			Debug.Log ("END");
		}
		// Runs on every call to the last step, so the vehicle keeps easing back to its start
		// rotation.
		rh.handler = false;
	}

	void pause02s() {
		if (GlDeb.step) {
			Debug.Log ("Play pause 0.2s");
		}
		// Each call starts a coroutine that moves to the next step after 0.2 seconds.
		StartCoroutine (NextStepSec (0.2f));
	}

	// ============= FUNCTIONS

	void next () {
		if (GlDeb.step) {Debug.Log ("next ():   NextStep ()");}

		// With parts pending, waits until the two markers are no longer connected before
		// advancing.
		if (GameStatic.hasNewParts ()) {
			StartCoroutine (corutineNextStep ());
		} else {
			NextStep ();
		}
	}
	
	IEnumerator corutineNextStep () {
		while (isConnected (markerParts, markerVehicle)) {
			yield return null;
		}
		NextStep ();
	}

	void TimemachineMount () {
		// System.Random.Next(1, 6) returns 1 to 5 inclusive, so each of the five clips is equally
		// likely; TimemachineNopart and TimemachineDone use the same pattern.
		int x = random.Next (1, 6);
		if (x == 1) {
			textManager.playVoice ("garage-02_mount-01");
		} else if (x == 2) {
			textManager.playVoice ("garage-02_mount-02");
		} else if (x == 3) {
			textManager.playVoice ("garage-02_mount-03");
		} else if (x == 4) {
			textManager.playVoice ("garage-02_mount-04");
		} else if (x == 5) {
			textManager.playVoice ("garage-02_mount-05");
		}

	}

	void TimemachineNopart () {
		int x = random.Next (1, 6);
		if (x == 1) {
			textManager.playVoice ("garage-02_nopart-01");
		} else if (x == 2) {
			textManager.playVoice ("garage-02_nopart-02");
		} else if (x == 3) {
			textManager.playVoice ("garage-02_nopart-03");
		} else if (x == 4) {
			textManager.playVoice ("garage-02_nopart-04");
		} else if (x == 5) {
			textManager.playVoice ("garage-02_nopart-05");
		}
	}

	void TimemachineDone () {
		int x = random.Next (1, 6);
		if (x == 1) {
			textManager.playVoice ("garage-02_done-01");
		} else if (x == 2) {
			textManager.playVoice ("garage-02_done-02");
		} else if (x == 3) {
			textManager.playVoice ("garage-02_done-03");
		} else if (x == 4) {
			textManager.playVoice ("garage-02_done-04");
		} else if (x == 5) {
			textManager.playVoice ("garage-02_done-05");
		}
	}

	IEnumerator finish() {

		// Runs as an ordered cutscene: each sequence or voice is polled once per frame and must
		// end before the next one begins.
		markerParts.disableGlow();
		// detach markers tracker
		markerParts.hideTracker(false);
		

        // SCREEN FADE OUT
        finischSequence[0].Play();
		yield return null;
		while (finischSequence [0].IsPlaying) {
			yield return null;
		}
		yield return null;

		// LABORATORIUM COMPLATED
		textManager.playVoice ("end-lab2_step-02");
		while (textManager.voiceAudioSource.isPlaying) {
			yield return null;
		}

		yield return null;
		// PLACE AS SITTING
		textManager.playVoice ("end-lab2_step-03");
		while (textManager.voiceAudioSource.isPlaying) {
			yield return null;
		}

		yield return null;
		// FIND MACHINE  
		finischProfessor.SetInteger (fpa, 2);

		// waiting for connect markers
		while (!isConnected (markerParts, markerVehicle)) {
			yield return null;
		}

		// FIND MACHINE  
		finischProfessor.SetInteger (fpa, 3);
		// This part starts only after the player brings the two markers together, and rotHand is
		// disabled so it stops easing the vehicle.
		finischSequence [1].Play ();
		rotHand.enabled = false;
		yield return null;
		while (finischSequence [1].IsPlaying) {
			yield return null;
		}

		yield return null;
		// HI YA!
		finischProfessor.SetInteger (fpa, 1);

		// CONTINUE
		textManager.playVoice ("end-lab2_step-07");
		while (textManager.voiceAudioSource.isPlaying) {
			yield return null;
		}

		yield return null;
		// CONCENTRATE
		textManager.playVoice ("end-lab2_step-08");
		while (textManager.voiceAudioSource.isPlaying) {
			yield return null;
		}

		finischProfessor.SetInteger (fpa, 2);
		yield return null;
		// END
		if (GameStatic.partsLevel < 11) {
			// Raising the level to 11 marks the scene as done, so on a later visit step03 starts
			// finish straight away.
			GameStatic.partsLevel = 11;
			GameStatic.saveGame ();
		}

		// The achievement is unlocked only when Steam is initialized and a
		// SteamStatsAndAchievements object exists; otherwise an error is logged.
		if(SteamManager.Initialized) {
			SteamStatsAndAchievements achiki = FindObjectOfType<SteamStatsAndAchievements>();
			if (achiki != null) {
				achiki.UnlockAchievement (SteamStatsAndAchievements.Achievement.ACH_VEHILCE);
			}
			else{
Debug.LogError("[Garage2.cs] Not initialized Steam Manager");		
			}
		}
else{
Debug.LogError("[Garage2.cs] Not initialized \"SteamStatsAndAchievements\"");
}
		
		finischSequence [2].Play();
		yield return null;
	}

	void HymmProf1 () {textManager.playVoice ("end-lab2_step-04");}

	void HymmProf2 () {textManager.playVoice ("end-lab2_step-05");}

	void HymmProf3 () {textManager.playVoice ("end-lab2_step-06");}

	/// <summary>
	/// Removes the vehicle marker from bg's registry, then hides and resets it; bg is not the bgd
	/// field set in waitForMarkers.
	/// </summary>
	void HideMarker () {
		bg.unregisterMarker (markerVehicle);
		markerVehicle.hideObjects ();
		markerVehicle.reset();
	}


	public Transform markerScene;
	public AnimationCurve animationCurveScene;
	public RotationHandler rotHand;
	private int id = 0;
	public Transform[] targetsScene;

	IEnumerator lerpTransform(Transform objectLerp, Transform end) {
		Transform pos = objectLerp;
		float time=0f;
		// The duration is the time of the curve's last key, and the curve value at the elapsed
		// seconds is used as the interpolation factor. The transform is snapped to end afterwards.
		while (time<animationCurveScene.keys[animationCurveScene.keys.Length-1].time) { 
			time += Time.deltaTime;

			objectLerp.position = Vector3.Lerp (pos.position, end.position, animationCurveScene.Evaluate(time));
			objectLerp.rotation = Quaternion.Lerp (pos.rotation, end.rotation, animationCurveScene.Evaluate(time));

			yield return null;
		}

		objectLerp.position = end.position;
		objectLerp.rotation = end.rotation;
	}

	/// <summary>
	/// Moves objectLerp toward end for lerpTime seconds, then advances id with wraparound and
	/// starts itself again for markerScene and the next target. Once started, it keeps cycling
	/// through targetsScene.
	/// </summary>
	IEnumerator lerpTransform(Transform objectLerp, Transform end, float lerpTime) {
		Transform pos = objectLerp;
		float time=0f;
		while (time<lerpTime) { 
			time += Time.deltaTime;

			objectLerp.position = Vector3.Lerp (pos.position, end.position, animationCurveScene.Evaluate(time));
			objectLerp.rotation = Quaternion.Lerp (pos.rotation, end.rotation, animationCurveScene.Evaluate(time));

			yield return null;
		}

		objectLerp.position = end.position;
		objectLerp.rotation = end.rotation;
		id++;
		yield return null;
		yield return null;

		// Example: with three targets, id goes 1, 2, then 3, which wraps back to 0.
		if (id > targetsScene.Length - 1) {id = 0;}

		StartCoroutine(lerpTransform(markerScene, targetsScene[id],5f));
    }  

    void goToMenu() {
        GameStatic.changeScene(GameStatic.SceneMenu);
    }

}
