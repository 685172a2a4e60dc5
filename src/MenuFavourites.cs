/*
 * Keeps a yes/no favourite flag for each object, stored under the GameObject name in PlayerPrefs
 * and under "s:" plus the name in GameStatic, and shows the yes sprite while the flag is set.
 */
using UnityEngine;

public class MenuFavourites : MonoBehaviour {
	
	public UISprite uispriteYes;
	
	void Start (){
		// Any stored value other than "1" is written back as "0", so after Start both stores hold
		// either "1" or "0".
		if(PlayerPrefs.GetString(this.gameObject.name) == "1"){
			uispriteYes.alpha = 1;
			PlayerPrefs.SetString(this.gameObject.name,"1");
			GameStatic.SetParam("s:"+this.gameObject.name, "1", true);
		} else {
			uispriteYes.alpha = 0;
			PlayerPrefs.SetString(this.gameObject.name,"0");
			GameStatic.SetParam("s:"+this.gameObject.name, "0", true);
		}
	}
	
	public void SelectNo () {
			uispriteYes.alpha = 0;
			PlayerPrefs.SetString(this.gameObject.name,"0");
			GameStatic.SetParam("s:"+this.gameObject.name, "0", true);
			// Statistics get the name up to the first underscore; for example, "Game_fav" reports
			// "Game".
			StatisticsManager.SaveAction("favourite", "unset", this.gameObject.name.Split('_')[0]);
	}
	
	public void SelectYes () {
			uispriteYes.alpha = 1;
			PlayerPrefs.SetString(this.gameObject.name,"1");
			GameStatic.SetParam("s:"+this.gameObject.name, "1", true);
			StatisticsManager.SaveAction("favourite", "set", this.gameObject.name.Split('_')[0]);
	}
}
