/*
 * Shows a test tube's liquid, its fill level and its chemical color. The level is drawn by holding
 * the "Take 001" clip at speed 0 and setting its time to (1 − level) × zeroLevelTime, so level 1
 * is time 0 and level 0 is the clip's end. Flask calls updateColor and fillLiquid after pouring,
 * and both coroutines clear busy when done.
 */
using UnityEngine;
using System.Collections;

public class TestTube : MonoBehaviour
{
    public GameObject liquid;
    public Chemicals chemicalType;
    public Transform target;

    private Animation anim;
    private AnimationState aniState;
    private float level;
    private float zeroLevelTime, maxLevelTime;
    private Background bg;
    private bool busy = false;
    private string chemName;

    // Use this for initialization
    void Start()
    {
        bg = FindObjectOfType(typeof(Background)) as Background;
        anim = GetComponentInChildren(typeof(Animation)) as Animation;

        // With no Animation child, Start stops here and the liquid is not hidden at start.
        if (anim == null)
            return;

        aniState = anim["Take 001"];
        aniState.speed = 0f;
        zeroLevelTime = aniState.length;

        hideLiquid();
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
                chemName = info.showName;
                StartCoroutine(coloring(info.color, time));
                break;
            }
        }
    }

    IEnumerator coloring(Color c, float time)
    {
        float steeper = 0f;

        // A hidden liquid takes the new color at once; a visible one fades, with steeper also used
        // as the clamped Lerp factor.
        if (liquid.renderer.enabled)
        {
            while (steeper < time)
            {
                liquid.renderer.material.SetColor("_Color",Color.Lerp(liquid.renderer.material.GetColor("_Color"), c, steeper));
                steeper += Time.deltaTime;
                yield return null;
            }
        }
        
        liquid.renderer.material.SetColor("_Color", c);
        
        busy = false;
    }

    public void fillLiquidTo(float level, float time)
    {
        this.level = level;
        busy = true;
        StartCoroutine(filling(time));
    }

    public void setLiqidLevel(float level)
    {
        this.level = level;
    }

    /// <summary>
    /// Uses the level last set by fillLiquidTo or setLiqidLevel.
    /// </summary>
    public void fillLiquid(float time)
    {
        busy = true;
        StartCoroutine(filling(time));
    }

    IEnumerator filling(float time)
    {
        float steeper = 0f;
        if (anim != null)
        {
            anim.Play();
            if (level > 0)
                liquid.renderer.enabled = true;
            while (steeper < time)
            {
                // Example: level 0.25 on a 2 s clip aims at time 1.5 s.
                aniState.time = Mathf.Lerp(aniState.time, (1f - level) * zeroLevelTime, steeper);
                steeper += Time.deltaTime;
                yield return null;
            }

            aniState.time = (1f - level) * zeroLevelTime;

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
        
        busy = false;
        yield return null;
    }

    public void changeLiquidColor(Color c)
    {
        liquid.renderer.material.SetColor("_Color",c);
    }

    public void showLiquid()
    {
        // A time of 0 skips the loop in filling and sets the level at once.
        fillLiquidTo(1f, 0f);
    }

    public void hideLiquid()
    {
        fillLiquidTo(0f, 0f);
    }

    public bool isBusy()
    {
        return busy;
    }
}
