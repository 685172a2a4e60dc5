/*
 * Sequencer event that, in play mode only, moves the assigned USSequencer's timeline to a target
 * time and plays from there. The target is the sequence's Duration when skipToEnd is set,
 * otherwise skipToTime. restartSequencer chooses between stopping the sequence first and setting
 * its RunningTime to zero before the skip.
 */
using UnityEngine;
[USequencerEvent("Sequence/Stop Skip Play uSequence")]
[USequencerFriendlyName("Stop Skip Play uSequence")]
public class USStopSkipPlaySequence : USEventBase
{
	
	public USSequencer sequence;
	
	public bool restartSequencer=false;
	/// <summary>
	/// Read only when skipToEnd is false.
	/// </summary>
	public float skipToTime=-1;
	public bool skipToEnd = true;

	public USStopSkipPlaySequence()
	{
		
	}
	
	public override void FireEvent()
	{
		if (!sequence) {
			Debug.LogWarning("No sequence for USPlaySequenceEvent : " + name, this);
			return;
		}
		// Outside play mode the event warns and leaves the sequence untouched.
		if (!Application.isPlaying) {

			Debug.LogWarning("Sequence playback controls are not supported in the editor, but will work in game, just fine.");
			return;
		}
		
        if(skipToTime < 0 && skipToTime > sequence.Duration)
        {
            Debug.LogWarning("You haven't set the properties correctly on the Sequence for this USSkipSequenceEvent, either the skipToTime is invalid, or you haven't flagged it to skip to the end", this);
            return;
        }
		if (restartSequencer == false) {
			sequence.Stop();			
			if(skipToEnd)
			{
				// Skipping to Duration puts the timeline at its end before Play resumes it.
				sequence.SkipTimelineTo(sequence.Duration);
			}
			else
			{
				sequence.SkipTimelineTo(skipToTime);
			}
            		sequence.Play();
		}else
		{
			sequence.RunningTime = 0.0f;
			if(skipToEnd)
			{
				sequence.SkipTimelineTo(sequence.Duration);
			}
			else
			{
				sequence.SkipTimelineTo(skipToTime);
			}
			sequence.Play();		
		}
	}
	
	public override void ProcessEvent(float deltaTime)
	{
	}
}
