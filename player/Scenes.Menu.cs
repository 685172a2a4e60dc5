// The scene table: the menu scene. Popups are UIPanels at alpha 0 (a TweenAlpha 0 -> 1 where the code plays tweens);
// buttons call Menu's public methods through their onClick, as the scene wires them.
using System;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Puts the menu scene's builder into the scene table under the key "menu".
	/// </summary>
	static void RegisterMenu()
	{
		table["menu"] = MenuScene;
	}

	/// <summary>
	/// Every popup starts at alpha 0, so Host.Shown rejects clicks on anything inside it until some
	/// call raises the panel's alpha. With tween set, a disabled TweenAlpha from 0 to 1 over 0.3 s
	/// waits on the panel, to be played forward to open it and in reverse to close it.
	/// </summary>
	static UIPanel Popup(string name, bool tween)
	{
		UIPanel p = Obj(name, typeof(UIPanel), typeof(ClosePopupUIPanel)).GetComponent<UIPanel>();
		p.alpha = 0;
		if (tween) {
			TweenAlpha t = p.gameObject.AddComponent<TweenAlpha>();
			t.from = 0; t.to = 1; t.duration = 0.3f; t.enabled = false;
		}
		return p;
	}

	/// <summary>
	/// Each call to Close or Fade returns a callback bound to that popup's own component.
	/// </summary>
	static EventDelegate.Callback Close(UIPanel p) { return p.GetComponent<ClosePopupUIPanel>().alphaToZero; }
	/// <summary>
	/// Fade needs a popup made with tween set; on the others GetComponent gives no TweenAlpha to
	/// bind.
	/// </summary>
	static EventDelegate.Callback Fade(UIPanel p) { return p.GetComponent<TweenAlpha>().PlayReverse; }

	// A 0/1 slider with a button that flips it and a label that says On/Off.
	static UISlider Switch(string name, Transform parent, EventDelegate.Callback flip, Menu menu, out UILabel label)
	{
		// The slider sits on the button's own object, so one click runs flip, and any change of
		// the slider's value runs menu.updateSwitchLabels.
		UISlider s = Button(name, parent, flip).gameObject.AddComponent<UISlider>();
		EventDelegate.Add(s.onChange, menu.updateSwitchLabels);
		// The label name takes the switch name with its first letter lowered: "Karaoke" becomes
		// "karaokeSwitchLabel".
		label = Add<UILabel>(char.ToLower(name[0]) + name.Substring(1) + "SwitchLabel", s.transform);
		return s;
	}

	static UISlider Volume(string name, Transform parent)
	{
		// Each volume slider's object carries its own AudioSource.
		UISlider s = Obj(name, parent, typeof(UISprite), typeof(UISlider), typeof(AudioSource), typeof(AudioSlider)).GetComponent<UISlider>();
		// The source gets a 2 s sample clip named after the slider, for example
		// "MusicVolumeSample".
		s.GetComponent<AudioSource>().clip = AudioClip.Create(name + "Sample", 2f);
		return s;
	}

	/// <summary>
	/// Builds the object with its components, then deactivates it before returning it.
	/// </summary>
	static GameObject Off(string name, Transform parent, params Type[] components)
	{
		GameObject go = Obj(name, parent, components);
		go.SetActive(false);
		return go;
	}

	// An overlay that the scene lays over a button (a sprite with a collider, a child of it): while shown, it takes the clicks.
	static UISprite Cover(string name, UISprite button)
	{
		// The cover is a child of the button with a UISprite and a collider. While it is active
		// with alpha above 0, Host.Shown reports the button as not shown, so Host.Click fails on
		// it.
		return Obj(name, button.transform, typeof(UISprite), typeof(BoxCollider)).GetComponent<UISprite>();
	}

	static void MenuScene()
	{
		GameObject cam = Obj("Camera", typeof(Camera), typeof(UICamera));
		cam.tag = "MainCamera";
		Menu menu = Obj("Menu", typeof(Menu)).GetComponent<Menu>();
		// Chained assignment gives all of these fields one shared zero-length array, so they hold
		// empty lists, not null.
		menu.standardOn = menu.demonstrationsOn = menu.nonameOff = menu.nonameOn = new GameObject[0];
		menu.verChemia0 = menu.verChemia1 = menu.verChemia2 = menu.verChemia1EN = new GameObject[0];
		menu.hideInCsb = menu.hideSteam = menu.showSteam = new GameObject[0];
		menu.lectorAudioclip = new AudioClip[0];
		menu.settingsClip = new AnimationClip[0];
		menu.disableColor = new Color(0.5f, 0.5f, 0.5f, 1f);
		menu.musicSource = Audio("MenuMusic", 120f);
		menu.musicSource.loop = true;
		menu.lectorSource = Add<AudioSource>("Lector");
		menu.sfxSource = Add<AudioSource>("Sfx");
		menu.hideSeq = Add<USSequencer>("hideSeq");
		// hideSeq is added directly rather than through Seq, so its one-second duration is set
		// here.
		menu.hideSeq.Duration = 1f;
		menu.scrollBar = Add<UIScrollBar>("ScrollBar");

		// The list: row templates with the children ListBuilder copies and renames.
		ListBuilder lb = Obj("List", typeof(ListBuilder), typeof(BoxCollider), typeof(UIScrollView)).GetComponent<ListBuilder>();
		// The row template's ListButton, built below, also points back to this menu and to this
		// ListBuilder.
		lb.menu = menu;
		lb.scrollBar = menu.scrollBar.gameObject;
		lb.printScreen = new Texture[0];
		lb.headerSample = Obj("headerSample", lb.transform);
		Obj("name", lb.headerSample.transform, typeof(UILabel));
		lb.unitSample = Obj("unitSample", lb.transform);
		Transform u = lb.unitSample.transform;
		ListButton row = Obj("name", u, typeof(UILabel), typeof(UIButton), typeof(BoxCollider), typeof(ListButton)).GetComponent<ListButton>();
		row.menu = menu;
		row.listBuilder = lb;
		// The favourites marker and its yes sprite sit on the row template, beside the "no" sprite
		// and the highlight.
		MenuFavourites fav = Add<MenuFavourites>("favourites_neutrall", u);
		Add<UISprite>("favourites_no", u);
		fav.uispriteYes = Add<UISprite>("favourites_yes", u);
		Add<UISprite>("highlight01", u);
		Add<UILabel>("NowLabel", u);
		Add<UILabel>("TotalLabel", u);

		// The left-hand menu, in ListBuilder's keyboard order; each item has two highlights (listButtonMenu).
		MenuEscManager esc = Obj("EscManager", typeof(MenuEscManager)).GetComponent<MenuEscManager>();
		UIPanel settings = Popup("SettingsPopup", false), credits = Popup("Credits", true);
		UISprite exit = null;

		// The photo gallery (its own popup, with the photo folder) and the share panel over it; other fields are filled.
		UIPanel gallery = Popup("PhotoGallery", true), share = Popup("PhotoShareFB", true);
		// The gallery manager shares its object with the Photo Gallery popup panel and with a
		// CaptureAndSave.
		PhotoGalleryManager pgm = gallery.gameObject.AddComponent<PhotoGalleryManager>();
		built.Add(pgm);
		gallery.gameObject.AddComponent<CaptureAndSave>();
		UITexture image = Add<UITexture>("GalleryImage", gallery.transform);
		// The image holder starts with a 4x4 texture at alpha 0.
		image.mainTexture = new Texture2D(4, 4);
		image.alpha = 0;
		pgm._imageHolder = image.gameObject;
		pgm._nextLeft = Button("PrevImage", gallery.transform, pgm.prevImage);
		pgm._nextRight = Button("NextImage", gallery.transform, pgm.nextImage);
		// Each arrow button gets a disabled-look cover as its child; while a cover shows, clicks
		// on the arrow are refused.
		pgm._nextLeftDisabled = Cover("PrevImageDisabled", pgm._nextLeft);
		pgm._nextRightDisabled = Cover("NextImageDisabled", pgm._nextRight);
		pgm._labelCounterNumber = Add<UILabel>("GalleryCounter", gallery.transform);
		pgm.SharePanel = share;
		pgm._OpenButtonOff = Cover("OpenFolderOff", Button("OpenFolder", gallery.transform, pgm.OpenDirectory)).gameObject;
		// The share button's clicks first run OpenFacebookShareDialog, then fade the share popup
		// in, and the ShareFacebookOff cover lies over the button.
		pgm._FacebookButtonOff = Cover("ShareFacebookOff",
			Button("ShareFacebook", gallery.transform, pgm.OpenFacebookShareDialog, share.GetComponent<TweenAlpha>().PlayForward)).gameObject;
		Button("GalleryClose", gallery.transform, pgm.closeGallery);
		ShareManager sm = share.gameObject.AddComponent<ShareManager>();
		built.Add(sm);
		share.gameObject.AddComponent<UFacebook>();
		// The message label's object also takes an UIInput and a collider, so it can be selected
		// and typed into.
		sm.messageLabel = Obj("ShareMessage", share.transform, typeof(UILabel), typeof(UIInput), typeof(BoxCollider)).GetComponent<UILabel>();
		sm.buttonLogout = Button("Logout", share.transform, sm.Logout).gameObject;
		Button("ShareSend", share.transform, sm.Share);
		Button("ShareClose", share.transform, sm.Close);

		string[] items = { "Garage", "Tutorial", "Gallery", "Exit", "Settings" };
		// Each row of callbacks belongs to the item at the same index. The Gallery row runs
		// prepareGallery, then showPopup, then the fade-in, in the order they are added to
		// onClick.
		EventDelegate.Callback[][] calls = { new EventDelegate.Callback[] { menu.goToGarage }, new EventDelegate.Callback[] { menu.goToTutorial },
			new EventDelegate.Callback[] { pgm.prepareGallery, menu.showPopup, gallery.GetComponent<TweenAlpha>().PlayForward },
			new EventDelegate.Callback[] { menu.quit }, new EventDelegate.Callback[] { menu.goToSettings, menu.prepareSettings } };
		// The array has 10 slots: the highlight of item i goes in slot i, its text highlight in
		// slot i + 5. For Exit, at index 3, these are slots 3 and 8.
		lb.listButtonMenu = new GameObject[10];
		for (int i = 0; i < 5; i++) {
			UISprite b = Button(items[i], null, calls[i]);
			MenuButton mb = b.gameObject.AddComponent<MenuButton>();
			mb.menu = menu; mb.listBuilder = lb; mb.indexButton = i;
			lb.listButtonMenu[i] = Obj(items[i] + "Highlight", b.transform, typeof(UISprite));
			lb.listButtonMenu[i + 5] = Obj(items[i] + "HighlightText", b.transform, typeof(UISprite));
			// Keeps the Exit button, index 3 in items, for the exit fields below. Those lines
			// depend on the loop having reached that index.
			if (i == 3) exit = b;
		}
		menu.exitCollider = exit.GetComponent<BoxCollider>();
		menu.exitPL = Add<UISprite>("Exit_PL", exit.transform);
		menu.exitEN = Add<UISprite>("Exit_EN", exit.transform);
		menu.exitHighlight = lb.listButtonMenu[3].GetComponent<UISprite>();
		Button("Video", null, menu.goToVideo);
		Button("About", null, menu.showAbout, credits.GetComponent<TweenAlpha>().PlayForward);
		Button("DownloadCards", null, menu.DownloadCards);
		// Button is called with no callbacks here, so the Facebook button is built with an empty
		// onClick.
		menu.button_Facebook = Button("Facebook", null).gameObject;
		menu.creditsContentVersion = Add<UILabel>("creditsContentVersion", credits.transform);
		Button("CreditsClose", credits.transform, Fade(credits));

		// Mode choice: the camera choice, or its inactive look when no camera is found.
		UIPanel mode = menu.modePopup = Popup("Mode", true);
		// Choosing either mode runs the menu's setter, then fades the Mode popup out.
		menu.modeActive = Button("CameraMode", mode.transform, menu.setCameraMode, Fade(mode)).gameObject;
		menu.modeInactive = Obj("CameraModeInactive", mode.transform, typeof(UISprite));
		Button("MouseMode", mode.transform, menu.setMouseMode, Fade(mode));

		// Activation: code input, labels, send button, the page link.
		UIPanel act = menu.activationPopup = Popup("Activation", true);
		GameObject code = Obj("ActivationCode", act.transform, typeof(UILabel), typeof(UIInput), typeof(BoxCollider));
		menu.activationCodeLabel = code.GetComponent<UILabel>();
		EventDelegate.Add(code.GetComponent<UIInput>().onChange, menu.changeCodeValue);
		menu.activationDescriptionLabel = Add<UILabel>("activationDescriptionLabel", act.transform);
		menu.activationErrorLabel = esc.activationErrorLabel = Add<UILabel>("activationErrorLabel", act.transform);
		Button("SendActivation", act.transform, menu.sendActivation);
		// The page button is built with no callbacks. The MenuActivate component has to be added
		// to its object before its OpenURL can be added to onClick.
		UISprite page = Button("ActivatePage", act.transform);
		EventDelegate.Add(page.GetComponent<UIButton>().onClick, page.gameObject.AddComponent<MenuActivate>().OpenURL);
		// Closing first runs esc.HideTextError, then fades the popup out.
		Button("ActivationClose", act.transform, esc.HideTextError, Fade(act));

		// Settings.
		Transform s = settings.transform;
		menu.settingsPopup = settings;
		menu.cameras = Obj("Cameras", s, typeof(UILabel), typeof(UIPopupList), typeof(PopupManager)).GetComponent<UIPopupList>();
		menu.resolution = Obj("Resolution", s, typeof(UILabel), typeof(UIPopupList), typeof(PopupManager)).GetComponent<UIPopupList>();
		menu.scale = Add<UISlider>("Scale", s);
		menu.karaoke = Switch("Karaoke", s, menu.switchKaraoke, menu, out menu.karaokeSwitchLabel);
		menu.teacher = Switch("Teacher", s, menu.switchTeacher, menu, out menu.teacherSwitchLabel);
		menu.boardsStart = Switch("BoardsStart", s, menu.switchBoardsStart, menu, out menu.boardsStartSwitchLabel);
		menu.fullscreen = Switch("Fullscreen", s, menu.switchFullscreen, menu, out menu.fullscreenSwitchLabel);
		menu.showModeSwitch = Switch("ShowMode", s, menu.switchShowMode, menu, out menu.showModeSwitchLabel);
		menu.lektor = Volume("VoiceVolume", s);
		menu.sfx = Volume("SfxVolume", s);
		menu.music = Volume("MusicVolume", s);
		// Both Save and Close run their menu method, then set the settings panel's alpha to zero
		// through ClosePopupUIPanel.
		Button("SaveSettings", s, menu.saveSettings, Close(settings));
		Button("SettingsClose", s, menu.closePopupSettings, Close(settings));
		Button("ResetProgress", s, menu.showPopupReset);

		// The reset, resolution and quit confirmations are made without a tween, so they close
		// through Close, not Fade.
		UIPanel reset = Popup("ResetConfirmation", false);
		Button("ResetYes", reset.transform, menu.sendReset);
		Button("ResetNo", reset.transform, Close(reset));
		UIPanel res = menu.resolutionPopup = Popup("ConfirmResolution", false);
		menu.resolution_Label_text = Add<UILabel>("resolution_Label_text", res.transform);
		Button("ResolutionYes", res.transform, menu.ClikYesResolution);
		Button("ResolutionNo", res.transform, menu.ClikNoResolution);
		UIPanel quit = menu.quitGamePopup = Popup("QuitGame", false);
		Button("QuitYes", quit.transform, menu.quitGame);
		Button("QuitNo", quit.transform, Close(quit));

		// Warnings and update news; the professor window beside them.
		MenuProfessor prof = Obj("Professor", typeof(Animation), typeof(MenuProfessor)).GetComponent<MenuProfessor>();
		// All the professor's state windows start inactive under the Professor object.
		prof.disconnected = Off("ProfessorDisconnected", prof.transform);
		prof.error = Off("ProfessorError", prof.transform);
		prof.noCamera = Off("ProfessorNoCamera", prof.transform);
		prof.upDate = Off("ProfessorUpdate", prof.transform);
		prof.working = Off("ProfessorWorking", prof.transform, typeof(Animator));
		prof.animatorWorking = prof.working.GetComponent<Animator>();
		// The three working lists share one empty array.
		prof.professorWorkingHelikopter = prof.professorWorkingLezakowanie = prof.professorWorkingKarty = new GameObject[0];
		UIPanel info = menu.infoPopup = Popup("Info", true);
		menu.infoTitleLabel = Add<UILabel>("infoTitleLabel", info.transform);
		menu.infoDescLabel = Add<UILabel>("infoDescLabel", info.transform);
		// Closing the info popup first runs HideAllProfessors, then fades the popup out.
		Button("InfoClose", info.transform, prof.HideAllProfessors, Fade(info));
		UIPanel update = menu.updatePopup = Popup("Update", true);
		menu.updateDescLabel = Add<UILabel>("updateDescLabel", update.transform);
		menu.updateScroll = Add<UIScrollView>("updateScroll", update.transform);
		Button("UpdateYes", update.transform, menu.actualize);
		Button("UpdateNo", update.transform, menu.cancelUpdate, Fade(update));

		esc.menu = menu;
		esc.mp = prof;
		esc.qSoundSource = Add<AudioSource>("EscSound");
		// Every popup built in this scene is listed here.
		esc.popupsList = new[] { act, res, reset, quit, settings, mode, info, update, credits, share, gallery };

		// Points rings, the vehicle built from unlocked parts, the looping background film.
		PopupController rings = Add<PopupController>("PointsRings");
		// Like the one in Common, the ring's TweenAlpha starts disabled.
		rings.partsTweenA = Add<TweenAlpha>("NewParts", rings.transform);
		rings.partsTweenA.enabled = false;
		VehiclePartUnlocker vehicle = Obj("Vehicle", typeof(Animation), typeof(VehiclePartUnlocker)).GetComponent<VehiclePartUnlocker>();
		// Eleven parts, named part01 to part11, each inactive and with its own Animation. The
		// number comes from i + 1 written with two digits: i = 0 gives "part01".
		vehicle.parts = new GameObject[11];
		for (int i = 0; i < 11; i++) vehicle.parts[i] = Off("part" + (i + 1).ToString("00"), vehicle.transform, typeof(Animation));
		vehicle.items = new GameObject[0];
		vehicle.clips = new AnimationClip[0];
		Add<MenuVideoController>("Background");
	}
}
