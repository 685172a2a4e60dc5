// The scene table: experiment scenes. Lab<T>() builds what every experiment scene holds; an entry adds the lesson's data.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;

public static partial class Scenes
{
	static void RegisterExperiment()
	{
		table["experiment-01"] = () => Lab<Exp01>(Chem(Chemicals.HCl, "HCl", 1f, 1f, 1f), Chem(Chemicals.NaOH, "NaOH", 1f, 1f, 1f),
			Chem(Chemicals.WodaDestylowana, "water", 1f, 1f, 1f), Chem(Chemicals.OranzMetylowy, "methylOrange", 1f, 0.5f, 0f),
			Chem(Chemicals.NOTHING, "colourRed", 1f, 0f, 0f), Chem(Chemicals.NOTHING, "colourYellow", 1f, 1f, 0f), Chem(Chemicals.NOTHING, "colourOrange", 1f, 0.5f, 0f));
	}

	public static ChemicalInfo Chem(Chemicals chemical, string showName, float r, float g, float b)
	{
		return new ChemicalInfo { chemical = chemical, showName = showName, color = new Color(r, g, b, 1f) };
	}

	// The common objects of an experiment or lesson scene. The bench positions pos01..pos08 are 20 apart.
	public static TextManager Common(params ChemicalInfo[] chemicals)
	{
		GameObject cam = Obj("Camera", typeof(Camera), typeof(TextManager), typeof(WCCamera), typeof(SteamStatsAndAchievements), typeof(CaptureAndSave));
		cam.tag = "MainCamera";
		TextManager tm = cam.GetComponent<TextManager>();
		tm.voiceAudioSource = Add<AudioSource>("Voice", cam.transform);
		tm.sfxAudioSource = new AudioSource[10];
		for (int i = 0; i < 10; i++) tm.sfxAudioSource[i] = Add<AudioSource>("sfx" + i, cam.transform);
		tm.sfxs = new List<SFXInfo>();
		foreach (SFXType t in Enum.GetValues(typeof(SFXType))) tm.sfxs.Add(new SFXInfo { type = t, sfxClip = AudioClip.Create(t.ToString(), 0.5f) });
		tm.sfxList = new List<AudioClip>();
		tm.pauseButtonOnOff = new[] { AudioClip.Create("pauseOff", 0.2f), AudioClip.Create("pauseOn", 0.2f), AudioClip.Create("pauseSwitch", 0.2f) };
		tm.introSymbols = new UITexture[6];
		for (int i = 0; i < 6; i++) tm.introSymbols[i] = Add<UITexture>("introSymbol" + (i + 1));
		tm.showQuestionSeq = Seq("showQuestionSeq");
		tm.hideQuestionSeq = Seq("hideQuestionSeq");
		tm.winSequence = Seq("winSequence");
		tm.pauseButton = Button("pauseButton", null, tm.PauseGame);
		tm.photoButton = Button("photoButton", null, tm.capturePhoto);
		tm.photoButton.gameObject.AddComponent<UIPlaySound>();
		tm.noteButton = Button("noteButton", null, tm.ShowScreen);
		tm.exitButton = Button("exitButton", null, tm.quitGame);
		tm.winButton = Button("winButton", null, tm.PauseGame);
		tm.menuTween = Obj("PauseMenu");
		Button("Resume", tm.menuTween.transform, tm.PauseGame);
		Button("Restart", tm.menuTween.transform, tm.restartGame);
		Button("NextLevel", tm.menuTween.transform, tm.nextGame);
		Button("BackToMenu", tm.menuTween.transform, tm.quitGame);
		tm.panelFooter = Add<UIPanel>("panelFooter");
		Button("FooterLink", tm.panelFooter.transform, tm.goToWww);
		Button("FooterClose", tm.panelFooter.transform, tm.CloseBar);

		PublicAudioclipProfessor voices = Add<PublicAudioclipProfessor>("Voices");
		voices.audioClipPL = voices.audioClipEN = voices.audioClipCSB = VoiceClips(Application.loadedLevelName);

		Obj("Background", typeof(MeshRenderer), typeof(Background)).GetComponent<Background>().chemicalInfo = chemicals;
		Obj("lab", Obj("ARCamera", typeof(Camera), typeof(ARCamera)).transform, typeof(MeshRenderer));
		GameObject bench = Obj("NonCameraPositions");
		bench.tag = "NonCameraPositions";
		for (int i = 1; i <= 8; i++) Obj("pos" + i.ToString("00"), bench.transform).transform.localPosition = new Vector3(20 * i, 0, 0);

		StartEndScreenController sc = Obj("StartEndScreen", typeof(UIPanel), typeof(StartEndScreenController)).GetComponent<StartEndScreenController>();
		sc.panelStartEndScreen = sc.GetComponent<UIPanel>();
		sc.panelStartEndScreen.alpha = 0;
		sc.templateName = Obj("templateName", sc.transform, typeof(UILabel));
		sc.templateDescription = Obj("templateDescription", sc.transform, typeof(UILabel));
		sc.templateName.SetActive(false);
		sc.templateDescription.SetActive(false);
		sc.start = new[] { Obj("StartScreen", sc.transform) };
		sc.end = new[] { Obj("EndScreen", sc.transform) };
		Obj("hypothesis", sc.start[0].transform, typeof(UILabel));
		Obj("application", sc.end[0].transform, typeof(UILabel));

		UITweener parts = Add<TweenAlpha>("partsTween");
		parts.enabled = false;
		Add<PopupController>("Popup").partsTweenA = parts;
		return tm;
	}

	// The common objects of an experiment scene, then the lesson T: each public Marker, USSequencer and TrackerVert field of T
	// gets an object named after the field. Markers wait below the bench (y -40).
	public static T Lab<T>(params ChemicalInfo[] chemicals) where T : Experiment
	{
		TextManager tm = Common(chemicals);

		SequenceProfessor sp = Add<SequenceProfessor>("ProfessorSequences");
		sp.sequenceEnter = Seq("sequenceEnter");
		sp.sequenceExit = Seq("sequenceExit");
		sp.animator = tm.professorAnimator = Add<Animator>("ProfessorModel");
		Marker professor = ProfessorCard();

		T e = Add<T>(typeof(T).Name);
		e.markerProfessor = professor;
		e.sequenceExitProfesor = sp.sequenceExit;
		e.animatorProf = sp.animator;
		int n = 0;
		foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance)) {
			if (f.DeclaringType == typeof(Experiment)) continue;
			if (f.FieldType == typeof(Marker)) f.SetValue(e, Mark(f.Name, new Vector3(20 * ++n, -40, 0)));
			if (f.FieldType == typeof(USSequencer)) f.SetValue(e, Seq(f.Name));
			if (f.FieldType == typeof(TrackerVert)) f.SetValue(e, Rows(Add<TrackerVert>(f.Name), 4));
		}
		return e;
	}

	// A sequence that lasts a plain second (its events, if a scene adds any, keep it at least that long).
	public static USSequencer Seq(string name)
	{
		USSequencer s = Add<USSequencer>(name);
		s.Duration = 1f;
		return s;
	}

	// A card with the children Marker looks for: Object (what glows and hides), Shadow and Tracker (its label).
	public static Marker Mark(string name, Vector3 at)
	{
		Marker m = Add<Marker>(name);
		m.transform.position = at;
		Obj("Object", m.transform, typeof(MeshRenderer));
		Obj("Shadow", m.transform, typeof(MeshRenderer));
		m.tracker = Track(name + ".tracker", m.transform);
		return m;
	}

	static Tracker Track(string label, Transform parent)
	{
		Tracker t = Add<Tracker>("Tracker", parent);
		t.label = Add<UILabel>(label, t.transform);
		return t;
	}

	// A tracker column: n rows named after it (.0, .1, ...).
	static TrackerVert Rows(TrackerVert v, int n)
	{
		v.trackers = new Tracker[n];
		for (int i = 0; i < n; i++) v.trackers[i] = Track(v.name + "." + i, v.transform);
		return v;
	}

	// The professor's card, below the bench.
	static Marker ProfessorCard()
	{
		Marker m = Mark("Professor", new Vector3(0, -40, 0));
		m.type = InstrumentType.PROFESOR;
		return m;
	}

	// A sprite button (with a collider) whose clicks make the calls.
	static UISprite Button(string name, Transform parent, params EventDelegate.Callback[] calls)
	{
		UISprite b = Obj(name, parent, typeof(UISprite), typeof(BoxCollider), typeof(UIButton)).GetComponent<UISprite>();
		foreach (EventDelegate.Callback c in calls) EventDelegate.Add(b.GetComponent<UIButton>().onClick, c);
		return b;
	}

	// A message event of the sequence: at time, action (with parameter, if any) sent to the receiver's object.
	static void Send(USSequencer seq, float time, Component receiver, string action, string parameter = null)
	{
		USSendMessageEvent e = Add<USSendMessageEvent>(action + "@" + time, seq.transform);
		e.Firetime = time;
		e.receiver = receiver.gameObject;
		e.action = action;
		e.parameter = parameter;
	}

	// A blank clip for each voice key of the scene's texts (a key with a _verB subtitle, or a question voice ending in V),
	// as long as its last checkpoint + 1 s, or 2 s.
	static AudioClip[] VoiceClips(string scene)
	{
		TextAsset file = Resources.Load("Localization/" + GameStatic.language + "/" + scene) as TextAsset;
		Dictionary<string, float> last = new Dictionary<string, float>();
		if (file != null) {
			foreach (string entry in file.text.Split(';')) {
				string[] f = entry.Split('~');
				if (f.Length < 2) continue;
				float end = 1f;
				if (f.Length > 2 && f[2].Trim().Length > 0)
					foreach (string cp in f[2].Split(',')) end = Math.Max(end, float.Parse(cp.Split('&')[0].Trim(), CultureInfo.InvariantCulture));
				last[f[0].Trim()] = end;
			}
		}
		List<AudioClip> clips = new List<AudioClip>();
		foreach (KeyValuePair<string, float> k in last) {
			float sub;
			bool subtitled = last.TryGetValue(k.Key + "_verB", out sub);
			if (k.Key.EndsWith("_verB") || !subtitled && !k.Key.EndsWith("V")) continue;
			clips.Add(AudioClip.Create(k.Key, Math.Max(k.Value, sub) + 1f));
		}
		return clips.ToArray();
	}
}
