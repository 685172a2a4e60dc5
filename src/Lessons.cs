/*
 * Runs one lesson: it picks a USSequencer for the current language, turns that sequence's
 * stopRewinding message events into a clickable check-point timeline, waits until every background
 * marker is in view, then plays the sequence and ends the level when it finishes. Start gathers
 * the scene objects and starts setup, which after one frame chooses the sequence, builds the
 * timeline and only then sets readyToRun so Update begins its work. Each frame Update moves the
 * timeline cursor, grays passed check points and restores normal speed after fastForward. Update
 * shares checkPoints, timelineButtons, stopOnIndex and lastVisitedPoint with buildTimeline and
 * fastForward.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class Lessons : MonoBehaviour
{
    Background bg;
    /// <summary>
    /// Sequence the lesson drives; chosen in setup and read by Update, buildTimeline and
    /// getMainSequence.
    /// </summary>
    USSequencer pickSequence;
    List<USSequencer> sequences = new List<USSequencer>();
    int step;
    /// <summary>
    /// True until the first ready frame, which shows the intro message, title and intro symbol
    /// once.
    /// </summary>
    bool first = true;
    /// <summary>
    /// Set once the sequence starts playing; from then on Update only watches for the end of the
    /// sequence.
    /// </summary>
    bool block = false;

    TextManager textManager;
    public MotionBlur rewindBlur;
    public GameObject timeline;

    QuestionController qc;
    int wrongPoints = 0;

    /// <summary>
    /// Set at the end of setup; until then Update handles only Escape, since the sequence and
    /// timeline lists are not chosen or built yet.
    /// </summary>
    bool readyToRun;
    /// <summary>
    /// Set when the end of the sequence is recorded, so Update stops after handling Escape and
    /// endLevel is reached once.
    /// </summary>
    bool endGame = false;

    // Use this for initialization
    void Start()
    {
        bg = (Background) FindObjectOfType(typeof (Background));
        textManager = (TextManager) FindObjectOfType(typeof (TextManager));
        qc = (QuestionController) FindObjectOfType(typeof (QuestionController));
        
        if (timeline != null)
            timeline.SetActive(true);
        
        foreach (USSequencer seq in FindObjectsOfType(typeof (USSequencer)))
            sequences.Add(seq);

        StartCoroutine(setup());
    }

    Vector3 tmp;

    /// <summary>
    /// Highest check point index already passed; RightArrow fast-forwards to the one after it.
    /// </summary>
    int lastVisitedPoint;
    private GameObject tlCursor;
    /// <summary>
    /// Timeline length in its local units, set in buildTimeline and used to map running time onto
    /// cursor x.
    /// </summary>
    private float timelineWidth;

    IEnumerator setup()
    {
        // Waits one frame before reading the language and choosing a sequence.
        yield return null;
        // Falls back to the first sequence found; a sequence whose name ends with the language
        // value replaces it, and the first match wins.
        if (sequences.Count > 0)
            pickSequence = sequences[0];

        foreach (USSequencer seq in sequences)
            //check sequences for ending
            if (seq.name.EndsWith(textManager.getLanguage().ToString()))
            {
                pickSequence = seq;
                break;
            }

        // Must run before readyToRun is set, since Update indexes checkPoints and timelineButtons
        // once it is.
        buildTimeline();

        readyToRun = true;
        
    }

    // Update is called once per frame
    void Update()
    {
        // Escape is read before the readiness check, so pausing works in every state.
        if (Input.GetKeyDown(KeyCode.Escape))
            textManager.PauseGame();

        if(endGame || !readyToRun)
            return;

        if(Input.GetKeyDown(KeyCode.F1))
            textManager.capturePhoto();


        if (tlCursor != null)
        {
            tmp = tlCursor.transform.localPosition;
            // Maps running time 0..Duration onto -timelineWidth/2..timelineWidth/2; for width 1200
            // and duration 60 s, 15 s gives 600 * (15 / 30) - 600 = -300.
            tmp.x = (timelineWidth / 2f) * (pickSequence.RunningTime/ (pickSequence.Duration / 2f)) - timelineWidth/ 2f;
            tlCursor.transform.localPosition = tmp;

            // Check points are sorted ascending, so after this loop lastVisitedPoint holds the
            // highest index passed; a disabled button is skipped, so each point is grayed once.
            for (var i = 0; i < timelineButtons.Count; i++)
                if (checkPoints[i] <= pickSequence.RunningTime)
                    if (timelineButtons[i].enabled)
                    {
                        lastVisitedPoint = i;

                        timelineButtons[i].enabled = false;
                        (timelineButtons[i].GetComponent(typeof (UITexture)) as UITexture).color = Color.gray;
                    }
        }
        // Checked every frame as well as in stopRewinding; the count test keeps a stopOnIndex past
        // the last check point from indexing the list.
        if (Time.timeScale > 1f)
            if (checkPoints.Count > stopOnIndex)
                if (pickSequence.RunningTime >= checkPoints[stopOnIndex])
                {
                    textManager.voiceAudioSource.pitch = 1f;
                    Time.timeScale = 1f;

                    if (rewindBlur != null)
                        rewindBlur.enabled = false;
                }

        // With no check point passed yet lastVisitedPoint is 0, so the first press targets index
        // 1.
        if (Input.GetKeyDown(KeyCode.RightArrow))
            fastForward(lastVisitedPoint + 1);

        if (Input.GetKeyDown(KeyCode.M))
            textManager.endLevel();

        if (block)
        {
            // && binds tighter than ||: the level counts as finished when the sequence has stopped
            // and rewound to zero, or when fewer than 0.3 s of it remain.
            if (!pickSequence.IsPlaying && pickSequence.RunningTime == 0 || //koniec programu
                pickSequence.RunningTime > pickSequence.Duration - 0.3f)    //koniec symulacji
            {
                // Completion is stored under the level name in PlayerPrefs and, with an s: prefix,
                // through GameStatic.SetParam.
                PlayerPrefs.SetInt(Application.loadedLevelName, 1);
                GameStatic.SetParam("s:" + Application.loadedLevelName, "1", true); 
                
                textManager.endLevel();
                endGame = true;
            }
            // While the sequence is playing nothing below runs, so markers are registered only
            // once.
            return;
        }

        if (first)
        {
            first = false;
            textManager.setWhiteMessageOnTag("showCards");
            textManager.setTitleMessage();
            textManager.showSymbol(SymbolType.SymbolIntro);
        }


        // Starts only when every marker is in view. Markers are then registered: PROFESOR with 2
        // and others with a free id, or each with a free id in camera mode.
        if (bg.getMarkerNumberInView() >= bg.markers.Count)
        {
            // Reached on the first frame the markers in view match the marker count, which is at
            // once when bg.markers is empty.
            textManager.hideSymbol(SymbolType.SymbolIntro);
            foreach (Marker marker in bg.markers)
            {
                if (!GameStatic.cameraMode)
                    if (marker.type == InstrumentType.PROFESOR) bg.registerMarker(marker, 2);
                    else bg.registerMarkerOnFreeId(marker);
                else 
                    bg.registerFreeMarkerOnFreeId(marker.type);

                marker.showObjects();
            }

            // Shows the timeline that buildTimeline left hidden.
            if (timeline != null)
                timeline.SetActive(true);
            
            pickSequence.Play();
            block = true;
        }
    }

    // Sent by the sequence at each check point: fast-forward ends on the one it runs to.
    public void stopRewinding()
    {
        if (Time.timeScale > 1f && checkPoints.Count > stopOnIndex && pickSequence.RunningTime >= checkPoints[stopOnIndex])
        {
            textManager.voiceAudioSource.pitch = 1f;
            Time.timeScale = 1f;

            if (rewindBlur != null)
                rewindBlur.enabled = false;
        }
    }

    // Runs the lesson 4 times faster, the voice with it, up to check point index (Update and
    // stopRewinding bring it back to normal speed there; past the last one it runs to the end).
    public void fastForward(int index)
    {
        // Only records the target and speeds up; normal speed returns once that check point's time
        // is reached.
        stopOnIndex = index;
        Time.timeScale = 4f;
        textManager.voiceAudioSource.pitch = 4f;

        if (rewindBlur != null)
            rewindBlur.enabled = true;
    }

    public void showQuestion(string tag)
    {
        // Does nothing when the scene has no QuestionController.
        if (qc != null)
            qc.showQuestion(tag);
    }

    public USSequencer getMainSequence()
    {
        return pickSequence;
    }

    private int stopOnIndex;
    /// <summary>
    /// Fire times of the sequence's stopRewinding events, ascending; index i matches
    /// timelineButtons[i] and the CheckPointButton index set for it.
    /// </summary>
    private List<float> checkPoints;
    private List<UIButtonScale> timelineButtons;

    void buildTimeline()
    {
        // Without a timeline object, checkPoints, timelineButtons and tlCursor stay null and
        // Update skips the cursor work.
        if (timeline == null)
            return;


        GameObject tempPoint = null;
        GameObject lineObject = null;
        GameObject tlRight = null;
        GameObject tlLeft = null;
        UILabel originText = null;

        // Picks template children by exact name; a child that is not found leaves its variable
        // null.
        for (var i = 0; i < timeline.transform.childCount; i++)
        {
            var objName = timeline.transform.GetChild(i).name;

            if (objName.Equals("tl_cursor"))
                tlCursor = timeline.transform.GetChild(i).gameObject;
            else if (objName.Equals("tl_point"))
                tempPoint = timeline.transform.GetChild(i).gameObject;
            else if (objName.Equals("tl_line"))
                lineObject = timeline.transform.GetChild(i).gameObject;
            else if(objName.Equals("tl_text"))
                originText = timeline.transform.GetChild(i).GetComponent(typeof (UILabel)) as UILabel;
            else if (objName.Equals("tl_left"))
                tlLeft = timeline.transform.GetChild(i).gameObject;
            else if (objName.Equals("tl_right"))
                tlRight = timeline.transform.GetChild(i).gameObject;

        }
        checkPoints = new List<float>();
        float duration = pickSequence.Duration;
        // Width scales with aspect ratio: 1920x1080 gives 1920 / 1080 * 1200 * 0.8, about 1706.7,
        // and the line sprite later gets the ceiling, 1707.
        timelineWidth = (Screen.width*1.0f)/Screen.height*1200f*0.8f;

        // Only send-message events whose action is stopRewinding become check points; each one's
        // Firetime is the point's time.
        foreach (USSendMessageEvent am in pickSequence.GetComponentsInChildren(typeof (USSendMessageEvent)))
            if (am.action.Equals("stopRewinding"))
                checkPoints.Add(am.Firetime);

        // Sorted so index order matches time order, which the graying loop in Update and
        // RightArrow rely on.
        checkPoints.Sort((float x, float y) => x.CompareTo(y));

        //wyznac punkty na osi czasu
        List<GameObject> timelinePoints = new List<GameObject>();
        timelineButtons = new List<UIButtonScale>();
        // The template is added first and reused as check point 0, so timelinePoints has one entry
        // and gets one label even when there are no check points.
        timelinePoints.Add(tempPoint);

        for (int i = 0; i < checkPoints.Count; i++)
        {
            if (i == 0)
            {
                //first point
                var point = tempPoint;

                //set first position
                Vector3 v = tempPoint.transform.localPosition;
                v.x = timelineWidth / 2f * (checkPoints[i] / (duration / 2f)) - timelineWidth / 2f;
                tempPoint.transform.localPosition = v;
                (point.GetComponent(typeof (CheckPointButton)) as CheckPointButton).setIndex(i);

                timelineButtons.Add(point.GetComponent(typeof(UIButtonScale)) as UIButtonScale);
            }            
            else
            {
                // Later points are clones parented to the timeline, with the template's scale and
                // rotation copied after the reparent.
                var point = (GameObject)Instantiate(tempPoint);
                point.transform.parent = timeline.transform;

                Vector3 v = tempPoint.transform.localPosition;
                v.x = timelineWidth / 2f * (checkPoints[i] / (duration / 2f)) - timelineWidth / 2f;
                point.transform.localPosition = v;
                point.transform.localScale = tempPoint.transform.localScale;
                point.transform.localRotation = tempPoint.transform.localRotation;
                (point.GetComponent(typeof (CheckPointButton)) as CheckPointButton).setIndex(i);

                timelinePoints.Add(point);
                timelineButtons.Add(point.GetComponent(typeof(UIButtonScale)) as UIButtonScale);
            }
        }

        for (var i = 0; i < timelinePoints.Count; i++)
        {
            if (i == 0)
            {
                Vector3 v =  originText.transform.localPosition;
                v.x = timelinePoints[i].transform.localPosition.x;
                originText.transform.localPosition = v;

                // Label keys are 1-based: point i reads checkPoint-(i + 1), so the first is
                // checkPoint-1.
                originText.text = textManager.texts["checkPoint-" + 1].text;
            }
            else
            {
                var text = (GameObject) Instantiate(originText.gameObject);
                text.transform.parent = timeline.transform;

                Vector3 v = originText.transform.localPosition;
                v.x = timelinePoints[i].transform.localPosition.x;
                text.transform.localPosition = v;
                text.transform.localScale = originText.transform.localScale;
                text.transform.localRotation = originText.transform.localRotation;


                (text.GetComponent(typeof (UILabel)) as UILabel).text = textManager.texts["checkPoint-" + (i + 1)].text;  
            }
        }

        //wyskalowac oske czasu
        
        lineObject.GetComponent<UISprite>().width = Mathf.CeilToInt(timelineWidth);
        

        // End caps sit one unit inside each end of the line, mirrored around zero.
        Vector3 rightV = tlRight.transform.localPosition;
        rightV.x = timelineWidth / 2f - 1;
        tlRight.transform.localPosition = rightV;
        
        rightV.x = -rightV.x;
        tlLeft.transform.localPosition = rightV;

        //return slider to inital position
        Vector3 rV = tlCursor.transform.localPosition;
        // Cursor starts at the left end, the position for running time 0.
        rV.x = -timelineWidth / 2f;
        tlCursor.transform.localPosition = rV;


        // Hidden until Update shows it after every marker is in view; Start had activated it
        // before the build.
        timeline.SetActive(false);
    }


}
