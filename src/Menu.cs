/*
 * Runs the main menu scene. Start resets time and music, switches edition, language and store
 * object groups, loads the scene's localization table into texts, and copies saved settings into
 * the widgets. It then starts coroutines that chain the startup popups: resolution confirmation,
 * mode choice, activation and update check. Each step waits for the previous panel's alpha to fall
 * to zero before going on. Navigation handlers store the music position and scroll state in
 * GameStatic before changing scene, and Start and setScrollBar read them back on the next menu
 * load. Settings go both ways: prepareSettingsFirst fills the sliders and lists from GameStatic
 * and PlayerPrefs, and saveSettings writes them back, reloading the menu when the resolution
 * changes. Update handles Enter for activation, live music volume and typed key sequences.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Menu : MonoBehaviour
{
    /// <summary>
    /// Text of the "no camera" entry in the cameras list, set from texts in prepareSettingsFirst.
    /// saveSettings compares the chosen entry with it to decide camera mode, so
    /// prepareSettingsFirst must have run before any save.
    /// </summary>
    private string nonCamera;

    public UIPopupList cameras;
    public UIPopupList resolution;
    public UISlider karaoke;
    public UISlider teacher;
    public UISlider boardsStart;
    public UISlider boardsEnd;
    public UISlider scale;
    public UISlider fullscreen;
    public UISlider lektor;
    public UISlider sfx;
    public UISlider music;
    public UISlider showModeSwitch;
    public UISlider intro;
    public UILabel karaokeSwitchLabel;
    public UILabel teacherSwitchLabel;
    public UILabel boardsStartSwitchLabel;
    public UILabel boardsEndSwitchLabel;
    public UILabel introSwitchLabel;
    public UILabel fullscreenSwitchLabel;
    public UILabel showModeSwitchLabel;
    public UILabel activationCodeLabel;
    public UILabel activationDescriptionLabel;
    public UILabel activationErrorLabel;
    public UILabel updateDescLabel;
    public UILabel infoTitleLabel;
    public UILabel infoDescLabel;
    public UILabel buildVersionLabel;
    public UILabel resolution_Label_text;
    public UILabel creditsContentVersion;

    public UIScrollView updateScroll;

    public UISprite updateProgressSprite;
    public UISprite dashboardTextPL;
    public UISprite dashboardTextEN;
    public UISprite tutorialTextPL;
    public UISprite tutorialTextEN;
    public UISprite tutorialButton;
    public UISprite tutorialCenter;

    public UIPanel settingsPopup;
    public UIPanel modePopup;
    public UIPanel activationPopup;
    public UIPanel updatePopup;
    public UIPanel infoPopup;
    public UIPanel quitGamePopup;
    public UIPanel resolutionPopup;

    /// <summary>
    /// Played by goToScene; waitToChangeScene holds the scene change until this sequence stops
    /// playing.
    /// </summary>
    public USSequencer hideSeq;
    public USSequencer hideSeqDemo;

    public GameObject modeActive;
    public GameObject modeInactive;
    public GameObject vehicleCollider;
    public GameObject versionLabel;
    public GameObject tutorialCollider;
    public GameObject button_Facebook;

    /// <summary>
    /// Object groups switched on or off wholesale in Start and localizeMenu according to build
    /// flags and language.
    /// </summary>
    public GameObject[] standardOn;
    public GameObject[] demonstrationsOn;
    public GameObject[] nonameOff;
    public GameObject[] nonameOn;
    public GameObject[] verChemia0;
    public GameObject[] verChemia1;
    public GameObject[] verChemia2;
    public GameObject[] verChemia1EN;
    /// <summary>
    /// Turned off in Start only when the language is PK.
    /// </summary>
    public GameObject[] hideInCsb;
    /// <summary>
    /// hideSteam and showSteam are set to opposite states in localizeMenu according to
    /// GameStatic.versionSteam.
    /// </summary>
    public GameObject[] hideSteam;
    public GameObject[] showSteam;

    /// <summary>
    /// Symbol-to-translation table rebuilt by localizeMenu. Most label code indexes it directly, so
    /// a symbol missing from the localization file throws KeyNotFoundException at that line.
    /// </summary>
    public Dictionary<string, string> texts;

    public UISprite exitPL;
    public UISprite exitEN;
    public UISprite exitHighlight;
    public BoxCollider exitCollider;
    public Color disableColor;

    /// <summary>
    /// When true, the exit button's collider is off and its sprites are greyed. It is loaded from
    /// the PlayerPrefs key "quit_lock" in Start and toggled by a typed sequence in Update.
    /// </summary>
    private bool quitCheat;

    public AudioSource musicSource;
    public AudioSource lectorSource;
    public AudioSource sfxSource;

    public AudioClip[] lectorAudioclip;

    public UIScrollBar scrollBar;

    private MenuProfessor menuProfessor;

    private ListBuilder lb;

    /// <summary>
    /// Scene chosen by goToScene and read only after the hide sequence finishes.
    /// </summary>
    private string pickScene;

    /// <summary>
    /// Set true when this class opens a popup and false when one is closed or settings are saved;
    /// this class only writes it.
    /// </summary>
    public bool isPopup;

    public Animation setSettings;
    public AnimationClip[] settingsClip;

    /// <summary>
    /// True while an activation request is pending, so sendActivation ignores further presses. It
    /// is cleared only when the request fails, so after a successful activation it stays set.
    /// </summary>
    private bool activationBlock;

    /// <summary>
    /// Cached on the first call of changeCodeValue.
    /// </summary>
    private UIInput input;

    /// <summary>
    /// Static gate for updateError and updateUnavailable: while false, neither shows anything.
    /// updateUnavailable resets it to false after showing its message.
    /// </summary>
    public static bool updateClick = false;

    /// <summary>
    /// Buffer of recognised keys typed in the menu. Update keeps only its last five characters and
    /// compares it with two fixed five-character commands.
    /// </summary>
    string cheat1 = string.Empty;
    string cheat2 = string.Empty;
    string cheat3 = string.Empty;
    /// <summary>
    /// Separate key buffer for the F-key checks in Update; it is cut back to its last five
    /// characters once it exceeds eight.
    /// </summary>
    string ach = string.Empty;
	
    /// <summary>
    /// Static, so it survives scene reloads within the same process. Only the first menu load runs
    /// the mode, activation and update chain; later loads show pending warnings instead.
    /// </summary>
    static bool firstRun = true;

    void Start()
    {
	    Time.timeScale = 1;     //reset time scale
        // Playback resumes at musicAudioTime, which the goTo methods and saveSettings store before
        // leaving, so the track continues across scene changes instead of restarting.
        if (musicSource != null) //Play music from game music source
        {
            musicSource.Play();
            musicSource.time = GameStatic.musicAudioTime;
        }

        menuProfessor = FindObjectOfType(typeof(MenuProfessor)) as MenuProfessor;
        lb = FindObjectOfType(typeof(ListBuilder)) as ListBuilder;

        // Hidden here; only Version turns it back on.
        versionLabel.SetActive(false);

        // Demonstration objects are turned off and standard ones on.
        foreach (GameObject go in demonstrationsOn)
        {
            go.SetActive(false);
        }

        foreach (GameObject go in standardOn)
        {
            go.SetActive(true);
        }

        // All edition groups are first switched off, then verChemia1 and verChemia1EN are switched
        // on again, so those two end up active and the others inactive.
        foreach (GameObject go in verChemia0)
        {
            go.SetActive(false);
        }
        foreach (GameObject go in verChemia1)
        {
            go.SetActive(false);
        }
        foreach (GameObject go in verChemia2)
        {
            go.SetActive(false);
        }
        foreach (GameObject go in verChemia1EN)
        {
            go.SetActive(false);
        }

        foreach (GameObject go in verChemia1)
        {
            go.SetActive(true);
        }

        foreach (GameObject go in verChemia1EN)
        {
            go.SetActive(true);
        }

        if (GameStatic.showButtonFacebook)
        {
            button_Facebook.SetActive(true);
        }
        else
        {
            button_Facebook.SetActive(false);
        }
		
        // Must come before localizeMenu and prepareMenu, which read the language, volumes and
        // modes from GameStatic.
        GameStatic.loadGame();

        // A missing key leaves quitCheat at its default false.
        if (PlayerPrefs.HasKey("quit_lock"))
            quitCheat = (PlayerPrefs.GetInt("quit_lock") == 1);

        // localizeMenu must run before prepareMenu, because prepareSettingsFirst reads texts for
        // the switch labels and the no-camera entry.
        localizeMenu();
        prepareMenu();

        // setup starts now, but its body waits one frame before doing anything.
        StartCoroutine(setup());

        // Builds a line such as "<productName> <Credits_version text> <productVersion>". For PK,
        // the product name comes from the localization table instead and the hideInCsb objects are
        // hidden.
        creditsContentVersion.text = GameStatic.productName + ' ' + texts["Credits_version"] + ' ' + GameStatic.productVersion;
        if (GameStatic.language == Lang.PK)
        {
            creditsContentVersion.text = texts["Credits_product_name"] + ' ' + texts["Credits_version"] + ' ' + GameStatic.productVersion;
            foreach (GameObject go in hideInCsb)
            {
                go.SetActive(false);
            }
        }
		
        // The PopupController is optional; without one this step is skipped.
        PopupController pc = FindObjectOfType(typeof(PopupController)) as PopupController;

        if (pc != null)
        {
            pc.prepareWindow("", 0);
            pc.showRings(1.3f);
        }

        // Cleared so that no stale text shows before the first activation attempt.
        activationDescriptionLabel.text = "";
        activationErrorLabel.text = "";

        StartCoroutine(checkCamera());
    }

    /// <summary>
    /// Endless polling loop that runs until the object is destroyed. While the mode popup is
    /// visible it checks the webcam count every 3 s and shows modeInactive when there is no device,
    /// modeActive otherwise, touching the objects only when their state differs. While the popup is
    /// hidden it re-checks after 1 s.
    /// </summary>
    IEnumerator checkCamera()
    {
        while (true)
        {
            if (modePopup.alpha > 0)
            {
                if (WebCamTexture.devices.Length == 0)
                {
                    if (!modeInactive.activeSelf || modeActive.activeSelf)
                    {
                        modeInactive.SetActive(true);
                        modeActive.SetActive(false);
                        isPopup = true;
                    }
                }

                if (WebCamTexture.devices.Length > 0)
                {
                    if (modeInactive.activeSelf || !modeActive.activeSelf)
                    {
                        modeInactive.SetActive(false);
                        modeActive.SetActive(true);
                        isPopup = true;
                    }
                }
                yield return new WaitForSeconds(3);
            }
            else
            {
                yield return new WaitForSeconds(1);
            }
        }
    }

    /// <summary>
    /// Runs one frame after Start and localizes again. It then handles the resolution confirmation
    /// before any other popup, because it blocks until that panel is closed.
    /// </summary>
    IEnumerator setup()
    {
        yield return null;
        localizeMenu();
        // The flag is set by saveSettings just before it reloads the menu after a resolution
        // change. Clearing it first means a later reload, including the revert, does not ask
        // again.
        if (PlayerPrefs.HasKey("changeResolution") && PlayerPrefs.GetInt("changeResolution") == 1)
        {
            PlayerPrefs.SetInt("changeResolution", 0);
            GameStatic.SetParam("i:changeResolution", "0", true);

            resolutionPopup.alpha = 1;

            isPopup = true;

            // Starts the 15-second countdown, which reverts the resolution unless the popup is
            // closed first.
            StartCoroutine(PopupResolution());

            while (resolutionPopup.alpha > 0)
            {
                yield return null;
            }
        }

        if (firstRun)
        {
            firstRun = false;
            StartCoroutine(checkPopup());
        }
        else
        {
            // The camera warning takes precedence over the DLL warning. Each flag is cleared when
            // shown, so each message appears once.
            if (GameStatic.cameraWarning)
            {
                GameStatic.cameraWarning = false;
                if (menuProfessor != null)
                    menuProfessor.ShowProfessorNoCamera(true);
                infoTitleLabel.text = texts["Warning_Camera_Title"];
                infoDescLabel.text = texts["Warning_Camera_Desc"];

                foreach (UITweener tw in infoPopup.GetComponents<UITweener>())
                {
                    tw.PlayForward();
                }
            }
            else if (GameStatic.dllWarning)
            {
                GameStatic.dllWarning = false;
                if (menuProfessor != null)
                    menuProfessor.ShowProfessorError(true);
                infoTitleLabel.text = texts["Warning_Dll_Title"];
                infoDescLabel.text = texts["Warning_Dll_Desc"];

                foreach (UITweener tw in infoPopup.GetComponents<UITweener>())
                {
                    tw.PlayForward();
                    isPopup = true;
                }
            }
        }

        // Only in Lite builds. The object named "Fake_Button" must exist and be active there,
        // since GameObject.Find returns null otherwise and GetComponent then throws.
        if (GameStatic.buildOnlineStoreLite)
        {
            GameObject.Find("Fake_Button").GetComponent<UILabel>().text = texts["Footer_Label_Lite"];
        }
    }

    /// <summary>
    /// Second step of the startup chain. It optionally shows the mode popup, yields one frame, then
    /// waits until the popup's alpha is zero. If the popup was never shown and its alpha is 0, it
    /// passes at once.
    /// </summary>
    IEnumerator checkPopup()
    {
        if (GameStatic.showModeOnStartup)
        {
            foreach (UITweener tw in modePopup.GetComponents<UITweener>())
            {
                tw.PlayForward();
                isPopup = true;
            }
        }

        yield return null;

        while (modePopup.alpha > 0)
            yield return null;

        // Activation is offered only in builds that are neither online-store Pro nor Lite.
        if (!GameStatic.buildOnlineStorePro && !GameStatic.buildOnlineStoreLite)
            StartCoroutine(showActivation());
    }

    /// <summary>
    /// Shows the activation popup only when the game is not full, but waits for the panel to be
    /// hidden in both cases. The update check starts only when the game is full by then, so an
    /// unactivated copy never checks for updates.
    /// </summary>
    public IEnumerator showActivation()
    {

        if (!GameStatic.fullGame)
        {
            foreach (UITweener tw in activationPopup.GetComponents<UITweener>())
            {
                tw.PlayForward();
            }
        }

        yield return null;

        isPopup = true;

        while (activationPopup.alpha > 0)
            yield return null;

        isPopup = false;

        if (GameStatic.fullGame)
            StartCoroutine(checkForUpdate());
    }

    void localizeMenu()
    {
        // The path is built from language and scene name. For example, language PL in scene "Menu"
        // loads "Localization/PL/Menu". The asset must exist, or txt is null and the next line
        // throws.
        TextAsset txt = Resources.Load("Localization/" + GameStatic.language.ToString() + "/" + Application.loadedLevelName) as TextAsset;
        string s = txt.text;
        // Entries are separated by ';' and fields by '~'. Only entries with exactly three fields
        // are used. For example, "Settings_Enable~On~" splits into "Settings_Enable", "On" and "",
        // giving symbol "Settings_Enable" and text "On"; the third field is ignored. Trim strips
        // surrounding whitespace and line breaks.
        string[] lines = s.Split(";"[0]);

        // Both tables are rebuilt from scratch, so the repeated calls from Start, setup and
        // activation do not collide. A symbol repeated within one file still makes Add throw, and
        // the remaining entries are not loaded.
        texts = new Dictionary<string, string>();
        GameStatic.MenuLocalization.Clear();

        string[] row;
        string symbol, translation;

        foreach (string line in lines)
        {
            row = line.Split("~"[0]);
            if (row.Length == 3)
            {
                translation = row[1].Trim();
                symbol = row[0].Trim();
                GameStatic.MenuLocalization.Add(symbol, translation);
                texts.Add(symbol, translation);
            }
        }

        // A label is translated when its GameObject name equals a symbol. FindObjectsOfType
        // returns only active objects, so labels that are inactive at this moment keep their text.
        UILabel[] labs = FindObjectsOfType(typeof(UILabel)) as UILabel[];
        for (int i = 0; i < labs.Length; i++)
        {
            if (texts.ContainsKey(labs[i].name))
            {
                labs[i].text = texts[labs[i].name];
            }
        }

        // For the current language, objects ending in its suffix (_PL, _EN or _CSB for PK) are
        // activated and those ending in the other two are deactivated; objects without a suffix
        // are left alone. The lector clip becomes the last matching clip in lectorAudioclip, and
        // the matching settings animation is played. These clip steps repeat for every object
        // found, with the same result.
        foreach (GameObject go in FindObjectsOfType(typeof(GameObject)) as GameObject[])
        {
            if (GameStatic.language == Lang.PL)
            {
                if (go.name.EndsWith("_PL"))
                    go.SetActive(true);
                else if (go.name.EndsWith("_EN") || go.name.EndsWith("_CSB"))
                    go.SetActive(false);
                foreach (AudioClip clip in lectorAudioclip)
                {
                    if (clip.name.EndsWith("_PL"))
                    lectorSource.clip = clip;

                }
                foreach (AnimationClip clip in settingsClip)
                {
                    if (clip.name.EndsWith("_PL"))
                        setSettings.Play(clip.name);
                }

            }else if (GameStatic.language == Lang.EN)
            {
                if (go.name.EndsWith("_EN"))
                    go.SetActive(true);
                else if (go.name.EndsWith("_PL") || go.name.EndsWith("_CSB"))
                    go.SetActive(false);
                foreach (AudioClip clip in lectorAudioclip)
                {
                    if (clip.name.EndsWith("_EN"))
                    lectorSource.clip = clip;
                }

                foreach (AnimationClip clip in settingsClip)
                {
                    if (clip.name.EndsWith("_EN"))
                        setSettings.Play(clip.name);
                }

            }else if (GameStatic.language == Lang.PK)
            {
                if (go.name.EndsWith("_CSB"))
                    go.SetActive(true);
                else if (go.name.EndsWith("_EN") || go.name.EndsWith("_PL"))
                    go.SetActive(false);
                foreach (AudioClip clip in lectorAudioclip)
                {
                    if (clip.name.EndsWith("_CSB"))
                        lectorSource.clip = clip;
                }
                foreach (AnimationClip clip in settingsClip)
                {
                    if (clip.name.EndsWith("_CSB"))
                        setSettings.Play(clip.name);
                }
            }


            // The Steam groups are set inside the same per-object loop, so they are reapplied for
            // every object found.
            if (GameStatic.versionSteam)
            {
                foreach(GameObject go2 in showSteam)
                {
                    go2.SetActive(true);
                }

                foreach (GameObject go2 in hideSteam)
                {
                    go2.SetActive(false);
                }

            }
            else
            {
                foreach (GameObject go2 in showSteam)
                {
                    go2.SetActive(false);
                }

                foreach (GameObject go2 in hideSteam)
                {
                    go2.SetActive(true);
                }

            }


        }

    }

    /// <summary>
    /// Stores the scroll value and the ListBuilder's selection in GameStatic; setScrollBar restores
    /// the scroll value on the next menu load.
    /// </summary>
    void saveScrollAndButton()
    {
        if (scrollBar != null)
            GameStatic.scrollPosition = scrollBar.value;
        if (lb != null)
            GameStatic.selectedButton = lb.selectedButton;
    }

    /// <summary>
    /// The clicked object's name is the symbol mapped to a scene. The scene change is deferred
    /// until hideSeq stops. checkIsCameraConnected returns true on every path, so this method
    /// always goes on.
    /// </summary>
    public void goToScene(GameObject go)
    {
        if (!checkIsCameraConnected())
            return;

        pickScene = GameStatic.getSceneFromSymbol(go.name);
        if (musicSource != null)
            GameStatic.musicAudioTime = musicSource.time;
        saveScrollAndButton();

        StatisticsManager.SaveAction("experiment", "start", go.name);
        hideSeq.Play();
        StartCoroutine(waitToChangeScene(hideSeq));
    }

    IEnumerator waitToChangeScene(USSequencer sequence)
    {
        while (sequence.IsPlaying)
        {
            yield return null;
        }

        GameStatic.changeScene(pickScene);
    }

    /// <summary>
    /// Garage, tutorial and video switch scenes at once, without the hide sequence, after saving
    /// music time and scroll state.
    /// </summary>
    public void goToGarage()
    {
        if (musicSource != null)
            GameStatic.musicAudioTime = musicSource.time;
        saveScrollAndButton();

        // The statistics entry carries the current total points as text.
        StatisticsManager.SaveAction("garage", "start", GameStatic.totalPoints.ToString());
        GameStatic.changeScene(GameStatic.SceneGarage);
    }

    public void goToTutorial()
    {
        if (musicSource != null)
            GameStatic.musicAudioTime = musicSource.time;
        saveScrollAndButton();

        StatisticsManager.SaveAction("experiment", "start", GameStatic.getSymbolFromScene(GameStatic.SceneTutorial.ToString()));
        GameStatic.changeScene(GameStatic.SceneTutorial);
    }

    public void goToVideo()
    {
        if (musicSource != null)
            GameStatic.musicAudioTime = musicSource.time;
        saveScrollAndButton();

        GameStatic.changeScene(GameStatic.Intro);
    }

    /// <summary>
    /// Popups here are shown by setting the panel alpha directly rather than through tweens.
    /// </summary>
    public void goToSettings()
    {
        if (settingsPopup != null)
        {
            settingsPopup.alpha = 1;
            isPopup = true;
        }
    }

    public void showAbout()
    {
        StatisticsManager.SaveAction("copyright", "open", "");
    }

    public void quit()
    {
        if (quitGamePopup != null)
        {
            quitGamePopup.alpha = 1;
            isPopup = true;
        }
    }

    public void quitGame()
    {
        // Logs the session length in whole seconds, rounded up: 12.3 s becomes "13".
        StatisticsManager.SaveAction("quit", "", Mathf.CeilToInt(Time.realtimeSinceStartup).ToString());
        Application.Quit();
    }

    /// <summary>
    /// Fills the settings widgets and hides modeActive; checkCamera shows the right mode object
    /// once the mode popup becomes visible. A persisted quit lock is also applied here.
    /// </summary>
    void prepareMenu()
    {
        prepareSettingsFirst();

        modeActive.SetActive(false);

        if (quitCheat)
        {
            exitCollider.enabled = false;

            exitPL.color =
            exitEN.color = disableColor;

            exitHighlight.alpha = 0;
        }

        // Started by name, so it runs as a string-named coroutine.
        StartCoroutine("setScrollBar");
    }

    /// <summary>
    /// When camera mode is on but no webcam is present, it switches camera mode off and saves.
    /// Every path returns true.
    /// </summary>
    bool checkIsCameraConnected()
    {
        if (GameStatic.cameraMode && WebCamTexture.devices.Length > 0)
            return true;
        else if (!GameStatic.cameraMode)
            return true;

        GameStatic.cameraMode = false;
        GameStatic.saveGame();

        return true;
    }

    /// <summary>
    /// Stores the name and the index of the first device with that name in WebCamTexture.devices.
    /// With no match, CameraId keeps its previous value.
    /// </summary>
    public void changeCamera(string cameraName)
    {
        PlayerPrefs.SetString("CameraName", cameraName);
        GameStatic.SetParam("s:CameraName", cameraName, true);

        int id = 0;

        foreach (WebCamDevice cam in WebCamTexture.devices)
        {
            if (cam.name.Equals(cameraName))
            {
                PlayerPrefs.SetInt("CameraId", id);
                GameStatic.SetParam("i:CameraId", id.ToString(), true);
                break;
            }
            id++;
        }
    }

    //no params^^
    public void saveSettings()
    {
        // -1, -1 marks a normal save from the settings UI; other values are used only by the
        // resolution revert.
        saveSettings(-1, -1, false);
    }
    /// <summary>
    /// Copies every widget into GameStatic and builds a statistics string such as
    /// "cam=...;scl=1.5;sub=1;...;fs=1". It then handles resolution, saves, and reloads the menu if
    /// the resolution was changed or reverted. It needs nonCamera and the widget lists from
    /// prepareSettingsFirst.
    /// </summary>
    public void saveSettings(int oldX, int oldY, bool oldFull)
    {
        string str = "";
        string value;

        value = cameras.value;
        str += "cam=" + cameras.value + ";";

        // Choosing the no-camera entry turns camera mode off. Any other entry turns it on and
        // stores that camera's name and device index.
        if (value.Equals(nonCamera))
        {
            GameStatic.cameraMode = false;
        }
        else
        {
            GameStatic.cameraMode = true;

            PlayerPrefs.SetString("CameraName", value);
            GameStatic.SetParam("i:CameraName", value.ToString(), true);
            int id = 0;

            foreach (WebCamDevice cam in WebCamTexture.devices)
            {
                if (cam.name.Equals(value))
                {
                    PlayerPrefs.SetInt("CameraId", id);
                    GameStatic.SetParam("i:CameraId", id.ToString(), true);
                    break;
                }
                id++;
            }
        }

        // The slider's 0..1 range maps to a scale of 0.5..1.5; for example, slider 0.25 gives
        // 0.75. prepareSettingsFirst applies the inverse.
        GameStatic.scale = scale.value + 0.5f;
        str += "scl=" + GameStatic.scale.ToString() + ";";

        // The switches count as on only at exactly 1, which the switch methods produce by flipping
        // between 0 and 1.
        GameStatic.karaoke = (karaoke.value == 1f);
        str += "sub=" + karaoke.value.ToString() + ";";

        GameStatic.teacherMode = (teacher.value == 1f);
        str += "tm=" + teacher.value.ToString() + ";";

        GameStatic.automaticStartScreen = (boardsStart.value == 1);
        str += "scr=" + boardsStart.value.ToString() + ";";
        // Saved to GameStatic but not added to the statistics string.
        GameStatic.showModeOnStartup = (showModeSwitch.value == 1);

        // playIntroProfessor is the inverse of teacher mode and is set from the same slider.
        GameStatic.playIntroProfessor = (teacher.value != 1);

        GameStatic.voiceVolume = lektor.value;
        str += "sl=" + GameStatic.voiceVolume.ToString() + ";";

        GameStatic.sfxVolume = sfx.value;
        str += "se=" + GameStatic.sfxVolume.ToString() + ";";

        GameStatic.musicVolume = music.value;
        str += "sm=" + GameStatic.musicVolume.ToString() + ";";

        // Applies the new effects volume to every UIPlaySound in the scene at once.
        foreach (UIPlaySound play in FindObjectsOfType(typeof(UIPlaySound)))
        {
            play.volume = sfx.value;
        }

        if (musicSource != null)
        {
            GameStatic.musicAudioTime = musicSource.time;
        }

        string _res = resolution.value;
        str += "res=" + _res + ";";

        //Resolution / fullscreen
        bool change = false;
        // The list entry must have the form "WxH"; for example, "1280x720" gives width 1280 and
        // height 720. Any other form makes int.Parse throw.
        int width = int.Parse(_res.Split('x')[0]);
        int height = int.Parse(_res.Split('x')[1]);

        bool restart = false;

        // In a normal save, choosing a different size stores the current size and fullscreen state
        // as the "old" values and sets the changeResolution flag. It then applies the new size and
        // requests a reload. For example, from 1920x1080 fullscreen choosing 1280x720 stores
        // oldResX 1920, oldResY 1080 and oldResFull 1. The next menu load then asks for
        // confirmation.
        if (oldX == -1 && oldY == -1)
        {
            if (width != Screen.width || height != Screen.height)
            {
                PlayerPrefs.SetInt("changeResolution", 1);
                GameStatic.SetParam("i:changeResolution", "1");

                PlayerPrefs.SetInt("oldResX", Screen.width);
                GameStatic.SetParam("i:oldResX", Screen.width.ToString());

                PlayerPrefs.SetInt("oldResY", Screen.height);
                GameStatic.SetParam("i:oldResY", Screen.height.ToString());

                if (Screen.fullScreen == true)
                {
                    PlayerPrefs.SetInt("oldResFull", 1);
                    GameStatic.SetParam("i:oldResFull", "1", true);
                }
                else
                {
                    PlayerPrefs.SetInt("oldResFull", 0);
                    GameStatic.SetParam("i:oldResFull", "0", true);
                }

                change = true;
                Screen.SetResolution(width, height, fullscreen.value == 1);
                restart = true;
            }
        }
        else
        {
            // Revert path: applies the stored old size without setting the flag, so the reload
            // shows no confirmation popup.
            change = true;
            Screen.SetResolution(oldX, oldY, oldFull);
            restart = true;
        }

        // A fullscreen-only change is applied in place, without a reload.
        if (!change && Screen.fullScreen != (fullscreen.value == 1))
            Screen.SetResolution(Screen.width, Screen.height, fullscreen.value == 1);

        // ever save
        str += "fs=" + fullscreen.value.ToString();
        StatisticsManager.SaveAction("settings", "save", str);

        isPopup = false;

        GameStatic.saveGame();

        // Reloading the menu makes Start and setup run again at the new size.
        if (restart)
            GameStatic.changeScene(GameStatic.SceneMenu);
    }

    /// <summary>
    /// Counts down 15 seconds, updating the label every frame. The shown number is 15 minus the
    /// elapsed time rounded down: after 0.5 s it reads 14. If the popup is still visible afterwards
    /// (alpha above 0.05), the stored old resolution is restored through saveSettings.
    /// ClikYesResolution sets the alpha to 0, so confirming cancels the revert.
    /// </summary>
    IEnumerator PopupResolution()
    {
        float time = 0;

        while (time < 15)
        {
            resolution_Label_text.text = texts["Resolution_Desc_Label"] + " "
               + Mathf.FloorToInt(15 - time) + " " + texts["Resolution_Desc_Label_sec"];

            time += Time.deltaTime;
            yield return null;
        }

        if (resolutionPopup.alpha > 0.05f)
        {
            if (PlayerPrefs.GetInt("oldResFull") == 1)
            {

                saveSettings(PlayerPrefs.GetInt("oldResX"), PlayerPrefs.GetInt("oldResY"), true);
            }
            else
            {
                saveSettings(PlayerPrefs.GetInt("oldResX"), PlayerPrefs.GetInt("oldResY"), false);
            }
        }
    }

    public void ClikYesResolution()
    {
        resolutionPopup.alpha = 0;
        isPopup = false;
    }

    /// <summary>
    /// Reverts at once, the same way the countdown does when it times out.
    /// </summary>
    public void ClikNoResolution()
    {
        if (PlayerPrefs.GetInt("oldResFull") == 1)
        {
            saveSettings(PlayerPrefs.GetInt("oldResX"), PlayerPrefs.GetInt("oldResY"), true);
        }
        else
        {
            saveSettings(PlayerPrefs.GetInt("oldResX"), PlayerPrefs.GetInt("oldResY"), false);
        }
    }

    public void prepareSettings()
    {
        StatisticsManager.SaveAction("settings", "start", "");

        prepareSettingsFirst();
    }

    public void closePopup()
    {
        isPopup = false;
    }

    public void closePopupSettings()
    {
        closePopup();
        prepareSettingsFirst();
    }

    public void showPopup()
    {
        isPopup = true;
    }

    /// <summary>
    /// Copies GameStatic, Screen and PlayerPrefs state into the widgets and labels. Start,
    /// prepareSettings and closePopupSettings all call it, so closing the settings without saving
    /// discards unsaved widget changes.
    /// </summary>
    public void prepareSettingsFirst()
    {
        teacher.value = GameStatic.teacherMode ? 1f : 0;
        teacherSwitchLabel.text = teacher.value == 1f ? texts["Settings_Enable"] : texts["Settings_Disable"];

        boardsStart.value = GameStatic.automaticStartScreen ? 1 : 0;
        boardsStartSwitchLabel.text = boardsStart.value == 1 ? texts["Settings_Enable"] : texts["Settings_Disable"];

        karaoke.value = GameStatic.karaoke ? 1f : 0;
        karaokeSwitchLabel.text = karaoke.value == 1f ? texts["Settings_Enable"] : texts["Settings_Disable"];

        fullscreen.value = Screen.fullScreen ? 1f : 0;
        fullscreenSwitchLabel.text = Screen.fullScreen ? texts["Settings_Enable"] : texts["Settings_Disable"];

        // The inverse of the mapping in saveSettings, clamped so that out-of-range values still
        // fit: a scale of 1.7 gives 1.2, which shows as 1.
        scale.value = Mathf.Clamp(GameStatic.scale - 0.5f, 0, 1);

        resolution.items.Clear();

        bool newResFound = false;

        // Lists every reported screen resolution as "WxH" and notes whether the current size is
        // among them.
        foreach (Resolution res in Screen.resolutions)
        {
            if ((Screen.width.ToString() + "x" + Screen.height.ToString())
                .Equals((res.width.ToString() + "x" + res.height.ToString())))
            {
                newResFound = true;
            }

            resolution.items.Add(
                res.width.ToString() + "x" + res.height.ToString()
            );
        }
        //Fix of problem with a new resolution not listed on the list,
        //which appears when changing resolution in the game itself
        if (!newResFound)
        {
            resolution.items.Add(Screen.width.ToString() + "x" + Screen.height.ToString());
        }

        resolution.value = Screen.width.ToString() + "x" + Screen.height.ToString();

        // The first camera entry is always the no-camera text, followed by every device name in
        // device order.
        cameras.items.Clear();

        nonCamera = texts["StandardModeNonCamera"];
        cameras.items.Add(nonCamera);

        string value = string.Empty;

        if (PlayerPrefs.HasKey("CameraName"))
            value = PlayerPrefs.GetString("CameraName");

        int id = 0;
        int tempId = 0;
        bool gameFound = false;

        // There is no break here, so when several devices share the stored name, the last matching
        // index is kept.
        foreach (WebCamDevice cam in WebCamTexture.devices)
        {
            if (cam.name.Equals(value))
            {
                gameFound = true;
                tempId = id;
            }
            cameras.items.Add(cam.name);
            id++;
        }

        // When the stored camera is not connected, the index falls back to 0 and the stored name
        // to the first device, or to "" when no device exists.
        if (gameFound)
        {
            PlayerPrefs.SetInt("CameraId", tempId);
            GameStatic.SetParam("i:CameraId", tempId.ToString(), true);
        }
        else
        {
            PlayerPrefs.SetInt("CameraId", 0);
            GameStatic.SetParam("i:CameraId", "0");

            if (WebCamTexture.devices.Length > 0)
            {
                PlayerPrefs.SetString("CameraName", WebCamTexture.devices[0].name);
                GameStatic.SetParam("s:CameraName", WebCamTexture.devices[0].name, true);
            }
            else
            {
                PlayerPrefs.SetString("CameraName", "");
                GameStatic.SetParam("s:CameraName", "", true);
            }
        }

        // The stored camera is shown only when camera mode is on and some device exists; otherwise
        // the no-camera entry is selected.
        if (GameStatic.cameraMode && WebCamTexture.devices.Length > 0)
            cameras.value = PlayerPrefs.GetString("CameraName");
        else
            cameras.value = nonCamera;

        lektor.value = GameStatic.voiceVolume;
        lectorSource.volume = GameStatic.voiceVolume;

        sfx.value = GameStatic.sfxVolume;
        sfxSource.volume = GameStatic.sfxVolume;
        sfxSource.loop = false;

        foreach (UIPlaySound play in FindObjectsOfType(typeof(UIPlaySound)))
        {
            play.volume = sfx.value;
        }

        music.value = GameStatic.musicVolume;
        musicSource.volume = GameStatic.musicVolume;

        showModeSwitch.value = GameStatic.showModeOnStartup ? 1 : 0;
        showModeSwitchLabel.text = (showModeSwitch.value == 1) ? texts["Settings_Enable"] : texts["Settings_Disable"];

    }

    /// <summary>
    /// Restores the scroll position saved by saveScrollAndButton after a 0.2 s delay.
    /// </summary>
    IEnumerator setScrollBar()
    {
        yield return new WaitForSeconds(0.2f);

        if (scrollBar != null)
            scrollBar.value = GameStatic.scrollPosition;
    }

    public void updateSwitchLabels()
    {
        // texts is null until localizeMenu first runs, so calls before that change nothing.
        if (texts == null)
            return;

        karaokeSwitchLabel.text = karaoke.value == 1f ? texts["Settings_Enable"] : texts["Settings_Disable"];

        fullscreenSwitchLabel.text = fullscreen.value == 1f ? texts["Settings_Enable"] : texts["Settings_Disable"];

        showModeSwitchLabel.text = showModeSwitch.value == 1f ? texts["Settings_Enable"] : texts["Settings_Disable"];

        teacherSwitchLabel.text = teacher.value == 1f ? texts["Settings_Enable"] : texts["Settings_Disable"];

        boardsStartSwitchLabel.text = boardsStart.value == 1 ? texts["Settings_Enable"] : texts["Settings_Disable"];
    }

    /// <summary>
    /// Both mode buttons persist the chosen mode together with the show-on-startup switch, and
    /// close the popup flag.
    /// </summary>
    public void setCameraMode()
    {
        GameStatic.cameraMode = true;
        GameStatic.showModeOnStartup = (showModeSwitch.value == 1);
        isPopup = false;

        // Logs the stored camera name, or "NonChoose" when none has been stored.
        StatisticsManager.SaveAction("mode", "ar", PlayerPrefs.GetString("CameraName", "NonChoose"));

        GameStatic.saveGame();
    }

    public void setMouseMode()
    {
        GameStatic.cameraMode = false;
        GameStatic.showModeOnStartup = (showModeSwitch.value == 1);
        isPopup = false;

        StatisticsManager.SaveAction("mode", "standard", "");

        GameStatic.saveGame();
    }

    /// <summary>
    /// Flipping with 1 - value toggles 0 and 1. A value in between, such as 0.3, becomes 0.7, which
    /// the checks against 1 treat as off.
    /// </summary>
    public void switchKaraoke()
    {
        karaoke.value = 1 - karaoke.value;
    }

    public void switchTeacher()
    {
        teacher.value = 1 - teacher.value;
        // This updates playIntroProfessor immediately. saveSettings sets it again from the same
        // slider.
        if (teacher.value > 0.5)
        {
            GameStatic.playIntroProfessor = false;

        }
        else
        {
            GameStatic.playIntroProfessor = true;
        }

    }

    public void switchBoardsStart()
    {
        boardsStart.value = 1 - boardsStart.value;
    }

    public void switchFullscreen()
    {
        fullscreen.value = 1 - fullscreen.value;
    }

    public void switchIntro()
    {
    }

    public void DownloadCards()
    {
        // The URL comes from the localization table, so it can differ by language.
        Application.OpenURL(texts["Button_edu_cards_www"]);
    }

    public void switchShowMode()
    {
        showModeSwitch.value = 1 - showModeSwitch.value;
    }

    public bool isActivationBlock()
    {
        return activationBlock;
    }

    /// <summary>
    /// Ignores presses while a request is pending. The status is reset to NONE before starting, so
    /// updateActivationStatus waits for this request's result instead of reading the previous one.
    /// Two coroutines run side by side: activateGame sets the status, and updateActivationStatus
    /// polls it.
    /// </summary>
    public void sendActivation()
    {
        if (activationBlock)
            return;

        activationBlock = true;
        GameStatic.activationStatus = ActivationStatus.NONE;
        StartCoroutine(GameStatic.activateGame(activationCodeLabel.text));

        StartCoroutine(updateActivationStatus());
    }

    /// <summary>
    /// Shows a processing message, then waits while the status is PROCESS or NONE. Each failure
    /// status gets its own error texts. A success saves settings, reloads the menu, and a second
    /// later hides the popup, rebuilds the list and relocalizes. Only on failure is activationBlock
    /// released for another attempt.
    /// </summary>
    private IEnumerator updateActivationStatus()
    {
        activationErrorLabel.text = "";
        activationDescriptionLabel.text = texts["Activation_Processing"];

        while (GameStatic.activationStatus == ActivationStatus.PROCESS || GameStatic.activationStatus == ActivationStatus.NONE)
            yield return null;

        switch (GameStatic.activationStatus)
        {
            case ActivationStatus.ERROR:
                activationErrorLabel.text = texts["Activation_Connection_Error"];
                activationDescriptionLabel.text = texts["Activation_Connection_Error_Desc"];
                break;
            case ActivationStatus.INVALID_SERIAL:
                activationErrorLabel.text = texts["Activation_Wrong_Serial"];
                activationDescriptionLabel.text = texts["Activation_Wrong_Serial_Desc"];
                break;
            case ActivationStatus.BLOCK_SERIAL:
                activationErrorLabel.text = texts["Activation_Block_Serial"];
                activationDescriptionLabel.text = texts["Activation_Block_Serial_Desc"];
                break;
            case ActivationStatus.CORRECT:
                activationErrorLabel.text = "";
                activationDescriptionLabel.text = texts["Activation_Success"];
                saveSettings();
                GameStatic.changeScene(GameStatic.SceneMenu);
                break;
        }

        if (GameStatic.activationStatus == ActivationStatus.CORRECT)
        {
            yield return new WaitForSeconds(1);

            UITweener tw = this.activationPopup.GetComponent<UITweener>();
            if (tw != null)
            {
                tw.ResetToBeginning();
                tw.PlayReverse();
                isPopup = true;
            }
            ListBuilder lb = FindObjectOfType(typeof(ListBuilder)) as ListBuilder;
            if (lb != null)
                lb.buildList();
            localizeMenu();
        }
        else
        {
            activationBlock = false;
        }
    }

    /// <summary>
    /// Reformats the typed code so that hyphens stand only at index 5 and 11, then upper-cases it.
    /// For example, "abcdefghijklmn" becomes "abcde-fghijklmn" after the first insert, then
    /// "abcde-fghij-klmn", then "ABCDE-FGHIJ-KLMN".
    /// </summary>
    public void changeCodeValue()
    {
        if (input == null)
            input = activationCodeLabel.GetComponent<UIInput>();
		
        for (int i = 0; i < input.value.Length; i++)
        {
            if (input.value[i] == '-' && i != 5 && i != 11)
                input.value = input.value.Remove(i, 1);
        }

        if (input.value.Length > 5 && input.value[5] != '-')
            input.value = input.value.Insert(5, "-");
		
        if (input.value.Length > 11 && input.value[11] != '-')
            input.value = input.value.Insert(11, "-");
		
		input.value = input.value.ToUpper();
    }

    /// <summary>
    /// Clears scores, points and parts level, then saves and reloads the game state. gameID is read
    /// first and written back after the save and load cycle, so the identifier survives the reset.
    /// </summary>
    public void sendReset()
    {
        StatisticsManager.SaveAction("settings", "reset", "");

        string gameID = PlayerPrefs.GetString("gameID");

        GameStatic.ResetPointsGame();
        GameStatic.score.Clear();
        GameStatic.totalPoints = 0;
        GameStatic.partsLevel = 0;
        GameStatic.saveGame();
        GameStatic.loadGame();

        PlayerPrefs.SetString("gameID", gameID);
        GameStatic.SetParam("s:gameID", gameID, true);

        GameStatic.changeScene(GameStatic.SceneMenu);
    }

    public void showPopupReset()
    {
        // GameObject.Find locates only active objects, so "ResetConfirmation" must be active in
        // the scene.
        GameObject.Find("ResetConfirmation").GetComponent<UIPanel>().alpha = 1;
    }

    public void teacherMode()
    {
    }

    /// <summary>
    /// First requests checkURL; if that fails, updateError runs. Otherwise it fetches updateURL,
    /// shows the returned text in the update popup on success, and calls updateUnavailable when
    /// that second request fails.
    /// </summary>
    IEnumerator checkForUpdate()
    {
        WWW checkTest = new WWW(GameStatic.checkURL);
        yield return checkTest;

        if (!string.IsNullOrEmpty(checkTest.error))
        {
            updateError();
        }
        else
        {
            WWW update = new WWW(GameStatic.updateURL);
            yield return update;

            if (string.IsNullOrEmpty(update.error))
            {
                updateDescLabel.text = update.text;
                updateScroll.UpdateScrollbars(true);

                foreach (UITweener tw in updatePopup.GetComponents<UITweener>())
                {
                    tw.PlayForward();
                }
            }
            else
            {
                updateUnavailable();
            }
        }
    }

    public void cancelUpdate()
    {
        StatisticsManager.SaveAction("update", "cancel", GameStatic.productVersion);
    }

    /// <summary>
    /// Opens the download link and then quits the application.
    /// </summary>
    public void actualize()
    {
        StatisticsManager.SaveAction("update", "ok", GameStatic.productVersion);
        Application.OpenURL(GameStatic.downloadLink);
        Application.Quit();
    }

    /// <summary>
    /// Shows the connection error only when updateClick is set. Unlike updateUnavailable, it does
    /// not reset the flag.
    /// </summary>
    public void updateError()
    {
        if (!updateClick)
            return;

        infoTitleLabel.text = texts["Update_Error_Title"];
        infoDescLabel.text = texts["Update_Error_Desc"];

        if (menuProfessor != null)
            menuProfessor.ShowProfessorDisconnected(true);

        foreach (UITweener tw in infoPopup.GetComponents<UITweener>())
        {
            tw.PlayForward();
        }
    }

    public void updateUnavailable()
    {
        if (!updateClick)
            return;
        updateClick = false;

        infoTitleLabel.text = texts["Update_Uptodate_Title"];
        infoDescLabel.text = texts["Update_Uptodate_Desc"];

        if (menuProfessor != null)
            menuProfessor.ShowProfessorWorking(true);

        foreach (UITweener tw in infoPopup.GetComponents<UITweener>())
        {
            tw.PlayForward();
        }
    }

    private void Update()
    {
        // While the activation panel is visible, either Enter key submits the code;
        // sendActivation's own guard ignores repeats while a request is pending.
        if (activationPopup.alpha > 0)
        {
            if (Input.GetKeyDown(KeyCode.Return))
                sendActivation();
            else if (Input.GetKeyDown(KeyCode.KeypadEnter))
                sendActivation();
        }

        // This applies the music slider every frame, so volume changes are heard before saving.
        // The check passes only when both objects are assigned.
        if (music != null && musicSource != null)
        {
            musicSource.volume = music.value;
        }

        // Each recognised key appends its lowercase letter, or a backslash, to the buffers listed
        // in its block. Other keys are ignored and do not clear the buffers.
        if (Input.GetKeyDown(KeyCode.Q))
        {
            cheat1 = cheat1 + "q";
            ach = ach + "q";
        }

        if (Input.GetKeyDown(KeyCode.D))
        {
            cheat1 = cheat1 + "d";
            ach = ach + "d";
        }

        if (Input.GetKeyDown(KeyCode.U))
        {
            cheat1 = cheat1 + "u";
            ach = ach + "u";
        }

        if (Input.GetKeyDown(KeyCode.M))
        {
            cheat1 = cheat1 + "m";
            ach = ach + "m";
        }

        if (Input.GetKeyDown(KeyCode.I))
        {
            cheat1 = cheat1 + "i";
            cheat2 = cheat2 + "i";
            cheat3 = cheat3 + "i";
            ach = ach + "i";
        }

        if (Input.GetKeyDown(KeyCode.T))
        {
            cheat1 = cheat1 + "t";
            cheat2 = cheat2 + "t";
            cheat3 = cheat3 + "t";
            ach = ach + "t";
        }

        if (Input.GetKeyDown(KeyCode.S))
        {
            cheat2 = cheat2 + "s";
        }

        if (Input.GetKeyDown(KeyCode.E))
        {
            cheat1 = cheat1 + "e";
            cheat2 = cheat2 + "e";
            ach = ach + "e";
        }

        if (Input.GetKeyDown(KeyCode.N))
        {
            cheat1 = cheat1 + "n";
            cheat2 = cheat2 + "n";
            cheat3 = cheat3 + "n";
            ach = ach + "n";
        }

        if (Input.GetKeyDown(KeyCode.G))
        {
            cheat1 = cheat1 + "g";
            cheat2 = cheat2 + "g";
            ach = ach + "g";
        }

        if (Input.GetKeyDown(KeyCode.C))
        {
            cheat1 = cheat1 + "c";
            cheat3 = cheat3 + "c";
            ach = ach + "c";
        }

        if (Input.GetKeyDown(KeyCode.A))
        {
            cheat1 = cheat1 + "a";
            cheat3 = cheat3 + "a";
        }

        if (Input.GetKeyDown(KeyCode.V))
        {
            cheat1 = cheat1 + "v";
            cheat3 = cheat3 + "v";
        }

        if (Input.GetKeyDown(KeyCode.O))
        {
            cheat1 = cheat1 + "o";
            cheat3 = cheat3 + "o";
        }

        if (Input.GetKeyDown(KeyCode.Backslash))
        {
            cheat1 = cheat1 + "\\";
            cheat2 = cheat2 + "\\";
            cheat3 = cheat3 + "\\";
        }

        // Pressing F1 to F10 calls SetAchVale with that number only when ach holds exactly the
        // fixed seven-letter sequence in the comparisons. Extra or leftover letters make the match
        // fail.
        if (Input.GetKeyDown(KeyCode.F1))
        {
            if ((ach.ToString() + "1") == "quteing1")
            {
                SetAchVale(1);
            }
        }

        if (Input.GetKeyDown(KeyCode.F2))
        {
            if ((ach.ToString() + "2") == "quteing2")
            {
                SetAchVale(2);
            }
        }

        if (Input.GetKeyDown(KeyCode.F3))
        {
            if ((ach.ToString() + "3") == "quteing3")
            {
                SetAchVale(3);
            }
        }
        if (Input.GetKeyDown(KeyCode.F4))
        {
            if ((ach.ToString() + "4") == "quteing4")
            {
                SetAchVale(4);
            }
        }
        if (Input.GetKeyDown(KeyCode.F5))
        {
            if ((ach.ToString() + "5") == "quteing5")
            {
                SetAchVale(5);
            }
        }
        if (Input.GetKeyDown(KeyCode.F6))
        {
            if ((ach.ToString() + "6") == "quteing6")
            {
                SetAchVale(6);
            }
        }
        if (Input.GetKeyDown(KeyCode.F7))
        {
            if ((ach.ToString() + "7") == "quteing7")
            {
                SetAchVale(7);
            }
        }
        if (Input.GetKeyDown(KeyCode.F8))
        {
            if ((ach.ToString() + "8") == "quteing8")
            {
                SetAchVale(8);
            }
        }
        if (Input.GetKeyDown(KeyCode.F9))
        {
            if ((ach.ToString() + "9") == "quteing9")
            {
                SetAchVale(9);
            }
        }
        if (Input.GetKeyDown(KeyCode.F10))
        {
            if ((ach.ToString() + "10") == "quteing10")
            {
                SetAchVale(10);
            }
        }

        // Once ach reaches nine characters, only its last five are kept; Substring(4, 5) keeps
        // characters 5 to 9.
        if (ach.Length > (9 - 1))
        {
            ach = ach.Substring(ach.Length - 5, 5);
        }

        // Keeping the last five characters means a five-character command matches whenever it is
        // the most recent five recognised keys typed.
        if (cheat1.Length > 5)
        {
            cheat1 = cheat1.Substring(cheat1.Length - 5, 5);
        }

        // Toggles the quit lock, persists it, and updates the exit button's collider and colours.
        // The buffer is cleared so the sequence must be typed again to toggle back.
        if (cheat1.Equals("\\quit"))
        {
            if (!quitCheat)
            {
                quitCheat = true;
                PlayerPrefs.SetInt("quit_lock", 1);
                GameStatic.SetParam("s:quit_lock", "1", true);

                exitCollider.enabled = false;

                exitPL.color =
                exitEN.color = disableColor;

                exitHighlight.alpha = 0;
            }
            else
            {
                quitCheat = false;
                PlayerPrefs.SetInt("quit_lock", 0);
                GameStatic.SetParam("s:quit_lock", "0", true);

                exitCollider.enabled = true;

                exitPL.color =
                exitEN.color = Color.white;
            }

            cheat1 = string.Empty;
        }

        // Switches directly to the demo scene and clears the buffer.
        if (cheat1.Equals("\\demo"))
        {
            GameStatic.changeScene(GameStatic.SceneDemo);

            cheat1 = string.Empty;
        }
    }

    /// <summary>
    /// Registers points through GameStatic.partsLevels at index i + 1 (F1 uses index 2, F10 index
    /// 11), saves settings, clears the buffer and reloads the menu.
    /// </summary>
    private void SetAchVale(int i)
    {
        GameStatic.registerPointsSteam(GameStatic.partsLevels[i + 1], "experiment-06", true);
        saveSettings();
        ach = string.Empty;
        GameStatic.changeScene(GameStatic.SceneMenu);
    }

    /// <summary>
    /// Builds a label such as "BUILD_EN/ CHEMIA 1 (NORMAL)". Lite is checked before Pro, so a build
    /// flagged as both shows "(LITE)".
    /// </summary>
    void Version()
    {
        versionLabel.SetActive(true);
        buildVersionLabel.text = "BUILD_EN";
        buildVersionLabel.text = buildVersionLabel.text + "/ CHEMIA 1";

        if (GameStatic.buildOnlineStoreLite)
        {
            buildVersionLabel.text = buildVersionLabel.text + " (LITE)";
        }
        else if (GameStatic.buildOnlineStorePro)
        {
            buildVersionLabel.text = buildVersionLabel.text + " (PRO)";
        }
        else
        {
            buildVersionLabel.text = buildVersionLabel.text + " (NORMAL)";
        }

    }
}
