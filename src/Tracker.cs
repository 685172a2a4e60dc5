using UnityEngine;

/// <summary>
/// Floating text label over a card; an empty text hides it.
/// </summary>
public class Tracker : MonoBehaviour {

	public UILabel label;

	public void showTracker(string text) {
		label.text = text;
		label.enabled = text.Length > 0;
	}

	public void setText(string text) {
		label.text = text;
	}
}
