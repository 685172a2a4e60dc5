/*
 * Drives a pouring flask. A move call sets busy and options such as customRotation or fastAnim,
 * then starts the moveTo coroutine. That coroutine reparents objectParent next to the first target
 * and steps the flask's "Pour" clip through its phases. At the pour point it fills any TestTube on
 * a target and any stored Cylinder, then returns the flask and clears the options and busy.
 * updateColor looks the flask's chemical up in Background, shows its tracker label and fades the
 * liquid in the child FluidAnimation to the chemical's color.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Flask : MonoBehaviour
{
    public Chemicals chemicalType;
    public Tracker tracker;
    public Transform objectParent;

    private Animation anim;
    private AnimationState aniState;
    private TextManager tm;
    private Background bg;
    private FluidAnimation fa;

    private bool busy = false;
    private string chemName;
    private Vector3 startPosition, startRotation;
    private Transform startParent;
    /// <summary>
    /// Set only by moveToTarget(Cylinder); moveTo fills this cylinder at the first pour point and
    /// resets it to null at the end.
    /// </summary>
    private Cylinder tmpCylinder = null;
    private Vector3 customRotation;
    private bool makeCustomRotation = false;
    /// <summary>
    /// fastAnim chooses the later resume point in the first pour and is reset when moveTo ends.
    /// </summary>
    private bool fastAnim = false, subAnim = false;
    /// <summary>
    /// Local position before reparenting, restored as the last placement step of moveTo.
    /// </summary>
    private Vector3 startLocalPosition;

	// Use this for initialization
    void Start()
    {
        tm = FindObjectOfType(typeof(TextManager)) as TextManager;
        bg = FindObjectOfType(typeof(Background)) as Background;
        fa = GetComponentInChildren(typeof(FluidAnimation)) as FluidAnimation;

        anim = GetComponentInChildren(typeof(Animation)) as Animation;

        // Without an Animation child, Start returns here and aniState stays unset.
        if (anim == null)
            return;

        aniState = anim["Pour"];
        aniState.speed = 1f;
    }

    public Animation getAnim()
    {
        return anim;
    }

    public void updateColor(float time)
    {
        if (bg == null)
            return;

        foreach (ChemicalInfo info in bg.chemicalInfo)
        {
            if (info.chemical == chemicalType)
            {
                // The display name comes from TextManager under the info's showName key; a null
                // text falls back to the key itself.
                chemName = tm.texts[info.showName].text;
                if (chemName == null)
                    chemName = info.showName;
                // Only the first matching entry is used; with no match no fade starts and chemName
                // keeps its previous value.
                StartCoroutine(coloring(info.color, time));
                break;
            }
        }

        if (tracker != null)
        {
            tracker.showTracker(chemName);
            tm.playSfx(SFXType.Marker3D, true);
        }

        if (fa != null)
            fa.start();
    }

    IEnumerator coloring(Color c, float time)
    {
        // steeper counts seconds and is also the Lerp factor, which Unity clamps to 1: with time 2
        // the color reaches c after one second and holds there for the next second.
        float steeper = 0;
        while (steeper < time)
        {
            if (fa != null) fa.colorizeMesh(Color.Lerp(fa.getColor(), c, steeper));
            steeper += Time.deltaTime;
            yield return null;
        }
        
        if (fa != null) fa.colorizeMesh(c);

        // Clearing busy here means a color fade and a move share one flag.
        busy = false;
    }

    public void changeLiquidColor(Color c)
    {
        fa.colorizeMesh(c);
    }

    public void moveToTarget(Transform target)
    {
        busy = true;
        List<Transform> targets = new List<Transform>();
        targets.Add(target);
        StartCoroutine(moveTo(targets, 0.5f));
    }
    
    /// <summary>
    /// The custom rotation flags are set before the move starts and cleared when it ends, so later
    /// plain moves use the normal pour angle.
    /// </summary>
    public void moveToTarget(Transform target, Vector3 rotation)
    {
        makeCustomRotation = true;
        customRotation = rotation;
        moveToTarget(target);
    }

    public void moveToTargetFast(Transform target, Vector3 rotation)
    {
        fastAnim = true;
        makeCustomRotation = true;
        customRotation = rotation;
        moveToTarget(target);
    }

    public void moveToTargets(List<Transform> targets)
    {
        busy = true;
        StartCoroutine(moveTo(targets, 0.5f));
    }

    public void moveToTarget(Cylinder cyl)
    {
        tmpCylinder = cyl;
        moveToTarget(cyl.target, new Vector3(0f, 0f, 45f));
    }

    #region Animations
    IEnumerator moveTo(List<Transform> targets, float time)
    {
        // Assigning a parent keeps the world position, so startPosition is the flask's current
        // spot expressed in the first target's parent space, the point the final lerp returns to.
        startLocalPosition = objectParent.localPosition;
        startParent = objectParent.parent;
        objectParent.parent = targets[0].parent;
        startPosition = objectParent.localPosition;

        Vector3 v3 = objectParent.localEulerAngles;
        v3.x = 0f;
        v3.z = 215f;
        v3.y = 0;
        if (makeCustomRotation)
            objectParent.localEulerAngles = customRotation;
        else
            objectParent.localEulerAngles = v3;

        float steeper = 0f;


        anim.Play("Pour");
        // Each frame lerps from the current position with factor steeper/time, closing in quickly;
        // the assignment after the loop snaps exactly onto the target.
        while (steeper < time)
        {
            steeper += Time.deltaTime;
            objectParent.localPosition = Vector3.Lerp(objectParent.localPosition, targets[0].localPosition, steeper / time);
            yield return null;
        }
        objectParent.localPosition = targets[0].localPosition;



        // Waits until 0.2867 of the clip has played, then jumps ahead to 0.3733, or to 0.5733 for
        // fast moves, skipping the stretch between.
        while (aniState.normalizedTime < 0.28666666f)
            yield return null;
        if (fastAnim)
            aniState.normalizedTime = 0.5733333f;
        else
            aniState.normalizedTime = 0.37333333f;
        if (tm != null)
            tm.playSfx(SFXType.Pour);
        // Once the clip reaches 0.4667 of its length the liquid is delivered: a TestTube on the
        // target and any stored cylinder are recolored and filled over one second.
        while (aniState.time < (aniState.length * 0.46666667f))
            yield return null;
        TestTube tt = (targets[0].gameObject.GetComponent(typeof(TestTube)) as TestTube);

        if (tt != null)
        {
            tt.updateColor(1f);
            tt.fillLiquid(1f);
        }

        if (tmpCylinder != null)
        {
            tmpCylinder.updateColor(1f);
            tmpCylinder.fillLiquid(1f);
        }

        // The rest of the pour plays to 0.72 before the next target or the return.
        while (aniState.normalizedTime < 0.72f)
            yield return null;
            

        for (int i = 1; i < targets.Count; i++)
        {
            // For each further target the clip is frozen at 0.24 while moving, then resumed and
            // run through the same phases, without the fast jump or the cylinder fill.
            aniState.speed = 0f;
                aniState.normalizedTime = 0.24f;
            steeper = 0f;
            while (steeper < time)
            {
                steeper += Time.deltaTime;
                objectParent.localPosition = Vector3.Lerp(objectParent.localPosition, targets[i].localPosition, steeper / time);
                yield return null;
            }

                aniState.speed = 1f;
            objectParent.localPosition = targets[i].localPosition;

            while (aniState.time < (aniState.length * 0.28666666f))
                yield return null;
            aniState.normalizedTime = 0.37333333f;
            if (tm != null)
                tm.playSfx(SFXType.Pour);
            while (aniState.time < (aniState.length * 0.46666667f))
                yield return null;
            
            tt = (targets[i].gameObject.GetComponent(typeof(TestTube)) as TestTube);

            if (tt != null)
            {
                tt.updateColor(1f);
                tt.fillLiquid(1f);
            }
            while (aniState.normalizedTime < 0.72f)
                yield return null;
        }

        steeper = 0f;
        while (steeper < time)
        {
            steeper += Time.deltaTime;
            objectParent.localPosition = Vector3.Lerp(objectParent.localPosition, startPosition, steeper / time);
            yield return null;
        }

        // The flask is only put down after the Pour clip stops playing.
        while (anim.isPlaying)
            yield return null;

        tm.playSfx(SFXType.PutDownBottle);
        objectParent.localPosition = startPosition;
        objectParent.parent = startParent;
        // Rotation is zeroed in the original parent rather than restored to its value before the
        // move.
        objectParent.localEulerAngles = Vector3.zero;

        objectParent.localPosition = startLocalPosition;
        tmpCylinder = null;
        fastAnim = false;
        // Clearing the options makes the next plain moveToTarget use the default 215 degree z
        // rotation.
        makeCustomRotation = false;

        busy = false;
    }
    #endregion

    public bool isBusy()
    {
        return busy;
    }
}
