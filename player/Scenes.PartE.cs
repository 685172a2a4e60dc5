// The scene table, part E: experiments 43, 44, 47–50 and the tests 44T, 50T.
using UnityEngine;

public static partial class Scenes
{
	static void RegisterPartE()
	{
		table["experiment-43"] = () => Lab<Exp43>();
		table["experiment-44"] = () => Lab<Exp44>();
		table["experiment-44T"] = () => Lab<Exp44T>();
		table["experiment-47"] = Exp47;
		table["experiment-48"] = () => Lab<Exp48>();
		table["experiment-49"] = () => Lab<Exp49>();
		table["experiment-50"] = () => Lab<Exp50>();
		table["experiment-50T"] = () => Lab<Exp50T>();
	}

	// Each flask's fill pauses halfway, until the professor switches the heating mantle on.
	static void Exp47()
	{
		Lab<Exp47>();
		foreach (USSequencer s in Object.FindObjectsOfType<USSequencer>()) {
			if (!s.name.EndsWith("Przelewanie")) continue;
			USPauseSequenceEvent pause = Add<USPauseSequenceEvent>("pause", s.transform);
			pause.sequence = s;
			pause.Firetime = 0.5f;
		}
	}
}
