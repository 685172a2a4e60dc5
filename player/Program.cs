// The host program: builds the first scene through the scene table and runs frames in real time until Application.Quit.
// Typed lines are the keyboard and mouse: "key Escape", "type ABC12", "click Start", "drag HClMarker standMarker", "wait 2".
using System;
using System.Collections.Concurrent;
using System.Threading;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		BlockingCollection<string> lines = new BlockingCollection<string>();
		new Thread(() => {
			string line;
			while ((line = Console.ReadLine()) != null) lines.Add(line);
			lines.CompleteAdding();
		}) { IsBackground = true }.Start();

		Host.Start("intro");
		float waitUntil = 0f;
		while (!Engine.quit) {
			string line;
			if (Time.realtimeSinceStartup >= waitUntil && lines.TryTake(out line)) {
				float seconds = Host.Command(line);
				waitUntil = Time.realtimeSinceStartup + seconds;
				continue;
			}
			if (lines.IsCompleted && Time.realtimeSinceStartup >= waitUntil) break;
			Engine.Frame();
			Thread.Sleep(33);
		}
		return 0;
	}
}

// What the player does for a user; tests use the same calls.
public static class Host
{
	public static void Start(string scene)
	{
		Engine.SceneBuilder = Scenes.Build;
		Engine.LoadScene(scene);
	}

	// Runs one typed line; returns the seconds to wait before the next one.
	public static float Command(string line)
	{
		string text = line.Trim();
		string[] w = text.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return 0f;
		string rest = text.Substring(Math.Min(text.Length, w[0].Length + 1));
		try {
			switch (w[0]) {
			case "key": Key((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true)); return 0f;
			case "type": Type(rest); return 0f;
			case "click": Click(rest); return 0f;
			case "drag": Drag(w[1], w[2]); return 0f;
			case "wait": return float.Parse(w[1], System.Globalization.CultureInfo.InvariantCulture);
			case "cards": Cards(w); return 0f;
			case "unplug": WebCamTexture.Unplug(); return 0f;
			}
		} catch (Exception e) {
			Engine.Show("? " + line + ": " + e.Message);
			return 0f;
		}
		Engine.Show("? " + line + ": key NAME | type TEXT | click NAME | drag NAME NAME | wait SECONDS | cards [ID X Y ...] | unplug");
		return 0f;
	}

	public static void Key(KeyCode key)
	{
		Input.PressKey(key);
		Engine.Frame();
		Input.ReleaseKey(key);
	}

	// Text typed into the selected input field, a character a frame, each with its key pressed (a letter's key is its lower case).
	public static void Type(string text)
	{
		foreach (char c in text) {
			Input.Type(c.ToString());
			Key((KeyCode)char.ToLowerInvariant(c));
		}
	}

	// The cards before the camera until the next such line: "cards ID X Y ..." (X, Y in its 640x480 frame); none without them.
	static void Cards(string[] w)
	{
		(int, int, int)[] cards = new (int, int, int)[w.Length / 3];
		for (int i = 0; i < cards.Length; i++) cards[i] = (int.Parse(w[3 * i + 1]), int.Parse(w[3 * i + 2]), int.Parse(w[3 * i + 3]));
		WebCamTexture.ShowCards(cards);
	}

	static GameObject Find(string name)
	{
		GameObject go = GameObject.Find(name);
		if (go == null) throw new ArgumentException("no object " + name);
		return go;
	}

	// An NGUI click: press, click, release on the object, where NGUI's would reach it (see Shown).
	public static void Click(string name)
	{
		GameObject go = Find(name);
		if (!Shown(go)) throw new ArgumentException("not shown");
		UICamera.selectedObject = go;
		go.SendMessage("OnPress", true);
		go.SendMessage("OnClick");
		go.SendMessage("OnPress", false);
		Engine.Frame();
	}

	// No UIPanel or UIWidget on the object or above it is at alpha 0, and no overlay that the scene lays over it (a child
	// widget with a collider) is shown.
	static bool Shown(GameObject go)
	{
		for (int i = 0; i < go.transform.childCount; i++) {
			GameObject k = go.transform.GetChild(i).gameObject;
			UIWidget w = k.GetComponent<UIWidget>();
			if (k.activeSelf && w != null && w.alpha > 0f && k.GetComponent<Collider>() != null) return false;
		}
		for (Transform t = go.transform; t != null; t = t.parent) {
			UIPanel p = t.GetComponent<UIPanel>();
			UIWidget w = t.GetComponent<UIWidget>();
			if (p != null && p.alpha <= 0f || w != null && w.alpha <= 0f) return false;
		}
		return true;
	}

	static Vector3 OnScreen(Vector3 world)
	{
		Camera cam = Camera.main;
		return cam != null ? cam.WorldToScreenPoint(world) : world;
	}

	// Press on one object, move the mouse onto the other for a few frames, release.
	public static void Drag(string what, string onto)
	{
		GameObject a = Find(what), b = Find(onto);
		Input.SetMousePosition(OnScreen(a.transform.position));
		Input.SetMouseButton(0, true);
		a.SendMessage("OnPress", true);
		Engine.Frame();
		Input.SetMousePosition(OnScreen(b.transform.position));
		for (int i = 0; i < 5; i++) Engine.Frame();
		Input.SetMouseButton(0, false);
		a.SendMessage("OnPress", false);
		Engine.Frame();
	}
}
