/*
 * Drives the _Blend float on all child renderer materials over half a second: upward in blend and
 * downward in unblend.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BlendAnimation : MonoBehaviour {

	List<Material> m = new List<Material> ();
	
	// Use this for initialization
	void Start () {
		Object[] ob = GetComponentsInChildren(typeof(Renderer));
		for (int i=0; i<ob.Length; i++) {
			m.Add (((Renderer)ob[i]).material);
		}
	}
	
	public void blend(){
		StartCoroutine (blendTexture());
	}
	IEnumerator blendTexture () {
		float time = 0f;
		while (time<0.5) {
			foreach (Material m in this.m) {
				m.SetFloat("_Blend", Mathf.Lerp(0f,1f,time/0.5f));
			}
			yield return null;
			time+=Time.deltaTime;		
		}
	}


	public void unblend(){
		StartCoroutine (unblendTexture());
	}
	IEnumerator unblendTexture () {
		float time = 0f;
		while (time<0.5) {
			foreach (Material m in this.m) {
				// 1 - Lerp(0,1,t) runs from 1 toward 0; at 0.2 s elapsed it writes 1 - 0.4 = 0.6.
				m.SetFloat("_Blend", 1f-Mathf.Lerp(0f,1f,time/0.5f));
			}
			yield return null;
			time+=Time.deltaTime;		
		}
	}

}
