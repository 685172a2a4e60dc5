/*
 * Shows and hides a start/end screen panel for an experiment scene and fills a scroll view with
 * labels built from TextManager texts. ShowStartScreen and ShowEndScreen switch between the start
 * and end object sets, build the list through Init when needed, fade the panel in and then unlock
 * the Experiment after a delay. ShowImmediate hides TextManager's buttons, remembers which ones
 * were active, and fades the screen in while holding TextManager's pause block. HideImmediate logs
 * how long the screen was open, clears its alpha and restores the remembered buttons, while Update
 * keeps the GUI button and text label panels hidden whenever the screen shows.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StartEndScreenController : MonoBehaviour
{	
	public UILabel experimentTitleLabel;
	public  GameObject templateName;
	public  GameObject templateDescription;
	public GameObject startTitle;
	public GameObject endTitle;
	
	public UIScrollView scrollViewElements;
	public UIScrollView scrollViewHypothesis;
	public UIScrollView scrollViewApplication;
		
	public UIPanel scrollViewInv;
	public UIPanel scrollViewApp;
	public UIPanel scrollViewHyp;
	
	public UIPanel panelStartEndScreen;
	public UIPanel panelGuiButton;
	public UIPanel panelTextLabel;
	/// <summary>
	/// Set to true once a show has finished fading in and to false at the end of
	/// BlockHideImmediate; nothing in this class reads it.
	/// </summary>
	public bool isVisible;

	public GameObject[] start;
	public GameObject[] end;
	
	public UIScrollView scrollInv;
	public UIScrollView scrollApp;
	public UIScrollView scrollHyp;
	
	public UIScrollBar scrollInvBar;
	public UIScrollBar scrollAppBar;
	public UIScrollBar scrollHypBar;	
	
	private bool firstRun=true;
	private bool isStart=false;
	/// <summary>
	/// Starts as the inverse of GameStatic.automaticStartScreen, and HideImmediate sets it to true
	/// after the first automatic hide, so only that hide is logged as screen_start.
	/// </summary>
	private bool isForce;
	
	/// <summary>
	/// These remember which TextManager buttons (pause, exit, win, photo) ShowImmediate found
	/// active and hid, so that BlockHideImmediate can show them again.
	/// </summary>
	private bool pb=false;
	private bool eb=false;
	private bool wb=false;
	private bool fb=false;
		
	private BetterList<UILabel> inventory = new BetterList<UILabel>();
	private System.DateTime startTime;
		
	private TextManager tm;
	
	
	// Use this for initialization
	void Start ()
	{
		tm = FindObjectOfType(typeof(TextManager)) as TextManager;
		ex = FindObjectOfType(typeof(Experiment)) as Experiment;
			
		if (GameStatic.automaticStartScreen) {
			isForce = false;
		}else {
			isForce = true;
		}
		
	}
	
	private Experiment ex; 
	private GameObject container;
	// Update is called once per frame
	void Update()
	{	
		// Any alpha above 0.05 counts as showing, so the HUD panels come back only once the screen
		// has almost faded out.
		if (panelStartEndScreen.alpha>0.05f) {
			panelGuiButton.alpha=0f;
			panelTextLabel.alpha=0f;
		}else {
			panelGuiButton.alpha=1f;
			panelTextLabel.alpha=1f;
		}
	}
	
	private void Init()
	{
		
		
	    // The scene symbol replaces the title only when MenuLocalization has an entry for it;
	    // otherwise the label keeps its current text.
	    string symbol=GameStatic.getSymbolFromScene();
		if (GameStatic.MenuLocalization.ContainsKey(symbol)) {
		 	symbol=GameStatic.MenuLocalization[symbol].ToUpper();
			experimentTitleLabel.text = symbol;
		}
		
		// Init runs once per controller, and again at an end screen with no elements built yet.
		firstRun = false;
		container = scrollViewElements.gameObject;
		
		
		// Elements are only built when the last Show call was ShowEndScreen; after ShowStartScreen
		// this block is skipped and only the views below are reset.
		if (!isStart) {
		for(int i=1;i<=8;i++) {
								// Keys use two-digit suffixes from 01 to 08, so i=3 gives
								// element_nazwa_03 and element_opis_03; the loop stops at the
								// first missing name key, and a description label is added only
								// after its name label.
								string number=string.Format("{0:D2}",i);
								string nazwa="element_nazwa_"+number;
								string opis="element_opis_"+number;
							
								if (tm.texts.ContainsKey(nazwa)) {
								
									GameObject child = NGUITools.AddChild(container, templateName);
			
									child.SetActive(true);
									child.name =nazwa.ToString();
									
									UILabel _label =child.GetComponent<UILabel>();
									_label.text = tm.texts[nazwa].text;
									
									inventory.Add(_label);
									_label.depth=5;
									if (tm.texts.ContainsKey(opis)) {
										child = NGUITools.AddChild(container, templateDescription);
										child.SetActive(true);
										child.name=opis.ToString();
										
										_label = child.GetComponent<UILabel>();
										_label.text = tm.texts[opis].text;
										
										inventory.Add(_label);
									}
									
								}else {
										break;
									}
								
									
									startTitle.SetActive(true);
									endTitle.SetActive(false);		
								}
		
		// Starts at 1 because the first label keeps the template's position; every later label is
		// pinned to the previous label's left and right edges and then re-anchored and re-measured
		// at once.
		for (int i = 1; i < inventory.size; i++)
		{	
			inventory[i].transform.localScale = new Vector3(1, 1, 1);
			inventory[i].topAnchor.target = inventory[i - 1].transform;
            // The gap alternates with the index: -10*((i-1)%2+1) gives -10 for i=1, -20 for i=2
            // and -10 again for i=3.
            inventory[i].topAnchor.Set(0f, -10f*((i-1)%2+1));
			inventory[i].leftAnchor.target = inventory[i - 1].transform;
            inventory[i].leftAnchor.Set(0f, 0f);
            inventory[i].rightAnchor.target = inventory[i - 1].transform;
            inventory[i].rightAnchor.Set(1f, 0f);
			
			inventory[i].ResetAnchors();
            inventory[i].UpdateAnchors();
			inventory[i].CalculateBounds();
		}
		}
	container.SetActive(true);
	
	scrollViewHypothesis.gameObject.SetActive(true);
	scrollViewApplication.gameObject.SetActive(true);
	scrollViewElements.gameObject.SetActive(true);
		
	scrollViewElements.ResetPosition();
	// Clip offsets return to zero here, whereas ShowEndScreen sets them to (1,1) after its Init
	// call.
	scrollViewInv.clipOffset =new Vector2(0f,0f);
	
	scrollViewHyp.clipOffset =new Vector2(0f,0f);
	scrollViewApp.clipOffset =new Vector2(0f,0f);
	
	scrollViewApplication.ResetPosition();
	scrollViewHypothesis.ResetPosition();
	}
	public void ShowStartScreen()
	{		
		// HideImmediate reads startTime to log how many seconds the screen stayed open.
		startTime = System.DateTime.Now;
		isStart=true;
		
		foreach(GameObject tmp in end)
			tmp.SetActive(false);
		

		
		foreach(GameObject tmp2 in start)
			tmp2.SetActive(true);
		
			
		if(firstRun)
			Init();
		
		TweenAlpha.Begin(gameObject, 0.1f, 1f);
		isVisible = true;
		startTitle.SetActive(true);
		endTitle.SetActive(false);
		
		scrollAppBar.value=0f;
		scrollHypBar.value=0f;
		scrollInvBar.value=0f;
		
		scrollInv.UpdateScrollbars(true);
		scrollApp.UpdateScrollbars(true);
		scrollHyp.UpdateScrollbars(true);
		
		if(ex != null) StartCoroutine(SetStartScreen());
	}
	
	public void ShowEndScreen()
	{	
		// When automatic end screens are off, the flag is logged and the method returns before it
		// touches startTime or any object.
		if (!GameStatic.automaticEndScreen) {			
			Debug.Log(GameStatic.automaticEndScreen);
			return;
		}
		startTime = System.DateTime.Now;
		
		if(ex != null) ex.setAllowPhoto(false);
		
		isStart=false;
		
		
		foreach(GameObject tmp in end)
			tmp.SetActive(true);
		
		foreach(GameObject tmp2 in start)
			tmp2.SetActive(false);
		
		// FindGameObjectsWithTag returns only active objects, so this deactivates every
		// Player-tagged object that is active at this moment.
		GameObject[] go = GameObject.FindGameObjectsWithTag("Player");
		foreach(GameObject tmp3 in go)
			tmp3.SetActive(false);
		
			
		if(firstRun || inventory.size == 0)
			Init();
		
		TweenAlpha.Begin(gameObject, 0.1f, 1f);
		isVisible = true;
		
		startTitle.SetActive(false);
		endTitle.SetActive(true);
		
		scrollViewInv.clipOffset =new Vector2(1f,1f);
		scrollViewHyp.clipOffset =new Vector2(1f,1f);
		scrollViewApp.clipOffset =new Vector2(1f,1f);
		
		scrollInv.UpdateScrollbars(true);
		scrollApp.UpdateScrollbars(true);
		scrollHyp.UpdateScrollbars(true);
		
		scrollAppBar.value=0f;
		scrollHypBar.value=0f;
		scrollInvBar.value=0f;
		
		if(ex != null) StartCoroutine(SetStartScreen());
	}
	
	IEnumerator SetStartScreen()
	{
		// WaitForSeconds uses scaled time, so the unlock is held while Time.timeScale is zero; one
		// more frame passes before setPermissionUnlock(true).
		yield return new WaitForSeconds(0.5f);
		yield return null;
		
		ex.setPermissionUnlock(true);
	}
	
	
	public void HideImmediate()
	{
		// Elapsed time is rounded up to whole seconds, so a screen open for 3.2 s logs "4". The
		// first hide of an automatic start screen logs screen_start, and every later hide logs
		// screen_force.
		if (!isForce&&GameStatic.automaticStartScreen) {
			StatisticsManager.SaveAction( "experiment", "screen_start", Mathf.CeilToInt((float)((System.DateTime.Now - startTime).TotalSeconds)).ToString() );
			isForce=true;
		} else {
		StatisticsManager.SaveAction( "experiment", "screen_force", Mathf.CeilToInt((float)((System.DateTime.Now - startTime).TotalSeconds)).ToString() );
		}
		// Alpha drops at once; restoring the buttons waits in BlockHideImmediate until
		// TextManager's pause block clears.
		panelStartEndScreen.alpha=0f;
		tm.HideScreen();
		StartCoroutine(BlockHideImmediate());
	}
	
	IEnumerator BlockHideImmediate()
	{
		// The game is unpaused only when it is paused and the pause menu is not visible.
		if(!tm.GetVisiblePauseGame() && tm.GetIsPaused()) {
			tm.PauseGame(false);
		}
		
		
		yield return null;
		
		while(tm.GetBlockPause())
			yield return null;
		
		
		// The note button returns only when the target level is not garage, garage2 or tutorial
		// and the current scene name does not start with "l". It is then shown for the start stage
		// if useStartScreen is set, or for the end stage if useEndScreen is set.
		if (!GameStatic.LevelToLoad.Equals(GameStatic.SceneGarage)
		&&!GameStatic.LevelToLoad.Equals(GameStatic.SceneGarage2)
		&&!GameStatic.LevelToLoad.Equals(GameStatic.SceneTutorial)
		&& Application.loadedLevelName.ToString().Substring(0,1) != "l") {
			
			
			if (GameStatic.useStartScreen && !tm.GetEndStage())
				tm.noteButton.gameObject.SetActive(true);
			
			if (GameStatic.useEndScreen && tm.GetEndStage())
				tm.noteButton.gameObject.SetActive(true);
			
		}
		
		tm.textLabel.gameObject.SetActive(true);
		
		if (wb) 
			tm.winButton.gameObject.SetActive(true);
		
		if (fb) 
			tm.photoButton.gameObject.SetActive(true);
		
		// The exit and pause buttons are skipped whenever the win button was remembered.
		if (eb && !wb) 
			tm.exitButton.gameObject.SetActive(true);
				
		if (pb && !wb) 
			tm.pauseButton.gameObject.SetActive(true);

		
		ex.setAllowPhoto(true);
				
		isVisible = false;
	}
	
	public void ShowImmediate()
	{
		startTime = System.DateTime.Now;
		
		ex.setAllowPhoto(false);
		
		
		
		tm.noteButton.gameObject.SetActive(false);
		tm.textLabel.gameObject.SetActive(false);
		
		// Each button is hidden only if it is active, and its flag is set so BlockHideImmediate
		// can restore it.
		if (tm.pauseButton.gameObject.activeInHierarchy) {
			tm.pauseButton.gameObject.SetActive(false);
			pb=true;
		}
		
		if (tm.exitButton.gameObject.activeInHierarchy) {
			tm.exitButton.gameObject.SetActive(false);
			eb=true;
		}
		
		if (tm.winButton.gameObject.activeInHierarchy) {
			tm.winButton.gameObject.SetActive(false);
			wb=true;
		}
		
		if (tm.photoButton.gameObject.activeInHierarchy) {
			tm.photoButton.gameObject.SetActive(false);
			fb=true;
		}
		
		StartCoroutine(BlockShowImmediate(0.2f));
	}
	
	IEnumerator BlockShowImmediate(float time)
	{
		// Three frames pass before the pause state is touched; the coroutine then waits until
		// TextManager's pause block is clear.
		yield return null;
		yield return null;
		yield return null;
		
		if (!tm.GetIsPaused()) {
			tm.PauseGame(false);
		}
		
		yield return null;
		
		while(tm.GetBlockPause())
			yield return null;
		
		yield return null;

		// The pause block is held for the whole fade so that other pause changes wait; it is
		// released only after isVisible is set.
		tm.SetBlockPause(true);
		
		TweenAlpha.Begin(gameObject, time, 1f);
		// The wait uses realtimeSinceStartup, which ignores Time.timeScale, so the wait of 0.2 s
		// from ShowImmediate ends even while the game is paused.
		float start = Time.realtimeSinceStartup;
		while (Time.realtimeSinceStartup-start < time)
        {
            yield return null;
        }
        yield return null;
				
		
		isVisible = true;
		tm.SetBlockPause(false);
	}
	
	public void ClikHideImmediate()
	{
		// Nothing happens if no Experiment was found in Start; otherwise hiding is handed to the
		// Experiment.
		if(ex != null) ex.HideStartEndScreen();
	}
}
