/*
 * Sequencer event that stops the ParticleSystem on the affected object when fired, with no
 * per-frame work.
 */
using UnityEngine;

[USequencerEvent("Particle System/Stop Emitter")]
[USequencerFriendlyName("Stop Emitter (Legacy)")]
public class USParticleEmitterStopEvent : USEventBase
{
	public USParticleEmitterStopEvent()
	{
	}
	
	public override void FireEvent()
	{
		var emitter = AffectedObject.GetComponent<ParticleSystem>();
		
		// A missing ParticleSystem is only logged, so firing continues without throwing.
		if (!emitter) {
			Debug.Log("Attempting to emit particles, but the object has no particleSystem USParticleEmitterStartEvent::FireEvent");
		} else {
			emitter.Stop();
		}
	}
	
	public override void ProcessEvent(float deltaTime)
	{
	}
}
