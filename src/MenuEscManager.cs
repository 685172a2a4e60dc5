/*
 * Handles Escape in the menu by fading out the first visible popup in popupsList (alpha above 0.1)
 * with a sound; when no popup is visible, Escape quits through menu.quit.
 */
using UnityEngine;

public class MenuEscManager : MonoBehaviour {
	
	public Menu menu;
	public MenuProfessor mp;
	public UIPanel[] popupsList;
	bool isPopup = false;
	public AudioClip qSound;
	public AudioSource qSoundSource;
	public UILabel activationErrorLabel;
	
	void Update () {
		isPopup = false;
		if (Input.GetKeyDown(KeyCode.Escape)) {
			foreach(UIPanel pop in popupsList) {
				// A visible ConfirmResolution swallows Escape without closing anything, but only
				// when no earlier visible popup in the list is reached first.
				if (pop.alpha > 0.1f && pop.name != "ConfirmResolution"){
					if (pop.name == "Activation") {
						HideTextError();
					}
					
					qSoundSource.PlayOneShot(qSound);
					pop.alpha = 0;
					// Closing PhotoShareFB leaves menu.isPopup and the professor windows as they
					// are.
					if (pop.name == "PhotoShareFB"){
						return;
					}
					menu.isPopup = false;
					mp.HideAllProfessors();
					isPopup = true;
					return;
				} else if (pop.alpha > 0.1f && pop.name == "ConfirmResolution"){
					return;
				}
			}
			
			if(isPopup){
				return;
			}
			menu.quit();
		}
	}
	
	public void HideTextError () {
		activationErrorLabel.text = string.Empty;
	}
}
