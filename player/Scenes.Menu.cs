// The scene table: the menu scene.
using UnityEngine;

public static partial class Scenes
{
	static void RegisterMenu()
	{
		table["menu"] = MenuScene;
	}

	static void MenuScene()
	{
		GameObject cam = Obj("Camera", typeof(Camera));
		cam.tag = "MainCamera";
		Menu menu = Obj("Menu", typeof(Menu), typeof(MenuEscManager)).GetComponent<Menu>();
		ListBuilder lb = Obj("List", typeof(ListBuilder), typeof(BoxCollider)).GetComponent<ListBuilder>();
		lb.menu = menu;
		Obj("ScrollView", lb.transform, typeof(UIScrollView));

		lb.headerSample = Obj("headerSample", lb.transform);
		Obj("name", lb.headerSample.transform, typeof(UILabel));

		lb.unitSample = Obj("unitSample", lb.transform);
		Transform u = lb.unitSample.transform;
		ListButton button = Obj("name", u, typeof(UILabel), typeof(UIButton), typeof(BoxCollider), typeof(ListButton)).GetComponent<ListButton>();
		button.menu = menu;
		button.listBuilder = lb;
		foreach (string fav in new[] { "favourites_neutrall", "favourites_no", "favourites_yes" })
			Obj(fav, u, typeof(UISprite), typeof(MenuFavourites));
		Obj("highlight01", u, typeof(UISprite));
		Obj("NowLabel", u, typeof(UILabel));
		Obj("TotalLabel", u, typeof(UILabel));
	}
}
