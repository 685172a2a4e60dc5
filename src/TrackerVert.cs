using UnityEngine;

/// <summary>
/// A column of labels (rows) over a card.
/// </summary>
public class TrackerVert : MonoBehaviour {

	public Tracker[] trackers;

	public void showTracker(int row, string text) {
		trackers[row].showTracker(text);
	}

	public void hideTracker(int row) {
		trackers[row].showTracker(string.Empty);
	}
}
