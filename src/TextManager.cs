/*
 * Runs a scene's narrated text, sound, pause menu, photo capture, symbol overlays and two-answer
 * questions. Start parses a localization asset into texts, keyed by clip name, and prepares
 * labels, buttons and feedback clips. playVoice starts a clip and picks its TextInfo, and Update
 * then shows that text two wrapped lines at a time in step with playback while advancing
 * checkPoint past the stored times. Pause, end popup, photo and symbol code share the flags
 * isPaused, blockPause, endStage and escToMenu, and unlockPause keeps blockPause set while menu
 * tweens run. Mistakes build up in wrongPoints, clamped to 0..maxPoints and reported to the popup
 * and to StatisticsManager.
 */
using System.Collections.Generic;
using System.Collections;
using System;
using Steamworks;
using UnityEngine;

/// <summary>
/// Expects its inspector references to be assigned; many methods use buttons, labels and audio
/// sources without null checks.
/// </summary>
public class TextManager : MonoBehaviour {

	/// <summary>
	/// Static, so it is shared by every instance and lasts across scene loads. While true, Update
	/// does not restore the karaoke text colour; playVoice sets it for every language except
	/// Lang.PK.
	/// </summary>
	public static bool hideText = false;

    /// <summary>
    /// Chosen once in Start: Lang.EN stays EN, the enum's zero value becomes PL, and every other
    /// value becomes PK, which uses the "_CSB" object suffix and the audioClipCSB list.
    /// </summary>
    private Lang language;

	public AudioSource voiceAudioSource;
    /// <summary>
    /// Indexes are fixed by role: 0 is the default for named SFX, 1 carries the question waiting
    /// loop, 8 the pause click and 9 the typed SFX, so the array needs at least ten entries.
    /// </summary>
    public AudioSource[] sfxAudioSource;
    public AudioSource ambientAudioSource;

	public UILabel textLabel;
    public UILabel whiteLabel;
	public UILabel titleLabel;
    public UILabel questionLabel;
    public UILabel leftAnswerLabel;
    public UILabel rightAnswerLabel;
    public UILabel labelFooter;
    public UILabel labelFooterLiteCh0;
    public UILabel labelDebug;

    public USSequencer showQuestionSeq;
    public USSequencer hideQuestionSeq;
    public USSequencer winSequence;

    public UITexture fader;

    /// <summary>
    /// These three colours are turned into RRGGBB strings in Start.
    /// </summary>
    public Color after;
    public Color active;
    public Color before;

    public List<SFXInfo> sfxs;
    public AudioClip errorSignal;
    public List<AudioClip> sfxList;

    public UITexture symbolPour;

    public UITexture symbolWrong;

    public UISprite pauseButton;
    public UISprite winButton;
    public UISprite exitButton;
    public UISprite photoButton;
    public UISprite noteButton;

    public UIPlaySound pauseButtonSound;
    /// <summary>
    /// Click clips for the pause toggle: index 1 on a visible pause, 0 on a visible unpause, 2 on
    /// any hidden toggle.
    /// </summary>
    public AudioClip[] pauseButtonOnOff;

    public UIPanel symbolIntro;
    public UIPanel panelFooter;
    public UITexture[] introSymbols;

    public GameObject menuTween;
    public GameObject panelDebug;

    public Animator professorAnimator;

    /// <summary>
    /// Keyed by the first field of each localization entry; an entry for a clip named X may have a
    /// display twin stored under X + "_verB".
    /// </summary>
    public Dictionary<string, TextInfo> texts = new Dictionary<string, TextInfo>();
	private TextInfo activeText;
	private string animatorTalkName = "SpeakAnimation";
    /// <summary>
    /// Both lists fill in Start from numbered Resources clips, and playOk and playWrong step
    /// through them in a loop.
    /// </summary>
    private List<AudioClip> okAudio = new List<AudioClip>();
    private List<AudioClip> wrongAudio = new List<AudioClip>();

    /// <summary>
    /// -1 tells Update that the active text has just started and must be laid out from its first
    /// word; it becomes 0 after the first page.
    /// </summary>
    private int wordCount;

    private string hexAfter;
    private string hexActive;
    private string hexBefore;

    private bool endStage = false;

    /// <summary>
    /// Start sets both to random indexes, so the feedback order begins at a random clip and then
    /// wraps.
    /// </summary>
    private int wrongId;
    private int okId;

    /// <summary>
    /// Kept within 0..maxPoints by addWrong and playWrong; the score passed to registerPoints is
    /// maxPoints minus this.
    /// </summary>
    private int wrongPoints = 0;
    public int maxPoints;

    private bool isStartEndScreenOn = true;

    PublicAudioclipProfessor acp;
    CaptureAndSave snapShot;
    public UITexture FlashTexture;
    Texture whiteFlash;
    Vector3 initialFlashPos;
    Vector3 endFlashPos;
    public UIRoot uiroot;

    private DateTime startTime;

    private bool isExitIcon = false;
    private bool escToMenu = false;
    
    /// <summary>
    /// Vector2.zero means no position has been recorded yet, so the first frame can't count as
    /// movement.
    /// </summary>
    private Vector2 lastMousePosition = Vector2.zero;
    private Color textStartColor;
    private StartEndScreenController startEndScreen;
    private Experiment experiment;

    /// <summary>
    /// Word indexes into activeText.text split on single spaces: the current page starts at
    /// startWord, the next at nextStartWord, and wordsLength bounds the page loop in Update.
    /// </summary>
    private int startWord;
    private int nextStartWord;
    private int wordsLength;

    /// <summary>
    /// Index of the first checkpoint time that playback has not yet passed; reset to 0 whenever a
    /// new text starts.
    /// </summary>
    public int checkPoint = 0;
    /// <summary>
    /// Playback time, in seconds of the voice clip, at which Update moves to the next page.
    /// </summary>
    private float nextLineTime = 0;

    private PopupController popupController;

    /// <summary>
    /// Seconds the mouse has stayed within 10 pixels while the buttons are visible; tweening stops
    /// the count once the fade-out has started.
    /// </summary>
    private float mouseStopTime;
    private bool tweening;

    private bool blockExit = false;

    /// <summary>
    /// showScreenPause marks that ShowScreen made the current pause, so only HideScreen lifts it;
    /// firstShowScreenPause makes the first ShowScreen animate.
    /// </summary>
    public bool showScreenPause = false;
    public bool firstShowScreenPause = false;

    private bool isPaused = false;
    /// <summary>
    /// While true, PauseGame, ShowScreen, capturePhoto and checkMouseMove return at once;
    /// unlockPause holds it during menu tweens and setTitleMessage holds it until the intro is
    /// hidden.
    /// </summary>
    private bool blockPause = false;
    /// <summary>
    /// Remembers whether the latest pause request wanted the menu shown; it is set even when the
    /// request is then refused.
    /// </summary>
    private bool visiblePauseGame = false;

    /// <summary>
    /// Only what was playing at pause time is stored, so unpausing resumes those and leaves stopped
    /// sources and sequences alone.
    /// </summary>
    private List<AudioSource> pausedSource = new List<AudioSource>();
    private List<USSequencer> pausedSeq = new List<USSequencer>();
    
    /// <summary>
    /// Flips on every showEndPopup call, so the end popup opens and closes on alternate requests.
    /// </summary>
    private bool showedEnd = false;

    private bool capturing = false;

    /// <summary>
    /// Set once after the win sequence, when the end screen is handled, so that later runs of
    /// waitEndSeq do not show it again.
    /// </summary>
    private bool oneWaitEndSeq = false;

    /// <summary>
    /// isQuestion is true from showQuestion until endQuestion finishes; goodLeft says which side
    /// holds the "G" answer; questionWrongPoints is the penalty read from the "P" entry.
    /// </summary>
    private bool isQuestion = false;
    private bool goodLeft;
    private int questionWrongPoints;

    private QuestionController qc;

	#region setUp
	
	/// <summary>
	/// Setup runs once and in order: texts must be filled before labels are localized, the intro
	/// cards are set and maxPoints is used for the popup.
	/// </summary>
	void Start() {
        labelFooter.enabled = true;
        labelFooterLiteCh0.enabled = false;

        // search for startEndScreen prefab
        startEndScreen = FindObjectOfType(typeof(StartEndScreenController)) as StartEndScreenController; 

        // search for Experiment.cs
        experiment = FindObjectOfType(typeof(Experiment)) as Experiment;

        // save how long player played level
        startTime = DateTime.Now;

        // Scenes whose symbol is empty, "g" or "t" show the exit and photo buttons instead of the
        // pause button.
        if (GameStatic.getSymbolFromScene().Equals(string.Empty)
            || GameStatic.getSymbolFromScene().Equals("g")
            || GameStatic.getSymbolFromScene().Equals("t")) {
            isExitIcon = true;
        }

        // Kept because FlashEffect swaps the captured image into FlashTexture, and capture
        // restores this texture before each new flash.
        whiteFlash = FlashTexture.mainTexture;

        snapShot = FindObjectOfType(typeof(CaptureAndSave)) as CaptureAndSave;
        acp = FindObjectOfType(typeof(PublicAudioclipProfessor)) as PublicAudioclipProfessor;
        qc = FindObjectOfType(typeof(QuestionController)) as QuestionController;

        if (GlDeb.trash){
            Debug.Log(hexAfter + hexActive + hexBefore);
        }
		
		// setting up language
        if (GameStatic.language == Lang.EN) {
			language = Lang.EN;
        } else if (GameStatic.language == 0) {
			language = Lang.PL;
		} else {
			language = Lang.PK;
		}

        if (GlDeb.screen) Debug.Log("Language - " + language.ToString());

        // When on-screen debugging is off, the whole debug panel is hidden rather than just
        // cleared.
        if(GlDeb.debugOnScreen)
        labelDebug.text = string.Empty;
        else
        panelDebug.SetActive(false);

		// search for animator for professor
		if(professorAnimator == null) {
			// Falls back to whichever Animator FindObjectOfType returns, which may not be the
			// professor if the scene has several.
			professorAnimator = FindObjectOfType(typeof(Animator)) as Animator;	
		}
		
		// The asset path is "Localization/<language>/<scene name>". A missing asset leaves allText
		// null, and the next line then throws NullReferenceException.
		TextAsset allText = Resources.Load("Localization/" + language + "/" + Application.loadedLevelName) as TextAsset;
		// Entries are separated by ';'; the fields inside an entry are separated by '~'.
		string[] lines = allText.text.Split(";"[0]);
		
		// set white label empty
        textLabel.text = string.Empty;

        hideAllSymbols();

		// FindObjectsOfType returns only active objects, so this pass can switch language variants
		// off but cannot switch on one that starts inactive; objects without a suffix are left
		// untouched.
		foreach (GameObject obj in FindObjectsOfType(typeof(GameObject))) {
			if (language == Lang.PL) {
				if(obj.name.EndsWith("_PL")) {
					obj.SetActive(true);
				} else if (obj.name.EndsWith("_EN")) {
					obj.SetActive(false);
				} else if (obj.name.EndsWith("_CSB")) {
					obj.SetActive(false);
				}
			} else if (language == Lang.EN) {
				if(obj.name.EndsWith("_PL")) {
					obj.SetActive(false);
				} else if (obj.name.EndsWith("_EN")) {
					obj.SetActive(true);
				} else if (obj.name.EndsWith("_CSB")) {
					obj.SetActive(false);
				}
			} else {
				if(obj.name.EndsWith("_PL")) {
					obj.SetActive(false);
				} else if (obj.name.EndsWith("_EN")) {
					obj.SetActive(false);
				} else if (obj.name.EndsWith("_CSB")) {
					obj.SetActive(true);
				}
			}
		}

		// Each entry reads "clip~text" or "clip~text~checkpoints"; pieces with fewer than two
		// fields, such as the empty one after a final ';', are skipped.
		foreach(string line in lines) {
			
			string[] tmp = line.Split("~"[0]);
			
			if(tmp.Length >= 2) {
				TextInfo text = new TextInfo();
				
				text.text = tmp[1].Trim();
				// The scene's PublicAudioclipProfessor lists are searched first; if that fails,
				// the Resources folder "Audio/others" of the current language is tried.
				text.voiceClip = FindAudioClipInScene(tmp[0].Trim());
                
                // Only names containing '-' are reported, and only outside lessons. The Substring
                // check below needs a name of at least five characters and leaves "_verB" twins
                // out of the list.
                if (GlDeb.debugOnScreen && text.voiceClip == null && !GameStatic.isLesson() && tmp[0].Trim().Contains("-")) {
                    if (labelDebug.text == string.Empty)
                        labelDebug.text = "Not found file(s):\n";
                    if (tmp[0].Trim().Substring(tmp[0].Trim().Length - 5, 5) != "_verB")
                      labelDebug.text += "\nfile audio:  " + tmp[0].Trim();
                }

				if(text.voiceClip == null)
					text.voiceClip = Resources.Load("Localization/" + language + "/Audio/others/" + tmp[0].Trim()) as AudioClip;
				
				string filename = tmp[0].Trim();
				
				// Checkpoints are comma-separated seconds, and anything after '&' in an item is
				// ignored: "2.5&7, 4" gives {2.5, 4}. A non-numeric item throws FormatException.
				if(tmp.Length > 2) {
					string[] checkPointsTab = tmp[2].Trim().Split(","[0]);
					if(checkPointsTab.Length > 0 && !checkPointsTab[0].Equals(string.Empty)) {
						text.checkPoints = new float[checkPointsTab.Length];
						for(int i = 0; i < checkPointsTab.Length; i++) {
							string[] wordSecond = checkPointsTab[i].Trim().Split("&"[0]);
							// Read with the invariant culture, whatever the system's decimal separator.
							text.checkPoints[i] = float.Parse(wordSecond[0], System.Globalization.CultureInfo.InvariantCulture);
						}
					}
				}

                // A '|' in the text becomes a line break: "A|B" turns into "A\nB". Empty pieces
                // met while the result is still empty are dropped, so "|A" becomes just "A".
                tmp = text.text.Split("|"[0]);

                text.text = string.Empty;

                foreach (string b in tmp) {
                    if (text.text.Equals(string.Empty))
                        text.text = b;
                    else
                        text.text += "\n" + b;
                }

				// Dictionary.Add throws ArgumentException if two entries share a clip name.
				texts.Add(filename, text);
			}
		}

        // If several cameras are named "Camera", the last one found wins; if none is, the label
        // widths keep their inspector values.
        Camera cCamera = null;
        foreach (Camera a in Camera.allCameras)
            if (a.name.Equals("Camera")) cCamera = a;

        if (cCamera != null) {
            // Width is 80% of a 1080-high screen's width in UI units: aspect 16/9 gives round(1920
            // * 0.8) = 1536.
            int width = (int)Mathf.Round((cCamera.aspect * 1080) * 0.8f);
            questionLabel.lineWidth = width;
            titleLabel.lineWidth = width;
            whiteLabel.lineWidth = width;
            textLabel.lineWidth = width;
        }

        textLabel.text = titleLabel.text = whiteLabel.text = string.Empty;

        fader.alpha = 0.0f;

        hexAfter = colorToHex(after);
        hexActive = colorToHex(active);
        hexBefore = colorToHex(before);

        // Buttons start fully transparent, and checkMouseMove fades them in when the mouse moves.
        if (pauseButton != null) pauseButton.alpha = 0.0f;
        if (photoButton != null) photoButton.alpha = 0.0f;
        if (noteButton != null) noteButton.alpha = 0.0f;
        if (winButton != null) {
            winButton.alpha = 0.0f;
            winButton.gameObject.SetActive(false);
        }

        // The exit button stays only when the level to load is a garage or the tutorial, or the
        // scene name starts with "l".
        if (exitButton != null && !GameStatic.LevelToLoad.Equals(GameStatic.SceneGarage) &&
            !GameStatic.LevelToLoad.Equals(GameStatic.SceneGarage2) &&
            !GameStatic.LevelToLoad.Equals(GameStatic.SceneTutorial) &&
            Application.loadedLevelName.ToString().Substring(0, 1) != "l")
                exitButton.gameObject.SetActive(false);

        // A label named like a menu key takes that menu text; a label named like a texts key is
        // then overwritten with that entry, so texts wins when both match.
        UILabel[] labels = FindObjectsOfType(typeof(UILabel)) as UILabel[];
		
        for(int i = 0; i < labels.Length; i++) {
            // przetlumaczy tekst znajdujący się w sekcji [MENU] (np. skróty dla sfer: GB - KP itp.)
            if(GameStatic.MenuLocalization.ContainsKey(labels[i].name)) {
                labels[i].text = GameStatic.MenuLocalization[labels[i].name];
            // przetlumaczy tekst znajdujący się w texts.text (np. footer class: "footer class")
            }
            if(texts.ContainsKey(labels[i].name)) {
				labels[i].text = texts[labels[i].name].ToString();
			}
        }
        
		int j = 1;

        // Lessons and the tutorial load test_wrong_NN and test_ok_NN clips from 01 upward,
        // stopping at the first missing number. Numbers below 10 get a leading zero: j = 1 loads
        // "..._01", j = 10 loads "..._10".
        if (GameStatic.isLesson() || Application.loadedLevelName.Equals(GameStatic.SceneTutorial)) {
            //jeżeli w scenie jest pytanie to poprostu załaduj audio: wrong i ok
            while (true) { 
                AudioClip ac = Resources.Load("Localization/" + language + "/Audio/others/test_wrong_" + (j < 10 ? "0" : "") + j++) as AudioClip;
                if (ac != null){
                    wrongAudio.Add(ac);
                } else {
                    break;
                }
            }

            j = 1;

            while (true) {
                AudioClip ac = Resources.Load("Localization/" + language + "/Audio/others/test_ok_" + (j < 10 ? "0" : "") + j++) as AudioClip;
                if (ac != null) {
                    okAudio.Add(ac);
                } else {
                    break;
                }
            }

            // With an empty list, Random.Range(0, 0) returns 0.
            okId = UnityEngine.Random.Range(0, okAudio.Count);
        } else {
            //jeżeli w scenie nie ma pytania to ładuj audio o wrong
            while (true) {
                // Teacher mode loads no wrong-NN clips, so playWrong falls back to errorSignal.
                if (GameStatic.teacherMode) break;
                AudioClip ac = Resources.Load("Localization/" + language + "/Audio/others/wrong-" + (j < 10 ? "0" : "") + j++) as AudioClip;
                if (ac != null) {
                    wrongAudio.Add(ac);
                } else {
                    break;
                }
            }
        }
            
        wrongId = UnityEngine.Random.Range(0, wrongAudio.Count);

        // The first showCards checkpoint is a 1-based row of GameStatic.IntroCards: a value of 3
        // reads row 2. Column i decides whether introSymbols[i] is shown (value 1) or hidden.
        if (texts.ContainsKey("showCards") && texts["showCards"].checkPoints.Length > 0) {
            int i = 0;
            foreach(UITexture tt in introSymbols) {
                if (GameStatic.IntroCards[(int)texts["showCards"].checkPoints[0] - 1, i] == 1)
                    tt.enabled = true;
                else
                    tt.enabled = false;
                i++;
            }
        }

        maxPoints = GameStatic.getMaxPointsFromScene();

        popupController = FindObjectOfType(typeof(PopupController)) as PopupController;
        if (popupController != null) {
            string symbol = GameStatic.getSymbolFromScene();
            // The symbol passed to the popup is replaced by its upper-cased menu text when one
            // exists.
            if (GameStatic.MenuLocalization.ContainsKey(symbol)) symbol = GameStatic.MenuLocalization[symbol].ToUpper();
            popupController.prepareWindow(symbol, maxPoints);
        } 

        voiceAudioSource.volume = GameStatic.voiceVolume;

        foreach (AudioSource a in sfxAudioSource)
            a.volume = GameStatic.sfxVolume;

        foreach (UIPlaySound a in FindObjectsOfType(typeof(UIPlaySound)))
            a.volume = GameStatic.sfxVolume;

        // The label's real colour is saved before it is made transparent, so Update can bring it
        // back in karaoke mode.
        textStartColor = textLabel.color;

        if (!GameStatic.karaoke)
            textLabel.color = new Color(0f, 0f, 0f, 0f);

        // At this point endStage is still false, so only useStartScreen can turn on the note
        // button.
        if (isExitIcon) {
            exitButton.gameObject.SetActive(true);
            photoButton.gameObject.SetActive(true);
            pauseButton.gameObject.SetActive(false);
            if (!GameStatic.LevelToLoad.Equals(GameStatic.SceneGarage) &&
                !GameStatic.LevelToLoad.Equals(GameStatic.SceneGarage2) &&
                !GameStatic.LevelToLoad.Equals(GameStatic.SceneTutorial) &&
                Application.loadedLevelName.ToString().Substring(0, 1) != "l") {
                if (GameStatic.useStartScreen && !GetEndStage())
                    noteButton.gameObject.SetActive(true);
                if (GameStatic.useEndScreen && GetEndStage())
                    noteButton.gameObject.SetActive(true);
            }
        }
        
        // Scenes whose name starts with "l" never show the note or exit button, whatever was set
        // above.
        if (Application.loadedLevelName.ToString().Substring(0, 1) == "l") {
            noteButton.gameObject.SetActive(false);
            exitButton.gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// Returns the first clip in the current language's list whose name matches exactly, or null
    /// when nothing matches or the scene has no PublicAudioclipProfessor.
    /// </summary>
    public AudioClip FindAudioClipInScene(string nameClip) {
        if (acp != null) {
            if (language == Lang.PL) {
                foreach (AudioClip clip in acp.audioClipPL)
                    if (clip.name == nameClip) return clip;
            } else if (language == Lang.EN) {
                foreach (AudioClip clip in acp.audioClipEN)
                    if (clip.name == nameClip) return clip;
            } else {
                foreach (AudioClip clip in acp.audioClipCSB)
                    if (clip.name == nameClip) return clip;
            }
        } else if (GlDeb.debugOnScreen && !GameStatic.isLesson())
            labelDebug.text += "\nNULL IN SCENE CLAS: PublicAudioclipProfessor";
        return null;
    }

    /// <summary>
    /// Throws KeyNotFoundException when the scene text has no showCards entry.
    /// </summary>
    public int howMuchCards() {
        return (int)texts["showCards"].checkPoints[0];
    }
	#endregion

    /// <summary>
    /// key must exist in texts and checkPoint must be inside its checkpoint array, or the lookup
    /// throws.
    /// </summary>
    public float GetCheckPoint(string key, int checkPoint) {
        return texts[key].checkPoints[checkPoint];
    }
    
    /// <summary>
    /// Each channel is scaled to 0..255, rounded and written as two upper-case hex digits: (1, 0.5,
    /// 0) gives 255, 128, 0, which becomes "FF8000".
    /// </summary>
    string colorToHex(Color color) {
        string r = Mathf.RoundToInt(color.r * 255).ToString("X");
        string g = Mathf.RoundToInt(color.g * 255).ToString("X");
        string b = Mathf.RoundToInt(color.b * 255).ToString("X");
        if (r.Length == 1) r = "0" + r;
        if (g.Length == 1) g = "0" + g;
        if (b.Length == 1) b = "0" + b;
        return r + g + b;
    }

    /// <summary>
    /// Each frame restores the karaoke colour, handles button fading, and then, if a voice source
    /// exists, binds, animates and pages the spoken text.
    /// </summary>
    void Update()  {
        
        if(GameStatic.karaoke && !hideText) {
			Color a = textLabel.color;
			if(a.a == 0) {
				textLabel.color = textStartColor;
			}
		}

        checkMouseMove();

        if(!voiceAudioSource) return;

        // A clip started without playVoice, for example by playVoiceWithoutText, is matched to a
        // texts entry with the same clip; with no break, the last match wins.
        if(activeText==null && voiceAudioSource.isPlaying){
            foreach(TextInfo a in texts.Values){
                if(a.voiceClip == null)
                    continue;
                if(a.voiceClip == voiceAudioSource.clip){
                    activeText = a;
                    wordCount = -1;
                }
            }
        }

        // Teacher mode leaves the animator's speaking parameter as it is.
        if((voiceAudioSource.isPlaying) &&(professorAnimator != null) && (!GameStatic.teacherMode))
            professorAnimator.SetInteger(animatorTalkName, 1);
        else if((!voiceAudioSource.isPlaying) &&(professorAnimator != null) && (!GameStatic.teacherMode))
            professorAnimator.SetInteger(animatorTalkName, 0);

		if(activeText != null && voiceAudioSource.isPlaying) {
            
            // A new page is laid out at the start of a text and whenever playback passes
            // nextLineTime.
            if(wordCount == -1 || voiceAudioSource.time > nextLineTime) {
                // if it's first word, start new line
                if(wordCount == -1) {
                    nextLineTime = startWord = nextStartWord = wordsLength = 0;
                }

                // Lays the remaining words into the label to find where its first two wrapped
                // lines end; the loop below then replaces that text with just this page.
                updateWordData();
                // in this frame we show way too many words (from startWord to us)
                // change text manually
                string full = string.Empty;
                string[] txt = activeText.text.Split(" "[0]);

                // Shows words startWord up to wordsLength - 2; indexes past the end of the text
                // are skipped, and the final word gets no trailing space.
                for(int i = startWord; i < wordsLength - 1; i++) {

                    if(i == txt.Length - 1) {
                        full += txt[i];
                    } else if(i < txt.Length - 1) {
                        full += txt[i] + " ";
                    }
                }

                // The page's share of all characters, times the clip length, is added: a
                // 50-character page of a 200-character text on a 10 s clip moves nextLineTime
                // forward by 2.5 s.
                nextLineTime += ((float)(full.Length) / (float)(activeText.text.Length)) * voiceAudioSource.clip.length;

                setMessage(full);

                if(wordCount == -1) {
                    wordCount = checkPoint = 0;
                    if((professorAnimator != null) && (!GameStatic.teacherMode))
                        professorAnimator.SetInteger(animatorTalkName, 1);
                }
            }

            // check timings
            if(activeText.checkPoints != null && activeText.checkPoints.Length > checkPoint
               && activeText.checkPoints[checkPoint] < voiceAudioSource.time) {
				checkPoint++;
            }
        }
    }

    /// <summary>
    /// Works on what NGUI actually wrapped, read from processedText after setMessage. If that comes
    /// back as "a b c\nd e" with startWord 0, the split gives 4 tokens, plus 1 for the break, so
    /// wordsLength is 5, and nextStartWord is 3 + (2 - 1) = 4.
    /// </summary>
    void updateWordData() {
        string[] txt = activeText.text.Split(" "[0]);

        startWord = nextStartWord;

        string full = string.Empty;
        
        for(int i = startWord; i < txt.Length; i++) {
            full += txt[i] + " ";
        }
        
        setMessage(full);

        wordsLength = textLabel.processedText.Split(" "[0]).Length;

        txt = textLabel.processedText.Split("\n"[0]);
        // Splitting on spaces counts two words joined by a line break as one token, so one is
        // added back when the text wraps.
        if(txt.Length > 1) {
            wordsLength ++;
        }

        wordsLength += startWord;

        nextStartWord = txt[0].Split(" "[0]).Length + startWord;
        if(txt.Length > 1) {
            nextStartWord += txt[1].Split(" "[0]).Length - 1;
        }
    }

    public void blockExitButton(bool block) {
        blockExit = block;
    }
    
    /// <summary>
    /// The first call shows the animated start screen and later calls show it at once; if the game
    /// is not already paused, it is paused without the menu and marked as this screen's pause.
    /// </summary>
    public void ShowScreen() {
        if (blockPause) return;

        if (startEndScreen == null) {
            startEndScreen = FindObjectOfType(typeof(StartEndScreenController)) as StartEndScreenController;
        }

        if (!firstShowScreenPause) {
            // pokaż ekran startowy
            startEndScreen.ShowStartScreen();
            firstShowScreenPause = true;
        } else {
            // pokaż ekran startowy na 0.5 sec
            startEndScreen.ShowImmediate();
        }

        if (!isPaused) {
            PauseGame(false);
            showScreenPause = true;
        }
    }

    /// <summary>
    /// PauseGame(false) toggles, and because the screen's pause is active it unpauses here.
    /// </summary>
    public void HideScreen() {
        if (showScreenPause) {
            PauseGame(false);
            showScreenPause = false;
        }
    }

    /// <summary>
    /// Fades the current main button (pause, exit, or win after the end sequence) together with the
    /// photo and note buttons. They appear on a mouse move of more than 10 pixels and fade out
    /// after 2 s with the mouse still.
    /// </summary>
    void checkMouseMove() {
        //if any kind of screen is on, return
        if (endStage) {return;}
        
        if (blockPause) return;

        if (experiment != null && experiment.getShowStartScreen()) return;
        
        if (blockExit) return;

        UISprite showItem = pauseButton;
        if (isExitIcon) showItem = exitButton;
        if (oneWaitEndSeq) showItem = winButton;
        
        if (showItem != null) {
            //if buttons are unactive show buttons while moving mouse
            if (showItem.alpha == 0 && !endStage) {
                // Input.mousePosition is a Vector3 converted to Vector2 here, so only x and y
                // count.
                if (lastMousePosition != Vector2.zero && Vector2.Distance(lastMousePosition, Input.mousePosition) > 10) {
                    mouseStopTime = 0.0f;
                    tweening = false;
                    TweenAlpha.Begin(showItem.gameObject, 0.5f, 1f);
                    TweenAlpha.Begin(photoButton.gameObject, 0.5f, 1f);
                    TweenAlpha.Begin(noteButton.gameObject, 0.5f, 1f);
                }
            } else {
                //if buttons are active hide buttons after 2 seconds without moving mouse
                if (!tweening) {
                    if (Vector2.Distance(lastMousePosition, Input.mousePosition) < 10) {
                        mouseStopTime += Time.deltaTime;
                    } else if (Vector2.Distance(lastMousePosition, Input.mousePosition) >= 10) {
                        mouseStopTime = 0.0f;
                    }

                    if (mouseStopTime >= 2) {
                        tweening = true;
                        TweenAlpha.Begin(showItem.gameObject, 0.5f, 0);
                        TweenAlpha.Begin(photoButton.gameObject, 0.5f, 0);
                        TweenAlpha.Begin(noteButton.gameObject, 0.5f, 0);
                    }
                }
            }
            
            // The position is recorded only while a button exists to fade, so lastMousePosition
            // can stay at zero.
            lastMousePosition = Input.mousePosition;
        }
    }

    public bool GetIsPaused() {
        return isPaused;
    }

    public bool GetEndStage() {
        return endStage;
    }
    
    public void PauseGame() {
        visiblePauseGame = true;
        PauseGame(visiblePauseGame);
    }
    
    public bool GetVisiblePauseGame() {
        return visiblePauseGame;
    }

    /// <summary>
    /// Toggles pause. Tutorial and garage scenes quit to the menu instead, and at the end stage the
    /// request opens or closes the end popup. Pausing stops playing audio and sequencers and sets
    /// timeScale to 0; visible requests also play menu tween group 1 on pause or group 2 on
    /// unpause.
    /// </summary>
    public void PauseGame(bool visible) {
        visiblePauseGame = visible;

        if (blockPause) return;

        if (Application.loadedLevelName.Equals(GameStatic.SceneTutorial) ||
            Application.loadedLevelName.Equals(GameStatic.SceneGarage) ||
            Application.loadedLevelName.Equals(GameStatic.SceneGarage2)) {
            // jeżeli wowczas scena to quit
            quitGame();
            return;
        }

        // showEndPopup flips showedEnd afterwards, so showedEnd true here means the popup is
        // closing and gets the "off" click.
        if (endStage) {
            // jeżeli scena to koniec to pokaz sceenmenu która zawiera end

            if (showedEnd)
                sfxAudioSource[8].clip = pauseButtonOnOff[0];
            else
                sfxAudioSource[8].clip = pauseButtonOnOff[1];

            showEndPopup(visible);
            return;
        }

        // Becomes the longest delay plus duration among the tweens played, and unlockPause blocks
        // further toggles for that long.
        float duration = 0;

        if (isPaused) {
            // unpause

            if (visible) {
                sfxAudioSource[8].clip = pauseButtonOnOff[0];
            }  else {
                sfxAudioSource[8].clip = pauseButtonOnOff[2];
            }

            Time.timeScale = 1;

            foreach (USSequencer seq in pausedSeq) seq.Play();
            // Sources tagged MainCamera are never added on pause, so the tag test only repeats
            // that rule.
            foreach (AudioSource source in pausedSource) { if (source.tag != "MainCamera") source.Play(); }

            isPaused = false;
            
            if (visible) {
                // The fader tween runs forward on unpause and backward on pause, so the two
                // directions undo each other.
                UITweener x = fader.GetComponent(typeof(UITweener)) as UITweener;
                if (x != null) x.Play(true);

                foreach (UITweener a in menuTween.GetComponentsInChildren(typeof(UITweener), true)) {
                    if (a.tweenGroup == 2) {
                        a.ResetToBeginning();
                        a.Play(true);
                        if (duration < a.delay + a.duration) duration = a.delay + a.duration;
                    }
                }

                if (popupController != null) popupController.hideRings(duration);
            }
            
            StartCoroutine(unlockPause(duration));
        } else {
            // pause

            if (visible) {
                sfxAudioSource[8].clip = pauseButtonOnOff[1];
            } else {
                sfxAudioSource[8].clip = pauseButtonOnOff[2];
            }

            // The list is rebuilt on every pause, so only sources playing at this moment are
            // resumed later.
            pausedSource.Clear();
            foreach (AudioSource source in FindObjectsOfType(typeof(AudioSource))) {
                if (source.tag != "MainCamera" && source.isPlaying) {
                    source.Pause();
                    pausedSource.Add(source);
                }
            }
            // AudioSource pausing does not depend on timeScale, so the order of this line and the
            // pausing loop does not matter.
            Time.timeScale = 0;

            pausedSeq.Clear();
            foreach (USSequencer seq in FindObjectsOfType(typeof(USSequencer))) {
                if (seq.IsPlaying) {
                    seq.Pause();
                    pausedSeq.Add(seq);
                }
            }

            isPaused = true;
            
            if (visible) {
                UITweener x = fader.GetComponent(typeof(UITweener)) as UITweener;
                if (x != null) x.Play(false);
                
                foreach (UITweener a in menuTween.GetComponentsInChildren(typeof(UITweener), true)) {
                    if (a.tweenGroup == 1) {
                        a.ResetToBeginning();
                        a.Play(true);
                        if (duration < a.delay + a.duration) duration = a.delay + a.duration;
                    }
                }

                //wyłącz pointsy na playScreen
                //show rings on pausedScreen
                if (popupController != null) {
                    popupController.changePointsVisibility(false);
                    popupController.showRings(duration);
                }
            }

            StartCoroutine(unlockPause(duration));
        }
    }

    /// <summary>
    /// Only works at the end stage. The first call opens the popup with tween group 1, marks the
    /// game paused and shows the points; the next closes it with group 2. Each visible call also
    /// registers maxPoints - wrongPoints, for example 10 - 3 = 7.
    /// </summary>
    public void showEndPopup(bool visible) {
        if (!endStage) return;

        isPaused = !showedEnd;
        float duration = 0;

        if (visible) {
            foreach (UITweener a in menuTween.GetComponentsInChildren(typeof(UITweener), true)) {
                if (a.tweenGroup == (showedEnd ? 2 : 1)) {
                    a.ResetToBeginning();
                    a.Play(true);
                    if (duration < a.delay + a.duration) duration = a.delay + a.duration;
                }
            }

            GameStatic.registerPoints(maxPoints - wrongPoints);

            if (popupController != null && !showedEnd) {
                // This receives true, because the branch runs only while showedEnd is false.
                popupController.changePointsVisibility(!showedEnd);
                popupController.updateWrongPoints(wrongPoints);
                popupController.showRings(duration);
            }
        }

        StartCoroutine(unlockPause(duration));

        showedEnd = !showedEnd;
    }

    /// <summary>
    /// Plays the click and then holds blockPause for the tween length. Time is measured with
    /// realtimeSinceStartup because timeScale may be 0. A few frames later, if the game is running,
    /// a start/end screen still showing is hidden.
    /// </summary>
    IEnumerator unlockPause(float duration) {
        float localTimeScale = Time.timeScale;

        // timeScale is set to 1 around Play and then restored; it is not changed during the wait.
        Time.timeScale = 1;

        sfxAudioSource[8].Play();

        Time.timeScale = localTimeScale;

        blockPause = true;
        
        float start = Time.realtimeSinceStartup;
        
        while (Time.realtimeSinceStartup - start < duration) yield return null;

        blockPause = false;

        yield return null;
        yield return null;
        yield return null;

        // startEndScreen has to be set by then; the panel is cleared only when it is more than
        // slightly visible.
        if (!isPaused && startEndScreen.GetComponent<UIPanel>().alpha > 0.1f) {
            startEndScreen.GetComponent<UIPanel>().alpha = 0f;
        }
    }

    /// <summary>
    /// Steam builds ask Steam for a screenshot and log success or failure; other builds run the
    /// capture coroutine. Only the coroutine path sets capturing, so only it is protected from
    /// overlap.
    /// </summary>
    public void capturePhoto() {
        if (blockPause) return;

        if (!capturing) {
            if (GameStatic.versionSteam) {
                if (SteamManager.Initialized) {
                    SteamScreenshots.TriggerScreenshot();
                    StatisticsManager.SaveAction("steam", "capturePhoto", "success");
                }
                else {
                    StatisticsManager.SaveAction("steam", "capturePhoto", "failure");
                }
            }
            else {
                StartCoroutine(capture());
            }
        }
    }

    /// <summary>
    /// Runs when the flash fade-out ends; the statistic reads
    /// "&lt;symbol&gt;-&lt;wrong&gt;/&lt;max&gt;", for example "&lt;symbol&gt;-3/10".
    /// </summary>
    void captureFinished() {
        capturing = false;
        // save to statistics that user take photo to album
        StatisticsManager.SaveAction("experiment", "photo", GameStatic.getSymbolFromScene() + "-" + wrongPoints.ToString() + "/" + maxPoints.ToString());
    }

    /// <summary>
    /// Hides the photo button, the text and any visible pause, exit, win and note buttons so they
    /// stay out of the image, then sizes the white flash to cover the screen. The hidden buttons
    /// come back one frame later.
    /// </summary>
    IEnumerator capture() {

        capturing = true;
        
        bool pb = false;
        bool eb = false;
        bool wb = false;
        bool nb = false;
        photoButton.gameObject.SetActive(false);
        textLabel.gameObject.SetActive(false);

        UIPlaySound ups = photoButton.GetComponent<UIPlaySound>();
        
        ups.Play();

        if (pauseButton.gameObject.activeInHierarchy) {pauseButton.gameObject.SetActive(false); pb = true;}
        if (exitButton.gameObject.activeInHierarchy) {exitButton.gameObject.SetActive(false); eb = true;}
        if (winButton.gameObject.activeInHierarchy) {winButton.gameObject.SetActive(false); wb = true;}
        if (noteButton.gameObject.activeInHierarchy) {noteButton.gameObject.SetActive(false); nb = true;}

        snapShot.CaptureAndSaveToAlbum(string.Empty);

        FlashTexture.mainTexture = whiteFlash;
        FlashTexture.height = uiroot.manualHeight;
        // this.camera needs a Camera on this same GameObject; the width is the UI height times its
        // aspect ratio.
        FlashTexture.width = Mathf.CeilToInt(FlashTexture.height * this.camera.aspect);
        FlashTexture.transform.localPosition = Vector3.zero;
        
        yield return null;

        photoButton.gameObject.SetActive(true);
        textLabel.gameObject.SetActive(true);
        if (wb) winButton.gameObject.SetActive(true);
        if (nb) noteButton.gameObject.SetActive(true);
        // If the win button was showing, pause and exit stay hidden, in line with the end state.
        if (pb && !wb) pauseButton.gameObject.SetActive(true);
        if (eb && !wb) exitButton.gameObject.SetActive(true);

        StartCoroutine(FlashEffect());
    }

    /// <summary>
    /// Shows a full-screen white frame, then swaps in the captured image and shrinks it toward the
    /// photo button's size over 0.6 s while it fades out. captureFinished runs when the fade ends.
    /// </summary>
    IEnumerator FlashEffect() {

        yield return null;
        
        FlashTexture.alpha = 1f;

        yield return null;

        FlashTexture.mainTexture = CaptureAndSave.tex;

        EventDelegate.Add(TweenAlpha.Begin(FlashTexture.gameObject, 0.6f, 0).onFinished, new EventDelegate.Callback(captureFinished));
        TweenWidth.Begin(FlashTexture, 0.6f, photoButton.width);
        TweenHeight.Begin(FlashTexture, 0.6f, photoButton.height);
        // The target is half the UI height and half the UI width from the origin: with
        // manualHeight 1080 and aspect 16/9, that is (960, 540).
        TweenPosition.Begin(FlashTexture.gameObject, 0.6f, new Vector3(uiroot.manualHeight / 2.0f * this.camera.aspect, uiroot.manualHeight / 2.0f, 0f));
    }
    
    /// <summary>
    /// Logs symbol, wrong/max points and whole seconds played, rounded up, then reloads the current
    /// scene.
    /// </summary>
    public void restartGame() {
        //save statistics
        StatisticsManager.SaveAction("experiment", "repeat", GameStatic.getSymbolFromScene() + "-" + wrongPoints.ToString() + "/" + maxPoints.ToString() + "-" + Mathf.CeilToInt((float)(DateTime.Now - startTime).TotalSeconds));

        GameStatic.changeScene(Application.loadedLevelName);
    }
    
    /// <summary>
    /// Finds the current scene in column 1 of the menu list and moves to the first later entry
    /// whose symbol is accessible. Empty names are skipped, and if the scene is not found or
    /// nothing after it is accessible, the menu is loaded.
    /// </summary>
    public void nextGame() {
        string proposedLevel = string.Empty;
        bool use = false;
        for(int i=0;i<GameStatic.getMenuList().GetLength(0); i++){
            if(GameStatic.getMenuList()[i,1].Equals(string.Empty))
                continue;
            string levelName = GameStatic.getMenuList()[i,1];
            // if current level is found load next level
            if(use && GameStatic.getAccessFromSymbol(GameStatic.getSymbolFromScene(levelName))) {
                proposedLevel = levelName;
                use = false;
                break;
            }
            if(levelName.Equals(Application.loadedLevelName)) {
                use = true;
            }
        }

        // if next level isn't in list, load levelmenu
        if(use || proposedLevel.Equals(string.Empty))
            proposedLevel = GameStatic.SceneMenu;

        //save statistics
        StatisticsManager.SaveAction("experiment", "next", GameStatic.getSymbolFromScene() + "-" + wrongPoints.ToString() + "/" + maxPoints.ToString() + "-" + Mathf.CeilToInt((float)(DateTime.Now - startTime).TotalSeconds));
        
        //save statistics
        StatisticsManager.SaveAction("experiment", "start", GameStatic.getSymbolFromScene(proposedLevel));
        
        GameStatic.changeScene(proposedLevel);
    }

    /// <summary>
    /// The garage scene logs a "garage" statistic with partsLevel. Other scenes log only if the
    /// level has not ended: "quit" while a symbol screen is open, otherwise "menu". timeScale is
    /// reset because quitting can happen while paused.
    /// </summary>
    public void quitGame() {
        if (Application.loadedLevelName.Equals(GameStatic.SceneGarage)) {
            // save statistics
            StatisticsManager.SaveAction("garage", "end", GameStatic.partsLevel.ToString() + "-" + wrongPoints.ToString() + "/" + maxPoints.ToString() + "-" + Mathf.CeilToInt((float)(DateTime.Now - startTime).TotalSeconds));
        } else if(!endStage) {
            if(escToMenu){
                quitEscGame();
            }else{
            //save statistics
                StatisticsManager.SaveAction("experiment", "menu", GameStatic.getSymbolFromScene() + "-" + wrongPoints.ToString() + "/" + maxPoints.ToString() + "-" + Mathf.CeilToInt((float)(DateTime.Now - startTime).TotalSeconds));
            }
        }
        
        // restore timeScale to orginal value
        Time.timeScale = 1;

        GameStatic.changeScene(GameStatic.SceneMenu);
    }
    
	/// <summary>
	/// Logs only while a symbol screen has set escToMenu.
	/// </summary>
	public void quitEscGame() {
		if(escToMenu)
            StatisticsManager.SaveAction("experiment", "quit", GameStatic.getSymbolFromScene());
	}

    /// <summary>
    /// Once endStage is set, PauseGame opens the end popup and checkMouseMove stops. Clearing
    /// firstShowScreenPause makes the next ShowScreen animate again.
    /// </summary>
    public void endLevel() {
        endStage = true;
        firstShowScreenPause = false;
        pauseButton.gameObject.SetActive(false);
        exitButton.gameObject.SetActive(false);
        //save statistics
        StatisticsManager.SaveAction("experiment", "end", GameStatic.getSymbolFromScene() + "-" + wrongPoints.ToString() + "/" + maxPoints.ToString() + "-" + Mathf.CeilToInt((float)(DateTime.Now - startTime).TotalSeconds));

        winSequence.Play();

        StartCoroutine(waitEndSeq());
    }

    /// <summary>
    /// Waits until the win sequence has stopped and is within 0.1 s of its end, then shows the win,
    /// photo and note buttons. The end screen is handled once, and not in the tutorial or in "l"
    /// scenes.
    /// </summary>
    IEnumerator waitEndSeq() {
        //czekaj aż start sequence wykona się do końca i wyswietl przycisk i zablokuj pauzę
        while (winSequence.RunningTime < winSequence.Duration - 0.1f || winSequence.IsPlaying) yield return null;

        winButton.gameObject.SetActive(true);
        pauseButton.gameObject.SetActive(false);
        exitButton.gameObject.SetActive(false);
        TweenAlpha.Begin(winButton.gameObject, 0.5f, 1f);
        TweenAlpha.Begin(photoButton.gameObject, 0.5f, 1f);
        TweenAlpha.Begin(noteButton.gameObject, 0.5f, 1f);

        if (startEndScreen == null) {
            startEndScreen = FindObjectOfType(typeof(StartEndScreenController)) as StartEndScreenController;
        }

        if (startEndScreen != null && GameStatic.useEndScreen && !oneWaitEndSeq && !GameStatic.LevelToLoad.Equals(GameStatic.SceneTutorial) && Application.loadedLevelName.ToString().Substring(0, 1) != "l") {
            // Without automaticEndScreen only oneWaitEndSeq is set, and the screen is left to the
            // note button.
            if (GameStatic.automaticEndScreen) {
                startEndScreen.ShowEndScreen();
            }
            oneWaitEndSeq = true;
        }

        if (experiment != null) {
            experiment.EndBlockEsc();
        }

        // STEAM
        if (!PlayerPrefs.HasKey("lastachievements")) {
            PlayerPrefs.SetInt("lastachievements", 0);
        }

        if (SteamManager.Initialized) {
            AddAchPart();
        } else {
            Debug.LogError("[TextManager.cs] Not initialized Steam Manager");
        }
        // koniec
    }

    // STEAM
    public void AddAchPart() {
        SteamStatsAndAchievements steam = GetComponent<SteamStatsAndAchievements>();
        if (steam != null) {
            steam.UnlockAchievement("ACH_PART_" + GameStatic.HasNewAchievement().ToString());
        }
    }
    // koniec

    #region other
    
    public Lang getLanguage() {
        return language;
    }
    
    /// <summary>
    /// Negative values lower the count. With maxPoints 5 and wrongPoints 4, addWrong(3) gives 5 and
    /// addWrong(-10) gives 0. Each call saves the game.
    /// </summary>
    public void addWrong(int wrong) {
        wrongPoints += wrong;
        if(wrongPoints < 0) wrongPoints = 0;
        if(wrongPoints > maxPoints) wrongPoints = maxPoints;
        if (popupController != null) popupController.updateWrongPoints(wrongPoints);
        GameStatic.saveGame();
    }
    
    public void playVoice(string voiceTag) {
        playVoice(false, voiceTag, false);
    }

    public void playVoice(bool forceAudio, string voiceTag) {
        playVoice(forceAudio, voiceTag, false);
    }

    /// <summary>
    /// Teacher mode plays no audio unless forceAudio is set, but the text is still set up. Outside
    /// Lang.PK the shown text comes from the "_verB" twin, which must exist or the lookup throws,
    /// and the label is made transparent.
    /// </summary>
    public void playVoice(bool forceAudio, string voiceTag, bool showSymbol) {
        if(voiceAudioSource != null && texts.ContainsKey(voiceTag)) {
			if(!GameStatic.teacherMode || forceAudio){
                voiceAudioSource.Stop();
				voiceAudioSource.clip = texts[voiceTag].voiceClip;
				voiceAudioSource.Play();
			}

            // GameStatic.language is checked here rather than the language field.
            if (GameStatic.language != Lang.PK) voiceTag += "_verB";
            activeText = texts[voiceTag];
			
            setMessage(texts[voiceTag].ToString());

			wordCount = -1;
            checkPoint = 0;
            if (GameStatic.language != Lang.PK) hideText = true;
            textLabel.color = new Color(0f, 0f, 0f, 0f);
    	}
    }

    public AudioSource getAudioSorce() {
        return voiceAudioSource;
    }
    
    /// <summary>
    /// Searches only the scene's clip lists, with no Resources fallback, and does nothing if the
    /// clip is missing. Clearing activeText lets Update bind it again if some texts entry uses the
    /// same clip.
    /// </summary>
    public void playVoiceWithoutText(string fileName) {
        AudioClip ac = FindAudioClipInScene(fileName);
        if (ac != null)
        {
            voiceAudioSource.Stop();
            voiceAudioSource.clip = ac;
            voiceAudioSource.Play();
            activeText = null;
            wordCount = -1;
        }
    }
    
    public void playWrong() {
        playWrong(1);
    }
    
    /// <summary>
    /// Ignored completely while the voice source plays, so no points are added then. Otherwise the
    /// points are clamped like in addWrong and the next wrong clip plays, or errorSignal when there
    /// are none.
    /// </summary>
    public void playWrong(int points) {
        if(!voiceAudioSource.isPlaying) {
            wrongPoints += points;
            if(wrongPoints < 0) wrongPoints = 0;
            if(wrongPoints > maxPoints) wrongPoints = maxPoints;
            if (popupController != null) popupController.updateWrongPoints(wrongPoints);
            if(wrongAudio.Count > 0) {
                voiceAudioSource.clip = wrongAudio[wrongId];
                voiceAudioSource.Play();
                wrongId = (wrongId+1) % wrongAudio.Count;
            } else if(errorSignal != null) {
                voiceAudioSource.clip = errorSignal;
                voiceAudioSource.Play();
            }
        }
    }
    
    /// <summary>
    /// Expects okAudio to hold clips, which Start arranges only in lessons and the tutorial; does
    /// nothing while another voice plays.
    /// </summary>
    public void playOk() {
        if(!voiceAudioSource.isPlaying) {
            voiceAudioSource.clip = okAudio[okId];
            voiceAudioSource.Play();
            okId = (okId+1) % okAudio.Count;
        }
    }
    
    public void setMessage(string mess) {
        textLabel.text = mess;
    }
    
    /// <summary>
    /// Camera mode only; dims the screen with the fader at 0.4 alpha and shows the tag's text in
    /// upper case.
    /// </summary>
    public void setWhiteMessageOnTag(string tag) {
        if (!GameStatic.cameraMode) return;
        if (texts.ContainsKey(tag)) {
            fader.alpha = 0.4f;
            whiteLabel.enabled = true;
            whiteLabel.text = texts[tag].text.ToUpper();
        }
    }

    public bool GetBlockPause() {return blockPause;}

    public void SetBlockPause(bool pause) {blockPause = pause;}

    /// <summary>
    /// Blocks pausing until hideSymbol(SymbolIntro) clears the flag. The key is the first letter of
    /// the scene name plus its last two characters, then its last three: "experiment-05" tries
    /// "e05", then "e-05". Keys starting with "e" get the experiment prefix, all others the lesson
    /// prefix.
    /// </summary>
    public void setTitleMessage() {
        if (!GameStatic.cameraMode) return;

        blockPause = true;

        string n = string.Empty;
        string levelName = Application.loadedLevelName;

        n = levelName.Substring(0, 1) + levelName.Substring(levelName.Length - 2, 2);

        if (GameStatic.MenuLocalization.ContainsKey(n)) {
            titleLabel.text = ((n.StartsWith("e")) ? GameStatic.MenuLocalization["ingame_experiment"] : GameStatic.MenuLocalization["ingame_lesson"]).ToUpper() + " " +
                GameStatic.MenuLocalization[n].ToUpper();
        } else {
            n = levelName.Substring(0, 1) + levelName.Substring(levelName.Length - 3, 3);
            if (GameStatic.MenuLocalization.ContainsKey(n)) {
                titleLabel.text = ((n.StartsWith("e")) ? GameStatic.MenuLocalization["ingame_experiment"] : GameStatic.MenuLocalization["ingame_lesson"]).ToUpper() + " " +
                    GameStatic.MenuLocalization[n].ToUpper();
            }
        }

        // The garage scenes show only their localized name, using whichever key was built last.
        if (levelName == "garage-01" && GameStatic.MenuLocalization.ContainsKey(n)) {
            titleLabel.text = GameStatic.MenuLocalization[n].ToUpper();
        }

        if (levelName == "garage-02" && GameStatic.MenuLocalization.ContainsKey(n)) {
            titleLabel.text = GameStatic.MenuLocalization[n].ToUpper();
        }
    }
    
    /// <summary>
    /// StopCoroutine with a string stops only coroutines started through StartCoroutine under that
    /// same name.
    /// </summary>
    public void forceDontShowSymbol() {
        StopCoroutine("showSymbolOnAudioEnd");
    }
    
    /// <summary>
    /// Reuses source 9's current volume and plays as a one-shot, so it overlaps sounds already
    /// playing.
    /// </summary>
    public void playSfx(SFXType type) {
        playSfx(type, sfxAudioSource[9].volume, true);
    }
    
    public void playSfx(SFXType type, float volume) {
        playSfx(type, volume, false);
    }

    public void playSfx(SFXType type, bool oneShot) {
        playSfx(type, 1f, oneShot);
    }

    List<SFXInfo> tmpSFXList = new List<SFXInfo>();
    /// <summary>
    /// When several sfxs share the type, one is picked by rounded game time: three matches at
    /// Time.time 7.4 pick 7 % 3 = 1. A non-one-shot play replaces source 9's clip and volume.
    /// </summary>
    public void playSfx(SFXType type, float volume, bool oneShot){
        tmpSFXList.Clear();
        foreach(SFXInfo sfx in sfxs){
            if(sfx.type == type){
                tmpSFXList.Add(sfx);
            }
        }
        if(tmpSFXList.Count > 0){
            int which = 0;
            if(tmpSFXList.Count > 1)
                which = Mathf.RoundToInt(Time.time) % tmpSFXList.Count;
            if(oneShot){
                sfxAudioSource[9].PlayOneShot(tmpSFXList[which].sfxClip, volume);
            } else {
                sfxAudioSource[9].clip = tmpSFXList[which].sfxClip;
                sfxAudioSource[9].volume = volume;
                sfxAudioSource[9].Play();
            }
        }
    }
    
    public void playSfx(string sfxName, float volume){
        playSfx(sfxName, volume, false);
    }
    
    public void playSfx(string sfxName, float volume, bool loop){
        playSfx(sfxName, volume, loop, 0);
    }
    
    /// <summary>
    /// If several clips share the name, the last one in sfxList wins; if none matches, an error is
    /// logged and nothing plays.
    /// </summary>
    public void playSfx(string sfxName, float volume, bool loop, int sfxSourceId) {
        AudioClip ac = null;
        foreach(AudioClip aClip in sfxList)
            if(aClip.name.Equals(sfxName)) ac = aClip;

        if(ac == null) { Debug.LogError("Dodaj do WCCamera SFX o nazwie: " + sfxName); return; }

        sfxAudioSource[sfxSourceId].clip = ac;
        sfxAudioSource[sfxSourceId].loop = loop;
        sfxAudioSource[sfxSourceId].volume = volume;
        sfxAudioSource[sfxSourceId].Play();
    }
    
    /// <summary>
    /// Waits for the voice to finish, then two more seconds, and then fades in the pour symbol.
    /// </summary>
    IEnumerator showSymbolOnAudioEnd() {
        while(voiceAudioSource.isPlaying) {
            yield return null;
        }
        yield return new WaitForSeconds(2.0f);
        showSymbol(SymbolType.SymbolPour);
    }

    /// <summary>
    /// A wrong symbol fades out a visible pour symbol. A pour request while the wrong symbol is
    /// hidden, or a request for an already visible symbol, does nothing; otherwise all symbols are
    /// cleared and the target appears at once.
    /// </summary>
    public void switchCardSymbol(SymbolType st) {
        if (st == SymbolType.SymbolWrong && symbolPour.alpha > 0) {
            hideSymbol(SymbolType.SymbolPour);
        }

        if ((st == SymbolType.SymbolPour && symbolWrong.alpha == 0) || getTextureFromSymbol(st).alpha > 0) {
            return;
        }

        hideAllSymbols();
        showSymbol(st, 0f);
    }
    
    public void showSymbol(SymbolType st) {
        showSymbol(st, 1.0f);
    }

    /// <summary>
    /// Camera mode only. Enters the symbol state: escToMenu is set, only the exit button is shown,
    /// the intro panel appears at once and other symbols fade in.
    /// </summary>
    public void showSymbol(SymbolType st, float time) {
        if (!GameStatic.cameraMode) return;
        escToMenu = true;
        exitButton.gameObject.SetActive(true);
        exitButton.alpha = 1;
        pauseButton.gameObject.SetActive(false);
        photoButton.gameObject.SetActive(false);
        noteButton.gameObject.SetActive(false);
        if(st == SymbolType.SymbolIntro){
            symbolIntro.alpha = 1;
        } else {
            StartCoroutine(showingSymbol(getTextureFromSymbol(st), time));
        }
    }
    
    public bool escapeToMenu() {
		return escToMenu;
	}
	
    /// <summary>
    /// The buttons, escToMenu and footer are reset in every mode; the fade-out happens only in
    /// camera mode. Hiding the intro stops all coroutines on this component, including unlockPause
    /// and answer reading, so blockPause is cleared by hand.
    /// </summary>
    public void hideSymbol(SymbolType st) {
        if (!GameStatic.LevelToLoad.Equals(GameStatic.SceneGarage) &&
            !GameStatic.LevelToLoad.Equals(GameStatic.SceneGarage2) &&
            !GameStatic.LevelToLoad.Equals(GameStatic.SceneTutorial))
            exitButton.gameObject.SetActive(false);

        pauseButton.gameObject.SetActive(true);
        photoButton.gameObject.SetActive(true);
        if (!GameStatic.LevelToLoad.Equals(GameStatic.SceneGarage) &&
            !GameStatic.LevelToLoad.Equals(GameStatic.SceneGarage2) &&
            !GameStatic.LevelToLoad.Equals(GameStatic.SceneTutorial) &&
            Application.loadedLevelName.ToString().Substring(0, 1) != "l")
        {
            if (GameStatic.useStartScreen && !GetEndStage())
                noteButton.gameObject.SetActive(true);
            if (GameStatic.useEndScreen && GetEndStage())
                noteButton.gameObject.SetActive(true);
        }

        escToMenu = false;
        showFooter(false);
        if (GameStatic.buildOnlineStoreLite) {
            showFooter(true);
        }
		
        if (!GameStatic.cameraMode) return;
        if(st == SymbolType.SymbolIntro){
            StopAllCoroutines();
            blockPause = false;
            StartCoroutine(hidingIntro());
        } else {
		    StartCoroutine(hidingSymbol(getTextureFromSymbol(st)));
        }
	}

    public void showFooter(bool show) {
        if (show) {
            if (panelFooter != null)
                panelFooter.gameObject.SetActive(true);
        } else {
            if (panelFooter != null)
                panelFooter.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Opens the link stored in the Footer_Label_link_www entry; the lookup throws if that entry is
    /// missing.
    /// </summary>
    public void goToWww() {
        Application.OpenURL(texts["Footer_Label_link_www"].text.ToString());
    }

    public void CloseBar() {
        if (panelFooter != null) 
            panelFooter.gameObject.SetActive(false);
    }

    /// <summary>
    /// The chained assignment clears all three symbols, but only when symbolIntro is assigned.
    /// </summary>
    public void hideAllSymbols() {
        forceDontShowSymbol();
        if(symbolIntro != null)
            symbolIntro.alpha = symbolWrong.alpha = symbolPour.alpha = 0;
    }

    /// <summary>
    /// Any type other than pour or wrong, including SymbolIntro, maps to the pour texture.
    /// </summary>
    UITexture getTextureFromSymbol(SymbolType st) {
        switch(st){
            case SymbolType.SymbolPour:
                return symbolPour;
            case SymbolType.SymbolWrong:
                return symbolWrong;
        }
        return symbolPour;
    }
    
    /// <summary>
    /// Fades the texture to 0.75 alpha over time seconds: with time 1, alpha is 0.375 after 0.5 s.
    /// Lerp clamps, so the loop ends, and time 0 sets the alpha at once. Then the pour symbol plays
    /// its join SFX and the wrong symbol calls playWrong, which adds a point if no voice is
    /// playing.
    /// </summary>
    IEnumerator showingSymbol(UITexture texture, float time) {
        float t = 0;
        float targetAlpha = 0.75f;

        if (time == 0) {
            texture.alpha = targetAlpha;
        } else {
            while(texture.alpha < targetAlpha) {
                texture.alpha = Mathf.Lerp(0, targetAlpha, t / time);
                t += Time.deltaTime;
                yield return null;
            }
        }
		if(texture == symbolPour){
            playSfx(SFXType.SymbolJoin);
        } else if (texture == symbolWrong) {
            playWrong();
		}

    }

    /// <summary>
    /// Lerp from the current alpha with a growing t gives no change on the first frame and reaches
    /// zero once t hits 1, so it takes about a second. Afterwards the title, fader and white label
    /// are switched off.
    /// </summary>
    IEnumerator hidingSymbol(UITexture texture) {
        float t = 0;

        while(texture.alpha > 0) {
            texture.alpha = Mathf.Lerp(texture.alpha, 0, t);

            if (texture == symbolIntro) {
                if (whiteLabel.enabled)
                    whiteLabel.alpha = Mathf.Lerp(whiteLabel.alpha, 0, t);

                if (titleLabel.enabled)
                    titleLabel.alpha = Mathf.Lerp(titleLabel.alpha, 0, t);

                if (fader.enabled)
                    fader.alpha = Mathf.Lerp(fader.alpha, 0, t);
            }

            t += Time.deltaTime;
            yield return null;
        }

        titleLabel.enabled = fader.enabled = whiteLabel.enabled = false;
	}

    /// <summary>
    /// Same fade as hidingSymbol, applied to the intro panel together with the white label, title
    /// and fader.
    /// </summary>
    IEnumerator hidingIntro() {
        float t = 0;

        while (symbolIntro.alpha > 0) {
            symbolIntro.alpha = Mathf.Lerp(symbolIntro.alpha, 0, t);

            if (whiteLabel.enabled)
                whiteLabel.alpha = Mathf.Lerp(whiteLabel.alpha, 0, t);

            if (titleLabel.enabled)
                titleLabel.alpha = Mathf.Lerp(titleLabel.alpha, 0, t);

            if (fader.enabled)
                fader.alpha = Mathf.Lerp(fader.alpha, 0, t);
            
            t += Time.deltaTime;
            yield return null;
        }

        titleLabel.enabled = fader.enabled = whiteLabel.enabled = false;
    }

    /// <summary>
    /// Entry keys come from the tag: the tag is the question, tag+"G" the right answer, tag+"B" the
    /// wrong one, tag+"P" the penalty and a "V" suffix the voice, so "q1" uses "q1GV". The right
    /// answer goes left or right at random. A penalty that does not parse becomes 0.
    /// </summary>
    public void showQuestion(string question) {
        if (!texts.ContainsKey(question)) {
            Debug.LogError("Nie ma pytania o tagu: " + question);
            return;
        }
        textLabel.text = string.Empty;
        isQuestion = true;
        questionLabel.text = texts[question].text;

        string left, right;
        if (UnityEngine.Random.Range(0, 2) == 1) {
            goodLeft = false;
            left = question + "B";
            right = question + "G";
        } else {
            goodLeft = true;
            left = question + "G";
            right = question + "B";
        }

        leftAnswerLabel.text = "A - " + texts[left].text;
        rightAnswerLabel.text = "B - " + texts[right].text;

        if (!int.TryParse(texts[question + "P"].text, out questionWrongPoints)) {questionWrongPoints = 0;}

        hideQuestionSeq.Stop();
        showQuestionSeq.Stop();
        showQuestionSeq.SetPlaybackTime(0f);
        showQuestionSeq.Play();
        
        playSfx("lekcje_pytanie", GameStatic.voiceVolume);

        // The coroutine is kept so that sendAnswer can stop the reading midway.
        StartCoroutine(answersReading = playAnswers(question + "V", left + "V", right + "V"));
        
    }

    IEnumerator answersReading;

    /// <summary>
    /// Reads the question, then each answer after a 0.5 s pause with a cue sound, showing each
    /// answer as it is read. It then starts a waiting loop on source 1 and hands checking to the
    /// QuestionController, or to an Exp00 when the scene symbol is not "l".
    /// </summary>
    IEnumerator playAnswers(string question, string answer1, string answer2) {

        yield return new WaitForSeconds(0.5f);
        playVoiceWithoutText(question);

        yield return null;

        while (voiceAudioSource.isPlaying) yield return null;

        yield return new WaitForSeconds(0.5f);
        playSfx("lekcje_odpowiedz", GameStatic.voiceVolume);
        playVoiceWithoutText(answer1);

        yield return null;
        if (qc != null) {
            qc.leftAnswer.SetActive(true);
            leftAnswerLabel.enabled = true;
        } else if (!GameStatic.getSymbolFromScene().Equals("l")) {
            Exp00 lekcja0 = FindObjectOfType(typeof(Exp00)) as Exp00;
            lekcja0.leftAnswer.SetActive(true);
        } else {
            Debug.LogWarning("IEnumerator playAnswers (..)      qc == null) ");
        }

        // Any Exp00 in the scene also reveals the answers, whether or not a QuestionController
        // exists.
        Exp00 lekcja = FindObjectOfType(typeof(Exp00)) as Exp00;
        if (lekcja != null) {
            lekcja.leftAnswer.SetActive(true);
            leftAnswerLabel.enabled = true;
        }

        while (voiceAudioSource.isPlaying) yield return null;

        yield return new WaitForSeconds(0.5f);
        playSfx("lekcje_odpowiedz", GameStatic.voiceVolume);
        playVoiceWithoutText(answer2);

        yield return null;
        if (qc != null) {
            qc.rightAnswer.SetActive(true);
            rightAnswerLabel.enabled = true;
        } else if (!GameStatic.getSymbolFromScene().Equals("l")) {
            Exp00 lekcja0 = FindObjectOfType(typeof(Exp00)) as Exp00;
            lekcja0.rightAnswer.SetActive(true);
        } else {
            Debug.LogWarning("IEnumerator playAnswers (..)      qc == null) ");
        }

        if (lekcja != null) {
            lekcja.rightAnswer.SetActive(true);
            rightAnswerLabel.enabled = true;
        }

        while (voiceAudioSource.isPlaying) yield return null;

        // This loop on source 1 runs until sendAnswer stops it.
        playSfx("lekcje_czekanie", 0.3f * GameStatic.sfxVolume, true, 1);
        if (qc != null) {
            StartCoroutine(qc.checkAnswers());
        } else if (!GameStatic.getSymbolFromScene().Equals("l")) {
            Exp00 lekcja0 = FindObjectOfType(typeof(Exp00)) as Exp00;
            StartCoroutine(lekcja0.checkAnswers());
        } else {
            Debug.LogWarning("IEnumerator playAnswers (..)      qc == null) ");
        }
        // With both controllers present, each one runs its own checkAnswers.
        if (lekcja != null && qc != null) {
           StartCoroutine(lekcja.checkAnswers());
        }
    }

    /// <summary>
    /// The waiting loop stops even when no question is active. A wrong choice ends with the
    /// question's penalty; a right one passes -1, which endQuestion treats as correct.
    /// </summary>
    public void sendAnswer(bool left) {
        sfxAudioSource[1].Stop();

        if (!isQuestion) return;
        StopCoroutine(answersReading);
        if (goodLeft != left) {
            playSfx("lekcje_zla_odpowiedz", GameStatic.sfxVolume);
            StartCoroutine(endQuestion(questionWrongPoints));
        } else {
            playSfx("lekcje_dobra_odpowiedz", GameStatic.sfxVolume);
            StartCoroutine(endQuestion(-1));
        }
        
        hideQuestionSeq.Stop();
        showQuestionSeq.Stop();
        hideQuestionSeq.SetPlaybackTime(0f);
        hideQuestionSeq.Play();
    }

    /// <summary>
    /// In the tutorial this also moves the experiment one step on; a QuestionController, if
    /// present, gets its finish coroutine.
    /// </summary>
    public void sendAnswerLeft() {
        sendAnswer(true);
        if (GameStatic.LevelToLoad == GameStatic.SceneTutorial) experiment.nextSt();
        QuestionController obj = FindObjectOfType(typeof(QuestionController)) as QuestionController;
        if (obj != null) {
            StartCoroutine(obj.finishAnswer(true));
        }
    }

    public void sendAnswerRight() {
        sendAnswer(false);
        if (GameStatic.LevelToLoad == GameStatic.SceneTutorial) experiment.nextSt();
        QuestionController obj = FindObjectOfType(typeof(QuestionController)) as QuestionController;
        if (obj != null) {
            StartCoroutine(obj.finishAnswer(false));
        }
    }

    public bool isLeftGood() {
        return goodLeft;
    }

    /// <summary>
    /// Waits one real-time second, so it works while paused. In the tutorial fixed voice steps are
    /// played; elsewhere points below zero play an ok clip and others call playWrong. A penalty of
    /// 0 plays the wrong clip without adding points.
    /// </summary>
    IEnumerator endQuestion(int points) {
        float t = Time.realtimeSinceStartup;

        while(Time.realtimeSinceStartup - t < 1) yield return null;

        if (points < 0) {
			if(Application.loadedLevelName.Equals(GameStatic.SceneTutorial)) {
				playVoice("experiment-00_step-19");
			} else {
                playOk();
			}
        } else {
            if(Application.loadedLevelName.Equals(GameStatic.SceneTutorial)) {
            	playVoice("experiment-00_step-20");
            } else {
                playWrong(points);
            }
        }
        isQuestion = false;
    }
    #endregion
}
