/*
 * Each LateUpdate eases this transform's rotation. While handler is true, it turns toward a base
 * orientation (forward along world up, tilted 20 degrees about X) combined with the rotation Euler
 * angles. Otherwise it returns to the local rotation captured in Start.
 */
using UnityEngine;

public class RotationHandler : MonoBehaviour {

	public Vector3 rotation;
	public bool handler;
	Quaternion startRot;

	void Start () {
		startRot = transform.localRotation;

	}

	void LateUpdate () {
		Quaternion up = Quaternion.LookRotation(new Vector3(0,1,0),new Vector3(0,0,1))*Quaternion.Euler(new Vector3(20,0,0))*Quaternion.Euler(rotation);

		if (handler) {			
			// A Slerp factor of deltaTime*4 gives exponential easing: at 60 fps each frame closes
			// about 6.7% of the remaining angle.
			transform.rotation = Quaternion.Slerp (transform.rotation, up, Time.deltaTime * 4);
		} else {
			transform.localRotation = Quaternion.Slerp (transform.localRotation, startRot, Time.deltaTime * 4);
		}
	}

	/// <summary>
	/// Sums the Z Euler angle of every ancestor up to the root.
	/// </summary>
	float getUpZ() {
		Transform t = transform.parent;
		float f = 0f;
		while(t != null){
			f+=t.eulerAngles.z;
			t = t.parent;
		}
		return f;
	}

}
