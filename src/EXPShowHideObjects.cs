/*
 * Sequencer event that, when fired, first enables every renderer under its own object, then
 * applies the hide lists and after them the show lists. Because showing comes last, a renderer
 * named in both a hide and a show entry ends up visible. Each frame, Update can realign this
 * event's Firetime, and optionally its Duration, to the event on SynchronizeWithObject.
 */
using UnityEngine;


[USequencerEvent("EXPngin/Show Hide Objects")]
[USequencerFriendlyName("EXP Show Hide Objects")]
public class EXPShowHideObjects : USEventBase {
	
    public GameObject[] objectsToHideParents;
    public Renderer[] objectsToHide;
    public GameObject[] objectsToShowParents;
    public Renderer[] objectsToShow;
    private bool wasPlaying = false;
	
    public GameObject SynchronizeWithObject;
    public bool SynchronizeEndObject = false;
    public bool SynchronizeMyEnd = false;
    public bool SynchronizeDuration = false;
    public float synchronizeOfset = 0f;
    public string _ = "===============================================================================";
	
    public void Update () {
        // Synchronization is skipped when the other object has no event, or when its event is the
        // same component as this object's.
        if(SynchronizeWithObject != null && SynchronizeWithObject.GetComponent("USEventBase") && SynchronizeWithObject.GetComponent("USEventBase")!=this.GetComponent("USEventBase")) {
            USEventBase ss =  SynchronizeWithObject.GetComponent<USEventBase>();
            // Duration is copied before Firetime is computed, so the "my end" variants use the
            // synchronized duration.
            if(SynchronizeDuration) {
                this.Duration = ss.Duration;
            }

            // Example: the other event has Firetime 2 and Duration 3, the offset is 0.5 and this
            // event's Duration is 1. With SynchronizeMyEnd this event fires at 2+3+0.5-1 = 4.5 and
            // ends at 5.5; without it, the event starts at 5.5.
            if(SynchronizeEndObject) {
                if(SynchronizeMyEnd) {
                    this.Firetime = ss.Firetime+ss.Duration+synchronizeOfset-this.Duration;
                } else {
                    this.Firetime = ss.Firetime+ss.Duration+synchronizeOfset;
                }
            } else {
                if(SynchronizeMyEnd) {
                    this.Firetime = ss.Firetime+synchronizeOfset-this.Duration;
                } else {
                    this.Firetime = ss.Firetime+synchronizeOfset;
                }
            }



        }      
    }
    public override void FireEvent() {
    	foreach(Renderer r in GetComponentsInChildren(typeof(Renderer)))
		{
			r.enabled=true;
		}
	
        foreach(GameObject g in objectsToHideParents) {
            foreach(Renderer r in g.GetComponentsInChildren( typeof(Renderer)) ) {
                // The parent's own renderer is left as is; only its descendants are hidden.
                if(r != g.renderer) {   
                    r.enabled = false;
                }
            }
        }

        foreach(Renderer r in objectsToHide) {
            r.enabled = false;
        }



        foreach(GameObject g in objectsToShowParents) {
            foreach(Renderer r in g.GetComponentsInChildren( typeof(Renderer)) ) {
                if(r != g.renderer) {   
                    r.enabled = true;
                }
            }
        }
    
        foreach(Renderer r in objectsToShow) {
            r.enabled = true;
        }
    }

    public override void ProcessEvent (float runningTime) {}
    public override void UndoEvent () {}
    /// <summary>
    /// UndoEvent is empty, so stopping leaves the renderers as FireEvent set them.
    /// </summary>
    public override void StopEvent () {
        UndoEvent();
    }
 
}
