/*
 * Finds a Menu on Start and opens the URL stored in its texts under "Activate_Page_WWW", or logs a
 * warning when no Menu was found.
 */
using UnityEngine;

public class MenuActivate : MonoBehaviour {
	
	private Menu menu;

	void Start () {
		menu = FindObjectOfType(typeof(Menu)) as Menu;
	}
	
	public void OpenURL () {
		if (menu != null) {
			Application.OpenURL(menu.texts["Activate_Page_WWW"]);
		} else {
			Debug.LogWarning("'Menu' is null");
		}
	}
}
