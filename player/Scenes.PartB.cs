// The scene table: experiment scenes 13 to 23 (with the test 20T). Lab<T>() builds the lesson and its cards, sequences and trackers.
using UnityEngine;

public static partial class Scenes
{
	static void RegisterPartB()
	{
		table["experiment-13"] = () => Lab<Exp13>();
		table["experiment-14"] = () => Lab<Exp14>();
		table["experiment-15"] = () => Lab<Exp15>();
		table["experiment-16"] = () => Lab<Exp16>();
		table["experiment-17"] = () => Lab<Exp17>();
		table["experiment-18"] = () => Lab<Exp18>();
	}
}
