/*
 * Sequencer event that pauses the assigned USSequencer when fired, or logs a warning naming this
 * event if no sequence is set.
 */
using UnityEngine;

[USequencerEvent("Sequence/Pause uSequence")]
[USequencerFriendlyName("Pause uSequence")]
public class USPauseSequenceEvent : USEventBase
{
	public USSequencer sequence;
	
	public USPauseSequenceEvent()
	{
	}
	
	public override void FireEvent()
	{
		if (!sequence) {
			Debug.LogWarning("No sequence for USPauseSequenceEvent : " + name, this);
		}
		
		if (sequence) {
			sequence.Pause();
		}
	}
	
	public override void ProcessEvent(float deltaTime)
	{
	}
}
