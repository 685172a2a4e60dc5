/*
 * Moves the spatula onto a target, plays its mixing animation and brings it back, all in one
 * coroutine. moveToTarget sets busy before starting the coroutine, and the coroutine clears it at
 * the end; isBusy reports that flag. The move reparents the spatula under the target's parent so
 * positions are in the target's local space. Afterwards the parent, rotation and local position
 * are restored.
 */
using UnityEngine;
 using System.Collections;
 
 public class Spatula : MonoBehaviour {
		
	private TextManager tm;
	private Animation anim;
	private bool busy = false;
	
	private bool subAnim;
 	
 	private Vector3 startLocalPosition;
 	
	void Start () {
		anim = GetComponentInChildren(typeof(Animation)) as Animation;
		tm = FindObjectOfType(typeof(TextManager)) as TextManager;
	}
	
	public void moveToTarget(Transform target) {
		busy = true;
		StartCoroutine(moveTo(target, 0.5f));
	}
 	
 	IEnumerator moveTo(Transform target, float time) {
 		
		startLocalPosition = transform.localPosition;
 		
 		//Set new relative position
 		Transform startParent = transform.parent;
 		// Setting Transform.parent keeps the world position, so startPosition is the old spot
 		// expressed in the target parent's space.
 		transform.parent = target.parent;
 		
		Vector3 startPosition = transform.localPosition;
		
 		//Set orientation
		Vector3 v3 = transform.localEulerAngles;
		v3.x = 0;
		v3.z = 0;
		v3.y = 220;
		transform.localEulerAngles = v3;
		
		Vector3 offset = new Vector3(0.0f, 0.03f, 0.0f);
		float t = 0;
		while (t < time) {
			t += Time.deltaTime;
			// Lerping from the current position by a growing fraction eases the move and arrives
			// once t reaches time; the line after the loop snaps exactly onto the target.
			transform.localPosition = Vector3.Lerp (transform.localPosition, target.localPosition+offset, t/time);
			yield return null;
		}
		transform.localPosition = target.localPosition+offset;
		// The return trip waits until this clip stops playing.
		anim.Play("Spatula-Mix");
		while (anim.isPlaying) {
			yield return null;
		}
		t = 0;
		while (t < time) {
			t += Time.deltaTime;
			transform.localPosition = Vector3.Lerp (transform.localPosition, startPosition, t/time);
			yield return null;
		}
		
		tm.playSfx (SFXType.PutDownBottle);
		transform.localPosition = startPosition;
		
 		//Back to original
 		transform.parent = startParent;
		// Rotation is set to a fixed value rather than the one it had before the move.
		transform.localEulerAngles = new Vector3(0,180,320);
 		
		transform.localPosition = startLocalPosition;
		busy = false;
 	}
 	
 	public bool isBusy() {
 		return busy;
 	}
 }
