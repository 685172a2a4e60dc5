/*
 * Starts the assigned MovieTexture playing in a loop when the object starts.
 */
using UnityEngine;

public class MenuVideoController : MonoBehaviour {

	public MovieTexture mt;
	
	void Start () {
		mt.loop = true;
		mt.Play();
	}
}
