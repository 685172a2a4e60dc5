/*
 * Timeline event that sets a particle emitter's emit flag to the chosen value when fired, then
 * restores the old value on undo or stop. Update keeps Firetime aligned to another event's start
 * or end plus an offset. Unlike the color and comment events, it does not sync Duration.
 */
using UnityEngine;

[USequencerEvent("EXPngin/Emiter")]
[USequencerFriendlyName("EXP Emiter")]
public class EXPEmiter : USEventBase {

	public ParticleEmitter particle;
	public bool emit = true;

	/// <summary>
	/// Emit state captured by FireEvent. It defaults to false, so an UndoEvent before any FireEvent
	/// turns emission off.
	/// </summary>
	private bool preState;

	//Syncronize
	public string _ = "===============================================================================";
	public GameObject SynchronizeWithObject;
	public bool SynchronizeEndObject = false;
	public bool SynchronizeMyEnd;
	public float synchronizeOfset = 0;
	
	//Process is emmidiet, just update current values in Editor, this is called every frame even if timeline is not running exactly for this reason
	public void Update() {
		if (SynchronizeWithObject != null) {
			if (SynchronizeWithObject.GetComponent("USEventBase")) {
				if (SynchronizeWithObject.GetComponent("USEventBase") != GetComponent("USEventBase")) {
					USEventBase SynchronizeDirect = SynchronizeWithObject.GetComponent<USEventBase>();

					//Sync Ends or startTime
					if (SynchronizeEndObject == true) {
						if (SynchronizeMyEnd == true) {
							Firetime = SynchronizeDirect.Firetime + SynchronizeDirect.Duration + synchronizeOfset - Duration;
						} else {
							Firetime = SynchronizeDirect.Firetime + SynchronizeDirect.Duration + synchronizeOfset;
						}
					} else {
						if (SynchronizeMyEnd == true) {
							// Starts earlier by its own Duration, so that its end meets the other
							// event's start plus the offset.
							Firetime = SynchronizeDirect.Firetime + synchronizeOfset - Duration;
						} else {
							Firetime = SynchronizeDirect.Firetime + synchronizeOfset;
						}
					}
				}
			}
		}
	}
	
    public override void FireEvent () {
    	if (particle != null) {
    		preState = particle.emit;
    		particle.emit = emit;
    	}
    }

    public override void ProcessEvent (float runningTime) {
    }
    
    public override void UndoEvent () {
    	if (particle != null) {
    		particle.emit = preState;
    	}
    }

    public override void StopEvent () {
        UndoEvent();
    }
}
