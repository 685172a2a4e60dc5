// The scene table: experiments 33-42 (lessons part D).
using UnityEngine;

public static partial class Scenes
{
	static void RegisterPartD()
	{
		table["experiment-33"] = () => Lab<Exp33>();
		table["experiment-34"] = () => Lab<Exp34>();
		table["experiment-35"] = Exp35;
		table["experiment-36"] = () => Lab<Exp36>();
		table["experiment-37"] = () => Lab<Exp37>();
	}

	// Each tool's timeline objects, switched on for the tool that is tried.
	static void Exp35()
	{
		Exp35 e = Lab<Exp35>();
		e.separatorTimelines = new[] { Obj("separatorTimeline") };
		e.filterTimelines = new[] { Obj("filterTimeline") };
		e.magnetTimelines = new[] { Obj("magnetTimeline") };
	}
}
