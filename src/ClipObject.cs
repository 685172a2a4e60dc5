/*
 * Animates the _Cutoff float on child renderer materials with fixed-length ramps. clipIN goes from
 * 1 to 0 over 1.26 s, clipOUT from 0 to 1 over 0.5 s, and prof_clipIN from 1 to 0 over 1 s.
 * hatchway_clipIN goes from 0 to 1 and hatchway_clipOUT from 1 to 0, each over 0.2 s. Each
 * coroutine writes the exact end value after its loop.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ClipObject : MonoBehaviour {

	/// <summary>
	/// Filled in Start; every ramp writes to each entry, so a ramp started before Start changes
	/// nothing.
	/// </summary>
	List<Material> m = new List<Material> ();


	// Use this for initialization
	void Start () {
		Object[] ob = GetComponentsInChildren(typeof(Renderer));
		for (int i=0; i<ob.Length; i++) {
				m.Add (((Renderer)ob[i]).material);
			}
	}

	/// <summary>
	/// All ramps write the same property, so starting one while another is running makes both write
	/// _Cutoff every frame until each ends.
	/// </summary>
	public void clipIN(){
		StartCoroutine (clipTextureIN());
	}

	IEnumerator clipTextureIN () {
		float time = 0f;
		while (time<1.26) {
			foreach (Material m in this.m) {
				// Example: at 0.63 s the factor is 0.5, so 1 - 0.5 = 0.5 is written.
				m.SetFloat("_Cutoff", 1f-Mathf.Lerp(0f,1f,time/1.26f));
			}
			yield return null;
			time+=Time.deltaTime;		
		}
		foreach (Material m in this.m) {
			m.SetFloat("_Cutoff", 0f);
		}
	}

	public void clipOUT(){
		StartCoroutine (clipTextureOUT());
	}

	IEnumerator clipTextureOUT () {
		float time = 0f;

		while (time<0.5) {
			foreach (Material m in this.m) {
				m.SetFloat("_Cutoff", Mathf.Lerp(0f,1f,time/0.5f));
			}

			yield return null;
			time+=Time.deltaTime;		
		}

		foreach (Material m in this.m) {
			m.SetFloat("_Cutoff", 1f);
		}
	}

	public void prof_clipIN(){
		StartCoroutine (prof_clipTextureIN());
	}

	IEnumerator prof_clipTextureIN () {
		float time = 0f;
		while (time<1f) {
			foreach (Material m in this.m) {
				m.SetFloat("_Cutoff", 1f-Mathf.Lerp(0f,1f,time/1f));
			}
			yield return null;
			time+=Time.deltaTime;		
		}
		foreach (Material m in this.m) {
			m.SetFloat("_Cutoff", 0f);
		}
	}

	public void hatchway_clipIN(){
		StartCoroutine (hatchway_clipTextureIN());
	}

	IEnumerator hatchway_clipTextureIN () {
		float time = 0f;
		while (time<0.2) {
			foreach (Material m in this.m) {
				m.SetFloat("_Cutoff", Mathf.Lerp(0f,1f,time/0.2f));
			}
			yield return null;
			time+=Time.deltaTime;		
		}
		foreach (Material m in this.m) {
			m.SetFloat("_Cutoff", 1f);
		}
	}


	public void hatchway_clipOUT(){
		StartCoroutine (hatchway_clipTextureOUT());
	}

	IEnumerator hatchway_clipTextureOUT () {
		float time = 0f;
		while (time<0.2) {
			foreach (Material m in this.m) {
				m.SetFloat("_Cutoff", 1f-Mathf.Lerp(0f,1f,time/0.2f));
			}
			yield return null;
			time+=Time.deltaTime;		
		}
		foreach (Material m in this.m) {
			m.SetFloat("_Cutoff", 0f);
		}
	}

}
