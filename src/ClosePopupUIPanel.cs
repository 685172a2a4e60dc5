/*
 * Hides this object's UIPanel by zeroing its alpha and clears the scene Menu's popup flag.
 */
using UnityEngine;

public class ClosePopupUIPanel : MonoBehaviour {

	private Menu menu;
	// Use this for initialization
	void Start () {
		menu = FindObjectOfType(typeof(Menu)) as Menu;
	}
	
	public void alphaToZero() {
		GetComponent<UIPanel>().alpha = 0f;
		if (menu != null) {
			menu.isPopup = false;
		}
	}
}
