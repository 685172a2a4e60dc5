/*
 * Every frame, turns this object to face target.
 */
using UnityEngine;

public class LookAt : MonoBehaviour
{
    public Transform target;

	void Update() 
	{ 
		transform.LookAt( target );
	}
}
