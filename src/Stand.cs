/*
 * Holds a rack's test tubes and trackers, and shows the 3D tracker with a label, by default the
 * TextManager text under "stand", plus a marker sound.
 */
using UnityEngine;

public class Stand : MonoBehaviour
{
    public TestTube[] tubes;
    public TrackerVert tracker;
    public Tracker tracker3D;

    private TextManager tm;
    
	// Use this for initialization
	void Start ()
    {
        tm = FindObjectOfType(typeof(TextManager)) as TextManager;
	}

    public void showTracker()
    {
        showTracker(tm.texts["stand"].text);
    }

    public void showTracker(string name)
    {
        if (tracker3D != null)
        {
            tracker3D.showTracker(name);
            tm.playSfx(SFXType.Marker3D, true);
        }
    }
}
