// Owner: uSequencer 1.x (WellFired), global-namespace API — only what the game uses.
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
    public float Duration { get; set; }
    public float RunningTime { get; set; }
    public bool IsPlaying { get { throw null; } }
    public void Play() { }
    public void Pause() { }
    public void Stop() { }
    public void SetPlaybackTime(float time) { }
    public void SkipTimelineTo(float time) { }
}

public class USTimelineContainer : MonoBehaviour
{
    public Transform AffectedObject { get; set; }
}

public abstract class USEventBase : MonoBehaviour
{
    public float Firetime { get; set; }
    public float Duration { get; set; }
    public GameObject AffectedObject { get { throw null; } }
    public USSequencer Sequence { get { throw null; } }
    public abstract void FireEvent();
    public abstract void ProcessEvent(float runningTime);
    public virtual void StopEvent() { }
    public virtual void EndEvent() { }
    public virtual void UndoEvent() { }
}

public class USSendMessageEvent : USEventBase
{
    public string action;
    public override void FireEvent() { }
    public override void ProcessEvent(float runningTime) { }
}
