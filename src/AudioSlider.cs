/*
 * Loops an AudioSource while this object is held down and stops it on release; while it plays,
 * each frame copies the sibling UISlider value into its volume.
 */
using UnityEngine;

public class AudioSlider : MonoBehaviour {

	private UISlider slider;
	private AudioSource audioS;
	// Use this for initialization
	void Start () {
		slider = GetComponent<UISlider>();
		audioS = GetComponent<AudioSource>();
		if (audioS == null) {
			// Falls back to the parent's AudioSource when this object has none.
			audioS = transform.parent.GetComponent<AudioSource>();
		}
		audioS.loop = true;
	}
	
	void OnPress (bool isDown) {
		if (isDown) {
			audioS.Play();
		} else {
			audioS.Stop();
		}
	}

	// Update is called once per frame
	void Update () {
		if (slider != null && audioS.isPlaying) {
			audioS.volume = slider.value;
		}
	}
}
