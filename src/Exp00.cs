/*
 * Runs a scripted tutorial experiment as an ordered list of step callbacks. There is a camera
 * branch and a non-camera branch at the start, then a shared run in which the player joins a
 * beaker marker with salt, baguette and egg markers. initialization queues the steps. Each step
 * does its one-time work behind IsFirst and then moves on in one of three ways: by calling
 * NextStep directly, by polling a condition such as a marker count or a link between two markers,
 * or by starting a coroutine that waits for audio, a checkpoint, a sequence or a delay. Most steps
 * call animProfessor, which switches the professor between speaking and idle sequences depending
 * on whether audioSource is playing. A quiz path shows a question and grows a fluid column while
 * the professor marker stays near an answer. It then sends the chosen side, recolours both sides
 * and advances once the voice audio ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The fields are assigned in the scene. Each Marker is hidden, registered and shown at fixed
/// steps, and each USSequencer is played at a fixed point in the step order.
/// </summary>
public class Exp00 : Experiment {

		/// <summary>
		/// animProfessor polls only this source's isPlaying state to choose between the speaking
		/// and idle professor sequences.
		/// </summary>
		public AudioSource audioSource;
		

		public Marker markerEgg;
		public Marker markerBeaker;
		public Marker markerBaguette;
		public Marker markerSalt;
		
		public USSequencer sequence0aIntroStart;
		/// <summary>
		/// step01c rewinds this sequence to time zero and plays it once while it waits for eight
		/// cards.
		/// </summary>
		public USSequencer sequence0cIdleProf_kamera;
		/// <summary>
		/// animProfessor restarts this idle sequence whenever audioSource is silent, and step02a
		/// waits for it to finish.
		/// </summary>
		public USSequencer sequence1aIdleProf_karta;
		/// <summary>
		/// animProfessor restarts this speaking sequence from zero whenever audioSource plays and
		/// the sequence is not already running.
		/// </summary>
		public USSequencer sequence1bSpeakProf_karta;
		public USSequencer sequence1IsCard;
		
		public USSequencer Sequence2ShowArraySchool;
		public USSequencer Sequence3ShowTable;
		public USSequencer Sequence4BeakerSalt;
		public USSequencer Sequence5BeakerBaguette;
		public USSequencer Sequence6BeakerEgg;
		public USSequencer Sequence7EndTutorial;

		/// <summary>
		/// checkAnswers measures the professor marker's distance to these two objects, and
		/// finishAnswer deactivates them once an answer is chosen.
		/// </summary>
		public GameObject leftAnswer;
		public GameObject rightAnswer;

		/// <summary>
		/// Only the x scale of these transforms changes, between 0.08 for empty and 1 for full; y
		/// and z keep their current values.
		/// </summary>
		public Transform leftFluidScale;
		public Transform rightFluidScale;

		public Renderer leftFluid;
		public Renderer rightFluid;

		/// <summary>
		/// leftColor and rightColor are the neutral answer colours that showQuestion applies.
		/// goodColor and badColor are the targets that finishAnswer fades each side toward.
		/// </summary>
		public Color leftColor;
		public Color rightColor;
		public Color goodColor;
		public Color badColor;

		public Animation leftAnim;
		public Animation rightAnim;
		/// <summary>
		/// This field is only ever compared with 2. A value of 2 selects the _chemia2 voice clips
		/// in step03, step015 and step08, and any other value selects the plain clips.
		/// </summary>
		int versionChemistry;

		/// <summary>
		/// In camera mode, step04 shows these prompt widgets while it waits for cards and hides
		/// them once enough markers are in view.
		/// </summary>
		public GameObject sC;
		public GameObject wL;
		public GameObject label4;
		public GameObject label8;

		bool setOnce = false;

        /// <summary>
        /// Steps run in the order of the addStep calls. Camera mode queues eleven intro steps and
        /// the other mode queues three. Both modes then queue the same 21 steps, from step04
        /// through step14.
        /// </summary>
        protected override void initialization()
        {
                base.initialization();

				// The intro symbol starts hidden, and only step01b shows it, in camera mode.
				textManager.hideSymbol (SymbolType.SymbolIntro);
                markerProfessor.disableGlow();
                setAllowPhoto(true);

                if (GameStatic.cameraMode)
                {
                        // kamera
                        addStep(new System.Action(step01));
                        addStep(new System.Action(step01Voice01));
                        addStep(new System.Action(step01Voice02));
                        addStep(new System.Action(step01b));
                        addStep(new System.Action(step01c));
                        addStep(new System.Action(step01d));
                        addStep(new System.Action(step02));
                        addStep(new System.Action(step02a));
                        addStep(new System.Action(step02b));
                        addStep(new System.Action(step03));
                        addStep(new System.Action(step03a));
			} else {
				addStep (new System.Action (step001));
				addStep (new System.Action (step018));
				addStep (new System.Action (step015));
			}

                addStep(new System.Action(step04));
                addStep(new System.Action(step04a));
                addStep(new System.Action(step04b));
                addStep(new System.Action(step04c));
				addStep(new System.Action(step04d));
                addStep(new System.Action(step04e));
                addStep(new System.Action(step04f));
                addStep(new System.Action(step05));
                addStep(new System.Action(step06));
                addStep(new System.Action(step06a));
                addStep(new System.Action(step07));
                addStep(new System.Action(step08));
                addStep(new System.Action(step08a));
                addStep(new System.Action(step09));
                addStep(new System.Action(step10));
                addStep(new System.Action(step10a));
                addStep(new System.Action(step11));
                addStep(new System.Action(step12));
                addStep(new System.Action(step12a));
                addStep(new System.Action(step13));
                addStep(new System.Action(step14));

                // block is cleared only after the whole step list has been queued.
                block = false;

        }

        private void next()
        {
                NextStep();
        }

        /// <summary>
        /// Starts the intro sequence once and never calls NextStep itself, so leaving this step is
        /// not driven from here.
        /// </summary>
        private void step01()
        {
                if (IsFirst())
                {
                        if (GlDeb.step) Debug.Log("Play SEQUENCE: step01");
                        sequence0aIntroStart.Play();
                }
        }

        private void step01Voice01()
        {
                if (IsFirst())
                {
                        if (GlDeb.step) Debug.Log("Play SEQUENCE: step01Voice01");
                        textManager.playVoice(true, "experiment-00_step-01");

                }
                // This coroutine is started outside the IsFirst guard, so it is started on every
                // call to this step and not just the first one.
                StartCoroutine(NextStepOnEndAudio());
        }

        private void step01Voice02()
        {
                if (IsFirst())
                {
                        if (GlDeb.step) Debug.Log("Play SEQUENCE: step01Voice02");

                        if (GameStatic.cameraMode)
                        {
                                // kamera
                                textManager.playVoice(true, "experiment-00_step-02");
                        } else {
				textManager.playVoice (true, "experiment-00_step-18");
                        }
                }
                StartCoroutine(NextStepOnCheckPointTutorial());
        }

        /// <summary>
        /// In camera mode, shows the card prompt and the intro symbol once, then waits for the
        /// audio to end. In the other mode it advances at once.
        /// </summary>
        private void step01b()
        {
                if (GameStatic.cameraMode)
                {
                        if (IsFirst())
                        {
                                if (GlDeb.step) Debug.Log("Play step01b: showCards");
				textManager.setWhiteMessageOnTag("showCards");
				textManager.showSymbol(SymbolType.SymbolIntro);
                        }
                        StartCoroutine(NextStepOnEndAudio());
                } else {
				NextStep ();
                }
        }

        /// <summary>
        /// Stays on this step until at least eight markers are in view. With seven visible nothing
        /// happens, and the eighth triggers the advance. The professor marker is registered and
        /// shown only then, so it appears after the cards are detected.
        /// </summary>
        private void step01c() // tag == 8 kartami i sa czytelne
        {
                if (GameStatic.cameraMode)
                {
                        if (IsFirst())
                        {
                                if (GlDeb.step) Debug.Log("Play Step01c:   CZEKAM NA 8 KART");
                                sequence0cIdleProf_kamera.SetPlaybackTime(0);
				sequence0cIdleProf_kamera.Play();
                        }

                        // jezeli na widoku jest 8 kart
                        if (bg.getMarkerNumberInView() >= 8)
                        {
				textManager.hideSymbol(SymbolType.SymbolIntro);
				bg.registerMarkerOnFreeId(markerProfessor);
				markerProfessor.showObjects();
                                NextStep();
                        }
                } else {
				NextStep ();
                }
        }

        /// <summary>
        /// Plays sequence1IsCard once; there is no NextStep here.
        /// </summary>
        private void step01d()
        {
                if (IsFirst())
                {
                        if (GlDeb.step) Debug.Log("Play step01d - przechodzenie");
                        sequence1IsCard.Play();
                }
        }

        private void step02()
        {
                if (IsFirst())
                {
                        if (GlDeb.step) Debug.Log("Play  step02");
                        textManager.playVoice(true, "experiment-00_step-14");
                        
                }
                animProfessor();
                StartCoroutine(NextStepOnEndAudio());
        }

        /// <summary>
        /// Waits on the idle professor sequence, which animProfessor keeps restarting while no
        /// audio plays.
        /// </summary>
        private void step02a()
        {
                animProfessor();
                if (IsFirst())
                    if (GlDeb.step) Debug.Log("Play step02a");
                StartCoroutine (NextStepOnEndSequence (sequence1aIdleProf_karta));
        }

        private void step02b()
        {
                animProfessor();
                if (IsFirst())
                    if (GlDeb.step) Debug.Log("Play step02a");
                // Advances only when exactly one marker is in view. Zero markers, or two or more,
                // keep the step waiting.
                if (bg.getMarkerNumberInView() == 1)
                {
                        NextStep();
                }
        }

        private void step03()
        {
                if (IsFirst())
                {
                        if (GlDeb.step) Debug.Log("Play SEQUENCE: step03");

                        // With versionChemistry equal to 2 the _chemia2 clip plays; any other
                        // value, including the field's default of 0, plays the plain clip.
                        if (versionChemistry == 2)
                        {
                                textManager.playVoice(true, "experiment-00_step-03_chemia2");
                        }
                        else
                                textManager.playVoice(true, "experiment-00_step-03");
                }
                animProfessor();
                StartCoroutine(NextStepOnEndAudio());
        }

        private void step03a()
        {
                animProfessor();
                if (IsFirst())
                    if (GlDeb.step) Debug.Log("Play SEQUENCE: step03a");
                // Advances on every call, so this step passes straight through.
                NextStep();
        }

        /// <summary>
        /// This is the non-camera opening. It registers and shows the professor marker straight
        /// away on the first call, with no card count required.
        /// </summary>
        private void step001()
        {
                if (IsFirst())
                {
                        if (GlDeb.step) Debug.Log("Play SEQUENCE: step001");
                        textManager.playVoice(true, "experiment-00_step-01");
				bg.registerMarkerOnFreeId (markerProfessor);
				markerProfessor.showObjects ();
                }
		animProfessor();
                StartCoroutine(NextStepOnEndAudio());
        }

        private void step018()
        {
                if (IsFirst())
                {
                        if (GlDeb.step) Debug.Log("Play SEQUENCE: step018");
                        textManager.playVoice(true, "experiment-00_step-18");
                }
                animProfessor();
                StartCoroutine(NextStepOnEndAudio());
        }

        private void step015()
        {
                if (IsFirst())
                {
                        if (GlDeb.step) Debug.Log("Play SEQUENCE: step001");

                        // This step uses the same version switch as step03, here choosing between
                        // the step-15 clips.
                        if (versionChemistry == 2)
                        {
                                textManager.playVoice(true, "experiment-00_step-15_chemia2");
                        }
                        else
                                textManager.playVoice(true, "experiment-00_step-15");
                }
                animProfessor();
                StartCoroutine(NextStepOnEndAudio());
        }

        /// <summary>
        /// Waits for five or more markers in view in both modes. Once that count is met, it
        /// prepares the four item markers in hidden form for step04a to step04d.
        /// </summary>
        private void step04()
        {
                animProfessor();	
		// In camera mode the four-card prompt is re-applied on every call until the count is met:
		// sC fades to full alpha over one second, the label turns opaque, label4 shows and label8
		// hides.
		if (GameStatic.cameraMode) {
			textManager.setWhiteMessageOnTag("show4Cards");
			TweenAlpha.Begin(sC,1f,1f);
			wL.GetComponent<UILabel>().color = new Color(1f,1f,1f,1f);
			label4.GetComponent<UITexture>().enabled = true;
			label8.GetComponent<UITexture>().enabled = false;
		}
		if (bg.getMarkerNumberInView() >= 5)
			{
				// The voice clip and the hiding of the prompt happen only on the first call, and
				// only in camera mode. A call in which the count is met but IsFirst is false skips
				// them.
				if (IsFirst() && GameStatic.cameraMode)
				{
					textManager.playVoice(true, "experiment-00_step-04");
					TweenAlpha.Begin(sC,1f,0f);
					wL.GetComponent<UILabel>().color = new Color(1f,1f,1f,0f);
					label4.GetComponent<UITexture>().enabled = false;
					label8.GetComponent<UITexture>().enabled = false;
				}
				animProfessor();

                                // plansza
				markerBeaker.hideObjects();
                                bg.registerMarkerOnFreeId(markerBeaker);

                                // sol
				markerSalt.hideObjects();
                                bg.registerMarkerOnFreeId(markerSalt);

                                // jajko
				markerEgg.hideObjects();
                                bg.registerMarkerOnFreeId(markerEgg);

                                // bagietka
				markerBaguette.hideObjects();
                                bg.registerMarkerOnFreeId(markerBaguette);

                                // sprawdz punkt kontrolny
                                if (GameStatic.cameraMode)
                                {
                                        // Camera mode waits for a tutorial checkpoint before
                                        // moving on; the other mode advances immediately.
                                        StartCoroutine(NextStepOnCheckPointTutorial());
                                } else {
                                        NextStep();
                                }
                        }
        }
        
         
        
        

        /// <summary>
        /// step04a to step04d follow one pattern. Each shows one marker's objects and its tracker
        /// under that marker's name, then waits for a checkpoint in camera mode or advances at once
        /// otherwise. The order is beaker, salt, baguette, egg.
        /// </summary>
        private void step04a()
        {
                animProfessor();
                if (GlDeb.step) Debug.Log("Play SEQUENCE: step04a");

				markerBeaker.showObjects ();
				markerBeaker.showTracker ("markerBeaker");

                // sprawdz punkt kontrolny
                if (GameStatic.cameraMode)
                {
                        StartCoroutine(NextStepOnCheckPointTutorial());
                }
                else
                {
                        NextStep();
                }
        }

        private void step04b()
        {
                animProfessor();
                if (GlDeb.step) Debug.Log("Play SEQUENCE: step04b");

				markerSalt.showObjects ();
				markerSalt.showTracker ("markerSalt");

                // sprawdz punkt kontrolny
                if (GameStatic.cameraMode)
                {
                        StartCoroutine(NextStepOnCheckPointTutorial());
                }
                else
                {
                        NextStep();
                }
        }

        private void step04c()
        {
                animProfessor();
                if (GlDeb.step) Debug.Log("Play SEQUENCE: step04c");

				markerBaguette.showObjects ();
				markerBaguette.showTracker ("markerBaguette");

                // sprawdz punkt kontrolny
                if (GameStatic.cameraMode)
                {
                        StartCoroutine(NextStepOnCheckPointTutorial());
                }
                else
                {
                        NextStep();
                }
        }
        
        private void step04d()
        {
            animProfessor();
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step04d");

			markerEgg.showObjects ();
			markerEgg.showTracker ("markerEgg");

            // sprawdz punkt kontrolny
            if (GameStatic.cameraMode)
            {
                    StartCoroutine(NextStepOnCheckPointTutorial());
            }
            else
            {
                    NextStep();
            }
        }

        /// <summary>
        /// In camera mode, plays the table sequence and advances when it ends. Play sits outside
        /// any IsFirst guard, so it is called on every call to this step.
        /// </summary>
        private void step04e()
        {
                animProfessor();
                if (GameStatic.cameraMode)
                {
                        if (GlDeb.step) Debug.Log("Play SEQUENCE: step04d");
				Sequence3ShowTable.Play();
                StartCoroutine(NextStepOnEndSequence(Sequence3ShowTable));
                }
                else
                {
                        NextStep();
                }
        }

        /// <summary>
        /// In camera mode this step waits only for the current audio to end; it starts no new clip.
        /// </summary>
        private void step04f()
        {
                animProfessor();
                if (GameStatic.cameraMode)
                {
                        if (GlDeb.step) Debug.Log("Play step04f");
                        StartCoroutine(NextStepOnEndAudio());
                }
                else
                {
                        NextStep();
                }
        }

        private void step05()
        {
                if (IsFirst())
                {
                        if (GlDeb.step) Debug.Log("Play SEQUENCE: step05");

                        // Camera mode plays clip step-05, and the other mode plays step-16 at the
                        // same point.
                        if (GameStatic.cameraMode)
                        {
                                // kamera

                                textManager.playVoice(true, "experiment-00_step-05");
                        }
                        else
                        {
                                // bez kamery

                                textManager.playVoice(true, "experiment-00_step-16");
                        }
                }
                animProfessor();
                StartCoroutine(NextStepOnEndAudio());
        }

        /// <summary>
        /// Both modes tint the beaker and baguette with opaque red through changeGoodColor, and
        /// step07 undoes this with resetColors. Only camera mode plays a voice clip and the school
        /// board sequence.
        /// </summary>
        private void step06()
        {
                if (GameStatic.cameraMode)
                {
                        if (IsFirst())
                        {
                                if (GlDeb.step) Debug.Log("Play SEQUENCE: step06");

                                textManager.playVoice(true, "experiment-00_step-06");
				Sequence2ShowArraySchool.Play();
				markerBeaker.changeGoodColor(new Color(1f,0,0,1));
				markerBaguette.changeGoodColor(new Color(1f,0,0,1));
                        }
                        StartCoroutine(NextStepOnEndAudio());
                        
                }
                else
                {
			markerBeaker.changeGoodColor(new Color(1f,0,0,1));
			markerBaguette.changeGoodColor(new Color(1f,0,0,1));
                        NextStep();
                }
                // animProfessor is called only when Sequence2ShowArraySchool is not playing.
                if (!Sequence2ShowArraySchool.IsPlaying)
                    animProfessor();
        }

        private void step06a()
        {
                animProfessor();
                if (IsFirst())
                    if (GlDeb.step) Debug.Log("Play SEQUENCE: step06a");

		// Polls until the beaker and baguette markers are connected, then hands 0.5 seconds to
		// NextStepSec. Until then, each call does nothing but animate.
		if (isConnected(markerBeaker, markerBaguette))
		{
			StartCoroutine(NextStepSec(0.5f));
			}

        }

        private void step07()
        {
                if (IsFirst())
                {
                        // The colours are reset once, at the start of the step, which ends the red
                        // tint that step06 applied.
                        markerBeaker.resetColors();
                        markerBaguette.resetColors();
                        if (GlDeb.step) Debug.Log("Play SEQUENCE: step07");
                        textManager.playVoice(true, "experiment-00_step-07");
                }
                animProfessor();
                StartCoroutine(NextStepOnEndAudio());
        }

        private void step08()
        {
                // The clip depends on both mode and version. For example, camera mode with version
                // 2 plays step-08_chemia2, and non-camera mode with any other version plays
                // step-17.
                if (GameStatic.cameraMode)
                {
                        if (IsFirst())
                        {
                                if (GlDeb.step) Debug.Log("Play SEQUENCE: step08          KAMERA");
                                if (versionChemistry == 2)
                                {
                                        textManager.playVoice(true, "experiment-00_step-08_chemia2");
                                }
                                else
                                        textManager.playVoice(true, "experiment-00_step-08");
                        }
                } else {
                        if (IsFirst())
                        {
                                if (GlDeb.step) Debug.Log("Play SEQUENCE: step08          BEZ KAMERY");

                                if (versionChemistry == 2)
                                {
                                        textManager.playVoice(true, "experiment-00_step-17_chemia2");
                                }
                                else
                                        textManager.playVoice(true, "experiment-00_step-17");
                        }
                }

                animProfessor();
                StartCoroutine(NextStepOnEndAudio());
        }

        private void step08a()
        {
                animProfessor();
                if (IsFirst())
                    if (GlDeb.step) Debug.Log("Play SEQUENCE: step08a");

		// When salt meets beaker, plays the salt sequence and hands 2 seconds to NextStepSec.
		// step09 then waits on this same sequence to finish.
		if (isConnected(markerSalt, markerBeaker))
		{
			Sequence4BeakerSalt.Play();
			StartCoroutine(NextStepSec(2f));
			}

        }

        private void step09()
        {
                if (IsFirst())
                {
                        if (GlDeb.step) Debug.Log("Play SEQUENCE: step09");
                        textManager.playVoice(true, "experiment-00_step-09");
                }
                animProfessor();
                // This step advances on the end of Sequence4BeakerSalt, not on the end of its
                // voice clip.
                StartCoroutine(NextStepOnEndSequence(Sequence4BeakerSalt));
        }

        private void step10()
        {
                if (IsFirst())
                {
                        if (GlDeb.step) Debug.Log("Play SEQUENCE: step10");
                        textManager.playVoice(true, "experiment-00_step-10");
                }
                animProfessor();
                StartCoroutine(NextStepOnEndAudio());
        }

        private void step10a()
        {
                animProfessor();
                if (IsFirst())
                    if (GlDeb.step) Debug.Log("Play SEQUENCE: step10a");

                // Same pattern as step08a, but with the baguette. Here the advance waits for the
                // end of Sequence5BeakerBaguette instead of a fixed delay.
                if (isConnected(markerBaguette, markerBeaker))
                {
					Sequence5BeakerBaguette.Play();
					StartCoroutine(NextStepOnEndSequence(Sequence5BeakerBaguette));
                }

        }

        private void step11()
        {
                if (IsFirst())
                {
                        if (GlDeb.step) Debug.Log("Play SEQUENCE: step11");
                        textManager.playVoice(true, "experiment-00_step-11");
                }
                animProfessor();
                StartCoroutine(NextStepOnEndAudio());
        }

        private void step12()
        {
                if (IsFirst())
                {
                        if (GlDeb.step) Debug.Log("Play SEQUENCE: Sequence6BeakerEgg");
                        textManager.playVoice(true, "experiment-00_step-12");
                }
                animProfessor();
                StartCoroutine(NextStepOnEndAudio());
        }

        private void step12a()
        {
                animProfessor();
                if (IsFirst())
                    if (GlDeb.step) Debug.Log("Play SEQUENCE: step12a");

                // Egg version of the connection check. The advance waits for the end of
                // Sequence6BeakerEgg.
                if (isConnected(markerEgg, markerBeaker))
                {
					Sequence6BeakerEgg.Play();
					StartCoroutine(NextStepOnEndSequence(Sequence6BeakerEgg));
                }

        }
        
        

        private void step13()
        {
                if (IsFirst())
                {
                        if (GlDeb.step) Debug.Log("Play SEQUENCE: step13");
                        textManager.playVoice(true, "experiment-00_step-13");




                        // The egg marker is hidden, unregistered and reset once, which removes it
                        // from the tracked set for the rest of the experiment.
                        markerEgg.hideObjects();
                        bg.unregisterMarker(markerEgg);
                        markerEgg.reset();
                }
                animProfessor();
                StartCoroutine(NextStepOnEndAudio());
        }

        /// <summary>
        /// On its first call, logs and advances; later calls only animate.
        /// </summary>
        private void step13a()
        {
                animProfessor();
                if (IsFirst())
                {
                        if (GlDeb.step) Debug.Log("Play SEQUENCE: step13a");
                        NextStep();
                }
        }

        /// <summary>
        /// Hides the beaker, baguette and salt markers once, then opens the quiz question through
        /// showQuestion.
        /// </summary>
        private void step13b()
        {
                animProfessor();
                if (IsFirst())
                {
							   
                        if (GlDeb.step) Debug.Log("Play SEQUENCE: step13b");

                        markerBeaker.hideObjects();
                        markerBaguette.hideObjects();
                        markerSalt.hideObjects();

                        showQuestion("experiment-00_step-21Q");
                }
        }

        /// <summary>
        /// Keeps animating until the text manager's voice source is silent, then advances. If the
        /// voice source is already silent on the first call, it advances immediately.
        /// </summary>
        private void step13c()
        {
                animProfessor();
                if (GlDeb.step && IsFirst()) Debug.Log("Play SEQUENCE: step13c");
                if (!textManager.voiceAudioSource.isPlaying)
                {
                        NextStep();
                }
        }

        /// <summary>
        /// Plays the end sequence once. The NextStepSec call with 0.5 seconds sits outside the
        /// guard, so it runs on every call.
        /// </summary>
        private void step14()
        {
                animProfessor();
                if (IsFirst())
                {
                        if (GlDeb.step) Debug.Log("Play SEQUENCE: step14");
			Sequence7EndTutorial.Play();
                }
		StartCoroutine(NextStepSec(0.5f));
        }

        /// <summary>
        /// The two branches are mutually exclusive because one needs audioSource playing and the
        /// other needs it silent. Each restarts its sequence from time zero only when that sequence
        /// is not already running, so calling this every step leaves a running sequence alone.
        /// </summary>
        private void animProfessor()
        {

                if (audioSource.isPlaying && !sequence1bSpeakProf_karta.IsPlaying)
                {
                        setOnce = false;
                        sequence1bSpeakProf_karta.SetPlaybackTime(0);
                        sequence1bSpeakProf_karta.Play();
                }

                if (!audioSource.isPlaying && !sequence1aIdleProf_karta.IsPlaying)
                {
                        setOnce = true;
                        sequence1aIdleProf_karta.SetPlaybackTime(0);
                        sequence1aIdleProf_karta.Play();
                }
        }

		/// <summary>
		/// Switches the scene to GameStatic.SceneMenu.
		/// </summary>
		private void endTutorial()
		{
			if (GlDeb.step) Debug.Log("endTutorial ()");
			GameStatic.changeScene(GameStatic.SceneMenu);
		}


        // SCORE SYSTEM

        public void showQuestion(string tag)
        {
                // Stops any checkAnswers coroutine that was started by name before resetting the
                // display. Both answer labels are then hidden, and each side is recoloured with
                // its neutral colour before the text manager shows the question for the tag.
                StopCoroutine("checkAnswers");
                textManager.leftAnswerLabel.enabled = false;
                textManager.rightAnswerLabel.enabled = false;
                colorize(true, leftColor);
                colorize(false, rightColor);
                textManager.showQuestion(tag);
        }

        /// <summary>
        /// Loops once per frame over the two answers until the professor marker has stayed within
        /// range of one answer for 1.5 seconds. It then reports that side and starts finishAnswer.
        /// </summary>
        public IEnumerator checkAnswers()
        {
                bool isLeft = true;
                // Both columns use these endpoints, with y and z taken from the left scale: x =
                // 0.08 is empty and x = 1 is full.
                Vector3 startFluid = new Vector3(0.08f, leftFluidScale.localScale.y, leftFluidScale.localScale.z);
                Vector3 endFluid = new Vector3(1f, leftFluidScale.localScale.y, leftFluidScale.localScale.z);
                // t[i] holds the seconds the professor has stayed near answer i, clamped to 0–1.5.
                // direction[i] records whether it was near on the previous frame, so the grow and
                // shrink sounds and animations fire only when that state changes.
                float[] t = new float[2];
                bool[] direction = new bool[2];
                while (true)
                {
                        for (int i = 0; i < 2; i++)
                        {
                                Transform part = i == 0 ? leftFluidScale : rightFluidScale;
                                float distance = Vector3.Distance(markerProfessor.transform.position, i == 0 ? leftAnswer.transform.position : rightAnswer.transform.position);
                                // A distance below 10 world units counts as the professor being at
                                // this answer.
                                if (distance < 10)
                                {
                                        if (direction[i] == false)
                                        {
                                                direction[i] = true;
                                                textManager.sfxAudioSource[9].Stop();
                                                textManager.playSfx("lekcje_rosnie_1", 1f);
                                                if (part == leftFluidScale)
                                                {
                                                        leftAnim.Stop();
                                                        leftAnim.Play("Cylinder_Start_Quiz_Anim");
                                                }
                                                else
                                                {
                                                        rightAnim.Stop();
                                                        rightAnim.Play("Cylinder_Start_Quiz_Anim");
                                                }                                                 
                                        }
                                        // Scale is set from t before t grows, so the column lags
                                        // by one frame. For example, at t = 0.75 the x scale is
                                        // 0.08 + 0.92 × 0.5 = 0.54. At 60 frames per second, t
                                        // reaches 1.5 after about 90 frames.
                                        part.transform.localScale = Vector3.Lerp(startFluid, endFluid, t[i] / 1.5f);
                                        t[i] = Mathf.Clamp(t[i] + Time.deltaTime, 0, 1.5f);
                                } else {
                                        if (direction[i])
                                        {
                                                direction[i] = false;
                                                textManager.sfxAudioSource[9].Stop();
                                                textManager.playSfx("lekcje_maleje_1", 1f);
                                                if (part == leftFluidScale)
                                                {
                                                        leftAnim.Stop();
                                                        leftAnim.Play("Cylinder_Stop_Quiz_Anim");
                                                }
                                                else
                                                {
                                                        rightAnim.Stop();
                                                        rightAnim.Play("Cylinder_Stop_Quiz_Anim");
                                                }
                                        }
                                        // Moving away resets the timer completely, so the 1.5
                                        // seconds must be held in one unbroken stretch. The column
                                        // closes 20% of its remaining gap to empty on each frame;
                                        // for example, x goes 1 → 0.816 → 0.669.
                                        t[i] = 0;
                                        part.transform.localScale = Vector3.Lerp(part.transform.localScale, startFluid, 0.2f);
                                }
                         
                        }
					
                        // The left answer is tested first, so if both timers reach 1.5 on the same
                        // frame, the left answer wins.
                        if (t[0] >= 1.5)
                        {
                                isLeft = true;
                                break;
                        }

                        if (t[1] >= 1.5)
                        {
                                isLeft = false;
                                break;
                        }
                        yield return null;
                }
                // The text manager receives the answer before finishAnswer starts the visual
                // result.
                textManager.sendAnswer(isLeft);
                StartCoroutine(finishAnswer(isLeft));
        }
        

        /// <summary>
        /// Snaps the chosen column to full and the other to empty. It then fades each side over 0.5
        /// seconds from its neutral colour to goodColor or badColor, according to
        /// textManager.isLeftGood. Finally it hides both answers, empties both columns and starts
        /// playSeqAfterAudio.
        /// </summary>
        public IEnumerator finishAnswer(bool isLeft)
        {
                StopCoroutine("checkAnswers");
                leftFluidScale.localScale = new Vector3(isLeft ? 1 : 0.08f, leftFluidScale.localScale.y, leftFluidScale.localScale.z);
                rightFluidScale.localScale = new Vector3(!isLeft ? 1 : 0.08f, rightFluidScale.localScale.y, rightFluidScale.localScale.z);
                for (float t = 0; t < 0.5f; t += Time.deltaTime)
                {
                        // The fraction t / 0.5 drives the fade. For example, at t = 0.25 each side
                        // is halfway between its neutral colour and its result colour.
                        colorize(true, Color.Lerp(leftColor,textManager.isLeftGood() ? goodColor : badColor, t / 0.5f));
                        colorize(false, Color.Lerp(rightColor, !textManager.isLeftGood() ? goodColor : badColor, t / 0.5f));
                        yield return null;
                }
                leftAnswer.SetActive(false);
                rightAnswer.SetActive(false);
                // Both columns receive the same empty vector, using the left column's y and z.
                rightFluidScale.localScale = leftFluidScale.localScale = new Vector3(0.08f, leftFluidScale.localScale.y, leftFluidScale.localScale.z);
                StartCoroutine(playSeqAfterAudio());
                // This two-second wait delays only the end of this coroutine. playSeqAfterAudio
                // has already been started and runs on its own.
                yield return new WaitForSeconds(2);
        }

        /// <summary>
        /// Checks the voice source once per frame and calls NextStep as soon as it is silent. If
        /// the source is already silent, the call happens immediately.
        /// </summary>
        private IEnumerator playSeqAfterAudio()
        {
                while (textManager.voiceAudioSource.isPlaying)
                {
                        yield return null;
                }

                NextStep();
        }

        /// <summary>
        /// When left is true, this colours the left label and the left fluid; otherwise it colours
        /// the right pair. Reading Renderer.material in Unity gives that renderer its own material
        /// instance, so other renderers that shared the original material keep their colour.
        /// </summary>
        private void colorize(bool left, Color color)
        {
                if (left)
                {
                        textManager.leftAnswerLabel.color = color;
                        leftFluid.material.color = color;
                }
                else
                {
                        textManager.rightAnswerLabel.color = color;
                        rightFluid.material.color = color;
                }
        }
}
