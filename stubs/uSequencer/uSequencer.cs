// Stand-in for uSequencer 1.x (cut-scene timelines): a sequence plays the events found in its children in game time.
using System;
using System.Collections.Generic;
using UnityEngine;

[AttributeUsage(AttributeTargets.Class)]
public class USequencerEventAttribute : Attribute
{
    public USequencerEventAttribute(string eventPath) { }
}

[AttributeUsage(AttributeTargets.Class)]
public class USequencerFriendlyNameAttribute : Attribute
{
    public USequencerFriendlyNameAttribute(string friendlyName) { }
}

public class USSequencer : MonoBehaviour
{
    float duration, runningTime;
    bool playing;
    HashSet<USEventBase> fired = new HashSet<USEventBase>(), ended = new HashSet<USEventBase>();

    // Unset (0): the end of the last event.
    public float Duration { get { return End(GetComponentsInChildren<USEventBase>()); } set { duration = value; } }
    float End(USEventBase[] events)
    {
        if (duration > 0) return duration;
        float end = 0;
        foreach (USEventBase e in events) end = Math.Max(end, e.Firetime + Math.Max(e.Duration, 0));
        return end;
    }
    public float RunningTime { get { return runningTime; } set { SetPlaybackTime(value); } }
    public bool IsPlaying { get { return playing; } }

    public void Play()
    {
        if (playing) return;
        playing = true;
        Engine.Show("sequence " + name);
    }

    public void Pause() { playing = false; }

    public void Stop()
    {
        foreach (USEventBase e in new List<USEventBase>(fired)) e.StopEvent();
        fired.Clear();
        ended.Clear();
        runningTime = 0;
        playing = false;
    }

    // Moves time without firing: events before it count as fired, fired events after it are undone.
    public void SetPlaybackTime(float time)
    {
        runningTime = Mathf.Clamp(time, 0, Duration);
        foreach (USEventBase e in GetComponentsInChildren<USEventBase>())
        {
            if (e.Firetime < runningTime) fired.Add(e);
            else if (fired.Remove(e)) e.UndoEvent();
            if (e.Duration > 0 && e.Firetime + e.Duration <= runningTime) ended.Add(e);
            else ended.Remove(e);
        }
    }

    // Moves time firing and ending every event on the way.
    public void SkipTimelineTo(float time) { USEventBase[] es = GetComponentsInChildren<USEventBase>(); Advance(Mathf.Clamp(time, 0, End(es)), es); }

    void Advance(float t, USEventBase[] events)
    {
        runningTime = t;
        foreach (USEventBase e in events)
        {
            if (e.Firetime > t) continue;
            if (fired.Add(e))
            {
                e.FireEvent();
                if (runningTime != t) return;
            }
            if (e.Duration <= 0 || ended.Contains(e)) continue;
            if (t >= e.Firetime + e.Duration) { ended.Add(e); e.EndEvent(); }
            else e.ProcessEvent(t - e.Firetime);
        }
    }

    void Update()
    {
        if (!playing) return;
        USEventBase[] es = GetComponentsInChildren<USEventBase>();
        float end = End(es);
        Advance(Math.Min(runningTime + Time.deltaTime, end), es);
        if (playing && runningTime >= end) playing = false;
    }
}

public class USTimelineContainer : MonoBehaviour
{
    public Transform AffectedObject { get; set; }
}

public abstract class USEventBase : MonoBehaviour
{
    public float Firetime { get; set; }
    // Below 0: an instant event (fired only).
    public float Duration { get; set; } = -1;
    // The object of the timeline container above the event; none: the event's own object.
    public GameObject AffectedObject
    {
        get
        {
            USTimelineContainer c = Up(typeof(USTimelineContainer)) as USTimelineContainer;
            return c != null && c.AffectedObject != null ? c.AffectedObject.gameObject : gameObject;
        }
    }
    public USSequencer Sequence { get { return Up(typeof(USSequencer)) as USSequencer; } }
    public abstract void FireEvent();
    public abstract void ProcessEvent(float runningTime);
    public virtual void StopEvent() { }
    public virtual void EndEvent() { }
    public virtual void UndoEvent() { }

    Component Up(Type type)
    {
        for (Transform t = transform; t != null; t = t.parent)
        {
            Component c = t.GetComponent(type);
            if (c != null) return c;
        }
        return null;
    }
}

// Sends action (with parameter if set) to receiver when fired.
public class USSendMessageEvent : USEventBase
{
    public GameObject receiver;
    public string action;
    public string parameter;
    public override void FireEvent()
    {
        if (receiver == null) return;
        if (string.IsNullOrEmpty(parameter)) receiver.transform.SendMessage(action);
        else receiver.transform.SendMessage(action, parameter);
    }
    public override void ProcessEvent(float runningTime) { }
}
