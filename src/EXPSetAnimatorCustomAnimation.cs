/*
 * Sets one integer Animator parameter when fired, if an Animator is assigned; the overridden
 * process, stop and end callbacks do nothing, so the value persists.
 */
using UnityEngine;


[USequencerEvent("EXPngin/Custom Animation"), USequencerFriendlyName("EXP Custom Animation")]
public class EXPSetAnimatorCustomAnimation : USEventBase 
{
	public Animator animator;
	public string parametrName = "CustomAnimation";

	public int integerParametrValue;

	public override void FireEvent() 
	{
		if(animator)
		{
			animator.SetInteger(parametrName, integerParametrValue);
		}
	}
	public override void ProcessEvent(float f) {}
	
	public override void StopEvent(){}
	public override void EndEvent() {}
}
