/*
 * Sequencer event that sets the SkinnedMeshRenderer on the affected object to the enable flag and
 * remembers the prior state, so stopping or undoing restores it. When toSync is assigned, Update
 * ties this event's fire time to that animator: its start plus toSyncOfset if onStart is set,
 * otherwise its end plus the offset.
 */
using UnityEngine;

[USequencerFriendlyName("Toggle Skinned Mesh Renderer")]
[USequencerEvent("Render/Toggle Skinned Mesh Renderer")]
public class USSkinnedMeshRenderDisable : USEventBase
{
    public bool enable = false;
    /// <summary>
    /// Captured on each fire; before any fire it holds the bool default false, which undo would
    /// then write back.
    /// </summary>
    bool previousEnable;
    public EXPRendererValueAnimator toSync;
    public bool onStart = false;
    public float toSyncOfset=0;
    public USSkinnedMeshRenderDisable()
    {
    }
    void Update()
    {
        if(toSync!=null)
        {
            if(onStart)
            {
                Firetime = toSync.Firetime + toSyncOfset;
            }
            else
            {
                // Example: an animator with Firetime 2, Duration 3 and offset 0.5 puts this event
                // at 5.5.
                Firetime = toSync.Duration + toSync.Firetime+ toSyncOfset;
            }
        }
    }
    public override void FireEvent() 
    {

        // Without an affected object nothing is toggled and previousEnable keeps its old value.
        if(!AffectedObject)
        {
            return;
        }
        var skinRenderer = AffectedObject.GetComponent<SkinnedMeshRenderer>();

        if(!skinRenderer)
        {
            Debug.LogWarning("You didn't add a Mesh Renderer to the Affected Object", AffectedObject);
            return;
        }
        previousEnable = skinRenderer.enabled;
        skinRenderer.enabled = enable;
    }
    public override void ProcessEvent(float deltaTime) {
    }
	public override void EndEvent(){
	}
    public override void StopEvent()
    {
        // Stopping reverts the renderer through the same path as undo.
        UndoEvent();
    }
    public override void UndoEvent()
    {
        if(!AffectedObject)
        {
            return;
        }
        var skinRenderer = AffectedObject.GetComponent<SkinnedMeshRenderer>();

        if(!skinRenderer)
        {
            Debug.LogWarning("You didn't add a Mesh Renderer to the Affected Object", AffectedObject);
            return;
        }
        skinRenderer.enabled = previousEnable;
    }
}
