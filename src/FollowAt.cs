using UnityEngine;

/// <summary>
/// Copies the target's world position every frame; rotation is not followed.
/// </summary>
public class FollowAt : MonoBehaviour
{
    public Transform target;

	// Update is called once per frame
	void Update ()
    {
	    if (target != null)
        {
            transform.position = target.position;
        }
	}
}
