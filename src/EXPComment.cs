/*
 * Timeline event that only carries a colored title and text; its event overrides leave the scene
 * untouched. Update runs every frame. When SynchronizeWithObject holds another USEventBase, it can
 * copy that event's Duration and set Firetime from that event's start or end plus
 * synchronizeOfset. When SynchronizeMyEnd is set, it also subtracts its own Duration.
 */
using UnityEngine;

[USequencerEvent("EXPngin/Comment")]
[USequencerFriendlyName("EXP Comment")]
public class EXPComment : USEventBase {

	public Color titleColor = new Color(1f, 0.0f, 0.0f, 1);
	public string title = "TODO:";
	public Color contentsColor = new Color(0.2F, 0.8F, 0.0F, 1f);
	public string contents = "contents...";

	//Syncronize
	public string _ = "===============================================================================";
	public GameObject SynchronizeWithObject;
	public bool SynchronizeEndObject = false;
	public bool SynchronizeMyEnd = false;
	public bool SynchronizeDuration = false;
	public float synchronizeOfset = 0;
	
	//Process is emmidiet, just update current values in Editor, this is called every frame even if timeline is not running exactly for this reason
	public void Update() {
		if (SynchronizeWithObject != null) {
			if (SynchronizeWithObject.GetComponent("USEventBase")) {
				// Skips syncing when the referenced event is this same component.
				if (SynchronizeWithObject.GetComponent("USEventBase") != GetComponent("USEventBase")) {
					USEventBase SynchronizeDirect = SynchronizeWithObject.GetComponent<USEventBase>();
					//Sync duration
					if (SynchronizeDuration == true) {
						Duration = SynchronizeDirect.Duration;
					}

					//Sync Ends or startTime
					if (SynchronizeEndObject == true) {
						if (SynchronizeMyEnd == true) {
							// Ends together: another event at 2 lasting 3, with offset 0 and own
							// Duration 1, gives Firetime 4.
							Firetime = SynchronizeDirect.Firetime + SynchronizeDirect.Duration + synchronizeOfset - Duration;
						} else {
							Firetime = SynchronizeDirect.Firetime + SynchronizeDirect.Duration + synchronizeOfset;
						}
					} else {
						if (SynchronizeMyEnd == true) {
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
    }

    public override void ProcessEvent (float f) {
    }

    public override void StopEvent () {
    }
    
    public override void EndEvent (){
    }
}
