/*
 * Animates one float shader property, named by propertyName, on the materials of this object's
 * renderers and its children's. Start collects the materials once. fadeOUT ramps the value from 0
 * to 1 and fadeIN from 1 to 0, each over timeValue seconds, and each writes the exact end value
 * when its loop finishes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AdjustProperty : MonoBehaviour {

	public string propertyName;
	public float timeValue;

	/// <summary>
	/// Filled only in Start; a fade started before Start has run writes to no materials.
	/// </summary>
	List<Material> m = new List<Material> ();

	// Use this for initialization
	void Start () {
		Object[] ob = GetComponentsInChildren(typeof(Renderer));
		for (int i=0; i<ob.Length; i++) {
			m.Add (((Renderer)ob[i]).material);
		}
	}
	

	
	public void fadeOUT(){
		StartCoroutine (propertyIN());
	}

	IEnumerator propertyIN () {
		float time = 0f;
		// The loop uses elapsed/timeValue as the lerp factor: with timeValue 2 and 0.5 s elapsed
		// it writes 0.25.
		while (time<timeValue) {
			foreach (Material m in this.m) {
				m.SetFloat(propertyName, Mathf.Lerp(0f,1f,time/timeValue));
			}
			yield return null;
			time+=Time.deltaTime;
		}
		foreach (Material m in this.m) {
			m.SetFloat(propertyName, 1f);
		}
	}

	public void fadeIN(){
		StartCoroutine (propertyOUT());
	}

	IEnumerator propertyOUT () {
		float time = 0f;
		while (time<timeValue) {
			foreach (Material m in this.m) {
				m.SetFloat(propertyName, Mathf.Lerp(1f,0f,time/timeValue));
			}
			yield return null;
			time+=Time.deltaTime;
		}
		foreach (Material m in this.m) {
			m.SetFloat(propertyName, 0f);
		}
	}


}
