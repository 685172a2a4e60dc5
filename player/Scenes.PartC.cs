// The scene table: lessons of part C (experiments 24-32 and their tests).
using UnityEngine;

public static partial class Scenes
{
	static void RegisterPartC()
	{
		table["experiment-24"] = () => Lab<Exp24>();
		table["experiment-24T"] = () => Lab<Exp24T>().la = Objs("la", 8);
		table["experiment-25"] = () => Lab<Exp25>();
		table["experiment-26"] = () => Lab<Exp26>();
		table["experiment-27"] = () => Lab<Exp27>();
	}

	// n plain objects named name0, name1 …
	static GameObject[] Objs(string name, int n)
	{
		GameObject[] a = new GameObject[n];
		for (int i = 0; i < n; i++) a[i] = Obj(name + i);
		return a;
	}
}
