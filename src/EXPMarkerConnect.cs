/*
 * Holds the sequence until two markers are linked. FireEvent pauses the sequence, finds the
 * Background and starts a coroutine that checks once per frame for an active connection joining
 * marker1 and marker2 in either order, with neither end picked. On a match it marks the connection
 * used, sets both markers' glow to good and resumes the sequence. StopEvent stops the waiting
 * coroutine.
 */
using UnityEngine;
using System.Collections;


//EXP Marker Connect
[USequencerEvent("EXPngin/Marker Connect")]
[USequencerFriendlyName("EXP Marker Connect")]
public class EXPMarkerConnect : USEventBase
{

	public Marker marker1;
	public Marker marker2;
	private Background bg;

	public override void FireEvent()
	{
		Sequence.Pause();
		bg = FindObjectOfType(typeof(Background)) as Background;

		StartCoroutine(waitForConnect());
	}

	public override void ProcessEvent(float runningTime)
	{
		
	}

	public override void UndoEvent()
	{

	}

	public override void StopEvent()
	{
		StopAllCoroutines();
		UndoEvent();
	}

	IEnumerator waitForConnect()
	{
		while (!isConnected(marker1,marker2)) {
			yield return null;
		}
		marker1.changeGlow(GlowState.GOOD);
		marker2.changeGlow(GlowState.GOOD);
		Sequence.Play();
	}

	bool isConnected(Marker m1, Marker m2) {
		foreach (MarkerConnection mc in bg.connections)
		{
			if (mc.getStatus() != ConnectionState.ACTIVE)
				continue;
			if (mc.marker1.picked || mc.marker2.picked)
				continue;
			if (mc.marker1 == m1 && mc.marker2 == m2) {
				mc.use();
				return true;
			}
			if (mc.marker2 == m1 && mc.marker1 == m2) {
				mc.use();
				return true;
			}
		}
		return false;
	}
}
