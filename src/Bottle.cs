/*
 * Drives one chemical bottle in the scene. updateColor finds the bottle's chemical in the
 * Background's chemical list, takes the display name from TextManager and tints every fluid mesh;
 * updateBottle then shows the tracker label and plays a marker sound. moveToTarget starts a
 * coroutine that moves the bottle under the target's parent, tilts it and slides it over. It then
 * waits for the "Syp" animation, slides the bottle back and restores its parent and position. busy
 * stays true for the whole coroutine, so callers can poll isBusy before starting another move.
 */
using UnityEngine;
using System.Collections;

public class Bottle : MonoBehaviour {

	public Tracker tracker;
	public Transform objectParent;
	public Animation anim;
	
	private TextManager tm;
	private Background bg;
	private bool busy = false;
	private string chemName = string.Empty;
	
	public Chemicals chemType;
	public FluidAnimation[] meshAnimations;
	private Color actualColor;
	
	private bool subAnim = false;
	private Vector3 startLocalPosition;
	
	// Use this for initialization
	void Start () {
		tm = FindObjectOfType(typeof(TextManager)) as TextManager;
		bg = FindObjectOfType(typeof(Background)) as Background;
		
		
	}
	
	public void changeLiquidColor(Color c) {
		foreach(FluidAnimation fa in meshAnimations) {
			fa.colorizeMesh(c);
		}		
		actualColor = c;
	}
	
	/// <summary>
	/// The first fluid mesh's own color takes precedence; the cached actualColor is returned only
	/// when there are no mesh animations.
	/// </summary>
	public Color getColor() {
		if(meshAnimations.Length >0) {
			return meshAnimations[0].getColor();
		}
		return actualColor;
	}
	
	public void updateBottle() {
		updateColor();
		tracker.showTracker( chemName);
		tm.playSfx(SFXType.Marker3D, true);
	}
	
	public void updateColor() {
    	foreach(ChemicalInfo ci in bg.chemicalInfo) {
    		if(ci.chemical == chemType) {
				chemName = tm.texts[ci.showName].text ;	
                // If the looked-up text is null, the raw key is shown instead.
                if(chemName == null ) chemName = ci.showName;	
                changeLiquidColor ( ci.color );
				break;
			}
    	}
		foreach(FluidAnimation fa in meshAnimations) {
			fa.start();
		}
	}
	
	public void openBottle() { 
		if(anim["przyrzady-chemiczne-butelka-mala-open"] != null ) {
			anim.Play("przyrzady-chemiczne-butelka-mala-open");
		}
	}
	public void closeBottle() {
		AnimationState anim_a = anim["przyrzady-chemiczne-butelka-mala-open"];
		if(anim_a != null) {
			
			// Speed is held at 0 while Play starts the clip and the time is moved to the clip's
			// end. Speed is then set to -1, so the open clip runs backwards and closes the bottle.
			anim_a.speed = 0;
			anim.Play("przyrzady-chemiczne-butelka-mala-open");
			anim_a.time = anim_a.length;
			anim_a.speed = -1; 
		}
	}
	public void moveToTarget(Transform target) {
		busy = true;
		StartCoroutine(moveTo(target, 0.5f));
	}
	
	private IEnumerator moveTo(Transform target, float time) {
		// Saved before reparenting, because this value is relative to the original parent and is
		// restored only after that parent is set back.
		startLocalPosition = objectParent.localPosition;
		
		Transform startParent = objectParent.parent;
		objectParent.parent = target.parent;
			
		Vector3 startPosition = objectParent.localPosition;
		Vector3 v3 = objectParent.localEulerAngles;
		v3.x = -90;
		v3.z = 0;
		v3.y = 0;
		objectParent.localEulerAngles = v3;
		float t = 0;
		
		anim.Play("Syp");
		while(t < time ) {
			t += Time.deltaTime;
			// Lerping from the current position with fraction t/time gives an ease-out. Lerp
			// clamps the fraction to 1 on the last frame, and the assignment after the loop snaps
			// the position exactly.
			objectParent.localPosition = Vector3.Lerp(objectParent.localPosition , target.localPosition, t/time);
			yield return null;
		}
		objectParent.localPosition = target.localPosition;
		
		// The pouring sound starts only when the clip's normalized time reaches 20/39, not when
		// the clip begins.
		while(anim["Syp"].normalizedTime < 20.0f/39.0f) {	
			yield return null;	
		}
		tm.playSfx(SFXType.SandPour);
		while(anim.isPlaying) {
			yield return null;
		}
		
		foreach(FluidAnimation fa in meshAnimations) {
			fa.showFrameAndBlock("proszek_nasypany_73");
		}
		
		t = 0;
		while(t < time ) {
			t += Time.deltaTime;
			objectParent.localPosition = Vector3.Lerp(objectParent.localPosition , startPosition, t/time);
			yield return null;
		}
		tm.playSfx(SFXType.PutDownBottle);
		objectParent.localPosition = startPosition;
		// The parent is restored before startLocalPosition is applied, since that position was
		// recorded in the original parent's space.
		objectParent.parent = startParent;
		objectParent.localEulerAngles = Vector3.zero;
		objectParent.localPosition = startLocalPosition;
		busy = false;
	}
	
	public bool isBusy() {
		return busy;
	}
}
