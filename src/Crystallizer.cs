/*
 * Shows the crystallizer's 3D tracker labelled with the "crystallizer" text from TextManager, and
 * does nothing when no tracker is assigned.
 */
using UnityEngine;

public class Crystallizer : MonoBehaviour {
	public Tracker tracker3D;
	public MeshAnimation liquid;
	
	
	private TextManager tm;
	
	// Use this for initialization
	void Start () {
		tm = FindObjectOfType(typeof(TextManager)) as TextManager;
	}
	
	public void showTracker() {
		if(tracker3D != null ) {
			tracker3D.showTracker(tm.texts["crystallizer"].text );
		}
	}
}
