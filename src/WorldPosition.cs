/*
 * Feeds the target's world y into the _WorldY float of the materials under this object each frame,
 * until stopTracking sets them to -1000 and freezes them there.
 */
using UnityEngine;
using System.Collections.Generic;

public class WorldPosition : MonoBehaviour 
{
	public Transform target;

    List<Material> mats = new List<Material>();
    bool block = false;


	// Use this for initialization
	void Start () 
    {
        // Materials are gathered once at Start, so renderers added later are not updated.
        Object[] renderers = GetComponentsInChildren(typeof (Renderer));

	    foreach (Renderer pRen in renderers)
            mats.Add(pRen.material);
	}
	
	// Update is called once per frame
	void Update () 
    {
	    if (block)
	        return;

        foreach (Material pM in mats) 
			pM.SetFloat("_WorldY", target.position.y);

    }

    void stopTracking()
    {
        block = true;

        foreach (Material pM in mats)
            pM.SetFloat("_WorldY", -1000);


    }


}
