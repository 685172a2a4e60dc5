/*
 * Switches renderers on and off like flipbook frames over the event's timeline. FireEvent gathers
 * the renderers under each frameParents entry, plus the frames array, into separate groups and
 * records each renderer's enabled state. prepareFrames turns each group into a map from the
 * numeric name suffix to its renderer and adds the group's highest key to maxLevel. ProcessEvent
 * and EndEvent show one renderer per group. UndoEvent restores the recorded states and empties the
 * shared lists, so the next FireEvent rebuilds them. When animationToSync is set, Update copies
 * its timing and the frame range comes from its clip.
 */
using UnityEngine;
using System.Collections.Generic;


[USequencerEvent("EXPngin/Frame Animator")]
[USequencerFriendlyName("EXP Frame Animator")]
public class EXPFrameAnimator : USEventBase
{

	/// <summary>
	/// One frame map per collected group; its index matches that group's entry in maxLevel.
	/// </summary>
	private List<Dictionary<int, Renderer>> usedFrames = new List<Dictionary<int, Renderer>>();
	/// <summary>
	/// First-seen enabled state of each touched renderer, so a renderer that is shared by groups or
	/// collected again keeps its original value.
	/// </summary>
	private Dictionary<Renderer, bool> previousState = new Dictionary<Renderer, bool>();
	private List<int> maxLevel = new List<int>();

	public int startOffset = 0;
	public List<GameObject> frameParents;
	public Renderer[] frames;

	public EXPLegacyAnimator animationToSync;
	private int totalFrames;
	private int startFrame;
	private int endFrame;
    
    

    public void Start()
	{
		if (Duration < 0)
			Duration = 1;
	}

	public void Update()
	{
		if( animationToSync != null && animationToSync.animationClip != null )
		{
            Firetime = animationToSync.Firetime;
            Duration = animationToSync.Duration;
            // Frame range of the synced clip: 30 fps over 2 s gives 60 frames, and a start of 0.25
            // with an end of 1 gives frames 15 to 60.
            totalFrames = Mathf.CeilToInt(animationToSync.animationClip.frameRate * animationToSync.animationClip.length);
			startFrame = Mathf.CeilToInt( totalFrames * animationToSync.animationStart );
			endFrame = Mathf.CeilToInt( totalFrames * animationToSync.animationEnd );
		
		}
	}

	public override void FireEvent()
	{
		foreach (GameObject root in frameParents)
		{
			List<Renderer> r = new List<Renderer>();
			Component[] rends = root.GetComponentsInChildren(typeof(Renderer));

			foreach(Renderer rend in rends)
			{
				r.Add(rend);
				if (!previousState.ContainsKey(rend))
					previousState.Add(rend, rend.enabled);
			}
			usedFrames.Add(prepareFrames(r));
		}

		if (frames != null && frames.Length > 0)
		{
			List<Renderer> r = new List<Renderer>();

			foreach(Renderer rend in frames)
			{
				r.Add(rend);
				if (!previousState.ContainsKey(rend))
					previousState.Add(rend, rend.enabled);
			}
			usedFrames.Add(prepareFrames(r));
		}
	}

	public override void ProcessEvent(float deltaTime)
	{
		int frame = 0;
		foreach (Dictionary<int, Renderer> d in usedFrames)
		{
			if (animationToSync == null)
			{
				// Scales elapsed time to the group's highest frame: with Duration 2, 1 s elapsed
				// and a maximum of 10, this picks frame 5.
				frame = Mathf.RoundToInt((deltaTime / Duration) * maxLevel[usedFrames.IndexOf(d)]);
			}
			else
			{
				// Maps time into the synced range: with frames 15 to 60, Duration 3 and 1 s
				// elapsed, this gives 15 + 15 = 30.
				frame = Mathf.RoundToInt((deltaTime / Duration) * (endFrame - startFrame)) + startFrame;
			}
			if (!d.ContainsKey(frame))
				frame = searchLowerValue(d, frame);

			// -1 from searchLowerValue means no frame at or below the target; the return also
			// skips every later group for this call.
			if (frame == -1)
				return;

			// Renderers are only switched when the chosen frame is hidden or another frame shows,
			// so a frame that stays current causes no work.
			if (!d[frame].enabled || othersEnabled(d, frame))
			{
				foreach (Renderer r in d.Values)
					r.enabled = false;
				d[frame].enabled = true;
			}
		}

	}

	public override void EndEvent()
	{
		foreach (Dictionary<int, Renderer> d in usedFrames)
		{
			int frame = 0;
			// maxLevel holds one entry per group, and the index is checked first.
			if (maxLevel.Count > usedFrames.IndexOf(d))
			{
				frame = Mathf.RoundToInt(maxLevel[usedFrames.IndexOf(d)]);
			}
			if (animationToSync != null)
				frame = endFrame;
			if (!d.ContainsKey(frame))
				frame = searchLowerValue(d, frame);

			if (frame == -1)
				return;

			// Unlike ProcessEvent, only a hidden final frame triggers the switch; other frames
			// still showing do not.
			if (!d[frame].enabled)
			{
				foreach (Renderer r in d.Values)
					r.enabled = false;
				d[frame].enabled = true;
			}
		}
	}

	public override void StopEvent()
	{
		UndoEvent();
	}

	public override void UndoEvent()
	{
		// Restores each renderer's pre-fire state before the maps are cleared.
		foreach (Renderer r in previousState.Keys)
			r.enabled = (previousState[r]);

		usedFrames.Clear();
		previousState.Clear();
		maxLevel.Clear();
	}

	private Dictionary<int, Renderer> prepareFrames(List<Renderer> l)
	{
		Dictionary<int, Renderer> d = new Dictionary<int, Renderer>();

		// Orders by the text after the last underscore, numerically when both parse, otherwise as
		// strings.
		l.Sort(delegate(Renderer x, Renderer y) { 
			string[] array_x = x.name.Split('_');
			string[] array_y = y.name.Split('_');

			var num_x = array_x[array_x.Length - 1];
			var num_y = array_y[array_y.Length - 1];

			int n_x, n_y;
			if (int.TryParse(num_x, out n_x) && int.TryParse(num_y, out n_y))
				return n_x.CompareTo(n_y);

			return num_x.CompareTo(num_y);
		});

		for (int i = 0; i < l.Count; i++)
		{
			string[] parts = l[i].name.Split('_');

			// Names without an underscore get no frame.
			if (parts.Length <= 1)
				continue;

			int frame = int.Parse(parts[parts.Length - 1]);

			// Frame_03 with startOffset 2 becomes key 5; two renderers that map to one key make
			// Dictionary.Add throw.
			frame = frame + startOffset;

			d.Add(frame, l[i]);
		}

		// maxLevel gets one entry per map: its highest key, or 0 for an empty map.
		int highest = d.Count > 0 ? int.MinValue : 0;
		foreach (int key in d.Keys)
			if (key > highest)
				highest = key;
		maxLevel.Add(highest);

		return d;
	}

	private bool othersEnabled(Dictionary<int, Renderer> d, int frame)
	{
		foreach (KeyValuePair<int, Renderer> p in d)
			if (p.Key != frame && p.Value.enabled)
				return true;
		return false;
	}

	/// <summary>
	/// Searches downward, from frame to 0, returning -1 if no key is at or below frame.
	/// </summary>
	private int searchLowerValue(Dictionary<int, Renderer> d, int frame)
	{
		for (int i = frame; i >= 0; i--)
		{
			if (d.ContainsKey(i))
				return i;
		}
		return -1;
	}

}
