/*
 * Carries the tablet to a target transform after a delay along a raised arc, optionally turning it
 * to the target's rotation or to a given one. Each move call sets busy and the rotation flags,
 * then starts moveTo, which resets them at the end.
 */
using UnityEngine;
using System.Collections;

public class Tablet : MonoBehaviour
{
    private bool busy = false;
    private bool isCustomRotation = false;
    private Vector3 customRotation;

    private bool rot = true;
    
    public void moveToTarget(Transform target, float delay)
    {
        busy = true;
        rot = true;
        StartCoroutine(moveTo(target, 1.0f, delay));
    }

    public void moveToTarget(Transform target, Vector3 rot, float delay)
    {
        busy = true;
        this.rot = false;
        customRotation = rot;
        isCustomRotation = true;
        StartCoroutine(moveTo(target, 1.0f, delay));
    }

    public void moveToTargetWithoutRotation(Transform target, float delay)
    {
        busy = true;
        rot = false;
        StartCoroutine(moveTo(target, 1.0f, delay));
    }

    IEnumerator moveTo(Transform target, float time, float delay)
    {
        yield return new WaitForSeconds(delay);

        transform.parent = target.parent;
        // The midpoint between start and target, lifted 0.3 units, is the top of the arc.
        Vector3 center = Vector3.Lerp(transform.localPosition, target.localPosition, 0.5f);
        center.y += 0.3f;
        
        float steeper = 0f;
        while (steeper < (time / 2))
        {
            steeper += Time.deltaTime;
            transform.localPosition = Vector3.Lerp(transform.localPosition, center, steeper / (time / 2));
            yield return null;
        }

        steeper = 0f;
        // This phase runs for the full time, but the factor steeper/(time/2) reaches 1 after half
        // of it; the position then stays at the target until the snap below.
        while (steeper < time)
        {
            steeper += Time.deltaTime;
            transform.localPosition = Vector3.Lerp(transform.localPosition, target.localPosition, steeper / (time / 2));
            if (rot)
                transform.localEulerAngles = Vector3.Lerp(transform.localEulerAngles, target.localEulerAngles, steeper / (time/2));
            else if (isCustomRotation)
                transform.localEulerAngles = Vector3.Lerp(transform.localEulerAngles, customRotation, steeper / (time / 2));
            yield return null;
        }

        transform.localPosition = target.localPosition;
        if (rot)
            transform.localEulerAngles = target.localEulerAngles;
        else if (isCustomRotation)
            transform.localEulerAngles = customRotation;

        // Reset so a later plain move turns to the target's rotation again.
        isCustomRotation = false;
        rot = true;
        busy = false;
    }

    public bool isBusy()
    {
        return busy;
    }
}
