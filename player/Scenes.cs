// The scene table: for each scene name, the game's scripts its objects carry and what the code looks up beyond them.
// Engine scene files are not written; a still-null serialized field gets a fresh plain object named after it.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static partial class Scenes
{
	static readonly Dictionary<string, Action> table = new Dictionary<string, Action>();
	static readonly List<Component> built = new List<Component>();

	// Each part of the table (Scenes.*.cs) has a static Register* method that adds its scenes.
	static Scenes()
	{
		foreach (MethodInfo m in typeof(Scenes).GetMethods(BindingFlags.Static | BindingFlags.NonPublic))
			if (m.Name.StartsWith("Register")) m.Invoke(null, null);
	}

	static void RegisterStart()
	{
		table["intro"] = Intro;
		table["loading"] = Loading;
	}

	public static bool Build(string name)
	{
		Action build;
		if (!table.TryGetValue(name, out build)) return false;
		built.Clear();
		build();
		Fill();
		return true;
	}

	// A new object with the given components, under parent when given.
	public static GameObject Obj(string name, Transform parent, params Type[] components)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent;
		foreach (Type t in components) built.Add(go.AddComponent(t));
		return go;
	}

	public static GameObject Obj(string name, params Type[] components) { return Obj(name, null, components); }

	public static T Add<T>(string name, Transform parent = null) where T : Component
	{
		return Obj(name, parent, typeof(T)).GetComponent<T>();
	}

	public static AudioSource Audio(string name, float length, Transform parent = null)
	{
		AudioSource a = Add<AudioSource>(name, parent);
		a.clip = AudioClip.Create(name, length);
		return a;
	}

	// Unity serializes public and [SerializeField] fields; those of an engine object type still null get a plain object.
	static void Fill()
	{
		Assembly game = typeof(GameStatic).Assembly;
		for (int i = 0; i < built.Count; i++) {
			Component c = built[i];
			if (c == null || c.GetType().Assembly != game) continue;
			for (Type t = c.GetType(); t != null && t.Assembly == game; t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					if (f.IsInitOnly || f.GetCustomAttribute<NonSerializedAttribute>() != null) continue;
					if (!typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType) || f.FieldType.IsAbstract) continue;
					if ((UnityEngine.Object)f.GetValue(c) != null) continue;
					f.SetValue(c, Fresh(f.FieldType, f.Name));
				}
			}
		}
	}

	static UnityEngine.Object Fresh(Type type, string name)
	{
		if (type == typeof(GameObject)) return new GameObject(name);
		if (type == typeof(Transform)) return new GameObject(name).transform;
		if (typeof(Component).IsAssignableFrom(type)) {
			if (type.Assembly == typeof(GameStatic).Assembly) {
				UnityEngine.Object found = UnityEngine.Object.FindObjectOfType(type);
				if (found != null) return found;
			}
			GameObject go = new GameObject(name);
			Component c = go.AddComponent(type);
			built.Add(c);
			return c;
		}
		if (type == typeof(AudioClip)) return AudioClip.Create(name, 2f);
		UnityEngine.Object o = (UnityEngine.Object)Activator.CreateInstance(type, true);
		o.name = name;
		return o;
	}

	static void Intro()
	{
		Obj("SteamManager", typeof(SteamManager));
		GameObject go = Obj("Intro", typeof(SteamStatsAndAchievements), typeof(IntroController));
		IntroController intro = go.GetComponent<IntroController>();
		intro.audioPL = Audio("audioPL", 6f);
		intro.audioPL_ch2 = Audio("audioPL_ch2", 6f);
		intro.audioEN = Audio("audioEN", 6f);
		intro.audioCSB = Audio("audioCSB", 6f);
	}

	static void Loading()
	{
		Obj("Loading", typeof(LoadingController));
	}
}
