/*
 * Clicking asks the scene's Lessons object to fast-forward to the index given through setIndex,
 * but only while the UIButtonScale on this object is enabled.
 */
using UnityEngine;

public class CheckPointButton : MonoBehaviour {

	private UIButtonScale button; 
	private Lessons lesson;
	private int index;

	// Use this for initialization
	void Start () {
		lesson = FindObjectOfType (typeof(Lessons)) as Lessons;
		button = GetComponent (typeof(UIButtonScale)) as UIButtonScale;
	}

	public void setIndex (int i) {
		index = i;
	}

	void OnClick () {
		if (button.enabled) {
			lesson.fastForward(index);
		}
	}	
}
