// The scene table: lessons of part C (experiments 24-32 and their tests).
using UnityEngine;

public static partial class Scenes
{
	static void RegisterPartC()
	{
		table["experiment-24"] = () => Lab<Exp24>();
	}
}
