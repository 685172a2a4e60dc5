/*
 * Animates a measuring cylinder's liquid level and colour, and runs a pouring move. The liquid
 * level is shown by setting the time of the "Fill" clip, which is paused. The colour fades toward
 * the colour that Background lists for chemicalType. A pour moves objectParent next to a target,
 * tilts it, and steps through the "Przelewanie" clip, then puts everything back. Filling,
 * colouring and moving all share the busy flag, which isBusy reports. Start has to run first,
 * because it caches the clip states and the clip length.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Cylinder : MonoBehaviour
{
    /// <summary>
    /// Optional; if set, showTracker passes it the TextManager text stored under
    /// "measuringCylinder".
    /// </summary>
    public Tracker tracker3D;
    public GameObject liquid;
    public Chemicals chemicalType;
    public Transform target;

    public Animation animCiecz;
    public Animation animPrzech;
    /// <summary>
    /// Start sets this state's speed to zero, so the clip never plays on its own and its time is
    /// set directly.
    /// </summary>
    private AnimationState aniStateFill;
    private AnimationState aniStatePour;

    /// <summary>
    /// Fraction of the Fill clip to show, where 0 hides the liquid; for example, 0.5 with a 2 s
    /// clip poses it at 1 s.
    /// </summary>
    private float level;
    private float zeroLevelTime;
    private float maxLevelTime;
    private Background bg;
    private TextManager tm;
    private FluidAnimation fa;
    /// <summary>
    /// The transform that moveTo moves, taken in Start as this object's parent.
    /// </summary>
    private Transform objectParent;
    private bool busy = false;
    private Vector3 startPosition;
    private Vector3 startRotation;
    private Transform startParent;
    /// <summary>
    /// Used in moveTo only when makeCustomRotation is true; fastAnim makes the pour clip skip
    /// further ahead.
    /// </summary>
    private Vector3 customRotation;
    private bool makeCustomRotation;
    private bool fastAnim;
    private bool subAnim;
    private Vector3 startLocalPosition;

    // Use this for initialization
    void Start () 
    {
        tm = FindObjectOfType(typeof(TextManager)) as TextManager;
        fa = GetComponentInChildren(typeof(FluidAnimation)) as FluidAnimation;
        bg = FindObjectOfType(typeof(Background)) as Background;
        objectParent = transform.parent;

        // Without animCiecz, Start returns before hideLiquid, so the liquid keeps its authored
        // visibility and aniStatePour stays unset.
        if (animCiecz != null)
        {
            aniStateFill = animCiecz["Fill"];
            aniStateFill.speed = 0.0f;
            maxLevelTime = aniStateFill.length;

            aniStatePour = animPrzech["Przelewanie"];
        }
        else return;

        // With time 0, the filling loop is skipped, the clip time becomes 0 and the renderer is
        // turned off at once.
        hideLiquid();
    }
	
	public void showTracker()
	{
		if(tracker3D != null)
			tracker3D.showTracker(tm.texts["measuringCylinder"].text);
	}
	
	public Animation getAnim()
	{	
		return animCiecz;
	}

    /// <summary>
    /// Only the first ChemicalInfo whose chemical matches is used; fa.start still runs when nothing
    /// matches.
    /// </summary>
    public void updateColor(float time)
    {
        if(bg == null) return;
        foreach(ChemicalInfo info in bg.chemicalInfo)
        {
            if( info.chemical == chemicalType )
            {
                StartCoroutine( coloring( info.color, time ) );
                break;
            }
                
        }
        if(fa != null) fa.start();
    }

    private IEnumerator coloring(Color c, float time)
    {
        float t = 0;
        // While the liquid is hidden, the fade is skipped and the final colour is applied straight
        // away.
        if(liquid.renderer.enabled)
            while (t < time)
            {
                // Each frame blends the current colour toward c, using the elapsed seconds as the
                // factor, which Lerp caps at 1.
                liquid.renderer.material.SetColor("_Color", Color.Lerp(liquid.renderer.material.GetColor("_Color"), c, t));
                if(fa != null) fa.colorizeMesh(Color.Lerp(fa.getColor(), c, t));
		
                t += Time.deltaTime;
                yield return null;
            }
        if(fa != null) fa.colorizeMesh(c);
        liquid.renderer.material.SetColor("_Color", c);
        // Clears the busy flag, as the end of filling does.
        busy = false;
    }

    /// <summary>
    /// When time is 0, the coroutine completes inside StartCoroutine, so the new level is applied
    /// before this returns.
    /// </summary>
    public void fillLiquidTo(float level, float time)
    {
        this.level = level;
        busy = true;
        StartCoroutine(filling(time));
    }

    /// <summary>
    /// Only stores the level; nothing is shown until fillLiquid runs.
    /// </summary>
    public void setLiqidLevel(float level)
    {
        this.level = level;
    }

    public void fillLiquid(float time)
    {
        busy = true;
        StartCoroutine( filling(time) );
    }

    private IEnumerator filling(float time)
    {
        float t = 0;

        if( animCiecz != null )
        {
            animCiecz.Play();

            // The renderer is turned on before the animation, so a rising level is visible, and
            // turned off only after a drain to 0 ends.
            if( level > 0 ) liquid.renderer.enabled = true;

            while (t < time)
            {
                aniStateFill.time = Mathf.Lerp(aniStateFill.time, level * maxLevelTime, t);
                t += Time.deltaTime;
                yield return null;
            }

            // Snaps to the exact target; level 0.25 with a 4 s clip gives 1 s.
            aniStateFill.time = level * maxLevelTime;

            if(level == 0 ) liquid.renderer.enabled = false;
        }
        else
        {
            if(level == 0 ) liquid.renderer.enabled = false;
            else liquid.renderer.enabled = true;
        }

        busy = false;
        yield return null;
    }

    public void changeLiquidColor(Color c)
    {
        liquid.renderer.material.SetColor("_Color", c);
    }

    public void showLiquid()
    {
        fillLiquidTo(1, 0.0f);
    }

    public void hideLiquid()
    {
        fillLiquidTo(0, 0.0f);
    }

    public void moveToTarget( Transform target )
    {
        busy = true;
        List<Transform> list = new List<Transform>();
        list.Add(target);

        StartCoroutine(moveTo(list, 0.5f));    
    }

    private IEnumerator moveTo(List<Transform> targets, float time)
    {
        // Saves the parent and local position for the restore at the end, then reparents so the
        // lerps run in the target's local space.
        startLocalPosition = objectParent.localPosition;
        startParent = objectParent.parent;
        objectParent.parent = targets[0].parent;

        // Local position in the new parent's space; the return trip heads back to this point.
        startPosition = objectParent.localPosition;
        // Default tilt of 215 degrees about local z.
        Vector3 v3 = objectParent.localEulerAngles;
        v3.x = 0;
        v3.z = 215;
        v3.y = 0;
        if( makeCustomRotation )
            objectParent.localEulerAngles = customRotation;
        else
            objectParent.localEulerAngles = v3;

        float t = 0.0f;
        animPrzech.Play("Przelewanie");

        while (t < time)
        {
            t += Time.deltaTime;

            objectParent.localPosition = Vector3.Lerp(objectParent.localPosition, targets[0].localPosition, t / time);

            yield return null;
        }

        objectParent.localPosition = targets[0].localPosition;

        while( aniStatePour.normalizedTime < 0.28666666f ) yield return null;
        // Once the pour clip passes the first mark, it jumps ahead; fastAnim jumps further,
        // leaving less of the clip to play.
        if( fastAnim ) aniStatePour.normalizedTime = 0.5733333f;
        else aniStatePour.normalizedTime = 0.37333333f;

        while( aniStatePour.normalizedTime < 0.46666667f ) yield return null;
        // At the next mark, the pour sound plays and a Crystallizer on the target starts its
        // liquid animation.
        if( tm != null ) tm.playSfx(SFXType.Pour);
        Crystallizer cry = targets[0].gameObject.GetComponent(typeof(Crystallizer)) as Crystallizer;

        if(cry != null)
            cry.liquid.startAnimate(AnimationType.StopOnEnd, 1.0f);

        while( aniStatePour.normalizedTime < 0.72f ) yield return null;
            // Resets the timer for the half-second return move.
            t = 0;

        while (t < time)
        {
            t += Time.deltaTime;
            objectParent.localPosition = Vector3.Lerp(objectParent.localPosition, startPosition, t / time);
            yield return null;
        }

        // Waits for the pour clip to finish before putting the cylinder back.
        while( animPrzech.isPlaying )
            yield return null;

        tm.playSfx(SFXType.PutDownBottle);
        objectParent.localPosition = startPosition;
        // Restores the original parent, zero rotation and the saved local position, in that order.
        objectParent.parent = startParent;
        objectParent.localEulerAngles = Vector3.zero;
        objectParent.localPosition = startLocalPosition;
        busy = false;
    }

	public bool isBusy()
	{
		return busy;
	}
}
