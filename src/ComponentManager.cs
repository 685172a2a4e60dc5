/*
 * Enables or disables one component, looked up by its type name, on a chosen GameObject; nothing
 * happens if no such MonoBehaviour is found.
 */
using UnityEngine;

public class ComponentManager : MonoBehaviour {

	// ACTIVATE / DEACTIVATE COMPONENT

	public GameObject gameObject;
	public string scriptName;

	/// <summary>
	/// gameObject here is the public field above, which hides the inherited property, so the lookup
	/// runs on the assigned object and not on this one.
	/// </summary>
	public void activate () {
		MonoBehaviour mb = gameObject.GetComponent(scriptName) as MonoBehaviour;
		if (mb != null) {
			mb.enabled=true;
		}
	}

	public void deactivate () {
		MonoBehaviour mb = gameObject.GetComponent(scriptName) as MonoBehaviour;
		if (mb != null) {
			mb.enabled=false;
		}
	}
}
