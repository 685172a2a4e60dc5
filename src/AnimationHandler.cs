/*
 * Plays the named clip on the first Animation in the array that has it and returns that component,
 * or returns null if none has it.
 */
using UnityEngine;

public class AnimationHandler : MonoBehaviour {

	public Animation[] animations;

	public Animation playAnimation(string name) {
		
		foreach (Animation anim in animations) {
			if (anim.GetClip(name) != null) {
				anim.Play(name);
				return anim;
			}
		}
		return null;
	}
}
