/*
 * Plays a flipbook of GameObjects by enabling one renderer per frame and disabling the one before,
 * tinting each frame with the colour last passed to colorizeMesh. Once and StopOnEnd run forward
 * through meshes, and any other type runs backward.
 */
using UnityEngine;

using System.Collections;

public class MeshAnimation : MonoBehaviour {
	
	public GameObject[] meshes;
	public bool showFirstFrame;
	
	private AnimationType type;
	private float animationTime;
	
	private Color actualColor;
	
	void Start () {
		init();
	}
	
	public void init () {
		foreach (GameObject mesh in meshes) {
			mesh.renderer.enabled = false;
		}
		
		// Needs at least one mesh when showFirstFrame is set.
		if (showFirstFrame == true)
			meshes[0].renderer.enabled = true;
	}
	
	public void startAnimate () {
		type = AnimationType.Once;
		StartCoroutine(animate());
	}
	
	public void startAnimate (AnimationType at) {
		type = at;
		StartCoroutine(animate());
	}
	
	public void startAnimate (AnimationType at, float aTime) {
		type = at;
		animationTime = aTime;
		StartCoroutine(animate());
	}
	
	IEnumerator animate () {
		if (type == AnimationType.Once || type == AnimationType.StopOnEnd) {  // uruchamia sie w kolejnosci zdefiniowanej w tabeli meshes[] raz
			for (int i = 0; i < meshes.Length; i++) {
				meshes[i].renderer.enabled = true;
				meshes[i].renderer.material.color = actualColor;
				
				if (i > 0) {
					meshes[i - 1].renderer.enabled = false;
				}
				
				yield return null;
			}
			
			// With three meshes, Once shows 0, 1 and 2 on successive frames and then hides 2,
			// leaving nothing visible, while StopOnEnd leaves mesh 2 shown.
			if(type == AnimationType.Once)
				meshes[meshes.Length - 1].renderer.enabled = false;
		} else {											 // uruchamia sie w kolejnosci zdefiniowanej w tabeli meshes[] od konca raz
			for (int i = meshes.Length - 1; i >= 0; i--) {
				meshes[i].renderer.enabled = true;
				meshes[i].renderer.material.color = actualColor;
				
				if (i < meshes.Length - 1) {
					meshes[i + 1].renderer.enabled = false;
				}
				
				yield return null;
			}
			
			// Only BackwardOnce hides mesh 0 at the end; other backward types leave it shown.
			if(type == AnimationType.BackwardOnce)
				meshes[0].renderer.enabled = false;
		}
	}
	
	public void colorizeMesh (Color c) {
		actualColor = c;
		foreach (GameObject mesh in meshes) {
			// Inactive meshes keep their old colour until the animation recolours them with
			// actualColor.
			if (mesh.activeInHierarchy)
				mesh.renderer.material.color = c;
		}
	}
	
	public Color getColor () {
		return actualColor;
	}
}
