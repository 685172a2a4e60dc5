/*
 * Event that logs a warning naming itself and returns when thisSequence is set; its per-frame
 * processing does nothing.
 */
using UnityEngine;

[USequencerFriendlyName("Play uSequence")]
[USequencerEvent("Sequence/End Sequence Signal")]
public class USEndSequenceSignal : USEventBase
{
	public USSequencer sequence=null;
	public bool thisSequence=true;
	public USEndSequenceSignal()
	{
		
	}
	
	public override void FireEvent()
	{
		if(thisSequence)
		{
			Debug.LogWarning("No sequence for USEndSequenceSignal : " + name, this);
			return;
		}
	}
	
	public override void ProcessEvent(float deltaTime)
	{
	}
}
