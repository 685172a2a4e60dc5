/*
 * Sets the camera's orthographic size from an aspect ratio. Below the screen's own aspect it
 * becomes floor(aspect*100)/100 divided by the screen aspect; otherwise it is 1.
 */
using UnityEngine;

public class ARCamera : MonoBehaviour {
	
	public void updateCameraSize(float aspect) {
		
		float arBaseAspect = 1f * Screen.width/Screen.height;
		
		//If visible part larger than marker
		if (aspect < arBaseAspect) {
			camera.orthographicSize = (Mathf.Floor(aspect*100))/100/arBaseAspect;
		} else {
			camera.orthographicSize = 1;
		}
	}
	
}
