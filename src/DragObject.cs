using UnityEngine;

/// <summary>
/// No-camera mode: while pressed (OnPress) with mouse button 0 held, the object follows the mouse in x, y.
/// </summary>
public class DragObject : MonoBehaviour {

	private bool pressed;

	void OnPress(bool isDown) {
		pressed = isDown;
	}

	void Update() {
		if (!pressed || !Input.GetMouseButton(0)) return;
		Vector3 p = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		transform.position = new Vector3(p.x, p.y, transform.position.z);
	}
}
