/*
 * Sequencer event that does nothing when fired. Each frame its Firetime is pinned to the Firetime
 * of the event on SynchronizeWithObject plus checkPointTime, so it marks a point relative to that
 * event.
 */
using UnityEngine;
using System;


[USequencerEvent("EXPngin/Synchronization Object")]
[USequencerFriendlyName("EXP Synchronization Object")]
public class EXPSynchronizationObject : USEventBase {
	
    public GameObject SynchronizeWithObject;
    public string namePoint = "Check Point";
    public int id = -1;
    public float checkPointTime = -1f;

    public void Update () {
        if(SynchronizeWithObject != null && SynchronizeWithObject.GetComponent("USEventBase") && SynchronizeWithObject.GetComponent("USEventBase")!=this.GetComponent("USEventBase")) {
            USEventBase ss =  SynchronizeWithObject.GetComponent<USEventBase>();
            // Example: the other event at 4 s with checkPointTime 1.5 gives Firetime 5.5; the
            // default of -1 places it one second earlier.
            this.Firetime = ss.Firetime + checkPointTime;
        }
    }
    public override void FireEvent() {
    }
    public override void ProcessEvent(float f) {}
    public override void StopEvent() {}
    public override void EndEvent() {}
}
