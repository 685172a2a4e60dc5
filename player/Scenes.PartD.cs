// The scene table: experiments 33-42 (lessons part D).
using UnityEngine;

public static partial class Scenes
{
	static void RegisterPartD()
	{
		table["experiment-33"] = () => Lab<Exp33>();
		table["experiment-34"] = () => Lab<Exp34>();
	}
}
