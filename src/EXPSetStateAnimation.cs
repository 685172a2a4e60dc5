/*
 * Freezes an object at a fixed point of a legacy animation clip. FireEvent plays the clip, sets
 * its normalized time to animationProgress, samples that pose and stops playback, and UndoEvent
 * applies the same pose again. Start resets Duration to 1 and takes the Animation from
 * AffectedObject when none is set. Update lists the Animation's clips once and moves Firetime
 * relative to another sequencer event.
 */
using UnityEngine;


[USequencerFriendlyName("EXP Set State Animation")]
[USequencerEvent("EXPngin/Set State Animation")]
public class EXPSetStateAnimation : USEventBase 
{

    public float end;
    public string _ = "===============================================================================";
    public bool getListAnimations = true;
    public Animation animation;
    public AnimationClip animationClip;
    public AnimationClip[] AnimationClips;
    /// <summary>
    /// Position in the clip from 0 to 1; 0.5 on a 2 s clip samples the pose at 1 s.
    /// </summary>
    public float animationProgress;
    private int length;

    //Время анимации  = Deletion - Time
    //Таким способом синхронизируем время проигрывания анимации

    public GameObject SynchronizeWithObject;
    public bool SynchronizeEndObject = false;
    public bool SynchronizeMyEnd = false;
    public float synchronizeOfset = 0;
    public int synchronizeOfsetFrame = 0;
    float ofset = 0;

    public void Start()
    {
        _ = "===============================================================================";
        // Duration is reset to 1 on every Start, overriding any edited value.
        Duration = 1;
        if (AffectedObject.animation && !animation)
        {
            animation = AffectedObject.animation;
            if(GlDeb.warningSequencer)
                Debug.Log("<color=yellow>Find Game Object! :: <b>" + animation.name + "</b> :: in Sequence: " + Sequence.name+ "</color>");
        }

    }

    public void Update()
    {

        // Frames convert at 30 per second, so 0.25 s plus 15 frames gives 0.75 s.
        ofset = synchronizeOfset + synchronizeOfsetFrame/30f;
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
                            Firetime = ((ument.Firetime + ument.Duration) + ofset) - Duration;
                        }
                        else
                        {
                            Firetime = ((ument.Firetime + ument.Duration) + ofset);

                        }
                    }
                    else
                    {
                        if (SynchronizeMyEnd)
                        {
                            Firetime = ((ument.Firetime) + ofset) - Duration;
                        }
                        else
                        {
                            Firetime = ((ument.Firetime) + ofset);

                        }
                    }

                }
            }
        }

        // Runs once each time the flag is true, filling AnimationClips in the order the states
        // enumerate.
        if (getListAnimations && animation)
        {
            getListAnimations = false;

            int tt = animation.GetClipCount();
            int i = 0;
            AnimationClips = new AnimationClip[tt];
            length = tt;

            foreach (AnimationState state in animation)
            {
                AnimationClips[i] = animation.GetClip(state.name);
                i++;
            }

        }

        // Computed after the sync, so end reflects this frame's Firetime.
        end = Firetime + Duration;
    }

    public override void FireEvent()
    {
        if (this.animation != null && animationClip != null)
        {
            this.animation.animation.Play(animationClip.name);

            AnimationState state = this.animation.animation[animationClip.name];
            state.normalizedTime = animationProgress;

            // Sample applies the pose right away, and Stop keeps playback from moving it on.
            this.animation.animation.Sample();
            this.animation.animation.Stop();
        }
    }
    
    public override void ProcessEvent(float deltaTime)
    {
        
    }
    
    public override void UndoEvent()
    {
        // Undo applies the same fixed pose again rather than restoring an earlier one.
        FireEvent();
    }
    public override void StopEvent()
    {

    }
    public override void EndEvent()
    {

    }
}
