/*
 * A menu list entry that reacts to hover and click. Hovering moves the list builder's selection to
 * this entry's index; a left click (touch id -1) plays a sound and asks Menu to open a scene,
 * while a right click (-2) toggles the entry's favourite state. An entry named "Fake_Button" is
 * greyed out at Start and, when clicked, opens a link or starts activation.
 */
using UnityEngine;

public class ListButton : MonoBehaviour
{

	public Menu menu;
	public int indexButton;//индекс кнопки для листбилдера

	private Color startColor;

	public AudioSource audioSorce;
	public AudioClip clikStandard;
	public AudioClip clikFavourites;

	public AudioClip clickfakebutton;

	public ListBuilder listBuilder;

	bool good = true;

	void Start ()
	{
		if (name.Equals ("Fake_Button")) {
			//для фейковой кнопки
			foreach (UIPlayTween plauTween in GetComponents<UIPlayTween>()) {
				plauTween.enabled = false;
			}
			UIButton buttonBg = GetComponent (typeof(UIButton)) as UIButton;
			UILabel label = GetComponent<UILabel> ();
			startColor = label.color;
			label.color = buttonBg.disabledColor;
			buttonBg.defaultColor = buttonBg.disabledColor;
			good = false;
		}
	}

	public void OnHo ()
	{
		OnHover (true);
	}

	void OnHover (bool isOver)
	{
		if (listBuilder != null) {
			// Only on entering the list from outside is this index unselected first; setting
			// cursorInList makes later hovers skip that step.
			if (!listBuilder.cursorInList) {
				listBuilder.unselectedButton(indexButton);
			}
			listBuilder.cursorInList = true;
			listBuilder.selectUnselectedButton(indexButton);
			if(name.Equals("Fake_Button")){
				listBuilder.unselectedButton(0);
			}
		}
	}

	void OnClick ()
	{
		if (!name.Equals ("Fake_Button")) {
			if (UICamera.currentTouchID == -1) {
				audioSorce.PlayOneShot (clikStandard);
				menu.goToScene(gameObject);
			}



			if (UICamera.currentTouchID == -2) {
				//Добавить в Избранное
				if (GameObject.Find (gameObject.name + "_param_yes").GetComponent<UISprite> ().alpha < 0.5f) {
					audioSorce.PlayOneShot (clikFavourites);
					GameObject.Find (gameObject.name + "_parameters").GetComponent<MenuFavourites> ().SelectYes ();
				} else {
					audioSorce.PlayOneShot(clikFavourites);
					GameObject.Find (gameObject.name + "_parameters").GetComponent<MenuFavourites> ().SelectNo ();
				}

			}
		}else if(GameStatic.buildOnlineStoreLite){
			Application.OpenURL(menu.texts["Footer_Label_link_www"]);
		}else{
			//для фейковой кнопки
			if (menu == null) {
				return;
			}
			audioSorce.PlayOneShot(clickfakebutton);
			Menu.updateClick = true;
			StatisticsManager.SaveAction("update", "force", "");
			StartCoroutine(menu.showActivation());
		}
	}
}
