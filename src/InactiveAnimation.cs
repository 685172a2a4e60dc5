/*
 * Fades this object's renderer materials from a half-transparent grey to fully transparent over
 * about one second. It then calls unlinkDuplicat on the Marker passed to init and destroys this
 * GameObject at once.
 */
using UnityEngine;
using System.Collections;

public class InactiveAnimation : MonoBehaviour {

	private Object[] renderers;
	private Marker marker;

	public void init (Marker m) {
	
		marker = m;
		renderers = GetComponentsInChildren (typeof(Renderer));
		StartCoroutine (fadeOut ());
	}
	
	IEnumerator fadeOut () {
		float time = 0f;

		Color start = new Color(0.4f,0.4f,0.4f,0.5f);
		Color stop = new Color (0.4f,0.4f,0.4f,0f);

		while (time<1) {
			Color lerp = Color.Lerp(start, stop, time);

			foreach (Renderer r in renderers) {
				for(int i=0; i<r.materials.Length; i++) {
					r.materials [i].color = lerp;
				}
			}

			yield return null;
			time+=Time.deltaTime;
		}
		clean ();
	}

	/// <summary>
	/// Public so the fade can be cut short; init must have run first, because marker is only set
	/// there.
	/// </summary>
	public void clean () {
		StopAllCoroutines();
		marker.unlinkDuplicat ();
		DestroyImmediate (gameObject);
	}
}
