/*
 * Shows a liquid animation as a flipbook in which each frame is a separate child Renderer, with
 * one frame per set shown at a time. Start indexes the children of every frameParents entry by the
 * number after the last underscore in their names. Per set, lastOn remembers the frame now shown.
 * Once start() unblocks it, Update maps the target clip's playback time to a frame number while
 * the clip plays and falls back to frame 1 when it stops. colorizeMesh keeps actualColor, which
 * each newly enabled frame takes on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FluidAnimation : MonoBehaviour
{
    private List<Dictionary<int, Renderer>> frames = new List<Dictionary<int, Renderer>>();
    /// <summary>
    /// Frame number shown in each set, parallel to frames; 1 is the rest frame.
    /// </summary>
    private List<int> lastOn = new List<int>();

    public Transform[] frameParents;
    public int framesCount;
    public int frameOffset;
    public Animation animTarget;
    public string animName = string.Empty;
    private AnimationState animStateTarget;
    private float animLength;
    private int frame;
    /// <summary>
    /// Starts true so Update does nothing until start() is called; blockFA and showFrameAndBlock
    /// set it again.
    /// </summary>
    private bool block = true;
    private Color actualColor = new Color(0, 0, 0, 0);

	// Use this for initialization
	void Start ()
    {
        if (animTarget == null)
            animTarget = GetComponent(typeof(Animation)) as Animation;
        
        if (animName.Equals(string.Empty))
            animName = "Pour";

        animStateTarget = animTarget[animName];

        animLength = animStateTarget.length;

        foreach (Transform t in frameParents)
        {
            Dictionary<int, Renderer> dic = new Dictionary<int, Renderer>();
            for (int i = 0; i < t.childCount; i++)
            {
                Transform ft = t.GetChild(i);
                // A child named "Drop_12" gets key 12; a non-numeric suffix makes int.Parse throw,
                // and two children with the same number in one set make Add throw.
                string[] names = ft.name.Split('_');
                int frame = int.Parse(names[names.Length - 1]);
                Renderer ren = ft.GetComponent(typeof(Renderer)) as Renderer;
                dic.Add(frame, ren);
            }
            lastOn.Add(1);
            frames.Add(dic);
        }
	}

    public void blockFA()
    {
        block = true;
    }

    public void hideAllFrames()
    {
        foreach(Dictionary<int, Renderer> dic in frames)
        {
            foreach(Renderer ren in dic.Values)
            {
                ren.enabled = false;
            }
        }
    }

	// Update is called once per frame
	void Update ()
    {
        if (block)
            return;

        if (animTarget == null)
            return;

        if (animTarget.isPlaying)
        {
            // Example: time 0.5 s of a 2 s clip with framesCount 40 and frameOffset 1 gives
            // round(0.25 × 40) + 1 = 11.
            frame = Mathf.RoundToInt((animStateTarget.time / animLength) * framesCount);
            frame += frameOffset;

            for(int i = 0; i < frames.Count; i++)
            {
                if (frames[i].ContainsKey(frame))
                {
                    // Work happens only when the frame changes; a missing key leaves the current
                    // frame on.
                    if (!frames[i][frame].enabled)
                    {
                        frames[i][frame].enabled = true;
                        frames[i][frame].material.color = actualColor;
                        if (frames[i].ContainsKey(lastOn[i]))
                            frames[i][lastOn[i]].enabled = false;
                        lastOn[i] = frame;
                    }
                }
            }
        }
        else
        {
            // When the clip is not playing, each set shows frame 1 again and hides the frame it
            // last showed.
            for(int i = 0; i < frames.Count; i++)
            {
                if (frames[i].ContainsKey(1))
                {
                    frames[i][1].enabled = true;
                    frames[i][1].material.color = actualColor;
                }
                if (lastOn[i] != 1)
                {
                    frames[i][lastOn[i]].enabled = false;
                    lastOn[i] = 1;
                }
            }
        }
	}

    public void start()
    {
        for (int i = 0; i < frames.Count; i++)
        {
            // Shows only frame 1 in each set, in the current color, and hides the other frames
            // before Update takes over.
            foreach (int frame in frames[i].Keys)
            {
                if (frame == 1)
                {
                    frames[i][frame].enabled = true;
                    frames[i][frame].material.color = actualColor;
                }
                else
                    frames[i][frame].enabled = false;
            }
        }

        block = false;
    }

    public void playForce()
    {
        StartCoroutine(forcePlay());
    }

    IEnumerator forcePlay()
    {
        bool end = false;
        Renderer previous = null;
        // Each pass advances every set one step: the first enabled renderer is hidden and the next
        // one in enumeration order is shown. The loop ends after a pass in which some set had no
        // enabled renderer or its enabled one came last.
        while (!end)
        {
            foreach (Dictionary<int, Renderer> dict in frames)
            {
                previous = null;
                foreach (Renderer ren in dict.Values)
                {
                    if (previous != null)
                    {
                        previous.enabled = false;
                        ren.enabled = true;
                        break;
                    }
                    if (ren.enabled)
                        previous = ren;
                }
                if (previous == null || previous.enabled)
                    end = true;
            }
            yield return null;
        }
    }

    public void showFrameAndBlock(string frameName)
    {
        string[] splitted = frameName.Split('_');
        int frame = int.Parse(splitted[splitted.Length - 1]);
        for (int i = 0; i < frames.Count; i++)
        {
            if (frames[i].ContainsKey(frame))
            {
                // Only the renderer whose name matches exactly is shown; other frames keep their
                // state, and Update is blocked so this frame stays.
                if (frames[i][frame].name.Equals(frameName))
                    frames[i][frame].enabled = true;
            }
        }
        block = true;
    }

    public void colorizeMesh(Color c)
    {
        // Stored so frames enabled later by Update or start() get the same color.
        actualColor = c;
        foreach (Dictionary<int, Renderer> dict in frames)
        {
            foreach (Renderer ren in dict.Values)
            {
                if (ren.enabled)
                    ren.material.color = c;
            }
        }
    }

    public Color getColor()
    {
        return actualColor;
    }
}
