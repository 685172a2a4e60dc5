/*
 * Animates one float shader property on a set of renderers from fromValue to toValue over the
 * event. FireEvent gathers the renderers under renderersParents, and from renderers, whose
 * material has the property, storing each current value at the same index in startValues.
 * ProcessEvent writes the interpolated value and EndEvent writes the final one. UndoEvent and
 * StopEvent write the stored values back. Outside play mode in the editor the shared material is
 * used, otherwise the renderer's own material instance.
 */
using UnityEngine;
using System.Collections.Generic;


[USequencerFriendlyName("EXP Renderer Animator")]
[USequencerEvent("EXPngin/Renderer Animator")]
public class EXPRendererValueAnimator : USEventBase
{
	public float endRenderer;
    public string _ = "===============================================================================";
    public string valueName = "_Blend";
	public GameObject[] renderersParents;
	public Renderer[] renderers;

	public float fromValue;
	public float toValue = 1.0f;

    public GameObject SynchronizeWithObject;
    public bool SynchronizeEndObject = false;
    public bool SynchronizeMyEnd = false;
    public bool SynchronizeDuration = false;
    public float synchronizeOfset = 0;

    /// <summary>
    /// Parallel to startValues: entry i of each belongs to the same renderer.
    /// </summary>
    private List<Renderer> usedRenderers = new List<Renderer>();
	private List<float> startValues = new List<float>();

    public void Update()
    {

        if (SynchronizeWithObject != null)
        {
            if (SynchronizeWithObject.GetComponent("USEventBase"))
            {
                if (SynchronizeWithObject.GetComponent<USEventBase>() != GetComponent("USEventBase"))
                {
                    USEventBase ument = SynchronizeWithObject.GetComponent<USEventBase>();

                    // Duration is copied first, so the SynchronizeMyEnd cases below subtract the
                    // copied length.
                    if (SynchronizeDuration == true)
                    {
                        Duration = ument.Duration;
                    }

                    if (SynchronizeEndObject == true)
                    {
                        if (SynchronizeMyEnd)
                        {
                            Firetime = ((ument.Firetime + ument.Duration) + synchronizeOfset) - Duration;
                        }
                        else
                        {
                            Firetime = ((ument.Firetime + ument.Duration) + synchronizeOfset);

                        }
                    }
                    else
                    {
                        if (SynchronizeMyEnd)
                        {
                            Firetime = ((ument.Firetime) + synchronizeOfset) - Duration;
                        }
                        else
                        {
                            Firetime = ((ument.Firetime) + synchronizeOfset);

                        }
                    }

                }
            }
        }
       
    }

	public void Start()
	{
		// A negative Duration becomes 1 before any timing uses it.
		if (Duration < 0)
			Duration = 1;
	}

	public override void FireEvent()
	{
		foreach (GameObject root in renderersParents)
		{
            foreach (Renderer r in root.GetComponentsInChildren(typeof(Renderer)))
            {
                // In edit mode sharedMaterial changes the material asset seen by every renderer
                // using it; in play mode material gives this renderer its own copy.
                if (!Application.isPlaying && Application.isEditor)
                {
                    // Contains keeps a renderer found twice at its first recorded value and keeps
                    // the two lists aligned.
                    if (!usedRenderers.Contains(r) && r.sharedMaterial.HasProperty(valueName))
                    {
                        usedRenderers.Add(r);
                        startValues.Add(r.sharedMaterial.GetFloat(valueName));
                    }
                }
                else
                {
                    if (!usedRenderers.Contains(r) && r.material.HasProperty(valueName))
                    {
                        usedRenderers.Add(r);
                        startValues.Add(r.material.GetFloat(valueName));
                    }
                }
            }
		}

        foreach (Renderer r in renderers)
        {
            if (!Application.isPlaying && Application.isEditor)
            {
                if (!usedRenderers.Contains(r) && r.sharedMaterial.HasProperty(valueName))
                {
                    usedRenderers.Add(r);
                    startValues.Add(r.sharedMaterial.GetFloat(valueName));
                }
            }
            else
            {
                if (!usedRenderers.Contains(r) && r.material.HasProperty(valueName))
                {
                    usedRenderers.Add(r);
                    startValues.Add(r.material.GetFloat(valueName));
                }
            }
        }
	}

	public override void ProcessEvent(float runningTime)
	{
		// Mathf.Lerp clamps the fraction to 0–1: from 0 to 1 with Duration 2 gives 0.25 at 0.5 s
		// and 1 from 2 s on.
		float value = Mathf.Lerp(fromValue, toValue, runningTime / Duration);

		foreach (Renderer r in usedRenderers)
		{
            if (!Application.isPlaying && Application.isEditor)
            {
                r.sharedMaterial.SetFloat(valueName, value);
            }
            else
            {
                r.material.SetFloat(valueName, value);
            }
		}
	}

	public override void EndEvent()
	{
		foreach (Renderer r in usedRenderers)
		{
            if (!Application.isPlaying && Application.isEditor)
            {
                // Writes toValue exactly rather than the last interpolated value.
                r.sharedMaterial.SetFloat(valueName, toValue);
            }
            else
            {
                r.material.SetFloat(valueName, toValue);
            }
		}
	}

	public override void StopEvent()
	{
		UndoEvent();
	}

	public override void UndoEvent()
	{
		// The index pairs each renderer with its stored start value.
		for (int i = 0; i < usedRenderers.Count; i++)
		{
            if (!Application.isPlaying && Application.isEditor)
            {
                usedRenderers[i].sharedMaterial.SetFloat(valueName, startValues[i]);
            }
            else
            {
                usedRenderers[i].material.SetFloat(valueName, startValues[i]);
            }
		}
	}
}
