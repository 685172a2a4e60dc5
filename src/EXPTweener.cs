/*
 * Sequencer event that plays every UITweener on tweenObject whose tweenGroup matches its own. Each
 * frame it sets its Duration to the longest duration-plus-delay among those tweeners.
 */
using UnityEngine;


[USequencerEvent("EXPngin/Tweener")]
[USequencerFriendlyName("EXP Tweener")]
public class EXPTweener : USEventBase {
	
    public GameObject tweenObject;
    public bool forward = true;
    public int tweenGroup = 0;
    public float delay = -1f;

    private float max= 0f;
	
    void Update () {

        max =0;

        if(tweenObject != null) {
            foreach(UITweener t in tweenObject.GetComponents(typeof(UITweener))) {
                if(t.tweenGroup == this.tweenGroup) {
                    
                    // A non-negative delay field overrides each tweener's own delay. Example:
                    // tweeners of 1 s with delay 0.2 and 0.5 s with delay 1 give max 1.5; with
                    // delay set to 0.3 they give 1.3.
                    if(max< t.duration+((delay >= 0)? delay : t.delay)) {
                        max = t.duration+((delay >= 0)? delay : t.delay); 
                    }
                }  
            }
        }

        // If no tweener matches, or no total is above zero, max stays 0 and Duration becomes -1.
        if(max == 0) {
            this.Duration = -1f;
        } else {
            this.Duration = max;
        } 
    }

    public override void FireEvent() {
    	if(tweenObject != null) {
            foreach(UITweener t in tweenObject.GetComponents(typeof(UITweener))) {
    	        if(t.tweenGroup == this.tweenGroup) {
                    if(delay >= 0) {
                        t.delay = delay;
                    }
    		        // Playing, resetting to the beginning and playing again restarts the tween
    		        // from its start in the chosen direction.
    		        t.Play(forward);
			        t.ResetToBeginning();
			        t.Play(forward);
		        }	
    	    }
        }
    }

    public override void ProcessEvent (float runningTime) {
    }
 
}
