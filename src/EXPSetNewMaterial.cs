/*
 * Replaces the material on one renderer and on each non-null entry of a renderer list when the
 * event fires. Update can move Firetime relative to another sequencer event, and the process, stop
 * and end callbacks are empty, so the new material stays.
 */
using UnityEngine;


//Change material
[USequencerEvent("EXPngin/Set new material")]
[USequencerFriendlyName("EXP Set new material")]
public class EXPSetNewMaterial : USEventBase
{
    public string _ = "===============================================================================";
    public Material newMaterial;
    public Renderer toObject;
    public Renderer[] toObjectList;

    public GameObject SynchronizeWithObject;
    public bool SynchronizeEndObject = false;
    public bool SynchronizeMyEnd = false;
    public float synchronizeOfset = 0;

    public void Update()
    {

        // Anchors on the other event's start or end plus synchronizeOfset; with SynchronizeMyEnd
        // it subtracts this event's Duration, so the event ends at that point instead of starting
        // there.
        if (SynchronizeWithObject != null)
        {
            if (SynchronizeWithObject.GetComponent("USEventBase"))
            {
                if (SynchronizeWithObject.GetComponent<USEventBase>() != GetComponent("USEventBase"))
                {
                    USEventBase ument = SynchronizeWithObject.GetComponent<USEventBase>();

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


    public override void FireEvent()
    {
        if (toObject)
            toObject.renderer.material = newMaterial;


        foreach (Renderer item in toObjectList)
        {
            // Null entries are skipped, but toObjectList itself must be set for the loop to run.
            if (item != null)
                item.renderer.material = newMaterial;
        }


    }
    public override void ProcessEvent(float f) { }

    public override void StopEvent() {}
    public override void EndEvent() {}
}
