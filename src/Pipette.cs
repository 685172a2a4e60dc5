/*
 * Moves a pipette along a path of targets, changes its liquid level at the last one and brings it
 * back. A moveTo overload records the level, an optional Bottle and fastBusy, then starts
 * moveToTargets. That coroutine opens the bottle, travels out and runs filling, waiting for it
 * through subAnim. It then closes the bottle, retraces the path and restores the parent. The
 * "Suck" clip is never played at speed; filling sets its time directly so that it shows the liquid
 * level.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Pipette : MonoBehaviour
{
    public Transform objectParent;
    public Animation anim;
    public Renderer liquid;

    private Bottle targetBottle;
    private bool busy;
    private float level;
    private AnimationState aniState;
    private bool fastBusy = false;
    public Tracker tracker3D;
    private TextManager tm;
    private bool subAnim = false;
    
    public void showTracker()
    {
        if (tracker3D != null)
        {
            tracker3D.showTracker(tm.texts["pipette"].text);
            tm.playSfx(SFXType.Marker3D, true);
        }
    }

	// Use this for initialization
    void Start()
    {
        tm = FindObjectOfType(typeof(TextManager)) as TextManager;

        // The clip is parked at its end with speed 0; filling maps level 1 to time 0 and level 0
        // to the full length.
        aniState = anim["Suck"];
        aniState.speed = 0f;
        anim.Play(aniState.name);
        aniState.time = aniState.length;

        liquid.enabled = false;
    }

    public void moveTo(Transform target, Bottle bot, float level)
    {
        List<Transform> targets = new List<Transform>();
        targets.Add(target);
        fastBusy = false;
        moveTo(targets, bot, level);
    }

    public void moveTo(Transform target, float level, bool fastBusy)
    {
        List<Transform> targets = new List<Transform>();
        targets.Add(target);
        this.fastBusy = fastBusy;
        moveTo(targets, null, level);
    }

    /// <summary>
    /// busy stays true until moveToTargets finishes, or until filling ends when fastBusy is set.
    /// </summary>
    public void moveTo(List<Transform> targets, Bottle bot, float level)
    {
        busy = true;
        this.level = level;
        targetBottle = bot;
        StartCoroutine(moveToTargets(targets));
    }

    IEnumerator moveToTargets(List<Transform> targets)
    {
        Vector3 startLocalPosition = objectParent.localPosition;

        Transform startParent = objectParent.parent;
        objectParent.parent = targets[0].parent;
        Vector3 startPosition = objectParent.localPosition;

        if (targetBottle != null)
            targetBottle.openBottle();

        float time = 1.5f;
        float steeper;


        for (int i = 0; i < targets.Count; i++)
        {
            steeper = 0f;
            // Each leg lasts 1.2 s while the lerp factor is steeper/1.5, so the pipette closes in
            // on each target without snapping to it.
            while (steeper < (time * 0.8f))
            {
                steeper += Time.deltaTime;
                objectParent.localPosition = Vector3.Lerp(objectParent.localPosition, targets[i].localPosition, steeper / time);
                yield return null;
            }
        }

        // filling clears subAnim, which holds the coroutine here until the level change ends.
        subAnim = true;

        
        if (targetBottle != null)
            fill(targetBottle.getColor());
        else
            fill();
        
        while (subAnim)
            yield return null;

        if (targetBottle != null)
            targetBottle.closeBottle();

        if (targets.Count >= 2)
        {
            // The way back revisits the targets from the second last to the first, 1.05 s each,
            // before heading to startPosition.
            for (int i = targets.Count-2; i >= 0; i--)
            {
                steeper = 0f;
                while (steeper < (time * 0.7f))
                {
                    steeper += Time.deltaTime;
                    objectParent.localPosition = Vector3.Lerp(objectParent.localPosition, targets[i].localPosition, steeper / time);
                    yield return null;
                }
            }
        }

        steeper = 0f;
        while (steeper < time)
        {
            steeper += Time.deltaTime;
            objectParent.localPosition = Vector3.Lerp(objectParent.localPosition, startPosition, steeper / time);
            yield return null;
        }

                objectParent.localPosition = startPosition;
                objectParent.parent = startParent;
                objectParent.localPosition = startLocalPosition;

        busy = false;
    }

    public void fill(Color c)
    {
        liquid.material.color = c;
        fill();
    }

    public void fill()
    {
        StartCoroutine(filling(1f));
    }

    public bool isBusy()
    {
        return busy;
    }

    IEnumerator filling(float time)
    {
        float steeper = 0f;
        // The pour sound plays only when emptying to level 0.
        if (level == 0)
            tm.playSfx(SFXType.PipettePour);
        if (anim != null && aniState != null)
        {
            if (level > 0)
                liquid.renderer.enabled = true;
            // fastBusy shortens the level change to 0.7 of time; the assignment after the loop
            // sets the exact level.
            while (steeper < (fastBusy ? time * 0.7f : time))
            {
                aniState.time = Mathf.Lerp(aniState.time, (1f - level) * aniState.length, steeper);
                steeper += Time.deltaTime;
                yield return null;
            }

            aniState.time = (1f - level) * aniState.length;

            if (level == 0)
                liquid.renderer.enabled = false;
        }
        else
        {
            if (level == 0)
                liquid.renderer.enabled = false;
            else
                liquid.renderer.enabled = true;
        }

        yield return null;
        // With fastBusy the pipette reports free here, while moveToTargets is still carrying it
        // back.
        if (fastBusy)
            busy = false;
        subAnim = false;
    }
}
