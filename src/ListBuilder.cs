/*
 * Builds the main menu list from GameStatic.getMenuList() and drives its keyboard navigation. Each
 * row's column 0 is a symbol, and symbols starting with "e" or "l" count as list entries.
 * buildList clones the header or unit template for each visible row and stacks them downward. It
 * renames the clones' children so they can later be found by name, fills in the score labels and
 * sizes the collider. Start then resolves the buttons and highlights by name and numbers each
 * ListButton. Update moves a shared selection between the list (cursorInList true) and the side
 * menu. listButtonMenu holds two halves, and each menu item tweens one object in each half.
 */
using UnityEngine;
using System.Collections.Generic;

//Scirpt that build the list of experiments in main menu
public class ListBuilder : MonoBehaviour
{
	public Menu menu;
	public GameObject headerSample;
	public GameObject unitSample;
	public GameObject loadingParentCollider;
	public GameObject panelMenuBackground; //background to the whole list anim
	public GameObject creditsLabel; //credits label
	public TweenPosition panelList; //panel with the list
	
	public Texture[] printScreen;
	/// <summary>
	/// Number of "e"/"l" rows; it sets the size of the button and highlight transform arrays.
	/// </summary>
	private int lenghtExperiments;
	
	public UITexture texturScrin;
	public UILabel LabelNameExp;

	public AudioClip clipEnter;
	public AudioClip clipSpace;
	public AudioClip clipMouseOver;
	public AudioClip clipMouseOverButton;

	public GameObject[] listExpButton;
	public GameObject[] listExpHighlight;
	/// <summary>
	/// Split in two halves: item i is highlighted together with entry i + Length/2. With 10 entries
	/// there are five menu items, indices 0 to 4, matching the Return handler.
	/// </summary>
	public GameObject[] listButtonMenu;

	private Menu menuScript;
	private PhotoGalleryManager pgm;

	public Color selectTextExperiment;
	public Color unselectTextExperiment;

	/// <summary>
	/// Vertical step, in list units, taken after a chapter header. A unit row steps by unitHeight.
	/// </summary>
	private int headerHeight = 160; //DefinicjÄ™ wysokoÅ›ci nagÅ‚owka moÅ¼noby przypisaÄ‡ z innego miejsca
	private bool fakeButton = true;
	private int unitHeight = 77;

	public Transform[] listExpButtonTransform;
	public Transform[] listExpHighlightTransform;

	/// <summary>
	/// -1 means nothing has been selected yet. The Enter and Space handlers check for it.
	/// </summary>
	public int selectedButton = -1;
	public int selectedButtonMenu = -1;

	/// <summary>
	/// Index of the list button that is currently highlighted, so the next selection can remove its
	/// highlight.
	/// </summary>
	public int lastButton = -1;
	public int lastButtonMenu = -1;

	public bool cursorInList = true;

	public GameObject scrollBar;

	private void Start()
	{
		GameStatic.loadGame();
		
		buildList();
		
		menuScript = FindObjectOfType(typeof(Menu)) as Menu;
		pgm = FindObjectOfType( typeof(PhotoGalleryManager) ) as PhotoGalleryManager;
		
		// buildList has already filled the transform arrays. Each button is found again by the
		// unique name buildList gave it, and its index is stored in its ListButton.
		listExpButton = new GameObject[listExpButtonTransform.Length];
		
		for( int i = 0; i < listExpButtonTransform.Length; ++i )
		{
			listExpButton[i] = GameObject.Find( listExpButtonTransform[i].name );
			ListButton LB = listExpButton[i].GetComponent<ListButton>();
			LB.indexButton = i;
		}
		
		listExpHighlight = new GameObject[listExpHighlightTransform.Length];
		
		for( int i = 0; i < listExpHighlightTransform.Length; ++i )
		{
			// Highlight names carry the "0xyz0" + counter suffix from buildList, so this Find
			// returns the matching clone.
			listExpHighlight[i] = GameObject.Find( listExpHighlightTransform[i].name );
		}
	}

	public void buildList ()
	{
		// The templates must be active while they are cloned, and they are hidden again at the
		// end.
		headerSample.SetActive (true);
		unitSample.SetActive (true);
		
		//Destruction
		for (int i = 0; i < headerSample.transform.parent.childCount; ++i) 
		{
			// Destroy runs only at the end of the frame, so childCount does not shrink while this
			// loop walks the old rows.
			if( headerSample.transform.parent.GetChild (i) == headerSample.transform || 
				headerSample.transform.parent.GetChild (i) == unitSample.transform )
				continue;
			
			Destroy(headerSample.transform.parent.GetChild(i).gameObject );
		}
		
		//Creation
		GameObject instance;
		int positionHeight = 0; //WartoÅ›Ä‡ odpowiada za pozycjÄ™ w pionie - powiennem chyba zmieniÄ‡ nazwÄ™, ale narazie zostawiam
		Vector3 pos; //Zmienna pomocnicza
		List<Transform> listChildren = new List<Transform>();

		string menuSymbol;
		
		for(int i = 0; i < GameStatic.getMenuList().GetLength(0); ++i)
		{
			menuSymbol = GameStatic.getMenuList()[i, 0];
			// In the full game every "e"/"l" row is counted; otherwise only rows whose column 3 is
			// "D" are counted.
			if( menuSymbol.Substring(0,1) == "e" || menuSymbol.Substring(0,1) == "l" )
			{
				if(GameStatic.fullGame == true)
				{
					lenghtExperiments++;
				}
				else
				{
					if(GameStatic.getMenuList()[i, 3] == "D")
					{
						lenghtExperiments++;
					}
				}
			}
		}
			
		listExpButtonTransform = new Transform[lenghtExperiments];
		listExpHighlightTransform = new Transform[lenghtExperiments];
		
		int transformCounter = 0;
		for (int i = 0; i < GameStatic.getMenuList().GetLength(0); ++i) 
		{
			menuSymbol = GameStatic.getMenuList()[i, 0];
			// A chapter row gets a header only if isUsedChapter finds an accessible row under it.
			// Rows with no access are skipped without taking any height.
			if(menuSymbol.StartsWith("c") && isUsedChapter(i))
				instance = NGUITools.AddChild (this.gameObject, headerSample);
			else if(GameStatic.getAccessFromSymbol(menuSymbol))
				instance = NGUITools.AddChild (this.gameObject, unitSample);
			else continue;
			
			// Reparenting after AddChild lets the local position, scale and rotation below be set
			// relative to this list.
			instance.transform.parent = this.transform; //trance podoaje pozycje i rotacje globalÄ… natomiast dalej potrzebujemy lokalnejbo niektore eksperymenty maja rotacje 180stopni
			pos = unitSample.transform.localPosition;
			pos.y = positionHeight;
			instance.transform.localPosition = pos; 
			instance.transform.localScale = headerSample.transform.localScale;
			instance.transform.localRotation = headerSample.transform.localRotation;

			listChildren.Clear ();
			for(int j = 0; j < instance.transform.childCount; ++j)
			{
				listChildren.Add(instance.transform.GetChild(j));
				if(instance.transform.GetChild(j).name.Equals("name"))
				{
					// Within a template, "name" must come before "highlight01" in child order. The
					// counter only advances at the highlight, so both land in the same slot.
					if(menuSymbol.Substring(0, 1) == "e" || menuSymbol.Substring(0, 1) == "l")
					{
						listExpButtonTransform[transformCounter] = instance.transform.GetChild (j);	
					}
					// Renaming to the symbol lets the Space handler and menu.goToScene find this
					// row by its symbol.
					instance.transform.GetChild(j).name = menuSymbol;
					if( instance.transform.GetChild(j).collider && GameStatic.isStatusComingSoon(menuSymbol) )
					{
						instance.transform.GetChild(j).collider.enabled = false; //Exp isn't finished
					}
				}
				if(instance.transform.GetChild(j).name.Equals("favourites_neutrall"))
				{
					// These suffixes are the names the Space handler later looks up to toggle the
					// favourite.
					instance.transform.GetChild(j).name = menuSymbol + "_parameters";
				}
				if(instance.transform.GetChild(j).name.Equals("favourites_no"))
				{
					instance.transform.GetChild(j).name = menuSymbol + "_parameters";
				}
				if(instance.transform.GetChild(j).name.Equals("favourites_yes"))
				{
					instance.transform.GetChild(j).name = menuSymbol + "_param_yes";
				}
				
				if(instance.transform.GetChild(j).name.Equals("highlight01"))
				{
					if(menuSymbol.Substring(0, 1) == "e" || menuSymbol.Substring(0, 1) == "l")
					{
						instance.transform.GetChild(j).name = instance.transform.GetChild(j).name + "0xyz0" + transformCounter;
						listExpHighlightTransform[transformCounter] = instance.transform.GetChild (j);
						++transformCounter;
					}
				}
			}
			
			// Column 2 holds the point type. A row with an empty type shows no score, and the
			// NowLabel falls back to "0" when column 1 has no entry in GameStatic.score.
			if( GameStatic.getMenuList()[i, 2].Equals(string.Empty) == false )
			{
				Component[] labels = instance.GetComponentsInChildren(typeof(UILabel));
				foreach (UILabel label in labels)
				{
					if(label.name.Equals ("NowLabel"))
					{
						label.text = GameStatic.score.ContainsKey( GameStatic.getMenuList()[i, 1] ) ? GameStatic.score[ GameStatic.getMenuList()[i, 1] ].ToString() : "0";
					}else if(label.name.Equals ("TotalLabel"))
					{
						if( GameStatic.getMenuList()[i, 2].Equals ("T") )
							label.text = "/" + GameStatic.maxTestPoints;
						
						if( GameStatic.getMenuList()[i, 2].Equals ("E") )
						{
							//TylkoÅ‚vy fix: na jednym doÅ›wadczeniu nie byÅ‚o spacji po /, nie chciaÅ‚o mi siÄ™ szukaÄ‡ wszÄ™dzie
							if(GameStatic.maxExperimentPoints.ToString() != "10")
								label.text = "/ " + GameStatic.maxExperimentPoints;
							else
								label.text = "/" + GameStatic.maxExperimentPoints;
						}
						
						if( GameStatic.getMenuList()[i, 2].Equals ("L") )
							label.text = "/ " + GameStatic.maxLessonPoints;
					}
				}
			}

			// The row's children move directly under the list and the now-empty clone is hidden.
			foreach(Transform child in listChildren)
				child.parent = this.transform;
			
			instance.SetActive(false);
			
			// For example, a header followed by two units places rows at 0, -160 and -237, and
			// leaves positionHeight at -314.
			if(menuSymbol.StartsWith("c"))
				positionHeight -= headerHeight; //Obie liczby wynoszÄ… 0 wiÄ™c kolejnoÅ›Ä‡ jest bez znaczenia
			else
				positionHeight -= unitHeight;
		}
		
		if( !GameStatic.buildOnlineStorePro )
		{
			// An extra disabled-looking row with blank labels and hidden favourite sprites is
			// appended after the last entry.
			if(fakeButton)
			{
				instance = NGUITools.AddChild (this.gameObject, unitSample);
				instance.transform.parent = this.transform; //trance podoaje pozycje i rotacje globalÄ… natomiast dalej potrzebujemy lokalnejbo niektore eksperymenty maja rotacje 180stopni
				pos = unitSample.transform.localPosition;
				pos.y = positionHeight;
				instance.transform.localPosition = pos; 
				instance.transform.localScale = headerSample.transform.localScale;
				instance.transform.localRotation = headerSample.transform.localRotation;
				listChildren.Clear ();
				for(int j = 0; j < instance.transform.childCount; ++j)
				{
					listChildren.Add(instance.transform.GetChild(j));
					if(instance.transform.GetChild(j).name.Equals("name"))
					{
						instance.transform.GetChild(j).name = "Fake_Button";
						UIButton ui = instance.transform.GetChild(j).GetComponent<UIButton>();
						ui.enabled = true;
						
					}
					if(instance.transform.GetChild(j).name.Equals("favourites_no"))
					{
						instance.transform.GetChild(j).GetComponent<UISprite>().alpha = 0;
					}
					if(instance.transform.GetChild(j).name.Equals("favourites_yes"))
					{
						instance.transform.GetChild(j).GetComponent<UISprite>().alpha = 0;
					}
				}
				
				Component[] labels = instance.GetComponentsInChildren(typeof(UILabel));
				foreach (UILabel label in labels)
				{
					if(label.name.Equals ("NowLabel"))
					{
						label.text = "";
					}else if(label.name.Equals ("TotalLabel"))
					{
						label.text = "";
					}
				}
				
				foreach(Transform child in listChildren)
					child.parent = this.transform;
				
				instance.SetActive(false);
			}
			
			BoxCollider bc = GetComponent(typeof(BoxCollider)) as BoxCollider;
			
			if (bc != null)
			{
				pos = bc.size;
				// The collider covers the whole stacked height: a positionHeight of -314 gives a
				// size y of 314 and a center y of -157. This resizing happens only outside the
				// buildOnlineStorePro build.
				pos.y = -positionHeight; //Lista z eksperymentami powinno przesuwaÄ‡ siÄ™ ciut za daleko i wychodzic poza krawedz tabeli, czemu tego tu nie wida?
				bc.size = pos;
			
				pos = bc.center;
				pos.y = positionHeight * 0.5f; //Podobnie jak wyżej
				bc.center = pos;
			}
		}
		
		headerSample.SetActive (false);
		unitSample.SetActive (false);
		
		UIScrollView sv = this.transform.GetComponentInChildren<UIScrollView> ();
		if(sv != null)
			sv.UpdateScrollbars (true);
	}

	private void Update()
	{
		if (Input.GetKeyDown (KeyCode.DownArrow) && menu.isPopup == false)
		{
			if( cursorInList )
			{
				// Down wraps from the last item to the first. Up wraps from the first to the last.
				if(selectedButton < listExpButton.Length - 1)
				{
					selectedButton = selectedButton + 1;
				}else
				{
					selectedButton = 0;
				}
				selectUnselectedButton(selectedButton, true);
			}else
			{
				if(selectedButtonMenu < listButtonMenu.Length/2  - 1)
				{
					selectedButtonMenu = selectedButtonMenu + 1;
				}else
				{
					selectedButtonMenu = 0;
				}
				selectUnselectedButton (selectedButtonMenu, true);
			}
		}
		
		if (Input.GetKeyDown (KeyCode.UpArrow) && menu.isPopup == false)
		{
			if( cursorInList )
			{
				if(selectedButton > 0)
				{
					selectedButton = selectedButton - 1;
				}else
				{
					selectedButton = listExpButton.Length - 1;
				}
				selectUnselectedButton(selectedButton, true);
			}else
			{
				if(selectedButtonMenu > 0)
				{
					selectedButtonMenu = selectedButtonMenu - 1;
				}else
				{
					selectedButtonMenu = listButtonMenu.Length/2 - 1;
				}
				selectUnselectedButton(selectedButtonMenu, true);
			}
		}
		
		
		if (Input.GetKeyDown (KeyCode.Return) && menu.isPopup == false)
		{
			NGUITools.PlaySound(clipEnter, GameStatic.sfxVolume);
			// In the list, Enter opens the selected entry. In the side menu, the index chooses
			// garage, tutorial, gallery, quit or settings.
			if(cursorInList)
			{
				if(selectedButton != -1)
					selectedEnter(selectedButton);
			}else
			{
				if(selectedButtonMenu == 0)
				{
					menu.goToGarage();
				}
				if(selectedButtonMenu == 1)
				{
					menu.goToTutorial();
				}
				if(selectedButtonMenu == 2)
				{
					if( pgm != null )
						pgm.prepareGallery();
				}
				if(selectedButtonMenu == 3)
				{
					menu.quit ();	
				}
				if(selectedButtonMenu == 4)
				{
					menu.goToSettings();
				}
			}
		}

		//if parameters highlighting
		if (Input.GetKeyDown (KeyCode.Space) && menu.isPopup == false && cursorInList && selectedButton != -1)
		{
			// Runs only once an item has been picked, so selectedButton is a valid index here.
			string clickObjectName = listExpButtonTransform[selectedButton].name.ToString ();

			GameObject numberObject = GameObject.Find(clickObjectName + "_param_yes");

			NGUITools.PlaySound(clipSpace, GameStatic.sfxVolume);
			
			// Favourites are stored as "1" or "0" in PlayerPrefs and mirrored through SetParam
			// with an "s:" prefix. Any value other than "1" counts as off.
			if(PlayerPrefs.GetString(clickObjectName + "_parameters") == "1")
			{
				PlayerPrefs.SetString(clickObjectName + "_parameters", "0");
				GameStatic.SetParam("s:" + clickObjectName + "_parameters", "0", true);
				GameObject.Find(clickObjectName + "_parameters").GetComponent<MenuFavourites>().SelectNo();
			}else
			{
				PlayerPrefs.SetString(clickObjectName + "_parameters", "1");
				GameStatic.SetParam("s:" + clickObjectName + "_parameters", "1", true);
				GameObject.Find(clickObjectName + "_parameters").GetComponent<MenuFavourites>().SelectYes();
			}
		}
		
		// Left moves focus to the side menu and Right moves it back to the list. If that side has
		// no selection yet, its first item is chosen.
		if(Input.GetKeyDown (KeyCode.LeftArrow) && menu.isPopup == false)
		{
			unselectedButton( selectedButton );
			cursorInList = false;
			if(selectedButtonMenu == -1)
			{
				selectedButtonMenu = 0;
				lastButtonMenu = 0;
			}
			selectButton(selectedButtonMenu);
		}
		
		if(Input.GetKeyDown (KeyCode.RightArrow) && menu.isPopup == false)
		{
			unselectedButton( selectedButtonMenu );
			cursorInList = true;
			if(selectedButton == -1)
			{
				selectedButton = 0;
				lastButton = 0;
			}
			selectButton(selectedButton);
		}
	}
	
	public void selectedEnter(int idButton)
	{
		// Runs only when no popup is open and activation is not blocked. The click sound is taken
		// from lastButton, which the selection code keeps equal to the selected index.
		if(menu.isPopup == false && menu.isActivationBlock() == false)
		{
			menu.goToScene(listExpButton[idButton]);
			
			UIPlaySound playSound = listExpButton[lastButton].GetComponent(typeof(UIPlaySound)) as UIPlaySound;
			if( playSound != null && playSound.trigger == UIPlaySound.Trigger.OnClick )
			{
				playSound.Play();
			}
		}
	}
	
	/// <summary>
	/// The public overload passes false, so selecting a row this way does not move the scroll bar.
	/// </summary>
	public void selectUnselectedButton(int idButton)
	{
		selectUnselectedButton (idButton, false);
	}

	private void selectUnselectedButton(int idButton, bool pressKeyCode)
	{
		if(cursorInList)
		{
			selectedButton = idButton;
			
			// The previous highlight is removed before the new one is shown, so only one row stays
			// highlighted.
			if(lastButton != -1)
			{
				UIButtonColor lastButtonColor = listExpButton[lastButton].GetComponent(typeof(UIButtonColor)) as UIButtonColor;
				lastButtonColor.OnSelectKeyboard(false);
				TweenAlpha.Begin (listExpHighlight [lastButton], 0.1f, 0);
				TweenColor.Begin (listExpButton [lastButton], 0.1f, unselectTextExperiment);
			}
			lastButton = idButton;
			UIButtonColor nextButtonColor = listExpButton[idButton].GetComponent(typeof(UIButtonColor)) as UIButtonColor;
			nextButtonColor.OnSelectKeyboard(true);
			TweenAlpha.Begin (listExpHighlight [lastButton], 0.1f, 0.6f);
			TweenColor.Begin (listExpButton [lastButton], 0.1f, selectTextExperiment);
			NGUITools.PlaySound(clipMouseOver, GameStatic.sfxVolume);
			
			if( pressKeyCode && idButton >= 0 && idButton <= listExpButton.Length )
			{
				if( scrollBar != null )
				{
					if( scrollBar.GetComponent<TweenFloat>() != null )
						scrollBar.GetComponent<TweenFloat>().enabled = false;
					// The scroll target is the index over the count, so row 5 of 20 scrolls to
					// 0.25. The tween runs only while the scroll bar is visible.
					if( scrollBar.GetComponent<UIScrollBar>().alpha > 0 )
						TweenFloat.Begin( scrollBar, 0.5f, menuScript.scrollBar.value, (float)idButton/(float)listExpButton.Length );
				}
				else
					Debug.LogWarning( "'scrollBar' in 'Panel_List' is null" );
			}
		}else
		{
			if(lastButtonMenu != -1)
			{
				TweenAlpha.Begin (listButtonMenu [lastButtonMenu], 0.1f, 0);
				TweenAlpha.Begin (listButtonMenu [lastButtonMenu + listButtonMenu.Length/2], 0.1f, 0);
			}
			lastButtonMenu = idButton;
			// In the side menu the pair at selectedButtonMenu, and its partner half a list further
			// on, fades to 0.6.
			if(selectedButtonMenu == -1)
			{
				selectedButtonMenu = 0;
			}
			TweenAlpha.Begin (listButtonMenu [selectedButtonMenu], 0.1f, 0.6f);
			TweenAlpha.Begin (listButtonMenu [selectedButtonMenu + listButtonMenu.Length/2], 0.1f, 0.6f);
			NGUITools.PlaySound(clipMouseOverButton, GameStatic.sfxVolume);
		}
	}

	/// <summary>
	/// Shows the highlight again for the side that just gained focus, without clearing any other
	/// row. It is called after Left or Right.
	/// </summary>
	private void selectButton(int idButton)
	{
		if( cursorInList )
		{
			selectedButton = idButton;

			if( idButton != -1 )
			{
				UIButtonColor buttonColor = listExpButton[idButton].GetComponent(typeof(UIButtonColor)) as UIButtonColor;
				buttonColor.OnSelectKeyboard(true);
			}

			if(lastButton != -1)
			{
				TweenAlpha.Begin (listExpHighlight [lastButton], 0.1f, 0.6f);
			}
			TweenColor.Begin (listExpButton [lastButton], 0.1f, selectTextExperiment);
			NGUITools.PlaySound(clipMouseOver, GameStatic.sfxVolume);
			
			if( idButton >= 0 && idButton <= listExpButton.Length )
			{
				if( scrollBar != null )
				{
					if( scrollBar.GetComponent<TweenFloat>() != null )
						scrollBar.GetComponent<TweenFloat>().enabled = false;
					if( scrollBar.GetComponent<UIScrollBar>().alpha > 0 )
						TweenFloat.Begin( scrollBar, 0.5f, menuScript.scrollBar.value, (float)idButton/(float)listExpButton.Length );
				}
				else
					Debug.LogWarning( "'scrollBar' in 'Panel_List' is null" );
			}
		}
		else
		{
			TweenAlpha.Begin (listButtonMenu [selectedButtonMenu], 0.1f, 0.6f);
			TweenAlpha.Begin (listButtonMenu [selectedButtonMenu + listButtonMenu.Length/2], 0.1f, 0.6f);
		}
	}

	/// <summary>
	/// Clears the highlight of lastButton or lastButtonMenu, depending on which side currently has
	/// focus.
	/// </summary>
	public void unselectedButton(int idButton)
	{
		if( cursorInList )
		{
			if( lastButton != -1 )
			{
				UIButtonColor lastButtonColor = listExpButton[lastButton].GetComponent(typeof(UIButtonColor)) as UIButtonColor;
				lastButtonColor.OnSelectKeyboard (false);
				TweenAlpha.Begin (listExpHighlight [lastButton], 0.1f, 0);
				TweenColor.Begin (listExpButton [lastButton], 0.1f, unselectTextExperiment);
			}
		}
		else
		{
			if( lastButtonMenu != -1 )
			{
				TweenAlpha.Begin (listButtonMenu [lastButtonMenu], 0.1f, 0);
				TweenAlpha.Begin (listButtonMenu [lastButtonMenu + listButtonMenu.Length/2], 0.1f, 0);
			}
		}
	}

	/// <summary>
	/// Looks ahead from the chapter row. It returns false on reaching the next chapter or the end
	/// of the list, and true at the first accessible row in between.
	/// </summary>
	private bool isUsedChapter(int index)
	{
		for(int i = index + 1; i < GameStatic.getMenuList().GetLength(0); ++i)
		{
			if(GameStatic.getMenuList()[i, 0].StartsWith("c"))
				return false;
			if(GameStatic.getAccessFromSymbol(GameStatic.getMenuList()[i, 0]))
				return true;
		}
		return false;
	}
}
