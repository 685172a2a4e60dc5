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
		table["experiment-28"] = () => Lab<Exp28>();
		table["experiment-28T"] = () => {
			Exp28T e = Lab<Exp28T>();
			e.hcl = Objs("hcl", 2);
			e.na2CO3 = Objs("na2CO3", 2);
			e.na2SiO3 = Objs("na2SiO3", 2);
			e.niNO32 = Objs("niNO32", 2);
			e.erroraudio = Objs("erroraudio", 1);
			e.flaskLevel = new[] { Add<EXPLegacyAnimator>("flaskLevel") };
		};
		table["experiment-29"] = () => Lab<Exp29>();
		table["experiment-30"] = () => Lab<Exp30>();
		table["experiment-31"] = () => Lab<Exp31>();
		table["experiment-31T"] = () => Lab<Exp31T>();
		table["experiment-32"] = () => Lab<Exp32>().changeMaterial = Obj("changeMaterial", typeof(MeshRenderer));
	}

	// n plain objects named name0, name1 …
	static GameObject[] Objs(string name, int n)
	{
		GameObject[] a = new GameObject[n];
		for (int i = 0; i < n; i++) a[i] = Obj(name + i);
		return a;
	}
}
