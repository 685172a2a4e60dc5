/*
 * Timeline event that fades renderers' material colors to one target color, taken from the
 * matching Background.chemicalInfo entry or from colorPicker. FireEvent picks the color, gathers
 * renderers into usedRenderers and records their starting colors. ProcessEvent lerps toward the
 * target and EndEvent sets it exactly. UndoEvent, also reached through StopEvent, restores the
 * recorded colors and empties usedRenderers. Update runs every frame and can lock Firetime and
 * Duration to another event.
 */
using UnityEngine;
using System.Collections.Generic;

[USequencerEvent("EXPngin/Color Animator")]
[USequencerFriendlyName("EXP Color Animator")]
public class EXPColorAnimator : USEventBase {
	
	public float endAnimation = 0;
 	public Chemicals chemicalType;
 	public bool usePicker;
	/// <summary>
	/// A start color is recorded only the first time a renderer is seen, so later fires fade from
	/// that first color.
	/// </summary>
	private Dictionary<Renderer, Color> previousColors = new Dictionary<Renderer, Color>();
	public Color colorPicker = new Color(1f, 0.0f, 1f, 0.78f);
	public GameObject[] rendererParents;
	public List<Renderer> renderers;
	private List<Renderer> usedRenderers = new List<Renderer>();
	private Color newColor;

	//Syncronize
	public string _ = "===============================================================================";
	public GameObject SynchronizeWithObject;
	public bool SynchronizeEndObject = false;
	public bool SynchronizeMyEnd = false;
	public bool SynchronizeDuration = false;
	public float synchronizeOfset = 0;
	
	//Process is emmidiet, just update current values in Editor, this is called every frame even if timeline is not running exactly for this reason
	public void Update() {
		if (SynchronizeWithObject != null) {
			if (SynchronizeWithObject.GetComponent("USEventBase")) {
				// Comparing components keeps an event from syncing to itself.
				if (SynchronizeWithObject.GetComponent("USEventBase") != GetComponent("USEventBase")) {
					USEventBase SynchronizeDirect = SynchronizeWithObject.GetComponent<USEventBase>();
					//Sync duration
					if (SynchronizeDuration == true) {
						Duration = SynchronizeDirect.Duration;
					}
					
					//Sync Ends or startTime
					if (SynchronizeEndObject == true) {
						if (SynchronizeMyEnd == true) {
							// Aligns this event's end with the other event's end plus the offset.
							// An event at 2 lasting 3, with offset 0.5 and own Duration 1, gives
							// Firetime 4.5.
							Firetime = SynchronizeDirect.Firetime + SynchronizeDirect.Duration + synchronizeOfset - Duration;
						} else {
							Firetime = SynchronizeDirect.Firetime + SynchronizeDirect.Duration + synchronizeOfset;
						}
					} else {
						if (SynchronizeMyEnd == true) {
							Firetime = SynchronizeDirect.Firetime + synchronizeOfset - Duration;
						} else {
							Firetime = SynchronizeDirect.Firetime + synchronizeOfset;
						}
					}
				}
			}
		}
	}
	
	public void Start () {
        // A negative duration falls back to one second.
        if (Duration < 0.0f)
            Duration = 1.0f;
    }

    public override void FireEvent () {
    	// With no chemical and no picker there is no target color, so nothing is gathered or
    	// recorded.
    	if (chemicalType == Chemicals.NOTHING && !usePicker) {
			return;
		}
		
		//Set new color
    	if (!usePicker) {
			Background bg = FindObjectOfType(typeof(Background)) as Background;
			if (bg == null) {
				return;
			}
			
			// If no entry matches, newColor keeps whatever it held before.
			foreach (ChemicalInfo info in bg.chemicalInfo) {
				if (info.chemical == chemicalType) {
					newColor = info.color;
					break;
				}
			}
		}

		if (usePicker) {
			newColor = colorPicker;
		}

		//Find all renderes (again, can be dynamic this way)
		foreach (GameObject ro in rendererParents) {
			foreach (Renderer tmp in ro.GetComponentsInChildren(typeof(Renderer))) {
				// Skips each parent's own renderer and any renderer already gathered.
				if (!usedRenderers.Contains(tmp) && tmp != ro.renderer) {
					usedRenderers.Add(tmp);
				}
			}
		}

		//Add prefabed ones
		usedRenderers.AddRange(renderers);

		//Actually apply new color
		if (Application.isPlaying == false && Application.isEditor) {
			// In the editor outside play mode the shared material is changed, because
			// Renderer.material would create an instance copy.
			foreach (Renderer r in usedRenderers) {
				if (!previousColors.ContainsKey(r)) {
					previousColors.Add(r, r.sharedMaterial.color);
				}
			}
		} else {
			foreach (Renderer r in usedRenderers) {
				if (!previousColors.ContainsKey(r)) {
					previousColors.Add(r, r.material.color);
				}
			}
		}
    }

    public override void ProcessEvent (float deltaTime) {
		foreach(Renderer r in usedRenderers) {
			Material material;
			if (Application.isPlaying == false && Application.isEditor) {
				material = r.sharedMaterial;
			} else {
				material = r.material;
			}
			// Color.Lerp clamps deltaTime / Duration to 0..1, so values past Duration hold the
			// target color.
			material.color = Color.Lerp(previousColors[r], newColor, deltaTime / Duration);
		}
    }
    
    public override void EndEvent (){
		foreach(Renderer r in usedRenderers) {
			Material material;
			if (Application.isPlaying == false && Application.isEditor) {
				material = r.sharedMaterial;
			} else {
				material = r.material;
			}
			material.color = newColor;
		}
    }

    public override void StopEvent () {
        UndoEvent();
    }
    
    public override void UndoEvent () {
		foreach(Renderer r in usedRenderers) {
			Material material;
			if (Application.isPlaying == false && Application.isEditor) {
				material = r.sharedMaterial;
			} else {
				material = r.material;
			}
			// Renderers that were never recorded keep their current color.
			if (previousColors.ContainsKey(r)) {
				material.color = previousColors[r];
			} 
		}
		// The next FireEvent gathers renderers again from scratch.
		usedRenderers.Clear();
    }
}
