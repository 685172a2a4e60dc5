/*
 * Runs a scripted experiment scene one step at a time. A subclass registers step delegates with
 * addStep during initialization, and Update calls the delegate for the current step index every
 * frame while the experiment is neither blocked nor paused. Steps move on by calling NextStep, or
 * by starting a NextStepOn… coroutine that sets block, waits for audio, a sequence, an animation,
 * an instrument or a checkpoint, and then advances. When the step index has no delegate, the level
 * is saved as completed and ended after a delay. isConnected and areConnected compare the active
 * marker connections with the expected pairs and set marker glows.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Object = UnityEngine.Object;

public class Experiment : MonoBehaviour
{
    public Dictionary<string, TextInfo> texts = new Dictionary<string, TextInfo>();
    /// <summary>
    /// Keys are assigned by addStep in the order steps are added, so they run 0, 1, 2 and so on.
    /// Update looks up the delegate under the current value of step.
    /// </summary>
    Dictionary<int, System.Delegate> steps = new Dictionary<int, System.Delegate>();
    public Marker markerProfessor;
    public USSequencer sequenceExitProfesor;
    public Animator animatorProf;
    Animation professorAnim;
    string[] professorTalkNames;
    string[] professorIdleNames;
    StartEndScreenController sc;
    bool showStartScreen;
    bool permissionUnlock;
    bool allowPhoto;
    protected List<USSequencer> professorSequence = new List<USSequencer>();
    protected USSequencer pickSequence;
    protected Background bg;
    /// <summary>
    /// NextStep sets this to true and IsFirst clears it, so a step delegate can run one-time setup
    /// on the first frame it is invoked.
    /// </summary>
    protected bool first = true;
    /// <summary>
    /// Starts true, so no step runs until NextStep clears it. The waiting coroutines set it to stop
    /// step calls while they wait.
    /// </summary>
    protected bool block = true;
    /// <summary>
    /// NextStep increments this before it clears block. From step 0, one NextStep call makes Update
    /// invoke the delegate with key 1.
    /// </summary>
    protected int step;
    protected string[] events;
    protected TextManager textManager;
    bool oneNextStep;
    bool oneEndExperience;
    /// <summary>
    /// Set once the experience ends, so Escape is ignored from then on. Only EndBlockEsc clears it.
    /// </summary>
    bool blockEsc;
    /// <summary>
    /// Holds marker1 of the last connection accepted by a connection check. isConnected uses it to
    /// report each new connection as good only once.
    /// </summary>
    Marker lastPick;
    protected bool[] blockConnection;
    /// <summary>
    /// Stays true for about 0.7 seconds plus one frame after Start. During that time Update and
    /// HideStartEndScreen ignore key presses.
    /// </summary>
    bool inputGetKeyDown = true;
    bool idle = true;

    /// <summary>
    /// Both lists are scratch state shared by the connection checks and are cleared at the start of
    /// each call. Each check reads the bad count left by the previous call, so the wrong sound
    /// plays only when the bad count goes from zero to non-zero.
    /// </summary>
    List<Marker> goodMarkers = new List<Marker>();
    List<Marker> badMarkers = new List<Marker>();
    // Use this for initialization
    void Start()
    {
        bg = FindObjectOfType(typeof(Background)) as Background;
        textManager = FindObjectOfType(typeof(TextManager)) as TextManager;
        sc = FindObjectOfType(typeof(StartEndScreenController)) as StartEndScreenController;

        // The event text comes from Resources/Events/<scene name>. It is loaded once to test that
        // it exists and again to read it.
        if (Resources.Load("Events/" + Application.loadedLevelName))
        {
            TextAsset evDes = Resources.Load("Events/" + Application.loadedLevelName) as TextAsset;

            // The file is split on ';'. Each entry then has '*', spaces, newlines (also CRLF) and
            // single quotes trimmed from both ends.
            events = evDes.text.Split(';');
            // Example: the split entry "\r\n*'intro'" is trimmed to "intro".
            char[] charsToTrim = { '*', ' ', '\n', '\r', '\'' };
            int z = 0;
            foreach (string s in events)
            {
                events[z] = s.Trim(charsToTrim);
                z++;
            }
        }

        textManager.noteButton.gameObject.SetActive(false);

        // Every SetStateAnimationClip in the scene starts disabled, and nothing in this class
        // turns them back on.
        SetStateAnimationClip[] anims = FindObjectsOfType<SetStateAnimationClip>();
        foreach (SetStateAnimationClip anim in anims)
            anim.enabled = false;

        // With no start screen, photos are allowed at once. Otherwise allowPhoto stays false until
        // HideStartEndScreen or setAllowPhoto turns it on.
        if (!GameStatic.useStartScreen)
        {
            allowPhoto = true;
        }

        // initialization runs one frame later, through secondFrame, rather than inside Start.
        StartCoroutine(secondFrame());
        StartCoroutine(BlockInputGetKeyDown());

    }
    IEnumerator secondFrame()
    {
        yield return null;

        initialization();
    }
    IEnumerator BlockInputGetKeyDown()
    {
        // The total delay is 0.7 seconds plus one frame, because of the extra yield that follows.
        yield return new WaitForSeconds(0.7f);
        yield return null;
        inputGetKeyDown = false;
    }

    /// <summary>
    /// Virtual so subclasses can extend it. Step delegates added with addStep after this base call
    /// get keys that follow any step this method has already added.
    /// </summary>
    protected virtual void initialization()
    {


        // The scene is searched only when no professor marker was assigned in the Inspector. The
        // loop does not break, so if several markers have the PROFESOR type, the last one found is
        // used.
        if (markerProfessor == null)
        {
            Marker[] ms = FindObjectsOfType(typeof(Marker)) as Marker[];

            foreach (Marker m in ms)
            {
                if (m.type == InstrumentType.PROFESOR)
                {
                    markerProfessor = m;
                    // assign sequence
                    if (markerProfessor != null)
                    {
                        // The exit sequence and the animator are taken from the scene's
                        // SequenceProfessor component.
                        SequenceProfessor sp = FindObjectOfType(typeof(SequenceProfessor)) as SequenceProfessor;
                        sequenceExitProfesor = sp.sequenceExit;
                        animatorProf = sp.animator;

                        // A transparent bad color and a disabled glow keep the professor marker
                        // from showing any connection feedback.
                        markerProfessor.changeBadColor(new Color(0, 0, 0, 0));
                        markerProfessor.disableGlow();

                    }


                }

            }
            if (markerProfessor == null)
            {
                Debug.LogError("NOT FUND PROFESSOR - EKSPERYMENTOW NIE BEDZIE...");
            }


        }


        // get professor sequence
        foreach (USSequencer seq in FindObjectsOfType(typeof(USSequencer)))
        {

            professorSequence.Add(seq);
        }
        // The first sequence is the default. The loop below replaces it with the first sequence
        // whose name ends with the current language's ToString text.
        if (professorSequence.Count > 0)
            pickSequence = professorSequence[0];

        foreach (USSequencer pseq in professorSequence)
        {
            if (pseq.name.EndsWith(textManager.getLanguage().ToString()))
            {
                pickSequence = pseq;
                break;
            }

        }
        // This branch is taken only on levels other than the two garage scenes and the tutorial
        // whose scene name does not start with "l". All other levels take the else branch and show
        // the exit and photo buttons straight away.
        if (!GameStatic.LevelToLoad.Equals(GameStatic.SceneGarage) && !GameStatic.LevelToLoad.Equals(GameStatic.SceneGarage2) && !GameStatic.LevelToLoad.Equals(GameStatic.SceneTutorial) && Application.loadedLevelName.ToString().Substring(0, 1) != "l")
        {
            if (sc == null)
            {
                sc = FindObjectOfType(typeof(StartEndScreenController)) as StartEndScreenController;

            }
            if (sc != null && GameStatic.useStartScreen && GameStatic.automaticStartScreen)
            {

                sc.ShowStartScreen();
                showStartScreen = true;


                // While the start screen is visible, this step keeps the pause, photo and note
                // buttons hidden. It gets the next free key, which is 0 if no step was added
                // before it.
                addStep(new System.Action(waitScreenController));

            }

        }
        else
        {

            textManager.exitButton.gameObject.SetActive(true);
            textManager.photoButton.gameObject.SetActive(true);
            textManager.pauseButton.gameObject.SetActive(false);
            textManager.photoButton.gameObject.GetComponent<UISprite>().alpha = 1f;
            textManager.exitButton.gameObject.GetComponent<UISprite>().alpha = 1f;
        }
    }

    /// <summary>
    /// As a step delegate, this runs every frame while it is the current step, so the three buttons
    /// stay hidden even if something else shows them.
    /// </summary>
    void waitScreenController()
    {
        textManager.pauseButton.gameObject.SetActive(false);
        textManager.photoButton.gameObject.SetActive(false);
        textManager.noteButton.gameObject.SetActive(false);

    }
    public bool getShowStartScreen()
    {
        return showStartScreen;
    }

    /// <summary>
    /// HideStartEndScreen reads this flag and resets it to false after use.
    /// </summary>
    public void setPermissionUnlock(bool permission)
    {
        this.permissionUnlock = permission;
    }
    public void setAllowPhoto(bool allow)
    {
        allowPhoto = allow;
    }
    /// <summary>
    /// Public entry point that lets other components advance the experiment.
    /// </summary>
    public void nextSt()
    {
        NextStep();
    }

    /// <summary>
    /// Update calls this on any key press other than Space-for-photo and left click. Both branches
    /// hide the screen, allow photos, and reset showStartScreen and permissionUnlock. Only the
    /// permissionUnlock branch can advance the step, and only once per scene through oneNextStep.
    /// </summary>
    public void HideStartEndScreen()
    {
        if (inputGetKeyDown)
            return;
        if (permissionUnlock)
        {
            allowPhoto = true;
            if (GameStatic.useStartScreen && sc != null)
            {
                sc.HideImmediate();
            }

            if (!oneNextStep && GameStatic.automaticStartScreen)
            {
                oneNextStep = true;
                NextStep();
            }
            showStartScreen = false;
            permissionUnlock = false;
            // At the end stage, the win and photo buttons are shown. On non-garage, non-tutorial
            // levels the note button is also shown when useEndScreen is set.
            if (textManager.GetEndStage())
            {
                textManager.winButton.gameObject.SetActive(true);
                textManager.photoButton.gameObject.SetActive(true);
                if (!GameStatic.LevelToLoad.Equals(GameStatic.SceneGarage) && !GameStatic.LevelToLoad.Equals(GameStatic.SceneGarage2) && !GameStatic.LevelToLoad.Equals(GameStatic.SceneTutorial) && Application.loadedLevelName.ToString().Substring(0, 1) != "l")
                {

                    if (GameStatic.useStartScreen && !textManager.GetEndStage())
                    {
                        textManager.noteButton.gameObject.SetActive(true);
                    }
                    if (GameStatic.useEndScreen && textManager.GetEndStage())
                    {
                        textManager.noteButton.gameObject.SetActive(true);
                    }
                }
            }
        }
        else
        {
            allowPhoto = true;
            if (GameStatic.useStartScreen && sc != null)
            {
                sc.HideImmediate();
            }
            showStartScreen = false;
            permissionUnlock = false;
            if (textManager.GetEndStage())
            {
                textManager.winButton.gameObject.SetActive(true);
                textManager.photoButton.gameObject.SetActive(true);
                if (!GameStatic.LevelToLoad.Equals(GameStatic.SceneGarage) && !GameStatic.LevelToLoad.Equals(GameStatic.SceneGarage2) && !GameStatic.LevelToLoad.Equals(GameStatic.SceneTutorial) && Application.loadedLevelName.ToString().Substring(0, 1) != "l")
                {
                    if (GameStatic.useStartScreen && !textManager.GetEndStage())
                    {
                        textManager.noteButton.gameObject.SetActive(true);
                    }
                    if (GameStatic.useEndScreen && textManager.GetEndStage())
                    {
                        textManager.noteButton.gameObject.SetActive(true);
                    }
                }
            }

        }
    }

    // Update is called once per frame
    void Update()
    {

        // Escape works only when no start screen is showing, the screen controller is absent or
        // hidden, and the experience has not ended. If escapeToMenu returns true, the game quits
        // to the menu. Otherwise it pauses.
        if (Input.GetKeyDown(KeyCode.Escape) && !showStartScreen && (sc == null || !sc.isVisible) && !blockEsc) // quit
        {
            if (inputGetKeyDown)
                return;
            if (textManager.escapeToMenu())
            {
                textManager.quitEscGame();
                GameStatic.changeScene(GameStatic.SceneMenu);
            }
            else if (!showStartScreen)
            {
                textManager.PauseGame();
                return;
            }

        }
        // Example: Space pressed while allowPhoto is false fails this test. It then falls into the
        // any-key branch below and hides the start screen instead of taking a photo.
        if (Input.GetKeyDown(KeyCode.Space) && !showStartScreen && !textManager.escapeToMenu() && allowPhoto && !textManager.GetBlockPause())
        {
            if (inputGetKeyDown)
                return;
            textManager.capturePhoto();

            return;

        }
        else if (Input.anyKeyDown && !Input.GetMouseButtonDown(0) && !textManager.GetBlockPause()) // any key
        {
            if (inputGetKeyDown)
                return;            
            HideStartEndScreen();
            return;
        }

        if (professorAnim != null)
        {
            if (textManager.voiceAudioSource.isPlaying && !idle && !professorAnim.isPlaying) // if audio playing - professor talking
            {
                professorAnim.CrossFade(professorTalkNames[Random.Range(0, professorTalkNames.Length)], 1.0f);
            }
            else if (textManager.voiceAudioSource.isPlaying && idle) // if first time
            {
                idle = false;
                professorAnim.CrossFade(professorTalkNames[Random.Range(0, professorTalkNames.Length)], 1.0f);
            }
            else if (!textManager.voiceAudioSource.isPlaying && idle && !professorAnim.isPlaying) //  if not playing - professor idling
            {
                professorAnim.CrossFade(professorIdleNames[Random.Range(0, professorIdleNames.Length)], 1.0f);
            }
            else if (!textManager.voiceAudioSource.isPlaying && !idle) // if not first time
            {
                idle = true;
                professorAnim.CrossFade(professorIdleNames[Random.Range(0, professorIdleNames.Length)], 1.0f);
            }
        }
        // Steps run only while the experiment is unblocked and not paused. A waiting coroutine
        // therefore freezes the current step until it calls NextStep or clears block.
        if (block || textManager.GetIsPaused())
        {
            return;
        }
        // DynamicInvoke is called with no arguments, so every registered step delegate must take
        // none.
        if (steps.ContainsKey(step))
            steps[step].DynamicInvoke();
        else
        {
            // The first step index with no delegate ends the experience. oneEndExperience makes
            // sure endExperience runs only once, even though block stays true afterwards.
            if (!oneEndExperience)
            {
                endExperience();
                blockEsc = true;
            }
            oneEndExperience = true;

        }


    }

    public void EndBlockEsc()
    {
        blockEsc = false;
    }
    /// <summary>
    /// The key is the current count, so steps are numbered 0, 1, 2 in the order they are added, and
    /// keys never repeat.
    /// </summary>
    protected void addStep(System.Delegate function)
    {
        steps.Add(steps.Count, function);
    }
    /// <summary>
    /// StopAllCoroutines cancels every coroutine on this component, including any pending
    /// NextStepOn… wait. The step then advances directly, and NextStep clears block.
    /// </summary>
    protected void skipSequence()
    {
        StopAllCoroutines();
        pickSequence.Stop();
        NextStep();
    }
    /// <summary>
    /// The level is saved as done under its scene name with the value 1. After 1 second the text
    /// manager ends the level, while block stays true so no step runs in the meantime.
    /// </summary>
    protected void endExperience()
    {
        block = true;
        PlayerPrefs.SetInt(Application.loadedLevelName, 1); // save level progress
        StartCoroutine(endGameDelay());
    }

    IEnumerator endGameDelay()
    {
        yield return new WaitForSeconds(1.0f);
        textManager.endLevel();
    }

    /// <summary>
    /// Each component is optional. A Marker has its objects shown, and a Flask has its color
    /// updated with 0. A GameObject with neither is left unchanged.
    /// </summary>
    protected void showObject(GameObject go)
    {
        Marker m = go.GetComponent(typeof(Marker)) as Marker;
        if (m != null)
        {
            m.showObjects();
        }
        Flask f = go.GetComponent(typeof(Flask)) as Flask;
        if (f != null)
        {
            f.updateColor(0);
        }


    }
    /// <summary>
    /// Same as the three-argument overload with canWrong set to true, so wrong connections glow BAD
    /// and can play the wrong sound.
    /// </summary>
    protected bool isConnected(Marker m1, Marker m2)
    {
        return isConnected(m1, m2, true);
    }


    /// <summary>
    /// The method scans active connections and skips any whose markers are picked or returning. A
    /// match in either direction is accepted only if its marker1 is not lastPick. Any other visible
    /// connection is counted as bad. It returns true only when a new matching connection was found
    /// and no bad one exists. Example: A–B joins while lastPick is null, so it is used, lastPick
    /// becomes A, and true is returned. On the next frame A–B has marker1 equal to lastPick, so no
    /// markers are good and false is returned.
    /// </summary>
    protected bool isConnected(Marker m1, Marker m2, bool canWrong)
    {

        bool wrong = false;
        bool goodLastPick = false;
        TextManager.hideText = false;
        int lastBadMarkers = badMarkers.Count;

        goodMarkers.Clear();
        badMarkers.Clear();


        foreach (MarkerConnection c in bg.connections)
        {
            if (c.getStatus() != ConnectionState.ACTIVE)
                continue;
            if (c.marker1.picked ||
                c.marker2.picked ||
                c.marker1.getIsReturning() ||
                c.marker2.getIsReturning())
                continue;

            if (c.marker1.Equals(m1) && c.marker2.Equals(m2))
            {
                if (c.marker1 != lastPick)
                {
                    c.use();
                    lastPick = c.marker1;
                    goodMarkers.Add(c.marker1);
                    goodMarkers.Add(c.marker2);
                }
                else
                {
                    // The connection was already accepted earlier. Seeing it again keeps lastPick
                    // set and adds no good markers.
                    goodLastPick = true;
                }
            }
            else if (c.marker2.Equals(m1) && c.marker1.Equals(m2))
            {
                if (c.marker1 != lastPick)
                {
                    c.use();
                    lastPick = c.marker1;
                    goodMarkers.Add(c.marker1);
                    goodMarkers.Add(c.marker2);
                }
                else
                {
                    goodLastPick = true;
                }
            }
            else if (c.marker1.Equals(lastPick))
            {
                goodLastPick = true;
            }

            else if (!c.marker1.getIsReturning() && !c.marker2.getIsReturning() && c.marker1.getIsVisible() && c.marker2.getIsVisible())
            {
                wrong = true;
                badMarkers.Add(c.marker1);
                badMarkers.Add(c.marker2);
            }
        }

        // use glow
        foreach (Marker mark in bg.markers)
        {
            if (goodMarkers.Contains(mark) && !mark.picked)
            {
                if (badMarkers.Count == 0)
                {
                    mark.changeGlow(GlowState.GOOD);
                }
                else
                {
                    mark.changeGlow(GlowState.GOOD_CONTINOUS);
                }

            }
            else
            {
                if (badMarkers.Contains(mark) && !mark.picked && canWrong)
                {
                    mark.changeGlow(GlowState.BAD);
                }
                else
                {
                    if (!mark.picked)
                        mark.changeGlow(GlowState.NONE);
                }
            }
        }

        if (goodMarkers.Count == 0 && badMarkers.Count > 0 && lastBadMarkers == 0 && canWrong) // play wrong only once
        {
            textManager.playWrong();
        }

        // If no connection from lastPick was seen this call, lastPick is cleared. The same
        // connection can then be reported as new again after it reappears.
        if (!goodLastPick)
        {
            lastPick = null;
        }

        // goodMarkers holds two entries per accepted connection, so a count above 1 means at least
        // one new match.
        if (goodMarkers.Count > 1 && badMarkers.Count == 0)
        {
            return true;
        }
        else
            return false;

    }



    /// <summary>
    /// connections[i] becomes true when expected pair i is found, active and not already marked in
    /// activeConection. A pair already marked there counts as bad instead. Each element of markers
    /// needs at least two entries, and activeConection needs at least markers.Count entries. An
    /// empty list returns an empty array.
    /// </summary>
    protected bool[] areConnected(List<Marker[]> markers, bool canWrong, bool[] activeConection)
    {
        TextManager.hideText = false;
        bool[] connections = new bool[markers.Count];
        for (int i = 0; i < connections.Length; i++)
        {
            connections[i] = false;
        }
        bool wrong = false;
        int lastBadMarkers = badMarkers.Count;

        goodMarkers.Clear();
        badMarkers.Clear();

        int pos = 0;
        foreach (Marker[] mar in markers)
        {
            // Each connection is tested once for every expected pair, so a connection that matches
            // a different pair is first added to badMarkers. For example, with pairs [A,B] and
            // [C,D], the connection C–D is bad in the pass for [A,B] and good in the pass for
            // [C,D].
            foreach (MarkerConnection c in bg.connections)
            {
                if (c.getStatus() != ConnectionState.ACTIVE)
                    continue;
                if (c.marker1.picked ||
                    c.marker2.picked ||
                    c.marker1.getIsReturning() ||
                    c.marker2.getIsReturning())
                    continue;

                if (c.marker1.Equals(mar[0]) && c.marker2.Equals(mar[1]))
                {
                    c.use();
                    lastPick = c.marker1;

                    if (!activeConection[pos])
                    {
                        if (!goodMarkers.Contains(c.marker1))
                            goodMarkers.Add(c.marker1);
                        if (!goodMarkers.Contains(c.marker2))
                            goodMarkers.Add(c.marker2);
                        connections[pos] = true;
                    }
                    else
                    {
                        if (!badMarkers.Contains(c.marker1))
                            badMarkers.Add(c.marker1);
                        if (!badMarkers.Contains(c.marker2))
                            badMarkers.Add(c.marker2);
                        connections[pos] = false;
                    }
                }
                else if (c.marker2.Equals(mar[0]) && c.marker1.Equals(mar[1]))
                {
                    c.use();
                    lastPick = c.marker1;

                    if (!activeConection[pos])
                    {
                        if (!goodMarkers.Contains(c.marker1))
                            goodMarkers.Add(c.marker1);
                        if (!goodMarkers.Contains(c.marker2))
                            goodMarkers.Add(c.marker2);
                        connections[pos] = true;
                    }
                    else
                    {
                        if (!badMarkers.Contains(c.marker1))
                            badMarkers.Add(c.marker1);
                        if (!badMarkers.Contains(c.marker2))
                            badMarkers.Add(c.marker2);
                        connections[pos] = false;
                    }

                }

                else if (!c.marker1.getIsReturning() && !c.marker2.getIsReturning() && c.marker1.getIsVisible() && c.marker2.getIsVisible())
                {
                    wrong = true;
                    if (!badMarkers.Contains(c.marker1))
                        badMarkers.Add(c.marker1);
                    if (!badMarkers.Contains(c.marker2))
                        badMarkers.Add(c.marker2);
                }
            }
            pos++;
        }

        // Markers that matched any pair are taken back out of badMarkers. In the example above
        // this leaves badMarkers empty.
        foreach (Marker ma in goodMarkers)
        {
            if (badMarkers.Contains(ma))
                badMarkers.Remove(ma);
        }
        // use glow
        foreach (Marker mark in bg.markers)
        {
            if (goodMarkers.Contains(mark))
            {
                if (badMarkers.Count == 0)
                {
                    mark.changeGlow(GlowState.GOOD);
                }
                else
                {
                    mark.changeGlow(GlowState.GOOD_CONTINOUS);
                }
            }
            else
            {
                if (badMarkers.Contains(mark) && canWrong)
                {
                    mark.changeGlow(GlowState.BAD);
                }
                else
                {
                    mark.changeGlow(GlowState.NONE);
                }
            }
        }

        if (goodMarkers.Count == 0 && badMarkers.Count > 0 && lastBadMarkers == 0 && canWrong) // play wrong only once
        {
            textManager.playWrong();
        }
        // A single bad connection sets every result to false, so partial progress is not reported
        // while something is connected wrongly.
        if (badMarkers.Count != 0) // wznowenie doświadczenia
        {
            for (int i = 0; i < connections.Length; i++)
            {
                connections[i] = false;
            }
        }
        return connections;
    }

    /// <summary>
    /// Same as the overload above, but without activeConection: every expected pair that is found
    /// counts as good and sets its result to true.
    /// </summary>
    protected bool[] areConnected(List<Marker[]> markers, bool canWrong)
    {
        TextManager.hideText = false;
        bool[] connections = new bool[markers.Count];
        for (int i = 0; i < connections.Length; i++)
        {
            connections[i] = false;
        }
        bool wrong = false;
        int lastBadMarkers = badMarkers.Count;

        goodMarkers.Clear();
        badMarkers.Clear();
        int pos = 0;
        foreach (Marker[] mar in markers)
        {
            foreach (MarkerConnection c in bg.connections)
            {
                if (c.getStatus() != ConnectionState.ACTIVE)
                    continue;
                if (c.marker1.picked ||
                    c.marker2.picked ||
                    c.marker1.getIsReturning() ||
                    c.marker2.getIsReturning())
                    continue;

                if (c.marker1.Equals(mar[0]) && c.marker2.Equals(mar[1]))
                {
                    c.use();
                    lastPick = c.marker1;
                    if (!goodMarkers.Contains(c.marker1))
                        goodMarkers.Add(c.marker1);
                    if (!goodMarkers.Contains(c.marker2))
                        goodMarkers.Add(c.marker2);
                    connections[pos] = true;
                }
                else if (c.marker2.Equals(mar[0]) && c.marker1.Equals(mar[1]))
                {
                    c.use();
                    lastPick = c.marker1;
                    if (!goodMarkers.Contains(c.marker1))
                        goodMarkers.Add(c.marker1);
                    if (!goodMarkers.Contains(c.marker2))
                        goodMarkers.Add(c.marker2);
                    connections[pos] = true;
                }
                else if (!c.marker1.getIsReturning() && !c.marker2.getIsReturning() && c.marker1.getIsVisible() && c.marker2.getIsVisible())
                {
                    wrong = true;
                    if (!badMarkers.Contains(c.marker1))
                        badMarkers.Add(c.marker1);
                    if (!badMarkers.Contains(c.marker2))
                        badMarkers.Add(c.marker2);
                }
            }
            pos++;
        }

        foreach (Marker m in goodMarkers)
        {
            if (badMarkers.Contains(m))
                badMarkers.Remove(m);
        }
        // use glow
        foreach (Marker mark in bg.markers)
        {
            if (goodMarkers.Contains(mark))
            {
                if (badMarkers.Count == 0)
                {
                    mark.changeGlow(GlowState.GOOD);
                }
                else
                {
                    mark.changeGlow(GlowState.GOOD_CONTINOUS);
                }
            }
            else
            {
                if (badMarkers.Contains(mark) && canWrong)
                {
                    mark.changeGlow(GlowState.BAD);
                }
                else
                {
                    mark.changeGlow(GlowState.NONE);
                }
            }
        }

        if (goodMarkers.Count == 0 && badMarkers.Count > 0 && lastBadMarkers == 0 && canWrong) // play wrong only once
        {
            textManager.playWrong();
        }
        if (badMarkers.Count != 0) // wznowenie doświadczenia
        {
            for (int i = 0; i < connections.Length; i++)
            {
                connections[i] = false;
            }
        }
        return connections;
    }
    /// <summary>
    /// Null entries in bg.markers are skipped. Every other marker's glow is set to NONE.
    /// </summary>
    protected void clearGlows()
    {
        foreach (Marker m in bg.markers)
        {
            if (m != null)
            {
                m.changeGlow(GlowState.NONE);
            }
        }
    }

    /// <summary>
    /// NextStep increments step, sets first so the next step can do its setup, clears block so
    /// Update runs the new step, and removes all glows left by the previous step.
    /// </summary>
    protected void NextStep()
    {
        step++;
        first = true;
        block = false;
        clearGlows();

    }
    /// <summary>
    /// Returns true only on the first call after each NextStep and false after that.
    /// </summary>
    protected bool IsFirst()
    {

        if (first)
        {
            first = false;
            return true;
        }
        else
            return false;

    }
    /// <summary>
    /// Step delegates stay blocked for the given number of seconds, and then the step advances.
    /// Pause is not checked here.
    /// </summary>
    protected IEnumerator NextStepSec(float time)
    {
        block = true;
        yield return new WaitForSeconds(time);
        NextStep();

    }

    /// <summary>
    /// In teacher mode the voice audio is not waited for. Only pause holds the step back. Otherwise
    /// the step waits until both the audio and the pause have ended.
    /// </summary>
    protected IEnumerator NextStepOnEndAudio()
    {
        if (GameStatic.teacherMode)
        {
            block = true;
            while (textManager.GetIsPaused())
            {
                yield return null;
            }
            NextStep();
        }
        else
        {
            block = true;
            while (textManager.voiceAudioSource.isPlaying || textManager.GetIsPaused())
            {
                yield return null;
            }
            NextStep();
        }

    }

    /// <summary>
    /// When forceAudio is false, the coroutine does nothing at all: block is left unchanged and the
    /// step does not advance.
    /// </summary>
    protected IEnumerator NextStepOnEndAudio(bool forceAudio)
    {
        if (forceAudio)
        {
            block = true;
            while (textManager.voiceAudioSource.isPlaying || textManager.GetIsPaused())
            {
                yield return null;
            }
            NextStep();
        }
    }
    /// <summary>
    /// If anim is null, there is no yield, so NextStep runs at once inside the StartCoroutine call.
    /// </summary>
    protected IEnumerator NextStepOnEndAnimation(Animation anim)
    {
        block = true;
        if (anim != null)
        {
            while (anim.isPlaying || textManager.GetIsPaused())
            {
                yield return null;
            }
        }
        NextStep();

    }
    /// <summary>
    /// Clears block without advancing, so the same step delegate runs again each frame once the
    /// sequence stops. Pause is not waited for here.
    /// </summary>
    protected IEnumerator  waitForEndSequence(USSequencer sequence)
    {
        block = true;
        while (sequence.IsPlaying)
        {
            yield return null;
        }
        block = false;
    }
    /// <summary>
    /// The coroutine skips one frame before it first checks IsPlaying. Afterwards it clears block
    /// without advancing the step.
    /// </summary>
    protected IEnumerator waitForEndSequenceAndAudio(USSequencer sequence)
    {
        if (GameStatic.teacherMode)
        {

            block = true;
            yield return null;
            while (sequence.IsPlaying || textManager.GetIsPaused())
            {
                yield return null;
            }
            block = false;
        }
        else
        {

            block = true;
            yield return null;
            while (sequence.IsPlaying || textManager.voiceAudioSource.isPlaying || textManager.GetIsPaused())
            {
                yield return null;
            }
            block = false;
        }
    }

    /// <summary>
    /// When forceAudio is false, it does nothing and leaves block unchanged.
    /// </summary>
    protected IEnumerator waitForEndSequenceAndAudio(USSequencer sequence, bool forceAudio)
    {
        if (forceAudio)
        {
            block = true;
            yield return null;
            while (sequence.IsPlaying || textManager.voiceAudioSource.isPlaying || textManager.GetIsPaused())
            {
                yield return null;
            }
            block = false;
        }
    }
    /// <summary>
    /// The coroutine waits a frame, then waits until the sequence stops and the game is not paused,
    /// and then advances.
    /// </summary>
    protected IEnumerator  NextStepOnEndSequence(USSequencer sequence)
    {
        block = true;
        yield return null;
        while (sequence.IsPlaying || textManager.GetIsPaused())
        {
            yield return null;
        }

        NextStep();
    }

    /// <summary>
    /// The type is matched exactly with GetType, so a subclass of a listed instrument does not
    /// match. Any other type falls through and advances without waiting.
    /// </summary>
    protected IEnumerator NextStepOnNotBusy(UnityEngine.Object obj)
    {
        block = true;

        if (obj.GetType().Equals(typeof(Pipette)))
        {
            while ((obj as Pipette).isBusy())
            {
                yield return null;
            }
        }
        else if (obj.GetType().Equals(typeof(Flask)))
        {
            while ((obj as Flask).isBusy())
            {
                yield return null;
            }
        }
        else if (obj.GetType().Equals(typeof(Bottle)))
        {
            while ((obj as Bottle).isBusy())
            {
                yield return null;
            }
        }
        else if (obj.GetType().Equals(typeof(Tablet)))
        {
            while ((obj as Tablet).isBusy())
            {
                yield return null;
            }
        }
        else if (obj.GetType().Equals(typeof(Cylinder)))
        {
            while ((obj as Cylinder).isBusy())
            {
                yield return null;
            }
        }
        else if (obj.GetType().Equals(typeof(Spatula)))
        {
            while ((obj as Spatula).isBusy())
            {
                yield return null;
            }
        }

        NextStep();
    }
    /// <summary>
    /// Waits until checkPoint differs from the value read at the start. Any change, up or down,
    /// advances the step.
    /// </summary>
    protected IEnumerator NextStepOnCheckPointTutorial()
    {
        block = true;
        int cp = textManager.checkPoint;
        while (cp == textManager.checkPoint)
        {
            yield return null;
        }
        NextStep();
    }
    /// <summary>
    /// In teacher mode the step advances after one frame without waiting for a checkpoint.
    /// </summary>
    protected IEnumerator NextStepOnCheckPoint()
    {
        if (GameStatic.teacherMode)
        {
            block = true;
            yield return null;
            NextStep();
        }
        else
        {
            block = true;
            int cp = textManager.checkPoint;
            while (cp == textManager.checkPoint)
            {
                yield return null;
            }
            NextStep();
        }

    }

    /// <summary>
    /// When forceAudio is false, it does nothing and leaves block unchanged.
    /// </summary>
    protected IEnumerator NextStepOnCheckPoint(bool forceAudio)
    {
        if (forceAudio)
        {
            block = true;
            int cp = textManager.checkPoint;
            while (cp == textManager.checkPoint)
            {
                yield return null;
            }
            NextStep();
        }
    }

    public int GetStep()
    {
        return step;
    }

}
