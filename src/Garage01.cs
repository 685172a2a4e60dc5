/*
 * Drives the garage experiment, in which the player brings a parts marker and a vehicle marker
 * into view and fits collected parts onto a vehicle one at a time. initialization registers a
 * fixed list of steps with the Experiment base. The steps advance by calling NextStep, by starting
 * a timed or audio-bound coroutine, or by moving the step counter directly. GameStatic.partsLevel
 * selects the per-part arrays and voices; step04a increments and saves it. Below 10 it means parts
 * remain, at 10 or 11 step03 starts the ending, and finish raises it to 11. The finish coroutine
 * plays the ending as a chain of sequencers, voices and animator states, pausing until the markers
 * connect and on the stop flag that continued clears.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Experiment Script
/// </summary>
public class Garage01 : Experiment
{
	/// <summary>
	/// The sequencer is triggered on this laboratory at the begin (tutorial).
	/// </summary>
	public USSequencer setOnStartSequencer;
	/// <summary>
	/// Marker for collecting chemical parts.
	/// </summary>
	public Marker markerParts;
	/// <summary>
	/// Marker for building vehicle.
	/// </summary>
	public Marker markerVehicle;
	/// <summary>
	/// The animation parts.
	/// </summary>
	public GameObject[] partsAnimations;
	/// <summary>
	/// The parts object.
	/// </summary>
	public GameObject[] partsObject;
	/// <summary>
	/// The objects off on start.
	/// </summary>
	public GameObject[] offOnStart;
	/// <summary>
	/// Objects with vehicle building scenes for part number n on n sequence position.
	/// </summary>
	public USSequencer[] partsSequence;
	/// <summary>
	/// The parts rotation.
	/// </summary>
	public Vector3[] partsRotation;
	
	/// <summary>
	/// Looked up in initialization and used only to lock and unlock the exit button; text and voice
	/// calls go through textManager instead.
	/// </summary>
	TextManager tm;

	private Background bgd;
	private RotationHandler rh;
	/// <summary>
	/// Set in step03 when a new part is mounted; step04 and step05 read it to decide whether to
	/// bump the step counter and whether to play the done voice.
	/// </summary>
	private bool mount = false;
	/// <summary>
	/// Selects the ending in finish: 1 enables timeLine1 and takes the step-08/step-09 branch, 0
	/// enables the timeLine0 objects and takes the dragon branch with voices 10 to 12.
	/// </summary>
	private int versionChemistry = 1;
	
	public USSequencer[] finischSequence;
	
	/// <summary>
	/// Picks one of five voice variants in the Timemachine methods.
	/// </summary>
	System.Random random = new System.Random();
	
	public bool pauseFinish;
	public Animator finischProfessor;
	public Animator finischDragon;
	
	
	/// <summary>
	/// Name of the integer animator parameter that finish sets on both the professor and dragon
	/// animators to select their states.
	/// </summary>
	string fpa="amimation";
	
	/// <summary>
	/// Gate for finish: each while(stop) loop holds until continued sets it false, and finish sets
	/// it back to true right after, so the next wait blocks again.
	/// </summary>
	bool stop=true;
	
	
	public Transform markerScene;
	
	
	public AnimationCurve animationCurveScene;
	
	
	public GameObject[] timeLine0;
	public GameObject timeLine1;
	
	
	
	public Transform[] targetsScene;
	
	
	/// <summary>
	/// Index into targetsScene for the repeating lerp in the three-argument lerpTransform.
	/// </summary>
	int id=0;

	
	protected override void initialization()
	{	
		// The sfx volume is applied to every UIPlaySound in the scene before the base setup runs.
		foreach (UIPlaySound uips in FindObjectsOfType(typeof(UIPlaySound))) {
			uips.volume = GameStatic.sfxVolume;
		}
		
		base.initialization();
		// Dodaj krokow do wykonania
		addStep(new System.Action(waitForMarkers));

		// step04 bumps the step counter and step04a rewinds it by a fixed count, so adding,
		// removing or reordering entries here shifts where those jumps land.
		addStep(new System.Action(step01));
		addStep(new System.Action(step02));
		addStep(new System.Action(pause02s));
		addStep(new System.Action(step03));
		addStep(new System.Action(pause02s));
		addStep(new System.Action(step04));
		addStep(new System.Action(step04a));
		addStep(new System.Action(pause02s));
		addStep(new System.Action(step05));
		
		
		
		
		
		addStep(new System.Action(end));
		block = false;
		
		// Wyswietl informacje
		tm = FindObjectOfType(typeof(TextManager)) as TextManager;
		// The exit button stays locked until waitForMarkers sees at least two markers.
		tm.blockExitButton(true);
		setOnStartSequencer.Play();
		foreach(GameObject go in offOnStart)
			go.SetActive(false);
	}

	
	private void waitForMarkers()
	{
		// Loads saved progress so that partsLevel is current before the part animations and the
		// later steps use it.
		GameStatic.loadGame();
		bgd = FindObjectOfType(typeof(Background)) as Background;
		rh  = FindObjectOfType(typeof(RotationHandler)) as RotationHandler;
		
		// Shows the animation object for each part already collected, capped by the array length
		// and by ten; for example, partsLevel 3 activates entries 0, 1 and 2.
		for (int i = 0; i < GameStatic.partsLevel; i++) {
			if(i < partsAnimations.Length && i <10)
				partsAnimations[i].SetActive(true);
		}
		
		if(IsFirst())
		{
			textManager.setWhiteMessageOnTag("showCards");
			textManager.setTitleMessage();
			textManager.showSymbol(SymbolType.SymbolIntro);
		}
		
		// NextStep is reached only once at least two markers are in view; until then the intro
		// symbol stays up.
		if(bgd.getMarkerNumberInView() >= 2 )
		{
			tm.blockExitButton(false);
			setAllowPhoto(true);
			textManager.hideSymbol(SymbolType.SymbolIntro);
			
			/// użycie nowej wersji markerów
			markerParts.hideObjects();
			markerVehicle.hideObjects();
			
			// Outside camera mode the markers are bound to fixed ids 2 and 5; in camera mode they
			// take whatever ids are free.
			if(!GameStatic.cameraMode)
			
			{
				bgd.registerMarker (markerParts, 2);
				bgd.registerMarker (markerVehicle, 5);
			}
			else
			{
				bgd.registerMarkerOnFreeId(markerParts);
				bgd.registerMarkerOnFreeId(markerVehicle);
				
			}
			NextStep();
		}
	}
	
	
	private void step01()
	{
		if(IsFirst())
		{
			if(GlDeb.step)
				Debug.Log("Play step01");
			markerParts.showObjects();
			// Tracker text: markerParts1 while a new part is waiting and fewer than ten are
			// fitted, hidden once ten or more are fitted, otherwise markerParts2, set only if the
			// trimmed label does not already match it.
			if(GameStatic.hasNewParts() && GameStatic.partsLevel < 10)
			{
				markerParts.showTracker("markerParts1");
			}
			else if(GameStatic.partsLevel >9)
				markerParts.hideTracker(false);
				
			else
			{
				if(markerParts.tracker.label.text.Trim() !=	textManager.texts["markerParts2"].text.Trim())
					{markerParts.showTracker("markerParts2");
					}
			}
				
			
			markerVehicle.showObjects();
			markerVehicle.showTracker("markerVehicle");
			NextStep();
		}
	}
	
	void step02()
	{
		// The rotation is set outside the IsFirst block. partsRotation, partsObject and
		// partsSequence are all indexed by partsLevel from 0 to 9, so each needs ten entries.
		if( GameStatic.hasNewParts() && GameStatic.partsLevel < 10)
		{
			rh.rotation = partsRotation[GameStatic.partsLevel];
			rh.handler = true;
		}
			
		
		if(IsFirst())
		{
		
			if(GameStatic.hasNewParts() && GameStatic.partsLevel < 10)
				partsObject[GameStatic.partsLevel].SetActive(true);

			if(GlDeb.step)
				Debug.Log("Play SEQUENCE: step02  :::::::::::::::::::::::: GameStatic.partsLevel: "+GameStatic.partsLevel);
				
			if(GameStatic.hasNewParts() && GameStatic.partsLevel < 10)
			{
			// The voice key number is partsLevel plus one: level 0 plays part-01 and level 9 plays
			// part-10.
			if(GameStatic.partsLevel == 0)
				textManager.playVoice("garage-01_part-01");
			
			if(GameStatic.partsLevel == 1)
				textManager.playVoice("garage-01_part-02");
			
			if(GameStatic.partsLevel == 2)
				textManager.playVoice("garage-01_part-03");
			
			if(GameStatic.partsLevel == 3)
				textManager.playVoice("garage-01_part-04");
			
			if(GameStatic.partsLevel == 4)
				textManager.playVoice("garage-01_part-05");
			
			if(GameStatic.partsLevel == 5)
				textManager.playVoice("garage-01_part-06");
			
			if(GameStatic.partsLevel == 6)
				textManager.playVoice("garage-01_part-07");
			
			if(GameStatic.partsLevel == 7)
				textManager.playVoice("garage-01_part-08");
			
			if(GameStatic.partsLevel == 8)
				textManager.playVoice("garage-01_part-09");
			
			if(GameStatic.partsLevel == 9)
				textManager.playVoice("garage-01_part-10");	
			}
			
			StartCoroutine(NextStepOnEndAudio());
			
		}
		
		
	}

	void step03()
	{
		if(GameStatic.hasNewParts() && GameStatic.partsLevel < 10)
		{
			rh.rotation = partsRotation[GameStatic.partsLevel];
			rh.handler = true;
		}
		if(IsFirst())
		{
		
			if(GlDeb.step)
				Debug.Log("Play SEQUENCE: step03");
		
			// A waiting new part sets mount and plays a mount voice. Otherwise a level below 10
			// plays a no-part voice, and level 10 or 11 starts the finish coroutine.
			if(GameStatic.hasNewParts() && GameStatic.partsLevel < 10)
			{
				mount = true;
				TimemachineMount();	
					
			}
			else
			{
				if(GameStatic.partsLevel < 11)
				{
					
					if(GameStatic.partsLevel<10)
					TimemachineNopart();
					
					if(GameStatic.partsLevel==10)
					{
					StartCoroutine(finish());	
					}
					
				}
		
				if(GameStatic.partsLevel == 11)
				{
					StartCoroutine(finish());	
				}
			}
		StartCoroutine(NextStepOnEndAudio());
		}
	}
	
	void step04()
	{
		if(IsFirst())
		{
			
			
			if(GameStatic.hasNewParts() && GameStatic.partsLevel < 10)
			{
				rh.rotation = partsRotation[GameStatic.partsLevel];
				rh.handler = true;
			}
			
			
			/// 				***** ogladanie nowej czesci
			if(GameStatic.hasNewParts() && GameStatic.partsLevel < 10)
			{
				if(GlDeb.step)
					Debug.Log("partsSequence [GameStatic.partsLevel]: "+partsSequence [GameStatic.partsLevel].name);
				// Plays the scene for the part being fitted, selected by partsLevel before step04a
				// increments it.
				partsSequence [GameStatic.partsLevel].Play();
			}
			else
			{		
				if (GlDeb.step)
					Debug.Log("No new parts");
				// With no new part, the rotation handler is switched off and the counter is bumped
				// before NextStep, so the advance lands one step further along.
				rh.handler = false;
				step ++; 
				NextStep();	
			}
			// The counter is also bumped whenever step03 did not set mount.
			if(!mount)
			{

				step ++; 
				NextStep();	
				
			}
			
		
		}
	}
	
	
	void step04a()
	{
		if(IsFirst())
		{
			if(GlDeb.step)
				Debug.Log("step04a");
			// Records the fitted part: partsLevel goes up by one and is saved at once, so 3
			// becomes 4.
			GameStatic.partsLevel ++;
			GameStatic.saveGame();
			// Below 11 the counter is rewound six places, so the list loops back for the next
			// part.
			if(GameStatic.partsLevel<11)
				step-=6;
			
			// The tracker is updated after the increment: it is hidden at exactly 10 when nothing
			// new is waiting, and below 10 it shows markerParts2 if it is not already showing.
			if(!GameStatic.hasNewParts() && GameStatic.partsLevel == 10)
			{
				markerParts.hideTracker(false);
				if(GlDeb.step)
					Debug.Log("text markera- HIDE");
			}
			if( !GameStatic.hasNewParts() && GameStatic.partsLevel <10)
			{
				
				if(markerParts.tracker.label.text.Trim()  !=
					textManager.texts["markerParts2"].text.Trim() )
					
					{
					markerParts.showTracker("markerParts2");
					}
				if(GlDeb.step)
					Debug.Log("text markera- brak czesci");
			}
			NextStep();
		}
	}
	
	
	
	void step05()
	{	
		if(IsFirst())
		{
			if(GlDeb.step)
				Debug.Log("Play SEQUENCE: step05");
				
				
					
			if(GameStatic.partsLevel < 10 && markerParts.tracker.label.text.Trim() != textManager.texts["markerParts2"].text.Trim())
				{
					markerParts.showTracker("markerParts2");
				}
			
			
			// mount stays true only if another new part is already waiting, in which case a done
			// voice plays; every other path clears it.
			if(mount)
			{
				if(GameStatic.hasNewParts() && GameStatic.partsLevel < 10)
				{
					mount = true;
					TimemachineDone();	
					
					NextStep();
				}
				else
				{
					mount = false;
					NextStep();
				}
			
			
			}
			else 
			{
				
				mount = false;
				NextStep();
				
			}
			
		}
	}
	
	void end()
	{
		// IsFirst is called only when GlDeb.step is set, because the two ifs are nested.
		if(GlDeb.step)
		if(IsFirst())
			Debug.Log("END");
		// Turns the rotation handler off so no part rotation continues after the last step.
		rh.handler = false;
	}
	
	void pause02s()
	{
		if(GlDeb.step)
			Debug.Log("Play pause 0.2s");
		StartCoroutine(NextStepSec(0.2f));
	}
	
	void next()
	{
		if(GlDeb.step)
			Debug.Log("next ():   NextStep ()");
		// When new parts are pending, the advance is deferred to corutineNextStep; otherwise it
		// happens at once.
		if(GameStatic.hasNewParts())
			StartCoroutine(corutineNextStep());
		else
			NextStep();
	}
	
	
	IEnumerator corutineNextStep()
	{	

		// Holds every frame while the two markers are connected and advances only after they come
		// apart.
		while( isConnected(markerParts,markerVehicle))
			yield return null;
		NextStep();
	}
	
	void TimemachineMount()
	{
		// Next(1,6) returns 1 to 5 because the upper bound is exclusive, so each of the five
		// variants can be picked.
		int i = random.Next(1,6);
		
		
		if(i == 1)
		{
		textManager.playVoice("garage-01_mount-01");
		}
		else if(i == 2)
		{
		textManager.playVoice("garage-01_mount-02");
		}
		else if(i == 3)
		{
		textManager.playVoice("garage-01_mount-03");
		}
		else if(i == 4)
		{
		textManager.playVoice("garage-01_mount-04");
		}
		else if(i ==5)
		{
		textManager.playVoice("garage-01_mount-05");
		}
		
		
	}
	
	void TimemachineNopart()
	{
		// Same 1-to-5 pick as TimemachineMount, over the no-part voices.
		int i = random.Next(1,6);
		
		
		if(i == 1)
		{
		textManager.playVoice("garage-01_nopart-01");
		}
		else if(i == 2)
		{
		textManager.playVoice("garage-01_nopart-02");
		}
		else if(i == 3)
		{
		textManager.playVoice("garage-01_nopart-03");
		}
		else if(i == 4)
		{
		textManager.playVoice("garage-01_nopart-04");
		}
		else if(i ==5)
		{
		textManager.playVoice("garage-01_nopart-05");
		}
		
		
	}
	
	void TimemachineDone()
	{
		// Same 1-to-5 pick as TimemachineMount, over the done voices.
		int i = random.Next(1,6);
		
		
		if(i == 1)
		{
		textManager.playVoice("garage-01_done-01");
		}
		else if(i == 2)
		{
		textManager.playVoice("garage-01_done-02");
		}
		else if(i == 3)
		{
		textManager.playVoice("garage-01_done-03");
		}
		else if(i == 4)
		{
		textManager.playVoice("garage-01_done-04");
		}
		else if(i ==5)
		{
		textManager.playVoice("garage-01_done-05");
		}
		
		
	}
	
	
	
	
	IEnumerator finish()
	{
		
		// Each stage starts only when the previous sequencer, voice or animator state has
		// finished. The PK-language and versionChemistry 0 paths use finischSequence up to index
		// 9, so the array needs ten entries there.
		markerParts.disableGlow();
		finischSequence[0].Play();
		yield return null;
		
		while(finischSequence[0].IsPlaying)
			
			yield return null;
			
			
		// Only one timeline set is left active: the timeLine0 array for version 0, or timeLine1
		// otherwise.
		if(versionChemistry==0)
			{
			foreach (GameObject go in timeLine0)
				go.SetActive(true);
					timeLine1.SetActive(false);
			}
				
		else 
			{foreach (GameObject go in timeLine0)
				go.SetActive(false);
					timeLine1.SetActive(true);
			}
				
				
		yield return null;
		
		textManager.playVoice("end-lab1_step-01");
		
		// Each voice is waited out by polling voiceAudioSource.isPlaying once per frame.
		while(textManager.voiceAudioSource.isPlaying)
		yield return null;
		
		yield return null;
		
		textManager.playVoice("end-lab1_step-02");
		
		while(textManager.voiceAudioSource.isPlaying)
			yield return null;
			
		
		finischProfessor.SetInteger(fpa,2);
		
		
		// Halts until the parts and vehicle markers are connected before the next scene plays.
		while(!isConnected(markerParts,markerVehicle))
			yield return null;
		
		finischSequence[1].Play();
		yield return null;
		
		while(finischSequence[1].IsPlaying)
			yield return null;
		
		// After this point the vehicle marker is unregistered through bg, hidden and reset.
		bg.unregisterMarker(markerVehicle);
		markerVehicle.hideObjects();
		markerVehicle.reset();
		finischSequence[2].Play();
		finischProfessor.SetInteger(fpa,3);
		yield return new WaitForSeconds(6.0f);
		finischProfessor.SetInteger(fpa,4);
	
		finischSequence[3].Play();
		
		
		// Waits out the animator state tagged wysiada on layer 0, then waits until the current
		// state reaches normalizedTime 0.7.
		while(finischProfessor.GetCurrentAnimatorStateInfo(0).IsTag("wysiada"))
			yield return null;
		
			
		while(finischProfessor.GetCurrentAnimatorStateInfo(0).normalizedTime <0.7f)
			yield return null;
		
		
		textManager.playVoice("end-lab1_step-03");
		yield return null;
		
		while(textManager.voiceAudioSource.isPlaying)
			yield return null;
		// Languages other than PK get the full dialogue; PK goes straight to professor state 15,
		// voice 12 and sequence 9.
		if(GameStatic.language !=Lang.PK)
			{
		textManager.playVoice("end-lab1_step-04");
		finischSequence[4].Play();
		
		while(textManager.voiceAudioSource.isPlaying)
			yield return null;
		
		yield return null;
		textManager.playVoice("end-lab1_step-05");
		yield return null;
		
		
		while(textManager.voiceAudioSource.isPlaying)
			yield return null;
		yield return null;
		finischProfessor.SetInteger(fpa,5);
		
		finischSequence[5].Play();
		 textManager.playVoice("end-lab1_step-06");
		 yield return null;
		
		
		while(textManager.voiceAudioSource.isPlaying)
			yield return null;
		yield return null;
		textManager.playVoice("end-lab1_step-07");
		yield return null;
		
		while(textManager.voiceAudioSource.isPlaying)
			yield return null;
		
		
		
		finischSequence[6].Play();
		
		yield return null;
		finischProfessor.SetInteger(fpa,6);
		 while(finischSequence[6].IsPlaying)
			 yield return null;
		 
		 if(versionChemistry==1)
				{textManager.playVoice("end-lab1_step-08");}
				else{
			textManager.playVoice("end-lab1_step-10");
			
			yield return null;
			
			while(textManager.voiceAudioSource.isPlaying)
				yield return null;
			yield return null;
						
			finischSequence[8].Play();
			
			finischDragon.SetInteger(fpa,1);
			// Blocks until continued clears stop, then re-arms it.
			while(stop)
				yield return null;
			stop=true;
		}
		
		
		yield return null;
		while(textManager.voiceAudioSource.isPlaying)
			yield return null;
		if(versionChemistry==1)
			{
				textManager.playVoice("end-lab1_step-09");
				yield return null;
				
				while(textManager.voiceAudioSource.isPlaying)
					yield return null;
				yield return null;
				finischProfessor.SetInteger(fpa,7);
			} else{
				
				textManager.playVoice("end-lab1_step-11");
				
				while(textManager.voiceAudioSource.isPlaying)
					yield return null;
				yield return null;
				
				textManager.playVoice("end-lab1_step-12");
				yield return null;
				
				while(textManager.voiceAudioSource.isPlaying)
					yield return null;
				yield return null;
				
		 finischSequence[9].Play();
				yield return null;
				while(stop)
					yield return null;
				stop=true;
				yield return null;
			}
			}else {
				
				finischProfessor.SetInteger(fpa,15);
			textManager.playVoice("end-lab1_step-12");
				yield return null;
				
				while(textManager.voiceAudioSource.isPlaying)
					yield return null;
				yield return null;
				
		 finischSequence[9].Play();
				yield return null;
				while(stop)
					yield return null;
				stop=true;
				yield return null;
			}
		
		finischProfessor.SetInteger(fpa,2);
		 finischSequence[7].Play();
		yield return null;
		 // The achievement and partsLevel 11 are recorded before sequence 7 ends; the level is
		 // only ever raised here before it is saved.
		 AddAchWechicle();
		if(GameStatic.partsLevel < 11)
		{GameStatic.partsLevel =11;
		GameStatic.saveGame();}
		while(finischSequence[7].IsPlaying)
		{
			yield return null;	
		}
		
	yield return null;
		
		
		
	}
	
	void continued ()
	{
		// Releases whichever while(stop) wait finish is currently in.
		stop=false;
	}
	
	void AddAchWechicle()
	{
        // Unlocks the vehicle achievement only when Steam is initialized and a
        // SteamStatsAndAchievements object exists; if either is missing, an error is logged
        // instead.
        if (SteamManager.Initialized)
		{
            SteamStatsAndAchievements steamStatsAndAchievements = UnityEngine.Object.FindObjectOfType<SteamStatsAndAchievements>();
            if (steamStatsAndAchievements != null)
			{
                steamStatsAndAchievements.UnlockAchievement(SteamStatsAndAchievements.Achievement.ACH_VEHILCE);
            }
			else
			{
                Debug.LogError("[Garage1.cs] Not initialized \"SteamStatsAndAchievements\"");
            }
        }
		else
		{
            Debug.LogError("[Garage1.cs] Not initialized Steam Manager");
        }
    }
	
	
	IEnumerator lerpTransform(Transform objectLerp,Transform end)
	{
		// pos refers to the same Transform as objectLerp, so each frame lerps from the current
		// pose rather than the start pose, and the curve value acts as the fraction of the
		// remaining gap.
		Transform pos = objectLerp;
		
		float time =0.0f;
		
		// The duration is the time of the curve's last key, so the curve needs at least one key.
		while(time < animationCurveScene.keys[animationCurveScene.keys.Length-1].time)
		{
			time += Time.deltaTime;
		objectLerp.position = Vector3.Lerp(pos.position,end.position,animationCurveScene.Evaluate(time));
		objectLerp.rotation = Quaternion.Lerp(pos.rotation,end.rotation,animationCurveScene.Evaluate(time));
		
		yield return null;
		}
		// Snaps to the exact target so that the last frame's partial step leaves no gap.
		objectLerp.position = end.position;
		objectLerp.rotation = end.rotation;
	}
	
	
	IEnumerator lerpTransform(Transform objectLerp,Transform end,float lerpTime)
	{
		Transform pos = objectLerp;
		
		float time =0.0f;
		
		// Runs for lerpTime seconds while evaluating the curve at the raw elapsed time, not a
		// normalized one.
		while(time < lerpTime)
		{
			time += Time.deltaTime;
		objectLerp.position = Vector3.Lerp(pos.position,end.position,animationCurveScene.Evaluate(time));
		objectLerp.rotation = Quaternion.Lerp(pos.rotation,end.rotation,animationCurveScene.Evaluate(time));
		
		yield return null;
		}
		objectLerp.position = end.position;
		objectLerp.rotation = end.rotation;
		id ++;
		yield return null;
		yield return null;
		// Wraps the index: with three targets, id 2 becomes 3 and resets to 0.
		if(id > targetsScene.Length-1)
			id = 0;
		// Restarts itself for markerScene toward the next target over 5 seconds, whatever
		// objectLerp was passed, and has no end condition here.
		StartCoroutine(lerpTransform(markerScene,targetsScene[id],5f));
	}
	
	void goToMenu ()
	{
		GameStatic.changeScene (GameStatic.SceneMenu);
	}
	
	

}
