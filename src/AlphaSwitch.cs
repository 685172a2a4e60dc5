/*
 * Shows or hides this object's renderers by setting the _Alpha float of their materials to 1 or 0;
 * the materials are gathered the first time switchON or switchOFF is called.
 */
using UnityEngine;
using System.Collections.Generic;

public class AlphaSwitch : MonoBehaviour {

	List<Material> m = new List<Material> ();
	bool first = true;

	public void regObject () {
		Object[] ob = GetComponentsInChildren(typeof(Renderer));
		for (int i=0; i<ob.Length; i++) {
			m.Add (((Renderer)ob[i]).material);
		}
	}

	public void switchON () {
		if (first) {
			first = false;
			regObject ();
		}
		foreach (Material mat in m) {
			mat.SetFloat("_Alpha", 1f);
		}
	}

	public void switchOFF () {
		if (first) {
			first = false;
			regObject ();
		}
		foreach (Material mat in m) {
			mat.SetFloat("_Alpha", 0f);
		}
	}
}
