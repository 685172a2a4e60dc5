/*
 * Puts a scene into a prepared state in edit mode and play mode; prepare runs on Start when
 * autostart is set. It tints materials with colors from the Background's chemical list and
 * re-enables every collider and renderer under this object. It then applies the hide and show
 * lists, poses animations at a set progress, stops listed particle emitters, and sets a named
 * float on listed materials.
 */
using UnityEngine;

[ExecuteInEditMode]
public class PrepareObject : MonoBehaviour {
	public bool autostart;


	public GameObject[] objectsToHideParents;
    public Renderer[] objectsToHide;
    public GameObject[] objectsToShowParents;
    public Renderer[] objectsToShow;
	public ColorGroup[] colors;
	public AnimationGroup[] animations;
	public ParticleEmitter[] emittersToOff;
	public RendererGroup[] setRendererValue;

	private Background bg;

	// Use this for initialization
	void Start () {
		bg = FindObjectOfType(typeof(Background)) as Background;
		if(autostart) prepare ();
	}
	public void prepare () {

    	//Tlumaczenie kolorow

		{	//wez kolory z jodelki
			foreach (ColorGroup cg in colors) {
				Color c = Color.black;
				bool notempty = false;
				foreach( ChemicalInfo ci in bg.chemicalInfo) {
					// Only the first matching chemical entry supplies the color. A group whose
					// chemical is not listed is skipped, and its materials keep their colors.
					if (ci.chemical == cg.chemical){
						 c = ci.color;
						 notempty = true;
						 break;
					}
				}
				if(!notempty)continue;
				foreach(GameObject g in cg.objectsParents) {
		 		    foreach(Renderer  r in g.GetComponentsInChildren( typeof(Renderer)) ) {
						// For parent entries, the parent's own renderer keeps its color; only
						// descendant renderers are tinted.
						if(r != g.renderer && r.materials.Length>0) {
							for (int i = 0; i< r.materials.Length ; ++i ){
								r.materials[i].color = c;
							}
						}
					}
				}
				foreach(Renderer r in cg.objects) {
					if(r.materials.Length>0) {
						for (int i = 0; i< r.materials.Length ; ++i ){
							r.materials[i].color = c;
						}
					}		
				}		
			}
		}
		{
			foreach(Collider c in GetComponentsInChildren( typeof(Collider)) ) {
				c.enabled = true;
			}
		}
		{
			// Everything is enabled first, so the hide lists decide what ends up hidden. Show
			// lists run last, so an entry in both hide and show lists stays visible.
			foreach(Renderer r in GetComponentsInChildren( typeof(Renderer)) ) {
				r.enabled= true;
			}		
		}
		foreach(GameObject g in objectsToHideParents) {
		    foreach(Renderer r in g.GetComponentsInChildren( typeof(Renderer)) ) {
		        if(r != g.renderer) {   
		            r.enabled = false;
		        }
		    }
		}
		
		foreach(Renderer r in objectsToHide) {
            r.enabled = false;
	    }
		
		
		
	    foreach(GameObject g in objectsToShowParents) {
	        foreach(Renderer r in g.GetComponentsInChildren( typeof(Renderer)) ) {
	            if(r != g.renderer) {   
	                r.enabled = true;
	            }
	        }
	    }
		
	    foreach(Renderer r in objectsToShow) {
            r.enabled = true;
        }
	
		//ustawianie animacji
		foreach(AnimationGroup a in animations) {
			// Play, setting normalizedTime, Sample and Stop together pose the object at a fraction
			// of the clip without leaving it playing. For example, an animationProgress of 0.5
			// freezes it at the clip's midpoint.
			a.animation.Play(a.animationClip.name);
			AnimationState myAnim = a.animation[a.animationClip.name] as AnimationState;
			myAnim.normalizedTime = a.animationProgress;
			a.animation.Sample();
			a.animation.Stop();
			
		}
		
		// wyłączenie emitera
		foreach(ParticleEmitter p in emittersToOff) {
			p.emit = false;
		}
		
		// wartowanie renderera
		if(setRendererValue != null ) {
			foreach(RendererGroup rg in setRendererValue) {
				foreach(GameObject g in rg.renderersParents) {
					// Unlike the color and visibility loops, this one includes the parent's own
					// renderer.
					foreach(Renderer  r in g.GetComponentsInChildren( typeof(Renderer)) ) {	
						r.material.SetFloat(rg.valueName, rg.setValue);
					}
				}
				foreach(Renderer r in rg.renderers) {
					r.material.SetFloat(rg.valueName, rg.setValue);
				}		
			}
			
		}
		
		
		
	}
}
