/*
 * Sequencer event that stops the assigned USSequencer when fired, logging a warning naming this
 * event when no sequence is set.
 */
using UnityEngine;

[USequencerFriendlyName("stop uSequence")]
[USequencerEvent("Sequence/Stop uSequence")]
public class USStopSequenceEvent : USEventBase
{
	public USSequencer sequence;
	public USStopSequenceEvent()
	{
		
	}
	
	public override void FireEvent()
	{
		if (!sequence) {
			Debug.LogWarning("No sequence for USstopSequenceEvent : " + name, this);
		}
		
		if (sequence) {
			sequence.Stop();
		}
	}
	
	public override void ProcessEvent(float deltaTime)
	{
	}	
}
