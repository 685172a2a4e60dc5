/*
 * Runs an experiment as a list of steps built from the inherited events strings. A first step
 * waits until enough markers are in view, then one Step is added per event starting with
 * "event-exp", or with "event-prof" when the professor intro is enabled. Step splits the current
 * event on '~' into a command and its arguments, runs it and advances stepIndex. Coroutin then
 * decides when NextStep fires: at a checkpoint, at the end of audio, a sequence or a timer, or at
 * once. Markers, sequences and trackers are found by matching their object names to arguments.
 */
using UnityEngine;

public class Exp : Experiment {



    public USSequencer[] sequence;
    public Marker[] marker;
    public TrackerVert[] tracker;

    public int stepIndex;
    public string[] units;
    
    private Marker aConnected;
    private Marker bConnected;

    private USSequencer sequenceConnected;
    private TrackerVert trackerShow;
    private int idMarker;

    private Marker mReset;
    private Marker mNew;

    private USSequencer sequenceCoroutin;

    protected override void initialization () {
        base.initialization();
        addStep(waitForMarkers);
        stepIndex = 0;
        foreach (string s in events) {
            if (s.Length > 10) {
                // Only strings longer than 10 characters are checked. The first test compares ten
                // characters to "event-prof" and the second compares nine to "event-exp".
                if (s.Substring(0, 10) == "event-prof" &&  GameStatic.playIntroProfessor) {addStep(Step);}
                if (s.Substring(0, 9) == "event-exp") {addStep(Step);}
            }
        }       
        block = false;
    }



    private void waitForMarkers () {
        if (IsFirst ()) {
            textManager.setWhiteMessageOnTag("showCards");
            textManager.setTitleMessage ();
            textManager.showSymbol (SymbolType.SymbolIntro);
        }
        // Example: if howMuchCards returns 3, nothing happens until three markers are in view.
        // Then every marker's objects are hidden, markers not typed NO_REGISTER_IN_START get a
        // free id, professor markers lose their glow, and the experiment advances.
        if (bg.getMarkerNumberInView() >= textManager.howMuchCards()) {
            textManager.hideSymbol (SymbolType.SymbolIntro);
            foreach(Marker m in marker) {
                if(m!=null) {
                    m.hideObjects();
                    if(m.type != InstrumentType.NO_REGISTER_IN_START) {
                        bg.registerMarkerOnFreeId(m);
                    }
					if(m.type == InstrumentType.PROFESOR) {
						m.disableGlow();
					}
                }
            }
            NextStep ();
        }
    }

    private void Step()
    {
        if (stepIndex < events.Length)
        {
            units = events[stepIndex].Split('~');
        }
        else
        {
            NextStep(); return;
        }

        // Events look like "event-exp-1~PlayAudio~key~EndAudio~", giving units[1] = "PlayAudio"
        // and arguments from units[2]. A string with no '~' has one unit; it only bumps stepIndex
        // and does not call NextStep.
        if (units[0] == null || units.Length < 2) { stepIndex++; return; }
      
        if (units[1] != null) {
            // Commands other than ConnectedMarker run only on a step's first call. ConnectedMarker
            // is re-checked each time Step runs until the two markers are connected.
            if (units[1] == "PlayAudio" && IsFirst()) {
                PlayAudio(units[2], units[3], units[4]);
                stepIndex++;
            }
            if (units[1] == "ShowMarker" && IsFirst()) {
                ShowMarker (units[2], units[3], units[4], units[5], units[6]);
                stepIndex++;
            }
            if ( units[1] == "ChangeMarker" && IsFirst()) {
                ChangeMarker (units[2], units[3]);
                stepIndex++;
            }
            if(units[1] == "ConnectedMarker") {
                ConnectedMarker(units[2], units[3], units[4]);
            }
            
            if(units[1] == "WaitForCompletion" && IsFirst()) {
                Coroutin(units[2], units[3], units[4]);
                stepIndex++;
            }
            if(units[1] == "ShowTracker" && IsFirst()) {
                ShowTracker(units[2], units[3], units[4]);
                stepIndex ++;
            }
        }
    }

    /// <summary>
    /// Lookups are by object name, and the last match in each array wins.
    /// </summary>
    private void ConnectedMarker(string markerAConnected, string markerBConnected, string sequenceIfTrue)
    {
        foreach (Marker m in marker)
        {
            if (m.name == markerAConnected)
            {
                aConnected = m;
            }
            if (m.name == markerBConnected)
            {
                bConnected = m;
            }
        }

        foreach (USSequencer u in sequence)
        {
            if (u.name == sequenceIfTrue)
            {
                sequenceConnected = u;
            }
        }

        if (aConnected == null || bConnected == null || sequenceConnected == null)
        {
            Debug.LogWarning("NULL... " + (aConnected != null ? aConnected.name : "null") + (bConnected != null ? bConnected.name : "null") + (sequenceConnected != null ? sequenceConnected.name : "null"));
        }
        else if (isConnected(aConnected, bConnected))
        {
            // Once connected, the sequence plays, the experiment advances at once, and
            // sequenceConnected is cleared.
            sequenceConnected.Play();
            Coroutin("Next", "", "");
            sequenceConnected = null;
            stepIndex++;
        }
    }

    private void PlayAudio(string idTxt, string coroutine, string time)
    {
        if (idTxt != null)
        {
            textManager.playVoice(idTxt);
            Coroutin(coroutine, string.Empty, time);
        }

    }
    private void ShowTracker(string trakerName, string trakerId, string trakerKey) {
    	trackerShow = null;
    	foreach(TrackerVert t in tracker) {
            if (t.name == trakerName ) {
                trackerShow = t;
            }
        }
		// An empty id defaults to "1". Ids in the event text are one-based and are passed
		// zero-based, so "2" shows tracker slot 1. The step advances whether or not the tracker
		// was found.
		if(trakerId == string.Empty) trakerId = "1";
        if (trackerShow != null && trakerId != string.Empty) {
            textManager.playSfx(SFXType.Marker2D);
            trackerShow.showTracker(int.Parse(trakerId) - 1, textManager.texts[trakerKey].text);
            Coroutin("Next", "", "");
        } else {
            Debug.LogWarning("NULL.... " + (trackerShow != null ? trackerShow.name : "null") + "  " + trakerKey );
            Coroutin("Next", "", "");
        }    
    }

    private void ShowMarker(string markerName, string coroutine, string time, string textTrackerKey, string showTracker)
    {
        // idMarker ends as the index of the first marker whose name matches.
        idMarker = 0;
        foreach (Marker m in marker)
        {
            if (m.name == markerName)
            {
                break;
            }
            idMarker++;
        }
        marker[idMarker].showObjects();
        string txt;
        // The tracker label defaults to the marker's name when no text key is given. The string
        // "false" in the last argument suppresses the tracker.
        if (textTrackerKey == string.Empty) {
            txt = marker[idMarker].name;
        } else {
            txt = textTrackerKey;
        }
        if (showTracker != "false") {
            marker[idMarker].showTracker(txt);
        }
        Coroutin(coroutine, string.Empty, time);
    }

    private void ChangeMarker(string resetMarkerName, string newMarkerName)
    {
        foreach (Marker m in marker)
        {
            if (m.name == resetMarkerName)
            {
                mReset = m;
            }
            if (m.name == newMarkerName)
            {
                mNew = m;
            }
        }

        if (mReset == null || mNew == null)
        {
            Debug.LogWarning("NULL... " + (mReset != null ? mReset.name : "null") + (mNew != null ? mNew.name : "null"));
        }
        else
        {
            // The Background moves the object from the old marker to the new one before the old
            // marker is reset. The step advances even when a name is not found, after only a
            // warning.
            bg.changeObjectOnMarker(mReset, mNew);
            mReset.reset();
        }
        Coroutin("Next", "", "");
    }

    /// <summary>
    /// Maps the wait kind to a coroutine. "EndSequence" uses sequenceCor as the sequence name, and
    /// "EndTime" parses the trimmed time as seconds, so " 2.5" waits 2.5 s. "Next" advances at
    /// once. Any other value, including empty, starts nothing and does not call NextStep.
    /// </summary>
    private void Coroutin(string coroutine, string sequenceCor, string time)
    {
        if (coroutine == "OnCheckPoint")
        {
            StartCoroutine(NextStepOnCheckPoint());
            return;
        }
        if (coroutine == "EndAudio")
        {
            StartCoroutine(NextStepOnEndAudio());
            return;
        }
        if (coroutine == "EndSequence")
        {
            foreach (USSequencer u in sequence)
            {
                if (u.name == sequenceCor)
                {
                    sequenceCoroutin = u;
                }
            }
            if (sequenceCoroutin != null)
            {
                StartCoroutine(NextStepOnEndSequence(sequenceCoroutin));
            }
            else
            {
                Debug.LogWarning("NULL sequence");
            }
            return;
        }
        if (coroutine == "EndTime")
        {
            StartCoroutine(NextStepSec(float.Parse(time.Trim())));
            return;
        }
        if (coroutine == "Next")
        {
            NextStep();
            return;
        }

    }

}
