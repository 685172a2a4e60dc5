/*
 * Holds a wanted aspect ratio field, defaulting to 16:9, and static camera fields.
 */
using UnityEngine;

public class AspectUtility : MonoBehaviour {

	public float _wantedAspectRatio = 16f/9f;
	
	static float wantedAspectRatio;
	static Camera[] cameras;
	static Camera cam1;
	static Camera backgroundCam;
	
}
