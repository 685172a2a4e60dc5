/*
 * Drives a legacy Animation clip from the sequencer timeline. Update aligns Firetime to another
 * event, clamps the start and end fractions, and derives Duration from the trimmed clip length and
 * speed. FireEvent positions and plays the clip. ProcessEvent sets the clip time from the elapsed
 * timeline time and samples it. EndEvent poses the trimmed end. StopEvent and UndoEvent rewind to
 * the first pose and stop.
 */
using UnityEngine;


[USequencerFriendlyName("EXP Legacy Animator")]
[USequencerEvent("EXPngin/Legacy Animator")]
public class EXPLegacyAnimator : USEventBase
{
    /// <summary>
    /// Timeline time at which the event ends, refreshed every Update.
    /// </summary>
    public float endAnimation;
    public string _ = "===============================================================================";
    public bool getListAnimations = true;
    public Animation animation;
    public bool colorBackground;
    public AnimationClip animationClip;
    public AnimationClip[] AnimationClips;

    public WrapMode wrapMode;
    public float playbackSpeed = 1.0f;
    public float animationStart = 0.0f;
    public float animationEnd = 1.0f;
    public bool crossFadeAnimation = false;


    private AnimationState state;
    private int length;

    //Время анимации  = Deletion - Time
    //Таким способом синхронизируем время проигрывания анимации

    public GameObject SynchronizeWithObject;
    public bool SynchronizeEndObject = false;
    public bool SynchronizeMyEnd =false;
    public float synchronizeOfset = 0;
    public int synchronizeOfsetFrame = 0;
    float ofset = 0;

    public void Start()
    {
        _ = "===============================================================================";
        if (AffectedObject.animation && !animation)
        {
            animation = AffectedObject.animation;
            if(GlDeb.warningSequencer)
                Debug.Log("<color=yellow>Find Game Object! :: <b>" + animation.name + "</b> :: in Sequence: " + Sequence.name+ "</color>");
        }

    }

    public void Update()
    {
        
        // Offset in seconds plus frames counted at 30 per second, so 0.5 and 15 frames give 1
        // second.
        ofset = synchronizeOfset + synchronizeOfsetFrame/30f;
        if (SynchronizeWithObject != null)
        {
            if (SynchronizeWithObject.GetComponent("USEventBase"))
            {
                // Skips syncing when the referenced event component is this object's own.
                if (SynchronizeWithObject.GetComponent<USEventBase>() != GetComponent("USEventBase"))
                {
                    USEventBase ument = SynchronizeWithObject.GetComponent<USEventBase>();

                    if (SynchronizeEndObject == true)
                    {
                        if (SynchronizeMyEnd)
                        {
                            // Puts this event's end at the other event's end plus the offset: an
                            // event at 2 lasting 3, an offset of 0.5 and an own Duration of 1 give
                            // Firetime 4.5.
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

        // Fills AnimationClips once from the Animation's states; clearing the flag stops later
        // frames from refilling it until the flag is set again.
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

        // Keeps the range inside the clip, with animationEnd never before animationStart.
        if (animationStart < 0)
            animationStart = 0;
        if (animationStart > 1 )
            animationStart = 1;
        if (animationEnd > 1 )
            animationEnd = 1;
        if (animationEnd < animationStart)
            animationEnd = animationStart;
        // Speeds below 0.1, negative ones included, are raised to 0.1 except in Loop and Default.
        if (playbackSpeed <0.1f && wrapMode != WrapMode.Loop && wrapMode != WrapMode.Default)
            playbackSpeed = 0.1f;

        if (this.animation != null && animationClip != null && wrapMode != WrapMode.Loop)
        {
			if (wrapMode != WrapMode.PingPong)
			{
				// Trimmed clip length divided by speed: a 4 s clip trimmed to 0.25–0.75 at speed 2
				// lasts 1 s. Loop and PingPong keep the Duration set on the timeline.
				Duration = (animationClip.length - ((animationStart + (1 - animationEnd)) * animationClip.length)) / Mathf.Abs(playbackSpeed);
			}
        }

        endAnimation = Firetime + Duration;
    }

    public override void FireEvent()
    {
        if (!animationClip)
            return;

        if (!animation)
            return;

        animation.wrapMode = wrapMode;

        state = animation[animationClip.name];
        if (!state)
            return;
		
        // Starts at the trimmed start. For reverse Default playback the start is counted from the
        // end, so 0.25 of a 4 s clip starts at 3 s.
        state.time = animationStart * state.length;

        if(wrapMode == WrapMode.Default && playbackSpeed<0)
        {
            state.time = state.length - animationStart * state.length;
        }

        if (crossFadeAnimation)
            animation.CrossFade(animationClip.name, 1f);
        else
            animation.Play(animationClip.name);

        state.speed = playbackSpeed;
    }

    public override void ProcessEvent(float deltaTime)
    {
        if (!animation || !animationClip || animation[animationClip.name] == null)
            return;

        if (state == null)
            state = animation[animationClip.name];

        // Restarts playback if the clip has stopped, so its state is active for the time set
        // below.
        if (!animation.isPlaying)
        {
            animation.wrapMode = wrapMode;


            if (crossFadeAnimation)
                animation.CrossFade(animationClip.name, 1f);
            else
                animation.Play(animationClip.name);

            state.speed = playbackSpeed;
        }

        // смортим, если animation проигрывается в обратную сторону WrapMode.Default
        if(wrapMode == WrapMode.Default && playbackSpeed<0)
        {
            // The timeline drives the time directly instead of the animation clock: a 4 s clip,
            // start 0.25, speed -1 and 1 s elapsed give 4 - (1 + 1) = 2 s.
            state.time = state.length - ((animationStart * state.length) + (deltaTime * Mathf.Abs(playbackSpeed)));
        }
        else
            state.time = (animationStart * state.length) + (deltaTime * playbackSpeed);

        // Sample applies the pose at once for the time just set.
        animation.Sample();
    }

    public override void UndoEvent()
    {
        StopEvent();
    }

    public override void StopEvent()
    {
        if (animation == null || animationClip == null)
            return;

        // Plays and rewinds to 0 before sampling, so the object shows the clip's first pose, then
        // stops.
        animation.Play(animationClip.name);
        if (state == null)
            state = animation[animationClip.name];
        state.time = 0;
        animation.Sample();
        animation.Stop();

    }
    public override void EndEvent()
    {
        // Relies on state cached by FireEvent or ProcessEvent. The pose is the trimmed end,
        // mirrored for reverse Default playback, while Loop and PingPong use Duration as the time.
        if(wrapMode == WrapMode.Default && playbackSpeed<0)
        {
            state.time = state.length - animationEnd * state.length;
        }else if (wrapMode != WrapMode.Loop && wrapMode != WrapMode.PingPong)
            state.time = animationEnd * state.length;
        else
            state.time = Duration;
        animation.Sample();
        animation.Stop();
    }
}
