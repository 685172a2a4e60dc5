/*
 * Shows the evaporator's 3D tracker labelled with the "evaporator" text from TextManager, if a
 * tracker is assigned.
 */
using UnityEngine;

public class Evaporator : MonoBehaviour {
	public Tracker tracker3D;
	private TextManager tm;
	// Use this for initialization
	void Start () {
		tm = FindObjectOfType(typeof(TextManager)) as TextManager;
	}
	public void showTracker() {
		if(tracker3D != null ) {
			tracker3D.showTracker(tm.texts["evaporator"].text );
		}
	}
}
