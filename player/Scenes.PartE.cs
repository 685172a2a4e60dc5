// The scene table, part E: experiments 43, 44, 47–50 and the tests 44T, 50T.
using UnityEngine;

public static partial class Scenes
{
	static void RegisterPartE()
	{
		table["experiment-43"] = () => Lab<Exp43>();
		table["experiment-44"] = () => Lab<Exp44>();
		table["experiment-44T"] = () => Lab<Exp44T>();
	}
}
